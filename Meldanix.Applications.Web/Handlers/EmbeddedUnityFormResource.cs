using System.Web;

namespace Meldanix.Applications.Web.Handlers
{
    /// <summary>
    /// The scripts, style sheets and images the Unity form pages load from the forms assembly's
    /// embedded resources.
    /// </summary>
    public static class EmbeddedUnityFormResource
    {
        /// <summary>
        /// The content type a resource is sent with, from the file extension its name ends in
        /// ("application/octet-stream" for an extension with no known type).
        /// </summary>
        public static string GetResourceContentType(string resourceName)
        {
            return MimeMapping.GetMimeMapping(resourceName ?? string.Empty);
        }
    }
}
