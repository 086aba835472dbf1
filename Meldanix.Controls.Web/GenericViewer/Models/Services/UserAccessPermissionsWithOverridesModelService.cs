/*
 * Works like UserAccessPermissionsModelService but calls a different operation and reads the
 * UserAccessPermissionsWithOverridesModel element; documentInfo is likewise unused.
 */
using Meldanix.Controls.Web.GenericViewer.Models.Interfaces;
using Meldanix.Public;
using Meldanix.Applications.Web.Controls.GenericViewer.Models;

namespace Meldanix.Controls.Web.GenericViewer.Models.Services
{
	public class UserAccessPermissionsWithOverridesModelService : IViewerServiceModel
	{
		public IRequest CreateRequest(DocumentRequest documentInfo)
		{
			return Utilities._soa.CreateRequest("GenericViewer", "GenericViewer\\GetUserAccessPermissionsWithOverrides");
		}

		public object ParseResponse(IResponse response)
		{
			return UserAccessPermissionsWithOverridesModel.Deserialize(response.Parameters.AccessElement("UserAccessPermissionsWithOverridesModel"));
		}
	}
}
