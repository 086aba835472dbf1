/*
 * Changes the given link in place to use the shared self rel, then returns the same link for
 * chaining.
 */
namespace Meldanix.OWIN.Core.Common
{
    public static class LinkExtensions
    {
        public static Link ToSelf(this Link link)
        {
            link.Rel = Rels.Self;
            return link;
        }
    }
}
