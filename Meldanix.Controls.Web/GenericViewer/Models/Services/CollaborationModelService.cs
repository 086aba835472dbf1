/*
 * Builds a GetCollaborationModel request that identifies the document by handle, revision, file
 * type and context. The CollaborationModel element of the reply is deserialized as the result.
 */
using Meldanix.Applications.Web.Controls.GenericViewer.Models;
using Meldanix.Controls.Web.GenericViewer.Models.Interfaces;
using Meldanix.Public;

namespace Meldanix.Controls.Web.GenericViewer.Models.Services
{
	public class CollaborationModelService : IViewerServiceModel
	{
		/// <summary>
		/// The parameter names here must match the ones the GenericViewer operation reads, as in
		/// the sibling services.
		/// </summary>
		public IRequest CreateRequest(DocumentRequest documentInfo)
		{
			IRequest request = Utilities._soa.CreateRequest("GenericViewer", "GenericViewer\\GetCollaborationModel");
			request.AddParameter("DocumentHandle", documentInfo.DocumentId);
			request.AddParameter("RevisionId", documentInfo.RevisionId);
			request.AddParameter("FileTypeId", documentInfo.FileTypeId);
			request.AddParameter("Context", documentInfo.ContextLocation);
			return request;
		}

		public object ParseResponse(IResponse response)
		{
			return CollaborationModel.Deserialize(response.Parameters.AccessElement("CollaborationModel"));
		}
	}
}
