/*
 * Extends the default viewer model with one extra service whose parsed result lands in
 * CADForgeViewer; BindServices runs between the startup providers and document locking.
 */
using Meldanix.Applications.Web.Controls.GenericViewer.Models;
using Meldanix.Controls.Web.GenericViewer.Models.Services;

namespace Meldanix.Controls.Web.GenericViewer.Models.DataModels
{
	internal class CADForgeViewerDataModel : DefaultViewerDataModel
	{
		public LicensingModel License { get; set; }
		protected override void BindServices()
		{
			BindService<CADForgeViewerModel>(new CADForgeViewerModelService(), o => CADForgeViewer = o);
		}

		public CADForgeViewerModel CADForgeViewer { get; set; }
	}
}
