/*
 * Wraps one workitemapprovallog1 row as an audit record of an approval-process event on a work
 * item, and turns that row back into readable text. Most public properties read and write row
 * columns directly, while Action and SubAction together choose the event type. Action selects
 * which sub-action enum SubAction is read as. EventNameDisplayText and MessageDisplayText branch
 * on that pair. The message text resolves the ids stored in the approval and extrainfo columns
 * into names through the providers fetched at construction. The subclasses at the end preset
 * Action and SubAction, so callers only fill in ids, call SetWorkItem and save. OnBeforeSave
 * copies CustomMessage into the row, so that text has to be set before saving.
 */
using System;
using System.Linq;
using System.Text;
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Workflow.Flags;
using Meldanix.Core;
using Meldanix.Core.Audit;
using Meldanix.Drawing;
using Meldanix.Expressions.Extensions;
using Meldanix.Localization;
using Meldanix.Logging.Legacy;
using Meldanix.Providers;
using Meldanix.Workflow.Providers;
using Meldanix.Workflow.Shared;
using FlagUtility = Meldanix.Workflow.Shared.FlagUtility;
using Guard = Meldanix.Workflow.Shared.Guard;
using Meldanix.Workflow.Shared.WAM;
using Meldanix.Workflow.WAM;
using Meldanix.Workflow.WAM.Providers;
using Meldanix.Workflow.WAM.Services;
using FenteLor;
using Meldanix.Types;
using Meldanix.Entity;
using LogAction = Meldanix.Workflow.Shared.WAM.ApprovalAuditLog.SubAction_Item;
using LogAction_User = Meldanix.Workflow.Shared.WAM.ApprovalAuditLog.SubAction_User;
using LogAction_StatusChanged = Meldanix.Workflow.Shared.WAM.ApprovalAuditLog.SubAction_StatusChanged;
using Meldanix.Workflow.Tasks;
using static Meldanix.Workflow.Shared.WAM.ApprovalAuditLog;

