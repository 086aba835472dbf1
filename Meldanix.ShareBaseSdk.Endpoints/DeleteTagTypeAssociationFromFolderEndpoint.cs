/*
 * Removes a folder's monitored tag association by sending a DELETE to the folder's monitoredtags
 * route, with only the folder id and no query string or body.
 */
using Meldanix.ShareBaseSdk.Models;
using System;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace Meldanix.ShareBaseSdk.Endpoints
{
    internal class DeleteTagTypeAssociationFromFolderEndpoint : ShareBaseDeleteEndpoint
    {
        public override string UriTemplate => "api/folders/{0}/monitoredtags";

        public virtual async Task CallAsync(long folderId, CancellationToken cancellationToken)
        {
            var uriParams = new object[] { folderId };

            await CallAsync(uriParams, null, cancellationToken).ConfigureAwait(false);
        }
    }
}
