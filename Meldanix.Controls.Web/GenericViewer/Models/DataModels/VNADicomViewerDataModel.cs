/*
 * Fills the inherited Dicom property from VNADicomModelService, bound in BindServices between the
 * default startup providers and document locking.
 */
using Meldanix.Applications.Web.Controls.GenericViewer.Models;
using Meldanix.Controls.Web.GenericViewer.Models.Services;

namespace Meldanix.Controls.Web.GenericViewer.Models.DataModels
{
	internal class VNADicomViewerDataModel : DicomViewerDataModelBase
	{
		protected override void BindServices()
		{
			BindService<DicomModel>(new VNADicomModelService(), o => { Dicom = o; });
		}
	}
}
