/*
 * Fetches one library by numeric id with a GET, deserializing the body as the concrete library
 * type and returning it through its interface.
 */
using Meldanix.ShareBaseSdk.Models;
using System;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace Meldanix.ShareBaseSdk.Endpoints
{
    internal class GetLibraryEndpoint : ShareBaseGetEndpoint<ShareBaseLibrary>
    {
        public override string UriTemplate => "api/libraries/{0}";

        public virtual async Task<IShareBaseLibrary> CallAsync(long id, CancellationToken cancellationToken)
        {
            var uriParams = new object[] { id };
            return await CallAsync(uriParams, null, cancellationToken).ConfigureAwait(false);
        }
    }
}
