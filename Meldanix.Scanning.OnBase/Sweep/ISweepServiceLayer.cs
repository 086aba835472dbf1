/*
 * Declares the service calls a sweep relies on: opening scan sessions, mapping extensions to file
 * type IDs, querying a queue's batch capacity, refreshing batches, and running input-list and
 * post-sweep scripts.
 */
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using Meldanix.ServiceModel.Messages;
using Meldanix.Scanning.Messages;

namespace Meldanix.Scanning.OnBase.Sweep
{
    public interface ISweepServiceLayer
    {
        Task<IScanSession> StartNewScanSessionAsync(ScanStart scanStart);
        
        /// <summary>
        /// SweepScanSession treats a returned 0 as unsupported and 2 as an image type.
        /// </summary>
        long GetFileTypeID(string fileExtension);

        Task<long> GetFileTypeIDAsync(string fileExtension);
        
        Task<long> GetNumBatchesCanBeCreatedAsync(long queueID);
        
        Task RefreshBatchesAsync(IEnumerable<long> batchIDs);
        
        IEnumerable<FileInfo> ExecuteProcessInputFileListScripts(
            ScanStart scanStart, ScanState scanState, IEnumerable<FileInfo> files);

        void ExecutePostSweepScripts(long scanQueueID, ScanCompletedMessage completion,
            ISyncMessageTarget<Message> messageTarget);
    }
}
