/*
 * Saves and loads a LanguageConfiguration as a whole XML file at FilePath, and renders one as an
 * XML string. The two-argument Write and ToXml build a fresh LanguageConfiguration from a code and
 * a code list, then serialize it. The one-argument Write does the file work. Blank paths throw
 * FileNotFoundException, Read needs the file to exist, and Write deletes any existing file first.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Norrano.Xml;

namespace BiosSetupCmd.DataStructure
{
    class LanguageConfigurationFile : XmlBaseFile
    {
        public LanguageConfigurationFile() :
            this(String.Empty)
        {
        }

        public LanguageConfigurationFile(String filePath)
        {
            FilePath = filePath;
        }

        /// <summary>
        /// Empties the caller's object, then swaps the reference for the deserialized one. If
        /// parsing fails, the caller keeps the emptied object rather than its earlier values.
        /// </summary>
        public void Read(ref LanguageConfiguration pCurrentLanguageConfiguration)
        {
            if (String.IsNullOrEmpty(FilePath) || String.IsNullOrWhiteSpace(FilePath))
            {
                throw new FileNotFoundException();
            }

            if (!File.Exists(FilePath))
            {
                throw new FileNotFoundException();
            }

            // The clear and reset act on the caller's existing object in place, so any other
            // reference to that object also sees the empty values.
            if (pCurrentLanguageConfiguration.AvalibleCodes.Count > 0)
            {
                pCurrentLanguageConfiguration.AvalibleCodes.Clear();
            }

            pCurrentLanguageConfiguration.CodeSelected = String.Empty;

            try
            {
                pCurrentLanguageConfiguration = XmlGenerater.SerializeObjectFromXML<LanguageConfiguration>(FilePath);
            }
            catch
            {
                throw;
            }
        }

        public void Write(String currentLanguageCode, List<String> currentAvalibleLanguageCodes)
        {
            LanguageConfiguration tempLanguageConfiguration = null;

            tempLanguageConfiguration = new LanguageConfiguration();

            // A null or blank code leaves CodeSelected as the empty string set by the constructor.
            if (!String.IsNullOrEmpty(currentLanguageCode) && !String.IsNullOrWhiteSpace(currentLanguageCode))
            {
                tempLanguageConfiguration.CodeSelected = currentLanguageCode;
            }

            // The list must not be null; an empty list writes no codes.
            if (currentAvalibleLanguageCodes.Count > 0)
            {
                foreach (var currentAvalibleLanguageCode in currentAvalibleLanguageCodes)
                {
                    tempLanguageConfiguration.AvalibleCodes.Add(currentAvalibleLanguageCode);
                }
            }

            // Delegates to the overload below, which does the path checks and the file write.
            Write(tempLanguageConfiguration);
        }

        public void Write(LanguageConfiguration newLanguageConfiguration)
        {
            if (String.IsNullOrEmpty(FilePath) || String.IsNullOrWhiteSpace(FilePath))
            {
                throw new FileNotFoundException();
            }

            if (File.Exists(FilePath))
            {
                File.Delete(FilePath);
            }

            try
            {
                XmlGenerater.SerializeObjectToXML<LanguageConfiguration>(newLanguageConfiguration, FilePath);
            }
            catch
            {
                throw;
            }
        }

        public void ToXml(String currentLanguageCode, List<String> currentAvalibleLanguageCodes, out String pNewXmlString)
        {
            LanguageConfiguration tempLanguageConfiguration = null;

            tempLanguageConfiguration = new LanguageConfiguration();

            if (!String.IsNullOrEmpty(currentLanguageCode) && !String.IsNullOrWhiteSpace(currentLanguageCode))
            {
                tempLanguageConfiguration.CodeSelected = currentLanguageCode;
            }

            if (currentAvalibleLanguageCodes.Count > 0)
            {
                foreach (var currentAvalibleLanguageCode in currentAvalibleLanguageCodes)
                {
                    tempLanguageConfiguration.AvalibleCodes.Add(currentAvalibleLanguageCode);
                }
            }

            // There is no try here, so a serialization failure reaches the caller instead of
            // becoming an empty string.
            pNewXmlString =  XmlGenerater.ToXmlString(tempLanguageConfiguration);
        }
    }
}
