/*
 * Moves the boot load option list between BootManagement and XML. WriteFile and ToXml read the
 * current list from BootManagement and serialize it through a GenericDataListFile<BootLoadOption>.
 * SetupFromFile loads a list from a file and hands it to Setup, which sorts it and passes it to
 * BootManagement.Set.
 */
using System;
using System.Collections.Generic;
using Norrano.Bios.SetupControlEnvironment.GlobalVariables;
using BiosSetupCmd.DataStructure;
using Norrano.Bios.SetupControlEnvironment.GlobalVariables.BootOption;

namespace BiosSetupCmd.Management
{
    class BootManagementWrapper
    {
        private BootManagement m_bootManager;

        private GenericDataListFile<BootLoadOption> m_xmlFile;

        public BootManagementWrapper()
        {
            m_bootManager = new BootManagement();
            m_xmlFile = new GenericDataListFile<BootLoadOption>();
        }

        /// <summary>
        /// Exceptions from reading the boot list or writing the file are not caught and reach the
        /// caller.
        /// </summary>
        public void WriteFile(String xmlFilePath)
        {
            List<BootLoadOption> tempBootLoadOptions = new List<BootLoadOption>();

            if (m_xmlFile == null)
            {
                return;
            }

            m_bootManager.Get(ref tempBootLoadOptions);

            m_xmlFile.FilePath = xmlFilePath;

            m_xmlFile.Write(tempBootLoadOptions);
        }

        public Boolean SetupFromFile(String xmlFilePath)
        {
            Boolean tempBoolean = false;
            
            List<BootLoadOption> tempNewBootLoadOptions = new List<BootLoadOption>();

            if (m_xmlFile == null)
            {
                return tempBoolean;
            }

            try
            {
                m_xmlFile.FilePath = xmlFilePath;
                // A blank, missing or unparsable file throws inside this try, so the method
                // returns false.
                m_xmlFile.Read(ref tempNewBootLoadOptions);

                tempBoolean = Setup(tempNewBootLoadOptions);
            }
            catch
            {
                tempBoolean = false;
            }

            return tempBoolean;
        }

        public Boolean Setup(List<BootLoadOption> newBootLoadOptions)
        {
            Boolean tempBoolean = false;

            if (m_bootManager == null)
            {
                return tempBoolean;
            }

            // Sorts the caller's list in place using BootLoadOption's own ordering. The sort is
            // outside the try, so a null list or a failed comparison throws to the caller instead
            // of returning false.
            newBootLoadOptions.Sort();

            try
            {
                tempBoolean = m_bootManager.Set(newBootLoadOptions);
            }
            catch
            {
                tempBoolean = false;
            }

            return tempBoolean;
        }

        public void ToXml(out String pNewXmlString)
        {
            List<BootLoadOption> tempBootLoadOptions = new List<BootLoadOption>();

            pNewXmlString = String.Empty;

            if (m_bootManager == null)
            {
                return;
            }

            if (m_xmlFile == null)
            {
                return;
            }

            m_bootManager.Get(ref tempBootLoadOptions);

            // A serialization failure yields an empty string.
            m_xmlFile.ToXml(tempBootLoadOptions, out pNewXmlString);
        }
    }
}
