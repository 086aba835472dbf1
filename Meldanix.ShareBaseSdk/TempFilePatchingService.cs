/*
 * Fills an existing temp file from a stream through repeated calls to the patch endpoint. Each
 * pass wraps the same source stream in a new PeekableVirtualInputStream sized by BufferSize, uses
 * Peek returning -1 to decide that no data is left, and sends that wrapper as a StreamContent
 * request body. The loop ends only when a freshly built wrapper reports -1. The temp file passed
 * in is returned unchanged, and the endpoint's results are not used.
 */
using System;
using System.IO;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Meldanix.ShareBaseSdk.Endpoints;
using Meldanix.ShareBaseSdk.Models;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;

namespace Meldanix.ShareBaseSdk
{
    internal class TempFilePatchingService : ITempFilePatchingService
    {
        internal readonly int BufferSize;
        public TempFilePatchingService(int bufferSize)
        {
            BufferSize = bufferSize;
        }

        public async Task<IShareBaseTempFile> PatchTempFileAsync(PatchTempFileEndpoint endpoint, ILogger logger, IShareBaseTempFile tempFile, Stream stream, CancellationToken cancellationToken = default)
        {
            using (logger.BeginScope(nameof(PatchTempFileAsync)))
            using (logger.AddScopeData("Document Name", tempFile.FileName))
            {
                logger.LogDebug("Posting request to stage file");
                var peekableStream = new PeekableVirtualInputStream(stream, BufferSize);
                while (peekableStream.Peek() != -1)
                {
                    var streamContent = new StreamContent(peekableStream, BufferSize);
                    using (logger.AddScopeData("Location", tempFile.Links.Location))
                    {
                        logger.LogDebug("Patching data temp file");
                        await endpoint.CallAsync(tempFile, streamContent, cancellationToken).ConfigureAwait(false);
                    }

                    peekableStream = new PeekableVirtualInputStream(stream, BufferSize);
                }
                return tempFile;
            }
        }
    }
}
