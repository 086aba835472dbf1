/*
 * Builds links and rels for a registered API. The rel gets a curie named after the document, with
 * its href resolved from DocumentationUri, so rel strings read "Name:reference". Links resolve
 * their template against BaseUri.
 */
namespace Meldanix.OWIN.Core.Common
{
    public static class DiscoveryDocumentExtensions
    {
        public static Link CreateLink(this DiscoveryDocument document, string reference, string template, object routeValues = null)
        {
            var rel = document.CreateRel(reference);

            return LinkFactory.Create(document.BaseUri, rel, template, routeValues);
        }

        public static Rel CreateRel(this DiscoveryDocument document, string reference)
        {
            var curie = LinkFactory.Curie(string.Empty, document.Name, document.DocumentationUri);

            return new Rel(reference, curie);
        }
    }
}
