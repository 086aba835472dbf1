// Stand-in for Microsoft.Web.Administration (not served by any registry here).
namespace Microsoft.Web.Administration
{
    /// <summary>
    /// A virtual directory of an application.
    /// </summary>
    public sealed class VirtualDirectory
    {
        internal VirtualDirectory(ConfigurationElement virtualDirectory)
        {
            Path = virtualDirectory.GetAttributeValue("path") as string;
            PhysicalPath = virtualDirectory.GetAttributeValue("physicalPath") as string;
        }

        public string Path { get; }

        public string PhysicalPath { get; }

        /// <summary>
        /// The directory's path without its slashes; an application's root directory ("/") has an
        /// empty name.
        /// </summary>
        public string Name
        {
            get { return (Path ?? string.Empty).Trim('/'); }
        }
    }
}
