/*
 * XPath helpers that look up a node in an XmlDocument and, when asked, build the missing element
 * path one segment at a time from the document root.
 */
using System;
using System.Linq;
using System.Xml;
using Meldanix.Workflow.Shared;

namespace Meldanix.Workflow.Core.Canvas
{
    internal static class LayoutSettingUtils
    {
        public static XmlNode GetXPath(this XmlDocument doc, string xpath, bool forceCreate)
        {
            Guard.VerifyArgumentNotNull(doc, nameof(doc));
            Guard.StringIsNotNullOrWhitespace(xpath, nameof(xpath));

            // search for the node or else create it
            var node = doc.SelectSingleNode(xpath);
            // Without forceCreate, a missing node comes back as null.
            if (node == null && forceCreate)
            {
                node = doc.MakeXPath(doc, xpath);
            }

            return node;
        }
        private static XmlNode MakeXPath(this XmlDocument doc, XmlNode parent, string xpath)
        {
            Guard.VerifyArgumentNotNull(doc, nameof(doc));
            Guard.VerifyArgumentNotNull(parent, nameof(parent));
            Guard.VerifyArgumentNotNull(xpath, nameof(xpath));

            // For "//Layout/Data", trimming and splitting gives Layout and Data. Layout is found
            // or appended under the document, then Data under Layout, and the empty remainder
            // returns Data.
            var parts = xpath
                .Trim(new char[] { '/' })
                .Split(new char[] { '/' });
            var child = parts.FirstOrDefault();

            // An empty remainder, reached after the last segment or from a path made only of
            // slashes, ends the recursion and returns the current parent.
            if (string.IsNullOrEmpty(child))
            {
                return parent;
            }

            var node = parent.SelectSingleNode(child);

            if (node == null)
            {
                node = parent.AppendChild(doc.CreateElement(child));
            }

            var rxpath = string.Join("/", parts.Skip(1).ToArray());

            return doc.MakeXPath(node, rxpath);
        }
    }
}
