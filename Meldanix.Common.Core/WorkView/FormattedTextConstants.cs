using System;

namespace Meldanix.Common.Core.WorkView {
    /// <summary>
    /// The lists formatted-text (HTML) attribute values are cleaned against when they are set:
    /// element and attribute names are lower case, as the cleaning compares them.
    /// </summary>
    public static class FormattedTextConstants {
        /// <summary>
        /// Elements removed with their content: the ones that run script or load other content
        /// into the page. An iframe is kept and sandboxed instead.
        /// </summary>
        public static readonly string[] FormattedTextElementBlackListedElements = new string[] {
            "script", "object", "embed", "applet", "frame", "frameset", "base", "meta", "link",
        };

        /// <summary>
        /// The attributes an element keeps; every other one (the event handlers among them) is
        /// removed. Holds sandbox, target and rel, which the cleaning itself sets on iframes and
        /// links.
        /// </summary>
        public static readonly string[] FormattedTextElementWhiteListedAttributes = new string[] {
            "href", "src", "sandbox", "target", "rel",
            "style", "class", "align", "valign", "color", "face", "size", "width", "height",
            "border", "cellpadding", "cellspacing", "colspan", "rowspan", "span", "start",
            "alt", "title", "dir", "lang", "frameborder", "allowfullscreen",
        };

        /// <summary>
        /// The iframe hosts allowed scripts before the configured ones are added: none, so only
        /// the configuration grants them.
        /// </summary>
        public static readonly string[] FormattedTextElementWhiteListedIframeDomains = new string[0];
    }
}
