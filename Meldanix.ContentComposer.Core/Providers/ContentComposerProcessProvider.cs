using System.Collections.Generic;
using Meldanix.Common;
using Meldanix.Workflow;

namespace Meldanix.ContentComposer.Core.Providers{
    public class ContentComposerProcessProvider: IContentComposerProcessProvider{
        /// <summary>
        /// Ids must be positive; zero or a negative id throws before the database is touched.
        /// </summary>
        public IContentComposerProcess FromID(Meldanix.ISession session, long id){
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentGreaterThanZero(id, nameof(id));

            var dataAccess = new ContentComposerDataAccess(session);

            return dataAccess.GetContentComposerProcess(id);
        }

        /// <summary>
        /// Request one specific ContentComposer Process using it's ProcessID
        /// </summary>
        /// <param name="session"></param>
        /// <param name="processID">ProcessID is sent back and forth with the Clients</param>
        /// <returns></returns>
        public IContentComposerProcess FromProcessID(Meldanix.ISession session, string processID){
            Guard.VerifyArgumentNotNull(session, nameof(session));
            // Only null and empty are rejected here; a whitespace-only process id is passed
            // through to the lookup.
            Guard.StringIsNotNullOrEmpty(processID, nameof(processID));

            var dataAccess = new ContentComposerDataAccess(session);

            return dataAccess.GetContentComposerProcessFromProcessID(processID);
        }

        /// <summary>
        /// Request all ContentComposer Processes associated with a specific WorkItem
        /// </summary>
        /// <param name="session"></param>
        /// <param name="workItem">Use the WorkItem's ID, Type, and ClassID</param>
        /// <returns></returns>
        public IEnumerable<IContentComposerProcess> FromWorkItem(Meldanix.ISession session, IWorkItem workItem){
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(workItem, nameof(workItem));

            var dataAccess = new ContentComposerDataAccess(session);

            // The work item type enum is passed as its int value, so the stored type column must
            // match those numbers.
            return dataAccess.GetContentComposerProcessesForWorkItem(workItem.ID, workItem.ClassID, (int)workItem.WorkItemType);
        }
        /// <summary>
        /// A bundle id that is empty but not null passes the guard and is queried as given.
        /// </summary>
        public IEnumerable<IContentComposerProcess> FromWorkItemAndBundle (Meldanix.ISession session, IWorkItem workItem, string bundleId){
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(workItem, nameof(workItem));
            Guard.VerifyArgumentNotNull(bundleId, nameof(bundleId));

            var dataAccess = new ContentComposerDataAccess(session);

            return dataAccess.GetContentComposerProcessesForWorkItemAndBundle(workItem.ID, workItem.ClassID, (int)workItem.WorkItemType, bundleId);
        }
        /// <summary>
        /// Create a new, uncommitted ContentComposerProcess with the current instance of ContentComposer SDK defaults.
        /// </summary>
        /// <param name="composerPID">Client's serialized ProcessID</param>
        /// <param name="workItem">WorkItem this Process is related to</param>
        /// <param name="bundleId">BundleId for the query this was generated from</param>
        /// <returns></returns>
        public IContentComposerProcess Create(string composerPID, IWorkItem workItem, string bundleId){
            Guard.StringIsNotNullOrWhitespace(composerPID, nameof(composerPID));
            Guard.VerifyArgumentNotNull(workItem, nameof(workItem));

            return new ContentComposerProcess(composerPID, workItem, bundleId);
        }
    }
}
