using System;

namespace Norrano.Xml
{
    /// <summary>
    /// Base of the XML data files; each file reads and writes the document at FilePath.
    /// </summary>
    public abstract class XmlBaseFile
    {
        /// <summary>
        /// Path of the XML document; set by the wrappers before each Read or Write.
        /// </summary>
        public String FilePath { get; set; }
    }
}
