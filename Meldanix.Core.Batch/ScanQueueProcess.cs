using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Routing;
using Meldanix.Common.Core.Scanning;
using Meldanix.Core.Batch.Routing;
using Meldanix.Core.Data;
using Meldanix.Core.Scanning.Data;
using Meldanix.Data.Legacy;
using Meldanix.Logging;
using Meldanix.Types;
using FenteLor;

namespace Meldanix.Core.Batch
{

    /// <summary>
    /// This is a typed list of processes for data-layer collections and adds no members.
    /// </summary>
    public class ScanQueueProcessList : DataObjectList<ScanQueueProcess> { }

    /// <summary>
    /// Contains a list of StatusSteps that map to a scan queue
    /// </summary>
    public class ScanQueueProcess : Meldanix.Data.Legacy.CoreDataObjectContainerDataSourceBased<scanprocessxsq>
    {
        /// <summary>
        /// Implementation of <see cref="ILockable"/> to lock <see cref="ScanQueueProcess"/>'s.
        /// </summary>
        public class ScanQueueProcessLock : ILockable
        {
            /// <summary>
            /// The id becomes the lock key. Together with LockType.ScanProcess it identifies which
            /// process row the lock covers.
            /// </summary>
            public ScanQueueProcessLock(long id)
            {
                LockKeyID = id;
            }

#region ILockable Implementation

            /// <inheritdoc />
            public long LockKeyID { get; set; }

            /// <inheritdoc />
            public LockType LockType
            {
                // This is a fixed lock type, so process locks never collide with locks of other
                // types that share the same numeric key.
                get { return LockType.ScanProcess; }
            }

            /// <inheritdoc />
            public DateTime LockTime
            {
                get
                {
                    // Every read returns the current clock time, not the time the lock was taken.
                    // The real lock time is taken from the LockableItem.
                    return DateTime.Now;
                }
            }

#endregion
        }

        /// <summary>
        /// This reports who holds a process lock and since when, and is filled in by TryLock
        /// whether or not the lock was gained.
        /// </summary>
        public class LockStatus
        {
            public UserInfo UserWithLock { get; set; }

            public DateTime LockTime { get; set; }
        }
        // ID and related properties
        public long ID {
            // ID and the properties below pass straight through to the underlying data record,
            // with no copy kept here.
            get { return dataObject.scanprocessxsqnum; }
            set { dataObject.scanprocessxsqnum = value; }
        }

        public long ScanQueueID {
            get { return dataObject.scanqueuenum; }
            set { dataObject.scanqueuenum = value; }
        }

        public long RevisionID {
            get { return dataObject.revisionnum; }
            set { dataObject.revisionnum = value; }
        }
        
        public string ProcessName {
            get { return dataObject.processname; }
            set { dataObject.processname = value; }
        }
        
        /// <summary>
        /// This is the raw serialized form of ProcessDetails. The two only agree after
        /// SetProcessDetails or UpdateProcessXML has been run.
        /// </summary>
        public string ScanQueueProcessXML {
            get { return dataObject.processdetails; }
            set { dataObject.processdetails = value; }
        }

        /// <summary>
        /// This stays null until SetProcessDetails succeeds. An empty string or XML that fails to
        /// parse leaves it null.
        /// </summary>
        private ScanQueueProcessDetails _processDetails = null;
        public ScanQueueProcessDetails ProcessDetails
        {
            get { return _processDetails; }
            set { _processDetails = value; }
        }

        public bool Active
        {
            // Only the stored value 1 counts as active; any other number reads as false.
            get { return dataObject.active == 1 ? true : false; }
            set { dataObject.active = value ? 1 : 0; }
        }

        /// <summary>
        /// This will check to see if the record is locked by the user who owns the <paramref name="session"/>.
        /// </summary>
        public static bool IsLockedByUser(Session session, long scanProcessID)
        {
            //Check if we have it locked
            LockManager lockManager = new LockManager(session);
            LockableItem lockableItem;
            // Both conditions are needed: IsLocked alone is also true when another user holds the
            // lock.
            return lockManager.IsLocked(new LockableItem(session, new ScanQueueProcessLock(scanProcessID)), out lockableItem) &&
                   lockableItem.LockStatus == Meldanix.Common.Core.LockStatus.LockedByThisUser;
        }
        
