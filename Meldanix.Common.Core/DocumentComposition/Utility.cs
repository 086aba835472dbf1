using System.Text.RegularExpressions;
using System.Xml;
using System.Xml.XPath;

namespace Meldanix.Common.Core.DocumentComposition {
    public static class Utility {
        private const string DefaultNamespacePrefix = "dflt";

        // An element name step: after the start, '/', '[', '(', '|' or an axis, not a function,
        // axis or prefixed name.
        private static readonly Regex NameStep = new Regex(@"(?<=^|[/\[(|]|::)\s*([A-Za-z_][\w.\-]*)(?![\w.\-]*\s*(\(|:))");

        /// <summary>
        /// XPath 1.0 has no default namespace: when the request XML declares one, each unprefixed
        /// element step gets the prefix the manager holds for it (added when missing). Without a
        /// default namespace the XPath is returned as it is.
        /// </summary>
        public static string CreateDefaultNamespaceXPath(string xpath, XPathNavigator navigator, XmlNamespaceManager namespaceManager) {
            if (string.IsNullOrEmpty(xpath) || navigator == null || namespaceManager == null) {
                return xpath;
            }
            var root = navigator.Clone();
            root.MoveToRoot();
            if (!root.MoveToFirstChild()) {
                return xpath;
            }
            while (root.NodeType != XPathNodeType.Element) {
                if (!root.MoveToNext()) {
                    return xpath;
                }
            }
            var defaultNamespace = root.GetNamespace(string.Empty);
            if (string.IsNullOrEmpty(defaultNamespace)) {
                return xpath;
            }
            var prefix = namespaceManager.LookupPrefix(defaultNamespace);
            if (string.IsNullOrEmpty(prefix)) {
                prefix = DefaultNamespacePrefix;
                namespaceManager.AddNamespace(prefix, defaultNamespace);
            }
            return NameStep.Replace(xpath, m => m.Value.Substring(0, m.Groups[1].Index - m.Index) + prefix + ":" + m.Groups[1].Value);
        }
    }
}
