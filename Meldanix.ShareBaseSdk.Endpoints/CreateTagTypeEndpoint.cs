/*
 * Creates a tag type in a library by POSTing the input as JSON to the library's tag type route,
 * with the library id as the only URI parameter.
 */
using Meldanix.ShareBaseSdk.Models;
using System;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace Meldanix.ShareBaseSdk.Endpoints
{
    internal class CreateTagTypeEndpoint : ShareBasePostEndpoint<ShareBaseTagTypeInput, ShareBaseTagType>
    {
        public override string UriTemplate => "api/libraries/{0}/tagtypes";

        public virtual async Task<ShareBaseTagType> CallAsync(long libraryId, ShareBaseTagTypeInput tagType, CancellationToken cancellationToken)
        {
            var uriParams = new object[] { libraryId };

            return await CallAsync(tagType, uriParams, null, cancellationToken).ConfigureAwait(false);
        }
    }
}
