/*
 * Builds the fixed select, update and delete statements that the rest of the partial data-access
 * class runs against the approval tables. Each one is built once, during type initialization, and
 * kept in a static field. Each is built with a fluent builder: joins, filters whose Value slots
 * are filled in when the query runs, constant filters fixed into the statement, and ordering. The
 * statements cover configuration lookups (processes, paths, levels, rules, conditions, roles),
 * per-work-item approval and approver-status rows, delegation rows, report extracts, and modifiers
 * that edit or remove rows. Several groups share conventions that must stay in step, such as
 * ascending sequence ordering and the constant level numbers that mark special status rows.
 */
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using FenteLor;
using Meldanix.Server;
using Meldanix.Types;
using Meldanix.Workflow.Attributes;
using Meldanix.Workflow.Data;
using Meldanix.Workflow.Shared;
using Meldanix.Workflow.Core.WAM;
using ApprovalStatusType = Meldanix.Workflow.Shared.WAM.ApprovalStatusType;
using ApprovalUserType = Meldanix.Workflow.Shared.WAM.ApprovalUserType;

namespace Meldanix.Workflow.Core.Data
{
    internal partial class ApprovalsDataAccess : DataAccessBase, IApprovalsDataAccess
    {
        #region Static Queries

        /// <summary>
        /// Returns the levels of one process where an approver is directly assigned. It walks level
        /// assignment to level to path to process, because only the process table carries the
        /// process filter. It has three slots: approver ID, approver type and process ID. There is
        /// no Distinct, so one row comes back per matching assignment.
        /// </summary>
        private static IQuery _getApprovalLevelsForProcessWhereUserAssigned_LevelsOnly = Select.
            Columns(approvlevelxapprovuser.Columns.APPROVALLEVELNUM)
                .From(approvlevelxapprovuser.TABLE_NAME)
                .InnerJoin(approvallevel1.TABLE_NAME)
                    .On.Column(approvallevel1.Columns.APPROVALLEVELNUM.UnderlyingColumn).Equals.Column(approvlevelxapprovuser.Columns.APPROVALLEVELNUM)
                .InnerJoin(approvalpath.TABLE_NAME)
                    .On.Column(approvalpath.Columns.APPROVALPATHNUM.UnderlyingColumn).Equals.Column(approvallevel1.Columns.APPROVALPATHNUM)
                .InnerJoin(approvalprocess.TABLE_NAME)
                    .On.Column(approvalprocess.Columns.APPROVALPROCNUM.UnderlyingColumn).Equals.Column(approvalpath.Columns.APPROVALPROCNUM)
                .Where
                    .Column(approvlevelxapprovuser.Columns.APPROVALUSERNUM.UnderlyingColumn).Equals.Value
                    .And.Column(approvlevelxapprovuser.Columns.APPROVALUSERTYPE.UnderlyingColumn).Equals.Value
                    .And.Column(approvalprocess.Columns.APPROVALPROCNUM.UnderlyingColumn).Equals.Value
                .EndQuery;

        /// <summary>
        /// Finds levels whose user rules name this user as an approver, limited to rules of the
        /// supplied rule type inside the supplied process. The rule table is joined because the
        /// process and rule type live on the rule, not on the user rule. With no Distinct, two user
        /// rules on the same level give that level twice.
        /// </summary>
        private static IQuery _getApprovalLevelsForProcessWhereUserAssigned_UserRulesOnly_UserType = Select.
            Columns(approvaluserrule.Columns.APPROVALLEVELNUM)
                .From(approvaluserrule.TABLE_NAME)
                .InnerJoin(approvuserrulexapprover.TABLE_NAME)
                    .On.Column(approvuserrulexapprover.Columns.APPROVUSERRULENUM.UnderlyingColumn).Equals.Column(approvaluserrule.Columns.APPROVUSERRULENUM)
                .InnerJoin(approvalrule1.TABLE_NAME)
                    .On.Column(approvalrule1.Columns.APPROVALRULENUM.UnderlyingColumn).Equals.Column(approvaluserrule.Columns.APPROVALRULENUM)
                .Where
                    .Column(approvuserrulexapprover.Columns.APPROVALUSERNUM.UnderlyingColumn).Equals.Value
                    .And.Column(approvalrule1.Columns.APPROVALRULETYPE.UnderlyingColumn).Equals.Value
                    .And.Column(approvalrule1.Columns.APPROVALPROCNUM.UnderlyingColumn).Equals.Value
                .EndQuery;

        /// <summary>
        /// Has the same shape as the user-type query above but matches the role column of the
        /// approver rows. The three user-rule queries differ only in that first where column, so a
        /// change to one usually belongs in all three.
        /// </summary>
        private static IQuery _getApprovalLevelsForProcessWhereUserAssigned_UserRulesOnly_ApprovalRoleType = Select.
            Columns(approvaluserrule.Columns.APPROVALLEVELNUM)
                .From(approvaluserrule.TABLE_NAME)
                .InnerJoin(approvuserrulexapprover.TABLE_NAME)
                    .On.Column(approvuserrulexapprover.Columns.APPROVUSERRULENUM.UnderlyingColumn).Equals.Column(approvaluserrule.Columns.APPROVUSERRULENUM)
                .InnerJoin(approvalrule1.TABLE_NAME)
                    .On.Column(approvalrule1.Columns.APPROVALRULENUM.UnderlyingColumn).Equals.Column(approvaluserrule.Columns.APPROVALRULENUM)
                .Where
                    .Column(approvuserrulexapprover.Columns.APPROVALROLENUM.UnderlyingColumn).Equals.Value
                    .And.Column(approvalrule1.Columns.APPROVALRULETYPE.UnderlyingColumn).Equals.Value
                    .And.Column(approvalrule1.Columns.APPROVALPROCNUM.UnderlyingColumn).Equals.Value
                .EndQuery;

        /// <summary>
        /// Is the group variant of the two queries above. The caller chooses among the three by the
        /// kind of approver it is asking about; the slots are approver ID, rule type and process
        /// ID.
        /// </summary>
        private static IQuery _getApprovalLevelsForProcessWhereUserAssigned_UserRulesOnly_UserGroupType = Select.
            Columns(approvaluserrule.Columns.APPROVALLEVELNUM)
                .From(approvaluserrule.TABLE_NAME)
                .InnerJoin(approvuserrulexapprover.TABLE_NAME)
                    .On.Column(approvuserrulexapprover.Columns.APPROVUSERRULENUM.UnderlyingColumn).Equals.Column(approvaluserrule.Columns.APPROVUSERRULENUM)
                .InnerJoin(approvalrule1.TABLE_NAME)
                    .On.Column(approvalrule1.Columns.APPROVALRULENUM.UnderlyingColumn).Equals.Column(approvaluserrule.Columns.APPROVALRULENUM)
                .Where
                    .Column(approvuserrulexapprover.Columns.APPROVALUSERGROUPNUM.UnderlyingColumn).Equals.Value
                    .And.Column(approvalrule1.Columns.APPROVALRULETYPE.UnderlyingColumn).Equals.Value
                    .And.Column(approvalrule1.Columns.APPROVALPROCNUM.UnderlyingColumn).Equals.Value
                .EndQuery;

        /// <summary>
        /// Returns distinct approver IDs of one approver type assigned directly to any level in a
        /// supplied list. Distinct means an approver placed on three of the listed levels appears
        /// once. The type slot comes before the list.
        /// </summary>
        private static IQuery _getApproversOfTypeOnApprovalLevels = Select.Distinct.Columns(approvlevelxapprovuser.Columns.APPROVALUSERNUM).From(approvlevelxapprovuser.TABLE_NAME)
            .Where
                .Column(approvlevelxapprovuser.Columns.APPROVALUSERTYPE.UnderlyingColumn).Equals.Value
                .And.Column(approvlevelxapprovuser.Columns.APPROVALLEVELNUM.UnderlyingColumn).In.Values
            .EndQuery;

        /// <summary>
        /// The right outer join keeps every user rule on the listed levels even when it has no
        /// approver row; such rules contribute a null user ID. Distinct folds those into a single
        /// null row, so readers of this result must tolerate null. The level filter sits on the
        /// rule side, which keeps the outer join in effect.
        /// </summary>
        private static IQuery _getApproversFromApprovalUserRulesOnApprovalLevels_User = Select.
            Distinct.Columns(approvuserrulexapprover.Columns.APPROVALUSERNUM)
                .From(approvuserrulexapprover.TABLE_NAME)
                .RightOuterJoin(approvaluserrule.TABLE_NAME)
                    .On.Column(approvuserrulexapprover.Columns.APPROVUSERRULENUM.UnderlyingColumn).Equals.Column(approvaluserrule.Columns.APPROVUSERRULENUM)
            .Where
            .Column(approvaluserrule.Columns.APPROVALLEVELNUM.UnderlyingColumn).In.Values
            .EndQuery;
        
        /// <summary>
        /// Is the user-group column variant of the query above. Any approver row whose group column
        /// is empty, and any user rule without approvers, yields null here, which Distinct again
        /// collapses to one row.
        /// </summary>
        private static IQuery _getApproversFromApprovalUserRulesOnApprovalLevels_UserGroup = Select.
            Distinct.Columns(approvuserrulexapprover.Columns.APPROVALUSERGROUPNUM)
            .From(approvuserrulexapprover.TABLE_NAME)
            .RightOuterJoin(approvaluserrule.TABLE_NAME)
                .On.Column(approvuserrulexapprover.Columns.APPROVUSERRULENUM.UnderlyingColumn).Equals.Column(approvaluserrule.Columns.APPROVUSERRULENUM)
            .Where
            .Column(approvaluserrule.Columns.APPROVALLEVELNUM.UnderlyingColumn).In.Values
            .EndQuery;

        /// <summary>
        /// Is the role column variant. The same null behaviour holds for rules without approvers
        /// and for approver rows that fill a different column.
        /// </summary>
        private static IQuery _getApproversFromApprovalUserRulesOnApprovalLevels_ApprovalRole = Select.
            Distinct.Columns(approvuserrulexapprover.Columns.APPROVALROLENUM)
            .From(approvuserrulexapprover.TABLE_NAME)
            .RightOuterJoin(approvaluserrule.TABLE_NAME)
                .On.Column(approvuserrulexapprover.Columns.APPROVUSERRULENUM.UnderlyingColumn).Equals.Column(approvaluserrule.Columns.APPROVUSERRULENUM)
            .Where
            .Column(approvaluserrule.Columns.APPROVALLEVELNUM.UnderlyingColumn).In.Values
            .EndQuery;

