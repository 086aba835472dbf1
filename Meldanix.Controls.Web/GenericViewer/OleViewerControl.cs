/*
 * Prepares an OLE data model for the shared OLE/PDF control. It picks the OLE or PDF display
 * format, hands over the file stream, and copies the Office and OLE handler query strings from the
 * file stream model.
 */
using Meldanix.Controls.Web.GenericViewer.Models;
using Meldanix.Controls.Web.GenericViewer.Models.DataModels;
using System.Web.UI.WebControls;

namespace Meldanix.Controls.Web.GenericViewer
{
    /// <summary>
    /// The ole viewer control.
    /// </summary>
    internal class OleViewerControl : OleAndPDFControl
    {
        private ViewerModel<OleViewerDataModel> _viewerModel { get; set; }
        internal OleViewerControl(ViewerModel<OleViewerDataModel> viewerModel) : base(viewerModel, viewerModel.DataModel)
        {
            _viewerModel = viewerModel;
            // ForceNative or a WorkView context always gives Ole, whatever DisplayControl holds.
            if (viewerModel.Configuration.ForceNative || viewerModel.DocumentRequest.ContextLocation == Meldanix.Core.ServiceHandlers.Enumerations.Contexts.WorkView)
            {
                Format = DisplayFormat.Ole;
            }
            else
            {
                // Otherwise the format follows DisplayControl: OleControl gives Ole, and any other
                // value gives Pdf.
                Format = viewerModel.DisplayControl == Meldanix.Core.ServiceHandlers.Enumerations.UtilityDisplayControl.OleControl ? DisplayFormat.Ole : DisplayFormat.Pdf;
            }
            docStream = _viewerModel.DataModel.FileStream.Stream;

            OfficeQueryString = _viewerModel.DataModel.FileStream.OfficeQueryString;
            OleHandlerQueryString = _viewerModel.DataModel.FileStream.QueryString;
        }
    }

}
