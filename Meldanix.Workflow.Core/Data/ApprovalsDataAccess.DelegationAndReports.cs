/*
 * Reads and writes approval delegation records, reports whether an approval process is in use,
 * streams rows for reports, lists role members, roles and process-to-user-group permissions, and
 * deletes approval data for a work item. Each method checks its arguments through Guard, opens its
 * own DatabaseContext for the named data source and runs a prepared query held in a class field,
 * so calls share no state and need no set order. The delegation methods all work on
 * approvalrelateduser rows, and the lookups made here pass 1 as the purpose value. The report
 * methods are iterators, so their queries run, and their argument checks fire, only when the
 * caller starts enumerating.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Common.Core;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using FenteLor;
using Meldanix.Workflow.Core.WAM;
using Meldanix.Workflow.Core.WAM.Audit;
using Meldanix.Workflow.Shared;
using Guard = Meldanix.Workflow.Shared.Guard;
using Meldanix.Workflow.Shared.WAM;
using Meldanix.Workflow.WAM;

namespace Meldanix.Workflow.Core.Data
{
    internal partial class ApprovalsDataAccess
    {
        /// <summary>
        /// Only the first matching row is used. When none exists the method returns false and the
        /// outputs hold fallbacks: no date range, both dates set to today's local date, and
        /// delegate ID 0.
        /// </summary>
        public bool TryGetDelegationInfo(string datasourcename, long processID, long forUserID, out bool useDateRange, out DateTime startDate, out DateTime endDate, out long delegateToUserID)
        {
            Guard.StringIsNotNullOrWhitespace(datasourcename, "datasourcename");
            Guard.VerifyArgumentGreaterThanZero(processID, "processID");
            Guard.VerifyArgumentGreaterThanZero(forUserID, "forUserID");

            DatabaseContext context = new DatabaseContext(datasourcename);

            useDateRange = false;
            DateTime today = DateTime.Now.Date;
            startDate = today;
            endDate = today;
            delegateToUserID = 0L;

            // The 1L argument matches the purpose written by SetDelegationInfo, so this finds only
            // rows of that purpose.
            approvalrelateduser relatedUser = context.Execute(_getApprovalRelatedUserQuery, processID, forUserID, 1L)
                .FirstOrDefault()?.GetDataObject<approvalrelateduser>(null);
            if (relatedUser != null)
            {
                useDateRange = FlagUtility.IsFlagSet(relatedUser.flags, ApprovalRelatedUserFlags.UseDateRange);
                startDate = relatedUser.startdate;
                endDate = relatedUser.enddate;
                delegateToUserID = relatedUser.relatedusernum;
                return true;
            }

            return false;
        }

        public void ClearDelegationInfo(string datasourcename, long processID, long userID)
        {
            Guard.StringIsNotNullOrWhitespace(datasourcename, "datasourcename");
            Guard.VerifyArgumentGreaterThanZero(processID, "processID");
            Guard.VerifyArgumentGreaterThanZero(userID, "userID");

            new DatabaseContext(datasourcename).Execute((IModifierQuery)_deleteDelegation, processID, userID);
        }

        /// <summary>
        /// Works as an upsert: it looks for the user's existing row for this process and updates
        /// it, or inserts a new one if none is found.
        /// </summary>
        public void SetDelegationInfo(string datasourcename, long processID, long forUserID, bool useDateRange, DateTime startDate, DateTime endDate, long delegateToUserID)
        {
            Guard.StringIsNotNullOrWhitespace(datasourcename, "datasourcename");
            Guard.VerifyArgumentGreaterThanZero(processID, "processID");
            Guard.VerifyArgumentGreaterThanZero(forUserID, "forUserID");
            Guard.VerifyArgumentGreaterThanZero(delegateToUserID, "delegateToUserID");

            DatabaseContext context = new DatabaseContext(datasourcename);
            approvalrelateduser relatedUser = context.Execute(_getApprovalRelatedUserQuery, processID, forUserID, 1L)
                .FirstOrDefault()?.GetDataObject<approvalrelateduser>(null);
            if (relatedUser != null)
            {
                // SetFlag changes only the UseDateRange bit, so any other bits already stored on
                // the row are kept across the update.
                long flags = FlagUtility.SetFlag(relatedUser.flags, ApprovalRelatedUserFlags.UseDateRange, useDateRange);
                context.Execute((IModifierQuery)_updateRelatedUser, delegateToUserID, flags, startDate, endDate, processID, forUserID);
                return;
            }

            // A new row starts with flags of exactly 1 or 0, with no other bits set.
            context.Insert(new approvalrelateduser
            {
                approvalprocnum = processID,
                usernum = forUserID,
                purpose = 1L,
                relatedusernum = delegateToUserID,
                startdate = startDate,
                enddate = endDate,
                flags = useDateRange ? 1L : 0L
            }, false);
        }

        /// <summary>
        /// Applies one date range to every delegation row of the user across all processes, issuing
        /// one update per row. Each update is keyed by user, process and delegate, so it touches
        /// only the row just read. If the user has no rows, nothing is written.
        /// </summary>
        public void UpdateDelegationDateRange(string datasourcename, long forUserID, bool useDateRange, DateTime startDate, DateTime endDate)
        {
            Guard.StringIsNotNullOrWhitespace(datasourcename, "datasourcename");
            Guard.VerifyArgumentGreaterThanZero(forUserID, "forUserID");

            DatabaseContext context = new DatabaseContext(datasourcename);
            foreach (AggregateDataObject row in context.Execute(_getAllDelegationForUserQuery, forUserID))
            {
                approvalrelateduser relatedUser = row.GetDataObject<approvalrelateduser>(null);
                // Each row's own flags are the base, so the other bits stay as they were on that
                // row.
                long flags = FlagUtility.SetFlag(relatedUser.flags, ApprovalRelatedUserFlags.UseDateRange, useDateRange);
                context.Execute((IModifierQuery)_updateRelatedUserDelegationDates, flags, startDate, endDate, forUserID, relatedUser.approvalprocnum, relatedUser.relatedusernum);
            }
        }

        /// <summary>
        /// Returns true if the process is referenced by queues or by documents.
        /// </summary>
        public bool IsApprovalProcessInUse(string datasourcename, long processID)
        {
            Guard.StringIsNotNullOrWhitespace(datasourcename, "datasourcename");
            Guard.VerifyArgumentGreaterThanZero(processID, "processID");

            DatabaseContext context = new DatabaseContext(datasourcename);
            // The queue query takes the process ID as a string, not as a long. If it finds any
            // match, the document count is skipped.
            if (context.ExecuteCount(_queuesForProcess, Convert.ToString(processID)) != 0L)
            {
                return true;
            }

            return context.ExecuteCount(_docsForProcess, processID) != 0L;
        }

        /// <summary>
        /// Lazy: the guards and the query run on first enumeration, not at the call.
        /// </summary>
        public IEnumerable<IApprovalRelatedUser> GetDelegatingUsersForReport(string datasourcename, IEnumerable<long> processIds)
        {
            Guard.StringIsNotNullOrWhitespace(datasourcename, "datasourcename");
            Guard.VerifyArgumentNotNull(processIds, "processIds");

            DatabaseContext context = new DatabaseContext(datasourcename);
            // InClauseList expands processIds into the query's IN list.
            foreach (AggregateDataObject row in context.Execute(_getAllDelegatingUsersForProcessesQuery, new InClauseList(processIds)))
            {
                approvalrelateduser relatedUser = row.GetDataObject<approvalrelateduser>(null);
                yield return new ApprovalRelatedUser(relatedUser);
            }
        }

        /// <summary>
        /// Lazy like the other report methods. Only log rows whose action is in the fixed list
        /// below are returned, and fromDateTime is passed as the query's third parameter.
        /// </summary>
        public IEnumerable<IApprovalLogEntry> GetApprovalLogEntriesForReport(string datasourcename, IEnumerable<long> processIds, DateTime fromDateTime)
        {
            Guard.StringIsNotNullOrWhitespace(datasourcename, "datasourcename");
            Guard.VerifyArgumentNotNull(processIds, "processIds");

            DatabaseContext context = new DatabaseContext(datasourcename);
            InClauseList logActions = new InClauseList(new long[] { 7L, 8L, 9L, 5L, 2L });
            foreach (AggregateDataObject row in context.Execute(_reportLogEntriesQuery, new InClauseList(processIds), logActions, fromDateTime))
            {
                workitemapprovallog1 logEntry = row.GetDataObject<workitemapprovallog1>(null);
                // Each entry keeps the data source name along with its row.
                yield return new ApprovalLogEntry(datasourcename, logEntry);
            }
        }

        /// <summary>
        /// Only adds the data source guard on top of GetDatabaseTime.
        /// </summary>
        public DateTime GetDatabaseDateTime(string datasourcename)
        {
            Guard.StringIsNotNullOrWhitespace(datasourcename, "datasourcename");
            return GetDatabaseTime(datasourcename);
        }

        /// <summary>
        /// Yields all level-configuration rows first, then all user-rule rows, each tagged with its
        /// ConfigurationReportDataRowType. Because this is an iterator, the empty-sequence
        /// exception below is thrown on first enumeration, not at the call. processIds is
        /// enumerated once by Any and again for each query's IN list.
        /// </summary>
        public IEnumerable<IConfigurationReportDataRow> GetConfigurationForReport(string datasourcename, IEnumerable<long> processIds)
        {
            Guard.StringIsNotNullOrWhitespace(datasourcename, "datasourcename");
            Guard.VerifyArgumentNotNull(processIds, "processIds");
            if (!processIds.Any())
            {
                throw new InvalidOperationException("Empty sequence of approval processes is not allowed.");
            }

            DatabaseContext ctx = new DatabaseContext(datasourcename);
            foreach (AggregateDataObject row in ctx.Execute(_getLevelConfigurationForReportQuery, new InClauseList(processIds)))
            {
                // The level-to-user link supplies the values for the AssignedLevel properties set
                // below.
                approvlevelxapprovuser levelUser = row.GetDataObject<approvlevelxapprovuser>(null);
                yield return new ConfigurationReportDataRow(
                    datasourcename,
                    _approvalProviderFacade,
                    ConfigurationReportDataRowType.Level,
                    row.GetDataObject<approvalprocess>(null),
                    row.GetDataObject<approvalpath>(null),
                    row.GetDataObject<approvallevel1>(null),
                    row.GetDataObject<approvaluserrule>(null))
                {
                    AssignedLevelApprovalUserType = (ApprovalUserType)levelUser.approvalusertype,
                    AssignedLevelApproverLevelID = levelUser.approvallevelnum,
                    AssignedLevelApproverUserID = levelUser.approvalusernum
                };
            }

            // Runs only after the caller has consumed every level row, on the same context.
            foreach (AggregateDataObject row in ctx.Execute(_getUserRuleConfigurationForReportQuery, new InClauseList(processIds)))
            {
                // The rule-to-approver link supplies the AssignedUserRule properties. The four
                // shared data objects are read from each row the same way as for level rows.
                approvuserrulexapprover ruleApprover = row.GetDataObject<approvuserrulexapprover>(null);
                yield return new ConfigurationReportDataRow(
                    datasourcename,
                    _approvalProviderFacade,
                    ConfigurationReportDataRowType.UserRule,
                    row.GetDataObject<approvalprocess>(null),
                    row.GetDataObject<approvalpath>(null),
                    row.GetDataObject<approvallevel1>(null),
                    row.GetDataObject<approvaluserrule>(null))
                {
                    AssignedUserRuleApproverRoleID = ruleApprover.approvalrolenum,
                    AssignedUserRuleApproverRuleID = ruleApprover.approvuserrulenum,
                    AssignedUserRuleApproverUserID = ruleApprover.approvalusernum
                };
            }
        }

        /// <summary>
        /// Yields one (process number, user group number) pair per row, so a process linked to
        /// several groups appears once for each group.
        /// </summary>
        public IEnumerable<Tuple<long, long>> GetAllApprovalProcessUserGroupPermissions(string datasourcename)
        {
            Guard.StringIsNotNullOrWhitespace(datasourcename, "datasourcename");

            DatabaseContext context = new DatabaseContext(datasourcename);
            foreach (AggregateDataObject row in context.Execute(_getAllApprovalProcessUserGroupPermissionsQuery))
            {
                approvalprocess process = row.GetDataObject<approvalprocess>(null);
                approvprocxusergroup userGroup = row.GetDataObject<approvprocxusergroup>(null);
                yield return new Tuple<long, long>(process.approvalprocnum, userGroup.usergroupnum);
            }
        }

        /// <summary>
        /// userids is never null on return. With no members it is an empty list and the method
        /// returns false.
        /// </summary>
        public bool TryGetUsersInApprovalRole(string datasourcename, long roleid, out List<long> userids)
        {
            Guard.StringIsNotNullOrWhitespace(datasourcename, "datasourcename");
            Guard.VerifyArgumentGreaterThanZero(roleid, "roleid");

            userids = new List<long>();
            foreach (AggregateDataObject row in new DatabaseContext(datasourcename).Execute(_getUsersInApprovalRoleQuery, roleid))
            {
                userxapprovalrole roleUser = row.GetDataObject<userxapprovalrole>(null);
                userids.Add(roleUser.usernum);
            }

            return userids.Count > 0;
        }

        /// <summary>
        /// Unlike the report methods, this builds the full list before returning, so the query runs
        /// and any error surfaces at the call.
        /// </summary>
        public ICoreObjectList<IApprovalRole> GetAllApprovalRoles(string datasourcename)
        {
            Guard.StringIsNotNullOrWhitespace(datasourcename, "datasourcename");

            CoreObjectList<IApprovalRole> roles = new CoreObjectList<IApprovalRole>();
            foreach (AggregateDataObject row in new DatabaseContext(datasourcename).Execute(_getAllApprovalRoles))
            {
                approvalrole role = row.GetDataObject<approvalrole>(null);
                roles.Add(new ApprovalRole(datasourcename, role, _approvalProviderFacade));
            }

            return roles;
        }

        /// <summary>
        /// Only itemID must be positive. classID and contenttype are passed through unchecked, so
        /// zero or negative values go to the query as given. The result is whatever the delete
        /// query's Execute returns.
        /// </summary>
        public long DeleteApprovalsForItem(string dataSourceName, long itemID, long classID, long contenttype)
        {
            Guard.StringIsNotNullOrWhitespace(dataSourceName, "dataSourceName");
            Guard.VerifyArgumentGreaterThanZero(itemID, "itemID");
            Guard.DoNotVerify(classID);
            Guard.DoNotVerify(contenttype);

            // Uses the NewDatabaseContext helper instead of constructing DatabaseContext directly
            // as the earlier methods do.
            return NewDatabaseContext(dataSourceName).Execute((IModifierQuery)_deleteWorkItemApprovalQuery, itemID, classID, contenttype);
        }

        /// <summary>
        /// Same argument rules as DeleteApprovalsForItem, but it runs the approvers delete query
        /// instead of the approvals one.
        /// </summary>
        public long DeleteApproversForItem(string dataSourceName, long itemID, long classID, long contenttype)
        {
            Guard.StringIsNotNullOrWhitespace(dataSourceName, "dataSourceName");
            Guard.VerifyArgumentGreaterThanZero(itemID, "itemID");
            Guard.DoNotVerify(classID);
            Guard.DoNotVerify(contenttype);

            return NewDatabaseContext(dataSourceName).Execute((IModifierQuery)_deleteWorkItemApproversQuery, itemID, classID, contenttype);
        }
    }
}