        /// <summary>
        /// Returns every approval process sorted by name. There is no filter, so the result grows
        /// with the number of configured processes.
        /// </summary>
        private static IQuery _getAllApprovalProcesses = Select.
            From(approvalprocess.TABLE_NAME)
            .OrderAscendingBy.Column(approvalprocess.Columns.APPROVALPROCNAME)
            .EndQuery;

        /// <summary>
        /// Returns every approval role sorted by name, with no filter.
        /// </summary>
        private static IQuery _getAllApprovalRoles = Select.
            From(approvalrole.TABLE_NAME)
            .OrderAscendingBy.Column(approvalrole.Columns.APPROVALROLENAME)
            .EndQuery;

        /// <summary>
        /// Finds the processes reachable by a user through group membership: process, then
        /// process-group link, then the user's group memberships. Distinct is needed because a user
        /// in two groups that are both linked to one process would otherwise see that process
        /// twice. The single slot is the user number.
        /// </summary>
        private static IQuery _getApprovalProcessesForUser = Select.
                Distinct.From(approvalprocess.TABLE_NAME)
                .InnerJoin(approvprocxusergroup.TABLE_NAME)
                    .On.Column(approvprocxusergroup.Columns.APPROVALPROCNUM.UnderlyingColumn).Equals.Column(approvalprocess.Columns.APPROVALPROCNUM)
                .InnerJoin(userxusergroup.TABLE_NAME)
                    .On.Column(userxusergroup.Columns.USERGROUPNUM.UnderlyingColumn).Equals.Column(approvprocxusergroup.Columns.USERGROUPNUM)
                .Where
                    .Column(userxusergroup.Columns.USERNUM.UnderlyingColumn).Equals.Value
                .OrderAscendingBy.Column(approvalprocess.Columns.APPROVALPROCNAME)
                .EndQuery;

        /// <summary>
        /// Returns all rules of one process in no guaranteed order.
        /// </summary>
        private static IQuery _getApprovalRulesForApprovalProcessIDQuery = Select.
            From(approvalrule1.TABLE_NAME)
            .Where
                .Column(approvalrule1.Columns.APPROVALPROCNUM.UnderlyingColumn).Equals.Value
            .EndQuery;

        /// <summary>
        /// Returns the paths of one process in ascending sequence order, so callers can walk them
        /// in configured order without sorting.
        /// </summary>
        private static IQuery _getOrderedApprovalPathsForApprovalProcessIDQuery = Select.
            From(approvalpath.TABLE_NAME)
            .Where
                .Column(approvalpath.Columns.APPROVALPROCNUM.UnderlyingColumn).Equals.Value
            .OrderAscendingBy.Column(approvalpath.Columns.SEQNUM)
            .EndQuery;

        /// <summary>
        /// Does the same for auto-approval paths, which live in their own table with their own
        /// sequence column.
        /// </summary>
        private static IQuery _getOrderedAutoApprovalPathsForApprovalProcessIDQuery = Select.
            From(approvalautopath.TABLE_NAME)
            .Where
                .Column(approvalautopath.Columns.APPROVALPROCNUM.UnderlyingColumn).Equals.Value
            .OrderAscendingBy.Column(approvalautopath.Columns.SEQNUM)
            .EndQuery;

        /// <summary>
        /// Returns the levels of one path in ascending sequence order; the slot is the path ID.
        /// </summary>
        private static IQuery _getOrderedApprovalLevelsForApprovalPathIDQuery = Select.
            From(approvallevel1.TABLE_NAME)
            .Where
                .Column(approvallevel1.Columns.APPROVALPATHNUM.UnderlyingColumn).Equals.Value
            .OrderAscendingBy.Column(approvallevel1.Columns.SEQNUM)
            .EndQuery;

        /// <summary>
        /// Returns all user rules attached to one level.
        /// </summary>
        private static IQuery _getApprovalUserRulesForApprovalLevelIDQuery = Select.
            From(approvaluserrule.TABLE_NAME)
            .Where
                .Column(approvaluserrule.Columns.APPROVALLEVELNUM.UnderlyingColumn).Equals.Value
            .EndQuery;

        /// <summary>
        /// Returns the reminder notification rows of one process in ascending sequence order.
        /// </summary>
        private static IQuery _getOrderedReminderNotificationsQuery = Select.
            From(approvalnotification1.TABLE_NAME)
            .Where
                .Column(approvalnotification1.Columns.APPROVALPROCNUM.UnderlyingColumn).Equals.Value
            .OrderAscendingBy.Column(approvalnotification1.Columns.SEQNUM)
            .EndQuery;

        /// <summary>
        /// Returns every direct approver row for one level, of all approver types; callers split
        /// them by the type column.
        /// </summary>
        private static IQuery _getApprovalUsersForLevelIDQuery = Select.
            From(approvlevelxapprovuser.TABLE_NAME)
            .Where
                .Column(approvlevelxapprovuser.Columns.APPROVALLEVELNUM.UnderlyingColumn).Equals.Value
            .EndQuery;

        /// <summary>
        /// Returns the approver rows of one user rule; each row fills the user, group or role
        /// column.
        /// </summary>
        private static IQuery _getApprovalUsersForUserRuleIDQuery = Select.
            From(approvuserrulexapprover.TABLE_NAME)
            .Where
                .Column(approvuserrulexapprover.Columns.APPROVUSERRULENUM.UnderlyingColumn).Equals.Value
            .EndQuery;

        /// <summary>
        /// Returns all condition rows of one rule.
        /// </summary>
        private static IQuery _getConditionsForApprovalRuleIDQuery = Select.
            From(approvalcondition.TABLE_NAME)
            .Where
                .Column(approvalcondition.Columns.APPROVALRULENUM.UnderlyingColumn).Equals.Value
            .EndQuery;

        /// <summary>
        /// Flattens every level of a process into one list. The double sort orders by path sequence
        /// first and level sequence within each path. For example, path seq 1 with levels 1 and 2
        /// plus path seq 2 with level 1 gives (1,1), (1,2), (2,1). Without the first ordering,
        /// levels of different paths would interleave.
        /// </summary>
        private static IQuery _getApprovalLevelsForProcessQuery = Select
            .From(approvallevel1.TABLE_NAME)
            .InnerJoin(approvalpath.TABLE_NAME)
                .On.Column(approvalpath.Columns.APPROVALPATHNUM.UnderlyingColumn)
                    .Equals.Column(approvallevel1.Columns.APPROVALPATHNUM)
            .Where
                .Column(approvalpath.Columns.APPROVALPROCNUM.UnderlyingColumn).Equals.Value
            .OrderAscendingBy.Column(approvalpath.Columns.SEQNUM)
            .OrderAscendingBy.Column(approvallevel1.Columns.SEQNUM)
            .EndQuery;

        /// <summary>
        /// Reaches all user rules of a process through their level and path, because a user rule
        /// row only carries its level number.
        /// </summary>
        private static IQuery _getApprovalUserRulesForProcessQuery = Select
            .From(approvaluserrule.TABLE_NAME)
                .InnerJoin(approvallevel1.TABLE_NAME)
                    .On.Column(approvallevel1.Columns.APPROVALLEVELNUM.UnderlyingColumn)
                        .Equals.Column(approvaluserrule.Columns.APPROVALLEVELNUM)
                .InnerJoin(approvalpath.TABLE_NAME)
                    .On.Column(approvalpath.Columns.APPROVALPATHNUM.UnderlyingColumn)
                        .Equals.Column(approvallevel1.Columns.APPROVALPATHNUM)
            .Where
                .Column(approvalpath.Columns.APPROVALPROCNUM.UnderlyingColumn).Equals.Value
            .EndQuery;

        /// <summary>
        /// Ties each approver row to its user rule, level and path, so that a single process ID
        /// filter selects the approver rows of every user rule in that process.
        /// </summary>
        private static IQuery _getApprovuserrulexapproverForProcessQuery = Select
            .From(approvuserrulexapprover.TABLE_NAME).LeftOuterJoin(approvaluserrule.TABLE_NAME)
            .On.Column(approvaluserrule.Columns.APPROVUSERRULENUM.UnderlyingColumn)
            .Equals.Column(approvuserrulexapprover.Columns.APPROVUSERRULENUM)
                .InnerJoin(approvallevel1.TABLE_NAME)
                    .On.Column(approvallevel1.Columns.APPROVALLEVELNUM.UnderlyingColumn)
                        .Equals.Column(approvaluserrule.Columns.APPROVALLEVELNUM)
                .InnerJoin(approvalpath.TABLE_NAME)
                    .On.Column(approvalpath.Columns.APPROVALPATHNUM.UnderlyingColumn)
                        .Equals.Column(approvallevel1.Columns.APPROVALPATHNUM)
            .Where
                .Column(approvalpath.Columns.APPROVALPROCNUM.UnderlyingColumn).Equals.Value
            .EndQuery;

        /// <summary>
        /// Returns every direct level-approver row across all paths and levels of one process,
        /// joined up to the path to apply the process filter.
        /// </summary>
        private static IQuery _getApprovlevelxapprovuserForProcessQuery = Select
            .From(approvlevelxapprovuser.TABLE_NAME)
                .InnerJoin(approvallevel1.TABLE_NAME)
                    .On.Column(approvallevel1.Columns.APPROVALLEVELNUM.UnderlyingColumn)
                        .Equals.Column(approvlevelxapprovuser.Columns.APPROVALLEVELNUM)
                .InnerJoin(approvalpath.TABLE_NAME)
                    .On.Column(approvalpath.Columns.APPROVALPATHNUM.UnderlyingColumn)
                        .Equals.Column(approvallevel1.Columns.APPROVALPATHNUM)
            .Where
                .Column(approvalpath.Columns.APPROVALPROCNUM.UnderlyingColumn).Equals.Value
            .EndQuery;

