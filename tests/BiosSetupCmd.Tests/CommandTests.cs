/*
 * Drives the built program end to end through ProgramRun, one command per test. Each test runs the
 * program with switches, compares the last printed line with the success or syntax message, and
 * reads or edits the XML files left in its folder. An export is checked by reading its file. An
 * import is checked by editing an exported file, importing it and exporting again into a second
 * file. xUnit creates a new instance of the class for each test, so every test starts with its own
 * folder and its own firmware state.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Xunit;

namespace BiosSetupCmd.Tests
{
    /// <summary>
    /// One test a command of BiosSetupCmd, run as its users run it against the firmware stand-ins;
    /// an import is checked by the export that follows it.
    /// </summary>
    public class CommandTests
    {
        /// <summary>
        /// A new ProgramRun for each test instance, so files and state written by one test are
        /// never seen by another.
        /// </summary>
        private readonly ProgramRun m_program = new ProgramRun();

        [Fact]
        public void ExportLanguage()
        {
            Assert.Equal(ProgramRun.Success, m_program.Run("-o", "-l", "lang.xml"));

            XElement tempRoot = m_program.Load("lang.xml");
            // A fresh state selects en-US and offers ja-JP among its codes; ImportLanguage relies
            // on ja-JP being accepted.
            Assert.Equal("en-US", (String)tempRoot.Element("CodeSelected"));
            Assert.Contains("ja-JP", tempRoot.Element("AvalibleCodes").Elements().Select(e => e.Value));
        }

        [Fact]
        public void ImportLanguage()
        {
            m_program.Run("-o", "-l", "lang.xml");
            m_program.Edit("lang.xml", r => r.Element("CodeSelected").Value = "ja-JP");

            Assert.Equal(ProgramRun.Success, m_program.Run("-i", "-l", "lang.xml"));

            m_program.Run("-o", "-l", "after.xml");
            Assert.Equal("ja-JP", (String)m_program.Load("after.xml").Element("CodeSelected"));
        }

        [Fact]
        public void ExportBootOrder()
        {
            Assert.Equal(ProgramRun.Success, m_program.Run("-o", "-b", "boot.xml"));

            XElement tempRoot = m_program.Load("boot.xml");
            Assert.Equal("BootLoadOptions", tempRoot.Name.LocalName);
            // Five options numbered 0 to 4 in file order; the option of group 3 is the DVD drive.
            Assert.Equal(new[] { 0, 1, 2, 3, 4 }, tempRoot.Elements("BootLoadOption").Select(o => (Int32)o.Element("SequenceNumber")));
            Assert.Equal("CdDvdDrive", (String)ProgramRun.BootOption(tempRoot, 3).Element("Type"));
        }

        [Fact]
        public void ImportBootOrderSortedBySequenceNumber()
        {
            m_program.Run("-o", "-b", "boot.xml");
            // Group 3 gets sequence number -1, below the 0 to 4 of the others, so the import sorts
            // it first while the rest keep their order, giving the expected 3, 1, 2, 4, 5.
            m_program.Edit("boot.xml", r => ProgramRun.BootOption(r, 3).Element("SequenceNumber").Value = "-1");

            Assert.Equal(ProgramRun.Success, m_program.Run("-i", "-b", "boot.xml"));

            m_program.Run("-o", "-b", "after.xml");
            Assert.Equal(new[] { 3, 1, 2, 4, 5 }, m_program.Load("after.xml").Elements().Select(o => (Int32)o.Element("GroupNumber")));

            // A file that lists one group puts it first and keeps the others in their order.
            m_program.Edit("boot.xml", r => r.Elements().Where(o => (Int32)o.Element("GroupNumber") != 5).Remove());
            Assert.Equal(ProgramRun.Success, m_program.Run("-i", "-b", "boot.xml"));
            m_program.Run("-o", "-b", "after.xml");
            // The file now holds only group 5, which moves to the front; 3, 1, 2, 4 follow as the
            // firmware held them after the first import.
            Assert.Equal(new[] { 5, 3, 1, 2, 4 }, m_program.Load("after.xml").Elements().Select(o => (Int32)o.Element("GroupNumber")));
        }

        [Fact]
        public void ExportSetupOptions()
        {
            Assert.Equal(ProgramRun.Success, m_program.Run("-o", "-s", "setup.xml"));

            // All seven setup items, in the order the export writes them.
            Assert.Equal(
                new[] { "Bootup NumLock State", "AC BACK", "Power On By Keyboard", "Power On By Mouse", "Erp", "Soft-Off By PWR-BTTN", "Full Screen LOGO Show" },
                m_program.Load("setup.xml").Elements("SetupOption").Select(o => (String)o.Element("Name")));
        }

        [Fact]
        public void ImportSetupOptions()
        {
            m_program.Run("-o", "-s", "setup.xml");
            m_program.Edit("setup.xml", r =>
            {
                // SelectedIdex4Option is an index into the item's list of choices, not the value
                // stored in firmware.
                ProgramRun.SetupOption(r, "AC BACK").Element("SelectedIdex4Option").Value = "2";
                ProgramRun.SetupOption(r, "Full Screen LOGO Show").Element("SelectedIdex4Option").Value = "1";
            });

            Assert.Equal(ProgramRun.Success, m_program.Run("-i", "-s", "setup.xml"));

            m_program.Run("-o", "-s", "after.xml");
            XElement tempRoot = m_program.Load("after.xml");
            Assert.Equal(2, (Int32)ProgramRun.SetupOption(tempRoot, "AC BACK").Element("SelectedIdex4Option"));
            Assert.Equal(1, (Int32)ProgramRun.SetupOption(tempRoot, "Full Screen LOGO Show").Element("SelectedIdex4Option"));
        }

        [Fact]
        public void ExportBoardSummary()
        {
            Assert.Equal(ProgramRun.Success, m_program.Run("-o", "-m", "info.xml"));

            XElement tempRoot = m_program.Load("info.xml");
            Assert.Equal("Stand-in Board", (String)tempRoot.Element("ModelName"));
            Assert.Equal("F10", (String)tempRoot.Element("Version"));
            Assert.Equal(new DateTime(2026, 8, 1), (DateTime)tempRoot.Element("CreateTime"));
            Assert.Equal(178, (Int32)tempRoot.Element("SmiPort"));
        }

        [Fact]
        public void ExportAllPartsIntoOneFile()
        {
            Assert.Equal(ProgramRun.Success, m_program.Run("-o", "-a", "all.xml"));

            XElement tempRoot = m_program.Load("all.xml");
            // The combined export nests each part's own root element under one
            // BiosSetupConfiguration root, in this order.
            Assert.Equal("BiosSetupConfiguration", tempRoot.Name.LocalName);
            Assert.Equal(new[] { "BiosSummary", "LanguageConfiguration", "BootLoadOptions", "SetupOptions" },
                tempRoot.Elements().Select(e => e.Name.LocalName));
            Assert.Equal(7, tempRoot.Element("SetupOptions").Elements().Count());

            // Without the boot module the export fails, and writes no file without the boot order.
            m_program.LibraryPath = Directory.CreateTempSubdirectory("stand-ins").FullName;
            // Only these three modules are copied into a new, empty folder, so the child process,
            // whose LD_LIBRARY_PATH is replaced by LibraryPath, cannot load the boot module.
            foreach (String tempModule in new[] { "BiosFunc.dll", "HiiLib.dll", "kernel32.dll" })
            {
                // The source folder is the first entry of this test process's own LD_LIBRARY_PATH,
                // the one the child otherwise inherits.
                File.Copy(Path.Combine(Environment.GetEnvironmentVariable("LD_LIBRARY_PATH").Split(':')[0], tempModule), Path.Combine(m_program.LibraryPath, tempModule));
            }
            Assert.NotEqual(ProgramRun.Success, m_program.Run("-o", "-a", "partial.xml"));
            // The failing part stops the combined export before its file is written, so no partial
            // file is left.
            Assert.False(File.Exists(m_program.PathOf("partial.xml")));
        }

        [Fact]
        public void ImportAllPartsFromOneFile()
        {
            m_program.Run("-o", "-a", "all.xml");
            m_program.Edit("all.xml", r =>
            {
                r.Element("LanguageConfiguration").Element("CodeSelected").Value = "de-DE";
                // Group 5 sorts first after the import, by the same sequence rule that
                // ImportBootOrderSortedBySequenceNumber checks.
                ProgramRun.BootOption(r, 5).Element("SequenceNumber").Value = "-1";
                ProgramRun.SetupOption(r, "Erp").Element("SelectedIdex4Option").Value = "1";
            });

            Assert.Equal(ProgramRun.Success, m_program.Run("-i", "-a", "all.xml"));

            m_program.Run("-o", "-a", "after.xml");
            XElement tempRoot = m_program.Load("after.xml");
            Assert.Equal("de-DE", (String)tempRoot.Element("LanguageConfiguration").Element("CodeSelected"));
            Assert.Equal(5, (Int32)tempRoot.Element("BootLoadOptions").Elements().First().Element("GroupNumber"));
            Assert.Equal(1, (Int32)ProgramRun.SetupOption(tempRoot, "Erp").Element("SelectedIdex4Option"));

            m_program.Edit("all.xml", r => r.Element("LanguageConfiguration").Element("CodeSelected").Value = "xx-XX");
            // A code the firmware does not offer makes the combined import fail, and the run
            // reports it with the syntax message.
            Assert.Equal(ProgramRun.SyntaxError, m_program.Run("-i", "-a", "all.xml"));
        }

        [Fact]
        public void SeveralFilesInOneRun()
        {
            // Each part switch takes the next argument as its file, so one export run writes four
            // files.
            Assert.Equal(ProgramRun.Success, m_program.Run("-o", "-l", "lang.xml", "-b", "boot.xml", "-s", "setup.xml", "-m", "info.xml"));

            Assert.All(new[] { "lang.xml", "boot.xml", "setup.xml", "info.xml" }, f => Assert.True(File.Exists(m_program.PathOf(f))));

            // One import that fails makes the whole run fail, though the other file was applied.
            Assert.Equal(ProgramRun.SyntaxError, m_program.Run("-i", "-l", "lang.xml", "-b", "missing.xml"));
        }

        /// <summary>
        /// Each InlineData row becomes the params array: no direction switch, an unknown part
        /// switch, and a help request.
        /// </summary>
        [Theory]
        [InlineData("-l", "lang.xml")]
        [InlineData("-o", "-x")]
        [InlineData("--help")]
        public void NoDirectionUnknownOptionOrHelpPrintTheSyntaxMessage(params String[] args)
        {
            Assert.Equal(ProgramRun.SyntaxError, m_program.Run(args));

            // Only the first row names lang.xml; its absence shows that nothing was exported
            // without -i or -o.
            Assert.False(File.Exists(m_program.PathOf("lang.xml")));
        }

        [Fact]
        public void CombinedImportFromAMissingFileReportsTheSyntaxMessage()
        {
            // Reading the combined file fails when it does not exist, and the run ends with the
            // syntax message.
            Assert.Equal(ProgramRun.SyntaxError, m_program.Run("-i", "-a", "missing.xml"));
        }
    }
}
