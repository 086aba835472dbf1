/*
 * Sends the document handle and the LogDocumentView flag to the LogDocumentView operation and
 * reads back whether the view was logged. DefaultViewerDataModel keeps that bool.
 */
using System;

using Meldanix.Controls.Web.GenericViewer.Models.Interfaces;
using Meldanix.Public;

namespace Meldanix.Controls.Web.GenericViewer.Models.Services
{
	public class LogViewDocumentService : IViewerServiceModel
	{
		public IRequest CreateRequest(DocumentRequest documentInfo)
		{
			IRequest request = Utilities._soa.CreateRequest("GenericViewer", "GenericViewer\\LogDocumentView");
			request.AddParameter("DocumentHandle", documentInfo.DocumentId);
			request.AddParameter("LogDocumentView", documentInfo.LogDocumentView);
			return request;
		}

		public object ParseResponse(IResponse response)
		{
			// Convert.ToBoolean returns false when the value is null.
			return Convert.ToBoolean(response.Parameters.Values["IsDocumentViewLogged"]);
		}
	}
}
