/*
 * Builds a GetWebConfigModel request from the document handle, revision, file type and context,
 * then deserializes the WebConfigModel element of the reply.
 */
using Meldanix.Controls.Web.GenericViewer.Models.Interfaces;
using Meldanix.Public;
using Meldanix.Applications.Web.Controls.GenericViewer.Models;

namespace Meldanix.Controls.Web.GenericViewer.Models.Services
{
	public class WebConfigModelService : IViewerServiceModel
	{
		public IRequest CreateRequest(DocumentRequest documentInfo)
		{
			IRequest request = Utilities._soa.CreateRequest("GenericViewer", "GenericViewer\\GetWebConfigModel");
			request.AddParameter("DocumentHandle", documentInfo.DocumentId);
			request.AddParameter("RevisionId", documentInfo.RevisionId);
			request.AddParameter("FileTypeId", documentInfo.FileTypeId);
			request.AddParameter("Context", documentInfo.ContextLocation);
			// Together with LicensingModelService, one of the two services here that also forwards
			// the caller's web-config input values.
			request.AddParameter("WebConfigInputValues", documentInfo.WebConfigInputValues);
			return request;
		}

		public object ParseResponse(IResponse response)
		{
			return WebConfigModel.Deserialize(response.Parameters.AccessElement("WebConfigModel"));
		}
	}
}
