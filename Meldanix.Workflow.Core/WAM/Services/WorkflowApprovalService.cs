/*
 * Provides approval-workflow operations for work items, mostly by checking arguments with Guard,
 * taking the data source name from the session and forwarding to an IApprovalsDataAccess that is
 * resolved lazily from the service provider. Results from data access are then filled out through
 * the role, process, queue and user-group providers: role and process IDs become objects, and
 * queues are matched to their linked processes. The class holds no mutable state beyond its
 * injected dependencies and the lazy handle. Some methods call others here: the two-argument
 * timestamp update calls the three-argument one, and RemoveWorkItemFromAllApprovalProcesses starts
 * from GetAllCurrentApprovalProcessesForWorkItem.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Meldanix;
using Meldanix.Common.Core;
using Meldanix.Configuration.Repository;
using Meldanix.Localization;
using Meldanix.Providers;
using FenteLor;
using Meldanix.Types;
using Meldanix.Workflow.Data;
using Meldanix.Workflow.Providers;
using Meldanix.Workflow.Shared;
using Guard = Meldanix.Workflow.Shared.Guard;
using Meldanix.Workflow.Shared.WAM;
using Meldanix.Workflow.WAM;
using Meldanix.Workflow.WAM.Providers;
using Meldanix.Workflow.WAM.Services;
using Microsoft.Extensions.DependencyInjection;

namespace Meldanix.Workflow.Core.WAM.Services
{
    /// <summary>
    /// A service class to house all WAM-related calculations and logic.
    /// It is stateless, so it is established as a singleton.
    /// No client should care about how this is implemented, so it is internal.
    /// </summary>
    [DependencyInjected(ServiceLifetime.Singleton, typeof(IWorkflowApprovalService))]
    internal class WorkflowApprovalService : IWorkflowApprovalService
    {
        #region Constructors and data members

        private readonly IServiceProvider _serviceProvider;
        private readonly IApprovalAuditLogService _approvalAuditLogService;
        private readonly IApprovalProcessProvider _approvalProcessProvider;
        private readonly IApprovalRoleProvider _approvalRoleProvider;
        private readonly IApprovalProviderFacade _approvalProviderFacade;
        private readonly IQueueProvider _queueProvider;
        private readonly Meldanix.Providers.IUserGroupProvider _userGroupProvider;
        /// <summary>
        /// Wrapped in Lazy so the data access service is looked up on first use rather than when
        /// this service is built; every data-touching method goes through its Value.
        /// </summary>
        private readonly Lazy<IApprovalsDataAccess> _approvalsDataAccess;

        public WorkflowApprovalService(
            IServiceProvider serviceProvider,
            IQueueProvider queueProvider,
            IApprovalAuditLogService approvalAuditLogService,
            IApprovalRoleProvider approvalRoleProvider,
            Meldanix.Providers.IUserGroupProvider userGroupProvider,
            IApprovalProcessProvider approvalProcessProvider,
            IApprovalProviderFacade approvalProviderFacade)
        {
            // Every dependency must be non-null; a null argument fails here, before any field is
            // assigned.
            Guard.VerifyArgumentNotNull(serviceProvider, nameof(serviceProvider));
            Guard.VerifyArgumentNotNull(queueProvider, nameof(queueProvider));
            Guard.VerifyArgumentNotNull(approvalAuditLogService, nameof(approvalAuditLogService));
            Guard.VerifyArgumentNotNull(approvalRoleProvider, nameof(approvalRoleProvider));
            Guard.VerifyArgumentNotNull(userGroupProvider, nameof(userGroupProvider));
            Guard.VerifyArgumentNotNull(approvalProcessProvider, nameof(approvalProcessProvider));
            Guard.VerifyArgumentNotNull(approvalProviderFacade, nameof(approvalProviderFacade));

            _serviceProvider = serviceProvider;
            _queueProvider = queueProvider;
            _approvalAuditLogService = approvalAuditLogService;
            _approvalRoleProvider = approvalRoleProvider;
            _userGroupProvider = userGroupProvider;
            _approvalProcessProvider = approvalProcessProvider;
            _approvalProviderFacade = approvalProviderFacade;

            // PublicationOnly lets several threads race to resolve the service, with the first
            // result stored and used by all; a failed resolution is not cached, so the next Value
            // access tries again.
            _approvalsDataAccess = new Lazy<IApprovalsDataAccess>(
                () => _serviceProvider.GetRequiredService<IApprovalsDataAccess>(), 
                LazyThreadSafetyMode.PublicationOnly);
        }

        #endregion

        #region IWorkflowApprovalService members

        public bool IsWorkItemInAnyApprovalProcess(ISession session, IWorkItem content)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(content, nameof(content));

            // Membership is matched on the item's ID, ClassID and WorkItemType together, within
            // the session's data source.
            return _approvalsDataAccess.Value.IsItemInAnyApprovalProcess(session.DataSourceName, content.ID, content.ClassID, content.WorkItemType);
        }

        public void UpdateLastModifiedTimestamp(ISession session, long approvalprocessid, bool clearClientCachedLists)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentGreaterThanZero(approvalprocessid,"approvalprocessid");

            // The session user's ID is recorded with the new timestamp.
            _approvalsDataAccess.Value.UpdateLastModifiedTimestamp(session.DataSourceName, approvalprocessid, session.User.ID);
            if (clearClientCachedLists)
            {
                // The process is searched for only in the session's process list; if no process
                // there has this ID, the timestamp is still written but no cached lists are
                // cleared.
                var process = _approvalProcessProvider.GetAllApprovalProcessesForSession(session).Find(approvalprocessid);
                process?.ClearCachedClientLists();
            }
        }

        public void UpdateLastModifiedTimestamp(ISession session, long approvalprocessid)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentGreaterThanZero(approvalprocessid, "approvalprocessid");

            // The shorter overload always clears the process's cached client lists.
            UpdateLastModifiedTimestamp(session, approvalprocessid, true);
        }

        public bool IsRuleNameInUse(ISession session, long processId, ApprovalRuleType ruleType, string name)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentGreaterThanZero(processId, nameof(processId));
            Guard.StringIsNotNullOrWhitespace(name, nameof(name));

            // Uniqueness is checked only within the given process and rule type, so the same name
            // may exist under another process or type.
            return this._approvalsDataAccess.Value.IsApprovalRuleNameInUse(session.DataSourceName, ruleType, name, processId);
        }

        public void UpdateDelegateDateRange(ISession session, bool useDateRange, DateTime startDate, DateTime endDate)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));

            // Applies to the session's own user; startDate and endDate are passed on as given,
            // even when useDateRange is false.
            this._approvalsDataAccess.Value.UpdateDelegationDateRange(session.DataSourceName, session.User.ID, useDateRange, startDate, endDate);
        }

        public bool TryEvaluateApprovalUserRule(ISession session, IApprovalProcess process, IWorkItem workItem,
            IApprovalQueue queue, IApprovalUserRule userRule, out IApprovalRule rule, out bool evalResult)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(process, nameof(process));
            Guard.VerifyArgumentNotNull(workItem, nameof(workItem));

            // queue can be null because of the Can Be Approved Rule 
            Guard.DoNotVerify(queue);

            Guard.VerifyArgumentNotNull(userRule, nameof(userRule));

            // Both outputs start false, so when the process has no rule with the user rule's
            // ApprovalRuleID the method returns false, evalResult stays false, and rule holds
            // whatever TryGetApprovalRule set.
            bool userRuleEvaluated = false;
            evalResult = false;
            if (process.TryGetApprovalRule(userRule.ApprovalRuleID, out rule))
            {
                try
                {
                    // userRuleEvaluated is set only after Evaluate returns, so a true return
                    // always means evalResult came from a completed evaluation.
                    evalResult = rule.Evaluate(session, queue, workItem);
                    userRuleEvaluated = true;
                }
                catch (ConditionUnconfiguredException cuEx)
                {
                    // This catch must come before the general one; it passes along the
                    // unconfigured condition so the caller learns which condition failed.
                    throw new FailedToEvaluateUserRuleException(userRule, cuEx.Condition);
                }
                catch (Exception)
                {
                    // Any other evaluation error is rethrown as a
                    // FailedToEvaluateUserRuleException for the user rule, so callers need to
                    // handle only that type.
                    throw new FailedToEvaluateUserRuleException(userRule);
                }
            }

            return userRuleEvaluated;
        }

        public string GetApprovalStatusTypeDisplayText(ApprovalStatusType statusType, bool isAutoApproved)
        {
            switch (statusType)
            {
                case ApprovalStatusType.None:
                    return Strings.GetString("STR_RC_NONE");
                case ApprovalStatusType.Pending:
                    return Strings.GetString("STR_RC_PENDING_APPR");
                case ApprovalStatusType.Rejected:
                    return Strings.GetString("STR_RC_REJECTED");
                case ApprovalStatusType.Approved:
                    // isAutoApproved affects only the Approved status; for every other status it
                    // is ignored.
                    return isAutoApproved ? Strings.GetString("STR_RC_AUTO_APPROVED") : Strings.GetString("STR_RC_APPROVED");
                case ApprovalStatusType.NotRequired:
                    return Strings.GetString("STR_RC_FCM_NOTREQUIRED");
                default:
                    // Values with no case here fall back to the enum's own string form.
                    return Convert.ToString(statusType);
            }
        }

        #endregion

        #region Order Chooser methods

        /// <summary>
        /// Builds the full ordering: IDs the caller placed come first in their given order, then
        /// every remaining ID from allList in its current order, and the combined array is handed
        /// to the supplied data access method to store.
        /// </summary>
        public void SetSequence<Tbusinessobject>(IEnumerable<Tbusinessobject> allList, IEnumerable<long> orderedIdList, Action<IApprovalsDataAccess, long[]> fnDataAccessMethod)
            where Tbusinessobject : ICoreObjectIndexedById
        {
            Guard.VerifyArgumentNotNull(allList, nameof(allList));
            Guard.VerifyArgumentNotNull(orderedIdList, nameof(orderedIdList));
            Guard.VerifyArgumentNotNull(fnDataAccessMethod, nameof(fnDataAccessMethod));

            //nothing to sequence in the event of an empty list
            if (allList.Count() == 0)
                return;


            //find what objects are left, and preserve their existing sequencing
            var idleftover = allList.Select(o => o.ID).Except(orderedIdList).ToArray();
            //concatentate the two lists into one
            var sorted = orderedIdList.Concat(idleftover).ToArray();

            //Call the data access method
            fnDataAccessMethod(_approvalsDataAccess.Value, sorted);
        }

        #endregion

        #region Name generation methods

        /// <summary>
        /// Tries the starting name first, then the starting name with 1, 2 and onward appended
        /// through the helper, returning the first candidate the data access reports as unused for
        /// this process and rule type.
        /// </summary>
        public string CreateUniqueApprovalRuleName(string datasourcename, long processId, ApprovalRuleType ruleType, string startingName)
        {
            Guard.StringIsNotNullOrWhitespace(datasourcename, nameof(datasourcename));
            Guard.VerifyArgumentGreaterThanZero(processId, nameof(processId));
            Guard.DoNotVerify(startingName);

            const int maxNameLength = 255;
            const int maxAttempts = 10000;

            // The bound is inclusive, so up to 10,001 names are checked: the bare name plus
            // numbers 1 through 10,000.
            for (int appendedNumber = 0; appendedNumber <= maxAttempts; appendedNumber++)
            {
                // Append the appended number in brackets to the end if its not 0.
                string prospectiveName = null;
                if (appendedNumber == 0)
                {
                    prospectiveName = startingName;
                }
                else
                {
                    // 255 is passed to the helper as the maximum name length.
                    prospectiveName = startingName.AppendNumberInBracketsToString(maxNameLength, appendedNumber);
                }

                if (!this._approvalsDataAccess.Value.IsApprovalRuleNameInUse(datasourcename, ruleType, prospectiveName, processId))
                {
                    return prospectiveName;
                }
            }

            // Fail if we could not find a unique name on the admin server.
            throw new Exception("Failed to generate a unique name for rule with starting name: " + startingName);
        }

        #endregion

        #region Approver Methods

        public void GetFirstApprovers(ISession session, IApprovalProcess process, IWorkItem content, out ICoreObjectList<IUserInfo> userList, out ICoreObjectList<IApprovalRole> roleList)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(process, nameof(process));
            Guard.VerifyArgumentNotNull(content, nameof(content));

            var users = new List<IUserInfo>();
            var roles = new List<IApprovalRole>();
            // First approvers are stored per process and per item, keyed by the item's ID, ClassID
            // and WorkItemType together with the process ID.
            var approvers = this._approvalsDataAccess.Value.GetWorkItemFirstApprovers(
                session.DataSourceName, content.ID, content.ClassID, content.WorkItemType, process.ID);
            foreach (var approver in approvers)
            {
                // For a role entry the UserID field carries the role's ID, which is why it is
                // passed to GetApprovalRole.
                if (approver.IsApprovalRole)
                {
                    var role = this._approvalRoleProvider.GetApprovalRole(session.DataSourceName, approver.UserID);
                    // Roles that no longer resolve are skipped silently.
                    if (role != null)
                    {
                        roles.Add(role);
                    }
                }
                else if (approver.User != null) // could be null if user was not found in the group
                {
                    users.Add(approver.User);
                }
            }

            // Both outputs are always assigned, as empty lists when no approvers are stored.
            userList = new CoreObjectList<IUserInfo>(users);
            roleList = new CoreObjectList<IApprovalRole>(roles);
        }

        public bool AddFirstApprover(ISession session, IApprovalProcess process, IWorkItem content, ApprovalUserType userType, long userID)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(process, nameof(process));
            Guard.VerifyArgumentNotNull(content, nameof(content));
            Guard.VerifyArgumentGreaterThanZero(userID, nameof(userID));

            // The user type is reduced to a flag: only ApprovalRole sets it, so User and UserGroup
            // entries are both stored as plain IDs.
            return this._approvalsDataAccess.Value.AddFirstApprover(session.DataSourceName, process.ID, content.ID, content.ClassID, content.WorkItemType, userID, userType == ApprovalUserType.ApprovalRole);
        }
        public void ClearFirstApprovers(ISession session, IApprovalProcess process, IWorkItem content)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(process, nameof(process));
            Guard.VerifyArgumentNotNull(content, nameof(content));

            // Removes every stored first approver for this item within this process only.
            this._approvalsDataAccess.Value.ClearFirstWorkItemApprovers(session.DataSourceName, process.ID, content.ID, content.ClassID, content.WorkItemType);
        }

        public ICoreObjectList<IApprovalProcess> GetApprovalProcessesForWorkItemFromAuditLog(ISession session, IWorkItem content)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(content, nameof(content));

            var processes = new CoreObjectList<IApprovalProcess>();
            // The audit log supplies process IDs for every process the item has passed through,
            // not only current ones.
            var approvalProcessIds = this._approvalsDataAccess.Value.GetApprovalProcessesForWorkItemFromAuditLog(session.DataSourceName, content.ID, content.ClassID, content.WorkItemType);
            foreach (var approvalProcessId in approvalProcessIds)
            {
                var approvalProcess = this._approvalProcessProvider.GetApprovalProcess(session.DataSourceName, approvalProcessId);
                // IDs whose process the provider no longer returns are dropped, so the result can
                // be shorter than the ID list.
                if (approvalProcess != null)
                {
                    processes.Add(approvalProcess);
                }
            }

            return processes;
        }

        /// <summary>
        /// The check is inclusive at both ends and ignores time of day; a date at 09:00 on the same
        /// day as a start of 18:00 still counts as within the range.
        /// </summary>
        public bool IsDateWithinApprovalDelegationDateRange(DateTime date, DateTime startDate, DateTime endDate)
        {
            //remove the time component
            if (startDate.Date > date.Date)
                return false;
            if (endDate.Date < date.Date)
                return false;

            return true;
        }

        #endregion

        #region Delegation methods

        public ICoreObjectList<IApprovalProcess> GetAllApprovalProcessesForWorkItemType(ISession session, IWorkItem content)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(content, nameof(content));

            // Matches on the item's ItemTypeID and WorkItemType, so it finds processes for the
            // kind of item rather than for this particular item.
            return this._approvalsDataAccess.Value.GetAllApprovalProcessesForWorkItemType(session.DataSourceName, content.ItemTypeID, content.WorkItemType);
        }

        public ICoreObjectList<IApprovalProcess> GetAllCurrentApprovalProcessesForWorkItem(ISession session, IWorkItem content)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(content, nameof(content));

            // Matches this exact item by ID, ClassID and WorkItemType.
            return this._approvalsDataAccess.Value.GetWorkItemProcesses(session.DataSourceName, content.ID, content.ClassID, content.WorkItemType);
        }

        public bool RemoveWorkItemFromAllApprovalProcesses(ISession session, IWorkItem content)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(content, nameof(content));

            var processes = this.GetAllCurrentApprovalProcessesForWorkItem(session, content);
            var success = true;
            foreach (var process in processes)
            {
                // The && short-circuits: once any removal returns false, RemoveWorkItem is not
                // called on the remaining processes and the method returns false.
                success = success && process.RemoveWorkItem(session, content);
            }

            return success;
        }

        public ICoreObjectList<IApprovalProcess> GetDelegationApprovalProcessesForSession(ISession session)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));

            // get all APs
            var allaps = this._approvalProcessProvider.GetApprovalProcessess(session.DataSourceName)
                .Where(ap => ap.DelegationEnabled);

            // get all queues
            var allqueues = this._queueProvider.GetQueues(session).Where(o => o.IsApprovalQueue);
            // Processes are added in the order their queues are listed, and each process appears
            // once even when several queues point to it.
            var apsList = new CoreObjectList<IApprovalProcess>();

            // find the approval processes linked to the queue
            foreach (var aq in allqueues)
            {
                // A queue without an ApprovalProcessID property reads as 0, and matches only a
                // process whose ID is 0.
                var processID = aq.Properties.GetPropertyAsLong("ApprovalProcessID", 0);
                // allaps is a deferred query, so this Where filters the list fetched earlier again
                // for every queue.
                var process = allaps.Where(ap => ap.ID == processID).FirstOrDefault();
                if (process != null && !apsList.Contains(process))
                {
                    apsList.Add(process);
                }
            }

            return apsList;
        }

        /// <summary>
        /// Expands a mixed list of users, groups and roles into distinct user IDs, in the order
        /// each ID is first met; the group and role lists are fetched at most once per call, and
        /// only if an entry of that type appears.
        /// </summary>
        public List<long> GetUserIdsFromApprovalUsers(ISession session, List<IApprovalUser> approvalUsers, IWorkItem workItem)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(approvalUsers, nameof(approvalUsers));
            Guard.VerifyArgumentNotNull(workItem, nameof(workItem));

            var usersList = new List<long>();
            ICoreObjectList<IUserGroup> groups = null;
            ICoreObjectList<IApprovalRole> roles = null;

            foreach (var approvalUser in approvalUsers)
            {
                switch (approvalUser.UserType)
                {
                    case ApprovalUserType.User:
                        // If user is already in the list, don't add it again
                        if (approvalUser.UserID > 0 && !usersList.Contains(approvalUser.UserID))
                        {
                            usersList.Add(approvalUser.UserID);
                        }
                        break;

                    case ApprovalUserType.UserGroup:
                        // look up the user group in the data store
                        if (groups == null)
                        {
                            groups = this._userGroupProvider.GetUserGroups(session.DataSourceName);
                        }

                        // An unknown group ID adds nothing and does not raise an error.
                        var usergroup = groups.Find(approvalUser.UserID);
                        if (usergroup != null)
                        {
                            // add all users that are in the user group 
                            foreach (var user in usergroup.GetUsersInfo(session))
                            {
                                // If user is already in the list, don't add it again
                                if (!usersList.Contains(user.ID))
                                {
                                    usersList.Add(user.ID);
                                }
                            }
                        }
                        break;

                    case ApprovalUserType.ApprovalRole:
                        // Look up the approval role
                        if (roles == null)
                        {
                            roles = this._approvalRoleProvider.GetApprovalRoles(session.DataSourceName);
                        }

                        // As with groups, a role ID that is not found adds nothing.
                        var role = roles.Find(approvalUser.UserID);
                        if (role != null)
                        {
                            // Add all users in the approval role  (do not recompute it,
                            // otherwise if the users in the role change between when the queue
                            // was fist populated, it would be a problem)
                            foreach (var user in role.GetUsersInfo(session, workItem, false))
                            {
                                // If user is already in the list, don't add it again
                                if (!usersList.Contains(user.ID))
                                {
                                    usersList.Add(user.ID);
                                }
                            }
                        }
                        break;
                }
            }

            return usersList;
        }

        #endregion

        #region Test methods

        public IApprovalRole CreateTestApprovalRole(string datasourcename)
        {
            Guard.StringIsNotNullOrWhitespace(datasourcename, nameof(datasourcename));

            // The role is built from a new approvalrole record with a fixed name and a source
            // value of 3, rather than loaded from the data source.
            var roleData = new approvalrole
            {
                approvalrolename = "Internal Test Approval Role",
                approvalrolesource = 3
            };

            // The facade given here is the one injected into this service.
            return new ApprovalRole(datasourcename, roleData, _approvalProviderFacade);
        }

        #endregion
    }
}
