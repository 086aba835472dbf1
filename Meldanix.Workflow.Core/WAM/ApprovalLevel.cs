using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Data.Legacy;
using FenteLor;
using Meldanix.Workflow.Shared;
using Guard = Meldanix.Workflow.Shared.Guard;
using Meldanix.Workflow.Shared.WAM;
using Meldanix.Workflow.WAM;
using Meldanix.Workflow.WAM.Providers;
using InvalidConfigurationException = Meldanix.Core.InvalidConfigurationException;

namespace Meldanix.Workflow.Core.WAM
{
    /// <summary>
    /// Wraps one approval-level row and lazily loads its process ID, user rules, process and level
    /// number on first use; each of those is cached for the object's lifetime and never refreshed.
    /// </summary>
    internal class ApprovalLevel :
        CoreDataObjectContainerDataSourceBased<approvallevel1>,
        IApprovalLevel,
        ICoreObjectIndexedById
    {
        /// <summary>
        /// One lock guards all lazy fields here, so a slow load of one (such as ApprovalProcess)
        /// blocks first reads of the others.
        /// </summary>
        private object _lock = new object();
        private long? _approvalProcessID;
        private long? _levelNumber;
        private IApprovalProcess _approvalProcess;
        private ICoreObjectList<IApprovalUserRule> _userRules;
        private readonly IApprovalProviderFacade _approvalProviderFacade;

        internal ApprovalLevel(string dataSourceName, approvallevel1 dbObject, IApprovalProviderFacade approvalProviderFacade)
        {
            Guard.VerifyArgumentNotNull(dataSourceName, nameof(dataSourceName));
            Guard.VerifyArgumentNotNull(dbObject, nameof(dbObject));
            Guard.VerifyArgumentNotNull(approvalProviderFacade, nameof(approvalProviderFacade));

            DataSourceName = dataSourceName;
            this.dataObject = dbObject;
            _approvalProviderFacade = approvalProviderFacade;
        }

        /// <summary>
        /// Identifier of the approval level
        /// </summary>
        public long ID => dataObject.approvallevelnum;

        /// <summary>
        /// Identifier of the approval path to which this level is associated
        /// </summary>
        public long ApprovalPathID => dataObject.approvalpathnum;

        /// <summary>
        /// Approval Rule ID of the first level approver.
        /// </summary>
        public long ApprovalRuleID => dataObject.approvalrulenum;

        /// <summary>
        /// The Approval Type for the level determining how an approval is determined to be validated for security purposes.
        /// </summary>
        public ApprovalType ApprovalType => (ApprovalType)dataObject.approvaltype;

        /// <summary>
        /// Sequence that the level falls under within its approval path.
        /// </summary>
        public long Sequence => dataObject.seqnum;

        /// <summary>
        /// The approval process to which the parent path belongs
        /// </summary>
        public long ApprovalProcessID
        {
            get
            {
                if (!_approvalProcessID.HasValue)
                {
                    lock (_lock)
                    {
                        // Checked again inside the lock so concurrent first readers query the data
                        // access only once.
                        if (!_approvalProcessID.HasValue)
                        {
                            _approvalProcessID = _approvalProviderFacade
                                .ApprovalsDataAccess
                                .GetApprovalProcessIdForApprovalLevelId(DataSourceName, ID);
                        }
                    }
                }
                // Needs a second query the first time, because the row holds only the path number,
                // not the process number.
                return _approvalProcessID.Value;
            }
        }

        /// <summary>
        /// All of the user rules that lead to a user being in the approval level
        /// </summary>
        public ICoreObjectList<IApprovalUserRule> UserRules
        {
            get
            {
                if (_userRules == null)
                {
                    lock (_lock)
                    {
                        if (_userRules == null)
                        {
                            // Rules created or deleted later through this object are not added to
                            // or removed from this cached list.
                            _userRules = _approvalProviderFacade
                                .ApprovalsDataAccess
                                .GetApprovalUserRulesForApprovalLevelID(DataSourceName, ID);
                        }
                    }
                }
                return _userRules;
            }
        }

        /// <summary>
        /// Try to find a user rule by ID. Return true if found, false otherwise
        /// </summary>
        public bool TryGetApprovalUserRule(long userRuleID, out IApprovalUserRule userRule)
        {
            // Goes through UserRules, so the first call loads and caches the rule list; returns
            // false when no rule has that ID.
            Guard.DoNotVerify(userRuleID);

            userRule = UserRules.Find(userRuleID);
            return (userRule != null);
        }

        /// <summary>
        /// Creates a new Approval User rule for this approval level based on an approval rule. 
        /// An Approval User rule tells the WfServer who can be put on this level (and what types are allowed)
        /// </summary>
        /// <param name="session"></param>
        /// <param name="rule"></param>
        /// <returns></returns>
        public IApprovalUserRule CreateUserRule(ISession session, IApprovalRule rule)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(rule, nameof(rule));
            // Only Sequence-type rules may become user rules; other types are rejected here as an
            // argument error.
            Guard.VerifyArgumentNotFalse(rule.ApprovalRuleType.Equals(ApprovalRuleType.Sequence), nameof(rule));
            // A rule from another approval process would tie this level to configuration outside
            // its own process.
            if (rule.ApprovalProcessID != ApprovalProcessID)
            {
                throw new InvalidConfigurationException($"Approval Rule {rule} cannot be added to level {this} (scoped to approval process ID {rule.ApprovalProcessID})");
            }

            var newUserRule = _approvalProviderFacade.ApprovalsDataAccess.CreateNewUserRule(DataSourceName, ID, rule.ID);
            // Every change that is saved stamps the owning process with a modified time, after the
            // data write succeeds.
            _approvalProviderFacade.WorkflowApprovalService.UpdateLastModifiedTimestamp(session, ApprovalProcessID);
            return newUserRule;
        }

