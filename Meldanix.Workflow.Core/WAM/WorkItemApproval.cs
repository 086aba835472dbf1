/*
 * Keeps one work item's place in an approval process (its path, level, status and flags) and
 * drives approver assignment, escalation, replacement, delegation and status changes for that
 * item. The backing workitemapproval1 record holds the IDs, and Persist writes it through the
 * facade's data access. The process, path, level and work item are loaded lazily and cached, all
 * under one shared lock. Most write operations change approver records and audit entries first,
 * then call ApprovalProcess.Evaluate so the process can react to the new approver set. Delegation
 * is resolved by following the process's delegation chain before each approver record is written.
 */
using Meldanix.Data.Legacy;
using FenteLor;
using Meldanix.Workflow.Core.Trace;
using Meldanix.Workflow.Providers;
using Meldanix.Workflow.Shared;
using Guard = Meldanix.Workflow.Shared.Guard;
using Meldanix.Workflow.Shared.WAM;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.WAM;
using Meldanix.Workflow.WAM.Providers;
using System;
using System.Collections.Generic;
using System.Linq;
using InvalidConfigurationException = Meldanix.Core.InvalidConfigurationException;

namespace Meldanix.Workflow.Core.WAM
{
    /// <summary>
    /// Wraps one workitemapproval1 record. Every ID property reads straight from dataObject, and
    /// the cached object fields are derived from those IDs on first use.
    /// </summary>
    internal class WorkItemApproval : CoreDataObjectContainerDataSourceBased<workitemapproval1>, IWorkItemApproval
    {
        #region Private Variables
        /// <summary>
        /// Cached work item, filled by GetWorkItem on its first call and reused afterwards,
        /// whatever session later calls pass.
        /// </summary>
        private IWorkItem _workItem;
        /// <summary>
        /// May be set by the building constructors; otherwise it is resolved from ApprovalPath and
        /// ApprovalLevelID on first read.
        /// </summary>
        private IApprovalLevel _approvalLevel;
        private IApprovalPath _approvalPath;
        private IAutoApprovalPath _autoApprovalPath;
        private IApprovalProcess _approvalProcess;
        private readonly IApprovalProviderFacade _approvalProviderFacade;
        /// <summary>
        /// One lock shared by every lazy property and GetWorkItem. Nested locking happens, because
        /// the ApprovalLevel getter reads ApprovalPath while holding the lock, and it works because
        /// C# lock is reentrant on the same thread.
        /// </summary>
        private readonly object _lock = new();
        #endregion

        #region Constructors
        /// <summary>
        /// Wraps a record already loaded from storage. No cached objects are set, so each one is
        /// loaded from the record's IDs when first read.
        /// </summary>
        internal WorkItemApproval(string datasourcename, workitemapproval1 workitemapproval, IApprovalProviderFacade approvalProviderFacade)
        {
            Guard.StringIsNotNullOrWhitespace(datasourcename, "datasourcename");
            Guard.VerifyArgumentNotNull(workitemapproval, "workitemapproval");
            Guard.VerifyArgumentNotNull(approvalProviderFacade, "approvalProviderFacade");

            DataSourceName = datasourcename;
            dataObject = workitemapproval;
            _approvalProviderFacade = approvalProviderFacade;
        }

        /// <summary>
        /// Builds a new, not yet persisted record for an ordinary approval path. It starts Pending,
        /// with notification sequence 0 and no flags. Persist(true) must be called to store it.
        /// </summary>
        internal WorkItemApproval(string datasourcename, IWorkItem content, IApprovalPath approvalPath, IApprovalLevel approvallevel, IApprovalProviderFacade approvalProviderFacade)
        {
            Guard.StringIsNotNullOrWhitespace(datasourcename, "datasourcename");
            Guard.VerifyArgumentNotNull(content, "content");
            Guard.VerifyArgumentNotNull(approvalPath, "approvalPath");
            // A null level is allowed. It is stored as level number 0, and the level is then
            // looked up by that ID on first read.
            Guard.DoNotVerify(approvallevel);
            Guard.VerifyArgumentNotNull(approvalProviderFacade, "approvalProviderFacade");

            DataSourceName = datasourcename;
            _approvalLevel = approvallevel;
            dataObject = new workitemapproval1()
            {
                contentnum = content.ID,
                contentclassnum = content.ClassID,
                wfcontenttype = (int)content.WorkItemType,
                approvalprocnum = approvalPath.ApprovalProcessID,
                approvalpathnum = approvalPath.ID,
                approvallevelnum = approvallevel == null ? 0 : approvallevel.ID,
                approvalstatus = (int)ApprovalStatusType.Pending,
                notifyseqnum = 0,
                flags = 0,
            };
            _approvalProviderFacade = approvalProviderFacade;
        }

        /// <summary>
        /// Same as the constructor above, but for an auto-approval path. The record gets the
        /// IsSystemAutoApproved flag while its status is still Pending, so IsSystemAutoApproved
        /// stays false until the status is set to Approved.
        /// </summary>
        internal WorkItemApproval(
            string datasourcename,
            IWorkItem content,
            IAutoApprovalPath approvalPath,
            IApprovalLevel approvallevel,
            IApprovalProviderFacade approvalProviderFacade)
        {
            Guard.StringIsNotNullOrWhitespace(datasourcename, "datasourcename");
            Guard.VerifyArgumentNotNull(content, "content");
            Guard.VerifyArgumentNotNull(approvalPath, "approvalPath");
            Guard.DoNotVerify(approvallevel);
            Guard.VerifyArgumentNotNull(approvalProviderFacade, "approvalProviderFacade");

            DataSourceName = datasourcename;
            _approvalLevel = approvallevel;
            dataObject = new workitemapproval1()
            {
                contentnum = content.ID,
                contentclassnum = content.ClassID,
                wfcontenttype = (int)content.WorkItemType,
                approvalprocnum = approvalPath.ApprovalProcessID,
                approvalpathnum = approvalPath.ID,
                approvallevelnum = approvallevel == null ? 0 : approvallevel.ID,
                approvalstatus = (int)ApprovalStatusType.Pending,
                notifyseqnum = 0,
                flags = (int)WorkItemApprovalFlags.IsSystemAutoApproved,
            };
            _approvalProviderFacade = approvalProviderFacade;
        }
        #endregion

        #region Properties

        /// <summary>
        /// Loads the process once by ApprovalProcessID from the object's own data source. The check
        /// is done again inside the lock so that two threads racing here load it only once.
        /// </summary>
        public IApprovalProcess ApprovalProcess
        {
            get
            {
                if (_approvalProcess is null)
                {
                    lock (_lock)
                    {
                        if (_approvalProcess is null)
                        {
                            _approvalProcess = _approvalProviderFacade.ApprovalProcessProvider.GetApprovalProcess(DataSourceName, ApprovalProcessID);
                        }
                    }
                }

                return _approvalProcess;
            }
        }

        /// <summary>
        /// A system-auto-approved item has no ordinary path, so this returns null and
        /// AutoApprovalPath is used instead. Otherwise the path is found by ApprovalPathID among
        /// the process's ordered paths and cached.
        /// </summary>
        public IApprovalPath ApprovalPath
        {
            get
            {
                // Checked before the cache, so a cached path is hidden as soon as the item becomes
                // system auto approved.
                if (IsSystemAutoApproved)
                {
                    return null;
                }

                if (_approvalPath is null)
                {
                    lock (_lock)
                    {
                        if (_approvalPath is null)
                        {
                            _approvalPath = ApprovalProcess.OrderedApprovalPaths.Find(ApprovalPathID);
                        }
                    }
                }

                return _approvalPath;
            }
        }

        /// <summary>
        /// The mirror of ApprovalPath. It returns a value only for system-auto-approved items,
        /// looking up ApprovalPathID among the process's auto-approval paths.
        /// </summary>
        public IAutoApprovalPath AutoApprovalPath
        {
            get
            {
                if (!IsSystemAutoApproved)
                {
                    return null;
                }

                if (_autoApprovalPath is null)
                {
                    lock (_lock)
                    {
                        if (_autoApprovalPath is null)
                        {
                            _autoApprovalPath = ApprovalProcess.OrderedAutoApprovalPaths.Find(ApprovalPathID);
                        }
                    }
                }

                return _autoApprovalPath;
            }
        }

