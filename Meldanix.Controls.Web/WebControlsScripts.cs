using System;
using System.Web.UI;
using Meldanix.Applications.Web.EmbeddedResourceProvider;

namespace Meldanix.Controls.Web
{
    /// <summary>
    /// The shared client scripts of the web controls (the select list, the Mustache templates, the
    /// digital signature scripts), included through a page's embedded resource manager or resolved
    /// as WebResource.axd URLs from this assembly.
    /// </summary>
    public sealed class WebControlsScripts
    {
        private const string Prefix = "Meldanix.Web.Controls.Scripts.";

        private WebControlsScripts()
        {
        }

        public static void AddMustache(EmbeddedResourceManager embeddedResourceManager)
        {
            IncludeClientScriptResource(embeddedResourceManager, Prefix + "mustache.js", "Mustache");
        }

        /// <summary>
        /// Adds the select list script that the list pages build their tables with.
        /// </summary>
        public static void AddOBSelectList(EmbeddedResourceManager embeddedResourceManager, Page page)
        {
            if (page == null)
            {
                throw new ArgumentNullException("page");
            }
            IncludeClientScriptResource(embeddedResourceManager, Prefix + "OBSelectList.js", "OBSelectList");
        }

        public static void AddDigitalSignatures(EmbeddedResourceManager embeddedResourceManager)
        {
            IncludeClientScriptResource(embeddedResourceManager, Prefix + "DigitalSignatures.js", "DigitalSignatures");
        }

        public static void IncludeClientScriptResource(EmbeddedResourceManager embeddedResourceManager, string resourceName, string id)
        {
            if (embeddedResourceManager == null)
            {
                throw new ArgumentNullException("embeddedResourceManager");
            }
            embeddedResourceManager.Scripts.Include<WebControlsScripts>(id, resourceName);
        }

        /// <summary>
        /// Gets the WebResource.axd URL of a script embedded in this assembly.
        /// </summary>
        public static string GetClientScriptURL(Page page, string resourceName)
        {
            if (page == null)
            {
                throw new ArgumentNullException("page");
            }
            return page.ClientScript.GetWebResourceUrl(typeof(WebControlsScripts), resourceName);
        }
    }
}
