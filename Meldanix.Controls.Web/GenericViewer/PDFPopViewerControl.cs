/*
 * Prepares a PDF pop viewer model for the shared OLE/PDF control. The display format is always
 * Pdf, and the data model's file stream becomes the inherited document stream.
 */
using System.Web.UI.WebControls;
using Meldanix.Controls.Web.GenericViewer.Models;
using Meldanix.Controls.Web.GenericViewer.Models.DataModels;

namespace Meldanix.Controls.Web.GenericViewer
{
    /// <summary>
    /// The PDF pop viewer control.
    /// </summary>
    internal class PDFPopViewerControl : OleAndPDFControl
    {
        private ViewerModel<PDFPopViewerDataModel> _viewerModel { get; set; }
        public PDFPopViewerControl(ViewerModel<PDFPopViewerDataModel> viewerModel) : base(viewerModel, viewerModel.DataModel)
        {
            _viewerModel = viewerModel;
            Format = DisplayFormat.Pdf;
            // This needs DataModel.FileStream to be set, because its Stream is read without a null
            // check.
            docStream = _viewerModel.DataModel.FileStream.Stream;            
        }
    }

}
