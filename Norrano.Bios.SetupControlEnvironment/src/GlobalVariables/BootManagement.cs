using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Norrano.Bios.SetupControlEnvironment.GlobalVariables.BootOption;

namespace Norrano.Bios.SetupControlEnvironment.GlobalVariables
{
    /// <summary>
    /// Reads and writes the firmware boot order as a list of 16-bit group numbers, two bytes each,
    /// and turns each group's text into a BootLoadOption.
    /// </summary>
    public class BootManagement : GenericManagement
    {
        #region Private Member Functions

        /// <summary>
        /// Convert Boot Group Data to Boot Load Option.
        /// </summary>
        /// <param name="sequenceNumber">Boot Sequence Number.</param>
        /// <param name="groupNumber">Boot Group Number.</param>
        /// <param name="groupText">Boot Group Data.</param>
        /// <param name="pNewBootLoadOption">New Boot Load Option.</param>
        private void ToBootLoadOption(
            int sequenceNumber,
            int groupNumber,
            string groupText,
            out BootLoadOption pNewBootLoadOption)
        {
            // Group text is a comma-separated list; the first field names the device kind and the
            // second its description.
            string[] splitText;

            int length = 0;
            int realLength = 0;
            string description = string.Empty;

            // Stays null for blank input, so callers must check for null before adding the result.
            pNewBootLoadOption = null;

            //
            // Check the parameter: groupText
            //
            if (string.IsNullOrEmpty(groupText) ||
                string.IsNullOrWhiteSpace(groupText))
            {
                return;
            }

            try
            {
                //
                // Split the string.
                //
                splitText = groupText.Split(new char[] { ',' });

                //
                // Check the data.
                //
                length = splitText.Count();

                // String.Split always returns at least one element, so this branch never returns
                // early.
                if (length == 0)
                {
                    return;
                }

                //
                // Calculate the real length.
                //
                for (int index = 0; index < length; index++)
                {
                    if (!string.IsNullOrEmpty(splitText[index]) &&
                        !string.IsNullOrWhiteSpace(splitText[index]))
                    {
                        // Counts only non-blank fields; for example "Hard Drive,,Disk0," has four
                        // fields but a real length of two.
                        realLength++;
                    }
                }

                //
                // Create an new instance.
                //
                pNewBootLoadOption = new BootLoadOption();

                //
                // Fill the sequence and group numbers.
                //
                pNewBootLoadOption.SequenceNumber = sequenceNumber;
                pNewBootLoadOption.GroupNumber = groupNumber;

                //
                // Process the data accroding to real length.
                //
                if (realLength > 1)
                {
                    // The match ignores case, so "hard drive" is recognised the same way.
                    if (string.Compare(splitText[0], "Hard Drive", true) == 0)
                    {
                        pNewBootLoadOption.Type = BootLoadTypes.HardDrive;
                        pNewBootLoadOption.Description = splitText[1];
                    }
                    else if (string.Compare(splitText[0], "CD/DVD Drive", true) == 0)
                    {
                        pNewBootLoadOption.Type = BootLoadTypes.CdDvdDrive;
                        pNewBootLoadOption.Description = splitText[1];
                    }
                    else
                    {
                        // An unrecognised multi-field group is still treated as a hard drive, with
                        // empty fields dropped from its description.
                        pNewBootLoadOption.Type = BootLoadTypes.HardDrive;

                        // Only empty fields are dropped here; whitespace-only fields are kept. For
                        // example "USB,,Key" becomes "USB,Key".
                        description = string.Join(",", splitText.Where(s => !string.IsNullOrEmpty(s)));

                        if (!string.IsNullOrEmpty(description) &&
                            !string.IsNullOrWhiteSpace(description))
                        {
                            pNewBootLoadOption.Description = description;
                        }
                        else
                        {
                            pNewBootLoadOption.Description = groupText;
                        }
                    }
                }
                else
                {
                    // A single field is a hard drive only when it is "Windows Boot Manager"; any
                    // other single name is Unknown.
                    pNewBootLoadOption.Type =
                        (string.Compare(splitText[0], "Windows Boot Manager", true) == 0)
                        ? BootLoadTypes.HardDrive : BootLoadTypes.Unknown;

                    pNewBootLoadOption.Description = splitText[0];
                }
            }
            catch
            {
            }
        }

