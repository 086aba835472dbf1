/*
 * Lists the folders of a library with a GET. The parameter named folderId is the value placed in
 * the library id slot of the route.
 */
using Meldanix.ShareBaseSdk.Models;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace Meldanix.ShareBaseSdk.Endpoints
{
    internal class GetFoldersFromLibraryEndpoint : ShareBaseGetEndpoint<IEnumerable<IShareBaseFolder>>
    {
        public override string UriTemplate => "api/libraries/{0}/folders";

        public virtual async Task<IEnumerable<IShareBaseFolder>> CallAsync(long folderId, CancellationToken cancellationToken)
        {
            var uriParams = new object[] { folderId };

            return await CallAsync(uriParams, null, cancellationToken).ConfigureAwait(false);
        }
    }
}
