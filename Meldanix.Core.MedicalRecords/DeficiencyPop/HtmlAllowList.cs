using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging.Audit;
using FenteLor;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

using HtmlAgilityPack;

using Meldanix.Core.MedicalRecords.DeficiencyPop.Interfaces;
using Meldanix.Logging;

namespace Meldanix.Core.MedicalRecords.DeficiencyPop
{
    /// <summary>
    /// Provides a list of allowed HTML elements and attributes, and the ability 
    /// to add to the list.
    /// </summary>
    public class HtmlAllowList : IHtmlAllowList
    {
        /// <summary>
        /// Holds the stored allow list that is merged with the built-in lists below; it is not
        /// null-checked, so every method that reads it needs a non-null instance.
        /// </summary>
        private IHtmlAllowListDataAccess _htmlAllowListDataAccess;

        /// <summary>
        /// The list of permitted HTML element tags.
        /// Use lower-case, there is not duplication of the second 
        ///  uppercase instance of that tag.
        /// </summary>
        internal readonly List<string> _elementAllowList = new List<string> {
            "#document",
            "#text",
            "blockquote",
            "body",
            "br",
            "div",
            "em",
            "h1",
            "h2",
            "h3",
            "h4",
            "h5",
            "h6",
            "head",
            "hr",
            "html",
            "li",
            "ol",
            "p",
            "pre",
            "span",
            "strong",
            "table",
            "tbody",
            "td",
            "th",
            "thead",
            "title",
            "tr",
            "u",
            "ul"
        };

        /// <summary>
        /// The list of permitted HTML attribute tags.
        /// </summary>
        internal readonly List<string> _attributeAllowList = new List<string> {
            "class",
            "colspan",
            "rowspan",
            "style"
        };

        /// <summary>
        /// The list of known elements (.Key) and their associated attributes (.Value) that are used to define URLs.
        /// These elements and attributes are always suppressed even if existing on the allow list.
        /// More detail at: https://html.spec.whatwg.org/dev/indices.html#attributes-1
        /// </summary>
        internal readonly Dictionary<string, string[]> _urlAttributes = new Dictionary<string, string[]>
        {
            { "a", new[] { "href" } },
            { "applet", new[] { "codebase", "archive" } },
            { "area", new[] { "href" } },
            { "audio", new[] { "src" } },
            { "base", new[] { "href" } },
            { "blockquote", new[] { "cite" } },
            { "body", new[] { "background" } },
            { "button", new[] { "formaction" } },
            { "command", new[] { "icon" } },
            { "del", new[] { "cite" } },
            { "embed", new[] { "src" } },
            { "form", new[] { "action" } },
            { "frame", new[] { "longdesc", "src" } },
            { "head", new[] { "profile" } },
            { "html", new[] { "manifest" } },
            { "iframe", new[] { "longdesc", "src" } },
            { "image", new[] { "src" } },
            { "img", new[] { "longdesc", "src", "usemap", "srcset" } },
            { "input", new[] { "src", "usemap", "formaction" } },
            { "ins", new[] { "cite" } },
            { "link", new[] { "href" } },
            { "object", new[] { "classid", "codebase", "data", "usemap", "archive" } },
            { "q", new[] { "cite" } },
            { "script", new[] { "src" } },
            { "source", new[] { "src", "srcset" } },
            { "track", new[] { "src" } },
            { "video", new[] { "poster", "src" } }
        };

        /// <summary>
        /// Constructor for the HtmlAllowList class.
        /// </summary>
        /// <param name="htmlAllowListDataAccess">An instance of IHtmlAllowlistDataAccess</param>
        public HtmlAllowList(IHtmlAllowListDataAccess htmlAllowListDataAccess)
        {
            // Never null-checked; a null here fails only later, when an allow list is read or
            // saved.
            this._htmlAllowListDataAccess = htmlAllowListDataAccess;
        }

