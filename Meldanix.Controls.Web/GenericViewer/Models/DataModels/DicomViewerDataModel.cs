using Meldanix.Controls.Web.GenericViewer.Models.Services;

namespace Meldanix.Controls.Web.GenericViewer.Models.DataModels
{
    /// <summary>
    /// Defines which services are bound to which models that are used in the DICOM viewer views.
    /// </summary>
    internal class DicomViewerDataModel : DicomViewerDataModelBase
    {
        /// <summary>
        /// Binds the services for the DICOM specific fields.
        /// </summary>
        protected override void BindServices()
        {
            // Only the DICOM service is bound here, so Dicom is the one field this model fills;
            // any other data must come from the base class.
            BindService<DicomModel>(new DicomModelService(), (o) =>
            {
                // Dicom is declared in the base class and is replaced by the service result.
                Dicom = o;
            });
        }
    }
}
