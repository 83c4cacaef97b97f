/*
 * Checks the XML wrappers on their own, without running the program. Each test writes through
 * GenericDataListFile, GenericDataFile or LanguageConfigurationFile into a temporary folder, then
 * reads the file back and compares element names or values. Read fills the object passed by
 * reference. Write reports a blank or absent path, and Read a missing file, with
 * FileNotFoundException.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using BiosSetupCmd.DataStructure;
using Norrano.Bios.SetupControlEnvironment.GlobalVariables.BootOption;
using Norrano.Bios.SetupControlEnvironment.SystemInformation;
using Xunit;

namespace BiosSetupCmd.Tests
{
    /// <summary>
    /// The XML data files the wrappers read and write, without any firmware.
    /// </summary>
    public class DataFileTests
    {
        /// <summary>
        /// A new temporary folder for each test instance, so tests never share files.
        /// </summary>
        private readonly String m_folder = Directory.CreateTempSubdirectory("datafile").FullName;

        [Fact]
        public void ListFileWritesPluralRootAndReadsItemForItem()
        {
            String tempPath = Path.Combine(m_folder, "boot.xml");
            List<BootLoadOption> tempOptions = new List<BootLoadOption>
            {
                new BootLoadOption { Type = BootLoadTypes.CdDvdDrive, SequenceNumber = 0, GroupNumber = 3, Description = "DVD" },
                new BootLoadOption { Type = BootLoadTypes.HardDrive, SequenceNumber = 1, GroupNumber = 1, Description = "SSD" },
            };

            // The list is written under a root named after the item type with an added s, holding
            // one BootLoadOption element per item.
            new GenericDataListFile<BootLoadOption>(tempPath).Write(tempOptions);

            XElement tempRoot = XElement.Load(tempPath);
            Assert.Equal("BootLoadOptions", tempRoot.Name.LocalName);
            Assert.Equal(2, tempRoot.Elements("BootLoadOption").Count());

            // The list passed in already holds one blank entry; the sequence comparison below
            // passes only if Read replaces it rather than appending the file's two items.
            List<BootLoadOption> tempReadOptions = new List<BootLoadOption> { new BootLoadOption() };
            new GenericDataListFile<BootLoadOption>(tempPath).Read(ref tempReadOptions);

            Assert.Equal(
                tempOptions.Select(o => (o.Type, o.SequenceNumber, o.GroupNumber, o.Description)),
                tempReadOptions.Select(o => (o.Type, o.SequenceNumber, o.GroupNumber, o.Description)));
        }

        [Fact]
        public void DataFileAndLanguageFileRoundTrip()
        {
            String tempSummaryPath = Path.Combine(m_folder, "info.xml");
            BiosSummary tempSummary = new BiosSummary { ModelName = "Board", Version = "F1", SmiPort = 178, CreateTime = new DateTime(2026, 8, 1) };
            new GenericDataFile<BiosSummary>(tempSummaryPath).Write(tempSummary);
            // Starts as null, so Read must assign a whole new object through the ref parameter.
            BiosSummary tempReadSummary = null;
            new GenericDataFile<BiosSummary>(tempSummaryPath).Read(ref tempReadSummary);
            Assert.Equal((tempSummary.ModelName, tempSummary.Version, tempSummary.SmiPort, tempSummary.CreateTime),
                (tempReadSummary.ModelName, tempReadSummary.Version, tempReadSummary.SmiPort, tempReadSummary.CreateTime));

            String tempLanguagePath = Path.Combine(m_folder, "lang.xml");
            // Write takes the selected code and the full list of codes; Read puts them into
            // CodeSelected and AvalibleCodes in the same order.
            new LanguageConfigurationFile(tempLanguagePath).Write("ja-JP", new List<String> { "en-US", "ja-JP" });
            LanguageConfiguration tempLanguage = new LanguageConfiguration();
            new LanguageConfigurationFile(tempLanguagePath).Read(ref tempLanguage);
            Assert.Equal("ja-JP", tempLanguage.CodeSelected);
            Assert.Equal(new[] { "en-US", "ja-JP" }, tempLanguage.AvalibleCodes);
        }

        [Fact]
        public void EmptyPathAndMissingFileAreReportedAsFileNotFound()
        {
            String tempMissingPath = Path.Combine(m_folder, "missing.xml");
            List<BootLoadOption> tempOptions = new List<BootLoadOption>();
            BiosSummary tempSummary = new BiosSummary();
            LanguageConfiguration tempLanguage = new LanguageConfiguration();

            // A path of one space, no path at all from the parameterless constructor, and an empty
            // path are each refused on Write with FileNotFoundException.
            Assert.Throws<FileNotFoundException>(() => new GenericDataListFile<BootLoadOption>(" ").Write(tempOptions));
            Assert.Throws<FileNotFoundException>(() => new GenericDataFile<BiosSummary>().Write(tempSummary));
            Assert.Throws<FileNotFoundException>(() => new LanguageConfigurationFile("").Write(tempLanguage));

            // A path that names no file fails the same way on Read, for each wrapper.
            Assert.Throws<FileNotFoundException>(() => new GenericDataListFile<BootLoadOption>(tempMissingPath).Read(ref tempOptions));
            Assert.Throws<FileNotFoundException>(() => new GenericDataFile<BiosSummary>(tempMissingPath).Read(ref tempSummary));
            Assert.Throws<FileNotFoundException>(() => new LanguageConfigurationFile(tempMissingPath).Read(ref tempLanguage));
        }
    }
}
