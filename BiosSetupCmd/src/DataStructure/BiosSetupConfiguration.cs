/*
 * Root object that holds the BIOS summary, the language choice, the boot order list and the setup
 * option list, read from one all-in-one XML file by WholeSystemManagement.SetupFromFile.
 */
using System.Collections.Generic;
using Norrano.Bios.SetupControlEnvironment.GlobalVariables.BootOption;
using Norrano.Bios.SetupControlEnvironment.GlobalVariables.SetupOptions;
using Norrano.Bios.SetupControlEnvironment.SystemInformation;

namespace BiosSetupCmd.DataStructure
{
    public class BiosSetupConfiguration
    {
        public BiosSummary BiosSummary { get; set; }

        public LanguageConfiguration LanguageConfiguration { get; set; }

        public List<BootLoadOption> BootLoadOptions { get; set; }

        /// <summary>
        /// A public field rather than a property; XmlSerializer handles both, so it serializes the
        /// same way as the members above.
        /// </summary>
        public List<SetupOption> SetupOptions;
    }
}