        /// <summary>
        /// Resolved through ApprovalPath, so it stays null for system-auto-approved items and when
        /// the path or level ID is not found. Because the null-conditional chain yields null in
        /// those cases, the null is cached as nothing and the lookup is retried on the next read.
        /// </summary>
        public IApprovalLevel ApprovalLevel
        {
            get
            {
                if (_approvalLevel is null)
                {
                    lock (_lock)
                    {
                        if (_approvalLevel is null)
                        {
                            _approvalLevel = ApprovalPath?.OrderedApprovalLevels?.Find(ApprovalLevelID);
                        }
                    }
                }

                return _approvalLevel;
            }
            // Moves the item to another level in memory only. Callers must call Persist(false)
            // afterwards to store the change, as SendWorkItemToPreviousApprovalLevel does.
            set
            {
                // Setting the level the item is already on changes nothing.
                if (value.ID != ApprovalLevelID)
                {
                    // The new level is checked against all levels of the process, not only those
                    // on the current path, so a move across paths is allowed.
                    if (ApprovalProcess.ApprovalLevels.Find(value.ID) is null)
                    {
                        throw new InvalidOperationException(string.Format("WorkItemApproval for Item {0} {1} {2}: new Level {3} not found for Approval Process {4}",
                            ContentID, ClassID, ContentType, value, ApprovalProcess));
                    }
                    // When the level belongs to another path, the path number is switched as well.
                    // The cached path is then cleared so the next ApprovalPath read loads the new
                    // one.
                    if (value.ApprovalPathID != ApprovalPathID)
                    {
                        dataObject.approvalpathnum = value.ApprovalPathID;
                        _approvalPath = null;
                    }

                    // Both the stored ID and the cache are updated, so ApprovalLevel returns the
                    // new object without another lookup.
                    dataObject.approvallevelnum = value.ID;
                    _approvalLevel = value;
                }
            }
        }
        #endregion Properties

        #region IWorkItemApproval Properties

        public long Flags
        {
            get
            {
                return dataObject.flags;
            }
        }

        public long ContentID
        {
            get
            {
                return dataObject.contentnum;
            }
        }

        public long ClassID
        {
            get
            {
                return dataObject.contentclassnum;
            }
        }

        public WorkItemType ContentType
        {
            get
            {
                return (WorkItemType)(int)dataObject.wfcontenttype;
            }
        }

        public long ApprovalProcessID
        {
            get
            {
                return dataObject.approvalprocnum;
            }
        }

        public long ApprovalPathID
        {
            get
            {
                return dataObject.approvalpathnum;
            }
        }

        public long ApprovalLevelID
        {
            get
            {
                return dataObject.approvallevelnum;
            }
        }

        /// <summary>
        /// Changes only the in-memory record; Persist writes it.
        /// </summary>
        public ApprovalStatusType ApprovalStatus
        {
            get
            {
                return (ApprovalStatusType)dataObject.approvalstatus;
            }
            set
            {
                dataObject.approvalstatus = (int)value;
            }
        }

        public long CurrentNotificationSequenceNum
        {
            get
            {
                return dataObject.notifyseqnum;
            }
        }

        /// <summary>
        /// Both conditions must hold. For example, a record with the flag set but status Pending
        /// gives false, and ApprovalPath is still used for it.
        /// </summary>
        public bool IsSystemAutoApproved
        {
            get
            {
                return ApprovalStatus == ApprovalStatusType.Approved
                    && FlagUtility.IsFlagSet(dataObject.flags, WorkItemApprovalFlags.IsSystemAutoApproved);
            }
        }

        #endregion IWorkItemApproval Properties
        #region IWorkItemApproval Methods

        /// <summary>
        /// Insert reports success directly. An update counts as successful only when exactly one
        /// row is affected, so zero rows or several rows both return false.
        /// </summary>
        public bool Persist(bool createnew)
        {
            //Perform database operations.
            return createnew
                ? _approvalProviderFacade.ApprovalsDataAccess.InsertNewWorkItemApproval(DataSourceName, this)
                : _approvalProviderFacade.ApprovalsDataAccess.UpdateExistingWorkItemApproval(DataSourceName, this) == 1;
        }

        #region Assigning users

        /// <summary>
        /// Returns every approver record for this item across all levels of the process, read from
        /// the object's own data source. The count is traced.
        /// </summary>
        public ICoreObjectList<IWorkItemApproverStatus> GetCurrentApproversForProcess(ISession session)
        {
            Guard.VerifyArgumentNotNull(session, "session");

            // Unlike GetExistingUserApprovalsForProcess, this reads from DataSourceName rather
            // than session.DataSourceName.
            var approvers = _approvalProviderFacade.ApprovalsDataAccess.GetWorkItemApproverStatusListForProcess(DataSourceName, ContentID, ClassID, ContentType, ApprovalProcessID);

            WorkflowTrace.GetWorkflowTrace(session).Write("{0} {1}({2}) Process {3}: {4} Approvers",
                ContentType, ContentID, ClassID, ApprovalProcessID, approvers.Count);

            return approvers;
        }

        /// <summary>
        /// Predicts who will still be asked to approve on the levels after the current one. Each
        /// result pairs a user with the 1-based position of the level in the path, for example 3
        /// for the third level. Users who have already approved or are pending anywhere in the
        /// process are left out, and each user appears once, at the first later level that yields
        /// them.
        /// </summary>
        public IEnumerable<Tuple<IUserInfo, long>> GetFutureApprovers(ISession session)
        {
            Guard.VerifyArgumentNotNull(session, "session");

            var futureApprovers = new List<Tuple<IUserInfo, long>>();
            // Holds the IDs that are already taken. It is seeded with current approvers and grows
            // as users are added, which is how duplicates across levels are dropped.
            var userIDs = new HashSet<long>();
            // An auto-approved item has no ordinary levels left to predict, so the result is
            // empty.
            if (IsSystemAutoApproved)
            {
                return futureApprovers;
            }

            // GetApprovalUsersForProcess is lazy; AddRange enumerates it here, so the data access
            // calls run at this point.
            userIDs.AddRange(GetApprovalUsersForProcess(ApprovalStatusType.Approved).Select(o => o.ID));
            userIDs.AddRange(GetApprovalUsersForProcess(ApprovalStatusType.Pending).Select(o => o.ID));

            // With no resolvable path there are no levels to walk, and the empty list is returned.
            if (ApprovalPath == null)
            {
                return futureApprovers;
            }

            // Only the levels after the current one are visited. For example, with levels [L1, L2,
            // L3] and the item on L1, i takes 1 and 2, and users are reported with level numbers 2
            // and 3.
            int currentLevelIndex = ApprovalPath.OrderedApprovalLevels.IndexOf(ApprovalLevel);
            for (int i = currentLevelIndex + 1, iCount = ApprovalPath.OrderedApprovalLevels.Count; i < iCount; i++)
            {
                var pathLevel = ApprovalPath.OrderedApprovalLevels[i];
                // A level whose rule ID is not found in the process is skipped entirely, so its
                // users are not predicted.
                if (ApprovalProcess.TryGetApprovalRule(pathLevel.ApprovalRuleID, out IApprovalRule rule))
                {
                    bool evaluate;
                    try
                    {
                        // A failing rule is traced and treated like a rule that does not apply, so
                        // one bad level does not stop the prediction for the others.
                        evaluate = rule.Evaluate(session, null, GetWorkItem(session));
                    }
                    catch (Exception e)
                    {
                        WorkflowTrace.GetWorkflowTrace(session).Write("Failed to evaluate level rule: {0} - {1}", rule.Name, e);
                        continue;
                    }

                    // A level whose rule evaluates false would not be visited for this item, so
                    // its users are left out.
                    if (!evaluate)
                    {
                        continue;
                    }

                    // Users are collected into a local list first, so a failure part way through
                    // skips the whole level instead of adding part of it.
                    var approvalUsers = new List<IApprovalUser>();
                    try
                    {
                        approvalUsers.AddRange(pathLevel.GetApprovalUsersForWorkItem(session, null, GetWorkItem(session)));
                    }
                    catch (FailedToEvaluateUserRuleException e)
                    {
                        WorkflowTrace.GetWorkflowTrace(session).Write("Failed to evaluate user rules for level: {0} - {1}", pathLevel, e);
                        continue;
                    }
                    catch (Exception e)
                    {
                        WorkflowTrace.GetWorkflowTrace(session).Write("Failed to get approval users for level: {0} - {1}", pathLevel, e);
                        continue;
                    }

                    // Single users are resolved through the cached user info provider. Role groups
                    // are expanded to their members, and each one is checked against userIDs
                    // before it is added.
                    foreach (var user in approvalUsers)
                    {
                        if (user.UserType == ApprovalUserType.User)
                        {
                            // A user already approving, pending, or predicted for an earlier level
                            // is not repeated.
                            if (!userIDs.Contains(user.UserID))
                            {
                                userIDs.Add(user.UserID);
                                futureApprovers.Add(new Tuple<IUserInfo, long>(
                                    _approvalProviderFacade.CachedUserInfoProvider.GetUserInfo(session.DataSourceName, user.UserID), i + 1));
                            }
                        }
                        else if (user.UserType == ApprovalUserType.RoleGroup)
                        {
                            // For role groups, UserID holds the role's ID. An unknown role yields
                            // null and adds nobody.
                            var role = _approvalProviderFacade.ApprovalRoleProvider.GetApprovalRole(session.DataSourceName, user.UserID);
                            if (role != null)
                            {
                                try
                                {
                                    // If member lookup fails, the failure is traced and this role
                                    // is skipped. Other users on the same level are still
                                    // processed.
                                    foreach (IUserInfo roleMember in role.GetUsersInfo(session, GetWorkItem(session), false))
                                    {
                                        if (!userIDs.Contains(roleMember.ID))
                                        {
                                            userIDs.Add(roleMember.ID);
                                            futureApprovers.Add(new Tuple<IUserInfo, long>(roleMember, i + 1));
                                        }
                                    }
                                }
                                catch (Exception e)
                                {
                                    WorkflowTrace.GetWorkflowTrace(session).Write("Failed to get approval role '{0}' members - {1}", role.Name, e);
                                }
                            }
                        }
                        else
                        {
                            // Any approval user type other than User and RoleGroup aborts the
                            // whole prediction with an exception.
                            throw new Exception("Unknown approval user type: " + user.UserType);
                        }
                    }
                }

            }

            return futureApprovers;
        }
        /// <summary>
        /// Gets the non-pending approver statuses for the process, keyed by user ID.
        /// </summary>
        public Dictionary<long, IWorkItemApproverStatus> GetExistingUserApprovalsForProcess(ISession session)
        {
            Guard.VerifyArgumentNotNull(session, "session");

            // This overload reads from the session's data source, while
            // GetCurrentApproversForProcess uses the object's.
            var approvers = _approvalProviderFacade.ApprovalsDataAccess.GetWorkItemApproverStatusListForProcess(session.DataSourceName, ContentID, ClassID, ContentType, ApprovalProcessID);

            WorkflowTrace.GetWorkflowTrace(session).Write("{0} {1}({2}) Process {3}: {4} Approvers",
                ContentType, ContentID, ClassID, ApprovalProcessID, approvers.Count);

            var approvals = new Dictionary<long, IWorkItemApproverStatus>();

            foreach (var approver in approvers)
            {
                WorkflowTrace.GetWorkflowTrace(session)
                    .Write("Approver {0} Status {1}", approver, approver.ApprovalStatus);
                // Pending records are skipped, so only users who have acted (approved, rejected
                // and so on) are keyed.
                if (approver.ApprovalStatus != ApprovalStatusType.Pending)
                {
                    var previousApprover = default(IWorkItemApproverStatus);
                    // When a user has several non-pending records, the first one returned by data
                    // access is kept and later ones are only traced.
                    if (!approvals.TryGetValue(approver.UserID, out previousApprover))
                    {
                        WorkflowTrace.GetWorkflowTrace(session).Write(
                            "Add Key {0}: {1}", approver.UserID, approver);
                        approvals.Add(approver.UserID, approver);
                    }
                    else
                    {
                        WorkflowTrace.GetWorkflowTrace(session).Write(
                            "Existing Key {0}: {1}", approver.UserID, previousApprover);
                    }
                }
            }

            return approvals;
        }

