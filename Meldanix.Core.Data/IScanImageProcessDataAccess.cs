/*
 * Declares reads of scan image processes: all of them, their links to scan queues, and those for
 * one given queue. The factory builds an accessor from a session or from a data source name.
 */
namespace Meldanix.Core.Data
{
    public interface IScanImageProcessDataAccess
    {
        Meldanix.Core.Batch.ScanImageProcessList GetScanImageProcesses();
        Meldanix.Core.Batch.ScanImageProcessXScanQueueList GetScanImageProcessesXScanQueues();
        Meldanix.Core.Batch.ScanImageProcessList GetScanImageProcessesForScanQueue(Meldanix.Core.Batch.ScanQueue sq);
    }

    public interface IScanImageProcessDataAccessFactory
    {
        IScanImageProcessDataAccess Create(Session session);
        IScanImageProcessDataAccess Create(string datasourceName);
    }
}
