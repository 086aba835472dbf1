using Meldanix.Data;

namespace Meldanix.Core.Batch
{
    /// <summary>
    /// Sub class for a collection of ScanImageProcessXScanQueues
    /// </summary>
    public class ScanImageProcessXScanQueueList : Meldanix.Data.Legacy.DataObjectList<ScanImageProcessXScanQueue>
    {
        /// <summary>
        /// gets a list of image processes for a given scan queue
        /// </summary>
        /// <param name="sq"></param>
        /// <returns></returns>
        public ScanImageProcessList GetScanImageProcessesForScanQueue(ScanQueue sq)
        {
            // Resolves the mappings for one queue against the cached image process list.
            ScanImageProcessList ret = new ScanImageProcessList();

            ScanImageProcessList sipl = ScanImageProcess.GetScanImageProcesses(sq.DataSourceName);

            foreach (ScanImageProcessXScanQueue sipxsq in this)
            {
                if (sipxsq.ScanQueueID == sq.ID)
                {
                    // Adds whatever Find returns, so a mapping to a missing process adds that
                    // result as is.
                    ret.Add(sipl.Find(sipxsq.ID));
                }
            }
            return ret;
        }
    }
}
