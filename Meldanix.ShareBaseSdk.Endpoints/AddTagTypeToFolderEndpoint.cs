/*
 * Sends a PUT carrying an array of tag type associations to a folder's tag type route, with the
 * folder id filling the single URI placeholder and no query string.
 */
using Meldanix.ShareBaseSdk.Models;
using System;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace Meldanix.ShareBaseSdk.Endpoints
{
    internal class AddTagTypeToFolderEndpoint : ShareBasePutEndpoint<TagTypeAssociation[]>
    {
        public override string UriTemplate => "api/folders/{0}/tagtypes";

        public virtual async Task CallAsync(long folderId, TagTypeAssociation[] tagTypes, CancellationToken cancellationToken)
        {
            var uriParams = new object[] { folderId };

            await CallAsync(tagTypes, uriParams, null, cancellationToken).ConfigureAwait(false);
        }
    }
}
