/*
 * Declares an asynchronous request/response call and a stream upload keyed by a Guid handle, with
 * optional byte progress and cancellation.
 */
using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Meldanix.Types;

namespace Meldanix.Scanning.OnBase
{
    public interface IServiceClient
    {
        Task<Response> ExecuteAsync(Request request);

        Task UploadAsync(Stream source, Guid handle, IProgress<long> bytesProgress = null,
            CancellationToken token = default);
    }
}
