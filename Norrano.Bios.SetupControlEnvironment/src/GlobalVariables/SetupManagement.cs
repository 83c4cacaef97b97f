/*
 * Keeps an in-memory copy of the BIOS setup variable, read through the native library, so callers
 * can read and change single settings before writing them back. The constructor loads the bytes.
 * Get looks up a setting's offset, length and options in the form representation object, decodes
 * the stored value and turns it into an option index. Set puts the chosen option's value into the
 * buffer. Flush writes the buffer to firmware, and Update reloads it. Changes stay in memory until
 * Flush, and an Update first discards them.
 */
using System;
using System.Linq;

using Norrano.Bios.SetupControlEnvironment.GlobalVariables.SetupOptions;

namespace Norrano.Bios.SetupControlEnvironment.GlobalVariables
{
    public class SetupManagement : GenericManagement
    {
        //
        // Data storage part
        //
        //
        private byte[] m_buffer;

        /// <summary>
        /// Provides each setting's offset, length and options. It is assigned once by InitObjects
        /// and is never null after construction.
        /// </summary>
        private InternalFormRepresentation m_ifrManager;

        #region Constructor & Destructor

        public SetupManagement()
            : this(null)
        {
        }

        public SetupManagement(InternalFormRepresentation ifrParser)
        {
            // 8192 bytes is the array size used on first load, and the capacity offered until a
            // load reports the real size.
            InternalBufferSize = 8192;
            ActualBufferSize = 0;

            InitObjects(ifrParser);
            // The result is not checked. After a failed load, ActualBufferSize is 0 and Flush
            // keeps returning false until Update succeeds.
            UpdateBufferFromSetupGlobalVariable();
        }
        #endregion

        #region Public Property

        //
        // InternalBufferSize property is used for transferring data to win driver.
        //
        //
        public uint InternalBufferSize { get; protected set; }

        //
        // byActualBufferSize property is used for transferring data to win driver.
        //
        //
        public uint ActualBufferSize { get; protected set; }

        #endregion

        #region Public Methods

        /// <summary>
        /// Returns null for type None or when no option is configured. Otherwise it returns the
        /// option, either with SelectedIdex4Option set or marked read-only when its value can't be
        /// read or matches no option.
        /// </summary>
        public void Get(SetupOptionItemTypes itemType, out SetupOption pCurrentSetupOption)
        {
            bool pReturn = false;
            int currentValue = 0;
            int selectedIndex = 0;

            pCurrentSetupOption = null;

            if (itemType == SetupOptionItemTypes.None)
            {
                return;
            }
            if (m_ifrManager == null)
            {
                return;
            }

            try
            {
                //
                // Update the variable config
                // Firstly, we need to update the variable name in SetupOption class.
                //
                m_ifrManager.GetVariableConfig(itemType, out pCurrentSetupOption);
                if (pCurrentSetupOption == null)
                {
                    return;
                }
                // Options already read-only are handed back as configured, without decoding
                // anything.
                if (pCurrentSetupOption.IsReadOnly == true)
                {
                    return;
                }

                //
                // Get Current Value
                // Secondly, we can use variable name to find current value.
                //
                pReturn = RetrieveCurrentValue4Buffer(pCurrentSetupOption.VariableOffset,
                                                      pCurrentSetupOption.VariableLength,
                                                      out currentValue);
                if (pReturn == false)
                {
                    // The read-only mark makes a later Set return true without writing, so
                    // unreadable bytes are never rewritten from a guess.
                    pCurrentSetupOption.IsReadOnly = true;
                    return;
                }

                //
                // Get Selected Index
                // Finally, we can use current value to determine the options that we chose.
                //
                selectedIndex = SetupOptionItemGenerator.GetSelectedIndex(pCurrentSetupOption.Options, currentValue);
                // -1 is the result when no option's Value equals the decoded value, e.g. a stored
                // 5 with options 0 and 1.
                if (selectedIndex == -1)
                {
                    pCurrentSetupOption.IsReadOnly = true;
                    return;
                }
                pCurrentSetupOption.SelectedIdex4Option = selectedIndex;
            }
            catch
            {
                // The option is made read-only before the exception is rethrown, so a caller that
                // recovers won't write this setting.
                if (pCurrentSetupOption != null)
                {
                    if (pCurrentSetupOption.IsReadOnly == false)
                    {
                        pCurrentSetupOption.IsReadOnly = true;
                    }
                }
                throw;
            }
            return;
        }

