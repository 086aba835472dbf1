/*
 * Builds a GetWorkflowModel request from the document handle, revision, file type and context,
 * then deserializes the WorkflowModel element of the reply.
 */
using Meldanix.Controls.Web.GenericViewer.Models.Interfaces;
using Meldanix.Public;
using Meldanix.Applications.Web.Controls.GenericViewer.Models;

namespace Meldanix.Controls.Web.GenericViewer.Models.Services
{
	public class WorkflowModelService : IViewerServiceModel
	{
		/// <summary>
		/// Sends the same four document parameters as the other per-revision GenericViewer
		/// requests.
		/// </summary>
		public IRequest CreateRequest(DocumentRequest documentInfo)
		{
			IRequest request = Utilities._soa.CreateRequest("GenericViewer", "GenericViewer\\GetWorkflowModel");
			request.AddParameter("DocumentHandle", documentInfo.DocumentId);
			request.AddParameter("RevisionId", documentInfo.RevisionId);
			request.AddParameter("FileTypeId", documentInfo.FileTypeId);
			request.AddParameter("Context", documentInfo.ContextLocation);
			return request;
		}

		public object ParseResponse(IResponse response)
		{
			return WorkflowModel.Deserialize(response.Parameters.AccessElement("WorkflowModel"));
		}
	}
}
