using System.Threading;
using System.Threading.Tasks;
using Meldanix.ServiceModel.Messages;
using Meldanix.Scanning.Messages;

namespace Meldanix.Scanning.OnBase
{
    /// <summary>
    /// One scan session covers the pages of one batch: scan, then complete.
    /// </summary>
    public interface IScanSession
    {
        /// <summary>
        /// Executes callbacks for scanner to deliver pages to this session
        /// </summary>
        Task ScanAsync(IScanner scanner, ScanSettings scanSettings, ScanState scanState, 
            IAsyncMessageTarget<Message> messageTarget, CancellationToken token = default);

        /// <summary>
        /// Indicates to service that scan operation was completed
        /// </summary>
        /// <returns>OnBase document stub identifying save results</returns>
        Task<ScanCompletedMessage> CompleteAsync(IAsyncMessageTarget<Message> messageTarget);
    }
}