        /// <summary>
        /// Resolves the setting type from Name with the name parser and calls the typed overload.
        /// An unmapped name (None) returns false.
        /// </summary>
        public bool Set(SetupOption newSetupOption)
        {
            bool pReturn = false;
            SetupOptionItemTypes targetType = SetupOptionItemTypes.None;

            //
            // Set new value into buffer that can be flushed into UEFI Global Variable 
            //
            //
            targetType = SetupOptionItemNameParser.GetType(newSetupOption.Name);
            pReturn = Set(targetType, newSetupOption);
            if (pReturn == false)
            {
                return pReturn;
            }
            return pReturn;
        }

        public bool Set(SetupOptionItemTypes targetType, SetupOption newSetupOption)
        {
            bool pReturn = false;
            int newValue = 0;
            byte byNewValue = 0;

            if (targetType == SetupOptionItemTypes.None)
            {
                return pReturn;
            }

            //
            // Check Conditions
            //
            //
            if (newSetupOption.IsReadOnly == true)
            {
                // Skipping a read-only option counts as success.
                pReturn = true;
                return pReturn;
            }

            // An index at or beyond Count fails; with two options, index 2 returns false.
            if (newSetupOption.SelectedIdex4Option >= newSetupOption.Options.Count)
            {
                return pReturn;
            }

            // The option's Value, not its position, is what gets stored.
            newValue = newSetupOption.Options[newSetupOption.SelectedIdex4Option].Value;

            // Settings longer than one byte are not written, and the call returns false.
            if (newSetupOption.VariableLength == 1)
            {
                // Values above 255 or below 0 make Convert.ToByte throw an OverflowException out
                // of Set.
                byNewValue = Convert.ToByte(newValue);
                pReturn = UpdateNewValue2Buffer(newSetupOption.VariableOffset, byNewValue);
            }
            return pReturn;
        }

        public bool Flush()
        {
            // Writes ActualBufferSize bytes back; fails if no load has succeeded.
            return FlushBuffer2SetupGlobalVariable();
        }

        public bool Update()
        {
            // Re-reads the firmware bytes, discarding unflushed changes.
            return UpdateBufferFromSetupGlobalVariable();
        }

        #endregion

        #region Internal Methods

        /// <summary>
        /// Reads a little-endian integer of 1 to 4 bytes at variableOffset. It returns false and 0
        /// when the buffer is missing or empty, the length is out of range, or the field extends
        /// past the array.
        /// </summary>
        protected bool RetrieveCurrentValue4Buffer(uint variableOffset, uint variableLength, out int pCurrentValue)
        {
            bool pReturn = false;
            uint byteOffsetLeft = 0;
            uint byteOffsetRight = 0;

            uint byteOffsetIterator = 0;
            int byteValue = 0;

            int pOriginalValue = 0;
            int pShiftBitLength = 0;

            //
            // Default Value of Output
            //
            //
            pCurrentValue = 0;

            //
            // Check Conditions
            //
            //
            if (m_buffer == null)
            {
                return pReturn;
            }
            if (m_buffer.Count() == 0)
            {
                return pReturn;
            }

            if (variableLength == 0)
            {
                return pReturn;
            }
            else if (variableLength > 4)
            {
                return pReturn;
            }

            if (variableOffset >= m_buffer.Count())
            {
                return pReturn;
            }

            // The last byte of the field must be in range: offset 10 with length 4 needs index 13.
            byteOffsetLeft = variableOffset + variableLength - 1;
            if (byteOffsetLeft >= m_buffer.Count())
            {
                return pReturn;
            }
            byteOffsetRight = variableOffset;


            //
            // Retrieve current value
            //
            //
            try
            {
                // Each further byte is shifted by 8 bits per position and ORed in. Bytes 0x01,
                // 0x00 at offset 10 with length 2 give 1. A 4-byte field whose top byte is 0x80 or
                // more yields a negative int.
                for (uint i = 0; i < variableLength; i++)
                {
                    if (i == 0)
                    {
                        byteOffsetIterator = byteOffsetRight;
                        pOriginalValue = m_buffer[byteOffsetIterator];
                    }
                    else
                    {
                        pShiftBitLength = System.Convert.ToInt32(i * 8);
                        byteOffsetIterator = byteOffsetRight + i;
                        byteValue = m_buffer[byteOffsetIterator];
                        pOriginalValue |= (byteValue << pShiftBitLength);
                    }
                }

                pCurrentValue = pOriginalValue;
                pReturn = true;
            }
            catch
            {
                pReturn = false;
            }
            return pReturn;
        }

