using Meldanix.Common.Core;
using Meldanix.Core;
using Meldanix.Data.Legacy;
using FenteLor;
using Meldanix.Workflow.Core.Data;
using Meldanix.Workflow.Shared;
using Guard = Meldanix.Workflow.Shared.Guard;

namespace Meldanix.Workflow.Core.UnityLifeCycles
{
    /// <summary>
    /// This class represents the work item which belongs to a lifecycle queue and is currently in progress and owned, but the content for the actual document is no longer
    /// available.  This can happen either from a copy operation where the source has to be deleted, or from a delete operation at some future point in time long after the content 
    /// is being worked on by stewards.  The design thought is that these wifl are the most valuable as they represent work in progress while the wii's represent work that is completed 
    /// and an architectural requirement is for that work to be saved in the audit trail.  Broken records will not be saved in the audit trail because they are not valuable.
    /// It is cheaper to write a custom tool to find these and analyze why the content went missing.
    /// </summary>
    internal class WorkItemInLifecycleDeleted: DataObjectContainer<workitemlcunavail>
    {
        private Session _session;

        public WorkItemInLifecycleDeleted()
        {
        }

        internal WorkItemInLifecycleDeleted(Session session, workitemlcunavail workitemlcunavail)
        {
            Guard.VerifyArgumentNotNull(workitemlcunavail, "workitemlcunavail");
            Guard.VerifyArgumentNotNull(session, "session");

            // Goes through the Session setter, which throws on null.
            Session = session;
            dataObject = workitemlcunavail;
        }

        internal WorkItemInLifecycleDeleted(Session session, workitemlc workitemlc)
        {
            Guard.VerifyArgumentNotNull(workitemlc, "workitemlc");
            Guard.VerifyArgumentNotNull(session, "session");

            Session = session;
            // Copies the queue entry field by field into a new row for the unavailable-content
            // table; a field added to both tables has to be added here too.
            dataObject = new workitemlcunavail();
            dataObject.lcnum = workitemlc.lcnum;
            dataObject.statenum = workitemlc.statenum;
            dataObject.contentnum = workitemlc.contentnum;
            dataObject.wfcontenttype = workitemlc.wfcontenttype;
            dataObject.transdate = workitemlc.transdate;
            dataObject.priority = workitemlc.priority;
            dataObject.versionid = workitemlc.versionid;
            dataObject.ownernum = workitemlc.ownernum;
            dataObject.ownedstatus = workitemlc.ownedstatus;
            dataObject.ownedsince = workitemlc.ownedsince;
            dataObject.lastupdated = workitemlc.lastupdated;
            dataObject.flags = workitemlc.flags;
        }

        protected Session Session
        {
            get
            {
                return _session;
            }
            set
            {
                Guard.VerifyArgumentNotNull(value, "Session");
                _session = value;
            }
        }

        /// <summary>
        /// Returns every held entry for the content, across all lifecycles.
        /// </summary>
        private static ICoreObjectList<WorkItemInLifecycleDeleted> Find(Session session, long contentid, long classid, WorkItemType contenttype)
        {
            Guard.VerifyArgumentNotNull(session, "session");
            Guard.DoNotVerify(contentid);
            Guard.DoNotVerify(classid);

            var genericWFDataAccess = new GenericWFDataAccess(session);
            return genericWFDataAccess.GetWorkItemInLifecycleDeletedCollection(contentid, classid, contenttype);
        }

        /// <summary>
        /// This will look to see if there are any records which for some reason are in the broken content list and will make them available in the main table.
        /// </summary>
        /// <param name="content"></param>
        internal static void MakeContentAvailable(Session session, IWorkItem content)
        {
            Guard.VerifyArgumentNotNull(session, "session");
            Guard.VerifyArgumentNotNull(content, "content");

            ICoreObjectList<WorkItemInLifecycleDeleted> workItemInLifecycleDeletedList = Find(session, content.ID, content.ClassID, content.WorkItemType);

            var wfDataAccess = new GenericWFDataAccess(session);
            // Each entry is inserted into the normal queue table before its held row is deleted,
            // so a failure between the two leaves it in both tables rather than in neither.
            foreach (var workItemInLifecycleDeleted in workItemInLifecycleDeletedList)
            {
                var workItem = new UnityWorkItem(session, workItemInLifecycleDeleted.dataObject);
                // Insert and Delete results are not checked and nothing is traced on failure.
                wfDataAccess.Insert(workItem.GetDataObject());
                wfDataAccess.Delete(workItemInLifecycleDeleted.dataObject);
            }
        }

        internal workitemlcunavail GetDataObject()
        {
            return dataObject;
        }
    }
}
