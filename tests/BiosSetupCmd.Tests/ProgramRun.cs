using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace BiosSetupCmd.Tests
{
    /// <summary>
    /// Runs the built program as its users run it: a child process in a folder of its own, with a
    /// fresh firmware state for the stand-ins, which it finds on the LD_LIBRARY_PATH it inherits.
    /// </summary>
    internal class ProgramRun
    {
        public const String Success = "The operation completed successfully.";

        public const String SyntaxError = "The syntax of the command is incorrect.";

        public String Folder { get; } = Directory.CreateTempSubdirectory("biossetupcmd").FullName;

        /// <summary>
        /// When set, the folder the program loads the stand-ins from instead of the inherited one.
        /// </summary>
        public String LibraryPath { get; set; }

        public String PathOf(String fileName)
        {
            return Path.Combine(Folder, fileName);
        }

        /// <summary>
        /// Runs the program with the switches and gives the last line it printed.
        /// </summary>
        public String Run(params String[] args)
        {
            ProcessStartInfo tempStartInfo = new ProcessStartInfo("dotnet");
            tempStartInfo.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "BiosSetupCmd.dll"));
            foreach (String tempArg in args)
            {
                tempStartInfo.ArgumentList.Add(tempArg);
            }
            tempStartInfo.WorkingDirectory = Folder;
            tempStartInfo.Environment["BIOS_STUB_STATE"] = PathOf("state");
            if (LibraryPath != null)
            {
                tempStartInfo.Environment["LD_LIBRARY_PATH"] = LibraryPath;
            }
            tempStartInfo.RedirectStandardOutput = true;
            tempStartInfo.RedirectStandardError = true;

            using (Process tempProcess = Process.Start(tempStartInfo))
            {
                var tempError = tempProcess.StandardError.ReadToEndAsync();
                String tempOutput = tempProcess.StandardOutput.ReadToEnd();
                tempProcess.WaitForExit();
                tempError.Wait();
                return tempOutput.Trim().Split('\n').Last().Trim();
            }
        }

        public XElement Load(String fileName)
        {
            return XElement.Load(PathOf(fileName));
        }

        /// <summary>
        /// Changes a file as a user would before importing it.
        /// </summary>
        public void Edit(String fileName, Action<XElement> change)
        {
            XElement tempRoot = Load(fileName);
            change(tempRoot);
            tempRoot.Save(PathOf(fileName));
        }

        public static XElement SetupOption(XElement root, String name)
        {
            return root.Descendants("SetupOption").Single(o => (String)o.Element("Name") == name);
        }

        public static XElement BootOption(XElement root, Int32 groupNumber)
        {
            return root.Descendants("BootLoadOption").Single(o => (Int32)o.Element("GroupNumber") == groupNumber);
        }
    }
}
