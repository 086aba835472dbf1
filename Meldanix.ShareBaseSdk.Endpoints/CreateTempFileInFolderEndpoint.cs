/*
 * Points temp-file creation at a folder, with idempotency supported.
 */
namespace Meldanix.ShareBaseSdk.Endpoints
{
	class CreateTempFileInFolderEndpoint : BaseCreateTempFileEndpoint
	{
		public override string UriTemplate => "api/folders/{0}/temp";
		public override bool IdempotencySupported => true;
	}
}
