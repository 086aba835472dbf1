/*
 * Creates a temporary file for an item by posting an empty request model; subclasses supply only
 * the route.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using System.Web;
using Meldanix.ShareBaseSdk.Models;

namespace Meldanix.ShareBaseSdk.Endpoints
{
	abstract class BaseCreateTempFileEndpoint : ShareBasePostEndpoint<object, IShareBaseTempFile>
	{
		public virtual async Task<IShareBaseTempFile> CallAsync(long itemId, string fileName, CancellationToken cancellationToken)
		{
			// UrlEncode turns "my file.txt" into "my+file.txt", and that encoded name goes both
			// into the positional values after itemId and into the filename query parameter.
			object[] additionalUriParameters = {itemId, HttpUtility.UrlEncode(fileName)};
			Dictionary<string, string> queryParameters = new Dictionary<string, string>()
			{
				{ "filename", HttpUtility.UrlEncode(fileName)}
			};
			var requestModel = new object();
			return await CallAsync(requestModel, additionalUriParameters, queryParameters, cancellationToken).ConfigureAwait(false);

		}
	}
}
