/*
 * Deletes a folder by id with a DELETE request and passes the purge flag as a query parameter.
 */
using Meldanix.ShareBaseSdk.Models;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace Meldanix.ShareBaseSdk.Endpoints
{
    internal class DeleteFolderEndpoint : ShareBaseDeleteEndpoint
    {
        public override string UriTemplate => "api/folders/{0}";

        public virtual async Task CallAsync(long folderId, bool purge, CancellationToken cancellationToken)
        {
            var uriParams = new object[] { folderId, purge };
            // bool.ToString gives "True" or "False", so the query reads purge=True. The purge
            // entry in uriParams is ignored because the template has only {0}.
            var queryParam = new Dictionary<string, string>() { { "purge", purge.ToString() } };

            await CallAsync(uriParams, queryParam, cancellationToken).ConfigureAwait(false);
        }
    }
}
