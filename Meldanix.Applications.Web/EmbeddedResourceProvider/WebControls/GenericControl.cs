/*
 * Control that Bind inserts at the start of the page header when the page has no provider control;
 * it renders the manager's resources at that spot.
 */
using System.Web.UI;

namespace Meldanix.Applications.Web.EmbeddedResourceProvider.WebControls
{
    internal class GenericControl : Control
    {
        private readonly EmbeddedResourceManager _embeddedResourceManager;

        internal GenericControl(EmbeddedResourceManager EmbeddedResourceManager)
        {
            _embeddedResourceManager = EmbeddedResourceManager;
        }

        protected override void Render(HtmlTextWriter writer)
        {
            _embeddedResourceManager.Render(writer);
        }
    }
}
