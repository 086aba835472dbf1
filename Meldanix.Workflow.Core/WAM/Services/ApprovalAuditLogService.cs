/*
 * Records approval-workflow audit events for a work item and reads them back. Each Create method
 * checks session and workItem for null, casts the session to Core.Session, and asks
 * Core.Audit.AuditEntry.NewEntry for an entry of one event type. It then copies the work item and
 * the process, path, level and rule ids onto that entry, puts event-specific values in the generic
 * ExtraInfo slots or CustomMessage, and calls Save last. GetLogEntries is the only reader: it goes
 * through a data-access service that is resolved from the service provider on first use.
 */
using Meldanix;
using Meldanix.Workflow.Core.WAM.Audit;
using Meldanix.Workflow.Data;
using Meldanix.Workflow.Shared;
using Meldanix.Workflow.Shared.WAM;
using Meldanix.Workflow.WAM;
using Microsoft.Extensions.DependencyInjection;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Threading;

namespace Meldanix.Workflow.Core.WAM.Services
{
    using Core = Meldanix.Core;

    /// <summary>
    /// Holds no per-call state: apart from the lazily resolved data access, every method works only
    /// on its arguments, so one instance can serve all callers.
    /// </summary>
    [DependencyInjected(ServiceLifetime.Singleton, typeof(IApprovalAuditLogService))]
    internal class ApprovalAuditLogService : IApprovalAuditLogService
    {
        /// <summary>
        /// Kept so the lazy factory below can resolve the data-access service after construction
        /// rather than during it.
        /// </summary>
        private readonly IServiceProvider _serviceProvider;
        /// <summary>
        /// Resolved on first access to Value, which only GetLogEntries does. With
        /// LazyThreadSafetyMode.PublicationOnly, several threads may run the factory at the same
        /// time and the first result to finish is kept for everyone. An exception from the factory
        /// is not cached, so a failed resolution is tried again on the next access.
        /// </summary>
        private readonly Lazy<IApprovalsDataAccess> _approvalsDataAccess;

        /// <summary>
        /// Takes the provider itself instead of IApprovalsDataAccess, so building this service
        /// never triggers resolution of the data-access layer.
        /// </summary>
        public ApprovalAuditLogService(IServiceProvider serviceProvider)
        {
            Guard.VerifyArgumentNotNull(serviceProvider, nameof(serviceProvider), null);
            _serviceProvider = serviceProvider;
            _approvalsDataAccess = new Lazy<IApprovalsDataAccess>(
                valueFactory: () => _serviceProvider.GetRequiredService<IApprovalsDataAccess>(),
                mode: LazyThreadSafetyMode.PublicationOnly);
        }

        /// <summary>
        /// Writes the event for a work item being placed on an approval path, recording only the
        /// process and path ids.
        /// </summary>
        public void CreateItemAssignedToApprovalPathEntry(ISession session, IWorkItem workItem, long processID, long pathID)
        {
            // The only argument checks are for null session and workItem. The ids go to
            // Guard.DoNotVerify rather than a range check, so zero or negative ids reach the entry
            // as given. This is unlike GetLogEntries, which rejects a processID that is not above
            // zero.
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(workItem, nameof(workItem));
            Guard.DoNotVerify(processID);
            Guard.DoNotVerify(pathID);

            // The explicit cast throws InvalidCastException when the ISession passed in is not a
            // Core.Session. Callers must hand in the concrete core session, not another ISession
            // implementation.
            ItemAssignedToApprovalPathLogEntry logEntry =
                Core.Audit.AuditEntry.NewEntry<ItemAssignedToApprovalPathLogEntry>((Core.Session)session);
            logEntry.SetWorkItem(workItem);
            logEntry.ProcessID = processID;
            logEntry.PathID = pathID;
            // Save is called last, so every property assigned above is already on the entry when
            // it runs. Any new field must be set before this call.
            logEntry.Save();
        }

        /// <summary>
        /// Same shape as the approval-level entry below, but with a distinct entry type, so readers
        /// can tell arrival at a path's first level from moving to a later one.
        /// </summary>
        public void CreateItemAssignedToFirstApprovalLevelEntry(ISession session, IWorkItem workItem,
            long processID, long pathID, long levelID)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(workItem, nameof(workItem));
            Guard.DoNotVerify(processID);
            Guard.DoNotVerify(pathID);
            Guard.DoNotVerify(levelID);

