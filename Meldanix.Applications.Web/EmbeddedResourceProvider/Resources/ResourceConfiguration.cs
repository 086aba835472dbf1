/*
 * Per-manager settings that Resource reads to choose and format each resource URL.
 */
namespace Meldanix.Applications.Web.EmbeddedResourceProvider.Resources
{
    public class ResourceConfiguration
    {
        public bool UseWebResourceAxdPath;

        public bool IsUnmanagedUrlRoutingConfigured;
        public string RootPath;
        public string ApplicationPath;
    }
}
