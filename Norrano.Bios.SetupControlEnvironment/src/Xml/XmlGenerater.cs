using System;
using System.IO;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Serialization;

namespace Norrano.Xml
{
    /// <summary>
    /// Turns objects into XML and back with XmlSerializer, so each object is written as an element
    /// named after its type and its public properties and fields.
    /// </summary>
    public static class XmlGenerater
    {
        /// <summary>
        /// Reads one T from the XML file at the given path.
        /// </summary>
        public static T SerializeObjectFromXML<T>(String xmlFilePath)
        {
            XmlSerializer tempXmlSerializer = new XmlSerializer(typeof(T));

            using (StreamReader tempStreamReader = new StreamReader(xmlFilePath))
            {
                return (T)tempXmlSerializer.Deserialize(tempStreamReader);
            }
        }

        /// <summary>
        /// Writes the value as an indented XML file at the given path, replacing any file there.
        /// </summary>
        public static void SerializeObjectToXML<T>(T sourceValue, String xmlFilePath)
        {
            XmlSerializer tempXmlSerializer = new XmlSerializer(typeof(T));

            using (StreamWriter tempStreamWriter = new StreamWriter(xmlFilePath))
            {
                tempXmlSerializer.Serialize(tempStreamWriter, sourceValue);
            }
        }

        /// <summary>
        /// Gives the value's XML text without an XML declaration, so XElement.Parse can read it.
        /// </summary>
        public static String ToXmlString<T>(T sourceValue)
        {
            XmlSerializer tempXmlSerializer = new XmlSerializer(typeof(T));

            XmlWriterSettings tempXmlWriterSettings = new XmlWriterSettings();
            tempXmlWriterSettings.OmitXmlDeclaration = true;
            tempXmlWriterSettings.Indent = true;

            using (StringWriter tempStringWriter = new StringWriter())
            {
                using (XmlWriter tempXmlWriter = XmlWriter.Create(tempStringWriter, tempXmlWriterSettings))
                {
                    tempXmlSerializer.Serialize(tempXmlWriter, sourceValue);
                }

                return tempStringWriter.ToString();
            }
        }

        /// <summary>
        /// Reads one T from an element written by ToXElement.
        /// </summary>
        public static T FromXElement<T>(XElement sourceXElement)
        {
            XmlSerializer tempXmlSerializer = new XmlSerializer(typeof(T));

            using (XmlReader tempXmlReader = sourceXElement.CreateReader())
            {
                return (T)tempXmlSerializer.Deserialize(tempXmlReader);
            }
        }

        /// <summary>
        /// Gives the value as an element named after its type.
        /// </summary>
        public static XElement ToXElement<T>(T sourceValue)
        {
            XmlSerializer tempXmlSerializer = new XmlSerializer(typeof(T));

            XDocument tempXDocument = new XDocument();

            using (XmlWriter tempXmlWriter = tempXDocument.CreateWriter())
            {
                tempXmlSerializer.Serialize(tempXmlWriter, sourceValue);
            }

            return tempXDocument.Root;
        }
    }
}
