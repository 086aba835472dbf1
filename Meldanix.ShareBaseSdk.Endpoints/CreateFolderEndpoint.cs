/*
 * Creates a folder in a library by POSTing a create-folder command to the library's folders route.
 * The reply is deserialized as the concrete folder type and returned through its interface.
 */
using Meldanix.ShareBaseSdk.Models;
using System;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace Meldanix.ShareBaseSdk.Endpoints
{
    internal class CreateFolderEndpoint : ShareBasePostEndpoint<ICreateFolderCommand, ShareBaseFolder>
    {
        public override string UriTemplate => "api/libraries/{0}/folders";

        public virtual async Task<IShareBaseFolder> CallAsync(long libraryId, ICreateFolderCommand createFolderCommand, CancellationToken cancellationToken)
        {
            var uriParams = new object[] { libraryId };

            return await CallAsync(createFolderCommand, uriParams, null, cancellationToken).ConfigureAwait(false);
        }
    }
}