            ItemAssignedToFirstApprovalLevelLogEntry logEntry = Core.Audit.AuditEntry
                .NewEntry<ItemAssignedToFirstApprovalLevelLogEntry>((Core.Session)session);
            logEntry.SetWorkItem(workItem);
            logEntry.ProcessID = processID;
            logEntry.PathID = pathID;
            // LevelID is the level the item was placed on.
            logEntry.LevelID = levelID;
            logEntry.Save();
        }

        /// <summary>
        /// Records the item moving onto an approval level, holding process, path and level ids in
        /// their dedicated properties with no ExtraInfo values.
        /// </summary>
        public void CreateItemAssignedToApprovalLevelEntry(ISession session, IWorkItem workItem,
            long processID, long pathID, long levelID)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(workItem, nameof(workItem));
            Guard.DoNotVerify(processID);
            Guard.DoNotVerify(pathID);
            Guard.DoNotVerify(levelID);

            ItemAssignedToApprovalLevelLogEntry logEntry =
                Core.Audit.AuditEntry.NewEntry<ItemAssignedToApprovalLevelLogEntry>((Core.Session)session);
            logEntry.SetWorkItem(workItem);
            logEntry.ProcessID = processID;
            logEntry.PathID = pathID;
            logEntry.LevelID = levelID;
            logEntry.Save();
        }

        /// <summary>
        /// Records that a level was passed over. LevelID names the skipped level, not the level the
        /// item ends up on.
        /// </summary>
        public void CreateItemSkippedApprovalLevelEntry(ISession session, IWorkItem workItem, long processID,
            long pathID, long levelID)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(workItem, nameof(workItem));
            Guard.DoNotVerify(processID);
            Guard.DoNotVerify(pathID);
            Guard.DoNotVerify(levelID);

            ItemSkippedApprovalLevelLogEntry logEntry = Core.Audit.AuditEntry
                .NewEntry<ItemSkippedApprovalLevelLogEntry>((Core.Session)session);
            logEntry.SetWorkItem(workItem);
            logEntry.ProcessID = processID;
            logEntry.PathID = pathID;
            logEntry.LevelID = levelID;
            logEntry.Save();
        }

        /// <summary>
        /// Records only the process id. Path and level stay at whatever NewEntry gives them,
        /// because removal is not tied to one path or level.
        /// </summary>
        public void CreateItemRemovedFromProcessEntry(ISession session, IWorkItem workItem, long processID)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(workItem, nameof(workItem));
            Guard.DoNotVerify(processID);

            ItemRemovedFromProcessLogEntry logEntry =
                Core.Audit.AuditEntry.NewEntry<ItemRemovedFromProcessLogEntry>((Core.Session)session);
            logEntry.SetWorkItem(workItem);
            logEntry.ProcessID = processID;
            logEntry.Save();
        }

        /// <summary>
        /// Records a move back to an earlier level. The current level goes in the normal LevelID
        /// property and the target level goes in ExtraInfo1. For example, currentLevelID 7 and
        /// previousLevelID 3 give LevelID 7 and ExtraInfo1 3.
        /// </summary>
        public void CreateItemSentToPreviousApprovalLevelEntry(ISession session, IWorkItem workItem, long processID,
            long pathID, long currentLevelID, long previousLevelID)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(workItem, nameof(workItem));
            Guard.DoNotVerify(processID);
            Guard.DoNotVerify(pathID);
            Guard.DoNotVerify(currentLevelID);
            Guard.DoNotVerify(previousLevelID);

            ItemSentToPreviousApprovalLevelLogEntry logEntry = Core.Audit.AuditEntry
                .NewEntry<ItemSentToPreviousApprovalLevelLogEntry>((Core.Session)session);
            logEntry.SetWorkItem(workItem);
            logEntry.ProcessID = processID;
            logEntry.PathID = pathID;
            logEntry.LevelID = currentLevelID;
            // ExtraInfo1 is a generic slot whose meaning depends on the entry type. Here it holds
            // the level being returned to.
            logEntry.ExtraInfo1 = previousLevelID;
            logEntry.Save();
        }

        /// <summary>
        /// Records the final approval of the item on a path. ExtraInfo1 carries the queue id the
        /// approved item is sent to, and no level is set.
        /// </summary>
        public void CreateItemApprovedEntry(ISession session, IWorkItem workItem, long processID, long pathID,
            long approvedQueueID)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(workItem, nameof(workItem));
            Guard.DoNotVerify(processID);
            Guard.DoNotVerify(pathID);
            Guard.DoNotVerify(approvedQueueID);

            ItemApprovedLogEntry logEntry = Core.Audit.AuditEntry.NewEntry<ItemApprovedLogEntry>((Core.Session)session);
            logEntry.SetWorkItem(workItem);
            logEntry.ProcessID = processID;
            logEntry.PathID = pathID;
            logEntry.ExtraInfo1 = approvedQueueID;
            logEntry.Save();
        }

        /// <summary>
        /// Mirror of CreateItemApprovedEntry for rejection. ExtraInfo1 holds the queue for rejected
        /// items.
        /// </summary>
        public void CreateItemRejectedEntry(ISession session, IWorkItem workItem, long processID, long pathID,
            long rejectedQueueID)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(workItem, nameof(workItem));
            Guard.DoNotVerify(processID);
            Guard.DoNotVerify(pathID);
            Guard.DoNotVerify(rejectedQueueID);

            ItemRejectedLogEntry logEntry = Core.Audit.AuditEntry.NewEntry<ItemRejectedLogEntry>((Core.Session)session);
            logEntry.SetWorkItem(workItem);
            logEntry.ProcessID = processID;
            logEntry.PathID = pathID;
            logEntry.ExtraInfo1 = rejectedQueueID;
            logEntry.Save();
        }

        /// <summary>
        /// The auto-approval path id is stored in the ordinary PathID property and the queue id in
        /// ExtraInfo1. This matches the layout of the approved and rejected entries, so the three
        /// can be read the same way.
        /// </summary>
        public void CreateItemAutoApprovedEntry(ISession session, IWorkItem workItem, long processID,
            long autoApprovalPathID, long autoApprovalQueueID)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(workItem, nameof(workItem));
            Guard.DoNotVerify(processID);
            Guard.DoNotVerify(autoApprovalPathID);
            Guard.DoNotVerify(autoApprovalQueueID);

            ItemAutoApprovedLogEntry logEntry = Core.Audit.AuditEntry.NewEntry<ItemAutoApprovedLogEntry>((Core.Session)session);
            logEntry.SetWorkItem(workItem);
            logEntry.ProcessID = processID;
            logEntry.PathID = autoApprovalPathID;
            logEntry.ExtraInfo1 = autoApprovalQueueID;
            logEntry.Save();
        }

        /// <summary>
        /// Writes the work item and process id only. None of the other parameters is assigned to
        /// the entry.
        /// </summary>
        public void CreateItemSkippedApprovalProcessEntry(ISession session, IWorkItem workItem, long processID,
            long defaultQueueID)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(workItem, nameof(workItem));
            Guard.DoNotVerify(processID);
            Guard.DoNotVerify(defaultQueueID);

            ItemSkippedApprovalProcessLogEntry logEntry =
                Core.Audit.AuditEntry.NewEntry<ItemSkippedApprovalProcessLogEntry>((Core.Session)session);
            logEntry.SetWorkItem(workItem);
            logEntry.ProcessID = processID;
            logEntry.Save();
        }

        /// <summary>
        /// Records a user being assigned as an approver. mustApprove picks between two entry types,
        /// and assignAs is turned into boolean flags rather than stored as the enum.
        /// </summary>
        public void CreateApprovalUserAssignedEntry(ISession session, IWorkItem workItem, long processID,
            long pathID, long levelID, long userID, AssignApproversAs assignAs, bool mustApprove)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(workItem, nameof(workItem));
            Guard.DoNotVerify(processID);
            Guard.DoNotVerify(pathID);
            Guard.DoNotVerify(levelID);
            Guard.DoNotVerify(userID);

            // Typed as the shared base ApprovalLogEntry so the common fields after the if/else are
            // set once, whichever concrete type was created.
            ApprovalLogEntry logEntry;
            // The must-approve type only gets the first-user flag; no auto-approve flag is set on
            // it here. For example, assignAs AutoApprove with mustApprove false gives
            // FromAssignFirstUser false and AutoApprovedUser true. The same assignAs with
            // mustApprove true sets only FromAssignFirstUser, to false.
            if (mustApprove)
            {
                ApprovalUserAssignedMustApproveLogEntry approverLogEntry =
                    Core.Audit.AuditEntry.NewEntry<ApprovalUserAssignedMustApproveLogEntry>((Core.Session)session);
                // True only when assignAs is exactly AssignApproversAs.FirstUser. Every other enum
                // value yields false.
                approverLogEntry.FromAssignFirstUser = (assignAs == AssignApproversAs.FirstUser);

                logEntry = approverLogEntry;
            }
            else
            {
                ApprovalUserAssignedLogEntry approverLogEntry =
                    Core.Audit.AuditEntry.NewEntry<ApprovalUserAssignedLogEntry>((Core.Session)session);
                approverLogEntry.FromAssignFirstUser = (assignAs == AssignApproversAs.FirstUser);
                // True only for AssignApproversAs.AutoApprove. When assignAs is FirstUser, at most
                // one of the two flags can be true.
                approverLogEntry.AutoApprovedUser = (assignAs == AssignApproversAs.AutoApprove);

                logEntry = approverLogEntry;
            }
            logEntry.SetWorkItem(workItem);
            logEntry.ProcessID = processID;
            logEntry.PathID = pathID;
            logEntry.LevelID = levelID;
            // The assigned user's id goes in ExtraInfo1, the same slot the approve, reject and
            // status-change entries use for the acting user.
            logEntry.ExtraInfo1 = userID;
            logEntry.Save();
        }

        /// <summary>
        /// Records one approver being swapped for another on a level. mustApprove only chooses the
        /// concrete entry type; the stored fields are the same for both.
        /// </summary>
        public void CreateReplacedUserEntry(ISession session, IWorkItem workItem, long processID, long pathID,
            long levelID, long fromUserID, long toUserID, bool mustApprove)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(workItem, nameof(workItem));
            Guard.DoNotVerify(processID);
            Guard.DoNotVerify(pathID);
            Guard.DoNotVerify(levelID);
            Guard.DoNotVerify(fromUserID);
            Guard.DoNotVerify(toUserID);

            ApprovalLogEntry logEntry;
            if (mustApprove)
            {
                logEntry = Core.Audit.AuditEntry.NewEntry<ReplacedUserMustApproveLogEntry>((Core.Session)session);
            }
            else
            {
                logEntry = Core.Audit.AuditEntry.NewEntry<ReplacedUserLogEntry>((Core.Session)session);
            }
            logEntry.SetWorkItem(workItem);
            logEntry.ProcessID = processID;
            logEntry.PathID = pathID;
            logEntry.LevelID = levelID;
            // Stored in a fixed order: ExtraInfo1 is the user being replaced and ExtraInfo2 the
            // replacement. Readers depend on this order to tell the two apart.
            logEntry.ExtraInfo1 = fromUserID;
            logEntry.ExtraInfo2 = toUserID;
            logEntry.Save();
        }

        /// <summary>
        /// Same layout as CreateReplacedUserEntry, with escalation entry types instead. ExtraInfo1
        /// is the user escalated from and ExtraInfo2 the user escalated to.
        /// </summary>
        public void CreateEscalatedUserEntry(ISession session, IWorkItem workItem, long processID, long pathID,
            long levelID, long fromUserID, long toUserID, bool mustApprove)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(workItem, nameof(workItem));
            Guard.DoNotVerify(processID);
            Guard.DoNotVerify(pathID);
            Guard.DoNotVerify(levelID);
            Guard.DoNotVerify(fromUserID);
            Guard.DoNotVerify(toUserID);

            ApprovalLogEntry logEntry;
            if (mustApprove)
            {
                logEntry = Core.Audit.AuditEntry.NewEntry<EscalatedUserMustApproveLogEntry>((Core.Session)session);
            }
            else
            {
                logEntry = Core.Audit.AuditEntry.NewEntry<EscalatedUserLogEntry>((Core.Session)session);
            }
            logEntry.SetWorkItem(workItem);
            logEntry.ProcessID = processID;
            logEntry.PathID = pathID;
            logEntry.LevelID = levelID;
            logEntry.ExtraInfo1 = fromUserID;
            logEntry.ExtraInfo2 = toUserID;
            logEntry.Save();
        }

        /// <summary>
        /// Records an approver delegating to someone else. ExtraInfo1 is the delegating user and
        /// ExtraInfo2 the delegate. Unlike replace and escalate, there is a single entry type, with
        /// no must-approve variant.
        /// </summary>
        public void CreateDelegatedToUserEntry(ISession session, IWorkItem workItem, long processID, long pathID,
            long levelID, long userID, long delegatedToUserID)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(workItem, nameof(workItem));
            Guard.DoNotVerify(processID);
            Guard.DoNotVerify(pathID);
            Guard.DoNotVerify(levelID);
            Guard.DoNotVerify(userID);
            Guard.DoNotVerify(delegatedToUserID);

            DelegatedToUserLogEntry logEntry = Core.Audit.AuditEntry.NewEntry<DelegatedToUserLogEntry>((Core.Session)session);
            logEntry.SetWorkItem(workItem);
            logEntry.ProcessID = processID;
            logEntry.PathID = pathID;
            logEntry.LevelID = levelID;
            logEntry.ExtraInfo1 = userID;
            logEntry.ExtraInfo2 = delegatedToUserID;
            logEntry.Save();
        }

        /// <summary>
        /// Records one user's approval on a level. This is separate from CreateItemApprovedEntry,
        /// which marks the path-wide outcome and stores a queue rather than a user.
        /// </summary>
        public void CreateUserApprovedItemEntry(ISession session, IWorkItem workItem, long processID, long pathID,
            long levelID, long userID)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(workItem, nameof(workItem));
            Guard.DoNotVerify(processID);
            Guard.DoNotVerify(pathID);
            Guard.DoNotVerify(levelID);
            Guard.DoNotVerify(userID);


            UserApprovedItemLogEntry logEntry = Core.Audit.AuditEntry.NewEntry<UserApprovedItemLogEntry>((Core.Session)session);
            logEntry.SetWorkItem(workItem);
            logEntry.ProcessID = processID;
            logEntry.PathID = pathID;
            logEntry.LevelID = levelID;
            logEntry.ExtraInfo1 = userID;
            logEntry.Save();
        }

        /// <summary>
        /// Per-user rejection on a level, with the same field layout as
        /// CreateUserApprovedItemEntry: the user goes in ExtraInfo1.
        /// </summary>
        public void CreateUserRejectedItemEntry(ISession session, IWorkItem workItem, long processID, long pathID,
            long levelID, long userID)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(workItem, nameof(workItem));
            Guard.DoNotVerify(processID);
            Guard.DoNotVerify(pathID);
            Guard.DoNotVerify(levelID);
            Guard.DoNotVerify(userID);

            UserRejectedItemLogEntry logEntry = Core.Audit.AuditEntry.NewEntry<UserRejectedItemLogEntry>((Core.Session)session);
            logEntry.SetWorkItem(workItem);
            logEntry.ProcessID = processID;
            logEntry.PathID = pathID;
            logEntry.LevelID = levelID;
            logEntry.ExtraInfo1 = userID;
            logEntry.Save();
        }

        /// <summary>
        /// Records an approver's status change, storing both statuses as their numeric enum values
        /// in the long ExtraInfo slots.
        /// </summary>
        public void CreateApprovalUserStatusChangedEntry(ISession session, IWorkItem workItem, long processID,
            long pathID, long levelID, long userID,
            ApprovalStatusType fromStatus, ApprovalStatusType toStatus)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(workItem, nameof(workItem));
            Guard.DoNotVerify(processID);
            Guard.DoNotVerify(pathID);
            Guard.DoNotVerify(levelID);
            Guard.DoNotVerify(userID);

            ApprovalUserStatusChangedLogEntry logEntry =
                Core.Audit.AuditEntry.NewEntry<ApprovalUserStatusChangedLogEntry>((Core.Session)session);
            logEntry.SetWorkItem(workItem);
            logEntry.ProcessID = processID;
            logEntry.PathID = pathID;
            logEntry.LevelID = levelID;
            logEntry.ExtraInfo1 = userID;
            // The enums are cast to long because the ExtraInfo slots are numeric. A status whose
            // underlying value is 2 is stored as 2. Renumbering ApprovalStatusType members would
            // change how earlier entries read back.
            logEntry.ExtraInfo2 = (long)fromStatus;
            logEntry.ExtraInfo3 = (long)toStatus;
            logEntry.Save();
        }

        /// <summary>
        /// Records that a user's approval came from a different level. LevelID is the current level
        /// and ExtraInfo2 the earlier one, with the user in ExtraInfo1.
        /// </summary>
        public void CreateApprovedOnAnotherLevelEntry(ISession session, IWorkItem workItem, long processID,
            long pathID, long levelID, long userID, long prevLevelID)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(workItem, nameof(workItem));
            Guard.DoNotVerify(processID);
            Guard.DoNotVerify(pathID);
            Guard.DoNotVerify(levelID);
            Guard.DoNotVerify(userID);
            Guard.DoNotVerify(prevLevelID);

            ApprovedOnAnotherLevelLogEntry logEntry =
                Core.Audit.AuditEntry.NewEntry<ApprovedOnAnotherLevelLogEntry>((Core.Session)session);
            logEntry.SetWorkItem(workItem);
            logEntry.ProcessID = processID;
            logEntry.PathID = pathID;
            logEntry.LevelID = levelID;
            logEntry.ExtraInfo1 = userID;
            logEntry.ExtraInfo2 = prevLevelID;
            logEntry.Save();
        }

        /// <summary>
        /// Free-text entry tied only to a process. A null message is not rejected and is stored as
        /// given.
        /// </summary>
        public void CreateCustomLogEntry(ISession session, IWorkItem workItem, long processID, string message)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(workItem, nameof(workItem));
            Guard.DoNotVerify(processID);
            Guard.DoNotVerify(message);

            CustomLogEntry logEntry = Core.Audit.AuditEntry.NewEntry<CustomLogEntry>((Core.Session)session);
            logEntry.SetWorkItem(workItem);
            logEntry.ProcessID = processID;
            logEntry.CustomMessage = message;
            logEntry.Save();
        }

        /// <summary>
        /// Overload of the custom entry that also pins the text to a path and level. Otherwise it
        /// matches the process-only version above.
        /// </summary>
        public void CreateCustomLogEntry(ISession session, IWorkItem workItem, long processID,
            long pathID, long levelID, string message)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(workItem, nameof(workItem));
            Guard.DoNotVerify(processID);
            Guard.DoNotVerify(pathID);
            Guard.DoNotVerify(levelID);
            Guard.DoNotVerify(message);

            CustomLogEntry logEntry = Core.Audit.AuditEntry.NewEntry<CustomLogEntry>((Core.Session)session);
            logEntry.SetWorkItem(workItem);
            logEntry.ProcessID = processID;
            logEntry.PathID = pathID;
            logEntry.LevelID = levelID;
            logEntry.CustomMessage = message;
            logEntry.Save();
        }

        /// <summary>
        /// Records a failed rule evaluation while choosing a path. The failing rule goes in the
        /// dedicated RuleID property and the queue the item is routed to on error goes in
        /// ExtraInfo1.
        /// </summary>
        public void CreateApprovalPathEvaluationFailedEntry(ISession session,
            IWorkItem workItem,
            long processID,
            long pathID,
            long failedRuleID,
            long errorQueueID)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(workItem, nameof(workItem));
            Guard.DoNotVerify(processID);
            Guard.DoNotVerify(pathID);
            Guard.DoNotVerify(failedRuleID);
            Guard.DoNotVerify(errorQueueID);

            ApprovalPathEvalFailedLogEntry logEntry =
                Core.Audit.AuditEntry.NewEntry<ApprovalPathEvalFailedLogEntry>((Core.Session)session);
            logEntry.SetWorkItem(workItem);
            logEntry.ProcessID = processID;
            logEntry.PathID = pathID;
            logEntry.RuleID = failedRuleID;
            logEntry.ExtraInfo1 = errorQueueID;
            logEntry.Save();
        }

        /// <summary>
        /// Level-scoped version of the path evaluation failure. It adds LevelID and keeps the
        /// RuleID and ExtraInfo1 layout the same.
        /// </summary>
        public void CreateApprovalLevelEvaluationFailedEntry(ISession session,
            IWorkItem workItem,
            long processID,
            long pathID,
            long levelID,
            long failedRuleID,
            long errorQueueID)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(workItem, nameof(workItem));
            Guard.DoNotVerify(processID);
            Guard.DoNotVerify(pathID);
            Guard.DoNotVerify(levelID);
            Guard.DoNotVerify(failedRuleID);
            Guard.DoNotVerify(errorQueueID);

            ApprovalLevelEvalFailedLogEntry logEntry =
                Core.Audit.AuditEntry.NewEntry<ApprovalLevelEvalFailedLogEntry>((Core.Session)session);
            logEntry.SetWorkItem(workItem);
            logEntry.ProcessID = processID;
            logEntry.PathID = pathID;
            logEntry.LevelID = levelID;
            logEntry.RuleID = failedRuleID;
            logEntry.ExtraInfo1 = errorQueueID;
            logEntry.Save();
        }

        /// <summary>
        /// Note that the order stored differs from the parameter order. The error queue goes in
        /// ExtraInfo1 and the user-rule id in ExtraInfo2, although userRuleID comes first in the
        /// signature.
        /// </summary>
        public void CreateApprovalUserRuleEvaluationFailedEntry(ISession session,
            IWorkItem workItem,
            long processID,
            long pathID,
            long levelID,
            long userRuleID,
            long failedRuleID,
            long errorQueueID)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(workItem, nameof(workItem));
            Guard.DoNotVerify(processID);
            Guard.DoNotVerify(pathID);
            Guard.DoNotVerify(levelID);
            Guard.DoNotVerify(userRuleID);
            Guard.DoNotVerify(failedRuleID);
            Guard.DoNotVerify(errorQueueID);

            ApprovalUserRuleEvalFailedLogEntry logEntry =
                Core.Audit.AuditEntry.NewEntry<ApprovalUserRuleEvalFailedLogEntry>((Core.Session)session);
            logEntry.SetWorkItem(workItem);
            logEntry.ProcessID = processID;
            logEntry.PathID = pathID;
            logEntry.LevelID = levelID;
            logEntry.RuleID = failedRuleID;
            logEntry.ExtraInfo1 = errorQueueID;
            logEntry.ExtraInfo2 = userRuleID;
            logEntry.Save();
        }

        /// <summary>
        /// Records that the process cannot handle the item's document type. There is no path or
        /// level; ExtraInfo1 holds the error queue and ExtraInfo2 the document type id.
        /// </summary>
        public void CreateApprovalProcessUnsupportedDocTypeEntry(ISession session,
            IWorkItem workItem,
            long processID,
            long errorQueueID,
            long documentTypeID)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(workItem, nameof(workItem));
            Guard.DoNotVerify(processID);
            Guard.DoNotVerify(errorQueueID);
            Guard.DoNotVerify(documentTypeID);

            ApprovalProcessUnsupportedDocTypeLogEntry logEntry =
                Core.Audit.AuditEntry.NewEntry<ApprovalProcessUnsupportedDocTypeLogEntry>((Core.Session)session);
            logEntry.SetWorkItem(workItem);
            logEntry.ProcessID = processID;
            logEntry.ExtraInfo1 = errorQueueID;
            logEntry.ExtraInfo2 = documentTypeID;
            logEntry.Save();
        }

        /// <summary>
        /// The invalid user reference is kept as text in CustomMessage, because it may be an id or
        /// a name. The approval role id goes in ExtraInfo1.
        /// </summary>
        public void CreateApprovalRoleInvalidUserLogEntryEntry(ISession session,
            IWorkItem workItem,
            long processID,
            long pathID,
            long ruleID,
            long failedApprovalRoleID,
            string userIdOrName)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(workItem, nameof(workItem));
            Guard.DoNotVerify(processID);
            Guard.DoNotVerify(pathID);
            Guard.DoNotVerify(ruleID);
            Guard.DoNotVerify(failedApprovalRoleID);
            Guard.DoNotVerify(userIdOrName);

            ApprovalRoleInvalidUserLogEntry logEntry =
                Core.Audit.AuditEntry.NewEntry<ApprovalRoleInvalidUserLogEntry>((Core.Session)session);
            logEntry.SetWorkItem(workItem);
            logEntry.ProcessID = processID;
            logEntry.PathID = pathID;
            logEntry.RuleID = ruleID;
            logEntry.ExtraInfo1 = failedApprovalRoleID;
            logEntry.CustomMessage = userIdOrName;
            logEntry.Save();
        }

        /// <summary>
        /// Same fields as the invalid-user entry except CustomMessage, since no user value exists
        /// to record.
        /// </summary>
        public void CreateApprovalRoleEmptyUserLogEntry(ISession session,
            IWorkItem workItem,
            long processID,
            long pathID,
            long ruleID,
            long failedApprovalRoleID)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(workItem, nameof(workItem));
            Guard.DoNotVerify(processID);
            Guard.DoNotVerify(pathID);
            Guard.DoNotVerify(ruleID);
            Guard.DoNotVerify(failedApprovalRoleID);


            ApprovalRoleEmptyUserLogEntry logEntry =
                Core.Audit.AuditEntry.NewEntry<ApprovalRoleEmptyUserLogEntry>((Core.Session)session);
            logEntry.SetWorkItem(workItem);
            logEntry.ProcessID = processID;
            logEntry.PathID = pathID;
            logEntry.RuleID = ruleID;
            logEntry.ExtraInfo1 = failedApprovalRoleID;
            logEntry.Save();
        }

        /// <summary>
        /// Keeps the script's exception message as text in CustomMessage, next to the role id in
        /// ExtraInfo1, so the failure reason sits in the audit record itself.
        /// </summary>
        public void CreateApprovalRoleScriptExecFailedLogEntry(ISession session,
            IWorkItem workItem,
            long processID,
            long pathID,
            long ruleID,
            long failedApprovalRoleID,
            string scriptExceptionMessage)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(workItem, nameof(workItem));
            Guard.DoNotVerify(processID);
            Guard.DoNotVerify(pathID);
            Guard.DoNotVerify(ruleID);
            Guard.DoNotVerify(failedApprovalRoleID);
            Guard.DoNotVerify(scriptExceptionMessage);

            ApprovalRoleScriptExecFailedLogEntry logEntry =
                Core.Audit.AuditEntry.NewEntry<ApprovalRoleScriptExecFailedLogEntry>((Core.Session)session);
            logEntry.SetWorkItem(workItem);
            logEntry.ProcessID = processID;
            logEntry.PathID = pathID;
            logEntry.RuleID = ruleID;
            logEntry.ExtraInfo1 = failedApprovalRoleID;
            logEntry.CustomMessage = scriptExceptionMessage;
            logEntry.Save();
        }

        /// <summary>
        /// Parameter order differs from most siblings: approvalQueueID comes before processID, so
        /// callers must pass them in that order. The assignment work id goes in ExtraInfo1 and the
        /// queue in ExtraInfo2, and no path or level is set.
        /// </summary>
        public void CreateApprovalQueueAssignmentWorkFailedLogEntry(ISession session,
            IWorkItem workItem,
            long approvalQueueID,
            long processID,
            long assignmentWorkID,
            string taskExecExceptionMsg)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(workItem, nameof(workItem));
            Guard.DoNotVerify(approvalQueueID);
            Guard.DoNotVerify(processID);
            Guard.DoNotVerify(assignmentWorkID);
            Guard.DoNotVerify(taskExecExceptionMsg);

            AssignmentWorkExecFailedLogEntry logEntry =
                Core.Audit.AuditEntry.NewEntry<AssignmentWorkExecFailedLogEntry>((Core.Session)session);
            logEntry.SetWorkItem(workItem);
            logEntry.ProcessID = processID;
            logEntry.ExtraInfo1 = assignmentWorkID;
            logEntry.CustomMessage = taskExecExceptionMsg;
            logEntry.ExtraInfo2 = approvalQueueID;
            logEntry.Save();
        }

        /// <summary>
        /// Unlike the id parameters, user is checked for null, because its ID and Name are read
        /// below. The id goes in ExtraInfo1 and the name in CustomMessage.
        /// </summary>
        public void CreateAssignDeletedApprovalUserLogEntry(ISession session,
            IWorkItem workItem,
            long processID,
            long pathID,
            long ruleID,
            Meldanix.IUserInfo user)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(workItem, nameof(workItem));
            Guard.DoNotVerify(processID);
            Guard.DoNotVerify(pathID);
            Guard.DoNotVerify(ruleID);
            Guard.VerifyArgumentNotNull(user, nameof(user));

            AssignDeletedApprovalUserLogEntry logEntry =
                Core.Audit.AuditEntry.NewEntry<AssignDeletedApprovalUserLogEntry>((Core.Session)session);
            logEntry.SetWorkItem(workItem);
            logEntry.ProcessID = processID;
            logEntry.PathID = pathID;
            logEntry.RuleID = ruleID;
            logEntry.ExtraInfo1 = user.ID;
            logEntry.CustomMessage = user.Name;
            logEntry.Save();
        }

        /// <summary>
        /// Records a failed return to an earlier level because an approver account is invalid.
        /// LevelID is the level the item was to go to, ExtraInfo1 the queue and ExtraInfo2 the
        /// approver.
        /// </summary>
        public void CreateSendToPreviousLevelInvalidUserAccountEntry(ISession session,
            IWorkItem workItem,
            long processID,
            long pathID,
            long toLevelID,
            long queueID,
            long approverID)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(workItem, nameof(workItem));
            Guard.DoNotVerify(processID);
            Guard.DoNotVerify(pathID);
            Guard.DoNotVerify(toLevelID);
            Guard.DoNotVerify(queueID);
            Guard.DoNotVerify(approverID);

            SendToPreviousLevelInvalidUserAccountLogEntry logEntry =
                Core.Audit.AuditEntry.NewEntry<SendToPreviousLevelInvalidUserAccountLogEntry>((Core.Session)session);
            logEntry.SetWorkItem(workItem);
            logEntry.ProcessID = processID;
            logEntry.PathID = pathID;
            logEntry.LevelID = toLevelID;
            logEntry.ExtraInfo1 = queueID;
            logEntry.ExtraInfo2 = approverID;
            logEntry.Save();
        }

        /// <summary>
        /// The only read path. Unlike the writers, it requires processID to be greater than zero.
        /// Entries are looked up by the session's data source and by the work item's ID, ClassID
        /// and WorkItemType together, not by ID alone.
        /// </summary>
        public ICoreObjectList<IApprovalLogEntry> GetLogEntries(ISession session, IWorkItem workItem, long processID)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(workItem, nameof(workItem));
            Guard.VerifyArgumentGreaterThanZero(processID, nameof(processID));
            // The first call resolves IApprovalsDataAccess through the lazy field, so a missing
            // registration surfaces here as an exception from GetRequiredService, not when the
            // service is constructed.
            return _approvalsDataAccess.Value.GetWorkItemLogEntries(session.DataSourceName, workItem.ID,
                workItem.ClassID, workItem.WorkItemType, processID);
        }
    }
}
