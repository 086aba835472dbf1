/*
 * Runs the processing log or the scanning log query for one batch ID.
 */
using Meldanix.Data.StaticQuery;

namespace Meldanix.Core.Data
{
    public interface IBatchLogHistoryDataAccess
    {
        ProcessingLogHistoryResults ExecuteProcessingLog(long batchID);

        ScanningLogHistoryResults ExecuteScanningLog(long batchID);
    }
}
