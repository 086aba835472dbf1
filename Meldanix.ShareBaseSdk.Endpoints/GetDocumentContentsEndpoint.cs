/*
 * Downloads a document's raw content and returns it as a PeekableVirtualInputStream built from the
 * response stream and its declared length.
 */
using System.IO;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace Meldanix.ShareBaseSdk.Endpoints
{
	class GetDocumentContentsEndpoint : ShareBaseGetEndpoint<Stream>
	{
		public override string UriTemplate => "api/documents/{0}/content";
		public virtual async Task<Stream> CallAsync(long documentId, CancellationToken cancellationToken)
		{
			object[] additionalUriParameters = { documentId };
			return await CallAsync(additionalUriParameters, null, cancellationToken).ConfigureAwait(false);
		}

		internal override async Task<Stream> ExtractPayloadAsync(HttpResponseMessage response)
		{
			// A response with no content yields an empty stream rather than a null dereference.
			var contentStream = await (response.Content ?? new StringContent("")).ReadAsStreamAsync().ConfigureAwait(false);
			// Missing content or a missing Content-Length gives size 0.
			var size = response.Content?.Headers.ContentLength ?? 0;
			return new PeekableVirtualInputStream(contentStream, size);
		}
	}
}
