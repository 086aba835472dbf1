/*
 * Binds the generic DICOM viewer base to the VNA DICOM data model and adds no behavior of its own.
 */
using Meldanix.Controls.Web.GenericViewer.Models;
using Meldanix.Controls.Web.GenericViewer.Models.DataModels;

namespace Meldanix.Controls.Web.GenericViewer
{
    internal class VNADicomViewerControl : DicomViewerControlBase<VNADicomViewerDataModel>
    {
        internal VNADicomViewerControl(ViewerModel<VNADicomViewerDataModel> viewerModel) : base(viewerModel)
        { }
    }
}