        /// <summary>
        /// Returns keyword type IDs linked to a process. The business field number is joined to the
        /// key type number, and the constant type filter fixed into the query keeps the join to
        /// Keyword links only; the single slot is the process ID.
        /// </summary>
        private static IQuery _getKeywordTypeIDsForApprovalProcessID = Select
            .Columns(keytypetable.Columns.KEYTYPENUM)
            .From(keytypetable.TABLE_NAME)
                .InnerJoin(approvprocxbusfield.TABLE_NAME)
                    .On.Column(keytypetable.Columns.KEYTYPENUM.UnderlyingColumn)
                        .Equals.Column(approvprocxbusfield.Columns.BUSINESSFIELDNUM)
            .Where
                .Column(approvprocxbusfield.Columns.BUSINESSFIELDTYPE.UnderlyingColumn).Equals
                    .ConstantValue((long)Meldanix.Core.Workflow.Common.Enumerations.BusinessFieldType.Keyword)
                .And.Column(approvprocxbusfield.Columns.APPROVALPROCNUM.UnderlyingColumn).Equals.Value
            .EndQuery;

        /// <summary>
        /// Returns whole link rows for a process's UnityForm business fields. The field type is a
        /// fixed constant here, while the process comes from the slot.
        /// </summary>
        private static IQuery _getUnityFormFieldsForApprovalProcessID = Select
            .From(approvprocxbusfield.TABLE_NAME)
            .Where
                .Column(approvprocxbusfield.Columns.APPROVALPROCNUM.UnderlyingColumn).Equals.Value
                .And.Column(approvprocxbusfield.Columns.BUSINESSFIELDTYPE.UnderlyingColumn).Equals
                    .ConstantValue((long)Meldanix.Core.Workflow.Common.Enumerations.BusinessFieldType.UnityForm)
            .EndQuery;

        /// <summary>
        /// Returns the property rows of one condition.
        /// </summary>
        private static IQuery _getConditionPropertiesQuery = Select
            .From(approvalconditionprops.TABLE_NAME)
            .Where
                .Column(approvalconditionprops.Columns.APPROVALCONDNUM.UnderlyingColumn).Equals.Value
            .EndQuery;

        /// <summary>
        /// Returns only the condition IDs of a rule. This matches the per-condition delete
        /// statements further down, which take a condition ID.
        /// </summary>
        private static IQuery _getApprovalConditionIDsForRuleQuery = Select
            .Columns(approvalcondition.Columns.APPROVALCONDNUM)
            .From(approvalcondition.TABLE_NAME)
            .Where
                .Column(approvalcondition.Columns.APPROVALRULENUM.UnderlyingColumn).Equals.Value
            .EndQuery;

        /// <summary>
        /// Backs a name-clash check: any returned row means the name is already used by a rule of
        /// the same type in the same process. Slots are type, name and process. Whether the
        /// comparison ignores case depends on the database collation.
        /// </summary>
        private static IQuery _isApprovalRuleNameInUse = Select.
            From(approvalrule1.TABLE_NAME)
            .Where
                .Column(approvalrule1.Columns.APPROVALRULETYPE.UnderlyingColumn).Equals.Value
                .And.Column(approvalrule1.Columns.APPROVALRULENAME.UnderlyingColumn).Equals.Value
                .And.Column(approvalrule1.Columns.APPROVALPROCNUM.UnderlyingColumn).Equals.Value
            .EndQuery;

        /// <summary>
        /// Is the same check, but it skips the rule being edited. Saving a rule under its own
        /// unchanged name is therefore not reported as a clash; the fourth slot is that rule's ID.
        /// </summary>
        private static IQuery _isApprovalRuleNameInUse_ExcludeID = Select.
            From(approvalrule1.TABLE_NAME)
            .Where
                .Column(approvalrule1.Columns.APPROVALRULETYPE.UnderlyingColumn).Equals.Value
                .And.Column(approvalrule1.Columns.APPROVALRULENAME.UnderlyingColumn).Equals.Value
                .And.Column(approvalrule1.Columns.APPROVALPROCNUM.UnderlyingColumn).Equals.Value
                .And.Column(approvalrule1.Columns.APPROVALRULENUM.UnderlyingColumn).NotEquals.Value
            .EndQuery;

        /// <summary>
        /// Lists a process's path sequence numbers highest first, so the first row is the current
        /// maximum. For example, paths at 1, 2 and 5 give 5 first. A process with no paths returns
        /// no rows, and callers must handle that case.
        /// </summary>
        private static IQuery _getApprovalPathSeqNumQuery = Select.
            Columns(approvalpath.Columns.SEQNUM)
            .From(approvalpath.TABLE_NAME)
            .Where
                .Column(approvalpath.Columns.APPROVALPROCNUM.UnderlyingColumn).Equals.Value
            .OrderDescendingBy.Column(approvalpath.Columns.SEQNUM)
            .EndQuery;

        /// <summary>
        /// Is the auto-path counterpart of the query above: highest sequence first, and no rows
        /// when the process has no auto paths.
        /// </summary>
        private static IQuery _getAutoApprovalPathSeqNumQuery = Select.
            Columns(approvalautopath.Columns.SEQNUM)
            .From(approvalautopath.TABLE_NAME)
            .Where
                .Column(approvalautopath.Columns.APPROVALPROCNUM.UnderlyingColumn).Equals.Value
            .OrderDescendingBy.Column(approvalautopath.Columns.SEQNUM)
            .EndQuery;

        /// <summary>
        /// Is the level counterpart, scoped to one path rather than a process: highest level
        /// sequence first, and empty for a path without levels.
        /// </summary>
        private static IQuery _getLevelSeqNumQuery = Select.
            Columns(approvallevel1.Columns.SEQNUM)
            .From(approvallevel1.TABLE_NAME)
            .Where
                .Column(approvallevel1.Columns.APPROVALPATHNUM.UnderlyingColumn).Equals.Value
            .OrderDescendingBy.Column(approvallevel1.Columns.SEQNUM)
            .EndQuery;

        /// <summary>
        /// Treats a path as in use when any work item sits on it with Pending status. The status
        /// constant is fixed into the query, so items in any other status do not count.
        /// </summary>
        private static IQuery _isApprovalPathInUseQuery = Select.
            From(workitemapproval1.TABLE_NAME)
            .Where
                .Column(workitemapproval1.Columns.APPROVALPATHNUM.UnderlyingColumn).Equals.Value
                .And.Column(workitemapproval1.Columns.APPROVALSTATUS.UnderlyingColumn).Equals
                    .ConstantValue((long)ApprovalStatusType.Pending)
            .EndQuery;

        /// <summary>
        /// Returns the levels of one path without ordering, unlike the sequence-ordered level query
        /// above.
        /// </summary>
        private static IQuery _getApprovalLevelsForApprovalPathQuery = Select
            .From(approvallevel1.TABLE_NAME)
            .Where
                .Column(approvallevel1.Columns.APPROVALPATHNUM.UnderlyingColumn).Equals.Value
            .EndQuery;

        /// <summary>
        /// Returns every approver link of a process, whatever its approver type.
        /// </summary>
        private static IQuery _getApprovalUsersForApprovalProcessQuery = Select
            .From(approvprocxapprovuser.TABLE_NAME)
            .Where
                .Column(approvprocxapprovuser.Columns.APPROVALPROCNUM.UnderlyingColumn).Equals.Value
            .EndQuery;

        /// <summary>
        /// Returns only role links of a process, limited to the ID and flags columns; the role type
        /// is a fixed constant and the single slot is the process ID.
        /// </summary>
        private static IQuery _getApprovalRolesForApprovalProcessQuery = Select
            .Columns(approvprocxapprovuser.Columns.APPROVALUSERNUM, approvprocxapprovuser.Columns.FLAGS)
            .From(approvprocxapprovuser.TABLE_NAME)
            .Where
                .Column(approvprocxapprovuser.Columns.APPROVALPROCNUM.UnderlyingColumn).Equals.Value
                .And.Column(approvprocxapprovuser.Columns.APPROVALUSERTYPE.UnderlyingColumn).Equals
                        .ConstantValue((long)ApprovalUserType.Role)
            .EndQuery;

        /// <summary>
        /// Finds the process that owns a level by going through the level's path. It returns no row
        /// when the level number matches nothing.
        /// </summary>
        private static IQuery _getApprovalProcessIDForLevelQuery = Select
            .Columns(approvalpath.Columns.APPROVALPROCNUM)
            .From(approvalpath.TABLE_NAME)
                .InnerJoin(approvallevel1.TABLE_NAME)
                    .On.Column(approvalpath.Columns.APPROVALPATHNUM.UnderlyingColumn)
                        .Equals.Column(approvallevel1.Columns.APPROVALPATHNUM)
            .Where
                .Column(approvallevel1.Columns.APPROVALLEVELNUM.UnderlyingColumn).Equals.Value
            .EndQuery;

        /// <summary>
        /// Reads one process's last-updated value, which the timestamp update statement further
        /// down writes together with the updating user.
        /// </summary>
        private static IQuery _getApprovalProcessLastUpdatedQuery = Select.
            Columns(approvalprocess.Columns.LASTUPDATED)
            .From(approvalprocess.TABLE_NAME)
            .Where
                .Column(approvalprocess.Columns.APPROVALPROCNUM.UnderlyingColumn).Equals.Value
            .EndQuery;

        /// <summary>
        /// Returns approver-status rows for one work item on one level of a process, newest
        /// approval date first. A work item is identified by content number, content class and
        /// workflow content type together. All five values are slots.
        /// </summary>
        private static IQuery _getAllWorkItemApproverStatusesForProcessLevel = Select.
            From(workitemapproverstatus1.TABLE_NAME)
            .Where
                .Column(workitemapproverstatus1.Columns.CONTENTNUM.UnderlyingColumn).Equals.Value
                .And.Column(workitemapproverstatus1.Columns.CONTENTCLASSNUM.UnderlyingColumn).Equals.Value
                .And.Column(workitemapproverstatus1.Columns.WFCONTENTTYPE.UnderlyingColumn).Equals.Value
                .And.Column(workitemapproverstatus1.Columns.APPROVALPROCNUM.UnderlyingColumn).Equals.Value
                .And.Column(workitemapproverstatus1.Columns.APPROVALLEVELNUM.UnderlyingColumn).Equals.Value
            .OrderDescendingBy.Column(workitemapproverstatus1.Columns.APPROVALDATE)
            .EndQuery;

