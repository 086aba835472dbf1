/*
 * Lists the libraries with a GET on the libraries route. No URI or query parameters are supplied,
 * so the base URI builder fills in empty ones.
 */
using Meldanix.ShareBaseSdk.Models;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace Meldanix.ShareBaseSdk.Endpoints
{
    internal class GetAllLibrariesEndpoint : ShareBaseGetEndpoint<IEnumerable<IShareBaseLibrary>>
    {
        public override string UriTemplate => "api/libraries";

        public virtual async Task<IEnumerable<IShareBaseLibrary>> CallAsync(CancellationToken cancellationToken) => await CallAsync(null, null, cancellationToken).ConfigureAwait(false);
    }
}
