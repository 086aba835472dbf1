/*
 * Read-only view over a workitemparent row for a work item that started a batch of child items,
 * exposing its identity, owner, life cycle, queue ids, creation time and initial child count.
 */
using System;
using FenteLor;
using Meldanix.Workflow.ChildWorkItems;
using Meldanix.Workflow.Shared;
using Guard = Meldanix.Workflow.Shared.Guard;

namespace Meldanix.Workflow.Core.ChildWorkItems
{
    internal class ParentWorkItemInfo : IParentWorkItemInfo
    {
        private readonly workitemparent _dataObject;
        internal ParentWorkItemInfo(workitemparent dataObject)
        {
            Guard.VerifyArgumentNotNull(dataObject, nameof(dataObject));

            _dataObject = dataObject;
        }

        #region "IParentWorkItemInfo"
        public long BatchId => _dataObject.wfchildbatchnum;

        /// <summary>
        /// A new WorkItemID is built from the row on every access, whereas the child view builds
        /// its ID once.
        /// </summary>
        public WorkItemID ID => new WorkItemID((WorkItemType)_dataObject.wfcontenttype, _dataObject.contentnum, _dataObject.contentclassnum);

        public DateTime CreatedTimestamp => _dataObject.createddatetime;

        public long UserID => _dataObject.usernum;

        public long LifeCycleID => _dataObject.lcnum;

        public long QueueID => _dataObject.statenum;

        /// <summary>
        /// Read from the row's statenumto column, separate from the current queue in statenum.
        /// </summary>
        public long CompleteQueueID => _dataObject.statenumto;

        public long InitialChildCount => _dataObject.initialchildcount;
        #endregion
    }
}
