/*
 * Exports and imports the whole BIOS configuration as one XML document. WriteFile asks the BIOS
 * summary, language, boot and setup wrappers for XML text, parses each into an element and saves
 * them under a BiosSetupConfiguration root. SetupFromFile deserializes that root into a
 * BiosSetupConfiguration, applies language, boot order and setup options in turn, then flushes the
 * setup changes. Wrappers are created on first use and kept; only the setup wrapper, the one
 * disposable among them, is disposed.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Linq;
using BiosSetupCmd.DataStructure;
using Norrano.Xml;

namespace BiosSetupCmd.Management
{
    class WholeSystemManagement
    {
        public Boolean IsDisposed { get; protected set; }

        private LanguageManagementWrapper m_languageManagementWrapper;

        private BootManagementWrapper m_bootManagementWrapper;
        
        private SetupManagementWrapper m_setupManagementWrapper;
        
        private BiosDataRecordWrapper m_biosDataRecordWrapper;

        public WholeSystemManagement()
        {
        }

        /// <summary>
        /// A blank path returns without writing and without an error.
        /// </summary>
        public void WriteFile(String xmlFilePath)
        {
            List<XElement> tempXElements = null;

            if (String.IsNullOrEmpty(xmlFilePath) || String.IsNullOrWhiteSpace(xmlFilePath))
            {
                return;
            }

            tempXElements = new List<XElement>();

            // If any part fails, the exception reaches the caller and no file is written.
            RetrieveXElement(ref tempXElements);
           
            try
            {
                XElement tempXElement = new XElement("BiosSetupConfiguration");

                foreach (var tempEachXElement in tempXElements)
                {
                    tempXElement.Add(tempEachXElement);
                }

                // Save creates the file or overwrites an existing one at the path.
                tempXElement.Save(xmlFilePath);
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Returns false for a blank or missing path and for any exception. A missing language or
        /// boot section throws here and gives false, but changes already applied before the
        /// exception are not undone.
        /// </summary>
        public Boolean SetupFromFile(String xmlFilePath)
        {
            Boolean tempBoolean = false;

            Boolean tempLanguageBoolean = false;

            Boolean tempBootBoolean = false;

            if (String.IsNullOrEmpty(xmlFilePath) || String.IsNullOrWhiteSpace(xmlFilePath))
            {
                return tempBoolean;
            }

            if (!File.Exists(xmlFilePath))
            {
                return tempBoolean;
            }

            try
            {
                BiosSetupConfiguration tempBiosSetupConfiguration = XmlGenerater.SerializeObjectFromXML<BiosSetupConfiguration>(xmlFilePath);

                if (m_languageManagementWrapper == null)
                {
                    m_languageManagementWrapper = new LanguageManagementWrapper();
                }

                // Each part is applied whatever the others did; all must succeed for true.
                tempLanguageBoolean = m_languageManagementWrapper.Setup(tempBiosSetupConfiguration.LanguageConfiguration.CodeSelected);

                if (m_bootManagementWrapper == null)
                {
                    m_bootManagementWrapper = new BootManagementWrapper();
                }

                // This sorts the deserialized list in place.
                tempBootBoolean = m_bootManagementWrapper.Setup(tempBiosSetupConfiguration.BootLoadOptions);

                if (m_setupManagementWrapper == null)
                {
                    m_setupManagementWrapper = new SetupManagementWrapper();
                }

                tempBoolean = m_setupManagementWrapper.Setup(tempBiosSetupConfiguration.SetupOptions);

                // Flush runs only when every setup option was applied, and its result replaces the
                // Setup result.
                if (tempBoolean)
                {
                    tempBoolean = m_setupManagementWrapper.Flush();
                }

                // Example: language true, boot false, setup and flush true gives false, even
                // though the language and setup changes have already been made.
                return tempBoolean && tempLanguageBoolean && tempBootBoolean;
            }
            catch
            {
                tempBoolean = false;
            }

            return tempBoolean;
        }

        #region IDisposable Members

        public void Dispose()
        {
            Dispose(true);    //true: safe to free managed resources

            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Disposes only the setup wrapper; the other wrappers are not IDisposable.
        /// </summary>
        protected virtual void Dispose(Boolean disposing)
        {
            if (IsDisposed)
            {
                return;
            }

            if (disposing)
            {
                if (m_setupManagementWrapper != null)
                {
                    m_setupManagementWrapper.Dispose();
                }
            }

            IsDisposed = true;
        }

        #endregion

        /// <summary>
        /// Clears the list first. If a wrapper fails partway, the exception propagates with the
        /// earlier elements still in the list, and WriteFile then saves nothing.
        /// </summary>
        private void RetrieveXElement(ref List<XElement> pCurrentXElements)
        {
            String tempString = String.Empty;

            if (pCurrentXElements == null)
            {
                return;
            }

            if (pCurrentXElements.Count > 0)
            {
                pCurrentXElements.Clear();
            }

            try
            {
                if (m_biosDataRecordWrapper == null)
                {
                    m_biosDataRecordWrapper = new BiosDataRecordWrapper();
                }

                m_biosDataRecordWrapper.ToXml(out tempString);

                // An empty string from a wrapper makes Parse throw, which ends the export.
                pCurrentXElements.Add(XElement.Parse(tempString));

                if (m_languageManagementWrapper == null)
                {
                    m_languageManagementWrapper = new LanguageManagementWrapper();
                }

                // The sections follow in a fixed order (summary, language, boot, setup), which
                // becomes the child order in the saved file.
                m_languageManagementWrapper.ToXml(out tempString);

                pCurrentXElements.Add(XElement.Parse(tempString));

                if (m_bootManagementWrapper == null)
                {
                    m_bootManagementWrapper = new BootManagementWrapper();
                }

                m_bootManagementWrapper.ToXml(out tempString);

                pCurrentXElements.Add(XElement.Parse(tempString));

                if (m_setupManagementWrapper == null)
                {
                    m_setupManagementWrapper = new SetupManagementWrapper();
                }

                m_setupManagementWrapper.ToXml(out tempString);

                pCurrentXElements.Add(XElement.Parse(tempString));
            }
            catch
            {
                throw;
            }
        }
    }
}
