/*
 * Gets a library's tag types. The overload wraps the library id as the single URI parameter for
 * the template and passes everything to the base class's CallAsync.
 */
using Meldanix.ShareBaseSdk.Models;
using System.Threading;
using System.Threading.Tasks;
using System.Collections.Generic;

namespace Meldanix.ShareBaseSdk.Endpoints
{
    internal class GetTagTypesEndpoint : ShareBaseGetEndpoint<IEnumerable<ShareBaseTagType>>
    {
        public override string UriTemplate => "api/libraries/{0}/tagtypes";

        public virtual async Task<IEnumerable<ShareBaseTagType>> CallAsync(long libraryId,
            CancellationToken cancellationToken)
        {
            // This is the only URI parameter, and it fills the template's {0} slot.
            object[] uriParams = { libraryId };
            return await CallAsync(uriParams, null, cancellationToken).ConfigureAwait(false);
        }
    }
}
