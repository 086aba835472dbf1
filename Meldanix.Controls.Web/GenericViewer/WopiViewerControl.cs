/*
 * Prepares a WOPI data model for the shared OLE/PDF control. It chooses the Ole or Pdf display
 * format, passes the file stream on as the document stream, and copies the Office and OLE handler
 * query strings from the data model's file stream.
 */
using System.Web.UI.WebControls;
using Meldanix.Applications.Web.Controls.GenericViewer.Models;
using Meldanix.Controls.Web.GenericViewer.Models;
using Meldanix.Controls.Web.GenericViewer.Models.DataModels;

namespace Meldanix.Controls.Web.GenericViewer
{
    internal class WopiViewerControl : OleAndPDFControl
    {
        private ViewerModel<WopiViewerDataModel> _viewerModel { get; set; }
        internal WopiViewerControl(ViewerModel<WopiViewerDataModel> viewerModel) : base(viewerModel, viewerModel.DataModel)
        {
            _viewerModel = viewerModel;
            // ForceNative, or a WorkView context, forces Ole no matter which display control the
            // model names.
            if (viewerModel.Configuration.ForceNative || viewerModel.DocumentRequest.ContextLocation == Meldanix.Core.ServiceHandlers.Enumerations.Contexts.WorkView)
            {
                Format = DisplayFormat.Ole;
            }
            else
            {
                // In every other case, OleControl selects Ole and any other display control
                // selects Pdf.
                Format = viewerModel.DisplayControl == Meldanix.Core.ServiceHandlers.Enumerations.UtilityDisplayControl.OleControl ? DisplayFormat.Ole : DisplayFormat.Pdf;
            }

            docStream = _viewerModel.DataModel.FileStream.Stream;

            OfficeQueryString = _viewerModel.DataModel.FileStream.OfficeQueryString;
            OleHandlerQueryString = _viewerModel.DataModel.FileStream.QueryString;
        }
    }

}
