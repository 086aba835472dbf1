/*
 * Points temp-file creation at a document's revisions, with idempotency supported.
 */
namespace Meldanix.ShareBaseSdk.Endpoints
{
	class CreateTempFileForDocumentEndpoint : BaseCreateTempFileEndpoint
	{
		public override string UriTemplate => "api/documents/{0}/revisions/temp";
		public override bool IdempotencySupported => true;
	}
}