        /// <summary>
        /// Narrows the query above to one approval status, supplied as a sixth slot after the
        /// level.
        /// </summary>
        private static IQuery _getSpecificWorkItemApproverStatusesForProcessLevel = Select.
            From(workitemapproverstatus1.TABLE_NAME)
            .Where
                .Column(workitemapproverstatus1.Columns.CONTENTNUM.UnderlyingColumn).Equals.Value
                .And.Column(workitemapproverstatus1.Columns.CONTENTCLASSNUM.UnderlyingColumn).Equals.Value
                .And.Column(workitemapproverstatus1.Columns.WFCONTENTTYPE.UnderlyingColumn).Equals.Value
                .And.Column(workitemapproverstatus1.Columns.APPROVALPROCNUM.UnderlyingColumn).Equals.Value
                .And.Column(workitemapproverstatus1.Columns.APPROVALLEVELNUM.UnderlyingColumn).Equals.Value
                .And.Column(workitemapproverstatus1.Columns.APPROVALSTATUS.UnderlyingColumn).Equals.Value
            .OrderDescendingBy.Column(workitemapproverstatus1.Columns.APPROVALDATE)
            .EndQuery;

        /// <summary>
        /// Returns one item's approver-status rows across every level of a process, newest first.
        /// </summary>
        private static IQuery _getAllWorkItemApproverStatusesForProcess = Select.
            From(workitemapproverstatus1.TABLE_NAME)
            .Where
                .Column(workitemapproverstatus1.Columns.CONTENTNUM.UnderlyingColumn).Equals.Value
                .And.Column(workitemapproverstatus1.Columns.CONTENTCLASSNUM.UnderlyingColumn).Equals.Value
                .And.Column(workitemapproverstatus1.Columns.WFCONTENTTYPE.UnderlyingColumn).Equals.Value
                .And.Column(workitemapproverstatus1.Columns.APPROVALPROCNUM.UnderlyingColumn).Equals.Value
            .OrderDescendingBy.Column(workitemapproverstatus1.Columns.APPROVALDATE)
            .EndQuery;

        /// <summary>
        /// Returns Approved status rows of one item in one process, limited to a list of users. The
        /// Approved status is fixed into the query, and the user list is the last slot. Rows come
        /// newest first.
        /// </summary>
        private static IQuery _getAllApprovedWorkItemStatusesForProcess = Select.
            From(workitemapproverstatus1.TABLE_NAME)
            .Where
                .Column(workitemapproverstatus1.Columns.CONTENTNUM.UnderlyingColumn).Equals.Value
                .And.Column(workitemapproverstatus1.Columns.CONTENTCLASSNUM.UnderlyingColumn).Equals.Value
                .And.Column(workitemapproverstatus1.Columns.WFCONTENTTYPE.UnderlyingColumn).Equals.Value
                .And.Column(workitemapproverstatus1.Columns.APPROVALSTATUS.UnderlyingColumn).Equals
                    .ConstantValue((long)ApprovalStatusType.Approved)
                .And.Column(workitemapproverstatus1.Columns.APPROVALPROCNUM.UnderlyingColumn).Equals.Value
                .And.Column(workitemapproverstatus1.Columns.USERNUM.UnderlyingColumn).In.Values
            .OrderDescendingBy.Column(workitemapproverstatus1.Columns.APPROVALDATE)
            .EndQuery;

        /// <summary>
        /// Returns one item's status rows across all levels of a process for a supplied status; the
        /// status slot follows the process slot.
        /// </summary>
        private static IQuery _getSpecificWorkItemApproverStatusesForProcess = Select.
            From(workitemapproverstatus1.TABLE_NAME)
            .Where
                .Column(workitemapproverstatus1.Columns.CONTENTNUM.UnderlyingColumn).Equals.Value
                .And.Column(workitemapproverstatus1.Columns.CONTENTCLASSNUM.UnderlyingColumn).Equals.Value
                .And.Column(workitemapproverstatus1.Columns.WFCONTENTTYPE.UnderlyingColumn).Equals.Value
                .And.Column(workitemapproverstatus1.Columns.APPROVALPROCNUM.UnderlyingColumn).Equals.Value
                .And.Column(workitemapproverstatus1.Columns.APPROVALSTATUS.UnderlyingColumn).Equals.Value
            .OrderDescendingBy.Column(workitemapproverstatus1.Columns.APPROVALDATE)
            .EndQuery;

        /// <summary>
        /// Returns one user's status rows for an item within a process, covering every level, with
        /// no ordering.
        /// </summary>
        private static IQuery _getWorkItemApproverStatusForProcessUser = Select.
            From(workitemapproverstatus1.TABLE_NAME)
            .Where
                .Column(workitemapproverstatus1.Columns.CONTENTNUM.UnderlyingColumn).Equals.Value
                .And.Column(workitemapproverstatus1.Columns.CONTENTCLASSNUM.UnderlyingColumn).Equals.Value
                .And.Column(workitemapproverstatus1.Columns.WFCONTENTTYPE.UnderlyingColumn).Equals.Value
                .And.Column(workitemapproverstatus1.Columns.APPROVALPROCNUM.UnderlyingColumn).Equals.Value
                .And.Column(workitemapproverstatus1.Columns.USERNUM.UnderlyingColumn).Equals.Value
            .EndQuery;

        /// <summary>
        /// Narrows the query above to a single level; it is the lookup counterpart of the
        /// level-and-user update and delete statements below.
        /// </summary>
        private static IQuery _getWorkItemApproverStatusForProcessUserLevel = Select.
            From(workitemapproverstatus1.TABLE_NAME)
            .Where
                .Column(workitemapproverstatus1.Columns.CONTENTNUM.UnderlyingColumn).Equals.Value
                .And.Column(workitemapproverstatus1.Columns.CONTENTCLASSNUM.UnderlyingColumn).Equals.Value
                .And.Column(workitemapproverstatus1.Columns.WFCONTENTTYPE.UnderlyingColumn).Equals.Value
                .And.Column(workitemapproverstatus1.Columns.APPROVALPROCNUM.UnderlyingColumn).Equals.Value
                .And.Column(workitemapproverstatus1.Columns.APPROVALLEVELNUM.UnderlyingColumn).Equals.Value
                .And.Column(workitemapproverstatus1.Columns.USERNUM.UnderlyingColumn).Equals.Value
            .EndQuery;

        /// <summary>
        /// Returns the processes linked to an item type for one workflow content type; both values
        /// are slots.
        /// </summary>
        private static IQuery _getApprovalProcessesForWorkItemType = Select.
            From(approvalprocess.TABLE_NAME)
                .InnerJoin(approvprocxitemtype.TABLE_NAME)
                    .On.Column(approvprocxitemtype.Columns.APPROVALPROCNUM.UnderlyingColumn).Equals.Column(approvalprocess.Columns.APPROVALPROCNUM)
            .Where
                .Column(approvprocxitemtype.Columns.ITEMTYPENUM.UnderlyingColumn).Equals.Value
                .And.Column(approvprocxitemtype.Columns.WFCONTENTTYPE.UnderlyingColumn).Equals.Value
            .EndQuery;

        /// <summary>
        /// Returns the processes an item currently has an approval row in, by joining the process
        /// table to the item's approval rows.
        /// </summary>
        private static IQuery _getApprovalProcessesForWorkItem = Select.
            From(approvalprocess.TABLE_NAME)
            .InnerJoin(workitemapproval1.TABLE_NAME)
                .On.Column(approvalprocess.Columns.APPROVALPROCNUM.UnderlyingColumn).Equals
                    .Column(workitemapproval1.Columns.APPROVALPROCNUM)
            .Where
                .Column(workitemapproval1.Columns.CONTENTNUM.UnderlyingColumn).Equals.Value
                .And.Column(workitemapproval1.Columns.CONTENTCLASSNUM.UnderlyingColumn).Equals.Value
                .And.Column(workitemapproval1.Columns.WFCONTENTTYPE.UnderlyingColumn).Equals.Value
            .EndQuery;

        /// <summary>
        /// Returns any approval rows for the item; a non-empty result means the item belongs to at
        /// least one process.
        /// </summary>
        private static IQuery _isWorkItemInAnyApprovalProcessQuery = Select.
            From(workitemapproval1.TABLE_NAME)
            .Where
                .Column(workitemapproval1.Columns.CONTENTNUM.UnderlyingColumn).Equals.Value
                .And.Column(workitemapproval1.Columns.CONTENTCLASSNUM.UnderlyingColumn).Equals.Value
                .And.Column(workitemapproval1.Columns.WFCONTENTTYPE.UnderlyingColumn).Equals.Value
            .EndQuery;

        /// <summary>
        /// Returns the item's approval row for one specific process.
        /// </summary>
        private static IQuery _getWorkItemApprovalForApprovalProcessQuery = Select.
            From(workitemapproval1.TABLE_NAME)
            .Where
                .Column(workitemapproval1.Columns.CONTENTNUM.UnderlyingColumn).Equals.Value
                .And.Column(workitemapproval1.Columns.CONTENTCLASSNUM.UnderlyingColumn).Equals.Value
                .And.Column(workitemapproval1.Columns.WFCONTENTTYPE.UnderlyingColumn).Equals.Value
                .And.Column(workitemapproval1.Columns.APPROVALPROCNUM.UnderlyingColumn).Equals.Value
            .EndQuery;

        /// <summary>
        /// Returns the item-type links of one process.
        /// </summary>
        private static IQuery _getWorkItemTypesForApprovalProcessQuery = Select.
            From(approvprocxitemtype.TABLE_NAME)
            .Where
                .Column(approvprocxitemtype.Columns.APPROVALPROCNUM.UnderlyingColumn).Equals.Value
            .EndQuery;

        /// <summary>
        /// Returns one item's log entries for a process, sorted by event number rather than by log
        /// date.
        /// </summary>
        private static IQuery _getWorkItemLogEntriesQuery = Select.
            From(workitemapprovallog1.TABLE_NAME)
            .Where
                .Column(workitemapprovallog1.Columns.CONTENTNUM.UnderlyingColumn).Equals.Value
                .And.Column(workitemapprovallog1.Columns.CONTENTCLASSNUM.UnderlyingColumn).Equals.Value
                .And.Column(workitemapprovallog1.Columns.WFCONTENTTYPE.UnderlyingColumn).Equals.Value
                .And.Column(workitemapprovallog1.Columns.APPROVALPROCNUM.UnderlyingColumn).Equals.Value
            .OrderAscendingBy.Column(workitemapprovallog1.Columns.APPROVALEVENTNUM)
            .EndQuery;

