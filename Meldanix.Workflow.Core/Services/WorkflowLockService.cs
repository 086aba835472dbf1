/*
 * Checks whether a work item holds a workflow lock in the session's data source: it wraps the item
 * as a workflow lockable and asks a LockManager built on the session.
 */
using Meldanix.Core;
using Meldanix.Workflow.Shared;
using LockStatus = Meldanix.Common.Core.LockStatus;
using LockType = Meldanix.Common.Core.LockType;
using Microsoft.Extensions.DependencyInjection;

namespace Meldanix.Workflow.Core.Services
{
    [DependencyInjected(ServiceLifetime.Singleton, typeof(Meldanix.Workflow.Services.IWorkflowLockService))]
    internal class WorkflowLockService : Meldanix.Workflow.Services.IWorkflowLockService
    {
        public bool IsLocked(ISession session, IWorkItem workItem)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.DoNotVerify(workItem);

            bool isLocked = false;
            // The session must be a concrete Session, since it is cast here and again below.
            LockManager lm = new LockManager((Session)session);
            WorkflowLockable item = new WorkflowLockable(session.DataSourceName, workItem, LockType.Workflow);
            if (lm.IsLocked(new WorkflowLockableItem((Session)session, item), out LockableItem workflowLock))
            {
                // A lock held by this session (LockedByMe) also counts as locked; any other status
                // leaves the result false.
                isLocked = workflowLock.LockStatus == LockStatus.LockedByMe ||
                           workflowLock.LockStatus == LockStatus.LockedByObject ||
                           workflowLock.LockStatus == LockStatus.LockedByOther;
            }

            return isLocked;
        }
    } // WorkflowLockService
} // namespace
