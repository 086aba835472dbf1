/*
 * Gives viewer models a shared Dicom property for subclasses to fill from a service.
 */
using Meldanix.Controls.Web.GenericViewer.Models.Services;

namespace Meldanix.Controls.Web.GenericViewer.Models.DataModels
{
	internal abstract class DicomViewerDataModelBase : DefaultViewerDataModel
	{
	
		public DicomModel Dicom { get; set; }
	}
}
