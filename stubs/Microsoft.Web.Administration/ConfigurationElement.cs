// Stand-in for Microsoft.Web.Administration (not served by any registry here).
using System.Linq;
using System.Xml.Linq;

namespace Microsoft.Web.Administration
{
    /// <summary>
    /// An element of a configuration file: its attributes, child elements and collection items.
    /// </summary>
    public class ConfigurationElement
    {
        internal ConfigurationElement(XElement element)
        {
            Element = element;
        }

        internal XElement Element { get; }

        public ConfigurationAttributeCollection Attributes
        {
            get { return new ConfigurationAttributeCollection(Element.Attributes().Select(a => new ConfigurationAttribute(a.Name.LocalName, a.Value))); }
        }

        /// <summary>
        /// The value of the named attribute, or null when the element has none.
        /// </summary>
        public object GetAttributeValue(string attributeName)
        {
            return Element.Attribute(attributeName)?.Value;
        }

        /// <summary>
        /// Sets the named attribute in the loaded file; the server manager's CommitChanges writes it.
        /// </summary>
        public void SetAttributeValue(string attributeName, object value)
        {
            Element.SetAttributeValue(attributeName, value is bool ? value.ToString().ToLowerInvariant() : value?.ToString());
        }

        /// <summary>
        /// The named child element, or null when there is none.
        /// </summary>
        public ConfigurationElement GetChildElement(string elementName)
        {
            XElement child = Element.Element(elementName);
            return child == null ? null : new ConfigurationElement(child);
        }

        /// <summary>
        /// The collection items: the child elements other than the collection's defaults.
        /// </summary>
        public ConfigurationElementCollection GetCollection()
        {
            return new ConfigurationElementCollection(Element.Elements()
                .Where(e => !e.Name.LocalName.EndsWith("Defaults"))
                .Select(e => new ConfigurationElement(e)));
        }
    }
}
