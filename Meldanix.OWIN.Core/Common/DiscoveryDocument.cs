/*
 * Settable record naming an API, its base URI and its documentation URI.
 */
namespace Meldanix.OWIN.Core.Common
{
    public class DiscoveryDocument
    {
        public string Name { get; set; }
        public string BaseUri { get; set; }
        public string DocumentationUri { get; set; }
    }
}
