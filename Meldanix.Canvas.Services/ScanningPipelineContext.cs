/*
 * Holds the pipeline, storage, filters, impersonation identity and cancellation source that a
 * scanning operation uses, and releases them together in Dispose. Dispose cancels first, then
 * disposes the cancellation source, storage, temporary files and each filter that implements
 * IDisposable.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Meldanix.Common;
using Meldanix.Core.Scanning;
using Meldanix.Impersonation;
using Meldanix.Scanning.OnBase;
using Meldanix.Scanning.Pipeline;
using Meldanix.ServiceModel.Messages;

namespace Meldanix.Canvas.Services
{
    /// <summary>
    /// Container for objects and configuration options used during a scanning
    /// operation.  The context itself does not perform a scanning pipeline
    /// operation, rather it is a container of the objects used by the operations.
    /// </summary>
    public sealed class ScanningPipelineContext : IDisposable
    {
        public TempFileStorage TempFileStorage { get; } = new TempFileStorage();

        public ScanningPipelineContext(
            Pipeline<IPageInfo, Message> pipeline,
            ScanAndSweepStorage storage,
            IEnumerable<IFilter<IPageInfo>> filters,
            WindowsIdentityImpersonationHelper identity,
            CancellationTokenSource cancellation)
        {
            Pipeline = pipeline;
            Storage = storage;
            // Copies the filters into a private list, so later changes to the caller's sequence do
            // not change what Dispose releases.
            Filters = new List<IFilter<IPageInfo>>(filters);
            Identity = identity;
            Cancellation = cancellation;
        }

        public Pipeline<IPageInfo, Message> Pipeline { get; }
        public CancellationTokenSource Cancellation { get; }
        public ScanAndSweepStorage Storage { get; }
        public ScanState ScanState { get; set; }
        public WindowsIdentityImpersonationHelper Identity { get; }
        private List<IFilter<IPageInfo>> Filters { get; }

        public void Dispose()
        {
            // Cancellation runs before storage is disposed, so running work is signalled first;
            // any exception from Cancel is swallowed so the rest of the cleanup still runs.
            try
            {
                Cancellation.Cancel();
            }
            catch { }
            Cancellation.Dispose();
            Storage.Dispose();
            TempFileStorage?.Dispose();
            // Filters that do not implement IDisposable are skipped.
            foreach (var filter in Filters)
            {
                (filter as IDisposable)?.Dispose();
            }
            // Clearing the list means a repeated Dispose finds no filters left to release.
            Filters.Clear();
        }
    }
}
