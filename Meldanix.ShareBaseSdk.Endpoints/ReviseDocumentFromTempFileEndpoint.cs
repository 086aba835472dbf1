/*
 * Creates a document revision from a temp file, with idempotency keys that enable retries.
 */
using System.Net.Http;

namespace Meldanix.ShareBaseSdk.Endpoints
{
    internal class ReviseDocumentFromTempFileEndpoint : BaseDocumentFromTempFileEndpoint
    {
        public override string UriTemplate => "api/documents/{0}/revisions";

        public override bool IdempotencySupported => true;
    }
}
