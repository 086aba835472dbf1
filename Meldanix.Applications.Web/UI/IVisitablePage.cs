using System;

namespace Meldanix.Applications.Web.UI
{ 
    /// <summary>
    /// This is the interface from OnBase's Page.  It allows us to hook
    /// into events for doing per-page-level, shared functionality.
    /// This allows us to write code which doesn't break site layering.
    /// </summary>
    public interface IVisitablePage
    {
        /// <summary>
        /// Lets shared code hook page lifecycle events without depending on the page class.
        /// </summary>
        event EventHandler AfterPreRender;
        event EventHandler PreRender;
        event EventHandler Unload;

        /// <summary>
        /// The key names a script block, so registering it again under the same key can be ignored
        /// by the page.
        /// </summary>
        void RegisterClientScriptBlock(String key, String value);
        void RegisterStartupScript(String key, String value);
    }
}