namespace Meldanix.Workflow.Core.WAM.Audit
{
    /// <summary>
    /// Represents a single audit log entry for Approval Process related activities on a workitem
    /// </summary>
    public class ApprovalLogEntry :
        DBAuditBase<workitemapprovallog1>,
        IApprovalLogEntry
    {
        /// <summary>
        /// Providers used only to resolve stored ids into display names. Names are looked up on
        /// each read of MessageDisplayText and are not cached on the entry.
        /// </summary>
        private readonly IQueueProvider _queueProvider;
        private readonly IApprovalProcessProvider _approvalProcProvider;
        private readonly IApprovalRoleProvider _approvalRoleProvider;
        private readonly Meldanix.Providers.IDocumentTypeProvider _documentTypeProvider;
        private readonly IWorkflowApprovalService _workflowApprovalService;

        /// <summary>
        /// Constructor for new objects.
        /// </summary>
        public ApprovalLogEntry()
        {
            // Parameterless path used by the preset subclasses. Their constructors run after these
            // lookups and then write Action and SubAction into DataObject.
            _queueProvider = ServiceProvider.GetRequiredService<IQueueProvider>();
            _approvalProcProvider = ServiceProvider.GetRequiredService<IApprovalProcessProvider>();
            _approvalRoleProvider = ServiceProvider.GetRequiredService<IApprovalRoleProvider>();
            this._documentTypeProvider = ServiceProvider.GetRequiredService<Meldanix.Providers.IDocumentTypeProvider>();
            this._workflowApprovalService = ServiceProvider.GetRequiredService<IWorkflowApprovalService>();
        }

        /// <summary>
        /// Constructor - initializes with the underlying data object
        /// </summary>
        /// <param name="datasourcename">the name of the datasource that the given db object came from</param>
        /// <param name="dbObject">the underlying data object used to back this object</param>
        internal ApprovalLogEntry(string datasourcename, workitemapprovallog1 dbObject)
        {
            Guard.DoNotVerify(datasourcename);
            Guard.DoNotVerify(dbObject);

            // DataObject and DataSourceName are set before anything else. Every name lookup below
            // passes DataSourceName, so an entry built from a row resolves names against the same
            // datasource the row came from.
            DataObject = dbObject;
            DataSourceName = datasourcename;

            _queueProvider = ServiceProvider.GetRequiredService<IQueueProvider>();
            _approvalProcProvider = ServiceProvider.GetRequiredService<IApprovalProcessProvider>();
            _approvalRoleProvider = ServiceProvider.GetRequiredService<IApprovalRoleProvider>();
            this._documentTypeProvider = ServiceProvider.GetRequiredService<Meldanix.Providers.IDocumentTypeProvider>();
            this._workflowApprovalService = ServiceProvider.GetRequiredService<IWorkflowApprovalService>();
        }

        #region IApprovalLogEntry

        /// <summary>
        /// Explicit interface member that exposes the protected SubAction as read-only to interface
        /// callers. Writing it stays limited to this class and its subclasses.
        /// </summary>
        long IApprovalLogEntry.SubAction => SubAction;

        /// <inheritdoc />
        public long ContentID
        {
            // The private setter is only written by SetWorkItem, so the content columns always
            // come from one work item together.
            get => DataObject.contentnum;
            private set => DataObject.contentnum = value;
        }

        /// <inheritdoc />
        public long ContentClassID
        {
            get => DataObject.contentclassnum;
            private set => DataObject.contentclassnum = value;
        }

        /// <inheritdoc />
        public WorkItemType ContentType
        {
            // The stored long is cast straight to WorkItemType with no range check. A value
            // outside the enum comes back as an unnamed enum value rather than failing.
            get => (WorkItemType)DataObject.wfcontenttype;
            private set => DataObject.wfcontenttype = (long)value;
        }

        /// <inheritdoc />
        public long PathID
        {
            // Read by the Item and StatusChanged message branches together with ProcessID to find
            // the path, and to find levels within it.
            get => DataObject.approvalpathnum;
            set => DataObject.approvalpathnum = value;
        }

        /// <inheritdoc />
        public long ProcessID
        {
            // Every path, level and rule lookup starts from this process id. If the process cannot
            // be found, those lookups return an empty string and never the deleted text.
            get => DataObject.approvalprocnum;
            set => DataObject.approvalprocnum = value;
        }

        /// <inheritdoc />
        public long LevelID
        {
            // For SentToPreviousApprovalLevel this is the level the item left, while ExtraInfo1
            // holds the level it was sent to.
            get => DataObject.approvallevelnum;
            set => DataObject.approvallevelnum = value;
        }

        /// <inheritdoc />
        public long RuleID
        {
            // Read only by the two rule-failure error branches, which show the name of the rule
            // that failed.
            get => DataObject.approvalrulenum;
            set => DataObject.approvalrulenum = value;
        }

        /// <inheritdoc />
        public long UserID
        {
            // Writes the same usernum column as the sealed UserId override below, so whichever is
            // set last wins.
            get => DataObject.usernum;
            set => DataObject.usernum = value;
        }

        /// <inheritdoc />
        public DateTime DateTime => this.DataObject.logdate;

        /// <inheritdoc />
        public long ExtraInfo1
        {
            // Its meaning depends on the sub-action. It holds the acting or from-user id for the
            // User and StatusChanged branches, and the target level id for
            // SentToPreviousApprovalLevel. It holds a role id for the role errors, and the task
            // list id for AssignmentWorkFailed.
            get => DataObject.extrainfo1;
            set => DataObject.extrainfo1 = value;
        }

        /// <inheritdoc />
        public long ExtraInfo2
        {
            // Its meaning depends on the sub-action. It holds the to-user id for reassignments and
            // delegation, the old status for ApproverInfoChanged and the level id for
            // ApprovalMarkedAsApprovedBySystem. It holds the document type id for DocTypeInvalid
            // and the queue id for AssignmentWorkFailed.
            get => DataObject.extrainfo2;
            set => DataObject.extrainfo2 = value;
        }

        /// <inheritdoc />
        public long ExtraInfo3
        {
            // Only read by ApproverInfoChangedApprovalRevertsToPending, where it holds the new
            // approval status.
            get => DataObject.extrainfo3;
            set => DataObject.extrainfo3 = value;
        }


        /// <inheritdoc />
        public string EventNameDisplayText
        {
            // Maps the Action and SubAction pair to a localized event name. The branch on Action
            // decides which enum SubAction is cast to, because the same number means different
            // events under different actions. Any pair without a case falls through to
            // STR_RC_UNKNOWNACTION, including an unknown Action.
            get
            {
                if (Action == (long)ApprovalAuditLog.Action.Item)
                {
                    switch ((SubAction_Item)SubAction)
                    {
                        case LogAction.AssignedToApprovalPath:
                            return Strings.GetString("STR_RC_ASGNED_TO_APPRPATH");
                        case LogAction.AssignedToFirstApprovalLevel:
                            return Strings.GetString("STR_RC_ASGNED_TO_FIRST_LEVEL");
                        case LogAction.AssignedToApprovalLevel:
                            return Strings.GetString("STR_RC_ASGNED_TO_APPRLEVEL");
                        case LogAction.ApprovalLevelSkipped:
                            return Strings.GetString("STR_RC_SKIPPED_APPRLEVEL");
                        case LogAction.RemovedFromApprovalProcess:
                            return Strings.GetString("STR_RC_REMOVED_FROM_PROCESS");
                        case LogAction.SentToPreviousApprovalLevel:
                            return Strings.GetString("STR_RC_SENT_TO_PREV_APPRLEVEL");
                        case LogAction.ItemApproved:
                            return Strings.GetString("STR_RC_ITEM_APPROVED");
                        case LogAction.ItemRejected:
                            return Strings.GetString("STR_RC_ITEM_REJECTED");
                        case LogAction.ItemAutoApproved:
                            return Strings.GetString("STR_RC_ITEM_AUTO_APPROVED");
                        case LogAction.ApprovalsForwarded:
                            return Strings.GetString("STR_RC_SKIPPED_APPROVALS");
                    }
                }
                else if (Action == (long)ApprovalAuditLog.Action.User)
                {
                    switch ((SubAction_User)SubAction)
                    {
                        case LogAction_User.ApprovalAssignedToUser:
                            // The same sub-action gets two names, depending on a flag stored in
                            // the row's flags column. With
                            // LastAuditEntryWasApprovedByUserWithApproveOnReassignRight set, it
                            // uses the auto-approved text, otherwise the plain assigned text.
                            return FlagUtility.IsFlagSet(DataObject.flags, WorkItemApprovalLogFlags.LastAuditEntryWasApprovedByUserWithApproveOnReassignRight)
                                       ? Strings.GetString("STR_RC_USERASNED_AUTOAPPRD")
                                       : Strings.GetString("STR_RC_USER_ASSIGNED");
                        case LogAction_User.ApprovalAssignedToNonReassignUser:
                            return Strings.GetString("STR_RC_USER_ASSIGNED_MUSTAPPR");
                        case LogAction_User.ApprovalReassignedToUserFromUser:
                            return Strings.GetString("STR_RC_REPLACED_USER");
                        case LogAction_User.ApprovalReassignedToNonReassignUserFromUser:
                            return Strings.GetString("STR_RC_REPLACED_USER_MUSTAPPR");
                        case LogAction_User.ApprovalApprovedByUser:
                            return Strings.GetString("STR_RC_USER_APPROVED_ITEM");
                        case LogAction_User.ApprovalRejectedByUser:
                            return Strings.GetString("STR_RC_USER_REJECTED_ITEM");
                        case LogAction_User.ApproverShiftedApprovalToUser:
                            return Strings.GetString("STR_RC_USER_DELEGATION");
                        case LogAction_User.ApprovalReassignedToUserByEscalation:
                            return Strings.GetString("STR_RC_ESCALATED_USER");
                        case LogAction_User.ApprovalReassignedToNonReassignUserByEscalation:
                            return Strings.GetString("STR_RC_ESCALATED_USER_MUSTAPPR");
                    }
                }
                else if (Action == (long)ApprovalAuditLog.Action.StatusChanged)
                {
                    switch ((SubAction_StatusChanged)SubAction)
                    {
                        case LogAction_StatusChanged.ApproverInfoChangedApprovalRevertsToPending:
                            return Strings.GetString("STR_RC_USER_APPR_STATUS_CHANGED");
                        case LogAction_StatusChanged.ApprovalMarkedAsApprovedBySystem:
                            return Strings.GetString("STR_RC_APPROVED_BY_SYSTEM");
                    }
                }
                else if (Action == (long)ApprovalAuditLog.Action.CustomLogEntry)
                {
                    // CustomLogEntry has a single sub-action. Any other value falls through to the
                    // unknown-action text.
                    if ((SubAction_CustomLogEntry)SubAction == SubAction_CustomLogEntry.CustomMessage)
                    {
                        return Strings.GetString("STR_RC_CUSTOM_ENTRY");
                    }
                }
                else if (Action == (long)ApprovalAuditLog.Action.Error)
                {
                    // Error entries name the failure here, and MessageDisplayText supplies the
                    // ids, names or stored message that give the detail.
                    switch ((SubAction_Error)SubAction)
                    {
                        case SubAction_Error.ApprovalPathSkippedDueToRuleFailure:
                            return Strings.GetString("STR_RC_APPRPATH_EVAL_FAILED");
                        case SubAction_Error.ApprovalLevelSkippedDueToRuleFailure:
                            return Strings.GetString("STR_RC_APPRLEVEL_EVAL_FAILED");
                        case SubAction_Error.ApproverTypeRuleFailure:
                            return Strings.GetString("STR_RC_APPRUSERRULE_EVAL_FAILED");
                        case SubAction_Error.DocTypeInvalidForApprovalProcess:
                            return Strings.GetString("STR_RC_INVALID_DOCTYPE_FOR_APPRPROCESS");
                        case SubAction_Error.UserOrRoleInvalidForApprovalProcess:
                            return Strings.GetString("STR_RC_INVALID_ROLE_USER");
                        case SubAction_Error.ApprovalRoleScriptFailed:
                            return Strings.GetString("STR_RC_APPRROLE_SCRIPT_FAILED");
                        case SubAction_Error.SentToPreviousApprovalLevelFailed:
                            return Strings.GetString("STR_RC_SENDING_TO_PREV_LEVEL_FAILED");
                        case SubAction_Error.UserDeletedInIml:
                            return Strings.GetString("STR_RC_APPR_USR_DELETED");
                        case SubAction_Error.RoleHasNoUsers:
                            return Strings.GetString("STR_RC_APPR_ROLE_EMPTY");
                        case SubAction_Error.AssignmentWorkFailed:
                            return Strings.GetString("STR_RC_WAM_ASSIGNMENT_WORK_FAILED");
                    }
                }
                return Strings.GetString("STR_RC_UNKNOWNACTION");
            }
        }

        /// <inheritdoc />
        /// <remarks>
        /// The returned message will differ based on the log entry
        /// </remarks>
        public string MessageDisplayText
        {
            // Builds the detail line for the same pair, using ids stored in the row. Unlike the
            // event name, an unmatched pair returns an empty string. This includes pairs that do
            // have an event name but no case here, such as ItemApproved, ItemRejected,
            // RemovedFromApprovalProcess, ApprovalsForwarded and ApproverTypeRuleFailure.
            get
            {
                if (Action == (long)ApprovalAuditLog.Action.Item)
                {
                    switch ((SubAction_Item)SubAction)
                    {
                        case LogAction.ItemAutoApproved:
                            // Auto-approval uses the auto-approval path collection of the process
                            // rather than the regular paths. The same path id is looked up in a
                            // different set.
                            return GetAutoApprovalPathName(
                                DataObject.approvalprocnum,
                                DataObject.approvalpathnum);
                        case LogAction.AssignedToApprovalPath:
                            return GetApprovalPathName(
                                DataObject.approvalprocnum,
                                DataObject.approvalpathnum);
                        case LogAction.AssignedToApprovalLevel:
                            return GetApprovalLevelName(
                                DataObject.approvalprocnum,
                                DataObject.approvalpathnum,
                                DataObject.approvallevelnum);
                        case LogAction.ApprovalLevelSkipped:
                            // Wraps the level name in a has-no-approvers message. When the level
                            // is gone, the deleted-level text is wrapped instead.
                            return Strings.GetString(
                                "STR_RC_PARM_HAS_NO_APPRS",
                                GetApprovalLevelName(
                                    DataObject.approvalprocnum,
                                    DataObject.approvalpathnum,
                                    DataObject.approvallevelnum));
                        case LogAction.SentToPreviousApprovalLevel:
                            // Source level comes from approvallevelnum and target level from
                            // extrainfo1. For example, level 3 sent back to level 1 gives the name
                            // of 3 and then the name of 1, placed into STR_RC_APPR_PARAM_TO_PARAM.
                            var levelName = GetApprovalLevelName(
                                    DataObject.approvalprocnum,
                                    DataObject.approvalpathnum,
                                    DataObject.approvallevelnum);
                            var toLevelName = GetApprovalLevelName(
                                DataObject.approvalprocnum,
                                DataObject.approvalpathnum,
                                DataObject.extrainfo1);
                            return Strings.GetString(
                                "STR_RC_APPR_PARAM_TO_PARAM",
                                levelName,
                                toLevelName);
                        case LogAction.AssignedToFirstApprovalLevel:
                            // No ids are resolved here. The first level is described by the same
                            // fixed text that GetApprovalLevelName uses for a rule-less first
                            // level.
                            return Strings.GetString("STR_RC_ALWAYS_USE_THIS_LVL");
                    }
                }
                else if (Action == (long)ApprovalAuditLog.Action.User)
                {
                    switch ((SubAction_User)SubAction)
                    {
                        case LogAction_User.ApprovalAssignedToUser:
                        case LogAction_User.ApprovalAssignedToNonReassignUser:
                            // Extrainfo1 holds the user id. GetApproverUserName gives an empty
                            // string for an unknown user but throws through its guard on a
                            // negative id.
                            return GetApproverUserName(DataObject.extrainfo1);
                        case LogAction_User.ApprovalReassignedToUserFromUser:
                        case LogAction_User.ApprovalReassignedToNonReassignUserFromUser:
                            // Reassignment, delegation and escalation all read the from-user in
                            // extrainfo1 and the to-user in extrainfo2. Delegation differs only in
                            // its format string.
                            var fromUserName = GetApproverUserName(DataObject.extrainfo1);
                            var toUserName = GetApproverUserName(DataObject.extrainfo2);
                            return Strings.GetString("STR_RC_APPR_PARAM_TO_PARAM", fromUserName, toUserName);
                        case LogAction_User.ApprovalApprovedByUser:
                        case LogAction_User.ApprovalRejectedByUser:
                            return GetApproverUserName(DataObject.extrainfo1);
                        case LogAction_User.ApproverShiftedApprovalToUser:
                            var fromUsr = GetApproverUserName(DataObject.extrainfo1);
                            var toUsr = GetApproverUserName(DataObject.extrainfo2);
                            return Strings.GetString("STR_RC_USR_DELEGATING_APPR_TO_USR", fromUsr, toUsr);
                        case LogAction_User.ApprovalReassignedToUserByEscalation:
                        case LogAction_User.ApprovalReassignedToNonReassignUserByEscalation:
                            var fromUser = GetApproverUserName(DataObject.extrainfo1);
                            var toUser = GetApproverUserName(DataObject.extrainfo2);
                            return Strings.GetString("STR_RC_APPR_PARAM_TO_PARAM", fromUser, toUser);
                    }
                }
                else if (Action == (long)ApprovalAuditLog.Action.StatusChanged)
                {

                    switch ((SubAction_StatusChanged)SubAction)
                    {
                        case LogAction_StatusChanged.ApproverInfoChangedApprovalRevertsToPending:
                            var username = GetApproverUserName(DataObject.extrainfo1);
                            // The old and new statuses are stored as longs in extrainfo2 and
                            // extrainfo3 and cast back to ApprovalStatusType. The workflow
                            // approval service then turns each one into display text.
                            var oldStatus = (ApprovalStatusType)DataObject.extrainfo2;
                            var newStatus = (ApprovalStatusType)DataObject.extrainfo3;
                            return Strings.GetString(
                                "STR_RC_USR_PARM_FROM_PARM_TO_PARM",
                                username,
                                _workflowApprovalService.GetApprovalStatusTypeDisplayText(oldStatus, false),
                                _workflowApprovalService.GetApprovalStatusTypeDisplayText(newStatus, false));
                        case LogAction_StatusChanged.ApprovalMarkedAsApprovedBySystem:
                            var user = GetApproverUserName(DataObject.extrainfo1);
                            // Unlike SentToPreviousApprovalLevel, the level id here is taken from
                            // extrainfo2, because extrainfo1 already holds the user id.
                            var levelName = GetApprovalLevelName(
                                DataObject.approvalprocnum,
                                DataObject.approvalpathnum,
                                DataObject.extrainfo2);
                            return Strings.GetString("STR_RC_USER_APPROVED_ON_LEVEL_PARM", user, levelName);
                    }
                }
                else if (Action == (long)ApprovalAuditLog.Action.CustomLogEntry)
                {
                    if((SubAction_CustomLogEntry)SubAction == SubAction_CustomLogEntry.CustomMessage)
                    {
                        // Returns the stored message column unchanged. OnBeforeSave fills that
                        // column from CustomMessage, so the entry shows whatever text was set
                        // before saving.
                        return DataObject.approvaleventmessage;
                    }
                }
                else if (Action == (long)ApprovalAuditLog.Action.Error)
                {
                    switch ((SubAction_Error)SubAction)
                    {
                        case SubAction_Error.ApprovalPathSkippedDueToRuleFailure:
                            // Both rule-failure cases show only the rule name, looked up through
                            // the overload that fetches the process by id. A missing process or
                            // rule yields an empty string.
                            return GetApprovalRuleName(
                                DataObject.approvalprocnum,
                                DataObject.approvalrulenum);
                        case SubAction_Error.ApprovalLevelSkippedDueToRuleFailure:
                            return GetApprovalRuleName(
                                DataObject.approvalprocnum,
                                DataObject.approvalrulenum);
                        case SubAction_Error.DocTypeInvalidForApprovalProcess:
                            // The document type is found by the id in extrainfo2 within the
                            // datasource's document types. A missing type gives an empty string
                            // instead of a deleted text.
                            var docType = _documentTypeProvider
                                            .GetDocumentTypes(DataSourceName)
                                            .Find(DataObject.extrainfo2);
                            return docType == null ? string.Empty : docType.Name;
                        case SubAction_Error.UserOrRoleInvalidForApprovalProcess:
                            // Extrainfo1 is read as an approval role id, and the stored message
                            // column supplies the detail shown next to the role name.
                            var role = _approvalRoleProvider.GetApprovalRole(
                                DataSourceName,
                                DataObject.extrainfo1);
                            return Strings.GetString(
                                "STR_RC_INVALID_ROLE_USER_DETAILS",
                                role == null ? string.Empty : role.Name,
                                DataObject.approvaleventmessage);
                        case SubAction_Error.ApprovalRoleScriptFailed:
                            var failedRole = _approvalRoleProvider.GetApprovalRole(
                                DataSourceName,
                                DataObject.extrainfo1);
                            return Strings.GetString(
                                "STR_RC_APPRROLE_EXECSCRIPT_FAILED",
                                failedRole == null ? string.Empty : failedRole.Name,
                                DataObject.approvaleventmessage);
                        case SubAction_Error.SentToPreviousApprovalLevelFailed:
                            // Raw ids are passed to the format string, extrainfo2 first and then
                            // extrainfo1, with no name lookup.
                            return Strings.GetString(
                                "STR_RC_NONEXISTENT_USER_WHEN_SENDING_WORKITEM_TO_PREV_LEVEL",
                                DataObject.extrainfo2,
                                DataObject.extrainfo1);
                        case SubAction_Error.UserDeletedInIml:
                            // The user name is taken from the stored message text rather than from
                            // the user cache.
                            var userName = DataObject.approvaleventmessage;
                            return Strings.GetString(
                                "STR_RC_USERID_PARAM_NAME_PARAM",
                                DataObject.extrainfo1,
                                userName);
                        case SubAction_Error.RoleHasNoUsers:
                            var emptyRole = _approvalRoleProvider.GetApprovalRole(
                                DataSourceName,
                                DataObject.extrainfo1);
                            // When the role is not found this passes null to the format string,
                            // where the other role branches pass an empty string.
                            return Strings.GetString("STR_RC_APPR_ROLE_EMPTY_DETAILS", emptyRole?.Name);
                        case SubAction_Error.AssignmentWorkFailed:
                            // The queue id is in extrainfo2, and a queue that is not an
                            // IApprovalQueue is treated as missing. The pre-assignment task list
                            // is chosen only when its ID equals extrainfo1; otherwise the
                            // post-assignment list is used without checking its ID. For example,
                            // with pre list ID 7 and extrainfo1 9, the post list's name is shown.
                            var destQueue = _queueProvider.GetQueue(
                                DataSourceName,
                                DataObject.extrainfo2) as IApprovalQueue;
                            ITaskList taskList = null;
                            if (destQueue != null)
                                taskList =
                                    destQueue.PreAssignmentWorkTaskList != null &&
                                    destQueue.PreAssignmentWorkTaskList.ID == DataObject.extrainfo1
                                        ? destQueue.PreAssignmentWorkTaskList
                                        : destQueue.PostAssignmentWorkTaskList;
                            return Strings.GetString(
                                "STR_RC_WAM_ASSIGNMENT_WORK_FAILED_DETAIL",
                                taskList == null ? string.Empty : taskList.Name,
                                destQueue == null ? string.Empty : destQueue.Name,
                                DataObject.approvaleventmessage);
                    }
                }
                // Also reached when Action has no branch at all, so callers get an empty detail
                // rather than an error.
                return string.Empty;
            }
        }

        /// <inheritdoc />
        public void SetWorkItem(IWorkItem workitem)
        {
            // Copies the work item's id, class id and type into the content columns. These are the
            // only writes to those private setters, so an entry that is never given a work item
            // keeps whatever the row already held.
            Guard.VerifyArgumentNotNull(workitem, nameof(workitem));
            ContentID = workitem.ID;
            ContentClassID = workitem.ClassID;
            ContentType = workitem.WorkItemType;
        }

        /// <inheritdoc />
        string IApprovalLogEntry.CustomMessage
        {
            // Explicit interface pass-through to the base CustomMessage. The text reaches the row
            // only through OnBeforeSave.
            get => base.CustomMessage;
            set => base.CustomMessage = value;
        }

        /// <inheritdoc />
        void IApprovalLogEntry.Save()
        {
            // Explicit interface pass-through that lets interface holders save without seeing the
            // base class.
            base.Save();
        }
        #endregion

        /// <inheritdoc />
        protected sealed override long UserId
        {
            // The sealed overrides below connect the base audit fields to this table's columns.
            // Subclasses cannot redirect them.
            set => DataObject.usernum = value;
        }

        /// <inheritdoc />
        protected sealed override long WorkstationId
        {
            // The workstation id is stored in the registernum column.
            set => DataObject.registernum = value;
        }

        /// <inheritdoc />
        protected sealed override DateTime LogTime
        {
            // Writes logdate, which the public DateTime property reads back.
            set => DataObject.logdate = value;
        }

        /// <inheritdoc />
        protected sealed override long SeverityFlag
        {
            set => DataObject.severityflag = value;
        }

        /// <inheritdoc />
        protected sealed override long TraceLvl
        {
            set => DataObject.tracelevel = value;
        }

        /// <inheritdoc />
        protected sealed override long Action
        {
            // Stored as a long. Display logic compares it with the ApprovalAuditLog.Action values
            // cast to long.
            get => DataObject.actionnum;
            set => DataObject.actionnum = value;
        }

        /// <inheritdoc />
        protected sealed override long SubAction
        {
            // Read through the enum chosen by Action, so the stored number is only meaningful
            // together with actionnum.
            get => DataObject.subactionnum;
            set => DataObject.subactionnum = value;
        }

        /// <inheritdoc />
        protected override void OnBeforeSave()
        {
            // Copies CustomMessage into approvaleventmessage. This column is what
            // MessageDisplayText returns for custom entries and what several error branches show
            // as detail.
            DataObject.approvaleventmessage = CustomMessage;
        }

        /// <summary>
        /// Casts SubAction to the Item enum without checking that Action is Item. For other actions
        /// the result is just the same number read as an Item sub-action.
        /// </summary>
        internal LogAction GetSubActionItem()
        {
            return (LogAction)SubAction;
        }

        /// <summary>
        /// Get the user name for the given user ID. If the user does not exists will return empty string.
        /// </summary>
        /// <param name="userID">the user id of the user to get the name for.</param>
        /// <returns>the display name of the user, or an empty string if the user is not found</returns>
        internal string GetApproverUserName(long userID)
        {
            // Zero passes the guard and is simply looked up. Only negative ids throw. Names come
            // from the cached user info for this entry's datasource.
            Guard.VerifyArgumentGreaterThanEqualZero(userID, nameof(userID));

            IUserInfo user = CachedUserInfoProvider
                .GetCachedUserInfo(DataSourceName)
                .Find(userID);

            if (user != null)
            {
                return user.DisplayName;
            }
            return string.Empty;
        }

        /// <summary>
        /// Get the name of the approval level
        /// </summary>
        /// <param name="processID">the process the path belongs to</param>
        /// <param name="pathID">the path id</param>
        /// <param name="levelID">the level id</param>
        /// <returns>the name of the level if it is found, otherwise a deleted-level text (could be empty)</returns> 
        internal string GetApprovalLevelName(long processID, long pathID, long levelID)
        {
            // Walks from process to path to level. If the level has a rule id above zero, its name
            // is that rule's name. Otherwise a level at index 0 of the ordered levels gets the
            // always-use-this-level text.
            Guard.VerifyArgumentGreaterThanEqualZero(processID, nameof(processID));
            Guard.VerifyArgumentGreaterThanEqualZero(pathID, nameof(pathID));
            Guard.VerifyArgumentGreaterThanEqualZero(levelID, nameof(levelID));

            var levelName = string.Empty;
            var process = _approvalProcProvider.GetApprovalProcess(
                                DataSourceName,
                                processID);

            if (process != null)
            {
                IApprovalPath path;
                if (process.TryGetApprovalPath(pathID, out path))
                {
                    IApprovalLevel level;
                    if (path.TryGetApprovalLevel(levelID, out level))
                    {
                        if(level.ApprovalRuleID > 0)
                            levelName = GetApprovalRuleName(process, level.ApprovalRuleID);
                        else if (path.OrderedApprovalLevels.IndexOf(level) == 0)
                            levelName = Strings.GetString("STR_RC_ALWAYS_USE_THIS_LVL");
                    }
                }

                // Applies only when the process was found. A positive level id that produced no
                // name gets the deleted-level text, and this also covers a level that exists but
                // has no rule and is not first, or whose rule cannot be found. With level id 0 the
                // result stays empty.
                if (levelID > 0 && Meldanix.StringUtils.IsNullOrEmpty(levelName))
                    levelName = Strings.GetString("STR_RC_APPROVAL_LEVEL_DELETED");
            }
            return levelName;
        }

        /// <summary>
        /// Get the name of a auto-approval path.
        /// </summary>
        /// <param name="processID">the process the path belongs to.</param>
        /// <param name="pathID">the path id.</param>
        /// <returns>the name of the path if it is found, otherwise a deleted-path text (could be empty).</returns>
        internal string GetAutoApprovalPathName(long processID, long pathID)
        {
            // Same fallback as for regular paths, but it searches the auto-approval paths. The
            // path's rule id goes through the rule-name guard, so a negative rule id on a found
            // path throws.
            Guard.VerifyArgumentGreaterThanEqualZero(processID, nameof(processID));
            Guard.VerifyArgumentGreaterThanEqualZero(pathID, nameof(pathID));


            var pathName = string.Empty;

            var process = _approvalProcProvider.GetApprovalProcess(
                                DataSourceName,
                                processID);

            if (process != null)
            {
                IAutoApprovalPath path;
                if (process.TryGetAutoApprovalPath(pathID, out path))
                {
                    // An auto-approval path has no name of its own here; it is shown by the name
                    // of its approval rule.
                    pathName = GetApprovalRuleName(process, path.ApprovalRuleID);
                }

                if (pathID > 0 && Meldanix.StringUtils.IsNullOrEmpty(pathName))
                    pathName = Strings.GetString("STR_RC_APPROVAL_PATH_DELETED");
            }

            return pathName;
        }

        /// <summary>
        /// Get the name of an approval path.
        /// </summary>
        /// <param name="processID">the process the path belongs to.</param>
        /// <param name="pathID">the path id.</param>
        /// <returns>the name of the path if it is found, otherwise a deleted-path text (could be empty).</returns>
        internal string GetApprovalPathName(long processID, long pathID)
        {
            // The name is that of the path's approval rule. A missing process returns empty, and a
            // found process with a positive path id but no resolvable name returns the
            // deleted-path text.
            Guard.VerifyArgumentGreaterThanEqualZero(processID, nameof(processID));
            Guard.VerifyArgumentGreaterThanEqualZero(pathID, nameof(pathID));


            var pathName = string.Empty;

            var process = _approvalProcProvider.GetApprovalProcess(
                                DataSourceName,
                                processID);

            if (process != null)
            {
                IApprovalPath path;
                if (process.TryGetApprovalPath(pathID, out path))
                {
                    pathName = GetApprovalRuleName(process, path.ApprovalRuleID);
                }

                if (pathID > 0 && Meldanix.StringUtils.IsNullOrEmpty(pathName))
                    pathName = Strings.GetString("STR_RC_APPROVAL_PATH_DELETED");
            }

            return pathName;
        }

        /// <summary>
        /// Get the name of an approval rule.
        /// </summary>
        /// <param name="processID">the process the rule belongs to.</param>
        /// <param name="ruleID">the rule id.</param>
        /// <returns>the name of the rule if it is found, otherwise an empty string.</returns>
        private string GetApprovalRuleName(long processID, long ruleID)
        {
            // Fetches the process by id and then looks up the rule. Used by the error branches,
            // which only have the stored ids; a missing process or rule gives an empty string.
            Guard.VerifyArgumentGreaterThanEqualZero(processID, nameof(processID));
            Guard.VerifyArgumentGreaterThanEqualZero(ruleID, nameof(ruleID));

            var process = _approvalProcProvider.GetApprovalProcess(
                            DataSourceName,
                            processID);
            IApprovalRule rule;
            if (process != null && process.TryGetApprovalRule(ruleID, out rule))
            {
                return rule.Name;
            }
            return string.Empty;
        }

        /// <summary>
        /// Get the name of an approval rule.
        /// </summary>
        /// <param name="process">the process the rule belongs to.</param>
        /// <param name="ruleID">the rule id.</param>
        /// <returns>the name of the rule if it is found, otherwise an empty string.</returns>
        private string GetApprovalRuleName(IApprovalProcess process, long ruleID)
        {
            // Overload for callers that already hold the process, which avoids a second provider
            // lookup. It throws on a null process instead of returning empty.
            Guard.VerifyArgumentNotNull(process, nameof(process));
            Guard.VerifyArgumentGreaterThanEqualZero(ruleID, nameof(ruleID));


            IApprovalRule rule;
            if (process.TryGetApprovalRule(ruleID, out rule))
            {
                return rule.Name;
            }
            return string.Empty;
        }
    }

