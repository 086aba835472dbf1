/*
 * Reads and writes the rows that tie a document in a legacy queue to a user, user group or role
 * (itemlcxuser, keyed by lifecycle, queue and document), and updates the document's own itemlc
 * row. Every query is built once as a static field, and each public method checks its arguments,
 * opens a new database context on the named data source and runs one query, passing values in the
 * order of the query's placeholders. Methods that take userID, userGroupID and roleID together act
 * on only the first of them that is nonzero, in that order. The user lookups join useraccount to
 * the assignment rows, leave out application accounts, and share one helper that drops repeated
 * users and resolves each through the cached user info provider.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Common.Core;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using Meldanix.Providers;
using FenteLor;
using Meldanix.Workflow.Attributes;
using Meldanix.Workflow.Data;
using Meldanix.Workflow.Shared;
using Guard = Meldanix.Workflow.Shared.Guard;
using Microsoft.Extensions.DependencyInjection;

namespace Meldanix.Workflow.Core.Data
{
    /// <summary>
    /// Registered as a singleton for ILegacyQueueDataAccess, so one instance serves all callers;
    /// its only state is the injected provider and the static queries, which are never changed
    /// after they are built.
    /// </summary>
    [ExcludeFromUnitTestCodeCoverage("We cannot abstract away Meldanix.Data")]
    [DependencyInjected(ServiceLifetime.Singleton, typeof(ILegacyQueueDataAccess))]
    internal class LegacyQueueDataAccess : DataAccessBase, ILegacyQueueDataAccess
    {
        /// <summary>
        /// Deletes one user's rule-based assignment row. Each Value is a placeholder filled in
        /// order by the arguments to Execute: lifecycle, queue, document, then user.
        /// </summary>
        private static readonly IModifierQuery<itemlcxuser> _removeWorkItemRulesBasedLoadBalanceUserAssignmentQuery =
            Delete<itemlcxuser>.
            Where.Column(itemlcxuser.Columns.LCNUM).Equals.Value.
            And.Column(itemlcxuser.Columns.STATENUM).Equals.Value.
            And.Column(itemlcxuser.Columns.ITEMNUM).Equals.Value.
            And.Column(itemlcxuser.Columns.USERNUM).Equals.Value.EndQuery;

        /// <summary>
        /// Same as the user delete, but the last placeholder matches USERGROUPNUM, so it removes
        /// only the row that names that user group.
        /// </summary>
        private static readonly IModifierQuery<itemlcxuser> _removeWorkItemRulesBasedLoadBalanceUserGroupAssignmentQuery =
            Delete<itemlcxuser>.
            Where.Column(itemlcxuser.Columns.LCNUM).Equals.Value.
            And.Column(itemlcxuser.Columns.STATENUM).Equals.Value.
            And.Column(itemlcxuser.Columns.ITEMNUM).Equals.Value.
            And.Column(itemlcxuser.Columns.USERGROUPNUM).Equals.Value.EndQuery;

        /// <summary>
        /// Same shape again, with the last placeholder matched against ROLENUM.
        /// </summary>
        private static readonly IModifierQuery<itemlcxuser> _removeWorkItemRulesBasedLoadBalanceRoleAssignmentQuery =
            Delete<itemlcxuser>.
            Where.Column(itemlcxuser.Columns.LCNUM).Equals.Value.
            And.Column(itemlcxuser.Columns.STATENUM).Equals.Value.
            And.Column(itemlcxuser.Columns.ITEMNUM).Equals.Value.
            And.Column(itemlcxuser.Columns.ROLENUM).Equals.Value.EndQuery;

        /// <summary>
        /// The placeholders are ITEMNUM first and STATENUM second, so callers must pass the
        /// document before the queue. Lifecycle is not filtered, so rows for the document in that
        /// queue are removed under any lifecycle.
        /// </summary>
        private static readonly IModifierQuery<itemlcxuser> _deleteAllRuleBasedAssignmentsQuery =
            Delete<itemlcxuser>.
            Where.Column(itemlcxuser.Columns.ITEMNUM).Equals.Value.
            And.Column(itemlcxuser.Columns.STATENUM).Equals.Value.EndQuery;

        /// <summary>
        /// Selects the assignment rows for one user; callers only test whether any row comes back.
        /// </summary>
        private static readonly IQuery _isDocumentLoadBalancedToUserQuery =
            Select.
            From<itemlcxuser>().
            Where.Column(itemlcxuser.Columns.LCNUM).Equals.Value.
            And.Column(itemlcxuser.Columns.STATENUM).Equals.Value.
            And.Column(itemlcxuser.Columns.ITEMNUM).Equals.Value.
            And.Column(itemlcxuser.Columns.USERNUM).Equals.Value.EndQuery;

        /// <summary>
        /// Group version of the existence check; placeholder order is lifecycle, queue, document,
        /// user group.
        /// </summary>
        private static readonly IQuery _isDocumentLoadBalancedToUserGroupQuery =
            Select.
            From<itemlcxuser>().
            Where.Column(itemlcxuser.Columns.LCNUM).Equals.Value.
            And.Column(itemlcxuser.Columns.STATENUM).Equals.Value.
            And.Column(itemlcxuser.Columns.ITEMNUM).Equals.Value.
            And.Column(itemlcxuser.Columns.USERGROUPNUM).Equals.Value.EndQuery;

        /// <summary>
        /// Role version of the existence check; placeholder order is lifecycle, queue, document,
        /// role.
        /// </summary>
        private static readonly IQuery _isDocumentLoadBalancedToRoleQuery =
            Select.
            From<itemlcxuser>().
            Where.Column(itemlcxuser.Columns.LCNUM).Equals.Value.
            And.Column(itemlcxuser.Columns.STATENUM).Equals.Value.
            And.Column(itemlcxuser.Columns.ITEMNUM).Equals.Value.
            And.Column(itemlcxuser.Columns.ROLENUM).Equals.Value.EndQuery;

        /// <summary>
        /// Expands a group assignment into its members: each useraccount is joined through
        /// userxusergroup to itemlcxuser rows that name the user's group. Only queue and document
        /// are filtered, not lifecycle. Application accounts are left out by a constant in the
        /// query, so callers pass just two values. A user in two assigned groups comes back twice.
        /// </summary>
        private static readonly IQuery _getUsersAssignedToDocumentInRulesBasedLegacyQueueByUserGroup =
            Select.
            From<useraccount>().
            InnerJoin<userxusergroup>().On.Column(useraccount.Columns.USERNUM).Equals.Column(userxusergroup.Columns.USERNUM).
            InnerJoin<itemlcxuser>().On.Column(userxusergroup.Columns.USERGROUPNUM).Equals.Column(itemlcxuser.Columns.USERGROUPNUM).
            Where.Column(itemlcxuser.Columns.STATENUM).Equals.Value.
            And.Column(itemlcxuser.Columns.ITEMNUM).Equals.Value.
            And.Column(useraccount.Columns.USERTYPE).NotEquals.ConstantValue(UserType.Application).EndQuery;

        /// <summary>
        /// Finds members of the group named in the document's own itemlc.ASSIGNEDTOGROUP column
        /// rather than in itemlcxuser rows; the filters are queue then document, and application
        /// accounts are left out.
        /// </summary>
        private static readonly IQuery _getUsersAssignedToDocumentInNonRulesBasedLegacyQueueByUserGroup =
            Select.
            From<useraccount>().
            InnerJoin<userxusergroup>().On.Column(useraccount.Columns.USERNUM).Equals.Column(userxusergroup.Columns.USERNUM).
            InnerJoin<itemlc>().On.Column(userxusergroup.Columns.USERGROUPNUM).Equals.Column(itemlc.Columns.ASSIGNEDTOGROUP).
            Where.Column(itemlc.Columns.STATENUM).Equals.Value.
            And.Column(itemlc.Columns.ITEMNUM).Equals.Value.
            And.Column(useraccount.Columns.USERTYPE).NotEquals.ConstantValue(UserType.Application).EndQuery;

        /// <summary>
        /// Joins useraccount straight to itemlcxuser on USERNUM, so only rows that name a user
        /// directly count. Rows that carry only a group or a role do not match unless their usernum
        /// points at a real account.
        /// </summary>
        private static readonly IQuery _getUsersAssignedToDocumentInRulesBasedLegacyQueueByUser =
            Select.
            From<useraccount>().
            InnerJoin<itemlcxuser>().On.Column(useraccount.Columns.USERNUM).Equals.Column(itemlcxuser.Columns.USERNUM).
            Where.Column(itemlcxuser.Columns.STATENUM).Equals.Value.
            And.Column(itemlcxuser.Columns.ITEMNUM).Equals.Value.
            And.Column(useraccount.Columns.USERTYPE).NotEquals.ConstantValue(UserType.Application).EndQuery;

        /// <summary>
        /// Returns the account named in itemlc.ASSIGNEDTOUSER for the given queue and document,
        /// unless it is an application account.
        /// </summary>
        private static readonly IQuery _getUsersAssignedToDocumentInNonRulesBasedLegacyQueueByUser =
            Select.
            From<useraccount>().
            InnerJoin<itemlc>().On.Column(useraccount.Columns.USERNUM).Equals.Column(itemlc.Columns.ASSIGNEDTOUSER).
            Where.Column(itemlc.Columns.STATENUM).Equals.Value.
            And.Column(itemlc.Columns.ITEMNUM).Equals.Value.
            And.Column(useraccount.Columns.USERTYPE).NotEquals.ConstantValue(UserType.Application).EndQuery;

        /// <summary>
        /// Expands role assignments through userxrole, the same way the group query uses
        /// userxusergroup; a user holding several assigned roles appears once per matching row.
        /// </summary>
        private static readonly IQuery _getUsersAssignedToDocumentInRulesBasedLegacyQueueByRole =
            Select.
            From<useraccount>().
            InnerJoin<userxrole>().On.Column(useraccount.Columns.USERNUM).Equals.Column(userxrole.Columns.USERNUM).
            InnerJoin<itemlcxuser>().On.Column(userxrole.Columns.ROLENUM).Equals.Column(itemlcxuser.Columns.ROLENUM).
            Where.Column(itemlcxuser.Columns.STATENUM).Equals.Value.
            And.Column(itemlcxuser.Columns.ITEMNUM).Equals.Value.
            And.Column(useraccount.Columns.USERTYPE).NotEquals.ConstantValue(UserType.Application).EndQuery;

        /// <summary>
        /// The six Set placeholders come before the two Where placeholders, so Execute takes its
        /// values in that order: state, transition date, TRANSITNUM, assigned user, assigned group
        /// and status, then lifecycle and document.
        /// </summary>
        private static readonly IModifierQuery<itemlc> _updateWorkItemQuery =
            Update<itemlc>.
            Set.
                Column(itemlc.Columns.STATENUM).Equals.Value.
                Column(itemlc.Columns.TRANSDATE).Equals.Value.
                Column(itemlc.Columns.TRANSITNUM).Equals.Value.
                Column(itemlc.Columns.ASSIGNEDTOUSER).Equals.Value.
                Column(itemlc.Columns.ASSIGNEDTOGROUP).Equals.Value.
                Column(itemlc.Columns.STATUS).Equals.Value.
            Where.Column(itemlc.Columns.LCNUM).Equals.Value.
            And.Column(itemlc.Columns.ITEMNUM).Equals.Value.EndQuery;

        /// <summary>
        /// Reads the full assignment row for a user so it can be handed to the caller's converter,
        /// not just tested for existence.
        /// </summary>
        private static readonly IQuery _getDocumentAssignment_UserQuery =
            Select.
            From<itemlcxuser>().
            Where.Column(itemlcxuser.Columns.LCNUM).Equals.Value.
            And.Column(itemlcxuser.Columns.STATENUM).Equals.Value.
            And.Column(itemlcxuser.Columns.ITEMNUM).Equals.Value.
            And.Column(itemlcxuser.Columns.USERNUM).Equals.Value.EndQuery;

        /// <summary>
        /// Group version of the row read; placeholder order is lifecycle, queue, document, user
        /// group.
        /// </summary>
        private static readonly IQuery _getDocumentAssignment_UserGroupQuery =
            Select.
            From<itemlcxuser>().
            Where.Column(itemlcxuser.Columns.LCNUM).Equals.Value.
            And.Column(itemlcxuser.Columns.STATENUM).Equals.Value.
            And.Column(itemlcxuser.Columns.ITEMNUM).Equals.Value.
            And.Column(itemlcxuser.Columns.USERGROUPNUM).Equals.Value.EndQuery;

        /// <summary>
        /// Role version of the row read; placeholder order is lifecycle, queue, document, role.
        /// </summary>
        private static readonly IQuery _getDocumentAssignment_RoleQuery =
            Select.
            From<itemlcxuser>().
            Where.Column(itemlcxuser.Columns.LCNUM).Equals.Value.
            And.Column(itemlcxuser.Columns.STATENUM).Equals.Value.
            And.Column(itemlcxuser.Columns.ITEMNUM).Equals.Value.
            And.Column(itemlcxuser.Columns.ROLENUM).Equals.Value.EndQuery;

        /// <summary>
        /// Removes every assignment row of a document in one queue and lifecycle, whatever member
        /// it names.
        /// </summary>
        private static readonly IModifierQuery _removeWorkItemRulesBasedLoadBalanceAssignmentsQuery =
            Delete<itemlcxuser>.
            Where.Column(itemlcxuser.Columns.LCNUM).Equals.Value.
            And.Column(itemlcxuser.Columns.STATENUM).Equals.Value.
            And.Column(itemlcxuser.Columns.ITEMNUM).Equals.Value.EndQuery;

        /// <summary>
        /// Used only by the helper that turns account rows into IUserInfo objects.
        /// </summary>
        private readonly ICachedUserInfoProvider               _cachedUserInfoProvider;

        public LegacyQueueDataAccess(
            ICachedUserInfoProvider  cachedUserInfoProvider)
        {
            // Fails at construction time, so later calls can use the provider without a null
            // check.
            Guard.VerifyArgumentNotNull(
                cachedUserInfoProvider,
                nameof(cachedUserInfoProvider));

            _cachedUserInfoProvider  = cachedUserInfoProvider;
        }

        #region ILegacyQueueDataAccess Members

        /// <summary>
        /// Returns true when the delete reports at least one affected row, and false when no row
        /// matched. A missing assignment is not treated as an error.
        /// </summary>
        public bool RemoveWorkItemRulesBasedLoadBalanceUserAssignment(
            string dataSourceName,
            long lifeCycleID,
            long queueID,
            long documentID,
            long userID)
        {
            // Each ID guard rejects zero and negative values before any database work, so a zero
            // ID can never act as a wildcard in the delete.
            Guard.StringIsNotNullOrWhitespace(
                dataSourceName,
                nameof(dataSourceName));

            Guard.VerifyArgumentGreaterThanZero(
                lifeCycleID,
                nameof(lifeCycleID));

            Guard.VerifyArgumentGreaterThanZero(
                queueID,
                nameof(queueID));

            Guard.VerifyArgumentGreaterThanZero(
                documentID,
                nameof(documentID));

            Guard.VerifyArgumentGreaterThanZero(
                userID,
                nameof(userID));

            // Argument order must match the query's placeholders: lifecycle, queue, document,
            // user.
            return NewDatabaseContext(dataSourceName).Execute
            (
                _removeWorkItemRulesBasedLoadBalanceUserAssignmentQuery,
                lifeCycleID,
                queueID,
                documentID,
                userID
            ) > 0;
        }

        /// <summary>
        /// Same contract as the user removal, but it deletes only the row whose USERGROUPNUM
        /// matches.
        /// </summary>
        public bool RemoveWorkItemRulesBasedLoadBalanceUserGroupAssignment(
            string dataSourceName,
            long lifeCycleID,
            long queueID,
            long documentID,
            long userGroupID)
        {
            Guard.StringIsNotNullOrWhitespace(
                dataSourceName,
                nameof(dataSourceName));

            Guard.VerifyArgumentGreaterThanZero(
                lifeCycleID,
                nameof(lifeCycleID));

            Guard.VerifyArgumentGreaterThanZero(
                queueID,
                nameof(queueID));

            Guard.VerifyArgumentGreaterThanZero(
                documentID,
                nameof(documentID));

            Guard.VerifyArgumentGreaterThanZero(
                userGroupID,
                nameof(userGroupID));

            // The affected-row count is turned into a bool, so deleting two duplicate rows gives
            // the same true as deleting one.
            return NewDatabaseContext(dataSourceName).Execute
            (
                _removeWorkItemRulesBasedLoadBalanceUserGroupAssignmentQuery,
                lifeCycleID,
                queueID,
                documentID,
                userGroupID
            ) > 0;
        }

        /// <summary>
        /// Role counterpart of the user and group removals, with the same checks and result.
        /// </summary>
        public bool RemoveWorkItemRulesBasedLoadBalanceRoleAssignment(
            string dataSourceName,
            long lifeCycleID,
            long queueID,
            long documentID,
            long roleID)
        {
            Guard.StringIsNotNullOrWhitespace(
                dataSourceName,
                nameof(dataSourceName));

            Guard.VerifyArgumentGreaterThanZero(
                lifeCycleID,
                nameof(lifeCycleID));

            Guard.VerifyArgumentGreaterThanZero(
                queueID,
                nameof(queueID));

            Guard.VerifyArgumentGreaterThanZero(
                documentID,
                nameof(documentID));

            Guard.VerifyArgumentGreaterThanZero(
                roleID,
                nameof(roleID));

            // Placeholder order is lifecycle, queue, document, role.
            return NewDatabaseContext(dataSourceName).Execute
            (
                _removeWorkItemRulesBasedLoadBalanceRoleAssignmentQuery,
                lifeCycleID,
                queueID,
                documentID,
                roleID
            ) > 0;
        }

        /// <summary>
        /// Has no lifecycle parameter; it clears the document's rule-based rows in the queue under
        /// any lifecycle, and returns true when at least one row was deleted.
        /// </summary>
        public bool DeleteAllRuleBasedAssignments(
            string dataSourceName,
            long queueID,
            long documentID)
        {
            Guard.StringIsNotNullOrWhitespace(
                dataSourceName,
                nameof(dataSourceName));

            Guard.VerifyArgumentGreaterThanZero(
                queueID,
                nameof(queueID));

            Guard.VerifyArgumentGreaterThanZero(
                documentID,
                nameof(documentID));

            // documentID is passed before queueID on purpose, because the query lists ITEMNUM
            // before STATENUM; swapping them would match the wrong rows.
            return NewDatabaseContext(dataSourceName).Execute
            (
                _deleteAllRuleBasedAssignmentsQuery,
                documentID,
                queueID
            ) > 0;
        }

        /// <summary>
        /// Checks one member only, picked by the first nonzero ID among user, group and role. For
        /// example, userID 0, userGroupID 7 and roleID 3 runs only the group query with 7; the role
        /// is never looked at.
        /// </summary>
        public bool IsDocumentLoadBalancedToMember(
            string dataSourceName,
            long lifeCycleID,
            long queueID,
            long documentID,
            long userID,
            long userGroupID,
            long roleID)
        {
            Guard.StringIsNotNullOrWhitespace(
                dataSourceName,
                nameof(dataSourceName));

            Guard.VerifyArgumentGreaterThanZero(
                lifeCycleID,
                nameof(lifeCycleID));

            Guard.VerifyArgumentGreaterThanZero(
                queueID,
                nameof(queueID));

            Guard.VerifyArgumentGreaterThanZero(
                documentID,
                nameof(documentID));

            // The three member IDs are left unchecked because zero here means the caller did not
            // supply that kind of member.
            Guard.DoNotVerify(userID);

            Guard.DoNotVerify(userGroupID);

            Guard.DoNotVerify(roleID);

            // One context serves whichever branch runs; at most one query is executed.
            var dbContext = NewDatabaseContext(dataSourceName);

            // User takes precedence, so a nonzero userID decides the result even when a group or
            // role is also given.
            if (userID != 0)
            {
                return dbContext.Execute
                (
                    _isDocumentLoadBalancedToUserQuery,
                    lifeCycleID,
                    queueID,
                    documentID,
                    userID
                ).Any();
            }

            // Reached only when userID is 0.
            if (userGroupID != 0)
            {
                return dbContext.Execute
                (
                    _isDocumentLoadBalancedToUserGroupQuery,
                    lifeCycleID,
                    queueID,
                    documentID,
                    userGroupID
                ).Any();
            }

            // Reached only when both userID and userGroupID are 0.
            if (roleID != 0)
            {
                return dbContext.Execute
                (
                    _isDocumentLoadBalancedToRoleQuery,
                    lifeCycleID,
                    queueID,
                    documentID,
                    roleID
                ).Any();
            }

            // When all three IDs are zero, nothing is queried and the document counts as not
            // load-balanced.
            return false;
        }

        /// <summary>
        /// Inserts one itemlcxuser row with all three member columns as given. Unused kinds are
        /// stored as 0, which the lookups above treat as absent. No duplicate check is made before
        /// inserting.
        /// </summary>
        public void AddDocumentAssignment(
            string dataSourceName,
            long lifeCycleID,
            long queueID,
            long documentID,
            long userID,
            long userGroupID,
            long roleID)
        {
            Guard.StringIsNotNullOrWhitespace(
                dataSourceName,
                nameof(dataSourceName));

            Guard.VerifyArgumentGreaterThanZero(
                lifeCycleID,
                nameof(lifeCycleID));

            Guard.VerifyArgumentGreaterThanZero(
                queueID,
                nameof(queueID));

            Guard.VerifyArgumentGreaterThanZero(
                documentID,
                nameof(documentID));

            // Left unchecked because a single row normally names only one kind of member and
            // leaves the others at 0.
            Guard.DoNotVerify(userID);

            Guard.DoNotVerify(userGroupID);

            Guard.DoNotVerify(roleID);

            // The row fields mirror the query columns: lcnum is the lifecycle, statenum the queue
            // and itemnum the document.
            NewDatabaseContext(dataSourceName).Insert
            (
                new itemlcxuser
                {
                    lcnum = lifeCycleID,
                    statenum = queueID,
                    itemnum = documentID,
                    usernum = userID,
                    usergroupnum = userGroupID,
                    rolenum = roleID
                }
            );
        }

        /// <summary>
        /// Lists the real users in the user groups assigned to the document by rule-based rows. The
        /// helper removes users reached through more than one group and leaves out any the provider
        /// cannot resolve.
        /// </summary>
        public ICoreObjectList<IUserInfo> GetUsersAssignedToDocumentInRulesBasedLegacyQueueByUserGroup(
            string dataSourceName,
            long queueID,
            long documentID)
        {
            Guard.StringIsNotNullOrWhitespace(
                dataSourceName,
                nameof(dataSourceName));

            Guard.VerifyArgumentGreaterThanZero(
                queueID,
                nameof(queueID));

            Guard.VerifyArgumentGreaterThanZero(
                documentID,
                nameof(documentID));

            // Placeholder order is queue then document; lifecycle is not part of this lookup.
            var adoList = NewDatabaseContext(dataSourceName).Execute
            (
                _getUsersAssignedToDocumentInRulesBasedLegacyQueueByUserGroup,
                queueID,
                documentID
            );

            // Any row-to-user conversion goes through the shared helper, so the dedupe and null
            // rules are the same for every lookup method.
            return GetUserInfoListFromUserAccountDataObjectList(dataSourceName, adoList);
        }

        /// <summary>
        /// Uses the group stored on the document's itemlc row instead of itemlcxuser rows; the
        /// result is empty when that group has no non-application members.
        /// </summary>
        public ICoreObjectList<IUserInfo> GetUsersAssignedToDocumentInNonRulesBasedLegacyQueueByUserGroup(
            string dataSourceName,
            long queueID,
            long documentID)
        {
            Guard.StringIsNotNullOrWhitespace(
                dataSourceName,
                nameof(dataSourceName));

            Guard.VerifyArgumentGreaterThanZero(
                queueID,
                nameof(queueID));

            Guard.VerifyArgumentGreaterThanZero(
                documentID,
                nameof(documentID));

            var adoList = NewDatabaseContext(dataSourceName).Execute
            (
                _getUsersAssignedToDocumentInNonRulesBasedLegacyQueueByUserGroup,
                queueID,
                documentID
            );

            return GetUserInfoListFromUserAccountDataObjectList(dataSourceName, adoList);
        }

        /// <summary>
        /// Lists users named directly in rule-based assignment rows for the queue and document,
        /// across any lifecycle.
        /// </summary>
        public ICoreObjectList<IUserInfo> GetUsersAssignedToDocumentInRulesBasedLegacyQueueByUser(
            string dataSourceName,
            long queueID,
            long documentID)
        {
            Guard.StringIsNotNullOrWhitespace(
                dataSourceName,
                nameof(dataSourceName));

            Guard.VerifyArgumentGreaterThanZero(
                queueID,
                nameof(queueID));

            Guard.VerifyArgumentGreaterThanZero(
                documentID,
                nameof(documentID));

            var adoList = NewDatabaseContext(dataSourceName).Execute
            (
                _getUsersAssignedToDocumentInRulesBasedLegacyQueueByUser,
                queueID,
                documentID
            );

            return GetUserInfoListFromUserAccountDataObjectList(dataSourceName, adoList);
        }

        /// <summary>
        /// Returns at most the one account in itemlc.ASSIGNEDTOUSER, unless it appears on more than
        /// one matching itemlc row; the helper removes such repeats.
        /// </summary>
        public ICoreObjectList<IUserInfo> GetUsersAssignedToDocumentInNonRulesBasedLegacyQueueByUser(
            string dataSourceName,
            long queueID,
            long documentID)
        {
            Guard.StringIsNotNullOrWhitespace(
                dataSourceName,
                nameof(dataSourceName));

            Guard.VerifyArgumentGreaterThanZero(
                queueID,
                nameof(queueID));

            Guard.VerifyArgumentGreaterThanZero(
                documentID,
                nameof(documentID));

            var adoList = NewDatabaseContext(dataSourceName).Execute
            (
                _getUsersAssignedToDocumentInNonRulesBasedLegacyQueueByUser,
                queueID,
                documentID
            );

            return GetUserInfoListFromUserAccountDataObjectList(dataSourceName, adoList);
        }

        /// <summary>
        /// Expands role assignments into users; a user who holds several assigned roles is still
        /// returned once.
        /// </summary>
        public ICoreObjectList<IUserInfo> GetUsersAssignedToDocumentInRulesBasedLegacyQueueByRole(
            string dataSourceName,
            long queueID,
            long documentID)
        {
            Guard.StringIsNotNullOrWhitespace(
                dataSourceName,
                nameof(dataSourceName));

            Guard.VerifyArgumentGreaterThanZero(
                queueID,
                nameof(queueID));

            Guard.VerifyArgumentGreaterThanZero(
                documentID,
                nameof(documentID));

            var adoList = NewDatabaseContext(dataSourceName).Execute
            (
                _getUsersAssignedToDocumentInRulesBasedLegacyQueueByRole,
                queueID,
                documentID
            );

            return GetUserInfoListFromUserAccountDataObjectList(dataSourceName, adoList);
        }

        /// <summary>
        /// Writes the work item's current values back onto its itemlc row, which is found by
        /// lifecycle and document.
        /// </summary>
        public void UpdateWorkItem(
            string          dataSourceName,
            ILegacyWorkItem workItem)
        {
            Guard.StringIsNotNullOrWhitespace(
                dataSourceName,
                nameof(dataSourceName));

            Guard.VerifyArgumentNotNull(
                workItem,
                nameof(workItem));

            // Values must follow the query's placeholder order: the six Set columns, then
            // LifeCycleID and DocumentID for the Where clause. The property supplied third fills
            // TRANSITNUM. The affected-row count is ignored, so an update that matches nothing
            // passes silently.
            NewDatabaseContext(dataSourceName).Execute
            (
                _updateWorkItemQuery,
                workItem.QueueID,
                workItem.TransitionDateTime,
                workItem.Priority,
                workItem.AssignedToUserID,
                workItem.AssignedToGroupID,
                workItem.Status,
                workItem.LifeCycleID,
                workItem.DocumentID
            );
        }

        /// <summary>
        /// Reads one assignment row, picked by the first nonzero ID among user, group and role, and
        /// returns what fnConv makes of it. Returns null when all three IDs are zero or no row
        /// matches. The class constraint on T allows that null return.
        /// </summary>
        public T GetDocumentAssignment<T>(
            string              dataSourceName, 
            long                lifeCycleID,
            long                queueID,
            long                documentID,
            long                userID,
            long                userGroupID,
            long                roleID,
            Func<object, T>     fnConv) where T : class
        {
            Guard.StringIsNotNullOrWhitespace(
                dataSourceName,
                nameof(dataSourceName));

            Guard.VerifyArgumentGreaterThanZero(
                lifeCycleID,
                nameof(lifeCycleID));

            Guard.VerifyArgumentGreaterThanZero(
                queueID,
                nameof(queueID));

            Guard.VerifyArgumentGreaterThanZero(
                documentID,
                nameof(documentID));

            Guard.DoNotVerify(userID);

            Guard.DoNotVerify(userGroupID);

            Guard.DoNotVerify(roleID);

            // Checked after the IDs, so a bad ID is reported before a missing converter.
            Guard.VerifyArgumentNotNull(
                fnConv,
                nameof(fnConv));

            var dbContext = NewDatabaseContext(dataSourceName);

            // Stays null when all three member IDs are zero, and the method then returns null
            // without touching the database.
            AggregateDataObject ado = null;
            // Same precedence as IsDocumentLoadBalancedToMember: user, then group, then role.
            if (userID != 0)
            {
                // FirstOrDefault keeps only the first row when duplicates exist, and gives null
                // when none match.
                ado = dbContext.Execute
                (
                    _getDocumentAssignment_UserQuery,
                    lifeCycleID,
                    queueID,
                    documentID,
                    userID
                ).FirstOrDefault();
            }
            else if (userGroupID != 0)
            {
                ado = dbContext.Execute
                (
                    _getDocumentAssignment_UserGroupQuery,
                    lifeCycleID,
                    queueID,
                    documentID,
                    userGroupID
                ).FirstOrDefault();
            }
            else if (roleID != 0)
            {
                ado = dbContext.Execute
                (
                    _getDocumentAssignment_RoleQuery,
                    lifeCycleID,
                    queueID,
                    documentID,
                    roleID
                ).FirstOrDefault();
            }

            // Covers both no matching row and no member ID given; the converter is never called
            // with null.
            if (ado == null)
            {
                return null;
            }

            // fnConv receives the typed itemlcxuser row as an object, so the converter must cast
            // it itself.
            var dObj = ado.GetDataObject<itemlcxuser>();

            return fnConv(dObj);

        }

        /// <summary>
        /// Clears every rule-based assignment row of the document in the given queue and lifecycle,
        /// whatever member it names. Unlike the other methods it accepts zero for each ID, and it
        /// ignores the affected-row count.
        /// </summary>
        public void RemoveWorkItemRulesBasedLoadBalanceAssignments(string dataSourceName, long lifeCycleID, long queueID, long documentID)
        {
            Guard.StringIsNotNullOrWhitespace(
                dataSourceName,
                nameof(dataSourceName));

            // Only negative values are rejected here; a zero is passed through to the query as a
            // value to match.
            Guard.VerifyArgumentGreaterThanEqualZero(
                lifeCycleID,
                nameof(lifeCycleID));

            Guard.VerifyArgumentGreaterThanEqualZero(
                queueID,
                nameof(queueID));

            Guard.VerifyArgumentGreaterThanEqualZero(
                documentID,
                nameof(documentID));

            // Placeholder order is lifecycle, queue, document.
            NewDatabaseContext(dataSourceName).Execute
            (
                _removeWorkItemRulesBasedLoadBalanceAssignmentsQuery,
                lifeCycleID,
                queueID,
                documentID
            );
        }

        #endregion

        #region Helpers

        /// <summary>
        /// Turns joined useraccount rows into IUserInfo objects. Each distinct user is kept once in
        /// row order, and accounts the provider returns null for are left out. An empty input gives
        /// an empty list, not null.
        /// </summary>
        private CoreObjectList<IUserInfo> GetUserInfoListFromUserAccountDataObjectList(
            string                                       dataSourceName,
            IEnumerable<AggregateDataObject>             adoList)
        {
            Guard.StringIsNotNullOrWhitespace(
                dataSourceName,
                nameof(dataSourceName));

            Guard.VerifyArgumentNotNull(
                adoList,
                nameof(adoList));

            // Built from scratch on every call, so the caller owns the list it gets back.
            var retVal = new CoreObjectList<IUserInfo>();

            foreach (var ado in adoList)
            {
                // Each aggregate row carries the useraccount part of the join; only its usernum is
                // used.
                var account = ado.GetDataObject<useraccount>();

                // Group and role joins repeat a user once per matching group, role or assignment
                // row. This lookup by usernum keeps only the first occurrence, which also saves
                // repeated provider calls.
                if (retVal.Find(account.usernum) != null)
                {
                    continue;
                }

                //false positive
                #pragma warning disable CS8602 // Dereference of a possibly null reference.
                var userInfo = _cachedUserInfoProvider.GetUserInfo(
                #pragma warning restore CS8602 // Dereference of a possibly null reference.
                    dataSourceName,
                    account.usernum   
                );

                // A user the provider cannot resolve is dropped, so the list can be shorter than
                // the number of distinct accounts.
                if (userInfo != null)
                {
                    retVal.Add(userInfo);
                }
            }

            // Order follows the database rows after repeats are removed, since no sort is applied.
            return retVal;
        }
        #endregion
    }
}
