/*
 * Requests user access permissions with no parameters at all, ignoring documentInfo, and
 * deserializes the UserAccessPermissionsModel element of the reply.
 */
using Meldanix.Controls.Web.GenericViewer.Models.Interfaces;
using Meldanix.Public;
using Meldanix.Applications.Web.Controls.GenericViewer.Models;

namespace Meldanix.Controls.Web.GenericViewer.Models.Services
{
	public class UserAccessPermissionsModelService : IViewerServiceModel
	{
		public IRequest CreateRequest(DocumentRequest documentInfo)
		{
			return Utilities._soa.CreateRequest("GenericViewer", "GenericViewer\\GetUserAccessPermissions");
		}

		public object ParseResponse(IResponse response)
		{
			return UserAccessPermissionsModel.Deserialize(response.Parameters.AccessElement("UserAccessPermissionsModel"));
		}
	}
}
