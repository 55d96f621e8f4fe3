/*
 * Describes a database schema as a name, a version and a set of tables keyed by name, and can
 * render itself as an XML string through DataContractSerializer. Because the tables are held in a
 * SortedDictionary, they stay in sorted key order.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using System.Xml;

namespace Syrofen.DataIntegration.DataExchange.ToDatabase
{
    [Serializable]
    public class DatabaseSchemaDescription
    {
        public DatabaseSchemaDescription()
        {
            Tables = new SortedDictionary<string, DatabaseSchemaTable>();
        }

        public string SchemaVersion { get; set; }

        public string SchemaName { get; set; }

        public SortedDictionary<string, DatabaseSchemaTable> Tables { get; set; }

        public string ToXML()
        {
            XmlWriterSettings writerSettings = new XmlWriterSettings() { OmitXmlDeclaration = true };

            using (StringWriter sw = new StringWriter())
            {
                using (XmlWriter writer = XmlWriter.Create(sw, writerSettings))
                {
                    DataContractSerializer serializer = new DataContractSerializer(GetType());
                    serializer.WriteObject(writer, this);
                }
                // The string is read only after the inner using block has disposed the XmlWriter,
                // which flushes its buffered output; reading it earlier could return incomplete
                // XML.
                return sw.ToString();
            }
        }
    }
}
