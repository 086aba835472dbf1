/*
 * Settable host context that supplies the base and documentation URIs for building links.
 */
namespace Meldanix.OWIN.Core.Common
{
    public class InMemoryHostContext : IHostContext
    {
        public string BaseUri { get; set; }
        public string DocumentationUri { get; set; }
    }
}
