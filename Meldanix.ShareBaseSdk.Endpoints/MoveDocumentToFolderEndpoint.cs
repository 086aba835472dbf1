/*
 * Moves a document into another folder by sending the document as a JSON PATCH body to the target
 * folder's documents route. It returns the document the server sends back, building directly on
 * the input-output base and setting its own method.
 */
using Meldanix.ShareBaseSdk.Models;
using System;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace Meldanix.ShareBaseSdk.Endpoints
{
    internal class MoveDocumentToFolderEndpoint : ShareBaseInputOutputEndpoint<IShareBaseDocument, IShareBaseDocument>
    {
        public override HttpMethod Method => new HttpMethod("PATCH");

        public override string UriTemplate => "api/folders/{0}/documents";

        public virtual async Task<IShareBaseDocument> CallAsync(IShareBaseDocument document, long folderId, CancellationToken cancellationToken)
        {
            var uriParams = new object[] { folderId };

            return await CallAsync(document, uriParams, null, cancellationToken).ConfigureAwait(false);
        }
    }
}
