/*
 * Prepares a browser PDF viewer model for the shared OLE/PDF control. The display format is always
 * set to Pdf, and the data model's file stream is handed to the inherited document stream.
 */
using System.Web.UI.WebControls;
using Meldanix.Controls.Web.GenericViewer.Models;
using Meldanix.Controls.Web.GenericViewer.Models.DataModels;

namespace Meldanix.Controls.Web.GenericViewer
{
    /// <summary>
    /// The browser pdf viewer control.
    /// </summary>
    internal class BrowserPdfViewerControl : OleAndPDFControl
    {
        private ViewerModel<BrowserPdfViewerDataModel> _viewerModel { get; set; }
        public BrowserPdfViewerControl(ViewerModel<BrowserPdfViewerDataModel> viewerModel) : base(viewerModel, viewerModel.DataModel)
        {
            _viewerModel = viewerModel;
            Format = DisplayFormat.Pdf;
            // This reads DataModel.FileStream.Stream directly, so the data model must already
            // carry a file stream when the control is constructed.
            docStream = _viewerModel.DataModel.FileStream.Stream;
        }
    }
}