        /// <summary>
        /// Creates and returns a ScanQueueProcess object based upon the
        /// ID passed in.
        /// </summary>
        /// <param name="scanProcessID">The ID to use in loading the process</param>
        public static ScanQueueProcess FromID(Session session, long scanProcessID)
        {
            ScanQueueProcess process = ScanProcessDataAccessRegistry.Instance.GetService().Create(session).GetScanProcessByID(scanProcessID);
            if (process != null)
            {
                // Details are parsed only when a process was found, so a missing ID returns null
                // without parsing.
                process.SetProcessDetails();
            }
            return process;
        }

        public void SetProcessDetails()
        {
            if (!string.IsNullOrEmpty(ScanQueueProcessXML))
            {
                try
                {
                    // Deserialization failures from XmlSerializer surface as
                    // InvalidOperationException, which is the only exception caught here.
                    this.ProcessDetails = (ScanQueueProcessDetails)Meldanix.Common.XmlSerializerUtility.Deserialize<ScanQueueProcessDetails>(this.ScanQueueProcessXML);
                }
                catch (InvalidOperationException ex)
                {
                    ErrorViewerWriter.Write(ex, null, Microsoft.Extensions.Logging.LogLevel.Error);
                    // After a failed parse the error is logged and ProcessDetails keeps its
                    // earlier value instead of being cleared.
                    return;
                }
            }
        }

