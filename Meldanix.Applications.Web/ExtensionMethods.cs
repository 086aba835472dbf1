using System.Web;
using Meldanix.Applications.Web.EmbeddedResourceProvider;

namespace Meldanix.Applications.Web
{
    public static class ExtensionMethods
    {
        // Added all these methods in this class to be accessible via the 
        // "using Meldanix.Applications.Web" namespace. That's why this only 
        // exists as a Web project thing and not a Core project
        public static EmbeddedResourceManager GetEmbeddedResourceManager(this HttpContext context)
        {
            // These extensions make the manager reachable from HttpContext with only this
            // namespace imported.
            return EmbeddedResourceManager.GetEmbeddedResourceManager(context);
        }

        public static void ResetEmbeddedResourceManager(this HttpContext context)
        {
            EmbeddedResourceManager.ResetEmbeddedResourceManager(context);
        }
    }
}
