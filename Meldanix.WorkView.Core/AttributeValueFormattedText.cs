/*
 * Stores an HTML-formatted long-string attribute value and cleans the HTML before saving it.
 * setValue parses the input with HtmlAgilityPack, queues blacklisted elements for removal,
 * rewrites iframe sandbox and anchor attributes, strips attributes that are not whitelisted, and
 * passes the re-serialized HTML to the base setter. Iframe checks use a domain-to-regex table that
 * GetFormattedTextWhitelistedDomains builds once from constants plus configuration and caches in a
 * static field shared by every instance. StripHtmlTags and FormatLessValue turn stored HTML back
 * into plain text.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Meldanix;
using Meldanix.Common.Core;
using Meldanix.Common.Core.WorkView;
using HtmlAgilityPack;

namespace Meldanix.WorkView.Core{
	public class AttributeValueFormattedText : AttributeValueLongString
    {
        #region fields

        /// <summary>
        /// Built lazily on the first iframe check and reused after that; it is volatile so the
        /// double-checked null test in GetFormattedTextWhitelistedDomains reads the published
        /// dictionary.
        /// </summary>
        private static volatile Dictionary<string, Regex> _formattedTextWhitelistedDomains;
        private readonly object _formattedTextWhitelistedDomainsLock = new object();

        #endregion

        #region Constructors


        public AttributeValueFormattedText(ISession session, IAttribute attribute, CultureInfo culture) : base(session, attribute, culture) {}

		#endregion

		#region Properties
        public override bool IsBlank{
			get{
            // A value made only of an empty H1 heading, in any letter case, counts as blank just
            // like null or empty.
            return String.IsNullOrEmpty(this.ActualValue) || String.Compare(this.ActualValue, "<H1>&nbsp;</H1>", true, CultureInfo.InvariantCulture) == 0;
			}
		}

        public override AttributeType Type{

			get{
				return AttributeType.FormattedText;
			}
		}
		#endregion

		#region Methods

        protected override void setValue(String value)
        {
            // Empty input skips parsing and reaches the base setter unchanged.
            if (value.Length > 0)
            {
                // Remove blacklisted elements and attributes from formatted text
                var doc = new HtmlDocument();
                doc.LoadHtml(value);
                // Nodes are only collected here and detached after the loop, so the tree is not
                // changed while Descendants is being enumerated.
                var nodesToRemove = new List<HtmlNode>();
                foreach (var node in doc.DocumentNode.Descendants())
                {
                    // Element names are lowercased before the blacklist lookup, and a blacklisted
                    // node gets no other rewriting because it is dropped later.
                    if (FormattedTextConstants.FormattedTextElementBlackListedElements.Contains(node.Name.ToLowerInvariant()))
                    {
                        nodesToRemove.Add(node);
                    }
                    else
                    {
                        if (string.Equals(node.Name, "iframe", StringComparison.OrdinalIgnoreCase))
                        {
                            var allowSameOriginWhitelistContainsAttr = false;
                            var src = node.GetAttributeValue("src", null);
                            if (StringUtils.IsNotNullOrEmpty(src))
                            {
                                // A relative or malformed src matches no domain, so the iframe
                                // gets the fully restricted sandbox.
                                Uri uri;
                                var domainList = Uri.TryCreate(src, UriKind.Absolute, out uri) ? GetFormattedTextWhitelistedDomains() : new Dictionary<string, Regex>();
                                foreach (var regex in domainList.Values)
                                {
                                    // Only the host is tested, so the scheme, port and path of src
                                    // play no part; for example, an entry *.host.test accepts both
                                    // host.test and a.host.test.
                                    if (regex.IsMatch(uri.Host))
                                    {
                                        allowSameOriginWhitelistContainsAttr = true;
                                        break;
                                    }
                                }
                            }

                            if (allowSameOriginWhitelistContainsAttr)
                            {
                                // Allow cross origin iframe scripting by adding "allow-same-origin" to the sandbox property
                                node.SetAttributeValue("sandbox", "allow-same-origin allow-forms allow-scripts allow-presentation");
                            }
                            else
                            {
                                // Per the HTML standard, an empty sandbox attribute applies every
                                // sandbox restriction. Whether sandbox survives depends on the
                                // attribute whitelist applied just below.
                                node.SetAttributeValue("sandbox", string.Empty);
                            }
                        }
                        else if (string.Equals(node.Name, "a", StringComparison.OrdinalIgnoreCase))
                        {
                            // A missing href is read as about:blank. The trimmed, lowercased copy
                            // is used only for the check, and the node keeps its own href unless
                            // it is replaced.
                            var href = node.GetAttributeValue("href", "about:blank").Trim().ToLowerInvariant();
                            // target and rel are set before the attribute filter runs, so they
                            // remain only if the whitelist lists them.
                            node.SetAttributeValue("target", "_blank");
                            node.SetAttributeValue("rel", "noopener");

                            // Remove script tags and script action urls
                            if (IsScriptUrl(href))
                            {
                                node.SetAttributeValue("href", "about:blank");
                            }
                        }

                        // Remove HTML attributes that are not whitelisted
                        var attributesToRemove = new List<HtmlAttribute>();
                        // Attributes are gathered first and removed in a second pass, so the
                        // collection is not changed during its own enumeration.
                        foreach (var attribute in node.Attributes)
                        {
                            if (!FormattedTextConstants.FormattedTextElementWhiteListedAttributes.Contains(attribute.Name.ToLowerInvariant()))
                            {
                                attributesToRemove.Add(attribute);
                            }
                        }

                        foreach (var attribute in attributesToRemove)
                        {
                            node.Attributes.Remove(attribute);
                        }
                    }
                }

                // Queued nodes are drained from the front, in the order Descendants produced them,
                // and each is detached from its parent.
                while (nodesToRemove.Any())
                {
                    var current = nodesToRemove.First();
                    nodesToRemove.Remove(current);
                    current.Remove();
                }
                value = doc.DocumentNode.OuterHtml;
            }

          base.setValue(value);
        }

        /// <summary>
        /// Strips out the Html and returns the formatText as a regular String.
        /// </summary>
        public string FormatLessValue {
            get {
                return StripHtmlTags(this.ActualValue);
            }
        }

        /// <summary>
        /// Strips HTML tags from a string
        /// </summary>
        /// <param name="strText">The HTML formatted text</param>
        /// <returns>A formatless string value stripped on HTML tags</returns>
        public static string StripHtmlTags(string strText) {
            if (strText == null) {
                strText = String.Empty;
            }

            // Makes a single pass with an insideTag flag. Characters between '<' and '>' are
            // dropped, a few tags emit line breaks, and entities outside tags are decoded. For
            // example, "<p>a &amp; b</p>" gives "\n\na & b": "<p>" adds two newlines, "&amp;"
            // becomes '&', and "</p>" starts with '/' so it adds nothing.
            StringBuilder result = new StringBuilder(strText.Length);
            bool insideTag = false;
            for (int i = 0; i < strText.Length; i++) {
                char current = strText[i];

                if (current == '<') {
                    insideTag = true;
                    // Peeks at the two characters after '<', using '\0' past the end, so the tag
                    // is classified without being parsed.
                    char tagStart = i + 1 < strText.Length ? strText[i + 1] : '\0';
                    char tagNext = i + 2 < strText.Length ? strText[i + 2] : '\0';

                    // Headings, rules, breaks and paragraphs start new lines
                    if (tagStart == 'H' || tagStart == 'h') {
                        // hr and h1 to h9 add one newline and br adds one. A p tag followed by '>'
                        // or a space adds two. Other tags starting with these letters, such as <b>
                        // or <pre>, add nothing.
                        if (tagNext == 'R' || tagNext == 'r' || (tagNext >= '1' && tagNext <= '9')) {
                            result.Append('\n');
                        }
                    }
                    else if (tagStart == 'B' || tagStart == 'b') {
                        if (tagNext == 'R' || tagNext == 'r') {
                            result.Append('\n');
                        }
                    }
                    else if (tagStart == 'P' || tagStart == 'p') {
                        if (tagNext == '>' || tagNext == ' ') {
                            result.Append("\n\n");
                        }
                    }
                }
                else if (current == '>') {
                    insideTag = false;
                }
                else if (current == '&' && !insideTag) {
                    string entity = null;
                    // An entity is recognised only when a ';' follows with two to five characters
                    // between it and the '&'; "&nbsp;" has four, for example.
                    int semicolon = strText.IndexOf(';', i);
                    if (semicolon > 0) {
                        int length = semicolon - i - 1;
                        if (length >= 2 && length <= 5) {
                            entity = strText.Substring(i + 1, length);
                        }
                    }

                    char decoded = '\0';
                    // Only these names are decoded, and nbsp becomes a plain space. An entity not
                    // in this list yields no character.
                    switch (entity) {
                        case "amp":
                            decoded = '&';
                            break;
                        case "lt":
                            decoded = '<';
                            break;
                        case "gt":
                            decoded = '>';
                            break;
                        case "quot":
                        case "quote":
                            decoded = '"';
                            break;
                        case "nbsp":
                            decoded = ' ';
                            break;
                    }

                    if (decoded != '\0') {
                        result.Append(decoded);
                    }

                    // Moves the index to the semicolon so the loop's increment continues after the
                    // entity and its name is not copied as text.
                    if (semicolon > i) {
                        i = semicolon;
                    }
                }
                else if (!insideTag) {
                    result.Append(current);
                }
            }

            return result.ToString();
		}

        private static bool IsScriptUrl(string url)
        {
            // Decodes entities, drops whitespace and control characters, and lowercases, so forms
            // like "java\tscript:" or "&#106;avascript:" still match.
            var decoded = HtmlEntity.DeEntitize(url ?? string.Empty) ?? string.Empty;
            var normalized = new StringBuilder(decoded.Length);
            foreach (var c in decoded)
            {
                if (!char.IsWhiteSpace(c) && !char.IsControl(c))
                {
                    normalized.Append(char.ToLowerInvariant(c));
                }
            }

            // These three named entities are removed or mapped after normalization, so
            // "javascript&colon;" also reads as "javascript:".
            var value = normalized.ToString()
                .Replace("&tab;", string.Empty)
                .Replace("&newline;", string.Empty)
                .Replace("&colon;", ":");

            // Matches only at the start of the normalized value, and data: URLs are replaced along
            // with the script schemes.
            return value.StartsWith("<script", StringComparison.Ordinal) ||
                   value.StartsWith("&lt;script", StringComparison.Ordinal) ||
                   value.StartsWith("javascript:", StringComparison.Ordinal) ||
                   value.StartsWith("vbscript:", StringComparison.Ordinal) ||
                   value.StartsWith("data:", StringComparison.Ordinal);
        }

        private Dictionary<string, Regex> GetFormattedTextWhitelistedDomains()
        {
            if (_formattedTextWhitelistedDomains == null)
            {
                lock (_formattedTextWhitelistedDomainsLock)
                {
                    if (_formattedTextWhitelistedDomains == null)
                    {
                        var dict = new Dictionary<string, Regex>();
                        // The list starts from the built-in constant domains and appends any
                        // configured ones. Entries are trimmed, and duplicates found after
                        // trimming are skipped.
                        var supportedDomains = new List<string>(FormattedTextConstants.FormattedTextElementWhiteListedIframeDomains);

                        if (Configuration.FormattedTextIframeSupportedDomains != null)
                        {
                            supportedDomains.AddRange(Configuration.FormattedTextIframeSupportedDomains);
                        }

                        foreach (var d in supportedDomains)
                        {
                            var domain = d.Trim();

                            if (dict.ContainsKey(domain))
                            {
                                continue;
                            }

                            // A leading "*." entry matches the bare domain and any number of
                            // subdomain labels before it, while other entries match the host
                            // exactly. Both patterns ignore case and require nothing after the
                            // domain, so "host.test.other" does not match "host.test".
                            if (domain.StartsWith("*."))
                            {
                                // Let's ignore the wildcard so we can capture both subdomains and exact domains.
                                dict.Add(d, new Regex("^(?:.{1,}[.])*(" + Regex.Escape(domain.Substring(2)) + ")(?!.{1,})+"
                                    , RegexOptions.IgnoreCase));
                            }
                            else
                            {
                                dict.Add(d, new Regex("^(" + Regex.Escape(domain) + ")(?!.{1,})+"
                                    , RegexOptions.IgnoreCase));
                            }
                        }
                        // Assigned only after it is fully built, so a reader sees either null or
                        // the complete table. Configuration changes made later are not picked up.
                        _formattedTextWhitelistedDomains = dict;
                    }
                }
            }

            return _formattedTextWhitelistedDomains;
        }

		#endregion
	}
}
