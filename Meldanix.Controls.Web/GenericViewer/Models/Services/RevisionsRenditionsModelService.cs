/*
 * Builds a GetRevisionsRenditions request from the document handle, revision, file type and
 * context, then deserializes the RevisionsRenditionsModel element of the reply.
 */
using Meldanix.Applications.Web.Controls.GenericViewer.Models;
using Meldanix.Controls.Web.GenericViewer.Models.Interfaces;
using Meldanix.Public;

namespace Meldanix.Controls.Web.GenericViewer.Models.Services
{
	public class RevisionsRenditionsModelService : IViewerServiceModel
	{
		/// <summary>
		/// Sends the same four document parameters as the other per-revision GenericViewer
		/// requests.
		/// </summary>
		public IRequest CreateRequest(DocumentRequest documentInfo)
		{
			IRequest request = Utilities._soa.CreateRequest("GenericViewer", "GenericViewer\\GetRevisionsRenditions");
			request.AddParameter("DocumentHandle", documentInfo.DocumentId);
			request.AddParameter("RevisionId", documentInfo.RevisionId);
			request.AddParameter("FileTypeId", documentInfo.FileTypeId);
			request.AddParameter("Context", documentInfo.ContextLocation);
			return request;
		}

		public object ParseResponse(IResponse response)
		{
			return RevisionsRenditionsModel.Deserialize(response.Parameters.AccessElement("RevisionsRenditionsModel"));
		}
	}
}