        /// <summary>
        /// Returns the approved records in this process for the given users, keyed by user ID. The
        /// first record per user is kept.
        /// </summary>
        public Dictionary<long, IWorkItemApproverStatus> GetExistingApprovedForProcessAndUsers(ISession session, IEnumerable<long> userIdList)
        {
            Guard.VerifyArgumentNotNull(session, "session");
            Guard.VerifyArgumentNotNull(userIdList, "userIdList");

            var approvals = new Dictionary<long, IWorkItemApproverStatus>();

            // An empty list returns an empty dictionary without calling data access.
            if (userIdList.HasItems())
            {
                foreach (var approver in _approvalProviderFacade.ApprovalsDataAccess.GetApprovedWorkItemApproverStatusListForProcess(
                    session.DataSourceName, ContentID, ClassID, ContentType, ApprovalProcessID, userIdList))
                {
                    // A user with approved records on several levels keeps only the first one
                    // returned.
                    if (!approvals.ContainsKey(approver.UserID))
                    {
                        approvals.Add(approver.UserID, approver);
                    }
                }
            }

            return approvals;           
        }

        public ICoreObjectList<IWorkItemApproverStatus> GetCurrentApproversForProcessLevel(ISession session)
        {
            Guard.VerifyArgumentNotNull(session, "session");

            var result = _approvalProviderFacade.ApprovalsDataAccess.GetWorkItemApproverStatusListForProcessLevel(session.DataSourceName, ContentID, ClassID, ContentType, ApprovalProcessID, ApprovalLevelID);

            WorkflowTrace.GetWorkflowTrace(session).Write("{0}: {1} Approvers",
                ToString(), result.Count);

            return result;
        }

        public ICoreObjectList<IWorkItemApproverStatus> GetCurrentApproversForProcessLevel(ISession session, ApprovalStatusType specificstatus)
        {
            Guard.VerifyArgumentNotNull(session, "session");

            var result = _approvalProviderFacade.ApprovalsDataAccess.GetWorkItemApproverStatusListForProcessLevel(session.DataSourceName, ContentID, ClassID, ContentType, ApprovalProcessID, ApprovalLevelID, specificstatus);

            WorkflowTrace.GetWorkflowTrace(session).Write("{0}: {1} Approvers Status {2}",
                ToString(), result.Count, specificstatus);

            return result;
        }

        /// <summary>
        /// Returns the first status for the user in this process that is neither Satisfied nor
        /// NotAssigned, in the order data access returns the records. With no such record the
        /// result is NotAssigned.
        /// </summary>
        public ApprovalStatusType GetUserWorkItemApprovalStatus(long userID)
        {
            Guard.VerifyArgumentGreaterThanZero(userID, "userID");

            var result = ApprovalStatusType.NotAssigned;
            // The query covers every level of the process, not just the current one.
            var allApprovers = _approvalProviderFacade.ApprovalsDataAccess.GetWorkItemApproverStatusForProcessUser(DataSourceName, ContentID, ClassID, ContentType, ApprovalProcessID, userID);
            foreach (var approver in allApprovers)
            {
                if (approver.ApprovalStatus != ApprovalStatusType.Satisfied && approver.ApprovalStatus != ApprovalStatusType.NotAssigned)
                {
                    result = approver.ApprovalStatus;
                    break;
                }
            }

            return result;
        }

        /// <summary>
        /// Uses the same filter as GetUserWorkItemApprovalStatus but returns the record itself, or
        /// null when no record qualifies.
        /// </summary>
        public IWorkItemApproverStatus GetUserWorkItemApprover(long userID)
        {
            Guard.VerifyArgumentGreaterThanZero(userID, "userID");

            return _approvalProviderFacade.ApprovalsDataAccess.GetWorkItemApproverStatusForProcessUser(DataSourceName, ContentID, ClassID, ContentType, ApprovalProcessID, userID)
                .Where(o => o.ApprovalStatus != ApprovalStatusType.NotAssigned && o.ApprovalStatus != ApprovalStatusType.Satisfied)
                .FirstOrDefault();
        }

        /// <summary>
        /// Looks up the user's record on the current level only. It reads the ID from the resolved
        /// ApprovalLevel object, so the level must resolve from the path.
        /// </summary>
        public IWorkItemApproverStatus GetUserWorkItemApproverOnCurrentLevel(long userID)
        {
            Guard.VerifyArgumentGreaterThanZero(userID, "userID");

            return _approvalProviderFacade.ApprovalsDataAccess.GetWorkItemApproverStatusForProcessUserOnLevel(
                DataSourceName, ContentID, ClassID, ContentType, ApprovalProcessID, ApprovalLevel.ID, userID);
        }

        /// <summary>
        /// Turns a missing record on the current level into NotAssigned; otherwise it returns that
        /// record's status.
        /// </summary>
        public ApprovalStatusType GetUserWorkItemApproverStatusOnCurrentLevel(ISession session, long userID)
        {
            Guard.VerifyArgumentNotNull(session, "session");
            Guard.VerifyArgumentGreaterThanZero(userID, "userID");

            var approver = GetUserWorkItemApproverOnCurrentLevel(userID);
            return approver != null ? approver.ApprovalStatus : ApprovalStatusType.NotAssigned;
        }