        /// <summary>
        /// Returns the item's status rows for one user whose level column holds the constant -1.
        /// The level -1 delete statement further down must use the same constant, or such rows
        /// would be left behind.
        /// </summary>
        private static IQuery _getWorkItemFirstApproverByUserOrRoleIDQuery = Select.
            From(workitemapproverstatus1.TABLE_NAME)
            .Where
                .Column(workitemapproverstatus1.Columns.APPROVALPROCNUM.UnderlyingColumn).Equals.Value
                .And.Column(workitemapproverstatus1.Columns.APPROVALLEVELNUM).Equals.ConstantValue(-1L)
                .And.Column(workitemapproverstatus1.Columns.CONTENTNUM.UnderlyingColumn).Equals.Value
                .And.Column(workitemapproverstatus1.Columns.CONTENTCLASSNUM.UnderlyingColumn).Equals.Value
                .And.Column(workitemapproverstatus1.Columns.WFCONTENTTYPE.UnderlyingColumn).Equals.Value
                .And.Column(workitemapproverstatus1.Columns.USERNUM.UnderlyingColumn).Equals.Value
            .EndQuery;

        /// <summary>
        /// Matches the rows that carry the constant level -2, and pairs with the level -2 delete
        /// statement further down in the same way the -1 queries pair up.
        /// </summary>
        private static IQuery _getWorkItemAutoApprovedUsersQuery = Select.
            From(workitemapproverstatus1.TABLE_NAME)
            .Where
                .Column(workitemapproverstatus1.Columns.APPROVALPROCNUM.UnderlyingColumn).Equals.Value
                .And.Column(workitemapproverstatus1.Columns.APPROVALLEVELNUM).Equals.ConstantValue(-2L)
                .And.Column(workitemapproverstatus1.Columns.CONTENTNUM.UnderlyingColumn).Equals.Value
                .And.Column(workitemapproverstatus1.Columns.CONTENTCLASSNUM.UnderlyingColumn).Equals.Value
                .And.Column(workitemapproverstatus1.Columns.WFCONTENTTYPE.UnderlyingColumn).Equals.Value
                .And.Column(workitemapproverstatus1.Columns.USERNUM.UnderlyingColumn).Equals.Value
            .EndQuery;

        /// <summary>
        /// Returns related-user rows for one process, user and purpose; all three are slots.
        /// </summary>
        private static IQuery _getApprovalRelatedUserQuery = Select.
            From(approvalrelateduser.TABLE_NAME)
            .Where
                .Column(approvalrelateduser.Columns.APPROVALPROCNUM.UnderlyingColumn).Equals.Value
                .And.Column(approvalrelateduser.Columns.USERNUM.UnderlyingColumn).Equals.Value
                .And.Column(approvalrelateduser.Columns.PURPOSE.UnderlyingColumn).Equals.Value
            .EndQuery;

        /// <summary>
        /// Returns all approval rows of a process in a given status. The status is a slot, so the
        /// caller decides which status to ask for.
        /// </summary>
        private static IQuery _getAllPendingWorkItemsOfProcess = Select.
            From(workitemapproval1.TABLE_NAME)
            .Where
                .Column(workitemapproval1.Columns.APPROVALPROCNUM.UnderlyingColumn).Equals.Value
                .And.Column(workitemapproval1.Columns.APPROVALSTATUS.UnderlyingColumn).Equals.Value
            .EndQuery;

        /// <summary>
        /// Returns delegation rows across a list of processes. The purpose is a fixed constant, so
        /// rows with other purposes never appear.
        /// </summary>
        private static IQuery _getAllDelegatingUsersForProcessesQuery = Select.
            From(approvalrelateduser.TABLE_NAME)
            .Where
                .Column(approvalrelateduser.Columns.APPROVALPROCNUM.UnderlyingColumn).In.Values
                .And.Column(approvalrelateduser.Columns.PURPOSE.UnderlyingColumn).Equals
                        .ConstantValue((long)ApprovalRelatedUserPurpose.DELEGATES_FOR_USER)
            .EndQuery;

        /// <summary>
        /// Returns one user's delegation rows across every process; it matches on the user column
        /// only, with purpose fixed.
        /// </summary>
        private static IQuery _getAllDelegationForUserQuery = Select.
            From(approvalrelateduser.TABLE_NAME)
            .Where
                .Column(approvalrelateduser.Columns.USERNUM.UnderlyingColumn).Equals.Value
                .And.Column(approvalrelateduser.Columns.PURPOSE.UnderlyingColumn).Equals
                        .ConstantValue((long)ApprovalRelatedUserPurpose.DELEGATES_FOR_USER)
            .EndQuery;

        /// <summary>
        /// The begin/end scope brackets the two content-type tests. Because AND binds tighter than
        /// OR, leaving it out would group the filter as (process list and Document) or (Folder and
        /// action and sub-action and date). Folder rows from other processes or dates would then
        /// leak in. The slots are the process list, the sub-action list and the earliest log date.
        /// </summary>
        private static IQuery _reportLogEntriesQuery = Select.
            Columns(
                workitemapprovallog1.Columns.CONTENTNUM,
                workitemapprovallog1.Columns.APPROVALPROCNUM,
                workitemapprovallog1.Columns.LOGDATE,
                workitemapprovallog1.Columns.SUBACTIONNUM)
            .From(workitemapprovallog1.TABLE_NAME)
            .Where
                .Column(workitemapprovallog1.Columns.APPROVALPROCNUM.UnderlyingColumn).In.Values
                    .And.BeginScope.Column(workitemapprovallog1.Columns.WFCONTENTTYPE.UnderlyingColumn).Equals.ConstantValue((int)WorkItemType.Document)
                    .Or.Column(workitemapprovallog1.Columns.WFCONTENTTYPE.UnderlyingColumn).Equals.ConstantValue((int)WorkItemType.Folder)
                    .EndScope.And.Column(workitemapprovallog1.Columns.ACTIONNUM.UnderlyingColumn).Equals
                        .ConstantValue((long)Meldanix.Common.Core.Workflow.Flags.ApprovalLogAction.ApprovalProcess)
                    .And.Column(workitemapprovallog1.Columns.SUBACTIONNUM.UnderlyingColumn).In.Values
                    .And.Column(workitemapprovallog1.Columns.LOGDATE.UnderlyingColumn).GreaterThanEquals.Value
            .OrderAscendingBy.Column(workitemapprovallog1.Columns.APPROVALPROCNUM)
            .OrderAscendingBy.Column(workitemapprovallog1.Columns.CONTENTNUM)
            .OrderAscendingBy.Column(workitemapprovallog1.Columns.LOGDATE)
            .EndQuery;

        /// <summary>
        /// Left joins keep a process in the result even without paths, levels or approvers, with
        /// nulls in the missing columns. One row comes back per process, path, level and approver
        /// combination, so readers must group by process and path themselves.
        /// </summary>
        private static IQuery _getLevelConfigurationForReportQuery = Select
            .Columns(
                approvalprocess.Columns.All,
                approvalpath.Columns.All,
                approvallevel1.Columns.All,
                approvlevelxapprovuser.Columns.All)
            .From(approvalprocess.TABLE_NAME)
                .LeftOuterJoin(approvalpath.TABLE_NAME)
                    .On.Column(approvalprocess.Columns.APPROVALPROCNUM.UnderlyingColumn).Equals.Column(approvalpath.Columns.APPROVALPROCNUM)
                .LeftOuterJoin(approvallevel1.TABLE_NAME)
                    .On.Column(approvalpath.Columns.APPROVALPATHNUM.UnderlyingColumn).Equals.Column(approvallevel1.Columns.APPROVALPATHNUM)
                .LeftOuterJoin(approvlevelxapprovuser.TABLE_NAME)
                    .On.Column(approvallevel1.Columns.APPROVALLEVELNUM.UnderlyingColumn).Equals.Column(approvlevelxapprovuser.Columns.APPROVALLEVELNUM)
            .Where
            .Column(approvalprocess.Columns.APPROVALPROCNUM.UnderlyingColumn).In.Values
            .EndQuery;

        /// <summary>
        /// Adds user rules and their approvers to the level report, and the row count multiplies
        /// along each branch. For example, one path with two levels, each holding one user rule
        /// with three approvers, gives 6 rows; an empty level still gives one row with null rule
        /// columns.
        /// </summary>
        private static IQuery _getUserRuleConfigurationForReportQuery = Select
            .Columns(
                approvalprocess.Columns.All,
                approvalpath.Columns.All,
                approvallevel1.Columns.All,
                approvaluserrule.Columns.All,
                approvuserrulexapprover.Columns.All)
            .From(approvalprocess.TABLE_NAME)
                .LeftOuterJoin(approvalpath.TABLE_NAME)
                    .On.Column(approvalprocess.Columns.APPROVALPROCNUM.UnderlyingColumn).Equals.Column(approvalpath.Columns.APPROVALPROCNUM)
                .LeftOuterJoin(approvallevel1.TABLE_NAME)
                    .On.Column(approvalpath.Columns.APPROVALPATHNUM.UnderlyingColumn).Equals.Column(approvallevel1.Columns.APPROVALPATHNUM)
                .LeftOuterJoin(approvaluserrule.TABLE_NAME)
                    .On.Column(approvallevel1.Columns.APPROVALLEVELNUM.UnderlyingColumn).Equals.Column(approvaluserrule.Columns.APPROVALLEVELNUM)
                .LeftOuterJoin(approvuserrulexapprover.TABLE_NAME)
                    .On.Column(approvaluserrule.Columns.APPROVUSERRULENUM.UnderlyingColumn).Equals.Column(approvuserrulexapprover.Columns.APPROVUSERRULENUM)
            .Where
            .Column(approvalprocess.Columns.APPROVALPROCNUM.UnderlyingColumn).In.Values
            .EndQuery;

        /// <summary>
        /// Pairs every process with its user-group permission rows. There is no filter; a process
        /// without groups appears once with null group columns, and a process with three groups
        /// appears three times.
        /// </summary>
        private static IQuery _getAllApprovalProcessUserGroupPermissionsQuery = Select
            .Columns(approvalprocess.Columns.All, approvprocxusergroup.Columns.All)
            .From(approvalprocess.TABLE_NAME)
                .LeftOuterJoin(approvprocxusergroup.TABLE_NAME)
                    .On.Column(approvalprocess.Columns.APPROVALPROCNUM.UnderlyingColumn).Equals.Column(approvprocxusergroup.Columns.APPROVALPROCNUM)
            .EndQuery;

        /// <summary>
        /// Returns the user-role link rows for one role.
        /// </summary>
        private static IQuery _getUsersInApprovalRoleQuery = Select.
                From(userxapprovalrole.TABLE_NAME)
                .Where
                    .Column(userxapprovalrole.Columns.APPROVALROLENUM.UnderlyingColumn).Equals.Value
                .EndQuery;

