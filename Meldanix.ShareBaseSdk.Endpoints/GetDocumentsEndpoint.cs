/*
 * Lists the documents in a folder with a GET, optionally narrowed by date bounds sent as query
 * parameters.
 */
using Meldanix.ShareBaseSdk.Models;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace Meldanix.ShareBaseSdk.Endpoints
{
    internal class GetDocumentsEndpoint : ShareBaseGetEndpoint<IEnumerable<ShareBaseDocument>>
    {
        public override string UriTemplate => "api/folders/{0}/documents";

        public virtual async Task<IEnumerable<IShareBaseDocument>> CallAsync(long folderId, DateTime? fromDate, DateTime? toDate, CancellationToken cancellationToken)
        {
            var uriParams = new object[] { folderId };
            var queryParams = new Dictionary<string, string>();
            
            // Each bound is added only when given. "O" is the round-trip ISO 8601 format, and
            // escaping turns characters such as ":" and "+" into percent codes, because BuildUri
            // inserts query values verbatim.
            if (fromDate.HasValue)
            {
                queryParams.Add("f", Uri.EscapeDataString(string.Format("{0:O}", fromDate.Value)));
            }

            if (toDate.HasValue)
            {
                queryParams.Add("t", Uri.EscapeDataString(string.Format("{0:O}", toDate.Value)));
            }

            return await CallAsync(uriParams, queryParams, cancellationToken).ConfigureAwait(false);
        }
    }
}