        /// <summary>
        /// Checks if the passed in HTML value is valid and non-malicious.
        /// </summary>
        /// <param name="html">HTML string value to validate.</param>
        /// <returns><see langword="true" /> if the HTML contains only allowed elements and attributes.</returns>
        internal bool VerifyIsValidHtml(string html)
        {
            //Check for whitespace or empty strings.
            if (string.IsNullOrWhiteSpace(html))
            {
                // Null, empty and whitespace-only input passes without parsing and without reading
                // the stored allow list.
                return true;
            }

            List<string> elementAllowList = getAllowedHtmlElements();
            List<string> attributeAllowList = getAllowedHtmlAttributes();

            HtmlDocument html_doc = new HtmlDocument();
            html_doc.LoadHtml(html);

            // The "#document" and "#text" entries in the built-in list exist because this walk
            // includes the document node and text nodes, whose names begin with '#'.
            IEnumerable<HtmlNode> nodes = html_doc.DocumentNode.DescendantsAndSelf();
            List<string> elementsInHtml = nodes.Select(n => n.Name).Distinct().ToList();
            List<string> attributesInHtml = nodes.SelectMany(n => n.Attributes).Select(a => a.Name).Distinct().ToList();

            // Contains is case-sensitive, so tag and attribute names must match the list in lower
            // case. The URL and meta checks apply even to names that are on the allow list.
            if (elementsInHtml.Any(e => !elementAllowList.Contains(e)) || attributesInHtml.Any(a => !attributeAllowList.Contains(a))
                || HtmlContainsUrlAttributes(nodes) || HtmlContainsMetaRefreshUrl(nodes))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Gets all allowed HTML elements from the database.
        /// </summary>
        /// <returns>A list of allowed HTML elements.</returns> 
        internal List<string> getAllowedHtmlElements()
        {
            IEnumerable<string> allowedHtmlElements = this._htmlAllowListDataAccess.GetAllowedHtmlElements();
            
            // Union removes duplicates between the built-in and stored lists. It is
            // case-sensitive, so the same name in different case appears twice.
            return this._elementAllowList
                    .Union(allowedHtmlElements)
                    .ToList();
        }

        /// <summary>
        /// Gets all allowed HTML attributes from the database.
        /// </summary>
        /// <returns>A list of allowed HTML attributes.</returns> 
        internal List<string> getAllowedHtmlAttributes()
        {
            IEnumerable<string> allowedHtmlAttributes = this._htmlAllowListDataAccess.GetAllowedHtmlAttributes();
            
            return this._attributeAllowList
                    .Union(allowedHtmlAttributes)
                    .ToList();
        }

        /// <summary>
        /// Saves all unique elements and attributes in the valid inputted HTML to the allow list.
        /// </summary>
        /// <param name="HtmlDocumentStream">Stream containing the HTML to be checked.</param>
        /// 
        public void SaveHtmlToAllowList(System.IO.Stream HtmlDocumentStream)
        {
            // Rewinds first so the whole stream is read even if it was read before; the stream
            // must support seeking or this throws.
            HtmlDocumentStream.Seek(0, System.IO.SeekOrigin.Begin);
            HtmlDocument html_doc = new HtmlDocument();
            html_doc.Load(HtmlDocumentStream, Encoding.UTF8);
            
            IEnumerable<HtmlNode> nodes = html_doc.DocumentNode.DescendantsAndSelf();
            List<string> htmlElements = nodes.Select(n => n.Name).Distinct().ToList();
            List<string> htmlAttributes = nodes.SelectMany(n => n.Attributes).Select(a => a.Name).Distinct().ToList();

            // Parsing above is outside the try, so malformed input or a stream error still reaches
            // the caller; only failures while adding to the list are logged and swallowed.
            try
            {
                TraceLogWriter.Write(Meldanix.Localization.Strings.GetString(
                    "STR_RC_ADDING_TO_HTML_ALLOW_LIST"));
                AddHtmlElementsToAllowList(htmlElements);
                AddHtmlAttributesToAllowList(htmlAttributes);
            }
            catch(Exception)
            {
                // The exception is not rethrown and its detail is not logged; the caller sees no
                // sign that the save failed.
                ErrorViewerWriter.Write(0, "AppServer", typeof(HtmlAllowList).Namespace,
                        typeof(HtmlAllowList).Name, Meldanix.Localization.Strings.GetString(
                        "STR_RC_ERROR_ADDING_TO_HTML_ALLOW_LIST"),
                        Microsoft.Extensions.Logging.LogLevel.Error);
            }
        }

        /// <summary>
        /// Adds unique HTML elements to the HTMLAllowList if they are valid element names and don't already exist in the list.
        /// </summary>
        /// <param name="elements">List of HTML Elements to add to the allow list.</param>
        internal void AddHtmlElementsToAllowList(IEnumerable<string> elements)
        {
            IEnumerable<string> allowedHtmlElements = this._htmlAllowListDataAccess.GetAllowedHtmlElements();
            // The list is materialized so Count and the bulk insert do not each re-run the
            // comparison. Names already stored are skipped; the check is case-sensitive.
            elements = elements.Where(e => !String.IsNullOrWhiteSpace(e))
                                    .Except(allowedHtmlElements).ToList();
            // Skips the insert call when nothing new remains.
            if(elements.Count() > 0)
            {
                this._htmlAllowListDataAccess.BulkInsertHtmlElements(elements);
            }
        }

        /// <summary>
        /// Adds unique HTML attributes to the HTMLAllowList if they are valid element names and don't already exist in the list.
        /// </summary>
        /// <param name="attributes">List of HTML attributes to add to the allow list.</param>
        internal void AddHtmlAttributesToAllowList(IEnumerable<string> attributes)
        {
            IEnumerable<string> allowedHtmlAttributes = this._htmlAllowListDataAccess.GetAllowedHtmlAttributes();
            // Blank names are dropped and stored names skipped, case-sensitively, before the
            // insert.
            attributes = attributes.Where(a => !string.IsNullOrWhiteSpace(a))
                                    .Except(allowedHtmlAttributes).ToList();
            // Skips the insert call when nothing new remains.
            if(attributes.Count() > 0)
            {
                this._htmlAllowListDataAccess.BulkInsertHtmlAttributes(attributes);
            }
        }

        /// <summary>
        /// Verifies the html contains no prohibited elements that include an URL attribute.
        /// </summary>
        /// <param name="htmlNodes">Nodes to parse for elements plus URL attribute combinations.</param>
        /// <returns><c>true</c> if the html provided contains prohibited elements that contain an URL attribute.</returns>
        internal bool HtmlContainsUrlAttributes(IEnumerable<HtmlNode> htmlNodes)
        {
            //Loop through each defined element that has a known URL attribute.
            foreach (KeyValuePair<string, string[]> element in this._urlAttributes)
            {
                string elementName = element.Key;
                string[] attributeNames = element.Value;
                // Element names compare ignoring case, but the attribute check below uses exact
                // case. HtmlAgilityPack lowercases parsed names by default, so lower-case entries
                // in the table match.
                IEnumerable<HtmlAttribute> elementAttributes = htmlNodes
                    //Select nodes with a matching element name.
                    .Where(e => e.Name.Equals(elementName, StringComparison.InvariantCultureIgnoreCase))
                    //Select attributes from matching nodes.
                    .SelectMany(a => a.Attributes);
                //If a match is found, return true.
                if (elementAttributes.Any(a => attributeNames.Contains(a.Name)))
                {
                    // Stops at the first element and URL attribute pair found.
                    return true;
                }
            }

            //No prohibited elements-with-URL-attribute combinations were found.
            return false;
        }

        /// <summary>
        /// Verifies the html contains no prohibited meta element attribute combos.
        /// Prohibited attribute combos:
        /// http-equiv='refresh' plus a 'url' in the content value.
        /// For example: &lt;meta http-equiv="refresh" content="url=http://evil.example" /&gt;
        /// </summary>
        /// <param name="htmlNodes">Nodes to parse for meta attribute combinations.</param>
        /// <returns><c>true</c> if the html provided contains prohibited meta url attributes.</returns>
        internal bool HtmlContainsMetaRefreshUrl(IEnumerable<HtmlNode> htmlNodes)
        {
            //Find nodes with matching element name: meta
            foreach (HtmlNode node in htmlNodes
                .Where(e => e.Name.Equals("meta", StringComparison.InvariantCultureIgnoreCase)))
            {
                // Needs http-equiv with the value "refresh" in any case. The content attribute is
                // not inspected, so any content counts, with or without a URL.
                HtmlAttribute refreshAttribute = node.Attributes
                    .FirstOrDefault(a => a.Name.Equals("http-equiv", StringComparison.InvariantCultureIgnoreCase)
                              && a.Value.Equals("refresh", StringComparison.InvariantCultureIgnoreCase));

                HtmlAttribute urlAttribute = node.Attributes
                    .FirstOrDefault(a => a.Name.Equals("content", StringComparison.InvariantCultureIgnoreCase));
                //Return true if both desired attributes are found.
                if (refreshAttribute != null && urlAttribute != null)
                {
                    return true;
                }
            }

            //Return false if no matching node-attribute combination is found.
            return false;
        }
    }
}
