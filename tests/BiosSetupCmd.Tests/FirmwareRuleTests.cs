/*
 * Calls the management classes and wrappers inside the test process to check the rules the
 * commands depend on. These are how boot groups and language codes are read, when a setup item
 * counts as read-only, and that failed imports leave the firmware unchanged. LibraryTests is in
 * the same collection, so xUnit runs none of these tests in parallel with each other while they
 * read and write the same state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BiosSetupCmd.Management;
using Norrano.Bios.SetupControlEnvironment.GlobalVariables;
using Norrano.Bios.SetupControlEnvironment.GlobalVariables.BootOption;
using Norrano.Bios.SetupControlEnvironment.GlobalVariables.SetupOptions;
using Xunit;

namespace BiosSetupCmd.Tests
{
    /// <summary>
    /// The rules the commands rest on, through the library's own classes in this process; the
    /// stand-ins keep their state in the folder the test command names, shared by this collection.
    /// </summary>
    [Collection("Firmware state")]
    public class FirmwareRuleTests
    {
        [Fact]
        public void BootGroupTextsBecomeTheirOptionForms()
        {
            List<BootLoadOption> tempOptions = new List<BootLoadOption>();

            new BootManagement().Get(ref tempOptions);

            // Ordered by group number, the five groups read from firmware each become a type and a
            // description; the network entry counts as a hard drive and the USB key as Unknown.
            Assert.Equal(
                new[]
                {
                    (BootLoadTypes.HardDrive, "Windows Boot Manager"),
                    (BootLoadTypes.HardDrive, "SATA SSD 256GB"),
                    (BootLoadTypes.CdDvdDrive, "SATA DVD-RW"),
                    (BootLoadTypes.HardDrive, "Network,UEFI PXE IPv4"),
                    (BootLoadTypes.Unknown, "USB Key"),
                },
                tempOptions.OrderBy(o => o.GroupNumber).Select(o => (o.Type, o.Description)));
        }

        [Fact]
        public void LanguageCodeListIsSplitInFirmwareOrder()
        {
            // The list starts with a stale entry that must be gone afterwards, so GetAvailable
            // replaces the list's content.
            List<String> tempCodes = new List<String> { "stale" };

            new LanguageManagement().GetAvailable(ref tempCodes);

            Assert.Equal(new[] { "en-US", "zh-cht", "ja-JP", "de-DE", "fr-FR" }, tempCodes);
        }

        [Fact]
        public void SetupItemIsReadOnlyWithoutSetupNumberOrWithAValueOutsideItsChoices()
        {
            SetupOption tempOption;
            SetupManagement tempManager = new SetupManagement();

            tempManager.Get(SetupOptionItemTypes.PowerOnByKeyboard, out tempOption);
            Assert.True(tempOption.IsReadOnly);

            tempManager.Get(SetupOptionItemTypes.ACBack, out tempOption);
            Assert.False(tempOption.IsReadOnly);
            // A fourth choice with value 7 is added and selected at index 3, so Set and Flush
            // write 7, a value that the item's generated choices do not contain.
            tempOption.Options.Add(new SetupOptionItem { Name = "Other", Value = 7 });
            tempOption.SelectedIdex4Option = 3;
            Assert.True(tempManager.Set(tempOption));
            Assert.True(tempManager.Flush());
            try
            {
                // A new manager reads 7 back, finds no choice for it and marks the item read-only.
                new SetupManagement().Get(SetupOptionItemTypes.ACBack, out tempOption);
                Assert.True(tempOption.IsReadOnly);
            }
            finally
            {
                // Restores index 0 and the writable flag through the first manager, so later tests
                // in the collection find the item as it was.
                tempOption.SelectedIdex4Option = 0;
                tempOption.IsReadOnly = false;
                tempManager.Set(tempOption);
                tempManager.Flush();
            }
        }

        [Fact]
        public void MissingFileOrUnknownLanguageCodeChangesNothing()
        {
            String tempCurrent;
            String tempAfter;
            LanguageManagement tempLanguageManager = new LanguageManagement();
            // The current code is read first, so the check at the end shows that none of the
            // failing calls changed it.
            tempLanguageManager.GetCurrent(out tempCurrent);

            Assert.False(new LanguageManagementWrapper().SetupFromFile("missing.xml"));
            Assert.False(new BootManagementWrapper().SetupFromFile("missing.xml"));
            using (SetupManagementWrapper tempSetupWrapper = new SetupManagementWrapper())
            {
                Assert.False(tempSetupWrapper.SetupFromFile("missing.xml"));
            }
            Assert.False(tempLanguageManager.SetCurrent("xx-XX"));

            tempLanguageManager.GetCurrent(out tempAfter);
            Assert.Equal(tempCurrent, tempAfter);
        }
    }
}
