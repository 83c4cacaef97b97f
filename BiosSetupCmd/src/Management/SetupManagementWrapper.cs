/*
 * Moves BIOS setup options between two managers and XML. SetupManagement and AMITSESetupManagement
 * are both built on one InternalFormRepresentation, which this class owns and disposes. Reading
 * gathers one option per SetupOptionItemTypes value from the general manager, plus the Full Screen
 * LOGO Show item from the AMITSE manager. Applying routes each option to the matching manager by
 * name. Flush is a separate call made after Setup, as WholeSystemManagement does.
 */
using System;
using System.Collections.Generic;
using Norrano.Bios.SetupControlEnvironment.GlobalVariables;
using Norrano.Bios.SetupControlEnvironment.GlobalVariables.SetupOptions;
using BiosSetupCmd.DataStructure;

namespace BiosSetupCmd.Management
{
    class SetupManagementWrapper : IDisposable
    {
        /// <summary>
        /// Set once Dispose has run; later Dispose calls then do nothing.
        /// </summary>
        public Boolean IsDisposed { get; protected set; }

        private SetupManagement m_setupManager;

        private AMITSESetupManagement m_amitseSetupManager;

        /// <summary>
        /// Shared by both managers and disposed by this class.
        /// </summary>
        private InternalFormRepresentation m_ifrManager;

        private GenericDataListFile<SetupOption> m_xmlFile;

        public SetupManagementWrapper()
        {
            IsDisposed = false;

            m_ifrManager = new InternalFormRepresentation();
            m_setupManager = new SetupManagement(m_ifrManager);
            m_amitseSetupManager = new AMITSESetupManagement(m_ifrManager);
            m_xmlFile = new GenericDataListFile<SetupOption>();
        }

        /// <summary>
        /// A blank path returns silently, with no file and no exception, but exceptions from Write
        /// still reach the caller.
        /// </summary>
        public void WriteFile(String xmlFilePath)
        {
            List<SetupOption> tempNewSetupOptions = null;
            
            if (m_xmlFile == null)
            {
                return;
            }

            if (String.IsNullOrEmpty(xmlFilePath) || String.IsNullOrWhiteSpace(xmlFilePath))
            {
                return;
            }
            
            tempNewSetupOptions = new List<SetupOption>();

            RetrieveSetupOptions(ref tempNewSetupOptions);

            m_xmlFile.FilePath = xmlFilePath;

            m_xmlFile.Write(tempNewSetupOptions);
        }

        public Boolean SetupFromFile(String xmlFilePath)
        {
            Boolean tempBoolean = false;
  
            List<SetupOption> tempSetupOptions = new List<SetupOption>();
            
            if (m_xmlFile == null)
            {
                return tempBoolean;
            }

            if (String.IsNullOrEmpty(xmlFilePath) || String.IsNullOrWhiteSpace(xmlFilePath))
            {
                return tempBoolean;
            }
            
            try
            {
                m_xmlFile.FilePath = xmlFilePath;

                // A missing or unparsable file throws here and is turned into false below.
                m_xmlFile.Read(ref tempSetupOptions);

                // An empty list read from the file makes Setup return false without touching
                // either manager.
                tempBoolean = Setup(tempSetupOptions);
            }
            catch
            {
                tempBoolean = false;
            }

            return tempBoolean;
        }

        public Boolean Setup(List<SetupOption> newSetupOptions)
        {
            Boolean tempBoolean = false;

            if (newSetupOptions == null)
            {
                return tempBoolean;
            }

            // An empty list counts as failure, not as nothing to do.
            if (newSetupOptions.Count == 0)
            {
                return tempBoolean;
            }

            if (m_amitseSetupManager == null)
            {
                return tempBoolean;
            }

            if (m_setupManager == null)
            {
                return tempBoolean;
            }

            try
            {
                // Options are applied in list order. If one Set throws, earlier options stay
                // applied, later ones are skipped, and the result is false.
                foreach (SetupOption tempSetupOption in newSetupOptions)
                {
                    // Case-insensitive match on this exact name. Only this option goes to the
                    // AMITSE manager; every other option goes to the general one.
                    if (String.Compare(tempSetupOption.Name, "Full Screen LOGO Show", true) == 0)
                    {
                        m_amitseSetupManager.Set(tempSetupOption);
                    }
                    else
                    {
                        m_setupManager.Set(tempSetupOption);
                    }
                }

                tempBoolean = true;
            }
            catch
            {
                tempBoolean = false;
            }

            return tempBoolean;
        }

