/*
 * Runs a command-line tool that either imports BIOS setup settings from files or exports them to
 * files, depending on the parsed Input and Output switches. Parsing goes through the
 * CommandLineParser MapResult call. When parsing succeeds, the options lambda uses one
 * whole-system manager if AllConfigFile is given, and otherwise uses a separate wrapper for each
 * category file supplied. When parsing fails, the result is Error. The lambda's EnumCommandResult
 * value is turned into a console message, and the setup wrapper, captured by the lambda, is
 * disposed once MapResult has returned.
 */
using BiosSetupCmd.DataStructure;
using BiosSetupCmd.Management;
using CommandLine;
using Norrano;
using Norrano.Bios.SetupControlEnvironment;
using System;
using System.Collections.Generic;
using System.Security.Permissions;

namespace BiosSetupCmd
{
    internal class Program
    {
        private static void Main(string[] args)
        {
            bool bSuccess = false;
            // resultVal starts as Error, so a run that names no usable file path ends as Error.
            int resultVal = (int)EnumCommandResult.Error;
            // These are declared outside the lambda so it can assign them, and so the code after
            // MapResult can still reach setupWrapper.
            LanguageManagementWrapper langWrapper = null;
            BootManagementWrapper bootWrapper = null;
            SetupManagementWrapper setupWrapper = null;
            BiosDataRecordWrapper infoWrapper = null;
            WholeSystemManagement wholeMgr = null;

            // Parser.Default also writes help or error text to the console when the arguments fail
            // to parse.
            ParserResult<BiosSetupCommandOptions> result = Parser.Default.ParseArguments<BiosSetupCommandOptions>(args);
            int mapResult = result.MapResult(
                (BiosSetupCommandOptions options) =>
                {
                    // With neither switch set, the initial Error is returned unchanged.
                    if (!options.Input && !options.Output)
                        return resultVal;

                    // Input is checked first, so when both switches are set only the import runs.
                    if (options.Input)
                    {
                        // A path is used only when it is not null, empty or whitespace, and a
                        // usable AllConfigFile takes the place of every per-category file.
                        if(!string.IsNullOrEmpty(options.AllConfigFile) && !string.IsNullOrWhiteSpace(options.AllConfigFile))
                        {
                            wholeMgr = new WholeSystemManagement();
                            bSuccess = wholeMgr.SetupFromFile(options.AllConfigFile);

                            if (!bSuccess)
                                resultVal = (int)EnumCommandResult.Error;
                            else
                                resultVal = (int)EnumCommandResult.Success;

                            // The whole-system manager is disposed here inside its branch, while
                            // setupWrapper is disposed only after MapResult returns.
                            wholeMgr.Dispose();
                        }
                        else
                        {
                            // bSuccess starts true and each import ANDs its own result into it, so
                            // one failure fails the run. For example, language true and boot false
                            // give false, and the Success set after the language import is turned
                            // back to Error at the end.
                            bSuccess = true;

                            if (!string.IsNullOrEmpty(options.LanguageFile) && !string.IsNullOrWhiteSpace(options.LanguageFile))
                            {
                                langWrapper = new LanguageManagementWrapper();

                                bSuccess &= langWrapper.SetupFromFile(options.LanguageFile);

                                // Once any category file has been handled the result becomes
                                // Success; an import that fails turns it to Error below.
                                if (resultVal == (int)EnumCommandResult.Error)
                                    resultVal = (int)EnumCommandResult.Success;
                            }

                            if (!string.IsNullOrEmpty(options.BootPriorityFile) && !string.IsNullOrWhiteSpace(options.BootPriorityFile))
                            {
                                bootWrapper = new BootManagementWrapper();

                                bSuccess &= bootWrapper.SetupFromFile(options.BootPriorityFile);

                                if (resultVal == (int)EnumCommandResult.Error)
                                    resultVal = (int)EnumCommandResult.Success;
                            }

                            if (!string.IsNullOrEmpty(options.SetupOptionsFile) && !string.IsNullOrWhiteSpace(options.SetupOptionsFile))
                            {
                                setupWrapper = new SetupManagementWrapper();

                                // Flush runs only when SetupFromFile returned true, because &&
                                // short-circuits, and a failed Flush also fails the run.
                                bSuccess &= setupWrapper.SetupFromFile(options.SetupOptionsFile) && setupWrapper.Flush();

                                if (resultVal == (int)EnumCommandResult.Error)
                                    resultVal = (int)EnumCommandResult.Success;
                            }

                            if (!bSuccess)
                                resultVal = (int)EnumCommandResult.Error;
                        }
                    }
                    else if (options.Output)
                    {
                        if (!string.IsNullOrEmpty(options.AllConfigFile) && !string.IsNullOrWhiteSpace(options.AllConfigFile))
                        {
                            wholeMgr = new WholeSystemManagement();
                            // The return of WriteFile is not checked, so this export reports
                            // Success unless it throws.
                            wholeMgr.WriteFile(options.AllConfigFile);

                            resultVal = (int)EnumCommandResult.Success;

                            wholeMgr.Dispose();
                        }
                        else
                        {
                            // Each supplied file is exported in turn. The result becomes Success
                            // once at least one path was given and stays Error if none were.
                            if (!string.IsNullOrEmpty(options.LanguageFile) && !string.IsNullOrWhiteSpace(options.LanguageFile))
                            {
                                langWrapper = new LanguageManagementWrapper();

                                langWrapper.WriteFile(options.LanguageFile);

                                if (resultVal == (int)EnumCommandResult.Error)
                                    resultVal = (int)EnumCommandResult.Success;
                            }

                            if (!string.IsNullOrEmpty(options.BootPriorityFile) && !string.IsNullOrWhiteSpace(options.BootPriorityFile))
                            {
                                bootWrapper = new BootManagementWrapper();

                                bootWrapper.WriteFile(options.BootPriorityFile);

                                if (resultVal == (int)EnumCommandResult.Error)
                                    resultVal = (int)EnumCommandResult.Success;
                            }

                            if (!string.IsNullOrEmpty(options.SetupOptionsFile) && !string.IsNullOrWhiteSpace(options.SetupOptionsFile))
                            {
                                setupWrapper = new SetupManagementWrapper();

                                setupWrapper.WriteFile(options.SetupOptionsFile);

                                if (resultVal == (int)EnumCommandResult.Error)
                                    resultVal = (int)EnumCommandResult.Success;
                            }

                            // Motherboard info appears only here, since the import branch has no
                            // matching step for it.
                            if (!string.IsNullOrEmpty(options.MotherboardInfoFile) && !string.IsNullOrWhiteSpace(options.MotherboardInfoFile))
                            {
                                infoWrapper = new BiosDataRecordWrapper();

                                infoWrapper.WriteFile(options.MotherboardInfoFile);

                                if (resultVal == (int)EnumCommandResult.Error)
                                    resultVal = (int)EnumCommandResult.Success;
                            }
                        }
                    }

                    return resultVal;
                },
                 (IEnumerable<Error> errors) => (int)EnumCommandResult.Error);

            // setupWrapper stays null unless a setup-options file was given, so this check guards
            // the Dispose call.
            if(setupWrapper != null)
            {
                setupWrapper.Dispose();
            }

            // Main returns void, so the outcome shows only as this message and not as the process
            // exit code. Every Error, whether from parsing, from no usable path or from a failed
            // import, prints the syntax message.
            switch((EnumCommandResult)mapResult)
            {
                case EnumCommandResult.Success:
                    Console.WriteLine("The operation completed successfully.");
                    break;
                case EnumCommandResult.Error:
                    Console.WriteLine("The syntax of the command is incorrect.");
                    break;
            }
        }
    }
}
