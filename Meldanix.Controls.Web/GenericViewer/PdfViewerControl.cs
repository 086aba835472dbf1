/*
 * An image-viewer variant that hides the redactions feature. The null-conditional operator skips
 * the call only when Configuration itself is null.
 */
using System.Web;
using System.Web.UI;
using Meldanix.Controls.Web.GenericViewer.Models;
using Meldanix.Controls.Web.GenericViewer.Models.DataModels;

namespace Meldanix.Controls.Web.GenericViewer
{
    internal class PdfViewerControl : ImageViewer
    {
        public PdfViewerControl(ViewerModel<HtmlImageViewerDataModel> viewerModel) : base(viewerModel)
        {
            Configuration?.feature.redactions.Hide();
        }
    }
}