        #endregion
        /// <summary>
        /// Get Boot Option.
        /// </summary>
        /// <param name="pCurrentBootLoadOptions">Current Boot Load Options.</param>
        public void Get(ref List<BootLoadOption> pCurrentBootLoadOptions)
        {
            uint piReturn = 0;
            // Buffer for the current order; its contents are not used by Get, because the loop
            // reads only the returned order.
            byte[] currentBootGroupNumber = new byte[1024];
            // Twenty bytes hold at most ten two-byte group numbers.
            byte[] returnBootGroupNumber = new byte[20];
            int loopCount = 0;
            short groupNumber = 0;
            StringBuilder groupName = new StringBuilder(1024);
            string groupText = string.Empty;

            if (pCurrentBootLoadOptions.Count > 0)
            {
                pCurrentBootLoadOptions.Clear();
            }

            try
            {
                //
                // Get Current Boot Group Number (CurrentBGN) from Boot Log (BootLOG).
                //
                piReturn = NativeMethods.piGetBootOrder(
                    currentBootGroupNumber,
                    1024);

                //
                // Get Return Boot Group Number from OEM BootLog Area (OEMBootLOG).
                //
                piReturn = NativeMethods.piRtnBootOrder(
                    returnBootGroupNumber,
                    20);

                // A zero count means the firmware returned no groups, so the list stays empty.
                if (piReturn == 0)
                {
                    return;
                }

                //
                // Merge Boot Group Data with Current Boot Group Number (CurrentBGN).
                //
                for (int index = 0; index < piReturn; index++)
                {
                    // This value is overwritten at once by the two-byte read on the next line.
                    groupNumber = returnBootGroupNumber[loopCount];
                    // Reads two bytes at loopCount; if piReturn is greater than ten, the read goes
                    // past the twenty-byte buffer and throws.
                    groupNumber = BitConverter.ToInt16(returnBootGroupNumber, loopCount);

                    NativeMethods.piGetBootGroupData(
                        groupNumber,
                        groupName,
                        1024);

                    // The same StringBuilder is reused for every group, so the text is copied out
                    // before the next call.
                    groupText = groupName.ToString();

                    //
                    // Convert Boot Group Data to Boot Option.
                    //
                    BootLoadOption bootLoadOption;
                    // The loop index becomes the sequence number, so groups the parser drops leave
                    // gaps in the sequence.
                    ToBootLoadOption(index, groupNumber, groupText, out bootLoadOption);

                    //
                    // Move the loopCount to next cusor.
                    //
                    loopCount += 2;

                    //
                    // Add the Load Option to Boot Load Option collection.
                    //
                    if (bootLoadOption != null)
                    {
                        pCurrentBootLoadOptions.Add(bootLoadOption);
                    }
                }
            }
            catch
            {
                // Rethrows, so the caller may receive a partly filled list.
                throw;
            }
        }

