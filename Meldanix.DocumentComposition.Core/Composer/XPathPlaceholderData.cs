/*
 * Builds a plain-text placeholder value by evaluating the configured XPath against the request
 * navigator, with the default namespace handled through the shared utility and the namespace
 * manager. The session is supplied at construction, while XPathText and ListDelimiter are set
 * afterwards and read only when the value is requested.
 */
using System.Collections.Generic;
using System.Xml.XPath;
using Meldanix.DocumentComposition.Shared;
using Meldanix.Logging;

namespace Meldanix.DocumentComposition.Core.Composer
{
    /// <summary>
    /// Takes its value from the request XML through the field's XPath. Several matching nodes are
    /// joined with ListDelimiter; without a delimiter only the first match is used.
    /// </summary>
    internal class XPathPlaceholderData : PlaceholderData
    {
        public XPathPlaceholderData(ISession session)
        {
            Session = session;
        }

        public string XPathText { get; set; }

        public string ListDelimiter { get; set; }

        public string ColumnNames { get; set; }

        public override PlaceholderContents PlaceholderContents => PlaceholderContents.PlainText;

        /// <summary>
        /// No request XML, no match or a failed evaluation yields an empty string.
        /// </summary>
        protected override object getValue()
        {
            if (XPathNavigator == null || string.IsNullOrEmpty(XPathText))
            {
                return string.Empty;
            }

            try
            {
                object result = XPathNavigator.Evaluate(Common.Core.DocumentComposition.Utility.CreateDefaultNamespaceXPath(XPathText,
                    XPathNavigator,
                    NamespaceManager), NamespaceManager);
                // Queries that return a number, string or boolean are returned as text; for
                // example, count(//item) matching three nodes gives "3".
                if (!(result is XPathNodeIterator resultIterator))
                {
                    return result?.ToString() ?? string.Empty;
                }

                var values = new List<string>();
                while (resultIterator.MoveNext())
                {
                    values.Add(resultIterator.Current.Value);
                    // Breaking right after the first add is what limits an empty or null delimiter
                    // to a single value, so later matches are never read.
                    if (string.IsNullOrEmpty(ListDelimiter))
                    {
                        break;
                    }
                }

                // An empty node set only logs a warning, and the join below then returns an empty
                // string.
                if (values.Count == 0)
                {
                    Logger.ILogger.LogWithProfile(Microsoft.Extensions.Logging.LogLevel.Warning,
                        "Document Composition",
                        "The XPath query did not return any values {XPath}",
                        XPathText);
                }

                // With delimiter ", " and matches "a" and "b", the result is "a, b".
                return string.Join(ListDelimiter ?? string.Empty, values);
            }
            catch
            {
                // Every exception type is caught here, so a failing query logs a warning instead
                // of stopping composition.
                Logger.ILogger.LogWithProfile(Microsoft.Extensions.Logging.LogLevel.Warning,
                    "Document Composition",
                    "Failed to evaluate XPath {XPath}.",
                    XPathText);
                return string.Empty;
            }
        }
    }
}
