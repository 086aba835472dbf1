/*
 * Uploads a stream as a new document under an item using multipart form data. The file part is
 * built here, subclasses add their metadata part, and the prepared multipart content is passed
 * through unchanged as the request body.
 */
using System.IO;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading;
using System.Threading.Tasks;
using Meldanix.ShareBaseSdk.Models;

namespace Meldanix.ShareBaseSdk.Endpoints
{
	abstract class BaseUploadDocumentEndpoint : ShareBasePostEndpoint<MultipartFormDataContent, ShareBaseDocument>
	{
		internal abstract void AddMetadataToContent(string fileName, MultipartFormDataContent createDocumentContent);

		public virtual async Task<IShareBaseDocument> CallAsync(long itemId, string fileName, Stream stream, CancellationToken cancellationToken)
		{
			object[] additionalUriParameters = { itemId };
			// The await stays inside the using so the content lives until the request finishes;
			// disposing it also disposes the StreamContent and so the caller's stream.
			using (var createDocumentContent = new MultipartFormDataContent())
			{
				var fileContent = new StreamContent(stream);
				fileContent.Headers.ContentType = new MediaTypeHeaderValue("application/octet-stream");

				createDocumentContent.Add(fileContent, "file", fileName);

				AddMetadataToContent(fileName, createDocumentContent);

				return await CallAsync(createDocumentContent, additionalUriParameters, null, cancellationToken)
					.ConfigureAwait(false);
			}
		}

		internal override HttpContent BuildRequestPayload<T>(T preparedContent)
		{
			return preparedContent as HttpContent;
		}
	}
}
