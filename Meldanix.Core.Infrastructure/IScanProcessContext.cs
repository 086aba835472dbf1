/*
 * Declares the data-access operations for scan process records of type scanprocessxsq and
 * scanprocess, keyed mostly by scan queue and scan process numbers. Reads return single records or
 * sequences. The one insert reports its outcome as a bool, while updates, deletes and counts
 * return a long.
 */
using Meldanix.Data;
using FenteLor;
using System.Collections.Generic;

namespace Meldanix.Core.Infrastructure
{
    public interface IScanProcessContext
    {
        long UpdateScanProcessActiveStatusByScanQueueNum(long scanQueueID);

        /// <summary>
        /// Takes a queue ID and then a second queue-process number, both long, so callers must keep
        /// this order because a swap still compiles.
        /// </summary>
        long UpdateActivateScanProcessActive(long scanQueueID, long scanProcessXScanQueueNum);

        long DeleteScanQueueProcess(string processName);

        long SelectCountOfCustomScanProcessByName(string processName);

        scanprocessxsq SelectCustomScanProcessByID(long scanProcessXScanQueueID);

        long GetBatchesBySpxsqnum(long scanProcessXScanQueueID);

        long DeleteCustomScanProcess(long scanProcessXScanQueueID);

        bool InsertCustomScanProcess(scanprocessxsq process);

        long UpdateCustomScanProcessByIDScanIdAndProcessName(scanprocessxsq process, long scanProcessXsqnum, string processName);

        long UpdateScanProcessByScanIdAndScanProcessID(scanprocessxsq process, long scanQueueNum, long scanProcessXsqnum);

        long UpdateScanProcessByScanId(scanprocessxsq process, long scanProcessXsqnum);

        /// <summary>
        /// Overloaded with the method below, where the type of the second argument picks the match:
        /// a long matches the process by number and a string matches it by name.
        /// </summary>
        long GetCustomScanProcessCount(long scanQuenum, long scanProcessQuenum);

        long GetCustomScanProcessCount(long scanQuenum, string processName);

        /// <summary>
        /// Forms the same overload pair as the counts: a long second argument matches by number, a
        /// string by name.
        /// </summary>
        scanprocessxsq GetCustomScanProcess(long scanQuenum, long scanProcessQuenum);

        scanprocessxsq GetCustomScanProcess(long scanQuenum, string processName);

        IEnumerable<scanprocessxsq> GetScanQueueProcessByScanQueueNum(long scanQuenum);

        IEnumerable<scanprocess> GetScanProcess();

        IEnumerable<scanprocess> GetScanProcessFromStatusIDList(InClauseList statusIDList);

        scanprocessxsq GetActiveScanProcessByQueue(long scanQueueID);

        scanprocessxsq GetScanQueueIDFromScanProcessID(long scanProcessID);

        scanprocessxsq GetActiveScanProcessByID(long scanProcessID);

        scanprocessxsq GetScanProcessByID(long scanProcessID);

        IEnumerable<scanprocessxsq> GetScanProessIDsAndQueueIDs();

        IEnumerable<scanprocessxsq> GetScanQueueNumFromScanProcess();

        IEnumerable<scanprocessxsq> GetAllScanQueueProcesses();
    }
}
