using Meldanix.ShareBaseSdk.Models;
using System;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace Meldanix.ShareBaseSdk.Endpoints
{
    /// <summary>
    /// Looks a library up by name through a query string built into the template.
    /// </summary>
    internal class GetLibraryByNameEndpoint : ShareBaseGetEndpoint<ShareBaseLibrary>
    {
        public override string UriTemplate => "api/libraries?name={0}";

        public virtual async Task<IShareBaseLibrary> CallAsync(string libraryName, CancellationToken cancellationToken)
        {
            // The name is escaped before insertion, so reserved characters in it do not change the URI.
            var uriParams = new object[] { Uri.EscapeDataString(libraryName) };
            return await CallAsync(uriParams, null, cancellationToken).ConfigureAwait(false);
        }
    }
}