        /// <summary>
        /// Delete a given Approval User Rule from this Approval Level
        /// </summary>
        /// <param name="session"></param>
        /// <param name="userRule"></param>
        public void DeleteUserRule(ISession session, IApprovalUserRule userRule)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(userRule, nameof(userRule));
            // Keeps a rule belonging to another level from being deleted by way of this one.
            if (userRule.LevelID != ID)
            {
                throw new InvalidConfigurationException($"User Rule {userRule} cannot be deleted from Level {this} (scoped to approval level ID {userRule.LevelID}");
            }

            _approvalProviderFacade.ApprovalsDataAccess.DeleteUserRule(DataSourceName, userRule.ID);
            _approvalProviderFacade.WorkflowApprovalService.UpdateLastModifiedTimestamp(session, ApprovalProcessID);
        }

        /// <summary>
        /// Get a list of default approvers for work item (based on <see cref="ApprovalType"/>)
        /// </summary>
        /// <param name="session"></param>
        /// <param name="workItem"></param>
        /// <returns></returns>
        internal List<long> GetDefaultAssignedUserIds(ISession session, IWorkItem workItem)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(workItem, nameof(workItem));

            return _approvalProviderFacade.WorkflowApprovalService.GetUserIdsFromApprovalUsers(session, GetDefaultApprovalUsers(), workItem);
        }

        /// <summary>
        /// Get a list of approvers for an item (dynamically, based on <see cref="ApprovalType"/>)
        /// </summary>
        /// <param name="session"></param>
        /// <param name="queue">The queue that got us to this level</param>
        /// <param name="workItem"></param>
        /// <returns></returns>
        public List<long> GetAssignedUserIdsForWorkItem(ISession session, IApprovalQueue queue, IWorkItem workItem)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(queue, nameof(queue));
            Guard.VerifyArgumentNotNull(workItem, nameof(workItem));

            // Adds users from rules that evaluate as allowed to the level's default users before
            // the users are turned into IDs.
            return _approvalProviderFacade.WorkflowApprovalService.GetUserIdsFromApprovalUsers(session, GetApprovalUsersForWorkItem(session, queue, workItem), workItem);
        }

        /// <summary>
        /// Get a list of users who have been Auto Approved for a document routed through the WfServer.
        /// </summary>
        /// <param name="workItem"></param>
        /// <returns></returns>
        public List<long> GetAutoApprovedUserIds(IWorkItem workItem)
        {
            Guard.VerifyArgumentNotNull(workItem, nameof(workItem));
            var userIds = new List<long>();

            // Looked up by work item ID, class, type and this level's process, so the result
            // covers the process, not this level alone.
            var autoApprovedUsers = _approvalProviderFacade.ApprovalsDataAccess.GetAutoApprovedUsers(DataSourceName, workItem.ID, workItem.ClassID, workItem.WorkItemType, ApprovalProcessID);
            foreach (var approvalUser in autoApprovedUsers)
            {
                userIds.Add(approvalUser.UserID);
            }

            return userIds;
        }

        /// <summary>
        /// Get a list of users who will be the approvers for the first queue an item goes into
        /// </summary>
        /// <param name="session"></param>
        /// <param name="workItem"></param>
        /// <returns></returns>
        public List<long> GetFirstApproverUserIds(ISession session, IWorkItem workItem)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(workItem, nameof(workItem));

            var userIds = new List<long>();
            ICoreObjectList<IApprovalRole> approvalRoles = null;
            var firstApproverList = _approvalProviderFacade.ApprovalsDataAccess.GetWorkItemFirstApprovers(DataSourceName, workItem.ID, workItem.ClassID, workItem.WorkItemType, ApprovalProcessID);
            // Each entry holds either a user ID or, when IsApprovalRole is set, a role ID in
            // UserID; duplicates are skipped so each user appears once.
            foreach (var firstApprover in firstApproverList)
            {
                //return users
                if (!firstApprover.IsApprovalRole)
                {
                    // Zero or negative user IDs are dropped.
                    if (firstApprover.UserID > 0 && !userIds.Contains(firstApprover.UserID))
                    {
                        userIds.Add(firstApprover.UserID);
                    }
                }
                else
                {
                    //return role members
                    if (approvalRoles == null)
                    {
                        approvalRoles = _approvalProviderFacade.ApprovalRoleProvider.GetApprovalRoles(session.DataSourceName);
                    }

                    // An unknown role ID is skipped and does not throw.
                    var role = approvalRoles.Find(firstApprover.UserID);
                    if (role != null)
                    {
                        foreach (var user in role.GetUsersInfo(session, workItem, false))
                        {
                            if (!userIds.Contains(user.ID))
                            {
                                userIds.Add(user.ID);
                            }
                        }
                    }
                }
            }
            return userIds;
        }

        /// <summary>
        /// Deletes the records from wf_firstapprovers for each approver determined uniquely by their key: WorkItemid of the work item, DataSource, and wfObjectType (AKA ClassId, for document sent for approval).
        /// Call before each work item goes into first level.
        /// </summary>
        /// <param name="workItem"></param>
        public void DeleteFirstApprovers(IWorkItem workItem)
        {
            Guard.VerifyArgumentNotNull(workItem, nameof(workItem));

            _approvalProviderFacade.ApprovalsDataAccess.DeleteWorkItemFirstApprovers(DataSourceName, workItem.ID, workItem.ClassID, workItem.WorkItemType, ApprovalProcessID);
        }

        /// <summary>
        /// Deletes the records from wf_approverstatus if the AutoApprove flag is set determined uniquely by their key: WorkItemid of the work item, DataSource, and wfObjectType (AKA ClassId, for document sent for approval).
        /// Call before each work item goes into first level.
        /// </summary>
        /// <param name="workItem"></param>
        public void DeleteAutoApprovedUsers(IWorkItem workItem)
        {
            Guard.VerifyArgumentNotNull(workItem, nameof(workItem));

            _approvalProviderFacade.ApprovalsDataAccess.DeleteWorkItemAutoApprovedUsers(DataSourceName, workItem.ID, workItem.ClassID, workItem.WorkItemType, ApprovalProcessID);
        }

        /// <summary>
        /// Get list of approval users who are in this level by default
        /// </summary>
        public List<IApprovalUser> GetDefaultApprovalUsers()
        {
            return _approvalProviderFacade.ApprovalsDataAccess.GetApprovalUsersForLevelID(DataSourceName, ID);
        }

        /// <summary>
        /// Gets a list of approval users based on the dynamic approval rules of a level.
        /// </summary>
        public List<IApprovalUser> GetApprovalUsersForWorkItem(ISession session, IApprovalQueue queue, IWorkItem workItem)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.DoNotVerify(queue);
            Guard.VerifyArgumentNotNull(workItem, nameof(workItem));

            // Starts from the default users; allowed rules then append theirs with no
            // de-duplication, so a user may appear more than once.
            List<IApprovalUser> approvalUsers = GetDefaultApprovalUsers();
            foreach (IApprovalUserRule userRule in this.UserRules)
            {
                IApprovalRule approvalRuleResult;
                bool allowedResult;
                // A rule that cannot be evaluated makes the whole lookup fail, rather than leaving
                // out that rule's users.
                if (_approvalProviderFacade.WorkflowApprovalService.TryEvaluateApprovalUserRule(
                    session, this.ApprovalProcess, workItem, queue, userRule, out approvalRuleResult, out allowedResult))
                {
                    if (allowedResult)
                    {
                        approvalUsers.AddRange(userRule.GetApprovalUsers());
                    }
                }
                else
                {
                    throw new FailedToEvaluateUserRuleException(userRule);
                }
            }
            return approvalUsers;
        }

        /// <summary>
        /// Saves one ApprovalUser of the given type for each ID, then stamps the process.
        /// </summary>
        public void AddApprovalUsers(ISession session, ApprovalUserType userType, IEnumerable<long> idList)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(idList, nameof(idList));

            _approvalProviderFacade.ApprovalsDataAccess.AddApprovalUserToLevel(
                DataSourceName,
                ID,
                idList.Select(o => new ApprovalUser(DataSourceName, userType, o, _approvalProviderFacade)));

            _approvalProviderFacade.WorkflowApprovalService.UpdateLastModifiedTimestamp(session, ApprovalProcessID);
        }

        public bool RemoveApprovalUsers(ISession session, IEnumerable<IApprovalUser> userList)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(userList, nameof(userList));

            return RemoveApprovalUsers(session, userList.Select(i => new Tuple<ApprovalUserType, long>(i.UserType, i.UserID)));
        }

        /// <summary>
        /// Stamps the process only when the data access reports a removal, and returns that same
        /// result.
        /// </summary>
        public bool RemoveApprovalUsers(ISession session, IEnumerable<Tuple<ApprovalUserType, long>> userList)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(userList, nameof(userList));

            if (_approvalProviderFacade.ApprovalsDataAccess.RemoveApprovalUserFromLevel(DataSourceName, ID, userList))
            {
                _approvalProviderFacade.WorkflowApprovalService.UpdateLastModifiedTimestamp(session, ApprovalProcessID);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Set the approval type to be used if there are multiple users at an approval level
        /// </summary>
        /// <param name="session"></param>
        /// <param name="approvalType"></param>
        public void SetOptions(ISession session, ApprovalType approvalType)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));

            _approvalProviderFacade.ApprovalsDataAccess.SetApprovalLevelOptions(DataSourceName, ID, approvalType);
            _approvalProviderFacade.WorkflowApprovalService.UpdateLastModifiedTimestamp(session, ApprovalProcessID);
        }

        /// <summary>
        /// The level number (within its approval path) of this approval level. 
        /// </summary>
        public long LevelNumber
        {
            get
            {
                if (!_levelNumber.HasValue)
                {
                    lock (_lock)
                    {
                        // If the process or path is not found, _levelNumber is left unset, so the
                        // next read tries again and this read returns 0.
                        if (!_levelNumber.HasValue && ApprovalProcess != null
                            && ApprovalProcess.TryGetApprovalPath(ApprovalPathID, out var approvalPath))
                        {
                            // Stays -1 and is cached when the path does not contain this level.
                            var levelNumber = -1L;
                            var levels = approvalPath.OrderedApprovalLevels;
                            for (int i = 0; i < levels.Count; i++)
                            {
                                if (levels[i].ID == ID)
                                {
                                    // Position in the ordered list plus one; for example the third
                                    // level gives 3, whatever its Sequence value is.
                                    levelNumber = (i + 1); // 1-based
                                    break;
                                }
                            }
                            _levelNumber = levelNumber;
                        }
                    }
                }
                return _levelNumber.GetValueOrDefault();
            }
        }

        /// <summary>
        /// The approval process to which this level belongs
        /// </summary>
        public IApprovalProcess ApprovalProcess
        {
            get
            {
                if (_approvalProcess == null)
                {
                    lock (_lock)
                    {
                        if (_approvalProcess == null)
                        {
                            // A missing process throws on every read until it is found, because
                            // nothing is cached for it.
                            _approvalProcess = _approvalProviderFacade.ApprovalProcessProvider.GetApprovalProcess(DataSourceName, ApprovalProcessID);
                            if (_approvalProcess == null)
                            {
                                throw new InvalidConfigurationException($"Approval Level {this}: no Approval Process with ID {ApprovalProcessID}");
                            }
                        }
                    }
                }
                return _approvalProcess;
            }
        }

        public override string ToString()
        {
            return string.Format("{0}: Seq {1}", ID, Sequence);
        }

    }
}
