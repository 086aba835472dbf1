using System;
using System.Web.UI;

namespace Meldanix.Applications.Web
{
    /// <summary>
    /// The names of the web layer's embedded scripts (Meldanix.Web.Resources.Scripts), and the
    /// WebResource.axd URLs and registrations that resolve them from this class's assembly.
    /// </summary>
    public class EmbeddedScripts
    {
        private const string Prefix = "Meldanix.Web.Resources.Scripts.";

        public const string OBStorage = Prefix + "OBStorage.js";

        /// <summary>
        /// The data validation script of the current version; the WorkView viewer picks its
        /// matching combined bundle from the year in this name (2008, 2012, else 2016).
        /// </summary>
        public const string DataValidation = Prefix + "DataValidation2016.js";

        public const string MeldanixInterop = Prefix + "MeldanixInterop.js";
        public const string WindowActions = Prefix + "WindowActions.js";
        public const string CreatePopup = Prefix + "CreatePopup.js";
        public const string UnloadManager = Prefix + "UnloadManager.js";
        public const string DocumentActions = Prefix + "DocumentActions.js";
        public const string WindowsManager = Prefix + "WindowsManager.js";
        public const string ResizeContainer = Prefix + "ResizeContainer.js";
        public const string FilterBox = Prefix + "FilterBox.js";
        public const string FlexResize = Prefix + "FlexResize.js";
        public const string OBPopover = Prefix + "OBPopover.js";
        public const string Messenger = Prefix + "Messenger.js";
        public const string LoadIndicator = Prefix + "LoadIndicator.js";

        /// <summary>
        /// Gets the URL for an embedded web resource.
        /// </summary>
        public static string GetWebResourceUrl(Page page, string resourceName)
        {
            if (page == null)
            {
                throw new ArgumentNullException("The Page object cannot be null.");
            }

            return page.ClientScript.GetWebResourceUrl(typeof(EmbeddedScripts), resourceName);
        }

        /// <summary>
        /// Registers an embedded .js resource on the page (once per page).
        /// </summary>
        public static void RegisterClientScriptResource(Page page, string resourceName)
        {
            if (page == null)
            {
                throw new ArgumentNullException("The Page object cannot be null.");
            }

            page.ClientScript.RegisterClientScriptResource(typeof(EmbeddedScripts), resourceName);
        }
    }
}
