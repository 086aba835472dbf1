/*
 * Points temp-file-to-document creation at a folder's documents route, with idempotency supported.
 */
namespace Meldanix.ShareBaseSdk.Endpoints
{
	class CreateDocumentFromTempFileEndpoint : BaseDocumentFromTempFileEndpoint
	{
		public override string UriTemplate => "api/folders/{0}/documents";
		public override bool IdempotencySupported => true;
	}
}
