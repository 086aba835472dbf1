using System;
using System.Collections.Generic;
using System.Linq;
using HtmlAgilityPack;

namespace Meldanix.Common.Core.ExtensionMethods
{
    /// <summary>
    /// Reads and writes single declarations of an HTML node's style attribute.
    /// </summary>
    public static class HtmlNodeExtensionMethods
    {
        private const string StyleAttribute = "style";

        /// <summary>
        /// The value of the style property, trimmed, or null when the node's style does not set it.
        /// Property names are compared without regard to case.
        /// </summary>
        public static string GetStyleValue(this HtmlNode node, string property)
        {
            string value;
            return ParseStyle(node).TryGetValue(property.Trim(), out value) ? value : null;
        }

        /// <summary>
        /// Sets the style property to the value; a null or empty value removes the property. The
        /// other declarations keep their order, and a style left empty is removed from the node.
        /// </summary>
        public static void SetStyleValue(this HtmlNode node, string property, string value)
        {
            string name = property.Trim();
            List<KeyValuePair<string, string>> declarations = ParseDeclarations(node);
            int index = declarations.FindIndex(d => string.Equals(d.Key, name, StringComparison.OrdinalIgnoreCase));
            if (string.IsNullOrEmpty(value))
            {
                if (index >= 0)
                {
                    declarations.RemoveAt(index);
                }
            }
            else if (index >= 0)
            {
                declarations[index] = new KeyValuePair<string, string>(declarations[index].Key, value.Trim());
            }
            else
            {
                declarations.Add(new KeyValuePair<string, string>(name, value.Trim()));
            }

            if (declarations.Count == 0)
            {
                node.Attributes.Remove(StyleAttribute);
            }
            else
            {
                node.SetAttributeValue(StyleAttribute, string.Join("; ", declarations.Select(d => d.Key + ": " + d.Value)) + ";");
            }
        }

        private static Dictionary<string, string> ParseStyle(HtmlNode node)
        {
            Dictionary<string, string> result = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            foreach (KeyValuePair<string, string> declaration in ParseDeclarations(node))
            {
                result[declaration.Key] = declaration.Value;
            }

            return result;
        }

        private static List<KeyValuePair<string, string>> ParseDeclarations(HtmlNode node)
        {
            List<KeyValuePair<string, string>> declarations = new List<KeyValuePair<string, string>>();
            string style = node.GetAttributeValue(StyleAttribute, string.Empty);
            foreach (string part in style.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
            {
                int colon = part.IndexOf(':');
                if (colon <= 0)
                {
                    continue;
                }

                string name = part.Substring(0, colon).Trim();
                if (name.Length > 0)
                {
                    declarations.Add(new KeyValuePair<string, string>(name, part.Substring(colon + 1).Trim()));
                }
            }

            return declarations;
        }
    }
}
