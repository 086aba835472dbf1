using System;
using System.Web.UI;

namespace Meldanix.Controls.Web.Workview
{
    /// <summary>
    /// Provides access to embedded scripts used for Workview.
    /// </summary>
    public class WorkviewEmbeddedScripts
    {
        /// <summary>
        /// Reference to WorkViewController.js.
        /// </summary>
        public const string WorkViewController = "Meldanix.Controls.Web.Workview.Scripts.WorkViewController.js";

        /// <summary>
        /// Gets the URL for an embedded web resource.
        /// </summary>
        /// <param name="page">Associated page.</param>
        /// <param name="resourceName">Name of the embedded web resource.</param>
        /// <returns>URL that refers to an embedded resource.</returns>
        public static string GetWebResourceUrl(Page page, string resourceName)
        {
            if (page == null)
            {
                throw new ArgumentNullException("The Page object cannot be null.");
            }

            // Passing typeof(WorkviewEmbeddedScripts) makes the resource resolve from this class's
            // assembly. resourceName must be an embedded resource registered there, such as
            // WorkViewController.
            return page.ClientScript.GetWebResourceUrl(typeof(WorkviewEmbeddedScripts), resourceName);
        }
    }
}