        /// <summary>
        /// Method to determine is the current user has the proper privilages to 
        /// sendto the step they are currently working on.
        /// </summary>
        /// <param name="session">Base php session.</param>
        public bool CheckSendToStepPriv(Session session)
        {
            // Without details or a non-empty group list, sending is denied. An empty list means no
            // group may send, not that every group may.
            if (this.ProcessDetails != null
                && this.ProcessDetails.StepGroupIDs != null
                && this.ProcessDetails.StepGroupIDs.Count >= 1)
            {
                // This returns as soon as any one of the user's groups is listed, so belonging to
                // one permitted group is enough.
                foreach (UserGroup ug in session.User.GetUserGroups())
                {
                    if (this.ProcessDetails.StepGroupIDs.Contains(ug.ID))
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Method to determine is the current user has the proper privilages to 
        /// sendto the process they are currently working on.
        /// </summary>
        /// <param name="session">Base php session.</param>
        public bool CheckSendToProcessPriv(Session session)
        {
            // This uses the same rules as CheckSendToStepPriv but with the process group list: a
            // null or empty list denies everyone.
            if (this.ProcessDetails != null
                && this.ProcessDetails.ProcessGroupIDs != null
                && this.ProcessDetails.ProcessGroupIDs.Count >= 1)
            {
                foreach (UserGroup ug in session.User.GetUserGroups())
                {
                    if (this.ProcessDetails.ProcessGroupIDs.Contains(ug.ID))
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        public void UpdateProcessXML()
        {
            if (this.ProcessDetails != null)
            {
                // The XML is left unchanged when there are no details, so a record whose XML
                // failed to parse keeps its stored text.
                this.ScanQueueProcessXML = Meldanix.Common.XmlSerializerUtility.Serialize<ScanQueueProcessDetails>(this.ProcessDetails);
            }
        }
        /// <summary>
        /// Saves the current scan process.
        /// </summary>
        public void Save(Session session)
        {
            IScanProcessDataAccess VarDA = ScanProcessDataAccessRegistry.Instance.GetService().Create(session);
            int i = 1;

            // Positions are renumbered 1..n from the current list order on every save, so gaps or
            // duplicates in OrdinalPosition never reach storage. A null ProcessDetails throws
            // here.
            for (int j = 0; j < this.ProcessDetails.Process.Count; j++)
            {
                this.ProcessDetails.Process[j].OrdinalPosition = i;
                i++;
            }

            // Only the data record is saved. Callers must run UpdateProcessXML first, or the
            // detail changes will not be in the stored XML.
            VarDA.SaveCustomScanProcess(this);
        }

        /// <summary>
        /// Tries to lock the process.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="scanProcessID">The scan process identifier.</param>
        /// <param name="lockStatus">The lock status.</param>
        /// <returns>True if we got the lock; false otherwise.</returns>
        public static bool TryLock(Session session, long scanProcessID,
            out LockStatus lockStatus)
        {
            // Get the page lock
            LockManager lockManager = new LockManager(session);
            LockableItem lockedItem;
            // lockedItem describes whoever holds the lock, whether that is this user or another,
            // which is why it is read even when result is false.
            bool result = lockManager.TryLock(new LockableItem(session, 
                new ScanQueueProcessLock(scanProcessID)), out lockedItem);
            lockStatus = new LockStatus();
            // This looks up the holder's user info so the caller can say who has the lock.
            lockStatus.UserWithLock = CachedUserInfoProvider.GetCachedUserInfo(session.DataSourceName).Find(lockedItem.UserID);
            lockStatus.LockTime = lockedItem.LockTime;
            return result;
        }

        /// <summary>
        /// Unlocks the process.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="scanProcessID">The scan process identifier.</param>
        public static void Unlock(Session session, long scanProcessID)
        {
            LockManager lockManager = new LockManager(session);
            // This builds the same key as TryLock, so it releases the lock that TryLock took for
            // this process id.
            lockManager.Unlock(new LockableItem(session, 
                new ScanQueueProcessLock(scanProcessID)));
        }

        public static ScanQueueProcess GetActiveFromScanQueueID(Session session, long scanQueueID)
        {
            // This overload takes a session. The one below takes only a data source name, for use
            // where no session is available.
            return ScanProcessDataAccessRegistry.Instance.GetService().Create(session).GetActiveScanProcessByQueue(scanQueueID);
        }

        public static ScanQueueProcess GetActiveFromScanQueueID(string dataSourceName, long scanQueueID)
        {
            return ScanProcessDataAccessRegistry.Instance.GetService().Create(dataSourceName).GetActiveScanProcessByQueue(scanQueueID);
        }

        /// <summary>
        /// Checks if the specified process has any uncommitted document sets.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="scanProcessID">The scan process identifier.</param>
        /// <returns>True if project contains any uncommitted document sets</returns>
        public static bool DoesProcessHaveUncommittedDocSets(Session session, long scanProcessID)
        {
            BatchDocumentDataAccess dataAccess = new BatchDocumentDataAccess(session);
            return dataAccess.CheckIfScanProcessHasUncommittedDocSets(scanProcessID);
        }

        /// <summary>
        /// Checks if the specified process has any document sets.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="scanProcessID">The scan process identifier.</param>
        /// <returns>True if project contains any document sets.  </returns>
        public static bool DoesProcessHaveObnoNiaSets(Session session, long scanProcessID)
        {
            BatchDocumentDataAccess dataAccess = new BatchDocumentDataAccess(session);
            return dataAccess.CheckIfScanProcessHasObnoNiaSets(scanProcessID);
        }

        /// <summary>
        /// Gets a list of step ids in the given process that can not be deleted
        /// along with why e.g. has doc sets currently in it or is the target of an evaluator.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="scanProcessID">The scan process identifier.</param>
        /// <returns>An element collection</returns>
        public static Element GetDeleteDecisionItems(Session session, long scanProcessID)
        {
            Element collection = new Element();
            var stepDocSetCount = GetStepIDsThatContainDocSetsByProcessID(session, scanProcessID);
            var isTarget = GetStepIDsThatAreTargetsOfAnEvaluator(session, scanProcessID);
            // The result is the union of both sets, so a step listed for either reason appears
            // once, with both flags set from its membership in each set.
            var ids = new HashSet<long>(stepDocSetCount);
            ids.UnionWith(isTarget);
            var arr = new ElementList();
            foreach (var id in ids)
            {
               arr.AddFast(createDeleteInfoElement(id, stepDocSetCount.Contains(id), isTarget.Contains(id)));
            }
          
            // This is true when any step in the process holds document sets, no matter which step
            // holds them.
            collection.SetProperty("processHasDocSets", stepDocSetCount.HasItems());
            collection.SetProperty("deleteInfo", arr);
            return collection;
        }

        private static Meldanix.Public.IElement createDeleteInfoElement(long stepID, bool hasDocSet, bool isTarget)
        {
            var entry = new Element("ddi");
            entry.SetProperty("id", stepID);
            entry.SetProperty("isTarget", isTarget);
            entry.SetProperty("hasDocSet", hasDocSet);
            return entry;
        }

        private static HashSet<long> GetStepIDsThatContainDocSetsByProcessID(Session session, long scanProcessID)
        {
            BatchDocumentDataAccess da = new BatchDocumentDataAccess(session);
            return da.GetStepIDsContainingDocumentSetsByScanProcessID(scanProcessID);
        }

        private static HashSet<long> GetStepIDsThatAreTargetsOfAnEvaluator(Session session, long scanProcessID)
        {

            var evaluators = StatusEvaluatorDataAccessRegistry.Instance.GetService().Create(session).GetEvaluatorsByScanProcessID(scanProcessID);

            // Evaluators are reduced to distinct target node ids, so several evaluators pointing
            // at one step count once.
            return evaluators.DistinctBy(o => o.TargetNodeID).Convert(o => o.TargetNodeID).ToHashSet();
        }

    }
}
