/*
 * Fetches a document's stream for Office-style viewing. The request sends the usual document
 * parameters plus the Office add-in settings and the virtual root. The reply becomes an
 * OLEFileStreamModel holding two query strings and the streamed file.
 */
using Meldanix.Applications.Web.Controls.GenericViewer.Models;
using Meldanix.Controls.Web.GenericViewer.Models.Interfaces;
using Meldanix.Public;
using Meldanix.Types;

namespace Meldanix.Controls.Web.GenericViewer.Models.Services
{
	public class OLEFileStreamModelService : IViewerServiceModel
	{
		public IRequest CreateRequest(DocumentRequest documentInfo)
		{
			IRequest request = Utilities._soa.CreateRequest("GenericViewer", "GenericViewer\\GetOLEFileStream");
			request.AddParameter("DocumentHandle", documentInfo.DocumentId);
			request.AddParameter("RevisionId", documentInfo.RevisionId);
			request.AddParameter("FileTypeId", documentInfo.FileTypeId);
			request.AddParameter("Context", documentInfo.ContextLocation);
			// Several names change on the way out: for example, OfficeAddinTemplateId is sent as
			// AddinTemplateId and OfficeAddinReadOnly as AddinReadOnly, while
			// OfficeAddinXRefWorkaround keeps its own name.
			request.AddParameter("AddinTemplateId", documentInfo.OfficeAddinTemplateId);
			request.AddParameter("AddinUseDefaultDocType", documentInfo.OfficeAddinUseDefaultDocType);
			request.AddParameter("AddinUseTrustedApi", documentInfo.OfficeAddinUseTrustedApi);
			request.AddParameter("AddinReadOnly", documentInfo.OfficeAddinReadOnly);
			request.AddParameter("OfficeAddinXRefWorkaround", documentInfo.OfficeAddinXRefWorkaround);
			request.AddParameter("VirtualRoot", documentInfo.VirtualRoot);
			return request;
		}

		public object ParseResponse(IResponse response)
		{
			// Both query strings are read with ToString. The response is cast to
			// Meldanix.Types.Response so that StreamedFile.FromResponse can read the StreamedFile
			// entry; any other IResponse type throws InvalidCastException.
			return new OLEFileStreamModel()
			{
				OfficeQueryString = response.Parameters.Values["OfficeQueryString"].ToString(),
				QueryString = response.Parameters.Values["QueryString"].ToString(),
				Stream = StreamedFile.FromResponse((Meldanix.Types.Response)response, "StreamedFile")
			};
		}
	}

	public class OLEFileStreamModel
	{
		public string QueryString { get; set; }
		
		public string OfficeQueryString { get; set; }
		
		public StreamedFile Stream { get; set; }
	}
}
