/*
 * Requests the document's privileges using the handle alone, with no revision, file type or
 * context, then deserializes the DocumentPrivilegesModel element of the reply.
 */
using Meldanix.Applications.Web.Controls.GenericViewer.Models;
using Meldanix.Controls.Web.GenericViewer.Models.Interfaces;
using Meldanix.Public;

namespace Meldanix.Controls.Web.GenericViewer.Models.Services
{
	public class DocumentPrivilegesModelService : IViewerServiceModel
	{
		public IRequest CreateRequest(DocumentRequest documentInfo)
		{
			IRequest request = Utilities._soa.CreateRequest("GenericViewer", "GenericViewer\\GetDocumentPrivileges");
			request.AddParameter("DocumentHandle", documentInfo.DocumentId);
			return request;
		}

		public object ParseResponse(IResponse response)
		{
			return DocumentPrivilegesModel.Deserialize(response.Parameters.AccessElement("DocumentPrivilegesModel"));
		}
	}
}
