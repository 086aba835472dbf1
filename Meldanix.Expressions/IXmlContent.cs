using System.Xml;

namespace Meldanix.Expressions
{
    /// <summary>
    /// XML content that the XPath function of the expression language queries.
    /// </summary>
    public interface IXmlContent
    {
        /// <summary>
        /// The nodes that <paramref name="xpath"/> selects; null when there is no XML to query.
        /// </summary>
        XmlNodeList XPath(string xpath);
    }
}
