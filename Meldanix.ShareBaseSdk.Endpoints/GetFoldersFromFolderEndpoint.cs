/*
 * Lists the folders under a folder with a GET on that folder's folders route, deserializing them
 * as concrete folders and returning them as an interface sequence.
 */
using Meldanix.ShareBaseSdk.Models;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace Meldanix.ShareBaseSdk.Endpoints
{
    internal class GetFoldersFromFolderEndpoint : ShareBaseGetEndpoint<IEnumerable<ShareBaseFolder>>
    {
        public override string UriTemplate => "api/folders/{0}/folders";

        public virtual async Task<IEnumerable<IShareBaseFolder>> CallAsync(long folderId, CancellationToken cancellationToken)
        {
            var uriParams = new object[] { folderId };

            return await CallAsync(uriParams, null, cancellationToken).ConfigureAwait(false);
        }
    }
}
