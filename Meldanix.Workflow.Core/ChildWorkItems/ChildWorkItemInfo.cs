/*
 * Read-only view over a workitemparentxchild row for one child work item in a batch. It exposes
 * the item's identity, the life cycle and queue it is in, the ones it completed in, and its
 * completion status with a localized label.
 */
using System;
using FenteLor;
using Meldanix.Workflow.ChildWorkItems;
using Meldanix.Workflow.Shared;
using Guard = Meldanix.Workflow.Shared.Guard;

namespace Meldanix.Workflow.Core.ChildWorkItems
{
    internal class ChildWorkItemInfo : IChildWorkItemInfo
    {
        private readonly workitemparentxchild _dataObject;
        /// <summary>
        /// Built once in the constructor, so ID returns the same WorkItemID instance on every
        /// access.
        /// </summary>
        private readonly WorkItemID _id;

        internal ChildWorkItemInfo(workitemparentxchild dataObject)
        {
            Guard.VerifyArgumentNotNull(dataObject, nameof(dataObject));

            _dataObject = dataObject;
            // The row's content type is cast to WorkItemType and combined with the content and
            // content class numbers.
            _id = new WorkItemID((WorkItemType)_dataObject.wfcontenttype, _dataObject.contentnum, _dataObject.contentclassnum);
        }

        #region "IChildWorkItemInfo"
        public long BatchId => _dataObject.wfchildbatchnum;

        public WorkItemID ID => _id;

        public long UserID => _dataObject.usernum;

        public long LifeCycleID => _dataObject.lcnum;

        public long QueueID => _dataObject.statenum;

        public long CompletedLifeCycleID => _dataObject.lcnumcomplete;

        public long CompletedQueueID => _dataObject.statenumcomplete;

        /// <summary>
        /// The stored number is cast without a range check; a value that matches no member falls to
        /// the default case in StatusLocalized.
        /// </summary>
        public ChildWorkItemCompleteStatus Status => (ChildWorkItemCompleteStatus)_dataObject.completestatus;

        public DateTime CompletedTimestamp => _dataObject.completedatetime;

        public string StatusLocalized
        {
            get
            {
                // Each known status maps to one resource string and an unknown one reads
                // STR_UNDEFINED; the string is looked up on every access.
                switch (Status)
                {
                    case ChildWorkItemCompleteStatus.InProgress:
                        return Localization.Strings.GetString("STR_RC_IN_PROGRESS");
                    case ChildWorkItemCompleteStatus.Completed:
                        return Localization.Strings.GetString("STR_RC_WF_COMPLETE");
                    case ChildWorkItemCompleteStatus.ChildComplete:
                        return Localization.Strings.GetString("STR_RC_AUTO_COMPLETE");
                    case ChildWorkItemCompleteStatus.ParentComplete:
                        return Localization.Strings.GetString("STR_RC_PARENT_COMPLETE");
                    case ChildWorkItemCompleteStatus.Deleted:
                        return Localization.Strings.GetString("STR_RC_DELETED");
                    case ChildWorkItemCompleteStatus.Purged:
                        return Localization.Strings.GetString("STR_RC_PURGED");
                    default:
                        return Localization.Strings.GetString("STR_UNDEFINED");
                }
            }
        }
        #endregion
    }
}