        /// <summary>
        /// Adds a user, or the members of a role, as approvers on the current level. Passing 0 as
        /// the replaced user makes each audit entry an assignment rather than a replacement.
        /// </summary>
        public bool AddApprover(ISession session, IQueue approvalQueue, ApprovalUserType userType, long userID, bool mustApprove)
        {
            Guard.VerifyArgumentNotNull(session, "session");
            Guard.DoNotVerify(approvalQueue);
            Guard.VerifyArgumentGreaterThanZero(userID, "userID");

            return AddOrReplaceApprover(session, approvalQueue, userType, userID, mustApprove, 0);
        }

        /// <summary>
        /// Shared by AddApprover and ReplaceApprover. It expands the user or role to distinct user
        /// IDs, swaps each for its delegate, writes the approver record, writes the audit entries,
        /// and sends the first notification. It returns true when at least one record was added.
        /// </summary>
        private bool AddOrReplaceApprover(ISession session, IQueue approvalQueue, ApprovalUserType userType, long userID, bool mustApprove, long toReplaceUserID)
        {
            Guard.VerifyArgumentNotNull(session, "session");
            Guard.DoNotVerify(approvalQueue);
            Guard.VerifyArgumentGreaterThanZero(userID, "userID");
            Guard.DoNotVerify(toReplaceUserID);

            // The current level must exist on the current path. This also fails for
            // system-auto-approved items, whose ApprovalPath is null.
            if (ApprovalPath?.OrderedApprovalLevels?.Find(ApprovalLevelID) is null)
            {
                throw new InvalidConfigurationException(string.Format("Approval Level Id {0} not found for Approval Process {1}", ApprovalLevelID, ApprovalProcess));
            }

            //List of distinct approver ids
            var approverIds = new HashSet<long>();

            //Determine user ids
            switch (userType)
            {
                // For any user type other than User and RoleGroup, no IDs are collected and the
                // method returns false.
                case ApprovalUserType.User:
                    {
                        approverIds.Add(userID);
                        break;
                    }
                case ApprovalUserType.RoleGroup:
                    {
                        var approvalRole = _approvalProviderFacade.ApprovalRoleProvider.GetApprovalRole(session.DataSourceName, userID);
                        if (approvalRole == null)
                        {
                            throw new ArgumentException("Invalid role ID");
                        }

                        // Members are collected into a HashSet, so a user who belongs to the role
                        // through several routes is added once.
                        foreach (IUserInfo member in approvalRole.GetUsersInfo(session, GetWorkItem(session), false))
                        {
                            approverIds.Add(member.ID);
                        }

                        break;
                    }
            }

            // Stays false when every add fails, for example when each user is already assigned, if
            // data access reports that as false.
            bool result = false;
            foreach (long id in approverIds)
            {
                long delegateUserID;
                // When there is no active delegation, the user approves in person. For example, if
                // role members are 5 and 7 and 7 delegates to 9, records are written for 5 and 9.
                if (!TryGetDelegatedToUser(session, id, out delegateUserID))
                {
                    delegateUserID = id;
                }

                // The record is written for the delegate, not the original user. Audit entries and
                // notifications follow only when the add succeeds.
                if (_approvalProviderFacade.ApprovalsDataAccess.AddWorkItemApprover(
                    DataSourceName, ApprovalProcessID, ApprovalLevelID, ContentID, ClassID, ContentType, delegateUserID, mustApprove))
                {
                    // The delegation is logged with both IDs, so the audit trail shows who the
                    // assignment was originally for.
                    if (id != delegateUserID)
                    {
                        _approvalProviderFacade.ApprovalAuditLogService.CreateDelegatedToUserEntry(session, GetWorkItem(session),
                            ApprovalProcessID, ApprovalPathID, ApprovalLevelID, id, delegateUserID);
                    }

                    // A toReplaceUserID of 0 means a plain assignment; any other value is logged
                    // as replacing that user.
                    if (toReplaceUserID == 0)
                    {
                        _approvalProviderFacade.ApprovalAuditLogService.CreateApprovalUserAssignedEntry(
                            session, GetWorkItem(session), ApprovalProcessID, ApprovalPathID, ApprovalLevelID, delegateUserID,
                            AssignApproversAs.ToBeDetermined, mustApprove);
                    }
                    else
                    {
                        _approvalProviderFacade.ApprovalAuditLogService.CreateReplacedUserEntry(session, GetWorkItem(session),
                            ApprovalProcessID, ApprovalPathID, ApprovalLevelID, toReplaceUserID, delegateUserID, mustApprove);
                    }

                    // Sent once per added record, to the delegate. A notification failure is
                    // logged inside the helper and does not stop the loop.
                    SendInitialAssignmentNotification(session, approvalQueue, delegateUserID);
                    result = true;
                }
            }

            return result;
        }

        /// <summary>
        /// Hands one approver's share of the current level to a set of other users (or their
        /// delegates). It removes the escalated user's record and then re-evaluates the process.
        /// suspTask is the result of that evaluation, or null when nothing was escalated.
        /// </summary>
        public bool EscalateApprover(ISession session, IApprovalQueue queue, IEnumerable<SuspendedTaskType> allowedSuspendedTaskTypes, Meldanix.Workflow.PropertyBags.IScopedPropertyBag scopedPropertyBag, 
            IUserInfo userToEscalate, HashSet<IUserInfo> escalateToUserList, bool mustApprove, out ISuspendedTask suspTask)
        {
            Guard.VerifyArgumentNotNull(session, "session");
            Guard.VerifyArgumentNotNull(queue, "queue");
            Guard.DoNotVerify(allowedSuspendedTaskTypes);
            Guard.DoNotVerify(scopedPropertyBag);
            Guard.VerifyArgumentNotNull(userToEscalate, "userToEscalate");
            Guard.VerifyArgumentNotNull(escalateToUserList, "escalateToUserList");

            var workflowTrace = WorkflowTrace.GetWorkflowTrace(session);
            suspTask = null;

            // With no targets, nothing is deleted or evaluated and the escalated user stays
            // assigned.
            if (!escalateToUserList.Any())
            {
                return false;
            }

            // Set for every target whether or not its record was added, so any non-empty target
            // set returns true.
            bool result = false;
            //Determine user ids
            foreach (var escalatetoUser in escalateToUserList)
            {
                //Delegate if enabled
                IUserInfo delegateUser;
                // This overload returns the delegate's user info. Without an active delegation,
                // the escalation target approves in person.
                if (!TryGetDelegatedToUser(session, escalatetoUser.ID, out delegateUser))
                {
                    delegateUser = escalatetoUser;
                }

                //Add record to WorkItemApprover table indicating approval is required from the escalated user or his/her delegate.
                bool added = _approvalProviderFacade.ApprovalsDataAccess.AddWorkItemApprover(
                     DataSourceName, ApprovalProcessID, ApprovalLevelID, ContentID, ClassID, ContentType, delegateUser.ID, mustApprove);

                // The trace and the audit show both the target and the delegate when they differ.
                if (escalatetoUser.ID != delegateUser.ID)
                {
                    workflowTrace.Write("Escalated from " + userToEscalate.DisplayName + " to " + escalatetoUser.DisplayName + " (and delegated to " + delegateUser.DisplayName + ")");
                    _approvalProviderFacade.ApprovalAuditLogService.CreateDelegatedToUserEntry(session, GetWorkItem(session), ApprovalProcessID, ApprovalPathID, ApprovalLevelID, escalatetoUser.ID, delegateUser.ID);
                }
                else
                {
                    workflowTrace.Write("Escalated from " + userToEscalate.DisplayName + " to " + delegateUser.DisplayName);
                }

                // The escalation audit entry is written even when the add failed, for example
                // because that user was already assigned.
                _approvalProviderFacade.ApprovalAuditLogService.CreateEscalatedUserEntry(session, GetWorkItem(session), ApprovalProcessID, ApprovalPathID, ApprovalLevelID, userToEscalate.ID, delegateUser.ID, mustApprove);

                // A notification goes only to users whose record was actually added, so users
                // already assigned are not notified again.
                if (added)
                {
                    SendInitialAssignmentNotification(session, queue, delegateUser.ID);
                }
                
                result = true;
            }

            // Deletion happens after all additions, and evaluation comes last, so the process is
            // evaluated against the final approver set.
            _approvalProviderFacade.ApprovalsDataAccess.DeleteWorkItemApprover(DataSourceName, ApprovalProcessID, ApprovalLevelID,
                ContentID, ClassID, ContentType, userToEscalate.ID);
            suspTask = ApprovalProcess.Evaluate(session, queue, GetWorkItem(session), allowedSuspendedTaskTypes, scopedPropertyBag);

            return result;
        }

