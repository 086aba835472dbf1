/*
 * Binds the licensing service in BindServices and stores its parsed LicensingModel in License,
 * alongside the default startup and locking services.
 */
using Meldanix.Applications.Web.Controls.GenericViewer.Models;
using Meldanix.Controls.Web.GenericViewer.Models.Services;

namespace Meldanix.Controls.Web.GenericViewer.Models.DataModels
{
	internal class EsriMapViewerDataModel : DefaultViewerDataModel
	{
		public LicensingModel License { get; set; }

		protected override void BindServices()
		{
			BindService<LicensingModel>(new LicensingModelService(), o => { License = o; });
		}
	}
}
