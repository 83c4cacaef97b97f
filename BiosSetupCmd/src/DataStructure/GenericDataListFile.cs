/*
 * Stores a List<T> in one XML file, with each item as its own child element under a single root.
 * Write and ToXml name the root after T and convert items one by one through XmlGenerater's
 * XElement helpers. Read ignores the root name and turns every child element back into a T.
 * FilePath comes from XmlBaseFile and must be set before Read or Write.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;    
using System.Xml;
using System.Xml.Linq;
using Norrano.Xml;

namespace BiosSetupCmd.DataStructure
{
    class GenericDataListFile <T>: XmlBaseFile
    {
        public GenericDataListFile() : 
            this(String.Empty)
        {
        }

        public GenericDataListFile(String filePath)
        {
            FilePath = filePath;
        }

        /// <summary>
        /// The list must not be null. It is cleared before parsing, so if a later element fails to
        /// convert the list is left partly filled and the exception is rethrown.
        /// </summary>
        public void Read(ref List<T> pCurrentConfigurations)
        {
            if (String.IsNullOrEmpty(FilePath) || String.IsNullOrWhiteSpace(FilePath))
            {
                throw new FileNotFoundException();
            }

            if (!File.Exists(FilePath))
            {
                throw new FileNotFoundException();
            }

            if (pCurrentConfigurations.Count > 0)
            {
                pCurrentConfigurations.Clear();
            }

            try
            {
                XElement tempXElement;

                XmlReaderSettings tempXmlReaderSettings = new XmlReaderSettings();
                // Prohibit makes the reader throw on any DTD, and the null resolver stops it from
                // fetching external resources.
                tempXmlReaderSettings.DtdProcessing = DtdProcessing.Prohibit;
                tempXmlReaderSettings.XmlResolver = null;

                using (XmlReader tempXmlReader = XmlReader.Create(FilePath, tempXmlReaderSettings))
                {
                    tempXElement = XElement.Load(tempXmlReader);
                }

                T newValue;

                // Only direct children of the root are read, each becoming one item in document
                // order.
                foreach (var tempEachXElement in tempXElement.Elements())
                {
                    newValue = XmlGenerater.FromXElement<T>(tempEachXElement);
                    
                    pCurrentConfigurations.Add(newValue);
                }
            }
            catch
            {
                throw;
            }
        }

        public void Write(List<T> newConfigurations)
        {
            String tempTypeName = String.Empty;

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
                // Example: for T =
                // Norrano.Bios.SetupControlEnvironment.GlobalVariables.BootOption.BootLoadOption
                // the name becomes BootLoadOption, and the "s" below makes the root
                // <BootLoadOptions>.
                RetrieveTypeName(typeof(T).FullName, out tempTypeName);

                if (String.IsNullOrEmpty(tempTypeName) || String.IsNullOrWhiteSpace(tempTypeName))
                {
                    // Fallback root name used when no name could be derived from the type.
                    tempTypeName = "GenericDatas";
                }
                else
                {
                    tempTypeName += "s";
                }

                XElement tempXElement = new XElement(tempTypeName);

                XElement tempEachXElement;

                foreach (T tempValue in newConfigurations)
                {
                    tempEachXElement = XmlGenerater.ToXElement<T>(tempValue);

                    tempXElement.Add(tempEachXElement);
                }

                // Nothing is saved until every item has converted, and the old file is already
                // deleted, so a conversion failure leaves no file at the path.
                tempXElement.Save(FilePath);
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Builds the same root and items as Write but returns them as text; any failure yields an
        /// empty string instead of an exception.
        /// </summary>
        public void ToXml(List<T> newConfigurations, out String pNewXmlText)
        {
            String tempTypeName = String.Empty;
            
            pNewXmlText = String.Empty;

            try
            {
                RetrieveTypeName(typeof(T).FullName, out tempTypeName);
                
                if (String.IsNullOrEmpty(tempTypeName) || String.IsNullOrWhiteSpace(tempTypeName))
                {
                    tempTypeName = "GenericDatas";
                }
                else
                {
                    tempTypeName += "s";
                }

                XElement tempXElement = new XElement(tempTypeName);

                XElement tempEachXElement;

                foreach (T tempValue in newConfigurations)
                {
                    tempEachXElement = XmlGenerater.ToXElement<T>(tempValue);

                    tempXElement.Add(tempEachXElement);
                }

                pNewXmlText = XmlGenerater.ToXmlString<XElement>(tempXElement);
            }
            catch
            {
                pNewXmlText = String.Empty;
            }
        }


        /// <summary>
        /// Returns the text after the last '.', so a name without dots comes back whole and a blank
        /// input gives an empty string. Only '.' splits, so a nested type keeps its '+' separated
        /// parts.
        /// </summary>
        private void RetrieveTypeName(String sourceTypeFullName, out String pCurrentTypeName)
        {
            Char[] TokenChars = new Char[] { '.' };
            
            int currentIndex = 0;
            
            pCurrentTypeName = String.Empty;

            if (String.IsNullOrEmpty(sourceTypeFullName) || String.IsNullOrWhiteSpace(sourceTypeFullName))
            {
                return;
            }

            String[] tempResults = sourceTypeFullName.Split(TokenChars);

            if (tempResults.Count() == 0)
            {
                return;
            }

            currentIndex = tempResults.Count() - 1;
            
            pCurrentTypeName = tempResults[currentIndex];
        }
    }
}
