/*
 * Turns a temporary file into a document under an item; the temp file travels as JSON in a request
 * header, not in the body.
 */
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Meldanix.ShareBaseSdk.Models;
using Newtonsoft.Json;

namespace Meldanix.ShareBaseSdk.Endpoints
{
	abstract class BaseDocumentFromTempFileEndpoint : ShareBasePostEndpoint<IShareBaseTempFile, ShareBaseDocument>
	{
		public virtual async Task<IShareBaseDocument> CallAsync(long itemId, IShareBaseTempFile tempFile, CancellationToken cancellationToken)
		{ 
			object[] additionalUriParameters = { itemId };
			return await CallAsync(tempFile, additionalUriParameters, null, cancellationToken).ConfigureAwait(false);
		}

		/// <summary>
		/// The type parameter is named IShareBaseTempFile, so here that name is the generic
		/// parameter, not the interface.
		/// </summary>
		internal override HttpContent BuildRequestPayload<IShareBaseTempFile>(IShareBaseTempFile tempFile)
		{
			var content = new StringContent("");
			content.Headers.Add("x-sharebase-fileref", JsonConvert.SerializeObject(tempFile));
			return content;
		}
	}
}
