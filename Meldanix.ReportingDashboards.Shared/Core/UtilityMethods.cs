/*
 * Small extension and helper methods for strings, sequences and XML DOM work, used across the
 * reporting code. The XML helpers support the element-backed wrappers: GetOrCreateXmlElement walks
 * or builds a chain of child elements under a node, RemoveAllChildren empties a node, and
 * IsEndElement tests the position of a forward-only reader. DistinctBy and SafeForEach are lazy or
 * null-tolerant sequence helpers and share no state.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using Meldanix.ReportingDashboards.Shared.Enumerations;

namespace Meldanix.ReportingDashboards.Shared.Core
{
    public static class UtilityMethods
    {
        public static bool IsNullOrEmpty(this string value)
        {
            return string.IsNullOrEmpty(value);
        }

        public static bool IsNotNullOrEmpty(this string value)
        {
            return !string.IsNullOrEmpty(value);
        }

        /// <summary>
        /// Documented as a stable implementation for LINQ's .DistinctBy.
        /// https://docs.microsoft.com/en-us/dotnet/api/system.linq.enumerable.groupby#remarks
        /// </summary>
        public static IEnumerable<TSource> DistinctBy<TSource, TKey>(this IEnumerable<TSource> source, Func<TSource, TKey> selectKey)
        {
            // Keys use the default equality comparer, and the first element seen for each key is
            // yielded while later ones are skipped. Because this is an iterator, nothing runs
            // until the result is enumerated; for example, keys a, b, a yield only the first two
            // elements.
            HashSet<TKey> distinctKeys = new HashSet<TKey>();

            foreach (TSource element in source)
            {
                TKey key = selectKey(element);

                if (distinctKeys.Add(key))
                {
                    yield return element;
                }
            }
        }

        /// <summary>
        /// Returns true when the reader is on the closing tag of the named element, or on a
        /// self-closing element with that name, which is where a read loop for that element should
        /// stop. The name match is ordinal and case-sensitive.
        /// </summary>
        public static bool IsEndElement(this XmlReader xmlReader, string elementName)
        {
            if (string.Equals(xmlReader.Name, elementName, StringComparison.Ordinal))
            {
                if (xmlReader.IsEmptyElement || xmlReader.NodeType == XmlNodeType.EndElement)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// This method gets or creates the specified described XmlElement. The path should
        /// just be seperated by / since this is simply just sequence XmlElements that are
        /// being navigated.
        /// </summary>
        public static XmlElement GetOrCreateXmlElement(XmlNode node, string path)
        {
            // Example: "./HelpText" splits into "." and "HelpText"; "." selects the starting node
            // itself, and HelpText is then found or created beneath it.
            string[] pathParts = path.Split(new[] { '/' });
            if (pathParts.Length == 0)
            {
                throw new ArgumentException("At least 1 path must be specified.");
            }

            XmlElement element = null;
            long startIndex = 0;

            // A leading slash yields an empty first part. The slash is moved onto the second part
            // so the first lookup is an absolute XPath from the document root; for example,
            // "/Root/Child" is looked up as "/Root" and then "Child".
            if (pathParts[0].IsNullOrEmpty())
            {
                if (pathParts.Length == 1)
                {
                    throw new ArgumentException("At least 1 path must be specified.");
                }

                pathParts[1] = "/" + pathParts[1];
                startIndex = 1;
            }

            for (long partIndex = startIndex; partIndex < pathParts.Length; partIndex++)
            {
                // Each part is used both as an XPath and, when nothing matches, as the new
                // element's name, so parts must be plain element names for the create branch to
                // work.
                element = node.SelectSingleNode(pathParts[partIndex]) as XmlElement;
                if (element == null)
                {
                    // An XmlDocument has no OwnerDocument, so the document has to create the
                    // element itself.
                    if (node.OwnerDocument == null && node is XmlDocument)
                    {
                        //must be the document element itself
                        element = ((XmlDocument)node).CreateElement(pathParts[partIndex]);
                    }
                    else
                    {
                        element = node.OwnerDocument.CreateElement(pathParts[partIndex]);
                    }
                    // A new element is appended as the last child and becomes the parent for the
                    // next part.
                    node.AppendChild(element);
                }
                node = element;
            }

            return element;
        }

        public static void RemoveAllChildren(this XmlNode node)
        {
            // FirstChild is read again after every removal so the loop never walks a list it is
            // changing; attributes are left in place.
            XmlNode childNode = node.FirstChild;
            while (childNode != null)
            {
                node.RemoveChild(childNode);
                childNode = node.FirstChild;
            }
        }

        public static void SafeForEach<T>(this IEnumerable<T> items, Action<T> action)
        {
            // A null sequence is treated as empty.
            if (items == null)
            {
                return;
            }

            foreach (var item in items)
            {
                action(item);
            }
        }
    }
}
