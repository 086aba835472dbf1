using System.Collections.Generic;
using System.Xml;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.CallWebServiceUsingSOAPToolkit
{
    /// <summary>
    /// Typed view of the SOAP Toolkit task's configuration document: authentication and proxy
    /// settings under /Config/Connection, SOAP headers under /Config/HeaderList, additional
    /// namespaces under /Config/NamespaceList and the method's return value and parameters under
    /// /Config/Method. A value is mapped by a Mapping element holding a Keyword (keyword type ID),
    /// Property (property name) or Value (constant) element, as the dependency and import/export
    /// services read it; Keyword is taken over Property, and Property over Value.
    /// </summary>
    internal class UIConfig
    {
        public enum MappingType
        {
            None,
            Keyword,
            Property,
            Constant
        }

        /// <summary>
        /// What a value is mapped to; Type None with an empty value when the Mapping element names
        /// nothing.
        /// </summary>
        public class Mapping
        {
            public Mapping(MappingType type, string value)
            {
                Type = type;
                Value = value;
            }

            public MappingType Type { get; }

            public string Value { get; }
        }

        /// <summary>
        /// A return value or parameter of the method; Mapping is null when it has no Mapping
        /// element.
        /// </summary>
        public class MappingInfo
        {
            public MappingInfo(string name, Mapping mapping)
            {
                Name = name;
                Mapping = mapping;
            }

            public string Name { get; }

            public Mapping Mapping { get; }
        }

        public class HeaderAttribute
        {
            public string Name { get; set; }

            public string Namespace { get; set; }

            public string Value { get; set; }
        }

        /// <summary>
        /// A SOAP header; a header with no Mapping element has a None mapping.
        /// </summary>
        public class Header
        {
            public string Name { get; set; }

            public string Namespace { get; set; }

            public string EncodingStyle { get; set; }

            public string Actor { get; set; }

            public bool MustUnderstand { get; set; }

            public Mapping Mapping { get; set; }

            public List<HeaderAttribute> Attributes { get; } = new List<HeaderAttribute>();
        }

        public class NamespaceDeclaration
        {
            public string Prefix { get; set; }

            public string URI { get; set; }
        }

        private readonly XmlDocument _config;

        /// <summary>
        /// Wraps a document loaded by GetXmlConfiguration; the arguments name the task being
        /// reported and are not read.
        /// </summary>
        public UIConfig(ConfigurationArgs args, XmlDocument config)
        {
            _config = config;
        }

        /// <summary>
        /// Loads the task configuration's document, with no resolver so that no external entity is
        /// fetched.
        /// </summary>
        public static XmlDocument GetXmlConfiguration(ITaskConfiguration configuration)
        {
            var doc = new XmlDocument { XmlResolver = null };
            doc.SecureLoadXml(configuration.Xml);
            return doc;
        }

        public bool BasicAuthentication => GetBool("/Config/Connection/Authentication/@basic");

        public bool NTLMAuthentication => GetBool("/Config/Connection/Authentication/@ntlm");

        public bool DigestAuthentication => GetBool("/Config/Connection/Authentication/@digest");

        public bool NegotiateAuthentication => GetBool("/Config/Connection/Authentication/@negotiate");

        public string AuthenticationUserName => GetText("/Config/Connection/Authentication/UserName");

        /// <summary>
        /// A server name, or the marker &lt;LOCAL_MACHINE&gt; or &lt;CURRENT_USER&gt; for the
        /// machine's or the user's proxy settings; empty when no proxy is used.
        /// </summary>
        public string ProxyServer => GetText("/Config/Connection/Proxy/Server");

        public string ProxyUserName => GetText("/Config/Connection/Proxy/UserName");

        public IEnumerable<Header> GetHeaders()
        {
            foreach (XmlElement element in _config.SelectNodes("/Config/HeaderList/Header"))
            {
                var header = new Header
                {
                    Name = element.GetAttribute("name"),
                    Namespace = element.GetAttribute("namespace"),
                    EncodingStyle = element.GetAttribute("encodingStyle"),
                    Actor = element.GetAttribute("actor"),
                    MustUnderstand = bool.TryParse(element.GetAttribute("mustUnderstand"), out bool mustUnderstand) && mustUnderstand,
                    Mapping = GetMapping(element) ?? new Mapping(MappingType.None, string.Empty),
                };
                foreach (XmlElement attribute in element.SelectNodes("AttributeList/Attribute"))
                {
                    header.Attributes.Add(new HeaderAttribute
                    {
                        Name = attribute.GetAttribute("name"),
                        Namespace = attribute.GetAttribute("namespace"),
                        Value = attribute.GetAttribute("value"),
                    });
                }

                yield return header;
            }
        }

        public IEnumerable<NamespaceDeclaration> GetNamespaces()
        {
            foreach (XmlElement element in _config.SelectNodes("/Config/NamespaceList/Namespace"))
            {
                yield return new NamespaceDeclaration
                {
                    Prefix = element.GetAttribute("prefix"),
                    URI = element.GetAttribute("uri"),
                };
            }
        }

        public IEnumerable<MappingInfo> GetMethodReturnMappingInfo()
        {
            return GetMappingInfo("/Config/Method/ReturnValue");
        }

        public IEnumerable<MappingInfo> GetMethodParametersMappingInfo()
        {
            return GetMappingInfo("/Config/Method/ParameterList/Parameter");
        }

        private IEnumerable<MappingInfo> GetMappingInfo(string xpath)
        {
            var result = new List<MappingInfo>();
            foreach (XmlElement element in _config.SelectNodes(xpath))
            {
                result.Add(new MappingInfo(element.GetAttribute("name"), GetMapping(element)));
            }

            return result;
        }

        private static Mapping GetMapping(XmlElement element)
        {
            if (!(element.SelectSingleNode("Mapping") is XmlElement mapping))
            {
                return null;
            }

            if (mapping.SelectSingleNode("Keyword") is XmlElement keyword)
            {
                return new Mapping(MappingType.Keyword, keyword.InnerText);
            }

            if (mapping.SelectSingleNode("Property") is XmlElement property)
            {
                return new Mapping(MappingType.Property, property.InnerText);
            }

            if (mapping.SelectSingleNode("Value") is XmlElement value)
            {
                return new Mapping(MappingType.Constant, value.InnerText);
            }

            return new Mapping(MappingType.None, string.Empty);
        }

        private string GetText(string xpath)
        {
            XmlNode node = _config.SelectSingleNode(xpath);
            if (node == null)
            {
                return string.Empty;
            }

            return node.NodeType == XmlNodeType.Attribute ? node.Value : node.InnerText;
        }

        private bool GetBool(string xpath)
        {
            return bool.TryParse(GetText(xpath), out bool value) && value;
        }
    }
}
