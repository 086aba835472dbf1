// Stand-in for Supremes.Dcsoup: the whitelist check of a body fragment, as jsoup's Cleaner makes it.
using HtmlAgilityPack;
using Supremes.Safety;

namespace Supremes
{
    public static class Dcsoup
    {
        /// <summary>
        /// True when the fragment holds only tags and attributes that the whitelist allows; text is
        /// always allowed, while comments and declarations, a disallowed tag or attribute, or the
        /// data of a disallowed script or style element make it invalid.
        /// </summary>
        public static bool IsValid(string bodyHtml, Whitelist whitelist)
        {
            var document = new HtmlDocument();
            document.LoadHtml(bodyHtml ?? string.Empty);
            int discarded = 0;
            foreach (HtmlNode node in document.DocumentNode.Descendants())
            {
                switch (node.NodeType)
                {
                    case HtmlNodeType.Element:
                        string tagName = node.Name.ToLowerInvariant();
                        if (!whitelist.IsSafeTag(tagName))
                        {
                            discarded++;
                            break;
                        }
                        foreach (HtmlAttribute attribute in node.Attributes)
                        {
                            if (!whitelist.IsSafeAttribute(tagName, attribute.Name.ToLowerInvariant()))
                                discarded++;
                        }
                        break;
                    case HtmlNodeType.Text:
                        // The content of a script or style element is data, kept only under an allowed tag.
                        string parentName = node.ParentNode?.Name.ToLowerInvariant();
                        if ((parentName == "script" || parentName == "style") && !whitelist.IsSafeTag(parentName))
                            discarded++;
                        break;
                    default:
                        discarded++;
                        break;
                }
            }
            return discarded == 0;
        }
    }
}