        /// <summary>
        /// Swaps one approver on the current level for a user or role. The old record is deleted,
        /// the new one is added with a replacement audit entry, and the process is re-evaluated.
        /// </summary>
        public bool ReplaceApprover(ISession session, IQueue queue, IEnumerable<SuspendedTaskType> allowedSuspendedTaskTypes, Meldanix.Workflow.PropertyBags.IScopedPropertyBag scopedPropertyBag,
            long userIDToReplace, ApprovalUserType approverType, long approverID, bool mustApprove, out ISuspendedTask suspTask)
        {
            Guard.VerifyArgumentNotNull(session, "session");
            Guard.VerifyArgumentNotNull(queue, "queue");
            Guard.DoNotVerify(allowedSuspendedTaskTypes);
            Guard.DoNotVerify(scopedPropertyBag);
            Guard.VerifyArgumentGreaterThanZero(userIDToReplace, "userIDToReplace");
            Guard.VerifyArgumentGreaterThanZero(approverID, "approverID");

            // Replacing a user with the same ID changes nothing. It returns true with no suspended
            // task and skips evaluation.
            if (userIDToReplace == approverID)
            {
                WorkflowTrace.GetWorkflowTrace(session)
                    ?.Write(
                        "Attempting to replace user '" + userIDToReplace + "' with user '" + approverID +
                        "' is an invalid operation.  " + "User assignment will not be modified.");

                suspTask = null;
                return true;
            }

            // The delete runs first. If the add then fails, the old user stays removed.
            var removed = _approvalProviderFacade.ApprovalsDataAccess.DeleteWorkItemApprover(DataSourceName, ApprovalProcessID, ApprovalLevelID,
                ContentID, ClassID, ContentType, userIDToReplace);

            // Success if either the add or the delete took effect. The add runs first and is not
            // skipped by short-circuiting, because it is the left operand.
            var success = AddOrReplaceApprover(session, queue, approverType, approverID, mustApprove, userIDToReplace) || removed;
            // Evaluation always runs after the swap, even when neither the add nor the delete
            // changed anything.
            suspTask = ApprovalProcess.Evaluate(session, queue, GetWorkItem(session), allowedSuspendedTaskTypes, scopedPropertyBag);
            return success;
        }

        /// <summary>
        /// Records the session's user as the system auto approver for this item in the process. No
        /// level is involved, which fits items on an auto-approval path.
        /// </summary>
        public bool AssignSystemAutoApprover(ISession session)
        {
            Guard.VerifyArgumentNotNull(session, "session");

            return _approvalProviderFacade.ApprovalsDataAccess.AddWorkItemSystemAutoApproved(DataSourceName, ApprovalProcessID, ContentID, ClassID, session.User.ID, ContentType);
        }

        /// <summary>
        /// Core assignment loop shared by the public Assign* methods. For each listed user it
        /// resolves the delegate (except for auto-approved users), skips users that are missing or
        /// deleted, writes the record, writes audit entries, and sends notifications. It returns
        /// true if any record was written.
        /// </summary>
        private bool AssignApprovers(ISession session, IQueue approvalQueue, IEnumerable<long> userIdList, AssignApproversAs assignAs)
        {
            Guard.VerifyArgumentNotNull(session, "session");
            Guard.VerifyArgumentNotNull(approvalQueue, "approvalQueue");
            Guard.VerifyArgumentNotNull(userIdList, "userIdList");

            bool assigned = false;

            //Get users already approved from the same group
            var approved = GetExistingApprovedForProcessAndUsers(session, userIdList);

            // Approved records are fetched once, before any records are added, so the
            // previous-approval check sees the state before this assignment.
            foreach (long userId in userIdList)
            {
                long delegatedId;
                // Auto-approved users are written under their own ID, with no delegation.
                if (assignAs == AssignApproversAs.AutoApprovedUser)
                {
                    // Automatically approved users are not delegated
                    delegatedId = userId;
                }
                else if (!TryGetDelegatedToUser(session, userId, out delegatedId))
                {
                    delegatedId = userId;
                }

                IUserInfo userInfo = _approvalProviderFacade.CachedUserInfoProvider.GetUserInfo(DataSourceName, delegatedId);
                // A missing or deleted user is traced as an error and skipped, so one bad ID does
                // not stop the others.
                if (userInfo == null || userInfo.IsDeleted)
                {
                    var trace = Meldanix.Workflow.Core.Trace.WorkflowTrace.GetWorkflowTrace(session);
                    trace?.Write(
                        Meldanix.Workflow.WorkflowTraceLevel.Error,
                        "AssignApprovers failed to assign user {0}. The user is invalid.", delegatedId);
                    continue;
                }

                bool success;
                // Auto-approved users go through a separate data access call. The same audit entry
                // is still written for them below.
                if (assignAs == AssignApproversAs.AutoApprovedUser)
                {
                    success = _approvalProviderFacade.ApprovalsDataAccess.AddWorkItemAutoApprovedUser(DataSourceName,
                        ApprovalProcessID, ApprovalLevelID, ContentID, ClassID, ContentType, delegatedId);
                }
                else
                {
                    success = _approvalProviderFacade.ApprovalsDataAccess.AddWorkItemApprover(DataSourceName,
                        ApprovalProcessID, ApprovalLevelID, ContentID, ClassID, ContentType, delegatedId);
                }

                if (success)
                {
                    // The audit shows the original user when the record went to a delegate.
                    if (userId != delegatedId)
                    {
                        _approvalProviderFacade.ApprovalAuditLogService.CreateDelegatedToUserEntry(session, GetWorkItem(session),
                            ApprovalProcessID, ApprovalPathID, ApprovalLevelID, userId, delegatedId);
                    }

                    // The assignment audit always records mustApprove as false here.
                    _approvalProviderFacade.ApprovalAuditLogService.CreateApprovalUserAssignedEntry(
                        session,
                        GetWorkItem(session),
                        ApprovalProcessID,
                        ApprovalPathID,
                        ApprovalLevelID,
                        delegatedId,
                        assignAs,
                        mustApprove: false);

                    // Auto-approved users never get an initial notification.
                    if (assignAs != AssignApproversAs.AutoApprovedUser)
                    {
                        bool hasPreviousApprover = false;
                        // Only ToBeDetermined assignments check for earlier approvals. Initial
                        // assignments always notify. The check looks for delegatedId among the
                        // approvals fetched for userIdList.
                        if (assignAs == AssignApproversAs.ToBeDetermined)
                        {
                            //IsSatisfied has been moved to Pending and an initial notification should only be
                            //sent if the approver has not approved the item in the past on this process (for the same group).
                            hasPreviousApprover = approved.ContainsKey(delegatedId);
                        }

                        if (!hasPreviousApprover)
                        {
                            SendInitialAssignmentNotification(session, approvalQueue, delegatedId);
                        }
                    }
                }

                // Once any user succeeds, the method returns true, whatever happens to the rest.
                if (success && !assigned)
                {
                    assigned = true;
                }
            }

            return assigned;
        }

        /// <summary>
        /// Lets the current level resolve its assignees for the item and assigns them as
        /// ToBeDetermined. The queue must be an IApprovalQueue, or the cast throws
        /// InvalidCastException.
        /// </summary>
        public bool AssignApprovers(ISession session, IQueue approvalQueue, IWorkItem workItem)
        {
            Guard.VerifyArgumentNotNull(session, "session");
            Guard.VerifyArgumentNotNull(approvalQueue, "approvalQueue");
            Guard.VerifyArgumentNotNull(workItem, "workItem");

            // Needs ApprovalLevel to resolve. It is null for system-auto-approved items.
            List<long> resolvedApproverIDs = ApprovalLevel.GetAssignedUserIdsForWorkItem(session, (IApprovalQueue)approvalQueue, workItem);
            return AssignApprovers(session, approvalQueue, resolvedApproverIDs, AssignApproversAs.ToBeDetermined);
        }

        /// <summary>
        /// Assigns the level's stored first approvers as Initial approvers.
        /// </summary>
        public bool AssignFirstApprovers(ISession session, IQueue approvalQueue)
        {
            Guard.VerifyArgumentNotNull(session, "session");
            Guard.VerifyArgumentNotNull(approvalQueue, "approvalQueue");

            bool result;
            var approvalLevel = ApprovalLevel;
            // The IDs are read before the level's first-approver entries for this item are
            // deleted, so the read must stay ahead of the delete.
            var assignedIDs = approvalLevel.GetFirstApproverUserIds(session, GetWorkItem(session));
            // The entries are removed before the assignment runs, so they are not reused for this
            // item even if some of the adds fail.
            approvalLevel.DeleteFirstApprovers(GetWorkItem(session));

            result = AssignApprovers(session, approvalQueue, assignedIDs, AssignApproversAs.Initial);

            return result;
        }

