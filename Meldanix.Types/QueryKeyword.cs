/*
 * A keyword for queries that adds connector and operator properties to Keyword and supports only
 * writing to XML. The write emits one element that names the keyword type by id or by name, puts
 * connector, operator and currency format in attributes, and puts the value in the element text.
 */
using System;
using System.Xml;
using Meldanix.Public;

namespace Meldanix.Types
{
    public class QueryKeyword : Keyword, Meldanix.Public.IQueryKeyword
    {
        public QueryKeyword()
        {
            Name = ServiceObject.QueryKeyword;
            // Currency format starts at 0, so CURRENCYFORMAT is written as 0 unless set.
            CurrencyFormat = 0;
        }

        public String Connector
        {
            get
            {
                return Properties["connector"] as String;
            }
            set
            {
                Properties["connector"] = value;
            }
        }

        public String Operator
        {
            get
            {
                return Properties["operator"] as String;
            }
            set
            {
                Properties["operator"] = value;
            }
        }

        /// <summary>
        /// Reading back from XML is not supported; both read hooks throw NotImplementedException.
        /// </summary>
        protected override void encryptableReadXmlInitial(XmlReader reader, SerializationContext context)
        {
            throw new NotImplementedException("Xml Read Not Supported.");
        }

        protected override void encryptableReadXmlLoop(XmlReader reader, SerializationContext context)
        {
            throw new NotImplementedException("Xml Read Not Supported.");
        }

        protected override void encryptableWriteXml(XmlWriter writer, SerializationContext context)
        {
            writer.WriteStartElement(this.XmlName);

            // A positive TypeId wins and TypeName is ignored; when TypeId is 0 or below and
            // TypeName is empty, an ArgumentException is thrown before any attribute is written.
            if (TypeId > 0)
            {
                writer.WriteAttributeString("ID", TypeId.ToString());
            }
            else if (!String.IsNullOrEmpty(TypeName))
            {
                writer.WriteAttributeString("NAME", TypeName);
            }
            else
            {
                throw new ArgumentException("TypeId or TypeName needs to be specified on the QueryKeyword");
            }
            writer.WriteAttributeString("CONNECTOR", Connector);
            writer.WriteAttributeString("OPERATOR", Operator);
            writer.WriteAttributeString("CURRENCYFORMAT", CurrencyFormat.ToString());
            writer.WriteString(Value);

            writer.WriteEndElement();
        }

        protected override String XmlName
        {
            get
            {
                return ServiceObject.QueryKeyword;
            }
        }
    }
}
