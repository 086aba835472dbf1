using System;
using System.Text;
using System.Xml;
using System.Xml.Linq;

namespace Meldanix.Common.Forms
{
    /// <summary>
    /// Reads the formatted (rich) text markup of form labels and paragraphs.
    /// </summary>
    public static class CompositeBuilder
    {
        /// <summary>
        /// The text of the formatted markup, each paragraph (Paragraph, p, div) and line break
        /// (LineBreak, br) on a line of its own. Markup that cannot be read gives false and leaves
        /// <paramref name="plainText"/> as it was, or throws when <paramref name="throwOnError"/>.
        /// </summary>
        public static bool TrySavePlainText(string formatted, bool throwOnError, ref string plainText)
        {
            if (string.IsNullOrEmpty(formatted))
            {
                return false;
            }

            XElement root;
            try
            {
                root = XElement.Parse(formatted, LoadOptions.PreserveWhitespace);
            }
            catch (XmlException)
            {
                if (throwOnError)
                {
                    throw;
                }
                return false;
            }

            var text = new StringBuilder();
            appendText(root, text);
            plainText = text.ToString().Trim('\r', '\n');
            return true;
        }

        private static void appendText(XElement element, StringBuilder text)
        {
            foreach (XNode node in element.Nodes())
            {
                if (node is XText textNode)
                {
                    text.Append(textNode.Value);
                }
                else if (node is XElement child)
                {
                    string name = child.Name.LocalName;
                    bool isBlock = name == "Paragraph" || name == "p" || name == "div";
                    if ((isBlock || name == "LineBreak" || name == "br") && text.Length > 0)
                    {
                        text.Append(Environment.NewLine);
                    }
                    appendText(child, text);
                }
            }
        }
    }
}
