/*
 * Sends stream content to an existing temporary file through the given patch endpoint and writes
 * to the supplied logger. It returns the temp file's state after the patch.
 */
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Meldanix.ShareBaseSdk.Endpoints;
using Meldanix.ShareBaseSdk.Models;
using Microsoft.Extensions.Logging;

namespace Meldanix.ShareBaseSdk
{
    internal interface ITempFilePatchingService
    {
        Task<IShareBaseTempFile> PatchTempFileAsync(PatchTempFileEndpoint endpoint,
            ILogger logger,
            IShareBaseTempFile tempFile, Stream stream,
            CancellationToken cancellationToken = default);
    }
}
