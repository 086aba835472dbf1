using Meldanix.Applications.Web.EmbeddedResourceProvider;

namespace Meldanix.Applications.Web
{
    /// <summary>
    /// Adds the desktop host's client scripts to a page: the full set when the page initialises
    /// the desktop host, or only the client part when the page just talks to a running host.
    /// The scripts are embedded resources of this assembly, named as the page scripts are
    /// (Meldanix.Applications.Web.ClientBase.*.js).
    /// </summary>
    public class DesktopHostLoader
    {
        private const string DesktopHostClientScript = "Meldanix.Applications.Web.ClientBase.DesktopHostClient.js";
        private const string DesktopHostScript = "Meldanix.Applications.Web.ClientBase.DesktopHost.js";

        private readonly EmbeddedResourceManager _embeddedResourceManager;

        public DesktopHostLoader(EmbeddedResourceManager embeddedResourceManager)
        {
            _embeddedResourceManager = embeddedResourceManager;
        }

        /// <summary>
        /// The scripts that start the desktop host: the client scripts and the host's own.
        /// </summary>
        public void addDesktopHostScripts()
        {
            addDesktopHostClientScripts();
            _embeddedResourceManager.Scripts.Include<DesktopHostLoader>("DesktopHost", DesktopHostScript);
        }

        /// <summary>
        /// Only the scripts a page needs to talk to a desktop host that is already running.
        /// </summary>
        public void addDesktopHostClientScripts()
        {
            _embeddedResourceManager.Scripts.Include<DesktopHostLoader>("DesktopHostClient", DesktopHostClientScript);
        }
    }
}
