/*
 * Declares the command-line switches parsed by the CommandLine library: two Boolean flags, -i and
 * -o, and five string options. Each string option carries a file path for one part of the
 * configuration: language, boot priority, setup options, motherboard information, or all of them.
 */
using System;
using CommandLine;

namespace BiosSetupCmd.DataStructure
{
    class BiosSetupCommandOptions
    {
        /// <summary>
        /// A flag that takes no value; it is true only when -i or --input appears on the command
        /// line.
        /// </summary>
        [Option('i', "input", HelpText = "input file to write")]
        public Boolean Input { get; set; }

        [Option('o', "output", HelpText = "output file to read")]
        public Boolean Output { get; set; }

        [Option('l', "LanguageFile", HelpText = "language file")]
        public String LanguageFile { get; set; }

        [Option('b', "BootPriorityFile", HelpText = "boot priority file")]
        public String BootPriorityFile { get; set; }

        [Option('s', "SetupOptionsFile", HelpText = "setup options file")]
        public String SetupOptionsFile { get; set; }

        [Option('m', "MotherboardInfoFile", HelpText = "motherboard information file")]
        public String MotherboardInfoFile { get; set; }

        [Option('a', "AllConfigFile", HelpText = "all configuration file")]
        public String AllConfigFile { get; set; }
    }
}