        /// <summary>
        /// Stores one byte at variableOffset, with the offset checked only against the array
        /// length.
        /// </summary>
        protected bool UpdateNewValue2Buffer(uint variableOffset, byte newValue)
        {
            bool pReturn = false;

            //
            // Check Conditions
            //
            //
            if (m_buffer == null)
            {
                return pReturn;
            }
            if (m_buffer.Count() == 0)
            {
                return pReturn;
            }
            if (variableOffset >= m_buffer.Count())
            {
                return pReturn;
            }

            //
            // Update new value
            //
            //
            m_buffer[variableOffset] = newValue;
            pReturn = true;
            return pReturn;
        }

        /// <summary>
        /// Creates the array on first use, then calls the native GetSetupVariable entry with the
        /// capacity in dwDataSize; the call returns the number of bytes filled.
        /// </summary>
        protected bool UpdateBufferFromSetupGlobalVariable()
        {
            bool pReturn = false;
            uint dwReturn = 0;
            uint dwDataSize = 0;

            //
            // Management data buffer initial
            //
            //
            if (m_buffer == null)
            {
                m_buffer = new byte[InternalBufferSize];
            }

            try
            {
                // Before any successful load the full capacity is offered; afterwards, the last
                // reported size is offered.
                dwDataSize = (ActualBufferSize == 0) ? InternalBufferSize : ActualBufferSize;

                dwReturn = BiosVariables.piGetSetupVariable(m_buffer, ref dwDataSize);
                // A nonzero return is failure, and ActualBufferSize keeps its old value.
                if (dwReturn != 0)
                {
                    return pReturn;
                }
                // This size limits what Flush sends.
                ActualBufferSize = dwDataSize;
                pReturn = true;
            }
            catch
            {
                // Any exception, including a missing BiosFunc.dll, yields false.
                pReturn = false;
            }

            return pReturn;
        }

        /// <summary>
        /// Writes exactly ActualBufferSize bytes through SetSetupVariable. It fails without a
        /// buffer or before a successful load, and treats a nonzero native return as failure.
        /// </summary>
        protected bool FlushBuffer2SetupGlobalVariable()
        {
            bool pReturn = false;
            uint dwReturn = 0;
            uint dwDataSize = 0;

            //
            // Management data buffer initial
            //
            //
            if (m_buffer == null)
            {
                return pReturn;
            }

            // A size of 0 means nothing was ever loaded, so nothing is written.
            if (ActualBufferSize == 0)
            {
                return pReturn;
            }

            try
            {
                dwDataSize = ActualBufferSize;
                dwReturn = BiosVariables.piSetSetupVariable(m_buffer, dwDataSize);
                if (dwReturn != 0)
                {
                    return pReturn;
                }
                pReturn = true;
            }
            catch
            {
                pReturn = false;
            }
            return pReturn;
        }

        #endregion


        #region InitObjects

        /// <summary>
        /// Takes the supplied parser or builds a default one when given null. Sharing one parser
        /// across managers is done by passing the same instance.
        /// </summary>
        private void InitObjects(InternalFormRepresentation ifrParser)
        {
            if (m_ifrManager == null)
            {
                if (ifrParser == null)
                {
                    m_ifrManager = new InternalFormRepresentation();
                }
                else
                {
                    m_ifrManager = ifrParser;
                }
            }
        }

        #endregion
    }
}
