/*
 * Moves the language setting between LanguageManagement and XML. WriteFile and ToXml read the
 * current code and the available codes and hand them to LanguageConfigurationFile. SetupFromFile
 * reads a file but applies only its selected code through Setup; the available list is ignored.
 */
using System;
using System.Collections.Generic;
using Norrano.Bios.SetupControlEnvironment.GlobalVariables;
using BiosSetupCmd.DataStructure;

namespace BiosSetupCmd.Management
{
    class LanguageManagementWrapper
    {
        private LanguageManagement m_languageManager;

        private LanguageConfigurationFile m_xmlFile;

        public LanguageManagementWrapper()
        {
            m_languageManager = new LanguageManagement();
            m_xmlFile = new LanguageConfigurationFile();
        }

        public void WriteFile(String xmlFilePath)
        {
            String tempNewCurrentCode = String.Empty;

            List<String> tempNewAvailableCodes = new List<String>();
            
            m_languageManager.GetCurrent(out tempNewCurrentCode);
            m_languageManager.GetAvailable(ref tempNewAvailableCodes);

            m_xmlFile.FilePath = xmlFilePath;

            m_xmlFile.Write(tempNewCurrentCode, tempNewAvailableCodes);
        }

        public Boolean SetupFromFile(String xmlFilePath)
        {
            Boolean tempBoolean = false;

            LanguageConfiguration tempNewLanguageConfiguration = new LanguageConfiguration();

            try
            {
                m_xmlFile.FilePath = xmlFilePath;

                // Read replaces this local object with the deserialized one, so CodeSelected below
                // comes from the file.
                m_xmlFile.Read(ref tempNewLanguageConfiguration);

                tempBoolean = Setup(tempNewLanguageConfiguration.CodeSelected);

                if (!tempBoolean)
                {
                    return tempBoolean;
                }
            }
            catch
            {
                // A blank, missing or unparsable path throws from Read and is reported as false.
                tempBoolean = false;
            }

            return tempBoolean;
        }

        public Boolean Setup(String newLanguageCode)
        {
            // The code is not checked here; a null or empty code is passed to SetCurrent as it is.
            return m_languageManager.SetCurrent(newLanguageCode);
        }

        public void ToXml(out String pNewXmlString)
        {
            String tempNewCurrentCode = String.Empty;

            List<String> tempNewAvailableCodes = new List<String>();

            pNewXmlString = String.Empty;
            
            m_languageManager.GetCurrent(out tempNewCurrentCode);
            m_languageManager.GetAvailable(ref tempNewAvailableCodes);

            // Not wrapped in a try, so a failure inside LanguageConfigurationFile.ToXml reaches
            // the caller.
            m_xmlFile.ToXml(tempNewCurrentCode, tempNewAvailableCodes, out pNewXmlString);
        }
    }
}
