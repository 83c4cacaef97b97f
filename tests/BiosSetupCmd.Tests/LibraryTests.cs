/*
 * Calls the library directly in the test process for the password, the clock, building a setup
 * item by name, reading again after another manager flushed, renumbering boot options, and the
 * item generator and name parsers. Some tests inspect the files that the firmware state keeps in
 * the folder named by BIOS_STUB_STATE, which StateFile resolves. Sharing a collection with
 * FirmwareRuleTests keeps the two classes from changing that state at the same time.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Norrano.Bios.SetupControlEnvironment.GlobalVariables;
using Norrano.Bios.SetupControlEnvironment.GlobalVariables.BootOption;
using Norrano.Bios.SetupControlEnvironment.GlobalVariables.SetupOptions;
using Norrano.Bios.SetupControlEnvironment.SystemInformation;
using Xunit;

namespace BiosSetupCmd.Tests
{
    /// <summary>
    /// The library's calls that BiosSetupCmd does not make, as a caller makes them.
    /// </summary>
    [Collection("Firmware state")]
    public class LibraryTests
    {
        private static String StateFile(String name)
        {
            // Falls back to the current directory when BIOS_STUB_STATE is not set.
            return Path.Combine(Environment.GetEnvironmentVariable("BIOS_STUB_STATE") ?? ".", name);
        }

        [Fact]
        public void PasswordIsSentAsFiveBytesAndNeverReadBack()
        {
            PasswordManagement tempPasswordManager = new PasswordManagement();
            String tempPassword;

            Assert.True(tempPasswordManager.Set("abc"));

            // One byte per character, padded with zero bytes to five.
            Assert.Equal(new Byte[] { 0x61, 0x62, 0x63, 0, 0 }, File.ReadAllBytes(StateFile("password.bin")));
            tempPasswordManager.Get(out tempPassword);
            // Get gives an empty string whatever was set.
            Assert.Equal(String.Empty, tempPassword);
        }

        [Fact]
        public void PasswordLongerThanFiveOrAboveU00FFIsRefused()
        {
            PasswordManagement tempPasswordManager = new PasswordManagement();
            tempPasswordManager.Set("abc");

            // Six characters, and a character that does not fit in one byte, are both refused, and
            // the stored five bytes stay as the earlier Set left them.
            Assert.False(tempPasswordManager.Set("abcdef"));
            Assert.False(tempPasswordManager.Set("ab\u0100"));

            Assert.Equal(new Byte[] { 0x61, 0x62, 0x63, 0, 0 }, File.ReadAllBytes(StateFile("password.bin")));
        }

        [Fact]
        public void ClockReadsTheTimeThatWasSet()
        {
            PlatformSystemTime tempClock = new PlatformSystemTime();
            DateTime tempTime = new DateTime(2030, 1, 2, 3, 4, 5);

            Assert.True(tempClock.SetTime(tempTime));

            // The clock keeps running after SetTime, so a reading up to five seconds later still
            // passes.
            Assert.InRange(tempClock.GetTime(), tempTime, tempTime.AddSeconds(5));

            // A clock the firmware refuses to set gives false.
            File.Delete(StateFile("clock_offset"));
            // A directory where the offset file was makes the write fail; the finally block
            // removes it so later tests can set the clock again.
            Directory.CreateDirectory(StateFile("clock_offset"));
            try
            {
                Assert.False(tempClock.SetTime(tempTime));
            }
            finally
            {
                Directory.Delete(StateFile("clock_offset"));
            }
        }

        [Fact]
        public void VariableConfigIsBuiltByName()
        {
            SetupOption tempOption;
            InternalFormRepresentation tempIfr = new InternalFormRepresentation();

            tempIfr.GetVariableConfig("Erp", out tempOption);
            // The Erp item gets its offset, a length of one, write access and two choices; an
            // unknown name gives null rather than an exception.
            Assert.Equal((0x431u, 1u, false, 2), (tempOption.VariableOffset, tempOption.VariableLength, tempOption.IsReadOnly, tempOption.Options.Count));
            tempIfr.GetVariableConfig("Full Screen LOGO Show", out tempOption);
            Assert.Equal((0x50u, false), (tempOption.VariableOffset, tempOption.IsReadOnly));
            tempIfr.GetVariableConfig("Unknown", out tempOption);
            Assert.Null(tempOption);

            // InitialLibraryStatus stays true until FreeLibrary, and Dispose sets IsDisposed.
            Assert.True(tempIfr.InitialLibraryStatus);
            tempIfr.FreeLibrary();
            Assert.False(tempIfr.InitialLibraryStatus);
            tempIfr.Dispose();
            Assert.True(tempIfr.IsDisposed);
        }

        [Fact]
        public void UpdateReadsWhatAnotherManagerFlushed()
        {
            SetupOption tempOption;
            SetupManagement tempWriter = new SetupManagement();
            SetupManagement tempReader = new SetupManagement();
            AMITSESetupManagement tempAmitseWriter = new AMITSESetupManagement();
            AMITSESetupManagement tempAmitseReader = new AMITSESetupManagement();

            tempWriter.Get(SetupOptionItemTypes.SoftOffByPWRBTTN, out tempOption);
            // One minus the index turns 0 into 1 and 1 into 0, so for a two-choice item the value
            // changes whichever index was held before.
            Int32 tempNewIndex = 1 - tempOption.SelectedIdex4Option;
            tempOption.SelectedIdex4Option = tempNewIndex;
            Assert.True(tempWriter.Set(tempOption));
            Assert.True(tempWriter.Flush());

            tempAmitseWriter.Get(AMITSESetupOptionItemTypes.FullScreenLOGOShow, out tempOption);
            Int32 tempNewAmitseIndex = 1 - tempOption.SelectedIdex4Option;
            tempOption.SelectedIdex4Option = tempNewAmitseIndex;
            Assert.True(tempAmitseWriter.Set(tempOption));
            Assert.True(tempAmitseWriter.Flush());

            // The reader was built before the flush; Update reads the firmware again, so its Get
            // returns the flushed index.
            Assert.True(tempReader.Update());
            tempReader.Get(SetupOptionItemTypes.SoftOffByPWRBTTN, out tempOption);
            Assert.Equal(tempNewIndex, tempOption.SelectedIdex4Option);
            Assert.True(tempAmitseReader.Update());
            tempAmitseReader.Get(AMITSESetupOptionItemTypes.FullScreenLOGOShow, out tempOption);
            Assert.Equal(tempNewAmitseIndex, tempOption.SelectedIdex4Option);
        }

        [Fact]
        public void ResetSequenceNumberRenumbersInListOrder()
        {
            // Sequence numbers 7, 3, 9 become 0, 1, 2 by list position without reordering, and the
            // group numbers stay as they were.
            List<BootLoadOption> tempOptions = new[] { 7, 3, 9 }.Select(n => new BootLoadOption { SequenceNumber = n, GroupNumber = n }).ToList();

            new BootManagement().ResetSequenceNumber(ref tempOptions);

            Assert.Equal(new[] { (0, 7), (1, 3), (2, 9) }, tempOptions.Select(o => (o.SequenceNumber, o.GroupNumber)));
        }

        [Fact]
        public void GeneratorMapsValuesIndexesAndOnOffWording()
        {
            SetupOptionItemCollection tempOnOff = new SetupOptionItemCollection();
            SetupOptionItemCollection tempEnabled = new SetupOptionItemCollection();
            SetupOptionItemCollection tempAcBack = new SetupOptionItemCollection();
            SetupOptionItemGenerator.Create(SetupOptionItemTypes.BootupNumLockState, ref tempOnOff);
            SetupOptionItemGenerator.Create(SetupOptionItemTypes.Erp, ref tempEnabled);
            SetupOptionItemGenerator.Create(SetupOptionItemTypes.ACBack, ref tempAcBack);

            // For AC BACK, value 2 maps to index 2, and value 3, which has no choice, maps to -1.
            Assert.Equal(2, SetupOptionItemGenerator.GetSelectedIndex(tempAcBack, 2));
            Assert.Equal(-1, SetupOptionItemGenerator.GetSelectedIndex(tempAcBack, 3));
            // The NumLock item and Erp both tell whether a value means enabled and which index
            // holds enabled or disabled; AC BACK has no such choice, so it gives -1.
            Assert.True(SetupOptionItemGenerator.IsValueEnable(tempOnOff, 1));
            Assert.False(SetupOptionItemGenerator.IsValueEnable(tempEnabled, 0));
            Assert.True(SetupOptionItemGenerator.IsValueEnable(tempEnabled, 1));
            Assert.Equal(0, SetupOptionItemGenerator.GetSelectedIndex4EnableValue(tempOnOff, false));
            Assert.Equal(1, SetupOptionItemGenerator.GetSelectedIndex4EnableValue(tempEnabled, true));
            Assert.Equal(-1, SetupOptionItemGenerator.GetSelectedIndex4EnableValue(tempAcBack, true));
        }

        [Fact]
        public void ParsersMapNamesTypesAndSetupNumbers()
        {
            // Names are matched exactly, so a different letter case gives None.
            Assert.Equal(SetupOptionItemTypes.ACBack, SetupOptionItemNameParser.GetType("AC BACK"));
            Assert.Equal(SetupOptionItemTypes.None, SetupOptionItemNameParser.GetType("AC Back"));
            Assert.Equal("Soft-Off By PWR-BTTN", SetupOptionItemNameParser.GetText(SetupOptionItemTypes.SoftOffByPWRBTTN));
            Assert.Equal(4, SetupOptionItemNameParser.GetSetupNumber(SetupOptionItemTypes.SoftOffByPWRBTTN));
            Assert.Equal(255, SetupOptionItemNameParser.GetSetupNumber(SetupOptionItemTypes.PowerOnByMouse));

            Assert.Equal(AMITSESetupOptionItemTypes.FullScreenLOGOShow, AMITSESetupOptionItemNameParser.GetType("Full Screen LOGO Show"));
            // The AMITSE parser knows only its own items, so a name from the other list gives
            // None.
            Assert.Equal(AMITSESetupOptionItemTypes.None, AMITSESetupOptionItemNameParser.GetType("AC BACK"));
            Assert.Equal(1, AMITSESetupOptionItemNameParser.GetSetupNumber(AMITSESetupOptionItemTypes.FullScreenLOGOShow));
        }
    }
}
