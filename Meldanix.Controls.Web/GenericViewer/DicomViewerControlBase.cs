/*
 * Renders a DICOM document by making the control fill its container and embedding one full-size
 * iframe pointed at the model's Dicom.DicomURL.
 */
using Meldanix.Controls.Web.GenericViewer.Models;
using Meldanix.Controls.Web.GenericViewer.Models.DataModels;
using System.Web.UI;
using System.Web.UI.WebControls;


namespace Meldanix.Controls.Web.GenericViewer
{
    /// <summary>
    /// Control that renders document.
    /// </summary>
    internal abstract class DicomViewerControlBase<T> : ViewerControlBase where T : DicomViewerDataModelBase, new()
    {
        /// <summary>
        /// Typed copy of the model, so DataModel exposes Dicom without a cast.
        /// </summary>
        private ViewerModel<T> _viewerModel { get; set; }
        internal DicomViewerControlBase(ViewerModel<T> viewerModel) : base(viewerModel, viewerModel.DataModel)
        {
            _viewerModel = viewerModel;
        }
        protected override void CreateChildControls()
        {
            Width = new Unit(100, UnitType.Percentage);
            Height = new Unit(100, UnitType.Percentage);
            // The iframe fills the control, which is itself sized to 100 percent above.
            var iframe = string.Format("<iframe style='width:100%;height:100%;' src='{0}'></iframe>", _viewerModel.DataModel.Dicom.DicomURL);
            var lt = new LiteralControl(iframe);
            Controls.Add(lt);
            base.CreateChildControls();
        }
    }
}
