/*
 * Reads and writes one object of type T as a whole XML file at FilePath, a property inherited from
 * XmlBaseFile, or renders the object as an XML string. Read and Write throw FileNotFoundException
 * when the path is blank. Read also requires the file to exist, while Write deletes any existing
 * file before serializing.
 */
using System;
using System.IO;
using Norrano.Xml;

namespace BiosSetupCmd.DataStructure
{
    class GenericDataFile <T>: XmlBaseFile
    {
        public GenericDataFile() : this(String.Empty)
        {
        }

        public GenericDataFile(String filePath)
        {
            FilePath = filePath;
        }

        /// <summary>
        /// Replaces the caller's reference with a newly deserialized object. If parsing throws, the
        /// exception is rethrown unchanged and the caller's reference keeps its old value.
        /// </summary>
        public void Read(ref T pCurrentConfiguration)
        {
            if (String.IsNullOrEmpty(FilePath) || String.IsNullOrWhiteSpace(FilePath))
            {
                throw new FileNotFoundException();
            }

            if (!File.Exists(FilePath))
            {
                throw new FileNotFoundException();
            }

            try
            {
                pCurrentConfiguration = XmlGenerater.SerializeObjectFromXML<T>(FilePath);
            }
            catch 
            {
                throw;
            }
        }

        public void Write(T newConfiguration)
        {
            if (String.IsNullOrEmpty(FilePath) || String.IsNullOrWhiteSpace(FilePath))
            {
                throw new FileNotFoundException();
            }

            // The old file is deleted before serializing, so it is gone even if serialization then
            // fails.
            if (File.Exists(FilePath))
            {
                File.Delete(FilePath);
            }

            try
            {
                XmlGenerater.SerializeObjectToXML<T>(newConfiguration, FilePath);
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Does not throw on serialization errors: any failure yields an empty string in
        /// pNewXmlText.
        /// </summary>
        public void ToXml(T newConfiguration, out String pNewXmlText)
        {
            pNewXmlText = String.Empty;

            try
            {
                pNewXmlText = XmlGenerater.ToXmlString(newConfiguration);
            }
            catch
            {
                pNewXmlText = String.Empty;
            }
        }
    }
}