        /// <summary>
        /// Rewrites one item's approval row for a process. There are five set slots (level, status,
        /// notify sequence, flags, path) followed by four where slots (content, class, content
        /// type, process).
        /// </summary>
        private static IModifierQuery<workitemapproval1> _updateExistingApprover = Update<workitemapproval1>.
                Set.Column(workitemapproval1.Columns.APPROVALLEVELNUM.UnderlyingColumn).Equals.Value
                    .Column(workitemapproval1.Columns.APPROVALSTATUS.UnderlyingColumn).Equals.Value
                    .Column(workitemapproval1.Columns.NOTIFYSEQNUM.UnderlyingColumn).Equals.Value
                    .Column(workitemapproval1.Columns.FLAGS.UnderlyingColumn).Equals.Value
                    .Column(workitemapproval1.Columns.APPROVALPATHNUM.UnderlyingColumn).Equals.Value
                .Where
                    .Column(workitemapproval1.Columns.CONTENTNUM.UnderlyingColumn).Equals.Value.And
                    .Column(workitemapproval1.Columns.CONTENTCLASSNUM.UnderlyingColumn).Equals.Value.And
                    .Column(workitemapproval1.Columns.WFCONTENTTYPE.UnderlyingColumn).Equals.Value.And
                    .Column(workitemapproval1.Columns.APPROVALPROCNUM.UnderlyingColumn).Equals.Value
                .EndQuery;

        /// <summary>
        /// Sets the notify sequence on one user's status row for a given process, level and item.
        /// </summary>
        private static IModifierQuery<workitemapproverstatus1> _updateApproverNotifSecNumber = Update<workitemapproverstatus1>.
                Set.Column(workitemapproverstatus1.Columns.NOTIFYSEQNUM.UnderlyingColumn).Equals.Value
                .Where
                .Column(workitemapproverstatus1.Columns.APPROVALPROCNUM.UnderlyingColumn).Equals.Value.And
                .Column(workitemapproverstatus1.Columns.APPROVALLEVELNUM.UnderlyingColumn).Equals.Value.And
                .Column(workitemapproverstatus1.Columns.CONTENTNUM.UnderlyingColumn).Equals.Value.And
                .Column(workitemapproverstatus1.Columns.CONTENTCLASSNUM.UnderlyingColumn).Equals.Value.And
                .Column(workitemapproverstatus1.Columns.WFCONTENTTYPE.UnderlyingColumn).Equals.Value.And
                .Column(workitemapproverstatus1.Columns.USERNUM.UnderlyingColumn).Equals.Value
                .EndQuery;

        /// <summary>
        /// Has no user filter, so it removes every user's status row for the item on the given
        /// process and level.
        /// </summary>
        private static IModifierQuery<workitemapproverstatus1> _deleteFirstApprover = Delete<workitemapproverstatus1>.
            Where
                .Column(workitemapproverstatus1.Columns.APPROVALPROCNUM.UnderlyingColumn).Equals.Value.And
                .Column(workitemapproverstatus1.Columns.APPROVALLEVELNUM.UnderlyingColumn).Equals.Value.And
                .Column(workitemapproverstatus1.Columns.CONTENTNUM.UnderlyingColumn).Equals.Value.And
                .Column(workitemapproverstatus1.Columns.CONTENTCLASSNUM.UnderlyingColumn).Equals.Value.And
                .Column(workitemapproverstatus1.Columns.WFCONTENTTYPE.UnderlyingColumn).Equals.Value
            .EndQuery;

        /// <summary>
        /// Returns a status row only when the user is on the given level for this item and process;
        /// the level is the last slot here.
        /// </summary>
        private static IQuery _isItemAssisnedToUserOnLevels = Select.
            From(workitemapproverstatus1.TABLE_NAME)
            .Where
                .Column(workitemapproverstatus1.Columns.APPROVALPROCNUM.UnderlyingColumn).Equals.Value
                .And.Column(workitemapproverstatus1.Columns.CONTENTNUM.UnderlyingColumn).Equals.Value
                .And.Column(workitemapproverstatus1.Columns.CONTENTCLASSNUM.UnderlyingColumn).Equals.Value
                .And.Column(workitemapproverstatus1.Columns.WFCONTENTTYPE.UnderlyingColumn).Equals.Value
                .And.Column(workitemapproverstatus1.Columns.USERNUM.UnderlyingColumn).Equals.Value
                .And.Column(workitemapproverstatus1.Columns.APPROVALLEVELNUM.UnderlyingColumn).Equals.Value
            .EndQuery;

        /// <summary>
        /// Removes just one user's status row on a level, unlike the user-less delete above.
        /// </summary>
        private static IModifierQuery<workitemapproverstatus1> _deleteWorkItemApproverForUser = Delete<workitemapproverstatus1>.
            Where
                .Column(workitemapproverstatus1.Columns.APPROVALPROCNUM.UnderlyingColumn).Equals.Value.And
                .Column(workitemapproverstatus1.Columns.APPROVALLEVELNUM.UnderlyingColumn).Equals.Value.And
                .Column(workitemapproverstatus1.Columns.CONTENTNUM.UnderlyingColumn).Equals.Value.And
                .Column(workitemapproverstatus1.Columns.CONTENTCLASSNUM.UnderlyingColumn).Equals.Value.And
                .Column(workitemapproverstatus1.Columns.WFCONTENTTYPE.UnderlyingColumn).Equals.Value.And
                .Column(workitemapproverstatus1.Columns.USERNUM.UnderlyingColumn).Equals.Value
            .EndQuery;

        /// <summary>
        /// Removes one approver, identified by both type and ID, from one level; a matching ID of a
        /// different type is left in place.
        /// </summary>
        private static IModifierQuery<approvlevelxapprovuser> _deleteApprovalUserFromLevel = Delete<approvlevelxapprovuser>.
            Where
                .Column(approvlevelxapprovuser.Columns.APPROVALLEVELNUM.UnderlyingColumn).Equals.Value.And
                .Column(approvlevelxapprovuser.Columns.APPROVALUSERTYPE.UnderlyingColumn).Equals.Value.And
                .Column(approvlevelxapprovuser.Columns.APPROVALUSERNUM.UnderlyingColumn).Equals.Value
            .EndQuery;

        /// <summary>
        /// Removes a user from a user rule, matching on the user column only.
        /// </summary>
        private static IModifierQuery<approvuserrulexapprover> _deleteApprovalUserFromUserRule = Delete<approvuserrulexapprover>.
            Where
                .Column(approvuserrulexapprover.Columns.APPROVUSERRULENUM.UnderlyingColumn).Equals.Value.And
                .Column(approvuserrulexapprover.Columns.APPROVALUSERNUM.UnderlyingColumn).Equals.Value
            .EndQuery;

        /// <summary>
        /// Removes a user group from a user rule, matching on the group column only.
        /// </summary>
        private static IModifierQuery<approvuserrulexapprover> _deleteApprovalGroupFromUserRule = Delete<approvuserrulexapprover>.
                Where
                .Column(approvuserrulexapprover.Columns.APPROVUSERRULENUM.UnderlyingColumn).Equals.Value.And
                .Column(approvuserrulexapprover.Columns.APPROVALUSERGROUPNUM.UnderlyingColumn).Equals.Value
                .EndQuery;

        /// <summary>
        /// Removes a role from a user rule, matching on the role column only.
        /// </summary>
        private static IModifierQuery<approvuserrulexapprover> _deleteApprovalRoleFromUserRule = Delete<approvuserrulexapprover>.
                Where
                .Column(approvuserrulexapprover.Columns.APPROVUSERRULENUM.UnderlyingColumn).Equals.Value.And
                .Column(approvuserrulexapprover.Columns.APPROVALROLENUM.UnderlyingColumn).Equals.Value
                .EndQuery;

        /// <summary>
        /// Changes a level's approval type; one set slot followed by the level ID.
        /// </summary>
        private static IModifierQuery<approvallevel1> _updateApproverLevelSetOption = Update<approvallevel1>
            .Set.Column(approvallevel1.Columns.APPROVALTYPE.UnderlyingColumn).Equals.Value
            .Where
                .Column(approvallevel1.Columns.APPROVALLEVELNUM.UnderlyingColumn).Equals.Value
            .EndQuery;

        /// <summary>
        /// Renames a rule and replaces its description in one statement, keyed by rule ID.
        /// </summary>
        private static IModifierQuery<approvalrule1> _updateApprovalRule = Update<approvalrule1>
            .Set.Column(approvalrule1.Columns.APPROVALRULENAME.UnderlyingColumn).Equals.Value
                .Column(approvalrule1.Columns.APPROVALRULEDESC.UnderlyingColumn).Equals.Value
            .Where
                .Column(approvalrule1.Columns.APPROVALRULENUM.UnderlyingColumn).Equals.Value
            .EndQuery;

        /// <summary>
        /// Deletes a condition row. Its properties are keyed by the same condition ID, so removing
        /// a condition completely takes this statement and the one below.
        /// </summary>
        private static IModifierQuery<approvalcondition> _deleteCondition = Delete<approvalcondition>
            .Where
                .Column(approvalcondition.Columns.APPROVALCONDNUM.UnderlyingColumn).Equals.Value
            .EndQuery;

        /// <summary>
        /// Deletes every property row of one condition.
        /// </summary>
        private static IModifierQuery<approvalconditionprops> _deleteConditionProps = Delete<approvalconditionprops>
            .Where
                .Column(approvalconditionprops.Columns.APPROVALCONDNUM.UnderlyingColumn).Equals.Value
            .EndQuery;

        /// <summary>
        /// Counts the paths that reference a rule, returning a single count row that is 0 when no
        /// path uses it.
        /// </summary>
        private static IQuery _numberOfPathsForRule = Select.
            Columns(approvalpath.Columns.APPROVALPATHNUM.UnderlyingColumn.SQLCountOf())
            .From(approvalpath.TABLE_NAME)
            .Where
                .Column(approvalpath.Columns.APPROVALRULENUM.UnderlyingColumn).Equals.Value
            .EndQuery;

        /// <summary>
        /// Counts the user rules that reference a rule, returning one row with 0 when there are
        /// none.
        /// </summary>
        private static IQuery _usersForRule = Select.
            Columns(approvaluserrule.Columns.APPROVUSERRULENUM.UnderlyingColumn.SQLCountOf())
            .From(approvaluserrule.TABLE_NAME)
            .Where
                .Column(approvaluserrule.Columns.APPROVALRULENUM.UnderlyingColumn).Equals.Value
            .EndQuery;

