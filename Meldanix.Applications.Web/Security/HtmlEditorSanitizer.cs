/*
 * Cleans user-supplied HTML by parsing it with HtmlAgilityPack and walking the tree depth-first
 * from the document node. SanitizeHtml builds a fresh instance that holds the iframe sandbox mode
 * and an optional regex allow-list for javascript: links. SanitizeHtmlNode then removes elements
 * not on the tag allow-list, forces a sandbox attribute onto kept iframes, and strips attributes
 * that carry script. The result is the serialized document node.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using HtmlAgilityPack;

namespace Meldanix.Applications.Web.Security
{
    public class HtmlEditorSanitizer
    {
        /// <summary>
        /// None drops iframes like any other unlisted tag; Empty keeps them with an empty sandbox;
        /// All keeps them with allow-scripts or the video value.
        /// </summary>
        public enum IFrameSandboxType { None, Empty, All }

        static string SANDBOX_ATTR = "allow-scripts";
        static string VIDEO_SANDBOX_ATTR = "allow-same-origin allow-scripts";

        /// <summary>
        /// Substrings that cause a style attribute to be dropped, matched case-insensitively
        /// anywhere in the raw value, so even a plain background url(...) is removed.
        /// </summary>
        private readonly string[] _styleBlackList = new string[]
        {
            "javascript:", "expression", "url", "vbscript:"
        };

        /// <summary>
        /// Tags allowed to stay, compared ignoring case; iframe is absent, so it survives only
        /// through the sandbox branch.
        /// </summary>
        private HashSet<string> _whiteList = new HashSet<string>(StringComparer.InvariantCultureIgnoreCase)
        {
            "a", "area", "b", "br", "div", "dd", "del", "dl", "dt", "em", "font", "figure", "h1", "h2", "h3", "h4", "h5",
            "h6", "hr", "i", "img", "label", "li", "map", "ol", "p", "span", "strong", "sub", "sup", "strike", "table",
            "tbody", "td", "tfoot", "th", "thead", "tr", "u", "ul", "article", "aside", "figcaption", "footer", "header",
            "hgroup", "nav", "section", "wbr"
        };

        /// <summary>
        /// Prefixes of an iframe src that earn the wider video sandbox value; the check is a
        /// case-insensitive StartsWith on the raw src.
        /// </summary>
        private string[] _videoSources = new string[]
        {
            "https://www.youtube.com", "https://player.vimeo.com"
        };

        public IFrameSandboxType SandboxType { get; private set; }

        public HtmlEditorSanitizer()
        {
        }

        public static string SanitizeHtml(string html, IFrameSandboxType sandboxType,
            Regex[] anchorWhiteList = null)
        {
            string returnValue = string.Empty;

            var sanitizer = new HtmlEditorSanitizer() { SandboxType = sandboxType };
            // Null or empty input returns an empty string without parsing.
            if (StringUtils.IsNotNullOrEmpty(html))
            {
                returnValue = sanitizer.Sanitize(html, anchorWhiteList);
            }
            return returnValue;
        }

        /// <summary>
        /// Set only when a non-null list is passed; each SanitizeHtml call uses a new instance, so
        /// without a list every javascript: attribute is removed.
        /// </summary>
        Regex[] _anchorJSWhiteList;

        private string Sanitize(string html, Regex[] anchorWhiteList = null)
        {
            HtmlDocument doc = new HtmlDocument();
            doc.LoadHtml(html);

            if (anchorWhiteList != null)
            {
                _anchorJSWhiteList = anchorWhiteList;
            }

            SanitizeHtmlNode(doc.DocumentNode);

            return doc.DocumentNode.OuterHtml;
        }

        private void SanitizeHtmlNode(HtmlNode node)
        {
            if (node.NodeType == HtmlNodeType.Element)
            {
                // An iframe is kept only when sandboxing is on. It always gets a sandbox
                // attribute, and its attributes are still filtered below.
                if (StringUtils.EqualsIgnoreCultureIgnoreCase(node.Name, "iframe") &&
                    SandboxType != IFrameSandboxType.None)
                {
                    bool hasSrc = node.Attributes.Contains("src");
                    {
                        string sandboxValue = SANDBOX_ATTR;

                        if (SandboxType == IFrameSandboxType.Empty)
                        {
                            sandboxValue = string.Empty;
                        }
                        else
                        {
                            var src = hasSrc ? (node.Attributes["src"].Value ?? string.Empty) : string.Empty;

                            foreach (var value in _videoSources)
                            {
                                if (src.StartsWith(value, System.StringComparison.InvariantCultureIgnoreCase))
                                {
                                    sandboxValue = VIDEO_SANDBOX_ATTR;
                                    break;
                                }
                            }
                        }

                        // Removing first means any sandbox value from the input is replaced,
                        // leaving exactly one sandbox attribute with the chosen value.
                        node.Attributes.Remove("sandbox");
                        node.Attributes.Add("sandbox", sandboxValue);
                    }
                }
                else if (!_whiteList.Contains(node.Name))
                {
                    // Detaches the node with all its descendants; the caller walks children
                    // backwards, so this does not shift siblings still to visit.
                    node.ParentNode.RemoveChild(node);

                    // No need to traverse children as we've deleted the parent
                    return;
                }

                // Attributes are walked from the end so that removing one does not skip the next.
                for (int i = node.Attributes.Count - 1; i >= 0; i--)
                {
                    var attribute = node.Attributes[i];
                    string key = attribute.Name;
                    string value = attribute.Value;
                    // Entities are decoded and whitespace and control characters stripped before
                    // matching, so "java&#x09;script:" reduces to "javascript:"; a null value
                    // stays null.
                    string checkValue = value == null ? value : Regex.Replace(HtmlEntity.DeEntitize(value), @"[\s\x00-\x1f]", string.Empty);

                    if (StringUtils.Contains(checkValue, "javascript:", System.StringComparison.InvariantCultureIgnoreCase))
                    {
                        bool removeAnchorJS = true;
                        // Only an href on an a element can be kept, and only if some allow-list
                        // regex matches the raw, undecoded value.
                        if (_anchorJSWhiteList != null && node.Name.Equals("a") && key.Equals("href"))
                        {
                            foreach (var regex in _anchorJSWhiteList)
                            {
                                if (regex.IsMatch(value))
                                {
                                    removeAnchorJS = false;
                                    break;
                                }
                            }
                        }

                        if (removeAnchorJS)
                        {
                            node.Attributes.Remove(attribute);
                        }
                    }
                    else if (key.StartsWith("on", System.StringComparison.InvariantCultureIgnoreCase) ||
                        StringUtils.Contains(checkValue, "vbscript:", System.StringComparison.InvariantCultureIgnoreCase) ||
                        (StringUtils.EqualsIgnoreCultureIgnoreCase(key, "style") && StyleContainsScript(value)))
                    {
                        // Reached for attributes without javascript:, covering any name starting
                        // with on such as onclick, a vbscript: value, or a style that
                        // StyleContainsScript flags.
                        node.Attributes.Remove(attribute);
                    }
                }
            }

            for (int i = node.ChildNodes.Count - 1; i >= 0; i--)
            {
                SanitizeHtmlNode(node.ChildNodes[i]);
            }
        }

        private bool StyleContainsScript(string style)
        {
            bool isMalicious = false;
            if (style != null)
            {
                foreach (var item in _styleBlackList)
                {
                    if (StringUtils.Contains(style, item, System.StringComparison.InvariantCultureIgnoreCase))
                    {
                        isMalicious = true;
                        break;
                    }
                }
            }
            return isMalicious;
        }
    }
}
