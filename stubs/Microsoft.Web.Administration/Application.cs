// Stand-in for Microsoft.Web.Administration (not served by any registry here).
using System.Linq;

namespace Microsoft.Web.Administration
{
    /// <summary>
    /// An application of a site.
    /// </summary>
    public sealed class Application : ConfigurationElement
    {
        private readonly ConfigurationElement _application;

        internal Application(ConfigurationElement application, string applicationPoolName)
            : base(application.Element)
        {
            _application = application;
            Path = application.GetAttributeValue("path") as string;
            ApplicationPoolName = applicationPoolName;
        }

        public string Path { get; }

        public string ApplicationPoolName { get; }

        /// <summary>
        /// The application's path without its slashes; the site's root application ("/") has an
        /// empty name.
        /// </summary>
        public string Name
        {
            get { return (Path ?? string.Empty).Trim('/'); }
        }

        /// <summary>
        /// The application's virtualDirectory elements.
        /// </summary>
        public VirtualDirectoryCollection VirtualDirectories
        {
            get
            {
                return new VirtualDirectoryCollection(_application.GetCollection()
                    .Where(e => e.Element.Name.LocalName == "virtualDirectory")
                    .Select(e => new VirtualDirectory(e)));
            }
        }
    }
}
