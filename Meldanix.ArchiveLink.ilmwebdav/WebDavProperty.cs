/*
 * Describes one WebDAV property by name, value, namespace, optional prefix and store item type. It
 * renders the property in one of two forms: a tag string for set requests, or an XmlElement inside
 * a given document. The "DAV:" namespace always gets the "D:" prefix in the string form.
 */
using System;

namespace Meldanix.ArchiveLink.ilmwebdav
{
    public class WebDavProperty
    {
        public enum StoreItemTypeFlag
        {
            Document = 0,
            Collection = 1,
            Any = 2
        }

        /// <summary>
        /// Extended is an optional prefix for namespaces other than "DAV:". Both constructors set
        /// it to "", so the xmlns form is used unless a caller assigns it.
        /// </summary>
        public string Extended;
        public string Name;
        public string Namespace;
        public StoreItemTypeFlag StoreItemType;
        public string Value;

        ///
        /// Provide a constructor for the WebDavProperty class
        ///
        public WebDavProperty(string name, string value, StoreItemTypeFlag? type=null)
        {
            Name = name;
            Value = value;
            Namespace = "DAV:";
            Extended = "";
            // A null type falls back to Any.
            StoreItemType = type==null ? StoreItemTypeFlag.Any : (StoreItemTypeFlag)type;
        }

        public WebDavProperty(string name, string value, string ns, StoreItemTypeFlag? type=null)
        {
            Name = name;
            Value = value;
            Namespace = ns;
            Extended = "";
            StoreItemType = type==null ? StoreItemTypeFlag.Any : (StoreItemTypeFlag)type;
        }

        ///
        /// Provide a property declaration as a string this form used with a set webdav request
        ///
        public override string ToString()
        {
            // For example, Name "getcontentlength", Value "42" and namespace "DAV:" give
            // "<D:getcontentlength>42</D:getcontentlength>". Value is inserted as it is.
            return StartString() + Value + EndString();
        }

        private string StartString()
        {
            if (Namespace == "DAV:")
            {
                return "<D:" + Name + ">";
            }

            if (!string.IsNullOrEmpty(Extended))
            {
                return "<" + Extended + ":" + Name + ">";
            }

            // With no prefix, the namespace is declared inline, so Name "x" in "urn:a" opens with
            // "<x xmlns="urn:a">".
            return "<" + Name + " xmlns=\"" + Namespace + "\">";
        }

        private string EndString()
        {
            if (Namespace == "DAV:")
            {
                return "</D:" + Name + ">";
            }

            if (!string.IsNullOrEmpty(Extended))
            {
                return "</" + Extended + ":" + Name + ">";
            }

            return "</" + Name + ">";
        }

        public System.Xml.XmlElement ToXmlElement(System.Xml.XmlDocument doc)
        {
            // An empty document has no namespace declarations to look up, so the element is
            // created with only its name.
            if (doc.DocumentElement == null)
            {
                return doc.CreateElement(Name);
            }

            // The prefix comes from the document element's declarations. If the namespace is not
            // declared there, the result is an empty string and the element gets no prefix.
            var pfx = doc.DocumentElement.GetPrefixOfNamespace(Namespace);
            var retXml = doc.CreateElement(pfx, Name, Namespace);
            // For legal_hold, the value goes into a child "case" element in the same namespace
            // instead of into text. An empty value leaves the legal_hold element empty.
            if (Name.Equals("legal_hold"))
            {
                if (!string.IsNullOrEmpty(Value))
                {
                    var xml = new WebDavProperty("case", Value, retXml.NamespaceURI).ToXmlElement(doc);
                    retXml.AppendChild(xml);
                }

            }
            else
            {
                // InnerText escapes markup characters in Value, unlike the ToString form.
                retXml.InnerText = Value;
            }

            return retXml;

        }

    }
}
