/*
 * Deletes a document by id through the base delete call, passing the purge choice as a query
 * parameter.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Meldanix.ShareBaseSdk.Endpoints
{
	class DeleteDocumentEndpoint : ShareBaseDeleteEndpoint
	{
		public override string UriTemplate => "api/documents/{0}";

		public virtual async Task CallAsync(long documentId, bool purge, CancellationToken cancellationToken)
		{
			object[] additionalUriParameters = { documentId, purge };
			// bool.ToString gives "True" or "False", so the query value is capitalized.
			Dictionary<string, string> queryParameters = new Dictionary<string, string>
			{
				{ "purge", purge.ToString() }
			};
			await CallAsync( additionalUriParameters, queryParameters, cancellationToken ).ConfigureAwait( false );
		}
	}
}