        /// <summary>
        /// Set Boot Option.
        /// </summary>
        /// <param name="bootLoadOptions">Boot Load Option.</param>
        /// <returns>Return TRUE or FALSE.</returns>
        /// <remarks>
        /// For Wizard Boot Option in UEFI BIOS, the WinAPI will read
        /// 'BootOrder' variable then set to this program.
        /// Boot Wizard --> Get 'BootOrder' --> SetupControlEnviromnet.dll --> applibrary.dll
        /// </remarks>
        public bool Set(List<BootLoadOption> bootLoadOptions)
        {
            bool result = false;

            uint piReturn = 0;

            //
            // Boot Order: -->10010001....=> [100] [100] [1]....
            //
            // This is the system setting order  = Firmware   (Read-only)
            // This is the user preferred order  = OSSetting  (Read/Write)
            // This is the UEFI actual boot order= BootOrder  (Read-only, and readable for OS)
            // 
            // 
            // Firmware is the Setup Boot option order.
            // OSSetting default value is Firmware, it is written by OS
            // 
            // Flow:
            //   If BIOS init, OsSetting is not exist, it is created by Firmware, and update BootOrder.
            //   If user change Boot order in Setup Boot menu, it is writen to the OSSetting, and update BootOrder.
            //   If go to OS, the OSSetting will re-write to BootOrder.
            //   If the bootOrder changes in OS, OSSetting need to sync.
            // 
            // 
            // To Set missing group to end of the order.
            // Example : OS have 001, BIOS have 001,002 group 
            //           OS Send command to change to 002, we receive order 
            //           OS order as 002, and put 001 (BIOS missing) to last slot.
            //
            byte[] currentBootGroupNumber = new byte[1024];

            // An empty list is rejected and returns false, so the firmware order is never cleared.
            if (bootLoadOptions.Count == 0)
            {
                return result;
            }

            try
            {
                //
                // Get Current Boot Group Number (CurrentBGN) from Boot Log (BootLOG).
                //
                piReturn = NativeMethods.piGetBootOrder(
                    currentBootGroupNumber,
                    1024);

                // Each group number is written as two bytes, low byte first, which is BitConverter
                // order on little-endian Windows.
                int loopCount = 0;
                byte[] groupNumberBytes;
                byte[] firmwareBootGroupNumber = (byte[])currentBootGroupNumber.Clone();
                foreach (BootLoadOption bootLoadOption in bootLoadOptions)
                {
                    // GetBytes of a group number always yields at least two bytes, so the skip
                    // branch is never taken.
                    groupNumberBytes = BitConverter.GetBytes(bootLoadOption.GroupNumber);

                    if (groupNumberBytes.Count() == 0)
                    {//Skip this one.
                        
                    }
                    else { 
                        currentBootGroupNumber[loopCount] = groupNumberBytes[0];
                        loopCount++ ;
                        currentBootGroupNumber[loopCount] = groupNumberBytes[1];  
                        loopCount++ ;
                    }

                }

                // The groups the caller did not list follow in their current order.
                for (int index = 0; index < piReturn; index++)
                {
                    short groupNumber = BitConverter.ToInt16(firmwareBootGroupNumber, index * 2);

                    if (!bootLoadOptions.Any(option => option.GroupNumber == groupNumber))
                    {
                        currentBootGroupNumber[loopCount++] = firmwareBootGroupNumber[index * 2];
                        currentBootGroupNumber[loopCount++] = firmwareBootGroupNumber[index * 2 + 1];
                    }
                }

                // The length sent is twice the count from piGetBootOrder, not twice the number of
                // options given.
                piReturn = NativeMethods.piChangeBootOrder(
                    currentBootGroupNumber,
                    piReturn * 2);

                // The native call returns zero on success.
                result = (piReturn == 0);
            }
            catch
            {
                result = false;
            }

            return result;
        }

        /// <summary>
        /// Reset Sequence Number.
        /// </summary>
        /// <param name="pCurrentBootLoadOptions">Current Boot Load Options.</param>
        public void ResetSequenceNumber(ref List<BootLoadOption> pCurrentBootLoadOptions)
        {
            if (pCurrentBootLoadOptions.Count == 0)
            {
                return;
            }

            for (int index = 0; index < pCurrentBootLoadOptions.Count; index++)
            {
                // Renumbers the options 0, 1, 2, and so on in list order, for example after the
                // list is reordered.
                pCurrentBootLoadOptions[index].SequenceNumber = index;
            }
        }
    }
}
