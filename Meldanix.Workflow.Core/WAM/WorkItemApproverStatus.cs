/*
 * Wraps one workitemapproverstatus1 row as a read-only IWorkItemApproverStatus, which describes
 * one approver's status on a content item at one approval process and level. Most properties read
 * row fields directly, casting numeric codes to enums or testing bits of the flags field. User
 * instead asks the facade's cached user info provider for the row's user, keyed by this object's
 * data source name.
 */
using System;

using Meldanix.Data.Legacy;
using FenteLor;
using Meldanix.Workflow.Shared;
using Guard = Meldanix.Workflow.Shared.Guard;
using Meldanix.Workflow.Shared.WAM;
using Meldanix.Workflow.WAM;
using Meldanix.Workflow.WAM.Providers;

namespace Meldanix.Workflow.Core.WAM
{
    internal class WorkItemApproverStatus : CoreDataObjectContainerDataSourceBased<workitemapproverstatus1>, IWorkItemApproverStatus
    {
        /// <summary>
        /// Only User uses this; it is held so the lookup can happen on demand.
        /// </summary>
        private readonly IApprovalProviderFacade _approvalProviderFacade;

        ////////////////////////////////////////////////////////////

        public long ContentID => dataObject.contentnum;

        public long ClassID => dataObject.contentclassnum;

        public WorkItemType ContentType => (WorkItemType)dataObject.wfcontenttype;

        public long ApprovalProcessID => dataObject.approvalprocnum;

        public long ApprovalLevelID => dataObject.approvallevelnum;

        public long UserID => dataObject.usernum;

        /// <summary>
        /// Resolved on every read, not stored, so each access goes through the cached provider.
        /// </summary>
        public Meldanix.IUserInfo User => _approvalProviderFacade.CachedUserInfoProvider.GetUserInfo(this.DataSourceName, dataObject.usernum);

        public ApprovalStatusType ApprovalStatus => (ApprovalStatusType)dataObject.approvalstatus;

        public DateTime ApprovalStatusChangedDateTime => dataObject.approvaldate;

        public long NotificationSeqNumber => dataObject.notifyseqnum;

        public bool MustApprove => dataObject.flags.IsFlagSet(WorkItemApproverStatusFlags.MustApprove);

        public bool IsApprovalRole => dataObject.flags.IsFlagSet(WorkItemApproverStatusFlags.IsApprovalRole);

        public bool IsUserAutoApproved => dataObject.flags.IsFlagSet(WorkItemApproverStatusFlags.IsUserAutoApproved);

        public bool IsSystemAutoApproved => dataObject.flags.IsFlagSet(WorkItemApproverStatusFlags.IsSystemAutoApproved);

        /// <summary>
        /// The raw bit set behind MustApprove, IsApprovalRole and the two auto-approved properties.
        /// </summary>
        public long Flags => dataObject.flags;

        ////////////////////////////////////////////////////////////

        internal WorkItemApproverStatus(string datasourcename, workitemapproverstatus1 workitemapproverstatus, IApprovalProviderFacade approvalProviderFacade)
        {
            // Validation comes before the assignments because User needs the data source name and
            // facade, and every property reads dataObject.
            Guard.StringIsNotNullOrWhitespace(datasourcename, nameof(datasourcename));
            Guard.VerifyArgumentNotNull(workitemapproverstatus, nameof(workitemapproverstatus));
            Guard.VerifyArgumentNotNull(approvalProviderFacade, nameof(approvalProviderFacade));

            DataSourceName = datasourcename;
            this.dataObject = workitemapproverstatus;
            _approvalProviderFacade = approvalProviderFacade;
        }

        ///////////////////////////////////////////////////////////

        public override string ToString()
        {
            // For example, process 5, level 2 and user 9 appear as "Process 5 Level 2 User 9",
            // after the content type and "ContentID(ClassID)".
            return string.Format(@"{0} {1}({2}) Process {3} Level {4} User {5} Status {6} Must={7}",
                this.ContentType, this.ContentID, this.ClassID, this.ApprovalProcessID, this.ApprovalLevelID, this.UserID,
                this.ApprovalStatus, this.MustApprove);
        }
    }
}
