using Meldanix.Applications.Web;
using System;

namespace Meldanix.Controls.Web.EmbeddedPageProvider.Pages
{
    /// <summary>
    /// The overriding page that can be used to prevent caching and to support the session override command.
    /// </summary>
    /// <version> 4.0 </version>
    public class SessionOverride : WebClientBase
    {
        protected bool IsIEOrEdge { get; private set; }
        /// <summary>
        /// Handles when the page is loaded
        /// </summary>
        /// <param name="sender">The sender of the method call</param>
        /// <param name="e">The event arguments</param>
        protected void Page_Load(object sender, System.EventArgs e)
        {
            IsIEOrEdge = browserIsIEOrEdge(Request);
        }

        /// <summary>
        /// Determinse if browser is IE or Edge (EdgeHTML).   
        /// Rationale: IE Browsers does not currently properly measure and render SVG data.
        /// </summary>
        private bool browserIsIEOrEdge(System.Web.HttpRequest Request)
        {
            bool result = false;
            BrowserType browserType = Request.GetBrowserType();
            // Both IE and EdgeHTML are treated the same way because neither measures and renders
            // SVG data properly.
            if (browserType == BrowserType.IE || browserType == BrowserType.EdgeHTML)
            {
                result = true;
            }
            return result;
        }

        #region Web Form Designer generated code
        override protected void OnInit(EventArgs e)
        {
            //
            // CODEGEN: This call is required by the ASP.NET Web Form Designer.
            //
            InitializeComponent();
            base.OnInit(e);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.Load += new System.EventHandler(this.Page_Load);
        }

        #endregion
    }
}