        /// <summary>
        /// Assigns the level's stored auto-approved users for the item, with no delegation or
        /// notification, and deletes the stored entries.
        /// </summary>
        public bool AssignAutoApprovedUsers(ISession session, IQueue approvalQueue)
        {
            Guard.VerifyArgumentNotNull(session, "session");
            Guard.VerifyArgumentNotNull(approvalQueue, "approvalQueue");

            bool result;
            var approvalLevel = ApprovalLevel;
            // As in AssignFirstApprovers, the IDs are read first and then the stored entries are
            // deleted, before the assignment.
            var assignedIDs = approvalLevel.GetAutoApprovedUserIds(GetWorkItem(session));
            approvalLevel.DeleteAutoApprovedUsers(GetWorkItem(session));

            result = AssignApprovers(session, approvalQueue, assignedIDs, AssignApproversAs.AutoApprovedUser);

            return result;
        }


        /// <summary>
        /// Wraps the ID overload and turns the final delegate ID into cached user info. It returns
        /// false with null when there is no valid delegation.
        /// </summary>
        private bool TryGetDelegatedToUser(ISession session, long forUserID, out IUserInfo delegateToUser)
        {
            Guard.VerifyArgumentNotNull(session, "session");
            Guard.VerifyArgumentGreaterThanZero(forUserID, "forUserID");

            long delegateToID;
            if (TryGetDelegatedToUser(session, forUserID, out delegateToID))
            {
                // The user info comes from the session's data source.
                delegateToUser = _approvalProviderFacade.CachedUserInfoProvider.GetUserInfo(session.DataSourceName, delegateToID);
                return true;
            }

            delegateToUser = null;
            return false;
        }

        /// <summary>
        /// Follows the process's delegation chain from forUserID while each hop is enabled and the
        /// current time is within that hop's date range. It returns true with the last user
        /// reached. A loop or no delegation gives false, and delegateToUserID is set to forUserID.
        /// Example: A→B active and B→C active gives C. A→B and B→A gives false, with A.
        /// </summary>
        private bool TryGetDelegatedToUser(
            ISession session,
            long forUserID,
            out long delegateToUserID)
        {
            Guard.VerifyArgumentNotNull(session, "session");
            Guard.VerifyArgumentGreaterThanZero(forUserID, "forUserID");

            //Determine if we can delegate approval to someone else.
            bool enabled;
            DateTime startDate, endDate;
            bool validDelegation = false;
            // The walk starts at the requested user. delegateToUserID starts at 0, and stays 0
            // only when the process cannot be loaded.
            long delegateUserID = forUserID;
            delegateToUserID = 0;

            // With no process there is no delegation info. The result is false with
            // delegateToUserID 0, and callers then fall back to the original ID.
            if (ApprovalProcess != null)
            {
                // Tracks every user visited, so a chain that loops back is detected instead of
                // looping forever.
                var delegationKeys = new HashSet<long>();
                delegationKeys.Add(forUserID);
                // The walk stops at the first hop that is missing, disabled, or outside its date
                // window. The user reached so far is the delegate.
                while (ApprovalProcess.TryGetDelegationInfo(
                            delegateUserID,
                            out enabled,
                            out startDate,
                            out endDate,
                            out long toUserId)
                         && enabled
                         && _approvalProviderFacade.WorkflowApprovalService.IsDateWithinApprovalDelegationDateRange(DateTime.Now,
                            startDate,
                            endDate))
                {
                    // When the chain returns to any user already visited, the whole delegation is
                    // dropped, not just the last hop.
                    if (delegationKeys.Contains(toUserId))
                    {
                        validDelegation = false;
                        break;
                    }

                    delegationKeys.Add(toUserId);
                    delegateUserID = toUserId;
                    validDelegation = true;
                }

                // Any valid chain, of one or more hops, ends at its last user. Otherwise the user
                // keeps the assignment.
                if (validDelegation)
                {
                    delegateToUserID = delegateUserID;
                }
                else
                {
                    delegateToUserID = forUserID;
                }
            }

            return validDelegation;
        }

        /// <summary>
        /// Lists the users on the current level, optionally only those with one status. It is an
        /// iterator, so nothing runs, including the session guard, until the result is enumerated.
        /// Users with no cached info are left out.
        /// </summary>
        public IEnumerable<IUserInfo> GetApprovalUsersForCurrentProcessLevel(ISession session, ApprovalStatusType? withStatus)
        {
            Guard.VerifyArgumentNotNull(session, "session");
            Guard.DoNotVerify(withStatus);

            // A null status means every approver on the level, whatever their status.
            var approvers = withStatus.HasValue
                ? GetCurrentApproversForProcessLevel(session, withStatus.Value)
                : GetCurrentApproversForProcessLevel(session);

            // Only the user ID from each record is used to look up the user info.
            foreach (var user in approvers
                .Select(o => new Tuple<long, ApprovalStatusType>(o.UserID, o.ApprovalStatus)))
            {
                var cachedUser = _approvalProviderFacade.CachedUserInfoProvider.GetUserInfo(session.DataSourceName, user.Item1);
                if (cachedUser != null)
                {
                    yield return cachedUser;
                }
            }
        }

        /// <summary>
        /// Lazily lists the users in the whole process who have the given status. It reads from the
        /// object's data source and skips users with no cached info.
        /// </summary>
        public IEnumerable<IUserInfo> GetApprovalUsersForProcess(ApprovalStatusType withStatus)
        {
            // The query and the projection run on the first enumeration, not when the method is
            // called.
            var approvers = _approvalProviderFacade.ApprovalsDataAccess.GetWorkItemApproverStatusListForProcess(
                DataSourceName, ContentID, ClassID, ContentType, ApprovalProcessID, withStatus)
                .Select(o => new Tuple<long, ApprovalStatusType>(o.UserID, o.ApprovalStatus));

            foreach (var user in approvers)
            {
                var cachedUser = _approvalProviderFacade.CachedUserInfoProvider.GetUserInfo(DataSourceName, user.Item1);
                if (cachedUser != null)
                {
                    yield return cachedUser;
                }
            }
        }

        /// <summary>
        /// Records one approver's decision on the current level, writes an audit entry for
        /// approvals and rejections, and re-evaluates the process. It returns the task that the
        /// evaluation produces.
        /// </summary>
        public ISuspendedTask SetUserApprovalStatus(ISession session, IQueue approvalqueue, long userID, ApprovalStatusType status, IEnumerable<SuspendedTaskType> allowedSuspendedTaskTypes,
            Meldanix.Workflow.PropertyBags.IScopedPropertyBag scopedPropertyBag)
        {
            Guard.VerifyArgumentNotNull(session, "session");
            Guard.VerifyArgumentNotNull(approvalqueue, "approvalqueue");
            Guard.VerifyArgumentGreaterThanZero(userID, "userID");
            Guard.DoNotVerify(allowedSuspendedTaskTypes);
            Guard.DoNotVerify(scopedPropertyBag);

            // The queue must both report the Approval type and implement IApprovalQueue. Either
            // check failing throws InvalidConfigurationException.
            if (approvalqueue.QueueType != QueueType.Approval)
            {
                throw new InvalidConfigurationException(string.Format("Queue {0}: invalid Variety {1} (not an Approval Queue)", approvalqueue, approvalqueue.QueueType));
            }

            if (!(approvalqueue is IApprovalQueue))
            {
                throw new InvalidConfigurationException(string.Format("Queue {0}: invalid Approval Queue", approvalqueue));
            }

            // Any record for the user on the current level counts, whatever its status.
            var usersOnCurrentLevel = GetCurrentApproversForProcessLevel(session);
            bool isUserAssigned = false;

            //There may be more than one approver level assigned to the same user. 
            if (usersOnCurrentLevel != null)
            {
                foreach (var user in usersOnCurrentLevel)
                {
                    if (user.UserID == userID)
                    {
                        isUserAssigned = true;
                        break;
                    }
                }
            }

            // A user with no record on the current level cannot change the status, which keeps
            // decisions tied to the level the item is on.
            if (!isUserAssigned)
            {
                throw new InvalidOperationException(string.Format("The user(ID: #{0}) is not assigned to approve the work item!", userID));
            }

            // The status is written before auditing and evaluation, so Evaluate sees the new
            // decision.
            _approvalProviderFacade.ApprovalsDataAccess.UpdateWorkItemApproverUserStatus(
                DataSourceName,
                ContentID,
                ClassID,
                ContentType,
                ApprovalProcessID,
                ApprovalLevelID,
                userID,
                status);
            // Only Rejected and Approved get a user decision audit entry. Other statuses are
            // written without one.
            if (status == ApprovalStatusType.Rejected)
            {
                _approvalProviderFacade.ApprovalAuditLogService.CreateUserRejectedItemEntry(session, GetWorkItem(session),
                    ApprovalProcessID, ApprovalPathID, ApprovalLevelID, userID);
            }
            else if (status == ApprovalStatusType.Approved)
            {
                _approvalProviderFacade.ApprovalAuditLogService.CreateUserApprovedItemEntry(
                    session, GetWorkItem(session), ApprovalProcessID, ApprovalPathID, ApprovalLevelID,
                    userID);
            }

            // Runs for every status, including ones that were not audited.
            var suspendedTask = ApprovalProcess.Evaluate(session, approvalqueue, GetWorkItem(session),
                allowedSuspendedTaskTypes, scopedPropertyBag);
            return suspendedTask;
        }

