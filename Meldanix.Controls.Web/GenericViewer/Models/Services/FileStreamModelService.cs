/*
 * Fetches a document's content as a stream. The request identifies the document by handle,
 * revision, file type and context. ParseResponse combines the reply's ContentType value with the
 * streamed file into a FileStreamModel.
 */
using Meldanix.Applications.Web.Controls.GenericViewer.Models;
using Meldanix.Controls.Web.GenericViewer.Models.Interfaces;
using Meldanix.Public;
using Meldanix.Types;

namespace Meldanix.Controls.Web.GenericViewer.Models.Services
{
	public class FileStreamModelService : IViewerServiceModel
	{
		public IRequest CreateRequest(DocumentRequest documentInfo)
		{
			IRequest request = Utilities._soa.CreateRequest("GenericViewer", "GenericViewer\\GetFileStream");
			request.AddParameter("DocumentHandle", documentInfo.DocumentId);
			request.AddParameter("RevisionId", documentInfo.RevisionId);
			request.AddParameter("FileTypeId", documentInfo.FileTypeId);
			request.AddParameter("Context", documentInfo.ContextLocation);
			return request;
		}

		public object ParseResponse(IResponse response)
		{
			// The cast to Meldanix.Types.Response is required by StreamedFile.FromResponse; any
			// other IResponse implementation throws InvalidCastException.
			return new FileStreamModel()
			{
				ContentType = response.Parameters.Values["ContentType"].ToString(),
				FileStream = StreamedFile.FromResponse((Meldanix.Types.Response)response, "StreamedFile")
			};
		}
	}

	/// <summary>
	/// Result of ParseResponse: the content type string together with the streamed file read from
	/// the StreamedFile entry.
	/// </summary>
	public class FileStreamModel
	{
		public string ContentType { get; set; }

		public StreamedFile FileStream { get; set; }
	}
}
