using Meldanix.Controls.Web.GenericViewer.Models.Interfaces;
using Meldanix.Public;
using Meldanix.Applications.Web.Controls.GenericViewer.Models;

namespace Meldanix.Controls.Web.GenericViewer.Models.Services
{
	public class UserAccessPermissionsModelService : IViewerServiceModel
	{
		public IRequest CreateRequest(DocumentRequest documentInfo)
		{
			// No document parameters are sent; the permissions belong to the calling user.
			IRequest request = Utilities._soa.CreateRequest("GenericViewer", "GenericViewer\\GetUserAccessPermissions");
			return request;
		}

		public object ParseResponse(IResponse response)
		{
			// Reads the element named "UserAccessPermissionsModel".
			return UserAccessPermissionsModel.Deserialize(response.Parameters.AccessElement("UserAccessPermissionsModel"));
		}
	}
}
