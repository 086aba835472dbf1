/*
 * Fetches one document's metadata by id; the id is the only positional URI value, no query
 * parameters are sent, and the result comes back as IShareBaseDocument.
 */
using System.Threading;
using System.Threading.Tasks;
using Meldanix.ShareBaseSdk.Models;

namespace Meldanix.ShareBaseSdk.Endpoints
{
	class GetDocumentEndpoint : ShareBaseGetEndpoint<IShareBaseDocument>
	{
		public override string UriTemplate => "api/documents/{0}";
		public virtual async Task<IShareBaseDocument> CallAsync(long documentId, CancellationToken cancellationToken)
		{
			object[] additionalUriParameters = { documentId };
			return await CallAsync(additionalUriParameters, null, cancellationToken).ConfigureAwait(false);
		}
	}
}