        /// <summary>
        /// Flushes the AMITSE manager first, then the general one. It returns true if either
        /// reports success, so one failing flush still gives true. Exceptions from either Flush are
        /// not caught.
        /// </summary>
        public Boolean Flush()
        {
            Boolean tempBoolean = false;

            Boolean tempSetupBoolean = false;

            Boolean tempAMITSESetupBoolean = false;
            
            if (m_amitseSetupManager != null)
            {
                tempAMITSESetupBoolean = m_amitseSetupManager.Flush();
            }

            if (m_setupManager != null)
            {
                tempSetupBoolean = m_setupManager.Flush();
            }
            
            if (tempAMITSESetupBoolean || tempSetupBoolean)
            {
                tempBoolean = true;
            }

            return tempBoolean;
        }

        /// <summary>
        /// Collects options the same way as WriteFile but returns text; a serialization failure
        /// gives an empty string.
        /// </summary>
        public void ToXml(out String pNewXmlString)
        {
            List<SetupOption> tempNewSetupOptions = new List<SetupOption>();

            pNewXmlString = String.Empty;
            
            RetrieveSetupOptions(ref tempNewSetupOptions);
            
            m_xmlFile.ToXml(tempNewSetupOptions, out pNewXmlString);

        }

        #region IDisposable Members

        public void Dispose()
        {
            Dispose(true);    //true: safe to free managed resources

            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Disposes the shared form representation only when called with true from Dispose(), and
        /// at most once.
        /// </summary>
        protected virtual void Dispose(Boolean disposing)
        {
            if (IsDisposed)
            {
                return;
            }

            if (disposing && m_ifrManager != null)
            {
                m_ifrManager.Dispose();
            }

            IsDisposed = true;
        }

        #endregion

        /// <summary>
        /// Collects one option per item type in the order of SetupOptionItemTypes, None skipped,
        /// then the AMITSE Full Screen LOGO Show item.
        /// </summary>
        private void RetrieveSetupOptions(ref List<SetupOption> pCurrentSetupOptions)
        {
            SetupOption tempSetupOption = null;

            SetupOption tempAMITSESetupOption = null;  

            // A null list is left alone and nothing is collected.
            if (pCurrentSetupOptions == null)
            {
                return;
            }

            if (pCurrentSetupOptions.Count > 0)
            {
                pCurrentSetupOptions.Clear();
            }

            // A failure in the general manager skips its remaining types but still lets the AMITSE
            // item be read.
            try
            {
                foreach (SetupOptionItemTypes tempItemType in Enum.GetValues(typeof(SetupOptionItemTypes)))
                {
                    if (tempItemType == SetupOptionItemTypes.None)
                    {
                        continue;
                    }

                    // Item types the manager returns null for are left out, so the list can hold
                    // fewer entries than the enum has values.
                    m_setupManager.Get(tempItemType, out tempSetupOption);

                    if (tempSetupOption != null)
                    {
                        pCurrentSetupOptions.Add(tempSetupOption);
                    }
                }
            }
            catch
            {
            }

            try
            {
                m_amitseSetupManager.Get(AMITSESetupOptionItemTypes.FullScreenLOGOShow, out tempAMITSESetupOption);

                if (tempAMITSESetupOption != null)
                {
                    pCurrentSetupOptions.Add(tempAMITSESetupOption);
                }
            }
            catch
            {
            }
        }
    }
}
