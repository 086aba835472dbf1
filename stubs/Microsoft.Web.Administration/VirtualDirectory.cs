// Stand-in for Microsoft.Web.Administration (not served by any registry here).
using System;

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
            // IIS expands environment variables in the path; this stand-in also takes a relative
            // path from the folder of applicationHost.config.
            string physicalPath = virtualDirectory.GetAttributeValue("physicalPath") as string;
            PhysicalPath = physicalPath == null ? null : System.IO.Path.GetFullPath(System.IO.Path.Combine(
                System.IO.Path.GetDirectoryName(System.IO.Path.GetFullPath(ServerManager.ApplicationHostConfigurationPath)),
                Environment.ExpandEnvironmentVariables(physicalPath)));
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