        /// <summary>
        /// Sets every approver on the current level, optionally only those currently in fromStatus,
        /// to toStatus. Passing a null user makes the shared implementation touch all users.
        /// </summary>
        public ISuspendedTask ReplaceAllUsersApprovalStatus(ISession session, IQueue approvalqueue, ApprovalStatusType? fromStatus, ApprovalStatusType toStatus,
            bool reevaluateStatuses, IEnumerable<SuspendedTaskType> allowedSuspendedTaskTypes, Meldanix.Workflow.PropertyBags.IScopedPropertyBag scopedPropertyBag)
        {
            Guard.VerifyArgumentNotNull(session, "session");
            Guard.VerifyArgumentNotNull(approvalqueue, "approvalqueue");
            Guard.DoNotVerify(fromStatus);
            Guard.DoNotVerify(allowedSuspendedTaskTypes);
            Guard.DoNotVerify(scopedPropertyBag);

            // The queue checks are made inside the shared implementation.
            return ReplaceUserApprovalStatusImpl(session, approvalqueue, null, fromStatus, toStatus, reevaluateStatuses,
                allowedSuspendedTaskTypes, scopedPropertyBag);
        }

        /// <summary>
        /// Marks the user Approved on the current level because of an approval given on prevLevel,
        /// and writes an audit entry naming that level. It does not re-evaluate the process, so the
        /// caller must do so if needed.
        /// </summary>
        public void MarkApproveOnCurrentLevelBecauseApprovedOnAnotherLevel(ISession session, long userID, long prevLevel)
        {
            Guard.VerifyArgumentNotNull(session, "session");
            Guard.VerifyArgumentGreaterThanZero(userID, "userID");
            Guard.VerifyArgumentGreaterThanZero(prevLevel, "prevLevel");

            _approvalProviderFacade.ApprovalsDataAccess.UpdateWorkItemApproverUserStatus(
                DataSourceName,
                ContentID,
                ClassID,
                ContentType,
                ApprovalProcessID,
                ApprovalLevelID,
                userID,
                ApprovalStatusType.Approved);
            _approvalProviderFacade.ApprovalAuditLogService.CreateApprovedOnAnotherLevelEntry(session, GetWorkItem(session),
                ApprovalProcessID, ApprovalPathID, ApprovalLevelID, userID, prevLevel);
        }

        /// <summary>
        /// Like ReplaceAllUsersApprovalStatus, but limited to one user's records on the current
        /// level.
        /// </summary>
        public ISuspendedTask ReplaceUserApprovalStatus(ISession session, IQueue approvalqueue, long userID, ApprovalStatusType? fromStatus, ApprovalStatusType toStatus,
            bool reevaluateStatuses, IEnumerable<SuspendedTaskType> allowedSuspendedTaskTypes, Meldanix.Workflow.PropertyBags.IScopedPropertyBag scopedPropertyBag)
        {
            Guard.VerifyArgumentNotNull(session, "session");
            Guard.VerifyArgumentNotNull(approvalqueue, "approvalqueue");
            Guard.VerifyArgumentGreaterThanZero(userID, "userID");
            Guard.DoNotVerify(fromStatus);
            Guard.DoNotVerify(allowedSuspendedTaskTypes);
            Guard.DoNotVerify(scopedPropertyBag);

            return ReplaceUserApprovalStatusImpl(session, approvalqueue, userID, fromStatus, toStatus, reevaluateStatuses,
                allowedSuspendedTaskTypes, scopedPropertyBag);
        }

        /// <summary>
        /// Rewrites approver statuses on the current level from fromStatus (or any status) to
        /// toStatus. It writes one audit entry per change and re-evaluates only when something
        /// changed and the caller asked for it; otherwise it returns null.
        /// </summary>
        private ISuspendedTask ReplaceUserApprovalStatusImpl(ISession session, IQueue approvalqueue,
            long? userID, ApprovalStatusType? fromStatus, ApprovalStatusType toStatus, bool reevaluateStatuses,
            IEnumerable<SuspendedTaskType> allowedSuspendedTaskTypes, Meldanix.Workflow.PropertyBags.IScopedPropertyBag scopedPropertyBag)
        {
            Guard.VerifyArgumentNotNull(session, "session");
            Guard.VerifyArgumentNotNull(approvalqueue, "approvalqueue");
            Guard.DoNotVerify(userID);
            Guard.DoNotVerify(fromStatus);
            Guard.DoNotVerify(allowedSuspendedTaskTypes);
            Guard.DoNotVerify(scopedPropertyBag);

            if (approvalqueue.QueueType != QueueType.Approval)
            {
                throw new InvalidConfigurationException(string.Format("Queue {0}: invalid Variety {1} (not an Approval Queue)", approvalqueue, approvalqueue.QueueType));
            }

            if (!(approvalqueue is IApprovalQueue))
            {
                throw new InvalidConfigurationException(string.Format("Queue {0}: invalid Approval Queue", approvalqueue));
            }

            // With fromStatus set, only records in that status are candidates. For example,
            // Pending selects only pending approvers.
            var currentStatuses = fromStatus.HasValue ?
                GetCurrentApproversForProcessLevel(session, fromStatus.Value)
                : GetCurrentApproversForProcessLevel(session);

            var usersOnCurrentLevel = currentStatuses
                .Select(o => new Tuple<long, ApprovalStatusType>(o.UserID, o.ApprovalStatus));

            bool changed = false;

            foreach (var user in usersOnCurrentLevel)
            {
                // With a user ID given, every other user's record is skipped.
                if (userID.HasValue && user.Item1 != userID.Value)
                {
                    continue;
                }

                // Records already in toStatus are left alone and are not audited. For example,
                // with statuses Pending, Pending and Approved and toStatus Approved, two records
                // are updated and two entries are written.
                if (user.Item2 != toStatus)
                {
                    _approvalProviderFacade.ApprovalsDataAccess.UpdateWorkItemApproverUserStatus(
                        DataSourceName,
                        ContentID,
                        ClassID,
                        ContentType,
                        ApprovalProcessID,
                        ApprovalLevelID,
                        user.Item1,
                        toStatus);
                    _approvalProviderFacade.ApprovalAuditLogService.CreateApprovalUserStatusChangedEntry(session, GetWorkItem(session), ApprovalProcessID,
                        ApprovalPathID, ApprovalLevelID, user.Item1, user.Item2, toStatus);
                    changed = true;
                }
            }

            //If a user status changed, and it reevaluateStatuses (bool), the process is recheck.
            return changed && reevaluateStatuses
                ? ApprovalProcess.Evaluate(session, approvalqueue, GetWorkItem(session), allowedSuspendedTaskTypes, scopedPropertyBag)
                : null;
        }

