/*
 * Sends only the document handle to RemoveDocumentCache. The reply's content is not read, and
 * ParseResponse returns a fresh placeholder object.
 */
using Meldanix.Controls.Web.GenericViewer.Models.Interfaces;
using Meldanix.Public;

namespace Meldanix.Controls.Web.GenericViewer.Models.Services
{
	public class RemoveDocumentCacheModelService : IViewerServiceModel
	{
		public IRequest CreateRequest(DocumentRequest documentInfo)
		{
			IRequest request = Utilities._soa.CreateRequest("GenericViewer", "GenericViewer\\RemoveDocumentCache");
			request.AddParameter("DocumentHandle", documentInfo.DocumentId);
			return request;
		}

		public object ParseResponse(IResponse response)
		{
			return new object();
		}
	}
}
