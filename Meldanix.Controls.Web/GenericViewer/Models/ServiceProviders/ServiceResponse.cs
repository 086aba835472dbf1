/*
 * Pairs a parsed response model with the service that produced it.
 */
using Meldanix.Controls.Web.GenericViewer.Models.Interfaces;

namespace Meldanix.Controls.Web.GenericViewer.Models.ServiceProviders
{
	public class ServiceResponse
	{
		public IViewerServiceModel Service;
		public object ResponseModel;
	}
}
