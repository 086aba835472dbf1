/*
 * Builds links and rels from a host context with an explicit curie prefix. CreateRel("ex",
 * "orders") gives a rel rendered as "ex:orders", whose curie href is resolved from
 * DocumentationUri.
 */
namespace Meldanix.OWIN.Core.Common
{
    public static class IHostContextExtensions
    {
        public static Link CreateLink(this IHostContext context, string prefix, string reference, string template, object routeValues = null)
        {
            var rel = context.CreateRel(prefix, reference);
            return LinkFactory.Create(context.BaseUri, rel, template, routeValues);
        }

        public static Rel CreateRel(this IHostContext context, string prefix, string reference)
        {
            var curie = LinkFactory.Curie(string.Empty, prefix, context.DocumentationUri);
            return new Rel(reference, curie);
        }
    }
}
