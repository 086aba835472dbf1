using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using Meldanix.Applications.Web;
using Meldanix.Types;

namespace Meldanix.Controls.Web.Tabs
{
    /// <summary>
    /// Base for tab shells: it renders as a div, links the tab stylesheet and registers the
    /// left-tab script; the image URL properties below choose the dark or light image set from the
    /// session on every read.
    /// </summary>
    [ToolboxData("<{0}:TabsBase runat=server></{0}:TabsBase>")]
    public class TabsBase : MeldanixWebControl, INamingContainer
    {
        #region Properties:
        /// <summary>
        /// The URL for the image used to represent the Top tab's left section background
        /// </summary>
        public string TopTabLeftImageUrl
        {
            get
            {
                 // Convert.ToBoolean gives false for a missing (null) "darkmode" entry, so the
                 // light image is the default; a non-boolean string in the session would throw
                 // FormatException here.
                 string resourceToFetch = (Convert.ToBoolean(Context.Session["darkmode"])) ? "Meldanix.Controls.Web.Tabs.Images.Darkmode.TopTabLeft.gif" : "Meldanix.Controls.Web.Tabs.Images.TopTabLeft.gif";

                 return EmbeddedResources.GetWebResourceUrl(this.Page, resourceToFetch);
            }
        }

        /// <summary>
        /// The URL for the image used to represent the Top tab's right section background
        /// </summary>
        public string TopTabRightImageUrl
        {
            get
            {
                // Same rule as the left image: dark only when the session flag is true, re-read on
                // every get so a theme switch shows on the next render.
                string resourceToFetch = (Convert.ToBoolean(Context.Session["darkmode"])) ? "Meldanix.Controls.Web.Tabs.Images.Darkmode.TopTabRight.gif" : "Meldanix.Controls.Web.Tabs.Images.TopTabRight.gif";

                 return EmbeddedResources.GetWebResourceUrl(this.Page, resourceToFetch);
            }
        }

        /// <summary>
        /// The URL for the image used to represent the Right tab's bottom section background
        /// </summary>
        public string RightTabBottomImageUrl
        {
            get
            {
                // Resource names must match the embedded resource paths exactly; a Darkmode
                // variant has to exist for each image or the dark theme gets a bad URL.
                string resourceToFetch = (Convert.ToBoolean(Context.Session["darkmode"])) ? "Meldanix.Controls.Web.Tabs.Images.Darkmode.RightTabBottom.gif" : "Meldanix.Controls.Web.Tabs.Images.RightTabBottom.gif";

                return EmbeddedResources.GetWebResourceUrl(this.Page, resourceToFetch);
            }
        }

        /// <summary>
        /// The URL for the image used to represent the Right tab's top section background
        /// </summary>
        public string RightTabTopImageUrl
        {
            get
            {
                string resourceToFetch = (Convert.ToBoolean(Context.Session["darkmode"])) ? "Meldanix.Controls.Web.Tabs.Images.Darkmode.RightTabTop.gif" : "Meldanix.Controls.Web.Tabs.Images.RightTabTop.gif";

                return EmbeddedResources.GetWebResourceUrl(this.Page, resourceToFetch);
            }
        }

        /// <summary>
        /// The URL for the image used to represent the Bottom tab's left section background
        /// </summary>
        public string BottomTabLeftImageUrl
        {
            get
            {
                string resourceToFetch = (Convert.ToBoolean(Context.Session["darkmode"])) ? "Meldanix.Controls.Web.Tabs.Images.Darkmode.BottomTabLeft.gif" : "Meldanix.Controls.Web.Tabs.Images.BottomTabLeft.gif";

                return EmbeddedResources.GetWebResourceUrl(this.Page, resourceToFetch);
            }
        }

        /// <summary>
        /// The URL for the image used to represent the Bottom tab's right section background
        /// </summary>
        public string BottomTabRightImageUrl
        {
            get
            {
                string resourceToFetch = (Convert.ToBoolean(Context.Session["darkmode"])) ? "Meldanix.Controls.Web.Tabs.Images.Darkmode.BottomTabRight.gif" : "Meldanix.Controls.Web.Tabs.Images.BottomTabRight.gif";

                return EmbeddedResources.GetWebResourceUrl(this.Page, resourceToFetch);
            }
        }

        /// <summary>
        /// The URL for the image used to represent the Left tab's bottom section background
        /// </summary>
        public string LeftTabBottomImageUrl
        {
            get
            {
                string resourceToFetch = (Convert.ToBoolean(Context.Session["darkmode"])) ? "Meldanix.Controls.Web.Tabs.Images.Darkmode.LeftTabBottom.gif" : "Meldanix.Controls.Web.Tabs.Images.LeftTabBottom.gif";

                return EmbeddedResources.GetWebResourceUrl(this.Page, resourceToFetch);
            }
        }

        /// <summary>
        /// The URL for the image used to represent the Left tab's top section background
        /// </summary>
        public string LeftTabTopImageUrl
        {
            get
            {
                string resourceToFetch = (Convert.ToBoolean(Context.Session["darkmode"])) ? "Meldanix.Controls.Web.Tabs.Images.Darkmode.LeftTabTop.gif" : "Meldanix.Controls.Web.Tabs.Images.LeftTabTop.gif";

                return EmbeddedResources.GetWebResourceUrl(this.Page, resourceToFetch);
            }
        }
        #endregion

        #region ASP.NET Methods:

        #region Overrides:

        protected override HtmlTextWriterTag TagKey
        {
            get
            {
                return HtmlTextWriterTag.Div;
            }
        }

        /// <summary>
        /// Child controls are built before the base pre-render so they exist when the page
        /// registers its resources; the script is registered afterwards.
        /// </summary>
        protected override void OnPreRender(EventArgs e)
        {
            EnsureChildControls();

            base.OnPreRender(e);
            
            EmbeddedResources.RegisterClientScriptResource(this.Page, "Meldanix.Controls.Web.Tabs.Scripts.LeftTabsScript.js");
        }

        /// <summary>
        /// The stylesheet link is written inside the div instead of the page head, so each tab
        /// control emits its own link tag.
        /// </summary>
        protected override void RenderContents(HtmlTextWriter output)
        {
            output.Write(String.Format("<link rel=\"stylesheet\" type=\"text/css\" href=\"{0}\" />",
                                       EmbeddedResources.GetWebResourceUrl(this.Page, "Meldanix.Controls.Web.Tabs.Styles.LeftTabsStyle.css")));
        }

        #endregion

        #endregion

    }
}
