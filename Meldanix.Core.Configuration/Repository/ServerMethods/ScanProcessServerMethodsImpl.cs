/*
 * Runs scan-process configuration operations for one caller's session by passing that session and
 * the given IDs straight to the static ScanQueueProcess and ScanProcessManager helpers. It covers
 * locking and unlocking a process, checking for uncommitted or ObnoNia document sets, publishing
 * to a queue, and reading delete-decision items.
 */
using System;
using Meldanix.Common.Core;
using Meldanix.Configuration.Repository;
using Meldanix.Configuration.Repository.ServerMethods;
using Meldanix.Core.Batch;
using Meldanix.Core.Batch.Routing;
using Meldanix.Core.Configuration.Repository;
using Meldanix.Core.Configuration.Repository.ServerMethods;
using Meldanix.Core.Notifications;
using Meldanix.Types;

namespace Meldanix.Core.Configuration.Repository.ServerMethods
{
    internal class ScanProcessServerMethodsImpl : IScanProcessServerMethods
    {
        #region Methods and State
        /// <summary>
        /// The constructor's session, passed to every ScanQueueProcess and ScanProcessManager call
        /// in this class.
        /// </summary>
        private Session _session;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="session">session of caller</param>
        /// <param name="serverMethods">legacy server methods</param>
        public ScanProcessServerMethodsImpl(Session session, IServerMethods serverMethods)
        {
            this._session = session;
        }

        public bool TryLockScanProcess(long scanProcessID, out string lockedByUser, out DateTime lockedTime)
        {
            ScanQueueProcess.LockStatus status;
            // status is read only when TryLock fails, so its lock holder and lock time are not
            // touched after a successful lock.
            bool success = ScanQueueProcess.TryLock(_session, scanProcessID, out status);
            // On success lockedByUser is empty and lockedTime is DateTime.MinValue. On failure
            // both come from the current lock holder.
            lockedByUser = success ? string.Empty : status.UserWithLock.DisplayName;
            lockedTime = success ? DateTime.MinValue : status.LockTime;

            return success;
        }

        public void ReleaseScanProcessLock(long scanProcessID)
        {
            ScanQueueProcess.Unlock(_session, scanProcessID);
        }

        public bool DoesScanProcessHaveUncommittedDocSets(long scanProcessID)
        {
            return ScanQueueProcess.DoesProcessHaveUncommittedDocSets(_session, scanProcessID);
        }

        public bool PublishScanProcess(long scanProcessID, long scanQueueID)
        {
            // Publishing activates the process for the given queue, and the result of
            // ActivateScanProcess is returned as is.
            return ScanProcessManager.ActivateScanProcess(_session, scanProcessID, scanQueueID);
        }

        public bool DoesScanProcessHaveObnoNiaSets(long scanProcessID)
        {
            return ScanQueueProcess.DoesProcessHaveObnoNiaSets(_session, scanProcessID);
        }

        public Element GetDeleteDecisionItems(long scanProcessID)
        {
            // The Element from ScanQueueProcess is returned as is, with no reshaping.
            return ScanQueueProcess.GetDeleteDecisionItems(_session, scanProcessID);
        }
        #endregion
    }
}