        /// <summary>
        /// Moves the item back one level on its path. If every approver of the previous level is
        /// still a valid user, the item is reset to Pending there, those approvers are re-armed,
        /// they are notified, and the method returns null. Otherwise the item is added to the
        /// queue's error queue and that task is returned.
        /// </summary>
        public ISuspendedTask SendWorkItemToPreviousApprovalLevel(ISession session, IQueue queue, IEnumerable<SuspendedTaskType> allowedSuspendedTaskTypes)
        {
            Guard.VerifyArgumentNotNull(session, "session");
            Guard.VerifyArgumentNotNull(queue, "queue");
            Guard.DoNotVerify(allowedSuspendedTaskTypes);

            IApprovalPath approvalPath;
            // The path is taken from the level's own path ID, not from ApprovalPathID.
            if (!ApprovalProcess.TryGetApprovalPath(ApprovalLevel.ApprovalPathID, out approvalPath))
            {
                throw new Exception(string.Format("Approval Process {0} Level {1} Unable to get approval path Id {2}",
                    ApprovalProcess.ToString(), ApprovalLevel.ToString(), ApprovalLevel.ApprovalPathID));
            }
            // There is no earlier level to return to from the first one.
            if (ApprovalLevel == approvalPath.OrderedApprovalLevels.FirstOrDefault())
            {
                throw new Exception(string.Format("Cannot send item {0} to previous approval level as it is on the first level", GetWorkItem(session).IdentificationStringShort));
            }

            // The level just before the current one. For example, with levels [L1, L2, L3] and the
            // item on L3, the index is 2 and the previous level is L2.
            int index = approvalPath.OrderedApprovalLevels.IndexOf(ApprovalLevel);
            IApprovalLevel previousLevel = approvalPath.OrderedApprovalLevels[index - 1];

            var approvers = _approvalProviderFacade.ApprovalsDataAccess.GetWorkItemApproverStatusListForProcessLevel(
                DataSourceName, ContentID, ClassID, ContentType, ApprovalProcessID, previousLevel.ID);
            bool validUsers = true;
            long invalidUserId = 0;
            // A single missing or deleted approver on the previous level blocks the move, and that
            // user's ID is reported.
            foreach (var approver in approvers)
            {
                if (approver.User == null || approver.User.IsDeleted)
                {
                    validUsers = false;
                    invalidUserId = approver.UserID;
                    break;
                }
            }
            if (validUsers)
            {
                // Captured before the ApprovalLevel setter changes ApprovalLevelID, because the
                // audit entry needs the level the item came from.
                long prevApprovalLevelId = ApprovalLevelID;
                // The in-memory state and the approvers are updated only when this data access
                // step succeeds. Either way, the valid branch returns null.
                if (_approvalProviderFacade.ApprovalsDataAccess.SendWorkItemToPreviousApprovalLevel_WorkItemApproval(DataSourceName, ContentID, ClassID, ContentType, 
                    ApprovalProcessID, prevApprovalLevelId, previousLevel.ID))
                {
                    // Status and level change in memory and are then written with Persist(false).
                    // Within one path, the setter does not change the path number.
                    ApprovalStatus = ApprovalStatusType.Pending;
                    ApprovalLevel = previousLevel;
                    Persist(false);

                    // Read once for the loop. The helper checks the same setting again before
                    // sending.
                    bool hasInitialAssignmentNotification = ApprovalProcess.InitialAssignmentNotification != null;
                    foreach (var approver in approvers)
                    {
                        long delegateUserId = approver.UserID;
                        // Auto-approved approvers keep their records unchanged. The others are
                        // re-armed, with the delegate when an active delegation exists.
                        if (!approver.IsUserAutoApproved)
                        {
                            if (TryGetDelegatedToUser(session, approver.UserID, out delegateUserId))
                            {
                                _approvalProviderFacade.ApprovalsDataAccess.SendWorkItemToPreviousApprovalLevel_UpdateApprovers(DataSourceName, 
                                    ContentID, ClassID, ContentType, ApprovalProcessID, previousLevel.ID, approver.UserID, delegateUserId);
                            }
                            else
                            {
                                delegateUserId = approver.UserID;
                                _approvalProviderFacade.ApprovalsDataAccess.SendWorkItemToPreviousApprovalLevel_UpdateApprovers(DataSourceName,
                                    ContentID, ClassID, ContentType, ApprovalProcessID, previousLevel.ID, approver.UserID);
                            }
                        }

                        // Every approver from the previous level is notified, including
                        // auto-approved ones, under the delegate ID when one was resolved.
                        if (hasInitialAssignmentNotification)
                        {
                            SendInitialAssignmentNotification(session, queue, delegateUserId);
                        }
                    }

                    // The audit names both the level left and the level returned to, on the path
                    // found above.
                    _approvalProviderFacade.ApprovalAuditLogService.CreateItemSentToPreviousApprovalLevelEntry(session, GetWorkItem(session),
                        ApprovalProcessID, approvalPath.ID, prevApprovalLevelId, previousLevel.ID);
                }

                // A null result means the item stays in its current queue, with no suspended task.
                return null;
            }
            else
            {
                var trace = Meldanix.Workflow.Core.Trace.WorkflowTrace.GetWorkflowTrace(session);
                trace?.Write(
                    Meldanix.Workflow.WorkflowTraceLevel.Error,
                    "'Send item to previous level' failed: invalid user(#{0}). Work item is to be sent to 'Error' queue.",
                    invalidUserId);
                // The error queue belongs to the approval queue, so queue must be an
                // IApprovalQueue for this branch. The audit records the invalid user and the
                // queue.
                var suspendedTask = (queue as IApprovalQueue).ErrorQueue.AddWorkItem(
                    session, GetWorkItem(session), new AddWorkItemSettings() { AllowedSuspendedTaskTypes = allowedSuspendedTaskTypes }).SuspendedTask;
                _approvalProviderFacade.ApprovalAuditLogService.CreateSendToPreviousLevelInvalidUserAccountEntry(session, GetWorkItem(session), ApprovalProcessID,
                    approvalPath.ID, previousLevel.ID, queue.ID, invalidUserId);
                return suspendedTask;
            }
        }

        /// <summary>
        /// Removes the approver records of the current level for this item in the process and
        /// returns the data access result. It does not re-evaluate the process.
        /// </summary>
        public bool RemoveCurrentWorkItemApprovers(ISession session)
        {
            Guard.VerifyArgumentNotNull(session, "session");

            return _approvalProviderFacade.ApprovalsDataAccess.RemoveCurrentWorkItemApproversFromApprovalProcess(DataSourceName, ContentID, ClassID,
                ContentType, ApprovalProcessID, ApprovalLevelID);
        }
        #endregion Assigning users

        #region Overrides
        /// <summary>
        /// Identifies the item and its place in the process for traces and messages. For example,
        /// item 42 of class 7 on process 3, level 9 gives "&lt;type&gt; 42(7) Process 3 Level 9".
        /// </summary>
        public override string ToString()
        {
            return string.Format("{0} {1}({2}) Process {3} Level {4}",
                ContentType,
                ContentID,
                ClassID,
                ApprovalProcessID,
                ApprovalLevelID);
        }
        #endregion Overrides
        #endregion IWorkItemApproval Methods

        #region Private Methods
        /// <summary>
        /// Sends the process's initial assignment notification, if one is configured, to one user
        /// for this item.
        /// </summary>
        private void SendInitialAssignmentNotification(ISession session, IQueue approvalQueue, long toUserID)
        {
            Guard.VerifyArgumentNotNull(session, "session");
            Guard.DoNotVerify(approvalQueue);
            Guard.VerifyArgumentGreaterThanZero(toUserID, "toUserID");

            var approvalProcess = this.ApprovalProcess;
            // When the process has no initial assignment notification, nothing is sent and the
            // call does nothing.
            if (approvalProcess.InitialAssignmentNotification != null)
            {
                // A failed send is written to the error viewer and swallowed, so the assignment
                // that triggered it still counts as done.
                try
                {
                    approvalProcess.InitialAssignmentNotification.SendNotification(session,
                         toUserID,
                         GetWorkItem(session),
                         approvalQueue,
                         useSpecificAddress: false,
                         useUserAddress: false,
                         senderAddress: string.Empty);
                }
                catch (Exception e)
                {
                    Meldanix.Logging.ErrorViewerWriter.WriteMessage(
                        string.Format("Failed to send initial assignment notification for user {0}\n{1}", toUserID, e));
                }
            }
        }

        #endregion private methods

        #region IWorkItemApproval Add/Set Methods
        /// <summary>
        /// Sets a flag bit on the in-memory record. Persist must be called to store it.
        /// </summary>
        public void AddFlag(WorkItemApprovalFlags flag)
        {
            // A flag already set is left as it is, so repeated calls change nothing.
            if (!FlagUtility.IsFlagSet(dataObject.flags, flag))
            {
                dataObject.flags = FlagUtility.SetFlag(dataObject.flags, flag, true);
            }
        }
        #endregion IWorkItemApproval Add/Set Methods

        #region Private/Internal Methods
        /// <summary>
        /// Loads the work item on the first call using that call's session and returns the same
        /// instance on every later call. Every audit and notification in this class goes through
        /// it.
        /// </summary>
        private IWorkItem GetWorkItem(ISession session)
        {
            Guard.VerifyArgumentNotNull(session, "session");

            // Checked again inside the shared lock, so concurrent first calls load the item once.
            if (_workItem is null)
            {
                lock (_lock)
                {
                    if (_workItem is null)
                    {
                        _workItem = _approvalProviderFacade.WorkItemMetaService.FindWorkItem(session, ContentType, ContentID, ClassID, true);
                    }
                }
            }
            return _workItem;
        }
        #endregion Private/Internal Methods
    }
}
