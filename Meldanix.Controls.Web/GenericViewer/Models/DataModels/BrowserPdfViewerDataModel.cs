/*
 * PDF viewer model that adds a PDF file stream binding on top of the shared
 * OlePDFWopiViewerDataModel bindings.
 */
using Meldanix.Controls.Web.GenericViewer.Models.ServiceProviders;
using Meldanix.Controls.Web.GenericViewer.Models.Services;

namespace Meldanix.Controls.Web.GenericViewer.Models.DataModels
{
    public class BrowserPdfViewerDataModel : OlePDFWopiViewerDataModel
    {
        public PDFFileStreamModel FileStream { get; set; }

        protected override void BindServices()
        {
            // The base call is what binds the shared properties.
            BindService<PDFFileStreamModel>(new PDFFileStreamModelService(), (o) => FileStream = o);
            base.BindServices();
        }
    }
}
