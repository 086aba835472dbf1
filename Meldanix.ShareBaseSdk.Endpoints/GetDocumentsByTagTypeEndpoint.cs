/*
 * Searches a library for documents by tag values. The tag type values array is POSTed as JSON to
 * the library's system tag search route, and the reply is deserialized into a tag search response.
 */
using Meldanix.ShareBaseSdk.Models;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace Meldanix.ShareBaseSdk.Endpoints
{
    internal class GetDocumentsByTagTypeEndpoint : ShareBasePostEndpoint<ShareBaseTagTypeValue[], ITagSearchResponse>
    {
        public override string UriTemplate => "api/libraries/{0}/search/systemtags-v2";

        public virtual async Task<ITagSearchResponse> CallAsync(long libraryId, ShareBaseTagTypeValue[] tags, CancellationToken cancellationToken)
        {
            var uriParams = new object[] { libraryId };
            // An empty dictionary adds nothing to the URI, the same as passing null.
            var queryParams = new Dictionary<string, string>();

            return await CallAsync(tags, uriParams, queryParams, cancellationToken).ConfigureAwait(false);
        }
    }
}
