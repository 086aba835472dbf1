using System;
using System.Threading;
using System.Threading.Tasks.Dataflow;

namespace Meldanix.Scanning
{
    public static class PageTargetExtensions
    {
        /// <summary>
        /// Asynchronously scans pages and transfers the accepted pages to the specified target block.
        /// </summary>
        /// <param name="scanner">The scanner to scan with.</param>
        /// <param name="settings">The scanning settings to use.</param>
        /// <param name="pageTarget">The target block to accept the pages.</param>
        /// <param name="token">A cancellation token for the operation.</param>
        public static async System.Threading.Tasks.Task ScanAsync(
            this IScanner scanner, ScanSettings settings,
            ITargetBlock<ScannedFile> pageTarget, CancellationToken token)
        {
            if (scanner == null) throw new ArgumentNullException(nameof(scanner));
            if (pageTarget == null) throw new ArgumentNullException(nameof(pageTarget));

            try
            {
                // Each page is awaited into the target block, so a full bounded block slows the
                // scanner instead of dropping pages.
                await scanner.ScanAsync(settings, new PageTarget(async page =>
                {
                    var accepted = await pageTarget.SendAsync(page, token).ConfigureAwait(false);
                    // A block that declines a page ends the scan, and the catch below faults the
                    // block with this exception.
                    if (!accepted)
                        throw new OperationCanceledException("The target block stopped accepting pages.");
                }), token).ConfigureAwait(false);

                // Completion is signalled only after every page was offered, so consumers see all
                // pages before the block completes.
                pageTarget.Complete();
            }
            catch (Exception e)
            {
                // The block is faulted on any failure, cancellation included, so downstream blocks
                // do not wait forever; the exception still reaches the caller.
                pageTarget.Fault(e);
                throw;
            }
        }
    }
}
