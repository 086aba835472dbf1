/*
 * A page control that, on load, marks the manager returned for its context as bound, so no extra
 * control is injected; it then writes that manager's styles, scripts and HTML where it is placed.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Meldanix.Applications.Web.EmbeddedResourceProvider.WebControls
{
    [ToolboxData("<{0}:EmbeddedResourceProviderControl runat=server></{0}:EmbeddedResourceManager>")]
    public class EmbeddedResourceProviderControl : WebControl
    {
        protected override void OnLoad(EventArgs e)
        {
            ExtensionMethods.GetEmbeddedResourceManager(this.Context).Bind(this);
            base.OnLoad(e);
        }

        protected override void Render(HtmlTextWriter writer)
        {
            ExtensionMethods.GetEmbeddedResourceManager(this.Context).Render(writer);
        }
    }
}
