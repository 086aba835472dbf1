/*
 * Contract for scan process server calls: locking and release, checks for pending document sets,
 * delete decision items as an Element, and publishing to a scan queue.
 */
using System;
using Meldanix.Types;

namespace Meldanix.Configuration.Repository.ServerMethods
{
    public interface IScanProcessServerMethods
    {
        /// <summary>
        /// Returns a bool plus out values giving a user name and a time.
        /// </summary>
        bool TryLockScanProcess(long scanProcessID, out string lockedByUser, out DateTime lockedTime);
        void ReleaseScanProcessLock(long scanProcessID);

        bool DoesScanProcessHaveUncommittedDocSets(long scanProcessID);

        bool DoesScanProcessHaveObnoNiaSets(long scanProcessID);

        Element GetDeleteDecisionItems(long scanProcessID);

        /// <summary>
        /// Publishes the scan process. This will remove pending clone/delete decisions.
        /// </summary>
        bool PublishScanProcess(long scanProcessID, long scanQueueID);
    }
}
