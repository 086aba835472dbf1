/*
 * Looks up tag types in a library by name with a GET on a route that holds both the library id and
 * the name.
 */
using Meldanix.ShareBaseSdk.Models;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace Meldanix.ShareBaseSdk.Endpoints
{
    internal class GetTagTypesByNameEndpoint : ShareBaseGetEndpoint<IEnumerable<ShareBaseTagType>>
    {
        public override string UriTemplate => "api/libraries/{0}/tagtypes/{1}";

        public virtual async Task<IEnumerable<ShareBaseTagType>> CallAsync(long libraryId, string tagTypeName, CancellationToken cancellationToken)
        {
            // The name is placed into the path exactly as given, with no escaping applied before
            // formatting.
            var uriParams = new object[] { libraryId, tagTypeName };
            return await CallAsync(uriParams, null, cancellationToken).ConfigureAwait(false);
        }
    }
}