        /// <summary>
        /// Counts auto paths for a rule by counting non-null process numbers, returning one row
        /// with 0 when there are none.
        /// </summary>
        private static IQuery _numberOfAutoPathsForRule = Select.
            Columns(approvalautopath.Columns.APPROVALPROCNUM.UnderlyingColumn.SQLCountOf())
            .From(approvalautopath.TABLE_NAME)
            .Where
                .Column(approvalautopath.Columns.APPROVALRULENUM.UnderlyingColumn).Equals.Value
            .EndQuery;

        /// <summary>
        /// Requires both the process and the rule ID to match, so a rule ID belonging to another
        /// process deletes nothing.
        /// </summary>
        private static IModifierQuery<approvalrule1> _deleteApprovalRule = Delete<approvalrule1>
            .Where
                .Column(approvalrule1.Columns.APPROVALPROCNUM.UnderlyingColumn).Equals.Value
                .And.Column(approvalrule1.Columns.APPROVALRULENUM.UnderlyingColumn).Equals.Value
            .EndQuery;

        /// <summary>
        /// Counts items on a level in the supplied status; the status is a slot and not fixed to
        /// Pending.
        /// </summary>
        private static IQuery _itemsPendingForLevel = Select.
            Columns(workitemapproval1.Columns.CONTENTNUM.UnderlyingColumn.SQLCountOf())
            .From(workitemapproval1.TABLE_NAME)
            .Where
                .Column(workitemapproval1.Columns.APPROVALLEVELNUM.UnderlyingColumn).Equals.Value
                .And.Column(workitemapproval1.Columns.APPROVALSTATUS.UnderlyingColumn).Equals.Value
            .EndQuery;

        /// <summary>
        /// Deletes a path only when it also belongs to the given process.
        /// </summary>
        private static IModifierQuery<approvalpath> _deleteApprovalPathByID = Delete<approvalpath>
            .Where
                .Column(approvalpath.Columns.APPROVALPROCNUM.UnderlyingColumn).Equals.Value
                    .And.Column(approvalpath.Columns.APPROVALPATHNUM.UnderlyingColumn).Equals.Value
            .EndQuery;

        /// <summary>
        /// Deletes a level by ID alone. Its approver rows and user rules are separate rows, removed
        /// by their own statements.
        /// </summary>
        private static IModifierQuery<approvallevel1> _deleteApprovalLevelByID = Delete<approvallevel1>
            .Where
                .Column(approvallevel1.Columns.APPROVALLEVELNUM.UnderlyingColumn).Equals.Value
            .EndQuery;

        /// <summary>
        /// Removes every direct approver row of a level at once.
        /// </summary>
        private static IModifierQuery<approvlevelxapprovuser> _deleteLevelxApprover = Delete<approvlevelxapprovuser>
            .Where
                .Column(approvlevelxapprovuser.Columns.APPROVALLEVELNUM.UnderlyingColumn).Equals.Value
            .EndQuery;

        /// <summary>
        /// Deletes one user rule; its approver rows are removed by the statement below.
        /// </summary>
        private static IModifierQuery<approvaluserrule> _deleteUserRuleByID = Delete<approvaluserrule>
            .Where
                .Column(approvaluserrule.Columns.APPROVUSERRULENUM.UnderlyingColumn).Equals.Value
            .EndQuery;

        /// <summary>
        /// Removes every approver row of one user rule.
        /// </summary>
        private static IModifierQuery<approvuserrulexapprover> _deleteUserRulexApprover = Delete<approvuserrulexapprover>
            .Where
                .Column(approvuserrulexapprover.Columns.APPROVUSERRULENUM.UnderlyingColumn).Equals.Value
            .EndQuery;

        /// <summary>
        /// Auto paths are keyed here by process plus rule, so at most the auto paths of that rule
        /// within that process are removed.
        /// </summary>
        private static IModifierQuery<approvalautopath> _deleteAutoApprovalPathByID = Delete<approvalautopath>
            .Where
                .Column(approvalautopath.Columns.APPROVALPROCNUM.UnderlyingColumn).Equals.Value
                .And.Column(approvalautopath.Columns.APPROVALRULENUM.UnderlyingColumn).Equals.Value
            .EndQuery;

        /// <summary>
        /// Writes a new sequence number to one path, identified by path ID.
        /// </summary>
        private static IModifierQuery<approvalpath> _updatePathSequenceQuery = Update<approvalpath>
            .Set.Column(approvalpath.Columns.SEQNUM.UnderlyingColumn).Equals.Value
            .Where
                .Column(approvalpath.Columns.APPROVALPATHNUM.UnderlyingColumn).Equals.Value
            .EndQuery;

        /// <summary>
        /// Writes a new sequence number to one level, identified by level ID.
        /// </summary>
        private static IModifierQuery<approvallevel1> _updateLevelSequenceQuery = Update<approvallevel1>
            .Set.Column(approvallevel1.Columns.SEQNUM.UnderlyingColumn).Equals.Value
            .Where
                .Column(approvallevel1.Columns.APPROVALLEVELNUM.UnderlyingColumn).Equals.Value
            .EndQuery;

        /// <summary>
        /// Filters on the rule number only, with no process filter, so every auto-path row carrying
        /// that rule number receives the new sequence.
        /// </summary>
        private static IModifierQuery<approvalautopath> _updateAutoPathSequenceQuery = Update<approvalautopath>
            .Set.Column(approvalautopath.Columns.SEQNUM.UnderlyingColumn).Equals.Value
            .Where
                .Column(approvalautopath.Columns.APPROVALRULENUM.UnderlyingColumn).Equals.Value
            .EndQuery;

        /// <summary>
        /// Stamps a process with a last-updated value and the updating user; the read query for
        /// that value appears earlier in this class.
        /// </summary>
        private static IModifierQuery<approvalprocess> _updateApprovalProcTimestamp = Update<approvalprocess>
            .Set.Column(approvalprocess.Columns.LASTUPDATED.UnderlyingColumn).Equals.Value
            .Column(approvalprocess.Columns.LASTUPDATEDBY.UnderlyingColumn).Equals.Value
            .Where
                .Column(approvalprocess.Columns.APPROVALPROCNUM.UnderlyingColumn).Equals.Value
            .EndQuery;

        /// <summary>
        /// Sets status and approval date on one user's status row for a level. In the where clause,
        /// the user slot comes before the level slot.
        /// </summary>
        private static IModifierQuery<workitemapproverstatus1> _updateWrkItemApprovalStatus = Update<workitemapproverstatus1>
            .Set.Column(workitemapproverstatus1.Columns.APPROVALSTATUS.UnderlyingColumn).Equals.Value.Column(workitemapproverstatus1.Columns.APPROVALDATE.UnderlyingColumn)
                .Equals.Value
            .Where
                .Column(workitemapproverstatus1.Columns.CONTENTNUM.UnderlyingColumn).Equals.Value.And
                .Column(workitemapproverstatus1.Columns.CONTENTCLASSNUM.UnderlyingColumn).Equals.Value.And
                .Column(workitemapproverstatus1.Columns.WFCONTENTTYPE.UnderlyingColumn).Equals.Value.And
                .Column(workitemapproverstatus1.Columns.APPROVALPROCNUM.UnderlyingColumn).Equals.Value.And
                .Column(workitemapproverstatus1.Columns.USERNUM.UnderlyingColumn).Equals.Value.And
                .Column(workitemapproverstatus1.Columns.APPROVALLEVELNUM.UnderlyingColumn).Equals.Value
            .EndQuery;

        /// <summary>
        /// Removes all of an item's status rows for one process, on every level.
        /// </summary>
        private static IModifierQuery<workitemapproverstatus1> _deleteItemApprovalStatus = Delete<workitemapproverstatus1>
            .Where
                .Column(workitemapproverstatus1.Columns.CONTENTNUM.UnderlyingColumn).Equals.Value.And
                .Column(workitemapproverstatus1.Columns.CONTENTCLASSNUM.UnderlyingColumn).Equals.Value.And
                .Column(workitemapproverstatus1.Columns.WFCONTENTTYPE.UnderlyingColumn).Equals.Value.And
                .Column(workitemapproverstatus1.Columns.APPROVALPROCNUM.UnderlyingColumn).Equals.Value
            .EndQuery;

        /// <summary>
        /// Removes the item's approval rows in every process; together with the statement below it
        /// clears the item from approval entirely.
        /// </summary>
        private static readonly IModifierQuery<workitemapproval1> _deleteWorkItemApprovalQuery = Delete<workitemapproval1>
            .Where
                .Column(workitemapproval1.Columns.CONTENTNUM.UnderlyingColumn).Equals.Value.And
                .Column(workitemapproval1.Columns.CONTENTCLASSNUM.UnderlyingColumn).Equals.Value.And
                .Column(workitemapproval1.Columns.WFCONTENTTYPE.UnderlyingColumn).Equals.Value
            .EndQuery;

        /// <summary>
        /// Removes every status row of the item across all processes and levels.
        /// </summary>
        private static readonly IModifierQuery<workitemapproverstatus1> _deleteWorkItemApproversQuery = Delete<workitemapproverstatus1>
            .Where
                .Column(workitemapproverstatus1.Columns.CONTENTNUM.UnderlyingColumn).Equals.Value.And
                .Column(workitemapproverstatus1.Columns.CONTENTCLASSNUM.UnderlyingColumn).Equals.Value.And
                .Column(workitemapproverstatus1.Columns.WFCONTENTTYPE.UnderlyingColumn).Equals.Value
            .EndQuery;

        /// <summary>
        /// Removes the item's approval row for one process only.
        /// </summary>
        private static IModifierQuery<workitemapproval1> _deleteItemFromApprProcess = Delete<workitemapproval1>
            .Where
                .Column(workitemapproval1.Columns.CONTENTNUM.UnderlyingColumn).Equals.Value.And
                .Column(workitemapproval1.Columns.CONTENTCLASSNUM.UnderlyingColumn).Equals.Value.And
                .Column(workitemapproval1.Columns.WFCONTENTTYPE.UnderlyingColumn).Equals.Value.And
                .Column(workitemapproval1.Columns.APPROVALPROCNUM.UnderlyingColumn).Equals.Value
            .EndQuery;

