/*
 * Places a work item at the first level of an approval process by giving it first approvers. With
 * a configured ID list, Execute looks up each user or approval role and adds the ones found. With
 * workflow rules, and a client that supports the AddFirstApprovers task, Execute suspends with the
 * approvers the rules propose and the remaining candidates, so a person can edit the choice.
 * Resume then clears the item's first approvers and adds the returned users and roles.
 * GetApprovalProcess supplies the configured process to both methods.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Common.Core;
using Meldanix.Workflow.Services;
using Meldanix.Workflow.Shared;
using Meldanix.Workflow.Shared.WAM;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.WAM.Actions.AssignFirstApprovers;
using Meldanix.Workflow.WAM;
using Meldanix.Workflow.WAM.Providers;
using Meldanix.Workflow.WAM.Services;
using Meldanix.Providers;
using Meldanix.Workflow.SuspendedTasks;

namespace Meldanix.Workflow.Core.Tasks.WAM.Actions.AssignFirstApprovers
{
    internal class Execution : WAMExecutionBase<TaskConfiguration, IWorkItem>
    {
        private readonly IWorkflowApprovalService _workflowApprovalService;

        private readonly IApprovalProcessProvider _approvalProcessProvider;

        private readonly IApprovalRoleProvider _approvalRoleProvider;

        private readonly ICachedUserInfoProvider _cachedUserInfoProvider;

        public Execution(
            IWorkflowApprovalService workflowApprovalService,
            IApprovalProcessProvider approvalProcessProvider,
            IApprovalRoleProvider approvalRoleProvider,
            ICachedUserInfoProvider cachedUserInfoProvider)
        {
            Guard.VerifyArgumentNotNull(workflowApprovalService, nameof(workflowApprovalService));
            Guard.VerifyArgumentNotNull(approvalProcessProvider, nameof(approvalProcessProvider));
            Guard.VerifyArgumentNotNull(approvalRoleProvider, nameof(approvalRoleProvider));
            Guard.VerifyArgumentNotNull(cachedUserInfoProvider, nameof(cachedUserInfoProvider));

            this._workflowApprovalService = workflowApprovalService;
            this._approvalProcessProvider = approvalProcessProvider;
            this._approvalRoleProvider = approvalRoleProvider;
            this._cachedUserInfoProvider = cachedUserInfoProvider;
        }

        public override ExecutionResult Execute(ISession session, IWorkItem item, IQueue queue, TaskConfiguration configuration, ITaskExecutionArgs args)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(item, nameof(item));
            Guard.DoNotVerify(queue);
            Guard.VerifyArgumentNotNull(configuration, nameof(configuration));
            Guard.VerifyArgumentNotNull(args, nameof(args));

            // Resolved before any other work, so a missing or unknown process fails as a
            // configuration error.
            IApprovalProcess approvalProcess = this.GetApprovalProcess(session, configuration);
            // Set to Error up front. The workflow-rules returns below leave it as Error; only the
            // configured-list path changes it.
            args.LastExecutionStatus = LastExecutionStatus.Error;

            // An item that already has an approval entry in the process is rejected instead of
            // being given first approvers again.
            if (approvalProcess.GetWorkItemApproval(item) != null)
            {
                throw new Exception($"Item {item.IdentificationStringShort} is already on an approval level in process [{approvalProcess.ID}] {approvalProcess.Name}");
            }

            if (configuration.ApproverSourceType == ApproverSourceType.WorkflowRules)
            {
                // Without client support for this suspended task type, nothing is added and the
                // task returns None.
                if (args.IsSuspendedTaskTypeSupportedByClient(SuspendedTaskType.AddFirstApprovers))
                {
                    // The service proposes users and roles from the rules; both are returned
                    // through out parameters.
                    _workflowApprovalService.GetFirstApprovers(session, approvalProcess, item, out var assignedUsers, out var assignedRoles);

                    // Candidates are the process's users minus the proposed ones, matched by ID;
                    // for example, process users {1, 2, 3} with {2} proposed leaves {1, 3}. One
                    // matching entry is removed for each proposed user.
                    var availableUsers = new List<IUserInfo>(approvalProcess.GetAllUsers(session, string.Empty));
                    foreach (var assignedUser in assignedUsers)
                    {
                        var availableUser = availableUsers.FirstOrDefault(i => i.ID.Equals(assignedUser.ID));
                        if (availableUser != null)
                        {
                            availableUsers.Remove(availableUser);
                        }
                    }

                    List<IApprovalRole> availableRoles;
                    // PromptUsersOnly empties both role lists, so any roles proposed by the rules
                    // are dropped and the prompt offers users only.
                    if (configuration.PromptUsersOnly)
                    {
                        availableRoles = new List<IApprovalRole>();
                        assignedRoles = new CoreObjectList<IApprovalRole>();
                    }
                    else
                    {
                        // Role candidates are built by the same ID subtraction as the user
                        // candidates.
                        availableRoles = new List<IApprovalRole>(approvalProcess.GetApprovalRoles(string.Empty));
                        foreach (var assignedRole in assignedRoles)
                        {
                            var availableRole = availableRoles.FirstOrDefault(i => i.ID.Equals(assignedRole.ID));
                            if (availableRole != null)
                            {
                                availableRoles.Remove(availableRole);
                            }
                        }
                    }

                    // Resume reads AssignedUsers and AssignedRoles back from this task once the
                    // client completes it.
                    return new ExecutionResult(new AddFirstApproversSuspendedTask(item)
                    {
                        AssignedUsers = assignedUsers,
                        AvailableUsers = new CoreObjectList<IUserInfo>(availableUsers),
                        AssignedRoles = assignedRoles,
                        AvailableRoles = new CoreObjectList<IApprovalRole>(availableRoles)
                    });
                }

                return ExecutionResult.None;
            }

            bool anyApproversAdded = false;
            // Only User and ApprovalRole entries are handled; other ID types are skipped, and IDs
            // that resolve to nothing are skipped without a trace.
            foreach (var approverID in configuration.ApproverIDs)
            {
                if (approverID.IDType == IDType.User)
                {
                    var user = this._cachedUserInfoProvider.GetUserInfo(session.DataSourceName, approverID.ID);
                    if (user != null && _workflowApprovalService.AddFirstApprover(session, approvalProcess, item, ApprovalUserType.User, user.ID))
                    {
                        anyApproversAdded = true;
                    }
                }
                else if (approverID.IDType == IDType.ApprovalRole)
                {
                    var approvalRole = _approvalRoleProvider.GetApprovalRole(session.DataSourceName, approverID.ID);
                    if (approvalRole != null && _workflowApprovalService.AddFirstApprover(session, approvalProcess, item, ApprovalUserType.Role, approvalRole.ID))
                    {
                        anyApproversAdded = true;
                    }
                }
            }

            // For example, three IDs where one is unknown, one add returns false and one returns
            // true give Success.
            args.LastExecutionStatus = anyApproversAdded ? LastExecutionStatus.Success : LastExecutionStatus.Error;
            return ExecutionResult.None;
        }

        public override ExecutionResult Resume(ISession session, IWorkItem item, IQueue queue, TaskConfiguration configuration, ITaskExecutionArgs args, ISuspendedTask resumedTask)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(item, nameof(item));
            Guard.DoNotVerify(queue);
            Guard.VerifyArgumentNotNull(configuration, nameof(configuration));
            Guard.VerifyArgumentNotNull(args, nameof(args));
            Guard.VerifyArgumentNotNull(resumedTask, nameof(resumedTask));

            ExecutionResult executionResult = ExecutionResult.None;
            var resultTask = (AddFirstApproversSuspendedTask)resumedTask;

            // Any result other than Success traces the abort and returns BreakAll, leaving
            // args.LastExecutionStatus unchanged.
            if (resultTask.Result != SuspendedTaskResult.Success)
            {
                args.WorkflowTrace.Write("Task aborted");
                executionResult = ExecutionResult.BreakAll;
            }
            else
            {
                IApprovalProcess approvalProcess = this.GetApprovalProcess(session, configuration);
                // Copies the returned users into a list typed as IUserInfo before they are added.
                CoreObjectList<IUserInfo> assignedUsers = new CoreObjectList<IUserInfo>(resultTask.AssignedUsers.Cast<IUserInfo>());

                // Clearing first makes the returned lists replace the existing first approvers
                // rather than merge with them.
                this._workflowApprovalService.ClearFirstApprovers(session, approvalProcess, item);
                bool anyApprovalsAdded = false;

                foreach (var user in assignedUsers)
                {
                    if (this._workflowApprovalService.AddFirstApprover(session, approvalProcess, item, ApprovalUserType.User, user.ID))
                    {
                        anyApprovalsAdded = true;
                    }
                }

                foreach (var role in resultTask.AssignedRoles)
                {
                    if (this._workflowApprovalService.AddFirstApprover(session, approvalProcess, item, ApprovalUserType.Role, role.ID))
                    {
                        anyApprovalsAdded = true;
                    }
                }

                // Success only if at least one user or role add returned true; empty returned
                // lists give Error.
                args.LastExecutionStatus = anyApprovalsAdded ? LastExecutionStatus.Success : LastExecutionStatus.Error;
            }

            return executionResult;
        }

        /// <summary>
        /// Throws when the process is neither flagged as all processes nor given a non-zero ID, or
        /// when the configured ID is not found. With the all-processes flag set, it returns null
        /// without a lookup.
        /// </summary>
        private IApprovalProcess GetApprovalProcess(
            ISession session,
            TaskConfiguration configuration)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(configuration, nameof(configuration));

            // An ApprovalProcessID of 0 counts as not configured.
            if (!configuration.IsAllApprovalProcessID
                && configuration.ApprovalProcessID == 0L)
            {
                throw new TaskTypeConfigurationException("Approval Process not configured");
            }

            IApprovalProcess approvalProcess = null;

            if (!configuration.IsAllApprovalProcessID)
            {
                approvalProcess = this._approvalProcessProvider.GetApprovalProcess(session.DataSourceName, configuration.ApprovalProcessID);
                if (approvalProcess == null)
                {
                    throw new TaskTypeConfigurationException("Approval Process not found");
                }
            }

            return approvalProcess;
        }
    }
}
