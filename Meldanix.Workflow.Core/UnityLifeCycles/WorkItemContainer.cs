/*
 * Wraps a workitemcontainer row, keyed by content id, class id and workflow content type, and
 * links it to the work item it describes and to the lifecycle entries (UnityWorkItem) that place
 * that content in lifecycle queues. Construction either fills the three key columns from explicit
 * values or a supplied work item, or adopts a row already read from the database. The work item
 * and the lifecycle collection are loaded lazily on first read, under one shared lock. Save writes
 * the row first and then, if asked and the row write succeeded, saves the lifecycle entries.
 * RemoveFromLifecycle and GetWorkItemInLifecycle both work on the same cached collection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Globalization;
using Meldanix.Common.Core;
using Meldanix.Core;
using Meldanix.Data.Legacy;
using FenteLor;
using Meldanix.Unity;
using Meldanix.Workflow.Core.Data;
using Meldanix.Workflow.Core.Trace;
using Meldanix.Workflow.Services;
using Meldanix.Workflow.Shared;
using Guard = Meldanix.Workflow.Shared.Guard;

namespace Meldanix.Workflow.Core.UnityLifeCycles
{
    /// <summary>
    /// A container object to help tie a workitemcontainer together with all the extra lifecycle related attributes which
    /// were otherwise missing from the table.
    /// </summary>
    internal class WorkItemContainer : CoreDataObjectContainerSessionBased<workitemcontainer>
    {
        /// <summary>
        /// Backing field shared by WorkItem, which loads it lazily, and RawWorkItem, which reads
        /// and writes it directly; once either sets it, WorkItem returns it without a lookup.
        /// </summary>
        private IWorkItem _workItem;
        /// <summary>
        /// Starts as an empty list rather than null so HasItems can be called. An empty list counts
        /// as not loaded, so a container with no lifecycle entries queries again on every read.
        /// </summary>
        private ICoreObjectList<UnityWorkItem> _workItemInLifecycleCollection = new CoreObjectList<UnityWorkItem>();
        /// <summary>
        /// One lock guards both lazy loads, WorkItem and WorkItemInLifecycleCollection.
        /// </summary>
        private readonly object _lock = new object();

        /// <summary>
        /// If you only have these pieces of info and not the actual category, use this
        /// </summary>
        /// <param name="session"></param>
        /// <param name="contentid"></param>
        /// <param name="contentcategoryid"></param>
        /// <param name="contenttype"></param>
        public WorkItemContainer(ISession session, long contentid, long contentcategoryid, WorkItemType contenttype)
        {
            Guard.DoNotVerify(session);
            Guard.DoNotVerify(contentid);
            Guard.DoNotVerify(contentcategoryid);

            CommonConstructor(session, contentid, contentcategoryid, contenttype);
        }

        /// <summary>
        /// If you already have a workitem available, use this
        /// </summary>
        /// <param name="session"></param>
        /// <param name="workItem"></param>
        public WorkItemContainer(ISession session, IWorkItem workItem)
        {
            Guard.DoNotVerify(session);
            Guard.VerifyArgumentNotNull(workItem, "workItem");

            // Set before CommonConstructor so that WorkItem returns this instance and
            // WorkItemInLifecycleCollection looks entries up by it instead of by this container's
            // keys.
            RawWorkItem = workItem;

            CommonConstructor(session, workItem.ID, workItem.ClassID, workItem.WorkItemType);
        }

        /// <summary>
        /// The only time you should be using this is when you locate the work item containers in the db the normal way
        /// </summary>
        /// <param name="session"></param>
        /// <param name="dbo"></param>
        public WorkItemContainer(ISession session, workitemcontainer dbo)
        {
            Guard.DoNotVerify(session);
            Guard.VerifyArgumentNotNull(dbo, "dbo");

            // The row is taken as given; its key columns then supply ContentID, ClassID and
            // ContentType, and no work item is attached until WorkItem or RawWorkItem is used.
            Session = (Session)session;
            dataObject = dbo;
        }

        public WorkItemContainer()
        {
        }

        /// <summary>
        /// Only sets the session and the three key columns. The cast to Session throws
        /// InvalidCastException for any other ISession implementation.
        /// </summary>
        private void CommonConstructor(ISession session, long contentid, long contentcategoryid, WorkItemType contenttype)
        {
            Guard.DoNotVerify(contentid);
            Guard.DoNotVerify(contentcategoryid);
            Guard.VerifyArgumentNotNull(session, "session");

            Session = (Session)session;

            // This is where we set the ids of the pk of the workitemcontainer table
            dataObject.contentnum = contentid;
            dataObject.contentclassnum = contentcategoryid;
            // The enum is stored as its underlying long; ContentType casts it back.
            dataObject.wfcontenttype = (long)contenttype;
        }

        public string Name
        {
            get
            {
                // Reading WorkItem may run a lookup; an item that cannot be found yields an empty
                // name.
                if (WorkItem != null)
                {
                    return WorkItem.Name;
                }
                return string.Empty;
            }
        }

        private IWorkItem WorkItem
        {
            get
            {
                // Double-checked locking: the outer test skips the lock once loaded, and the inner
                // test stops a thread that waited on the lock from repeating the lookup.
                if (_workItem == null)
                {
                    lock (_lock)
                    {
                        if (_workItem == null)
                        {
                            var workItemMetaService = ServiceProvider.GetRequiredService<IWorkItemMetaService>();
                            _workItem = workItemMetaService.FindWorkItem(Session, ContentType, ContentID, ClassID, false);
                            // A missing item is only traced, not thrown. _workItem stays null, so
                            // every later read repeats the lookup and the trace.
                            if (_workItem == null)
                            {
                                string msg = string.Format(CultureInfo.CurrentCulture, "Content Type {0} ID {1} Class {2} not found", ContentType, ContentID, ClassID);
                                Trace(Session, WorkflowTraceLevel.Error, msg);
                            }
                        }
                    }
                }
                return _workItem;
            }
        }

        public IWorkItem RawWorkItem
        {
            get { return _workItem; }
            set { _workItem = value; }
        }

        public long ContentID
        {
            get { return dataObject.contentnum; }
        }

        public long ClassID
        {
            get { return dataObject.contentclassnum; }
        }

        public WorkItemType ContentType
        {
            get { return (WorkItemType)dataObject.wfcontenttype; }
        }

        public ICoreObjectList<UnityWorkItem> WorkItemInLifecycleCollection
        {
            get
            {
                // Same double-checked pattern as WorkItem, with an empty list standing for not
                // loaded.
                if (!_workItemInLifecycleCollection.HasItems())
                {
                    lock (_lock)
                    {
                        if (!_workItemInLifecycleCollection.HasItems())
                        {
                            // Without an attached work item the entries are found through this
                            // container's keys; with one they are found through the work item
                            // itself.
                            if (RawWorkItem == null)
                            {
                                _workItemInLifecycleCollection = UnityWorkItem.Find(this);
                            }
                            else
                            {
                                _workItemInLifecycleCollection = UnityWorkItem.Find(Session, RawWorkItem);
                            }
                        }
                    }
                }
                return _workItemInLifecycleCollection;
            }
        }

        /// <summary>
        /// Tries to locate a UnityContent by looking for the appropriate keys in the workitemcontainer table
        /// </summary>
        public static WorkItemContainer Find(ISession session, IWorkItem workItem)
        {
            Guard.DoNotVerify(session);
            Guard.VerifyArgumentNotNull(workItem, "workItem");

            var unityContent = Find(session, workItem.ID, workItem.ClassID, workItem.WorkItemType);
            // A null result means no row matched. An already attached work item is kept rather
            // than replaced by the one passed in.
            if (unityContent != null && unityContent.RawWorkItem == null)
            {
                unityContent.RawWorkItem = workItem;
            }
            return unityContent;
        }

        /// <summary>
        /// Tries to locate a WorkItemContainer by looking using key values from the workitemcontainer table
        /// </summary>
        public static WorkItemContainer Find(ISession session, long contentid, long classid, WorkItemType contenttype)
        {
            Guard.VerifyArgumentNotNull(session, "session");
            Guard.DoNotVerify(contentid);
            Guard.DoNotVerify(classid);

            var genericWFDataAccess = new GenericWFDataAccess(session);
            return genericWFDataAccess.GetWorkItemForContent(contentid, classid, contenttype);
        }

        internal bool Save(bool newitem, bool saveworkiteminlifecyclecollection)
        {
            var genericWFDataAccess = new GenericWFDataAccess(Session);
            // Insert reports success directly, while Update returns a row count; any positive
            // count is success and zero means no row was changed.
            bool retVal = newitem
                ? genericWFDataAccess.Insert(dataObject)
                : genericWFDataAccess.Update(dataObject) > 0;
            // On failure the lifecycle entries are not saved. The trace names the item by its
            // short id, or by ToString when the work item cannot be found, in which case the
            // lookup adds its own error trace.
            if (!retVal)
            {
                var workItem = WorkItem;
                Trace(Session, WorkflowTraceLevel.Error, "Failed to {0} Container for Item {1}", newitem ? "Insert" : "Update", workItem != null ? workItem.IdentificationStringShort : ToString());
            }
            else if (saveworkiteminlifecyclecollection)
            {
                // The row result is replaced by the entries' result, so true is returned only when
                // both succeed.
                retVal = SaveWorkItemInLifecycleCollection(newitem);
            }

            return retVal;
        }

        internal bool RemoveFromLifecycle(long lifecycleid, bool removeassignments, bool removePersistProps)
        {
            Guard.DoNotVerify(lifecycleid);
            var retval = false;
            // Returns false with no change when the content is not in that lifecycle; throws when
            // it is in more than one queue of it.
            var unityWorkitem = GetWorkItemInLifecycle(lifecycleid);
            if (unityWorkitem != null)
            {
                // The entry is dropped from the cached collection even when Remove returns false.
                retval = unityWorkitem.Remove(removeassignments, removePersistProps);
                ((CoreObjectList<UnityWorkItem>)WorkItemInLifecycleCollection).Remove(unityWorkitem);
            }
            return retval;
        }

        internal bool SaveWorkItemInLifecycleCollection(bool newitem)
        {
            var retVal = true;
            // Every entry is saved even after one fails, and the result is false if any save
            // failed. With no entries the result is true, though reading the collection first
            // triggers a load.
            foreach (var workItemInLifecycle in WorkItemInLifecycleCollection)
            {
                if (!workItemInLifecycle.Save(newitem))
                {
                    retVal = false;
                }
            }
            return retVal;
        }

        /// <summary>
        /// There should only ever be one unique unity work item for this unity content in the collection for any queue that is unique
        /// </summary>
        /// <param name="lifecycleid"></param>
        internal UnityWorkItem GetWorkItemInLifecycle(long lifecycleid)
        {
            Guard.DoNotVerify(lifecycleid);
            // Where is deferred, so Count() and TryGetFirstItem each enumerate the collection
            // again. For example, two entries with LifeCycleID 7 make a call for 7 throw.
            var unityWorkItemInLifecycle = WorkItemInLifecycleCollection.Where(c => c.LifeCycleID == lifecycleid);
            if (unityWorkItemInLifecycle.Count() > 1)
            {
                throw new InvalidOperationException(string.Format(
                    CultureInfo.CurrentCulture,
                    "Work Item {0} is in {1} queues in lifecycle {2}",
                    this,
                    unityWorkItemInLifecycle.Count(),
                    lifecycleid));
            }
            UnityWorkItem workItemInLifecycle;
            // No match in the lifecycle yields null.
            if (!unityWorkItemInLifecycle.TryGetFirstItem(out workItemInLifecycle))
            {
                return null;
            }
            return workItemInLifecycle;
        }

        internal workitemcontainer GetDataObject()
        {
            return dataObject;
        }

        /// <summary>
        /// Writes at Verbose level with the same fixed second argument of 1 that the other overload
        /// passes.
        /// </summary>
        private static void Trace(Session session, string message, params object[] args)
        {
            Guard.DoNotVerify(session);
            Guard.DoNotVerify(message);
            Guard.DoNotVerify(args);

            var trace = WorkflowTrace.GetWorkflowTrace(session);
            trace.Write(WorkflowTraceLevel.Verbose, 1, message, args);
        }

        /// <summary>
        /// Used for the error traces in WorkItem and Save; the level is chosen by the caller.
        /// </summary>
        private static void Trace(Session session, WorkflowTraceLevel level, string message, params object[] args)
        {
            Guard.DoNotVerify(session);
            Guard.DoNotVerify(message);
            Guard.DoNotVerify(args);

            var trace = WorkflowTrace.GetWorkflowTrace(session);
            trace.Write(level, 1, message, args);
        }

        public override string ToString()
        {
            // Used in trace and exception messages, and formats with the current culture.
            return String.Format("Type {0} id {1} class {2}", ContentType, ContentID, ClassID);
        }
    }
}
