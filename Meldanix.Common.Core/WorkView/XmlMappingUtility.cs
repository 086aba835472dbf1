using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;

namespace Meldanix.Common.Core.WorkView {
    public class XmlMappingUtility {
        public static List<long> GetInputAttributeIDs(XmlDocument arg1) { throw new NotImplementedException(); }
        public static void ProcessInputAndRefMappings(XmlDocument arg1, Dictionary<long, List<string>> arg2) { throw new NotImplementedException(); }
        /// <summary>The name of the mapping element that holds a method's settings as attributes.</summary>
        public const string MethodElementName = "Method";

        /// <summary>The mapping XML as it is sent and stored: its UTF-8 bytes, base64 encoded.</summary>
        public static string EncodeString(string decodedXml) {
            if (string.IsNullOrEmpty(decodedXml)) {
                return string.Empty;
            }
            return Convert.ToBase64String(Encoding.UTF8.GetBytes(decodedXml));
        }

        /// <summary>
        /// The mapping XML from its base64 form; the bytes are read as UTF-8 unless a byte order mark
        /// names another encoding. Empty input gives an empty string.
        /// </summary>
        public static string DecodeString(string encodedXml) {
            if (string.IsNullOrWhiteSpace(encodedXml)) {
                return string.Empty;
            }
            using (var reader = new StreamReader(new MemoryStream(Convert.FromBase64String(encodedXml)), Encoding.UTF8, true)) {
                return reader.ReadToEnd();
            }
        }

        /// <summary>The first Method element of the mapping, wherever it stands; null when there is none.</summary>
        public static XmlElement GetMethodElement(XmlDocument xmlDoc) {
            if (xmlDoc == null) {
                return null;
            }
            return xmlDoc.SelectSingleNode("//" + MethodElementName) as XmlElement;
        }

        /// <summary>The Method element of the mapping text; null when the text is empty, does not parse or has none.</summary>
        public static XmlElement GetMethodElement(string xml) {
            XmlDocument xmlDoc;
            return TryLoadXml(xml, out xmlDoc) ? GetMethodElement(xmlDoc) : null;
        }

        /// <summary>
        /// Makes sure the path of elements named, from the document element down, exists: each
        /// missing element is created under the one before it.
        /// </summary>
        public static void EnsureXmlStructure(XmlDocument xmlDoc, IEnumerable<string> elementNames) {
            XmlNode parent = xmlDoc;
            foreach (string name in elementNames) {
                XmlNode child = null;
                foreach (XmlNode node in parent.ChildNodes) {
                    if (node.NodeType == XmlNodeType.Element && node.Name == name) {
                        child = node;
                        break;
                    }
                }
                if (child == null) {
                    child = parent.AppendChild(xmlDoc.CreateElement(name));
                }
                parent = child;
            }
        }

        /// <summary>
        /// Loads the text into a new document with no external resolver; false (and a null document)
        /// when the text is empty or does not parse.
        /// </summary>
        public static bool TryLoadXml(string xml, out XmlDocument xmlDoc) {
            xmlDoc = null;
            if (string.IsNullOrWhiteSpace(xml)) {
                return false;
            }
            try {
                var doc = new XmlDocument { XmlResolver = null };
                doc.LoadXml(xml);
                xmlDoc = doc;
                return true;
            }
            catch (XmlException) {
                return false;
            }
        }

        /// <summary>
        /// The WCF settings a WSDL mapping keeps as attributes of its Method element: the maximum
        /// received message size and whether it overrides the default.
        /// </summary>
        public class EmbeddedWcfProperties {
            /// <summary>The WCF default for the largest message a binding accepts.</summary>
            public const long DefaultMaxReceivedMessageSize = 65536;

            private const string MaxReceivedMessageSizeName = "MaxReceivedMessageSize";
            private const string OverrideMaxReceivedMessageSizeName = "OverrideMaxReceivedMessageSize";

            public EmbeddedWcfProperties() {
                RawMaxReceivedMessageSize = DefaultMaxReceivedMessageSize;
            }

            /// <summary>Reads the settings from the mapping's Method element; missing or unreadable values keep the defaults.</summary>
            public EmbeddedWcfProperties(XmlDocument methodXml) : this() {
                XmlElement methodElement = GetMethodElement(methodXml);
                if (methodElement == null) {
                    return;
                }
                long size;
                if (long.TryParse(methodElement.GetAttribute(MaxReceivedMessageSizeName), out size)) {
                    RawMaxReceivedMessageSize = size;
                }
                bool overrideSize;
                if (bool.TryParse(methodElement.GetAttribute(OverrideMaxReceivedMessageSizeName), out overrideSize)) {
                    OverrideMaxReceivedMessageSize = overrideSize;
                }
            }

            /// <summary>The size as configured, used only when it overrides the default.</summary>
            public long RawMaxReceivedMessageSize { get; set; }

            public bool OverrideMaxReceivedMessageSize { get; set; }

            /// <summary>The size a binding uses: the configured one when it overrides the default and is positive, else the default.</summary>
            public long ResolvedMaxReceivedMessageSize {
                get { return OverrideMaxReceivedMessageSize && RawMaxReceivedMessageSize > 0 ? RawMaxReceivedMessageSize : DefaultMaxReceivedMessageSize; }
            }
        }
        public static WSTypeInfo GetTypeInfo(object arg1, object arg2, string arg3) { throw new NotImplementedException(); }
        public static Tuple<System.Reflection.Assembly, string> GetXsdAssemblyAndRoot(string arg1) { throw new NotImplementedException(); }
        public static List<WSTypeInfo> GetParameterInfoList(XmlDocument arg1, System.Reflection.Assembly arg2) { throw new NotImplementedException(); }
        public static object GetValue(WSTypeInfo arg1) { throw new NotImplementedException(); }
    }
}