        /// <summary>
        /// Removes the item's status rows on one level of a process, for all users.
        /// </summary>
        private static IModifierQuery<workitemapproverstatus1> _deleteItemApprovalStatusOnLevel = Delete<workitemapproverstatus1>
            .Where
                .Column(workitemapproverstatus1.Columns.CONTENTNUM.UnderlyingColumn).Equals.Value.And
                .Column(workitemapproverstatus1.Columns.CONTENTCLASSNUM.UnderlyingColumn).Equals.Value.And
                .Column(workitemapproverstatus1.Columns.WFCONTENTTYPE.UnderlyingColumn).Equals.Value.And
                .Column(workitemapproverstatus1.Columns.APPROVALPROCNUM.UnderlyingColumn).Equals.Value.And
                .Column(workitemapproverstatus1.Columns.APPROVALLEVELNUM.UnderlyingColumn).Equals.Value
            .EndQuery;

        /// <summary>
        /// Contains the level column twice: the set slot takes the new level and the where slot
        /// takes the level the item must currently be on. If the item has already moved elsewhere,
        /// no row is updated.
        /// </summary>
        private static IModifierQuery<workitemapproval1> _updateWrkItemApprovalLevel = Update<workitemapproval1>
            .Set.Column(workitemapproval1.Columns.APPROVALLEVELNUM.UnderlyingColumn).Equals.Value
            .Where
                .Column(workitemapproval1.Columns.CONTENTNUM.UnderlyingColumn).Equals.Value.And
                .Column(workitemapproval1.Columns.CONTENTCLASSNUM.UnderlyingColumn).Equals.Value.And
                .Column(workitemapproval1.Columns.WFCONTENTTYPE.UnderlyingColumn).Equals.Value.And
                .Column(workitemapproval1.Columns.APPROVALPROCNUM.UnderlyingColumn).Equals.Value.And
                .Column(workitemapproval1.Columns.APPROVALLEVELNUM.UnderlyingColumn).Equals.Value
            .EndQuery;

        /// <summary>
        /// Sets the same columns as the status update above, but its where clause puts level before
        /// user. If slots are filled by position, arguments prepared for one of these statements
        /// cannot be reused for the other unchanged.
        /// </summary>
        private static IModifierQuery<workitemapproverstatus1> _updateWrkItemApproversPrevLevel = Update<workitemapproverstatus1>
            .Set.Column(workitemapproverstatus1.Columns.APPROVALSTATUS.UnderlyingColumn).Equals.Value.Column(workitemapproverstatus1.Columns.APPROVALDATE.UnderlyingColumn)
                .Equals.Value
            .Where
                .Column(workitemapproverstatus1.Columns.CONTENTNUM.UnderlyingColumn).Equals.Value.And
                .Column(workitemapproverstatus1.Columns.CONTENTCLASSNUM.UnderlyingColumn).Equals.Value.And
                .Column(workitemapproverstatus1.Columns.WFCONTENTTYPE.UnderlyingColumn).Equals.Value.And
                .Column(workitemapproverstatus1.Columns.APPROVALPROCNUM.UnderlyingColumn).Equals.Value.And
                .Column(workitemapproverstatus1.Columns.APPROVALLEVELNUM.UnderlyingColumn).Equals.Value.And
                .Column(workitemapproverstatus1.Columns.USERNUM.UnderlyingColumn).Equals.Value
            .EndQuery;

        /// <summary>
        /// Also rewrites the user number, with three set slots: new user, status and date. The
        /// where clause still matches the old user number, so the row passes from one user to
        /// another instead of a new row being added.
        /// </summary>
        private static IModifierQuery<workitemapproverstatus1> _updateWrkItemApproversPrevLevelDelegate = Update<workitemapproverstatus1>
            .Set.Column(workitemapproverstatus1.Columns.USERNUM.UnderlyingColumn).Equals.Value.Column(workitemapproverstatus1.Columns.APPROVALSTATUS.UnderlyingColumn)
                    .Equals.Value.Column(workitemapproverstatus1.Columns.APPROVALDATE.UnderlyingColumn)
                    .Equals.Value
            .Where
                .Column(workitemapproverstatus1.Columns.CONTENTNUM.UnderlyingColumn).Equals.Value.And
                .Column(workitemapproverstatus1.Columns.CONTENTCLASSNUM.UnderlyingColumn).Equals.Value.And
                .Column(workitemapproverstatus1.Columns.WFCONTENTTYPE.UnderlyingColumn).Equals.Value.And
                .Column(workitemapproverstatus1.Columns.APPROVALPROCNUM.UnderlyingColumn).Equals.Value.And
                .Column(workitemapproverstatus1.Columns.APPROVALLEVELNUM.UnderlyingColumn).Equals.Value.And
                .Column(workitemapproverstatus1.Columns.USERNUM.UnderlyingColumn).Equals.Value
            .EndQuery;

        /// <summary>
        /// Removes the item's status rows whose level column holds -1, for every user; the -1
        /// lookup query above reads these rows.
        /// </summary>
        private static IModifierQuery<workitemapproverstatus1> _deleteItemFirstApproversOnLevel = Delete<workitemapproverstatus1>
            .Where
                .Column(workitemapproverstatus1.Columns.APPROVALPROCNUM.UnderlyingColumn).Equals.Value.And
                .Column(workitemapproverstatus1.Columns.CONTENTNUM.UnderlyingColumn).Equals.Value.And
                .Column(workitemapproverstatus1.Columns.CONTENTCLASSNUM.UnderlyingColumn).Equals.Value.And
                .Column(workitemapproverstatus1.Columns.WFCONTENTTYPE.UnderlyingColumn).Equals.Value.And
                .Column(workitemapproverstatus1.Columns.APPROVALLEVELNUM).Equals.ConstantValue(-1L)
            .EndQuery;

        /// <summary>
        /// Removes the item's rows whose level column holds -2, matching the -2 lookup query above.
        /// </summary>
        private static IModifierQuery<workitemapproverstatus1> _deleteItemAutoApproversOnLevel = Delete<workitemapproverstatus1>
            .Where
                .Column(workitemapproverstatus1.Columns.APPROVALPROCNUM.UnderlyingColumn).Equals.Value.And
                .Column(workitemapproverstatus1.Columns.CONTENTNUM.UnderlyingColumn).Equals.Value.And
                .Column(workitemapproverstatus1.Columns.CONTENTCLASSNUM.UnderlyingColumn).Equals.Value.And
                .Column(workitemapproverstatus1.Columns.WFCONTENTTYPE.UnderlyingColumn).Equals.Value.And
                .Column(workitemapproverstatus1.Columns.APPROVALLEVELNUM).Equals.ConstantValue(-2L)
            .EndQuery;

        /// <summary>
        /// Deletes a user's delegation row in one process; the purpose is fixed, so related-user
        /// rows with other purposes survive.
        /// </summary>
        private static IModifierQuery<approvalrelateduser> _deleteDelegation = Delete<approvalrelateduser>
            .Where
                .Column(approvalrelateduser.Columns.APPROVALPROCNUM.UnderlyingColumn).Equals.Value.And
                .Column(approvalrelateduser.Columns.USERNUM.UnderlyingColumn).Equals.Value.And
                .Column(approvalrelateduser.Columns.PURPOSE).Equals.ConstantValue((long)ApprovalRelatedUserPurpose.DELEGATES_FOR_USER)
            .EndQuery;

        /// <summary>
        /// Replaces the delegated-to user, flags and dates on a user's delegation for one process;
        /// four set slots come before the process and user where slots.
        /// </summary>
        private static IModifierQuery<approvalrelateduser> _updateRelatedUser = Update<approvalrelateduser>
            .Set.Column(approvalrelateduser.Columns.RELATEDUSERNUM.UnderlyingColumn).Equals.Value
                .Column(approvalrelateduser.Columns.FLAGS.UnderlyingColumn).Equals.Value
                .Column(approvalrelateduser.Columns.STARTDATE.UnderlyingColumn).Equals.Value
                .Column(approvalrelateduser.Columns.ENDDATE.UnderlyingColumn).Equals.Value
            .Where
                .Column(approvalrelateduser.Columns.APPROVALPROCNUM.UnderlyingColumn).Equals.Value.And
                .Column(approvalrelateduser.Columns.USERNUM.UnderlyingColumn).Equals.Value.And
                .Column(approvalrelateduser.Columns.PURPOSE).Equals.ConstantValue((long)ApprovalRelatedUserPurpose.DELEGATES_FOR_USER)
            .EndQuery;

        /// <summary>
        /// Changes only flags and dates, and additionally requires the related user to match. A
        /// delegation in that process to a different user is left untouched.
        /// </summary>
        private static IModifierQuery<approvalrelateduser> _updateRelatedUserDelegationDates = Update<approvalrelateduser>
            .Set.Column(approvalrelateduser.Columns.FLAGS.UnderlyingColumn).Equals.Value
                .Column(approvalrelateduser.Columns.STARTDATE.UnderlyingColumn).Equals.Value
                .Column(approvalrelateduser.Columns.ENDDATE.UnderlyingColumn).Equals.Value
            .Where
                .Column(approvalrelateduser.Columns.USERNUM.UnderlyingColumn).Equals.Value.And
                .Column(approvalrelateduser.Columns.APPROVALPROCNUM.UnderlyingColumn).Equals.Value.And
                .Column(approvalrelateduser.Columns.RELATEDUSERNUM.UnderlyingColumn).Equals.Value.And
                .Column(approvalrelateduser.Columns.PURPOSE).Equals.ConstantValue((long)ApprovalRelatedUserPurpose.DELEGATES_FOR_USER)
            .EndQuery;

        /// <summary>
        /// Finds state property rows named "ApprovalProcessID" whose value equals the slot. A match
        /// depends on the supplied value equalling the stored property value exactly.
        /// </summary>
        private static IQuery _queuesForProcess = Select.From(lcstateprops.TABLE_NAME)
            .Where
                .Column(lcstateprops.Columns.PROPERTYNAME.UnderlyingColumn).Equals.ConstantValue("ApprovalProcessID").And
                .Column(lcstateprops.Columns.PROPERTYVALUE.UnderlyingColumn).Equals.Value
        .EndQuery;

        /// <summary>
        /// Returns every approval row of a process in any status, unlike the status-filtered item
        /// query earlier.
        /// </summary>
        private static IQuery _docsForProcess = Select.From(workitemapproval1.TABLE_NAME)
            .Where
                .Column(workitemapproval1.Columns.APPROVALPROCNUM.UnderlyingColumn).Equals.Value
        .EndQuery;

        #endregion Static Queries
    }
}
