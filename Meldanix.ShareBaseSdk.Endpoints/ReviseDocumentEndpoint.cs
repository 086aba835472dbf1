/*
 * Uploads a new revision of a document through the shared upload flow, with retry-enabling
 * idempotency keys and no metadata added to the form.
 */
using System.Net.Http;

namespace Meldanix.ShareBaseSdk.Endpoints
{
    internal class ReviseDocumentEndpoint : BaseUploadDocumentEndpoint
    {
        public override string UriTemplate => "api/documents/{0}/revisions";

        public override bool IdempotencySupported => true;

        internal override void AddMetadataToContent(string fileName, MultipartFormDataContent createDocumentContent) { }
    }
}
