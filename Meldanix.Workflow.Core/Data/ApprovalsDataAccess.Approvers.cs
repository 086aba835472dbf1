/*
 * Records and queries who approves work items and who sits on approval levels, processes and user
 * rules, opening a new DatabaseContext on the named data source for each call and running the
 * class's query fields through it. The public add methods check their arguments and then call one
 * private AddWorkItemApprover. That method inserts a workitemapproverstatus1 row only when no
 * matching assignment exists, and takes the row's flags and status from its three boolean
 * arguments. Special level numbers mark row kinds: -1 for first approvers, -2 for auto-approved
 * users added at process level, and 0 for system auto approvals. Lookups merge direct level
 * assignments with user rule results, and the remove methods report true once any row is deleted.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using FenteLor;
using Meldanix.Workflow.Attributes;
using Meldanix.Workflow.Data;
using Meldanix.Workflow.Shared;
using Guard = Meldanix.Workflow.Shared.Guard;
using Meldanix.Workflow.Shared.WAM;
using Meldanix.Workflow.WAM;

namespace Meldanix.Workflow.Core.Data
{
    internal partial class ApprovalsDataAccess : DataAccessBase, IApprovalsDataAccess
    {
        /// <summary>
        /// Updates the notification sequence number of a single approver row, keyed by process,
        /// level, content, class, content type and user. Level, class, user and sequence number are
        /// not range-checked, so rows stored under the -1 or -2 level markers can also be addressed
        /// here.
        /// </summary>
        public void SetWorkItemApproverNotificationSeqNumber(string datasourcename, long processID, long levelID, long contentID, long classID, WorkItemType contentType, long userID, long notifySeqNum)
        {
            Guard.StringIsNotNullOrWhitespace(datasourcename, "datasourcename");
            Guard.VerifyArgumentGreaterThanZero(processID, "processID");
            Guard.DoNotVerify(levelID);
            Guard.VerifyArgumentGreaterThanZero(contentID, "contentID");
            Guard.DoNotVerify(classID);
            Guard.DoNotVerify(userID);
            Guard.DoNotVerify(notifySeqNum);
            // The new sequence number comes first and the key columns follow; this array order has
            // to match the placeholder order of _updateApproverNotifSecNumber.
            new DatabaseContext(datasourcename).Execute(_updateApproverNotifSecNumber, new object[] { notifySeqNum, processID, levelID, contentID, classID, (long)contentType, userID });
        }

        /// <summary>
        /// Inserts a level-0 row whose status is already Approved, without the existing-assignment
        /// lookup the private AddWorkItemApprover performs, and returns the result of Insert.
        /// </summary>
        public bool AddWorkItemSystemAutoApproved(string datasourcename, long processID, long contentID, long classID, long userID, WorkItemType contentType)
        {
            Guard.StringIsNotNullOrWhitespace(datasourcename, "datasourcename");
            Guard.VerifyArgumentGreaterThanZero(processID, "processID");
            Guard.VerifyArgumentGreaterThanZero(contentID, "contentID");
            Guard.DoNotVerify(classID);
            Guard.VerifyArgumentGreaterThanZero(userID, "userID");

            // The approval date is read from the data source's own clock, not the local machine
            // time, as in every insert in this class.
            return new DatabaseContext(datasourcename).Insert(new workitemapproverstatus1
            {
                contentnum = contentID,
                contentclassnum = classID,
                wfcontenttype = (long)contentType,
                approvalprocnum = processID,
                approvallevelnum = 0,
                usernum = userID,
                // An auto approval is stored as Approved; its flag tells it apart.
                approvalstatus = (long)ApprovalStatusType.Approved,
                approvaldate = _approvalProviderFacade.DataSourceProvider.GetDataSource(datasourcename).GetDataSourceTime(),
                flags = (long)WorkItemApproverStatusFlags.IsSystemAutoApproved
            });
        }

        /// <summary>
        /// Adds a plain approver on a real level (levelID must be above zero): the row gets no
        /// flags and Pending status. Returns false if the user already holds an assignment matched
        /// by the private overload's lookup.
        /// </summary>
        public bool AddWorkItemApprover(string datasourcename, long processID, long levelID, long contentID, long classID, WorkItemType contentType, long userID)
        {
            Guard.StringIsNotNullOrWhitespace(datasourcename, "datasourcename");
            Guard.VerifyArgumentGreaterThanZero(processID, "processID");
            Guard.VerifyArgumentGreaterThanZero(levelID, "levelID");
            Guard.VerifyArgumentGreaterThanZero(contentID, "contentID");
            Guard.DoNotVerify(classID);
            Guard.VerifyArgumentGreaterThanZero(userID, "userID");

            return AddWorkItemApprover(datasourcename, processID, levelID, contentID, classID, contentType, userID, false, false, false);
        }

        /// <summary>
        /// Same as the plain overload, except that mustapprove true sets the MustApprove flag on
        /// the new row. For example, mustapprove true gives flags with only MustApprove set and
        /// status Pending.
        /// </summary>
        public bool AddWorkItemApprover(string datasourcename, long processID, long levelID, long contentID, long classID, WorkItemType contentType, long userID, bool mustapprove)
        {
            Guard.StringIsNotNullOrWhitespace(datasourcename, "datasourcename");
            Guard.VerifyArgumentGreaterThanZero(processID, "processID");
            Guard.VerifyArgumentGreaterThanZero(levelID, "levelID");
            Guard.VerifyArgumentGreaterThanZero(contentID, "contentID");
            Guard.DoNotVerify(classID);
            Guard.VerifyArgumentGreaterThanZero(userID, "userID");

            return AddWorkItemApprover(datasourcename, processID, levelID, contentID, classID, contentType, userID, false, mustapprove, false);
        }

        /// <summary>
        /// Adds a user on a given level whose row is written as Approved and flagged
        /// AutoApprovedUser, because the private overload picks the status from the
        /// autoApprovedUser argument.
        /// </summary>
        public bool AddWorkItemAutoApprovedUser(string datasourcename, long processID, long levelID, long contentID, long classID, WorkItemType contentType, long userID)
        {
            Guard.StringIsNotNullOrWhitespace(datasourcename, "datasourcename");
            Guard.VerifyArgumentGreaterThanZero(processID, "processID");
            Guard.VerifyArgumentGreaterThanZero(levelID, "levelID");
            Guard.VerifyArgumentGreaterThanZero(contentID, "contentID");
            Guard.DoNotVerify(classID);
            Guard.VerifyArgumentGreaterThanZero(userID, "userID");

            return AddWorkItemApprover(datasourcename, processID, levelID, contentID, classID, contentType, userID, false, false, true);
        }

        /// <summary>
        /// Deletes the first-approver rows of one work item by passing -1 as the level, the same
        /// marker AddFirstApprover writes, so it undoes those additions.
        /// </summary>
        public void ClearFirstWorkItemApprovers(string datasourcename, long processID, long contentID, long classID, WorkItemType contentType)
        {
            Guard.StringIsNotNullOrWhitespace(datasourcename, "datasourcename");
            Guard.VerifyArgumentGreaterThanZero(processID, "processID");
            Guard.VerifyArgumentGreaterThanZero(contentID, "contentID");
            Guard.DoNotVerify(classID);
            new DatabaseContext(datasourcename).Execute(_deleteFirstApprover, new object[] { processID, -1L, contentID, classID, (long)contentType });
        }

        /// <summary>
        /// Adds a user or role as first approver under level -1. userOrRoleID is either a user ID
        /// or a role ID, and isRoleID says which; the RoleID flag on the stored row keeps the two
        /// apart.
        /// </summary>
        public bool AddFirstApprover(string datasourcename, long processID, long contentID, long classID, WorkItemType contentType, long userOrRoleID, bool isRoleID)
        {
            Guard.StringIsNotNullOrWhitespace(datasourcename, "datasourcename");
            Guard.VerifyArgumentGreaterThanZero(processID, "processID");
            Guard.VerifyArgumentGreaterThanZero(contentID, "contentID");
            Guard.DoNotVerify(classID);
            Guard.VerifyArgumentGreaterThanZero(userOrRoleID, "userOrRoleID");

            var aggregateDataObjects = new DatabaseContext(datasourcename).Execute(_getWorkItemFirstApproverByUserOrRoleIDQuery, new object[] { processID, contentID, classID, (long)contentType, userOrRoleID });
            // Returns false early only when a returned row already carries the RoleID flag and the
            // caller is also adding a role. Example: role 7 is stored as a role first approver, so
            // AddFirstApprover(..., 7, true) returns false with no insert. If 7 is stored as a
            // user, the loop passes and the private overload's own lookup decides.
            foreach (AggregateDataObject aggregateDataObject in aggregateDataObjects)
            {
                var workItemApprover = aggregateDataObject.GetDataObject<workitemapproverstatus1>();
                if (workItemApprover.flags.IsFlagSet(WorkItemApproverStatusFlags.RoleID) && isRoleID)
                {
                    return false;
                }
            }

            // Level -1 is the first-approver marker; the private overload accepts it because it
            // does not range-check levelID.
            return AddWorkItemApprover(datasourcename, processID, -1, contentID, classID, contentType, userOrRoleID, isRoleID, false, false);
        }

        /// <summary>
        /// Adds a process-level auto-approved user under the -2 level marker. If
        /// _getWorkItemAutoApprovedUsersQuery returns any row for this user, it returns false and
        /// inserts nothing.
        /// </summary>
        public bool AddAutoApprovedUser(string datasourcename, long processID, long contentID, long classID, WorkItemType contentType, long userID)
        {
            Guard.StringIsNotNullOrWhitespace(datasourcename, "datasourcename");
            Guard.VerifyArgumentGreaterThanZero(processID, "processID");
            Guard.VerifyArgumentGreaterThanZero(contentID, "contentID");
            Guard.DoNotVerify(classID);
            Guard.VerifyArgumentGreaterThanZero(userID, "userID");

            var users = new DatabaseContext(datasourcename).Execute(_getWorkItemAutoApprovedUsersQuery, new object[] { processID, contentID, classID, (long)contentType, userID });
            if (users.HasItems())
            {
                return false;
            }

            // autoApprovedUser true makes the private overload write status Approved and set the
            // AutoApprovedUser flag.
            return AddWorkItemApprover(datasourcename, processID, -2, contentID, classID, contentType, userID, false, false, true);
        }

        /// <summary>
        /// The single insert path for work item approver rows. It first looks for an existing
        /// assignment of this user or role on the level. If one is found it returns false and
        /// writes nothing. Otherwise it builds flags and status from the three booleans and inserts
        /// one row.
        /// </summary>
        private bool AddWorkItemApprover(string datasourcename, long processID, long levelID, long contentID, long classID, WorkItemType contentType, long userorroleid, bool isroleid, bool mustApprove, bool autoApprovedUser)
        {
            Guard.StringIsNotNullOrWhitespace(datasourcename, "datasourcename");
            Guard.VerifyArgumentGreaterThanZero(processID, "processID");
            // levelID is left unchecked because callers pass the -1 and -2 markers, not only
            // positive level IDs.
            Guard.DoNotVerify(levelID);
            Guard.VerifyArgumentGreaterThanZero(contentID, "contentID");
            Guard.VerifyArgumentGreaterThanZero(userorroleid, "userorroleid");
            Guard.DoNotVerify(classID);

            bool success = false;
            var dbContext = new DatabaseContext(datasourcename);
            // FirstOrDefault gives null when the query returns no rows, and the null-conditional
            // then makes approver null, which is the "not yet assigned" case.
            AggregateDataObject isUserAssignedOnLevels = dbContext.Execute(_isItemAssisnedToUserOnLevels, new object[] { processID, contentID, classID, (long)contentType, userorroleid, levelID }).FirstOrDefault();
            workitemapproverstatus1 approver = isUserAssignedOnLevels?.GetDataObject<workitemapproverstatus1>();
            if (approver == null)
            {
                // Each boolean sets its own bit, so flags can combine. For example, mustApprove
                // and isroleid both true give MustApprove and RoleID; all three false leave 0.
                long flags = 0;
                if (mustApprove)
                {
                    flags = flags.SetFlag(WorkItemApproverStatusFlags.MustApprove);
                }
                if (isroleid)
                {
                    flags = flags.SetFlag(WorkItemApproverStatusFlags.RoleID);
                }
                if (autoApprovedUser)
                {
                    flags = flags.SetFlag(WorkItemApproverStatusFlags.AutoApprovedUser);
                }

                success = dbContext.Insert(new workitemapproverstatus1
                {
                    contentnum = contentID,
                    contentclassnum = classID,
                    wfcontenttype = (long)contentType,
                    approvalprocnum = processID,
                    approvallevelnum = levelID,
                    usernum = userorroleid,
                    approvalstatus = autoApprovedUser ? (long)ApprovalStatusType.Approved : (long)ApprovalStatusType.Pending,
                    approvaldate = _approvalProviderFacade.DataSourceProvider.GetDataSource(datasourcename).GetDataSourceTime(),
                    flags = flags
                });
            }

            // false covers both outcomes: an existing assignment, and an Insert that reports
            // failure. Callers cannot tell these apart.
            return success;
        }

        /// <summary>
        /// Deletes one approver row and returns true when at least one row was affected. levelID
        /// must be above zero, so rows under the -1 and -2 markers cannot be removed through this
        /// method.
        /// </summary>
        public bool DeleteWorkItemApprover(string datasourcename, long processID, long levelID, long contentID, long classID, WorkItemType contentType, long userID)
        {
            Guard.StringIsNotNullOrWhitespace(datasourcename, "datasourcename");
            Guard.VerifyArgumentGreaterThanZero(processID, "processID");
            Guard.VerifyArgumentGreaterThanZero(levelID, "levelID");
            Guard.VerifyArgumentGreaterThanZero(contentID, "contentID");
            Guard.DoNotVerify(classID);
            Guard.VerifyArgumentGreaterThanZero(userID, "userID");

            var rowsUpdated = new DatabaseContext(datasourcename).Execute(_deleteWorkItemApproverForUser, new object[] { processID, levelID, contentID, classID, (long)contentType, userID });

            return rowsUpdated > 0;
        }

        /// <summary>
        /// Collects the level IDs where the approver is assigned, either directly on the level or
        /// through a user rule. The approver type picks the rule query. Example: direct rows give 3
        /// and 5, rule rows give 5 and 8, and the result is [3, 5, 8].
        /// </summary>
        public long[] GetAssignedLevelIDsForApprovalUser(string datasourcename, IApprovalProcess approvalProcess, ApprovalUserType approverType, long approverID)
        {
            Guard.StringIsNotNullOrWhitespace(datasourcename, "datasourcename");
            Guard.VerifyArgumentNotNull(approvalProcess, "approvalProcess");
            Guard.VerifyArgumentGreaterThanZero(approverID, "approverID");

            var dbContext = new DatabaseContext(datasourcename);
            List<long> levelIDs = new List<long>();
            var levelsFromDirectlyAssignedUsersOnly = dbContext.Execute(_getApprovalLevelsForProcessWhereUserAssigned_LevelsOnly, new object[] { approverID, (long)approverType, approvalProcess.ID });
            levelIDs.AddRange(levelsFromDirectlyAssignedUsersOnly.Select(i => i.GetDataObject<approvlevelxapprovuser>().approvallevelnum));

            IEnumerable<AggregateDataObject> levelsFromUserRules;
            switch (approverType)
            {
                case ApprovalUserType.User:
                    levelsFromUserRules = dbContext.Execute(_getApprovalLevelsForProcessWhereUserAssigned_UserRulesOnly_UserType, new object[] { approverID, (long)ApprovalUserType.Role, approvalProcess.ID });
                    break;
                case ApprovalUserType.Role:
                    levelsFromUserRules = dbContext.Execute(_getApprovalLevelsForProcessWhereUserAssigned_UserRulesOnly_ApprovalRoleType, new object[] { approverID, (long)ApprovalUserType.Role, approvalProcess.ID });
                    break;
                case ApprovalUserType.Group:
                    levelsFromUserRules = dbContext.Execute(_getApprovalLevelsForProcessWhereUserAssigned_UserRulesOnly_UserGroupType, new object[] { approverID, (long)ApprovalUserType.Role, approvalProcess.ID });
                    break;
                // Any other approver type throws here, after the direct-assignment query has
                // already run.
                default:
                    throw new NotImplementedException();
            }
            levelIDs.AddRange(levelsFromUserRules.Select(i => i.GetDataObject<approvaluserrule>().approvallevelnum));
            // Distinct removes levels found by both sources and keeps the order in which each
            // level first appeared: direct assignments first, then rules.
            return levelIDs.Distinct().ToArray();
        }

        /// <summary>
        /// Returns only the levels reached through user rules, picked by approver type. Unlike the
        /// method above, nothing is deduplicated, so a level returned by several rule rows appears
        /// several times.
        /// </summary>
        public long[] GetAssignedLevelIDsForApprovalUser_UserRulesOnly(string datasourcename, IApprovalProcess approvalProcess, ApprovalUserType approverType, long approverID)
        {
            Guard.StringIsNotNullOrWhitespace(datasourcename, "datasourcename");
            Guard.VerifyArgumentNotNull(approvalProcess, "approvalProcess");
            Guard.VerifyArgumentGreaterThanZero(approverID, "approverID");

            var dbContext = new DatabaseContext(datasourcename);
            switch (approverType)
            {
                case ApprovalUserType.User:
                    return dbContext.Execute(_getApprovalLevelsForProcessWhereUserAssigned_UserRulesOnly_UserType, new object[] { approverID, (long)ApprovalUserType.Role, approvalProcess.ID }).Select(i => i.GetDataObject<approvaluserrule>().approvallevelnum).ToArray();
                case ApprovalUserType.Role:
                    return dbContext.Execute(_getApprovalLevelsForProcessWhereUserAssigned_UserRulesOnly_ApprovalRoleType, new object[] { approverID, (long)ApprovalUserType.Role, approvalProcess.ID }).Select(i => i.GetDataObject<approvaluserrule>().approvallevelnum).ToArray();
                case ApprovalUserType.Group:
                    return dbContext.Execute(_getApprovalLevelsForProcessWhereUserAssigned_UserRulesOnly_UserGroupType, new object[] { approverID, (long)ApprovalUserType.Role, approvalProcess.ID }).Select(i => i.GetDataObject<approvaluserrule>().approvallevelnum).ToArray();
                default:
                    throw new NotImplementedException();
            }
        }

        /// <summary>
        /// Returns the IDs of approvers of the given type on any of the listed levels, from direct
        /// level rows and from user rules. The HashSet drops an ID that comes from both sources.
        /// </summary>
        public IEnumerable<long> GetApproversOfTypeOnSpecifiedApprovalLevels(string datasourcename, ApprovalUserType approverType, IEnumerable<long> approvalLevels)
        {
            Guard.StringIsNotNullOrWhitespace(datasourcename, "datasourcename");
            Guard.VerifyArgumentNotNull(approvalLevels, "approvalLevels");

            HashSet<long> retval = new HashSet<long>();
            DatabaseContext dbContext = new DatabaseContext(datasourcename);
            // The InClauseList is built once and shared by the direct query and the rule query.
            InClauseList levelIDs = new InClauseList(approvalLevels);
            retval.AddRange(dbContext.Execute(_getApproversOfTypeOnApprovalLevels, new object[] { approverType, levelIDs }).Select(i => i.GetDataObject<approvlevelxapprovuser>().approvalusernum));
            // The rule column read depends on the type: approvalusernum for users,
            // approvalusergroupnum for groups, approvalrolenum for roles. A type not listed in the
            // switch gets only the direct-assignment results.
            switch (approverType)
            {
                case ApprovalUserType.User:
                {
                    var results = dbContext.Execute(_getApproversFromApprovalUserRulesOnApprovalLevels_User, new object[] { levelIDs });
                    retval.AddRange(results.Select(i => i.GetDataObject<approvuserrulexapprover>().approvalusernum));
                    break;
                }
                case ApprovalUserType.Group:
                {
                    var results = dbContext.Execute(_getApproversFromApprovalUserRulesOnApprovalLevels_UserGroup, new object[] { levelIDs });
                    retval.AddRange(results.Select(i => i.GetDataObject<approvuserrulexapprover>().approvalusergroupnum));
                    break;
                }
                case ApprovalUserType.Role:
                {
                    var results = dbContext.Execute(_getApproversFromApprovalUserRulesOnApprovalLevels_ApprovalRole, new object[] { levelIDs });
                    retval.AddRange(results.Select(i => i.GetDataObject<approvuserrulexapprover>().approvalrolenum));
                    break;
                }
            }

            return retval;
        }

        /// <summary>
        /// Runs one delete per entry in the list, using the entry's user type and ID. It returns
        /// true if at least one delete removed a row, so an empty list or entries that match
        /// nothing give false.
        /// </summary>
        public bool RemoveApprovalUserFromLevel(string datasourcename, long levelID, IEnumerable<IApprovalUser> userList)
        {
            Guard.StringIsNotNullOrWhitespace(datasourcename, "datasourcename");
            Guard.VerifyArgumentGreaterThanZero(levelID, "levelID");
            Guard.VerifyArgumentNotNull(userList, "userList");

            var success = false;
            DatabaseContext dbContext = new DatabaseContext(datasourcename);
            foreach (var user in userList)
            {
                var rowsDeleted = dbContext.Execute(_deleteApprovalUserFromLevel, new object[] { levelID, (long)user.UserType, user.UserID });
                if (rowsDeleted > 0)
                {
                    success = true;
                }
            }

            return success;
        }

        /// <summary>
        /// Same as the IApprovalUser overload, with Item1 as the approver type and Item2 as the
        /// user, group or role ID.
        /// </summary>
        public bool RemoveApprovalUserFromLevel(string datasourcename, long levelID, IEnumerable<Tuple<ApprovalUserType, long>> userList)
        {
            Guard.StringIsNotNullOrWhitespace(datasourcename, "datasourcename");
            Guard.VerifyArgumentGreaterThanZero(levelID, "levelID");
            Guard.VerifyArgumentNotNull(userList, "userList");

            var success = false;
            DatabaseContext dbContext = new DatabaseContext(datasourcename);
            foreach (var user in userList)
            {
                var rowsDeleted = dbContext.Execute(_deleteApprovalUserFromLevel, new object[] { levelID, (long)user.Item1, user.Item2 });
                if (rowsDeleted > 0)
                {
                    success = true;
                }
            }

            return success;
        }

        /// <summary>
        /// Removes users, groups or roles from one user rule, picking the delete query by each
        /// entry's type. Entries of any other type are skipped. The |= keeps success true once any
        /// delete has affected a row.
        /// </summary>
        public bool RemoveApprovalUserFromUserRule(string datasourcename, long userRuleID, IEnumerable<Tuple<ApprovalUserType, long>> userList)
        {
            Guard.StringIsNotNullOrWhitespace(datasourcename, "datasourcename");
            Guard.DoNotVerify(userRuleID);
            Guard.VerifyArgumentNotNull(userList, "userList");

            var success = false;
            DatabaseContext dbContext = new DatabaseContext(datasourcename);
            foreach (var user in userList)
            {
                switch (user.Item1)
                {
                    case ApprovalUserType.User:
                        success |= (dbContext.Execute(_deleteApprovalUserFromUserRule, new object[] { userRuleID, user.Item2 }) > 0);
                        break;
                    case ApprovalUserType.Group:
                        success |= (dbContext.Execute(_deleteApprovalGroupFromUserRule, new object[] { userRuleID, user.Item2 }) > 0);
                        break;
                    case ApprovalUserType.Role:
                        success |= (dbContext.Execute(_deleteApprovalRoleFromUserRule, new object[] { userRuleID, user.Item2 }) > 0);
                        break;
                }
            }

            return success;
        }

        /// <summary>
        /// Stores the approval type, as a long, as the option of the given level. Nothing is
        /// returned, so the caller gets no sign of whether the level exists.
        /// </summary>
        public void SetApprovalLevelOptions(string datasourcename, long levelID, ApprovalType approvalType)
        {
            Guard.StringIsNotNullOrWhitespace(datasourcename, "datasourcename");
            Guard.VerifyArgumentGreaterThanZero(levelID, "levelID");

            DatabaseContext dbContext = new DatabaseContext(datasourcename);
            dbContext.Execute(_updateApproverLevelSetOption, new object[] { (long)approvalType, levelID });
        }

        /// <summary>
        /// Resolves every person assigned to a process into user info. Groups are expanded to their
        /// members, and the result is deduplicated by user ID through the dictionary key. Users for
        /// whom GetUserInfo returns null are left out. Row types other than User and Group are
        /// ignored.
        /// </summary>
        public IEnumerable<Meldanix.IUserInfo> GetAllUsersAssignedToApprovalProcess(Meldanix.ISession session, long approvalprocessid)
        {
            Guard.VerifyArgumentNotNull(session, "session");
            Guard.VerifyArgumentGreaterThanZero(approvalprocessid, "approvalprocessid");

            Dictionary<long, Meldanix.IUserInfo> users = new Dictionary<long, Meldanix.IUserInfo>();
            // The full group list is loaded lazily on the first group row and reused for every
            // later one, so a process without groups never fetches it.
            Meldanix.ICoreObjectList<Meldanix.IUserGroup> userGroups = null;

            var results = new DatabaseContext(session.DataSourceName).Execute(_getApprovalUsersForApprovalProcessQuery, new object[] { approvalprocessid });
            foreach (var aggregateDataObject in results)
            {
                var approvprocxapprovusers = aggregateDataObject.GetDataObject<approvprocxapprovuser>();
                switch ((ApprovalUserType)approvprocxapprovusers.approvalusertype)
                {
                    case ApprovalUserType.User:
                        Meldanix.IUserInfo userInfo = _approvalProviderFacade.UserInfoProvider.GetUserInfo(session, approvprocxapprovusers.approvalusernum);   // UserID
                        if (userInfo != null && !users.ContainsKey(approvprocxapprovusers.approvalusernum))
                        {
                            users.Add(approvprocxapprovusers.approvalusernum, userInfo);
                        }

                        break;

                    case ApprovalUserType.Group:
                        // Group-type rows carrying the RoleID flag are skipped here;
                        // GetApprovalRolesAssignedToApprovalProcess reads those rows instead.
                        if (!approvprocxapprovusers.flags.IsFlagSet(ApprovalxApprovalUserFlags.RoleID))
                        {
                            if (userGroups == null)
                            {
                                userGroups = _approvalProviderFacade.UserGroupProvider.GetUserGroups(session.DataSourceName);
                            }

                            Meldanix.IUserGroup userGroup = userGroups.Find(approvprocxapprovusers.approvalusernum);
                            if (userGroup != null)
                            {
                                foreach (Meldanix.IUserInfo userDetailINfo in userGroup.GetUsersInfo(session))
                                {
                                    if (!users.ContainsKey(userDetailINfo.ID))
                                    {
                                        users.Add(userDetailINfo.ID, userDetailINfo);
                                    }
                                }
                            }
                        }

                        break;
                }
            }

            // The dictionary's Values collection is returned directly, holding one entry per
            // distinct user ID.
            return users.Values;
        }

        /// <summary>
        /// Returns the approvalusernum of each process row flagged RoleID, as role IDs. Rows
        /// without the flag are dropped even if the query returns them. The list is not
        /// deduplicated.
        /// </summary>
        public IEnumerable<long> GetApprovalRolesAssignedToApprovalProcess(string datasourcename, long approvalprocessid)
        {
            Guard.StringIsNotNullOrWhitespace(datasourcename, "datasourcename");
            Guard.VerifyArgumentGreaterThanZero(approvalprocessid, "approvalprocessid");

            List<long> approvalRoles = new List<long>();

            var results = new DatabaseContext(datasourcename).Execute(_getApprovalRolesForApprovalProcessQuery, new object[] { approvalprocessid });
            foreach (var aggregateDataObject in results)
            {
                var approvprocxapprovuser = aggregateDataObject.GetDataObject<approvprocxapprovuser>();
                if (approvprocxapprovuser.flags.IsFlagSet(ApprovalxApprovalUserFlags.RoleID))
                {
                    approvalRoles.Add(approvprocxapprovuser.approvalusernum);
                }
            }

            return approvalRoles;
        }
    }
}
