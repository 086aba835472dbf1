/*
 * Concrete DICOM viewer control that adds nothing to the generic base, closing it over
 * DicomViewerDataModel.
 */
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Meldanix.Controls.Web.GenericViewer
{
    /// <summary>
    /// Control that renders document.
    /// </summary>
    internal class DicomViewerControl : DicomViewerControlBase<Models.DataModels.DicomViewerDataModel>
    {
        internal DicomViewerControl(Models.ViewerModel<Models.DataModels.DicomViewerDataModel> viewerModel) :
            base(viewerModel)
        { }
    }
}
