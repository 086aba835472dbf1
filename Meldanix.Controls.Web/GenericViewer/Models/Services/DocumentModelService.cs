/*
 * Builds a GetDocumentModel request from the document handle, revision, file type and context,
 * then deserializes the DocumentModel element of the reply.
 */
using Meldanix.Controls.Web.GenericViewer.Models.Interfaces;
using Meldanix.Public;
using Meldanix.Applications.Web.Controls.GenericViewer.Models;

namespace Meldanix.Controls.Web.GenericViewer.Models.Services
{
	public class DocumentModelService : IViewerServiceModel
	{
		/// <summary>
		/// DefaultViewerDataModel binds this service among its startup providers, and its callback
		/// stores the result in Document.
		/// </summary>
		public IRequest CreateRequest(DocumentRequest documentInfo)
		{
			IRequest request = Utilities._soa.CreateRequest("GenericViewer", "GenericViewer\\GetDocumentModel");
			request.AddParameter("DocumentHandle", documentInfo.DocumentId);
			request.AddParameter("RevisionId", documentInfo.RevisionId);
			request.AddParameter("FileTypeId", documentInfo.FileTypeId);
			request.AddParameter("Context", documentInfo.ContextLocation);
			return request;
		}

		public object ParseResponse(IResponse response)
		{
			return DocumentModel.Deserialize(response.Parameters.AccessElement("DocumentModel"));
		}
	}
}
