/*
 * Reads the BIOS summary from BiosDataRecord and either writes it to an XML file or returns it as
 * XML text through a GenericDataFile<BiosSummary>. A null summary is replaced by an empty
 * BiosSummary, so output is still produced.
 */
using System;
using Norrano.Bios.SetupControlEnvironment.SystemInformation;
using BiosSetupCmd.DataStructure;

namespace BiosSetupCmd.Management
{
    class BiosDataRecordWrapper
    {
        private BiosDataRecord m_biosDataRecordReader;

        private GenericDataFile<BiosSummary> m_xmlFile;

        public BiosDataRecordWrapper()
        {
            m_biosDataRecordReader = new BiosDataRecord();
            m_xmlFile = new GenericDataFile<BiosSummary>();
        }

        public void WriteFile(String xmlFilePath)
        {
            BiosSummary tempBiosSummary = null;

            m_biosDataRecordReader.GetSummary(out tempBiosSummary);

            // The path is set on the shared file object at each call, so one wrapper can write to
            // different files in turn.
            m_xmlFile.FilePath = xmlFilePath;

            if (tempBiosSummary == null)
            {
                tempBiosSummary = new BiosSummary();
            }
            
            // Path and write exceptions from GenericDataFile reach the caller.
            m_xmlFile.Write(tempBiosSummary);
        }

        public void ToXml(out String pNewXmlString)
        {
            BiosSummary tempBiosSummary = null;

            pNewXmlString = String.Empty;

            m_biosDataRecordReader.GetSummary(out tempBiosSummary);

            if (tempBiosSummary == null)
            {
                tempBiosSummary = new BiosSummary();
            }
            
            // A serialization failure leaves pNewXmlString empty.
            m_xmlFile.ToXml(tempBiosSummary, out pNewXmlString);
        }
    }
}
