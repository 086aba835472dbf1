/*
 * Builds a GetBlankPages request that identifies the document by handle, revision, file type and
 * context. The BlankPagesModel element of the reply is deserialized as the result.
 */
using Meldanix.Applications.Web.Controls.GenericViewer.Models;
using Meldanix.Controls.Web.GenericViewer.Models.Interfaces;
using Meldanix.Public;

namespace Meldanix.Controls.Web.GenericViewer.Models.Services
{
	public class BlankPagesModelService : IViewerServiceModel
	{
		/// <summary>
		/// Sends the same four document parameters as the other per-revision GenericViewer
		/// requests.
		/// </summary>
		public IRequest CreateRequest(DocumentRequest documentInfo)
		{
			IRequest request = Utilities._soa.CreateRequest("GenericViewer", "GenericViewer\\GetBlankPages");
			request.AddParameter("DocumentHandle", documentInfo.DocumentId);
			request.AddParameter("RevisionId", documentInfo.RevisionId);
			request.AddParameter("FileTypeId", documentInfo.FileTypeId);
			request.AddParameter("Context", documentInfo.ContextLocation);
			return request;
		}

		public object ParseResponse(IResponse response)
		{
			return BlankPagesModel.Deserialize(response.Parameters.AccessElement("BlankPagesModel"));
		}
	}
}