    /// <summary>
    /// An audit entry recording that a work item was assigned to its first approval level.
    /// </summary>
    public class ItemAssignedToFirstApprovalLevelLogEntry : ApprovalLogEntry
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public ItemAssignedToFirstApprovalLevelLogEntry()
            : base()
        {
            // Set after the base constructor has resolved the providers. The message for this
            // entry is fixed text that needs no ids, so only the content columns and the save
            // remain to be filled in.
            Action = (long)ApprovalAuditLog.Action.Item;
            SubAction = (long)SubAction_Item.AssignedToFirstApprovalLevel;
        }
    }

    /// <summary>
    /// An audit entry recording that a work item was assigned to an approval path.
    /// </summary>
    public class ItemAssignedToApprovalPathLogEntry : ApprovalLogEntry
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public ItemAssignedToApprovalPathLogEntry()
            : base()
        {
            // The message for this sub-action resolves ProcessID and PathID through
            // GetApprovalPathName, so both should be set before the entry is displayed.
            Action = (long)ApprovalAuditLog.Action.Item;
            SubAction = (long)SubAction_Item.AssignedToApprovalPath;
        }
    }

    /// <summary>
    /// Represents a audit entry for a custom message.
    /// </summary>
    public class CustomLogEntry : ApprovalLogEntry
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public CustomLogEntry()
        {
            // Display for this entry comes entirely from approvaleventmessage. CustomMessage has
            // to be set before saving so that OnBeforeSave copies it into the row.
            Action = (long)ApprovalAuditLog.Action.CustomLogEntry;
            SubAction = (long)SubAction_CustomLogEntry.CustomMessage;
        }
    }
}
