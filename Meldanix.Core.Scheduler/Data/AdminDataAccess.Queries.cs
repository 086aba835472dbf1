/*
 * Defines the fixed SQL queries that the scheduler's admin data layer runs against its tables:
 * services, task groups (the schedulerworkerpool table), tasks and their user-group and schedule
 * links, schedules, execution-window templates, jobs, execution history and timers. Each query is
 * a static field built once with the fluent Select, Update or Delete builder. A bare .Value leaves
 * one parameter open, a bare .Values leaves a list parameter open, and EndQuery closes the
 * statement. Because the fields are static, every AdminDataAccess instance shares the same query
 * objects, and their open values must be supplied wherever they are run. Nothing in this part
 * reads or writes the database by itself.
 */
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using FenteLor;

namespace Meldanix.Core.Scheduler.Data
{
    public partial class AdminDataAccess
    {
        #region Static Data

        #region Service Queries

        // Get all the services
        private static readonly IQuery
            _getAllServicesQuery = Select
            .From<schedulerservice>()
            .OrderAscendingBy.Column(schedulerservice.Columns.SCHEDSERVICENAME)
            .EndQuery;

        // Get the Service's Name
        private static readonly IQuery
            _getServiceNameByIdQuery = Select
            .Columns(schedulerservice.Columns.SCHEDSERVICENAME)
            .From<schedulerservice>()
            .Where.Column(schedulerservice.Columns.SCHEDSERVICENUM).Equals.Value
            .EndQuery;

        #endregion

        #region TaskGroup Queries

        /// <summary>
        /// Selects only WORKERPOOLNAME for the schedulerworkerpool row whose WORKERPOOLNUM equals
        /// the one open value. An ID with no row gives an empty result rather than a null name, so
        /// code reading it has to handle zero rows.
        /// </summary>
        private static readonly IQuery
            _getTaskGroupNameByIdQuery = Select
            .Columns(schedulerworkerpool.Columns.WORKERPOOLNAME)
            .From<schedulerworkerpool>()
            .Where.Column(schedulerworkerpool.Columns.WORKERPOOLNUM).Equals.Value
            .EndQuery;

        /// <summary>
        /// Selects every schedulerworkerpool row sorted by WORKERPOOLNAME in ascending order, so a
        /// list built straight from the result already shows the groups in name order.
        /// </summary>
        private static readonly IQuery
            _getAllTaskGroupsQuery = Select
            .From<schedulerworkerpool>()
            .OrderAscendingBy.Column(schedulerworkerpool.Columns.WORKERPOOLNAME)
            .EndQuery;

        /// <summary>
        /// Selects the schedulerworkerpool row whose WORKERPOOLNUM equals the one open value. It
        /// has no ordering, so if several rows share that number their order is not fixed.
        /// </summary>
        private static readonly IQuery
            _getTaskGroupByIDQuery = Select
            .From<schedulerworkerpool>()
            .Where.Column(schedulerworkerpool.Columns.WORKERPOOLNUM).Equals.Value
            .EndQuery;

        /// <summary>
        /// Selects the WORKERPOOLNUM of any group that already has the given WORKERPOOLNAME. Any
        /// returned row means the name is taken, and the number it returns tells which group holds
        /// it.
        /// </summary>
        private static readonly IQuery
            _taskGroupNameInUseQuery = Select
            .Columns(schedulerworkerpool.Columns.WORKERPOOLNUM)
            .From<schedulerworkerpool>()
            .Where.Column(schedulerworkerpool.Columns.WORKERPOOLNAME).Equals.Value
            .EndQuery;

        /// <summary>
        /// Like the plain name check, but it also skips the group whose WORKERPOOLNUM equals the
        /// second open value. Group 4 checking its own current name therefore finds nothing, while
        /// a clash with group 9 still returns 9. In the chain, the name placeholder comes before
        /// the ID placeholder.
        /// </summary>
        private static readonly IQuery
            _taskGroupNameInUse_IgnoreIDQuery = Select
            .Columns(schedulerworkerpool.Columns.WORKERPOOLNUM)
            .From<schedulerworkerpool>()
            .Where.Column(schedulerworkerpool.Columns.WORKERPOOLNAME).Equals.Value
            .And.Column(schedulerworkerpool.Columns.WORKERPOOLNUM).NotEquals.Value
            .EndQuery;

        /// <summary>
        /// Builds the same select as _getTaskGroupByIDQuery: full schedulerworkerpool rows filtered
        /// on WORKERPOOLNUM by one open value.
        /// </summary>
        private static readonly IQuery
            _getTaskGroupByIDQueryQuery = Select
            .From<schedulerworkerpool>()
            .Where.Column(schedulerworkerpool.Columns.WORKERPOOLNUM).Equals.Value
            .EndQuery;

        #endregion

        #region Task Queries

        /// <summary>
        /// Returns the SCHEDTASKNUM of every task whose WORKERPOOLNUM equals the given group. A
        /// single row is enough to show that some task still points at the group, and an empty
        /// result shows that none does.
        /// </summary>
        private static readonly IQuery
            _isTaskGroupInUseByTaskQuery = Select
            .Columns(schedulertask.Columns.SCHEDTASKNUM)
            .From<schedulertask>()
            .Where.Column(schedulertask.Columns.WORKERPOOLNUM).Equals.Value
            .EndQuery;

        /// <summary>
        /// Selects every schedulertask row with no filter and no ORDER BY. Unlike the typed task
        /// lists below, its row order is whatever the database returns.
        /// </summary>
        private static readonly IQuery
            _getAllTasksQuery = Select
            .From<schedulertask>()
            .EndQuery;

        /// <summary>
        /// Returns SCHEDTASKNUM together with SCHEDTASKNAME for one task number, so the caller gets
        /// the ID back alongside the name. A missing task gives zero rows.
        /// </summary>
        private static readonly IQuery
            _getTaskNameByIdQuery = Select
            .Columns(schedulertask.Columns.SCHEDTASKNUM, schedulertask.Columns.SCHEDTASKNAME)
            .From<schedulertask>()
            .Where.Column(schedulertask.Columns.SCHEDTASKNUM).Equals.Value
            .EndQuery;

        /// <summary>
        /// Selects tasks whose SCHEDTASKTYPE is any value in the open list, sorted by
        /// SCHEDTASKNAME. For example, the list {2, 5} returns tasks of either type merged into one
        /// name-sorted result.
        /// </summary>
        private static readonly IQuery
            _getAllTasksOfTypesQuery = Select
            .From<schedulertask>()
            .Where.Column(schedulertask.Columns.SCHEDTASKTYPE).In.Values
            .OrderAscendingBy.Column(schedulertask.Columns.SCHEDTASKNAME)
            .EndQuery;

        /// <summary>
        /// Narrows the typed task list to one task group. The first open parameter is the list of
        /// SCHEDTASKTYPE values and the second is a single WORKERPOOLNUM, and the result is sorted
        /// by task name.
        /// </summary>
        private static readonly IQuery
            _getAllTasksInGroupOfTypesQuery = Select
            .From<schedulertask>()
            .Where.Column(schedulertask.Columns.SCHEDTASKTYPE).In.Values
            .And.Column(schedulertask.Columns.WORKERPOOLNUM).Equals.Value
            .OrderAscendingBy.Column(schedulertask.Columns.SCHEDTASKNAME)
            .EndQuery;

        /// <summary>
        /// Reaches a user's tasks through two inner joins: task to usergschedulertask
        /// (task-to-group links), then to userxusergroup (group membership), filtered by type list
        /// and USERNUM. No DISTINCT is shown, so a task linked to two groups the user belongs to
        /// comes back twice. Unlike the plain typed list, it has no ordering.
        /// </summary>
        private static readonly IQuery
            _getAllTasksOfTypeForUserQuery = Select
            .From<schedulertask>()
            .InnerJoin<usergschedulertask>()
            .On.Column(schedulertask.Columns.SCHEDTASKNUM).Equals.Column(usergschedulertask.Columns.SCHEDTASKNUM)
            .InnerJoin<userxusergroup>()
            .On.Column(usergschedulertask.Columns.USERGROUPNUM).Equals.Column(userxusergroup.Columns.USERGROUPNUM)
            .Where.Column(schedulertask.Columns.SCHEDTASKTYPE).In.Values
            .And.Column(userxusergroup.Columns.USERNUM).Equals.Value
            .EndQuery;

        /// <summary>
        /// Uses the same join path as the per-user typed list, with a group filter added. The open
        /// values follow the chain: the type list, then the WORKERPOOLNUM, then the USERNUM. A user
        /// who shares no group with a task never sees it, whatever its type.
        /// </summary>
        private static readonly IQuery
            _getAllTasksInGroupForUserQuery = Select
            .From<schedulertask>()
            .InnerJoin<usergschedulertask>()
            .On.Column(schedulertask.Columns.SCHEDTASKNUM).Equals.Column(usergschedulertask.Columns.SCHEDTASKNUM)
            .InnerJoin<userxusergroup>()
            .On.Column(usergschedulertask.Columns.USERGROUPNUM).Equals.Column(userxusergroup.Columns.USERGROUPNUM)
            .Where.Column(schedulertask.Columns.SCHEDTASKTYPE).In.Values
            .And.Column(schedulertask.Columns.WORKERPOOLNUM).Equals.Value
            .And.Column(userxusergroup.Columns.USERNUM).Equals.Value
            .EndQuery;

        /// <summary>
        /// Returns every task reachable by the given USERNUM through its user-group memberships,
        /// with no type or group filter. A task appears once per matching group link, so one user
        /// in three groups assigned to the same task yields three rows for it.
        /// </summary>
        private static readonly IQuery
            _getAllTasksForUserQuery = Select
            .From<schedulertask>()
            .InnerJoin<usergschedulertask>()
            .On.Column(schedulertask.Columns.SCHEDTASKNUM).Equals.Column(usergschedulertask.Columns.SCHEDTASKNUM)
            .InnerJoin<userxusergroup>()
            .On.Column(usergschedulertask.Columns.USERGROUPNUM).Equals.Column(userxusergroup.Columns.USERGROUPNUM)
            .Where.Column(userxusergroup.Columns.USERNUM).Equals.Value
            .EndQuery;

        // Pass in USERNUM and SCHEDTASKNUM
        private static readonly IQuery
            _canUserConfigureTaskQuery = Select
            .From<usergschedulertask>()
            .InnerJoin<userxusergroup>()
            .On.Column(usergschedulertask.Columns.USERGROUPNUM).Equals.Column(userxusergroup.Columns.USERGROUPNUM)
            .Where.Column(userxusergroup.Columns.USERNUM).Equals.Value
                  .And.Column(usergschedulertask.Columns.SCHEDTASKNUM).Equals.Value
            .EndQuery;

        /// <summary>
        /// Returns the SCHEDTASKNUM of any task already named with the open value. Any row means
        /// the name is in use.
        /// </summary>
        private static readonly IQuery
            _taskNameInUseQuery = Select
            .Columns(schedulertask.Columns.SCHEDTASKNUM)
            .From<schedulertask>()
            .Where.Column(schedulertask.Columns.SCHEDTASKNAME).Equals.Value
            .EndQuery;

        /// <summary>
        /// Checks for a task name clash while excluding the task whose SCHEDTASKNUM equals the
        /// second open value. Task 12 keeping its own name gets an empty result, but a name held by
        /// task 30 returns 30.
        /// </summary>
        private static readonly IQuery
            _taskNameInUse_IgnoreIDQuery = Select
            .Columns(schedulertask.Columns.SCHEDTASKNUM)
            .From<schedulertask>()
            .Where.Column(schedulertask.Columns.SCHEDTASKNAME).Equals.Value
            .And.Column(schedulertask.Columns.SCHEDTASKNUM).NotEquals.Value
            .EndQuery;

        /// <summary>
        /// Finds links in schedulertaskxschedule whose SCHEDULENUM is in the given list and returns
        /// their SCHEDTASKNUM. A non-empty result means at least one of those schedules is still
        /// attached to a task. A task linked to two listed schedules appears twice.
        /// </summary>
        private static readonly IQuery
            _isSchedulesInUseByTaskQuery = Select
            .Columns(schedulertaskxschedule.Columns.SCHEDTASKNUM)
            .From<schedulertaskxschedule>()
            .Where.Column(schedulertaskxschedule.Columns.SCHEDULENUM).In.Values
            .EndQuery;

        /// <summary>
        /// Selects the schedulertask row for one SCHEDTASKNUM. Zero rows means no task has that
        /// number.
        /// </summary>
        private static readonly IQuery
            _getTaskByIdQuery = Select
            .From<schedulertask>()
            .Where.Column(schedulertask.Columns.SCHEDTASKNUM).Equals.Value
            .EndQuery;

        /// <summary>
        /// Batch form of the single-task lookup: one round trip returns every task whose
        /// SCHEDTASKNUM is in the open list. Numbers with no task simply produce no row.
        /// </summary>
        private static readonly IQuery
            _getTasksByIdsQuery = Select
                .From<schedulertask>()
                .Where.Column(schedulertask.Columns.SCHEDTASKNUM).In.Values
                .EndQuery;

        /// <summary>
        /// Lists the SCHEDULENUM of each schedule linked to one task through
        /// schedulertaskxschedule, one row per link.
        /// </summary>
        private static readonly IQuery
            _getScheduleIdsUsedByTaskIdQuery = Select
            .Columns(schedulertaskxschedule.Columns.SCHEDULENUM)
            .From<schedulertaskxschedule>()
            .Where.Column(schedulertaskxschedule.Columns.SCHEDTASKNUM).Equals.Value
            .EndQuery;

        /// <summary>
        /// Returns just four task columns, SCHEDTASKNUM, SCHEDTASKNAME, SCHEDTASKTYPE and
        /// WORKERPOOLNUM, for one task. This avoids loading the whole row when only identity, type
        /// and group are needed.
        /// </summary>
        private static readonly IQuery
            _getTaskNameAndTypeAndGroupQuery = Select
            .Columns(schedulertask.Columns.SCHEDTASKNUM, schedulertask.Columns.SCHEDTASKNAME,
                     schedulertask.Columns.SCHEDTASKTYPE, schedulertask.Columns.WORKERPOOLNUM)
            .From<schedulertask>()
            .Where.Column(schedulertask.Columns.SCHEDTASKNUM).Equals.Value
            .EndQuery;

        /// <summary>
        /// Sets WORKERPOOLNUM to one open value on every task whose SCHEDTASKNUM is in the open
        /// list. For example, value 7 with the list {3, 4} moves tasks 3 and 4 into group 7. Jobs
        /// hold their own WORKERPOOLNUM, so this leaves them unchanged.
        /// </summary>
        private static IModifierQuery<schedulertask>
            _updateTaskGroupOnTasksQuery = Update<schedulertask>
            .Set.Column(schedulertask.Columns.WORKERPOOLNUM).Equals.Value
            .Where.Column(schedulertask.Columns.SCHEDTASKNUM).In.Values
            .EndQuery;

        /// <summary>
        /// Applies the same group change to schedulerjob rows for the listed tasks. Because jobs
        /// and tasks each store WORKERPOOLNUM, running only one of the two updates leaves the
        /// tables holding different groups for the same task.
        /// </summary>
        private static IModifierQuery<schedulerjob>
            _updateTaskGroupOnSchedulerJobQuery = Update<schedulerjob>
            .Set.Column(schedulerjob.Columns.WORKERPOOLNUM).Equals.Value
            .Where.Column(schedulerjob.Columns.SCHEDTASKNUM).In.Values
            .EndQuery;

        /// <summary>
        /// Joins tasks to wfschedulertask and keeps those whose TIMERNUM equals the open value,
        /// returning the task rows that refer to that timer. A task with more than one
        /// wfschedulertask row for the timer appears once per row.
        /// </summary>
        private static readonly IQuery
            _getWorkflowTaskIdsUsingWorkflowTimerQuery = Select
            .From<schedulertask>()
            .InnerJoin<wfschedulertask>()
            .On.Column(schedulertask.Columns.SCHEDTASKNUM).Equals.Column(wfschedulertask.Columns.SCHEDTASKNUM)
            .Where.Column(wfschedulertask.Columns.TIMERNUM).Equals.Value
            .EndQuery;

        /// <summary>
        /// Returns the USERGROUPNUM of each group linked to one task. An empty result means no user
        /// group is assigned, so the per-user task queries above will not return that task to
        /// anyone.
        /// </summary>
        private static readonly IQuery
            _getUserGroupIdsForTaskQuery = Select
            .Columns(usergschedulertask.Columns.USERGROUPNUM)
            .From<usergschedulertask>()
            .Where.Column(usergschedulertask.Columns.SCHEDTASKNUM).Equals.Value
            .EndQuery;

        /// <summary>
        /// Reads a task's execution history, newest SCHEDEXECUTIONSTART first. The left outer joins
        /// keep every history row even when its worker pool, schedule or service row is missing,
        /// with those joined columns coming back null. The Columns call lists service, schedule,
        /// pool and history columns together.
        /// </summary>
        private static readonly IQuery
            _getTaskHistoryQuery = Select
            .Columns(schedulerservice.Columns.All, schedulerschedule.Columns.All, schedulerworkerpool.Columns.All, schedulertaskhistory.Columns.All)
            .From<schedulertaskhistory>()
            .LeftOuterJoin<schedulerworkerpool>()
            .On.Column(schedulertaskhistory.Columns.WORKERPOOLNUM).Equals.Column(schedulerworkerpool.Columns.WORKERPOOLNUM)
            .LeftOuterJoin<schedulerschedule>()
            .On.Column(schedulertaskhistory.Columns.SCHEDULENUM).Equals.Column(schedulerschedule.Columns.SCHEDULENUM)
            .LeftOuterJoin<schedulerservice>()
            .On.Column(schedulertaskhistory.Columns.SCHEDSERVICENUM).Equals.Column(schedulerservice.Columns.SCHEDSERVICENUM)
            .Where.Column(schedulertaskhistory.Columns.SCHEDTASKNUM).Equals.Value
            .OrderDescendingBy.Column(schedulertaskhistory.Columns.SCHEDEXECUTIONSTART)
            .EndQuery;

        /// <summary>
        /// Lists the tasks whose EXECWINDTEMPLNUM equals the given execution-window template. Any
        /// row means that template is still referenced by a task.
        /// </summary>
        private static readonly IQuery
            _getAllTaskIdsUsingExecutionWindowQuery = Select
            .Columns(schedulertask.Columns.SCHEDTASKNUM)
            .From<schedulertask>()
            .Where.Column(schedulertask.Columns.EXECWINDTEMPLNUM).Equals.Value
            .EndQuery;

        /// <summary>
        /// Builds the same select as _getScheduleIdsUsedByTaskIdQuery: SCHEDULENUM from
        /// schedulertaskxschedule for one SCHEDTASKNUM.
        /// </summary>
        private static readonly IQuery
            _getAllScheduleIdsUsedByTaskQuery = Select
            .Columns(schedulertaskxschedule.Columns.SCHEDULENUM)
            .From<schedulertaskxschedule>()
            .Where.Column(schedulertaskxschedule.Columns.SCHEDTASKNUM).Equals.Value
            .EndQuery;

        /// <summary>
        /// Fetches only CREATEDUSER and CREATEDDATE for one task, so creation details can be read
        /// without loading the rest of the row.
        /// </summary>
        private static readonly IQuery
            _getCreatedUserAndTimestampForTaskQuery = Select
            .Columns(schedulertask.Columns.CREATEDUSER, schedulertask.Columns.CREATEDDATE)
            .From<schedulertask>()
            .Where.Column(schedulertask.Columns.SCHEDTASKNUM).Equals.Value
            .EndQuery;

        // Get the tasks that have the given WF State set as their workflow queue
        private static readonly IQuery
            _getWFTasksForQueueForUserQuery = Select
            .From<schedulertask>()
            .InnerJoin<usergschedulertask>()
            .On.Column(schedulertask.Columns.SCHEDTASKNUM).Equals.Column(usergschedulertask.Columns.SCHEDTASKNUM)
            .InnerJoin<userxusergroup>()
            .On.Column(usergschedulertask.Columns.USERGROUPNUM).Equals.Column(userxusergroup.Columns.USERGROUPNUM)
            .InnerJoin<wfschedulertask>()
            .On.Column(schedulertask.Columns.SCHEDTASKNUM).Equals.Column(wfschedulertask.Columns.SCHEDTASKNUM)
            .Where.Column(schedulertask.Columns.SCHEDTASKTYPE).Equals.Value
            .And.Column(wfschedulertask.Columns.STATENUM).Equals.Value
            .And.Column(userxusergroup.Columns.USERNUM).Equals.Value
            .EndQuery;

        // Get the tasks whose workflow state belongs to the given life cycle scope
        private static readonly IQuery
            _getWFTasksForLCForUserQuery = Select
            .From<schedulertask>()
            .InnerJoin<usergschedulertask>()
            .On.Column(schedulertask.Columns.SCHEDTASKNUM).Equals.Column(usergschedulertask.Columns.SCHEDTASKNUM)
            .InnerJoin<userxusergroup>()
            .On.Column(usergschedulertask.Columns.USERGROUPNUM).Equals.Column(userxusergroup.Columns.USERGROUPNUM)
            .InnerJoin<wfschedulertask>()
            .On.Column(schedulertask.Columns.SCHEDTASKNUM).Equals.Column(wfschedulertask.Columns.SCHEDTASKNUM)
            .InnerJoin<lcstate>()
            .On.Column(lcstate.Columns.STATENUM).Equals.Column(wfschedulertask.Columns.STATENUM)
            .Where.Column(schedulertask.Columns.SCHEDTASKTYPE).Equals.Value
            .And.Column(lcstate.Columns.SCOPE).Equals.Value
            .And.Column(userxusergroup.Columns.USERNUM).Equals.Value
            .EndQuery;

        // Get all workflow tasks for the caller that can be configured.
        private static readonly IQuery
            _getWFTasksForUserQuery = Select
            .From<schedulertask>()
            .InnerJoin<usergschedulertask>()
            .On.Column(schedulertask.Columns.SCHEDTASKNUM).Equals.Column(usergschedulertask.Columns.SCHEDTASKNUM)
            .InnerJoin<userxusergroup>()
            .On.Column(usergschedulertask.Columns.USERGROUPNUM).Equals.Column(userxusergroup.Columns.USERGROUPNUM)
            .Where.Column(schedulertask.Columns.SCHEDTASKTYPE).Equals.Value
            .And.Column(userxusergroup.Columns.USERNUM).Equals.Value
            .EndQuery;

        // Get all Queue-Based WF tasks regardless of user access
        private static readonly IQuery
            _getWorkflowTasksForQueueQuery = Select
            .From<schedulertask>()
            .InnerJoin<wfschedulertask>()
            .On.Column(schedulertask.Columns.SCHEDTASKNUM).Equals.Column(wfschedulertask.Columns.SCHEDTASKNUM)
            .InnerJoin<lctimer>()
            .On.Column(lctimer.Columns.TIMERNUM).Equals.Column(wfschedulertask.Columns.TIMERNUM)
            .InnerJoin<lcstatextimer>()
            .On.Column(lcstatextimer.Columns.TIMERNUM).Equals.Column(lctimer.Columns.TIMERNUM)
            .Where.Column(schedulertask.Columns.SCHEDTASKTYPE).Equals.Value
            .And.Column(lcstatextimer.Columns.STATENUM).Equals.Value
            .And.Column(wfschedulertask.Columns.STATENUM).Equals.ConstantValue(0)
            .Union(
                   Select
                   .From<schedulertask>()
                   .InnerJoin<wfschedulertask>()
                   .On.Column(schedulertask.Columns.SCHEDTASKNUM).Equals.Column(wfschedulertask.Columns.SCHEDTASKNUM)
                   .Where.Column(schedulertask.Columns.SCHEDTASKTYPE).Equals.Value
                   .And.Column(wfschedulertask.Columns.STATENUM).Equals.Value
                   .EndQuery)
            .EndQuery;

        // Get all Life Cycle based WF tasks regardless of user access
        private static readonly IQuery
            _getWorkflowTasksForLCQuery = Select
            .Columns(schedulertask.Columns.All, wfschedulertask.Columns.All, lcstatextimer.Columns.All)
            .From<schedulertask>()
            .InnerJoin<wfschedulertask>()
            .On.Column(schedulertask.Columns.SCHEDTASKNUM).Equals.Column(wfschedulertask.Columns.SCHEDTASKNUM)
            .InnerJoin<lctimer>()
            .On.Column(lctimer.Columns.TIMERNUM).Equals.Column(wfschedulertask.Columns.TIMERNUM)
            .InnerJoin<lcstatextimer>()
            .On.Column(lcstatextimer.Columns.TIMERNUM).Equals.Column(lctimer.Columns.TIMERNUM)
            .Where.Column(schedulertask.Columns.SCHEDTASKTYPE).Equals.Value
            .And.Column(lctimer.Columns.SCOPE).Equals.Value
            .And.Column(wfschedulertask.Columns.STATENUM).Equals.ConstantValue(0)
            .Union(
                   Select
                    .Columns(schedulertask.Columns.All, wfschedulertask.Columns.All, lcstatextimer.Columns.All)
                    .From<schedulertask>()
                    .InnerJoin<wfschedulertask>()
                    .On.Column(schedulertask.Columns.SCHEDTASKNUM).Equals.Column(wfschedulertask.Columns.SCHEDTASKNUM)
                    .InnerJoin<lcstate>()
                    .On.Column(lcstate.Columns.STATENUM).Equals.Column(wfschedulertask.Columns.STATENUM)
                    .InnerJoin<lcstatextimer>()
                    .On.Column(lcstatextimer.Columns.STATENUM).Equals.Column(lcstate.Columns.STATENUM)
                    .Where.Column(schedulertask.Columns.SCHEDTASKTYPE).Equals.Value
                    .And.Column(lcstate.Columns.SCOPE).Equals.Value
                    .EndQuery)
            .EndQuery;

        // Get all the task ID's for Workflow Related tasks
        private static readonly IQuery
            _getWorkflowTasksQuery = Select
            .From<schedulertask>()
            .Where.Column(schedulertask.Columns.SCHEDTASKTYPE).Equals.Value
            .EndQuery;

        // Get the user group assignments for the given tasks
        private static readonly IQuery
            _getUserGroupsForTasksQuery = Select
            .From<usergschedulertask>()
            .Where.Column(usergschedulertask.Columns.SCHEDTASKNUM).In.Values
            .EndQuery;

        // Get all the schedule ID's for Tasks
        private static readonly IQuery
            _getScheduleIDsForTasksQuery = Select
            .From<schedulertaskxschedule>()
            .Where.Column(schedulertaskxschedule.Columns.SCHEDTASKNUM).In.Values
            .EndQuery;

        #endregion

        #region UserGroup Queries

        // Get all the User Groups
        private static readonly IQuery
            _getAllUserGroupsQuery = Select
            .From<usergroup>()
            .EndQuery;

        /// <summary>
        /// Deletes task-to-group links where SCHEDTASKNUM is in the first list and USERGROUPNUM is
        /// in the second. The effect is a cross product: tasks {1, 2} with groups {5, 6} removes
        /// every existing pair of the four. The scope keeps both conditions together as one AND
        /// group.
        /// </summary>
        private static readonly IModifierQuery<usergschedulertask>
            _deleteUserGroupXTaskQuery =
            Delete<usergschedulertask>.Where
                .BeginScope.Column(usergschedulertask.Columns.SCHEDTASKNUM).In.Values
                    .And.Column(usergschedulertask.Columns.USERGROUPNUM).In.Values
                .EndScope.EndQuery;

        /// <summary>
        /// Removes schedule links using the same cross-product rule: every row pairing a listed
        /// task with a listed schedule is deleted. Links pairing a listed task with an unlisted
        /// schedule are kept.
        /// </summary>
        private static readonly IModifierQuery<schedulertaskxschedule>
            _deleteScheduleXTaskQuery =
            Delete<schedulertaskxschedule>.Where
                .BeginScope.Column(schedulertaskxschedule.Columns.SCHEDTASKNUM).In.Values
                    .And.Column(schedulertaskxschedule.Columns.SCHEDULENUM).In.Values
                .EndScope.EndQuery;

        /// <summary>
        /// Deletes schedulerjob rows for every combination of the listed task numbers and listed
        /// schedule numbers. The link table is cleared by its own query, so the two can be run as a
        /// pair.
        /// </summary>
        private static readonly IModifierQuery<schedulerjob>
            _deleteSchedulerJobForTaskAndSchedQuery =
            Delete<schedulerjob>.Where
                .BeginScope.Column(schedulerjob.Columns.SCHEDTASKNUM).In.Values
                    .And.Column(schedulerjob.Columns.SCHEDULENUM).In.Values
                .EndScope.EndQuery;

        #endregion

        #region Schedule Queries

        #region schedulerschedule queries

        /// <summary>
        /// Selects every schedulerschedule row sorted by SCHEDULENAME in ascending order.
        /// </summary>
        private static readonly IQuery
            _getAllSchedulesQuery = Select
            .From<schedulerschedule>()
            .OrderAscendingBy.Column(schedulerschedule.Columns.SCHEDULENAME)
            .EndQuery;

        /// <summary>
        /// Selects every scheduleitem row for all schedules, unordered. Callers must group the
        /// items by SCHEDULENUM themselves to match them with schedules.
        /// </summary>
        private static readonly IQuery
            _getAllScheduleItemsQuery = Select
            .From<scheduleitem>()
            .EndQuery;

        /// <summary>
        /// Selects the schedulerschedule row for one SCHEDULENUM.
        /// </summary>
        private static readonly IQuery
            _getScheduleByIdQuery = Select
            .From<schedulerschedule>()
            .Where.Column(schedulerschedule.Columns.SCHEDULENUM).Equals.Value
            .EndQuery;

        /// <summary>
        /// Selects the scheduleitem rows belonging to one schedule. A schedule with no items gives
        /// an empty result.
        /// </summary>
        private static readonly IQuery
            _getAllItemsForScheduleQuery = Select
            .From<scheduleitem>()
            .Where.Column(scheduleitem.Columns.SCHEDULENUM).Equals.Value
            .EndQuery;

        /// <summary>
        /// Returns the SCHEDULENUM of any schedule already using the given SCHEDULENAME. Any row
        /// means the name is taken.
        /// </summary>
        private static readonly IQuery
            _scheduleNameInUseQuery = Select
            .Columns(schedulerschedule.Columns.SCHEDULENUM)
            .From<schedulerschedule>()
            .Where.Column(schedulerschedule.Columns.SCHEDULENAME).Equals.Value
            .EndQuery;

        /// <summary>
        /// Name check that ignores the schedule whose SCHEDULENUM is the second open value. A
        /// schedule that keeps its own name therefore does not clash with itself.
        /// </summary>
        private static readonly IQuery
            _scheduleNameInUse_IgnoreIDQuery = Select
            .Columns(schedulerschedule.Columns.SCHEDULENUM)
            .From<schedulerschedule>()
            .Where.Column(schedulerschedule.Columns.SCHEDULENAME).Equals.Value
            .And.Column(schedulerschedule.Columns.SCHEDULENUM).NotEquals.Value
            .EndQuery;

        /// <summary>
        /// Returns only SCHEDULENAME for one schedule number.
        /// </summary>
        private static readonly IQuery
            _getScheduleNameQuery = Select
            .Columns(schedulerschedule.Columns.SCHEDULENAME)
            .From<schedulerschedule>()
            .Where.Column(schedulerschedule.Columns.SCHEDULENUM).Equals.Value
            .EndQuery;

        /// <summary>
        /// Lists every schedule's SCHEDULENUM, SCHEDULENAME and FLAGS, unfiltered and unordered, as
        /// a lighter alternative to loading full rows.
        /// </summary>
        private static readonly IQuery
            _getSchedulesIdAndNameQuery = Select
            .Columns(schedulerschedule.Columns.SCHEDULENUM, schedulerschedule.Columns.SCHEDULENAME, schedulerschedule.Columns.FLAGS)
                .From<schedulerschedule>()
            .EndQuery;

        /// <summary>
        /// Fetches CREATEDUSER and CREATEDDATE for one schedule.
        /// </summary>
        private static readonly IQuery
            _getCreatedUserAndTimestampForScheduleQuery = Select
            .Columns(schedulerschedule.Columns.CREATEDUSER, schedulerschedule.Columns.CREATEDDATE)
            .From<schedulerschedule>()
            .Where.Column(schedulerschedule.Columns.SCHEDULENUM).Equals.Value
            .EndQuery;

        #endregion

        #region schedexecwindtemplate queries
        /// <summary>
        /// Selects every schedexecwindtemplate row with no ordering. _getAllExecWindowsQuery
        /// selects the same rows sorted by name.
        /// </summary>
        private static readonly IQuery
            _getAllExecWndsQuery = Select
            .From<schedexecwindtemplate>()
            .EndQuery;

        /// <summary>
        /// Returns the EXECWINDTEMPLNUM of any template already named with the open value.
        /// </summary>
        private static readonly IQuery
            _execNameInUseQuery = Select
            .Columns(schedexecwindtemplate.Columns.EXECWINDTEMPLNUM)
            .From<schedexecwindtemplate>()
            .Where.Column(schedexecwindtemplate.Columns.EXECWINDTEMPLNAME).Equals.Value
            .EndQuery;

        /// <summary>
        /// Template name check that excludes the template whose EXECWINDTEMPLNUM is the second open
        /// value, so a template keeping its own name finds no clash.
        /// </summary>
        private static readonly IQuery
            _execNameInUse_IgnoreIDQuery = Select
            .Columns(schedexecwindtemplate.Columns.EXECWINDTEMPLNUM)
            .From<schedexecwindtemplate>()
            .Where.Column(schedexecwindtemplate.Columns.EXECWINDTEMPLNAME).Equals.Value
            .And.Column(schedexecwindtemplate.Columns.EXECWINDTEMPLNUM).NotEquals.Value
            .EndQuery;

        /// <summary>
        /// Selects every execution-window template sorted by EXECWINDTEMPLNAME in ascending order.
        /// </summary>
        private static readonly IQuery
            _getAllExecWindowsQuery = Select
            .From<schedexecwindtemplate>()
            .OrderAscendingBy.Column(schedexecwindtemplate.Columns.EXECWINDTEMPLNAME)
            .EndQuery;

        /// <summary>
        /// Selects every schedexecutionwindow row across all templates, unordered. Rows are matched
        /// to their template through EXECWINDTEMPLNUM.
        /// </summary>
        private static readonly IQuery
            _getAllExecWindowItemsQuery = Select
            .From<schedexecutionwindow>()
            .EndQuery;

        /// <summary>
        /// Selects the template row for one EXECWINDTEMPLNUM.
        /// </summary>
        private static readonly IQuery
            _getExecWindowByIDQuery = Select
            .From<schedexecwindtemplate>()
            .Where.Column(schedexecwindtemplate.Columns.EXECWINDTEMPLNUM).Equals.Value
            .EndQuery;

        /// <summary>
        /// Selects the schedexecutionwindow rows whose EXECWINDTEMPLNUM equals the given template.
        /// </summary>
        private static readonly IQuery
            _getAllItemsForExecWindowQuery = Select
            .From<schedexecutionwindow>()
            .Where.Column(schedexecutionwindow.Columns.EXECWINDTEMPLNUM).Equals.Value
            .EndQuery;

        /// <summary>
        /// Returns the SCHEDTASKNUM of tasks using any template in the open list. For example, the
        /// list {1, 3} reports tasks on template 1 or template 3, with no indication of which.
        /// </summary>
        private static readonly IQuery
            _isExecWndsInUseByTaskQuery = Select
            .Columns(schedulertask.Columns.SCHEDTASKNUM)
            .From<schedulertask>()
            .Where.Column(schedulertask.Columns.EXECWINDTEMPLNUM).In.Values
            .EndQuery;

        /// <summary>
        /// Returns only EXECWINDTEMPLNAME for one template number.
        /// </summary>
        private static readonly IQuery
            _getExecWndNameQuery = Select
            .Columns(schedexecwindtemplate.Columns.EXECWINDTEMPLNAME)
            .From<schedexecwindtemplate>()
            .Where.Column(schedexecwindtemplate.Columns.EXECWINDTEMPLNUM).Equals.Value
            .EndQuery;

        /// <summary>
        /// Lists EXECWINDTEMPLNUM, EXECWINDTEMPLNAME and FLAGS for every template, unfiltered and
        /// unordered.
        /// </summary>
        private static readonly IQuery
            _getExecWndsIdAndNameQuery = Select
            .Columns(schedexecwindtemplate.Columns.EXECWINDTEMPLNUM,
                     schedexecwindtemplate.Columns.EXECWINDTEMPLNAME,
                     schedexecwindtemplate.Columns.FLAGS)
            .From<schedexecwindtemplate>()
            .EndQuery;

        /// <summary>
        /// Fetches CREATEDUSER and CREATEDDATE for one execution-window template.
        /// </summary>
        private static readonly IQuery
            _getCreatedUserAndTimestampForExecWndQuery = Select
            .Columns(schedexecwindtemplate.Columns.CREATEDUSER, schedexecwindtemplate.Columns.CREATEDDATE)
            .From<schedexecwindtemplate>()
            .Where.Column(schedexecwindtemplate.Columns.EXECWINDTEMPLNUM).Equals.Value
            .EndQuery;
        #endregion

        #region Composite queries

        /// <summary>
        /// Starts from one schedule and follows the link table to its tasks, returning task columns
        /// alongside schedule columns. This gives one row per linked task, with the schedule
        /// columns repeated on each. Because the joins are inner, a schedule with no tasks returns
        /// no rows at all.
        /// </summary>
        private static readonly IQuery
            _getSchedulesAndTasksForScheduleIdQuery = Select
            .Columns(schedulertask.Columns.All, schedulerschedule.Columns.All)
            .From<schedulerschedule>()
            .InnerJoin<schedulertaskxschedule>()
            .On.Column(schedulerschedule.Columns.SCHEDULENUM).Equals.Column(schedulertaskxschedule.Columns.SCHEDULENUM)
            .InnerJoin<schedulertask>()
            .On.Column(schedulertaskxschedule.Columns.SCHEDTASKNUM).Equals.Column(schedulertask.Columns.SCHEDTASKNUM)
            .Where.Column(schedulerschedule.Columns.SCHEDULENUM).Equals.Value
            .EndQuery;

        /// <summary>
        /// Uses the same schedule, link and task joins but filters on SCHEDTASKNUM. It therefore
        /// returns the rows of the schedules attached to one task, one row per link.
        /// </summary>
        private static readonly IQuery
            _getSchedulesTaskIdQuery = Select
                .From<schedulerschedule>()
                .InnerJoin<schedulertaskxschedule>()
                .On.Column(schedulerschedule.Columns.SCHEDULENUM).Equals.Column(schedulertaskxschedule.Columns.SCHEDULENUM)
                .InnerJoin<schedulertask>()
                .On.Column(schedulertaskxschedule.Columns.SCHEDTASKNUM).Equals.Column(schedulertask.Columns.SCHEDTASKNUM)
                .Where.Column(schedulertask.Columns.SCHEDTASKNUM).Equals.Value
                .EndQuery;

        #endregion

        #endregion

        #region Jobs Queries

        /// <summary>
        /// Selects every schedulerjob row, unfiltered and unordered.
        /// </summary>
        private static readonly IQuery
            _getAllJobsQuery = Select
            .From<schedulerjob>()
            .EndQuery;

        /// <summary>
        /// Selects the schedulerjob rows whose SCHEDTASKNUM equals the given task.
        /// </summary>
        private static readonly IQuery
            _getAllJobsForTaskIdQuery = Select
            .From<schedulerjob>()
            .Where.Column(schedulerjob.Columns.SCHEDTASKNUM).Equals.Value
            .EndQuery;

        #endregion

        #region Task Execution History Queries

        /// <summary>
        /// Reads one group's history with SCHEDEXECUTIONEND in the half-open range above the second
        /// value and up to the third, sorted by STHISTENTRYNUM. For example, a range from 10:00 to
        /// 11:00 keeps an entry ending exactly at 11:00 but drops one ending at 10:00, so
        /// back-to-back ranges never count a row twice. The inner joins drop history rows whose
        /// schedule or task row is missing.
        /// </summary>
        private static readonly IQuery
            _getTaskHistoryDateRangeForTaskGroupQuery = Select
            .Columns(schedulertaskhistory.Columns.All, schedulerschedule.Columns.All, schedulertask.Columns.All)
            .From<schedulertaskhistory>()
            .InnerJoin<schedulerschedule>()
            .On.Column(schedulertaskhistory.Columns.SCHEDULENUM).Equals.Column(schedulerschedule.Columns.SCHEDULENUM)
            .InnerJoin<schedulertask>()
            .On.Column(schedulertaskhistory.Columns.SCHEDTASKNUM).Equals.Column(schedulertask.Columns.SCHEDTASKNUM)
            .Where.Column(schedulertaskhistory.Columns.WORKERPOOLNUM).Equals.Value
                  .And.Column(schedulertaskhistory.Columns.SCHEDEXECUTIONEND).GreaterThan.Value
                  .And.Column(schedulertaskhistory.Columns.SCHEDEXECUTIONEND).LessThanEquals.Value
            .OrderAscendingBy.Column(schedulertaskhistory.Columns.STHISTENTRYNUM)
            .EndQuery;

        /// <summary>
        /// Applies the same half-open SCHEDEXECUTIONEND range (greater than the first value, at
        /// most the second) across all groups. It returns history, schedule and task columns sorted
        /// by history entry number.
        /// </summary>
        private static readonly IQuery
            _getTaskHistoryDateRangeQuery = Select
            .Columns(schedulertaskhistory.Columns.All, schedulerschedule.Columns.All, schedulertask.Columns.All)
            .From<schedulertaskhistory>()
            .InnerJoin<schedulerschedule>()
            .On.Column(schedulertaskhistory.Columns.SCHEDULENUM).Equals.Column(schedulerschedule.Columns.SCHEDULENUM)
            .InnerJoin<schedulertask>()
            .On.Column(schedulertaskhistory.Columns.SCHEDTASKNUM).Equals.Column(schedulertask.Columns.SCHEDTASKNUM)
            .Where.Column(schedulertaskhistory.Columns.SCHEDEXECUTIONEND).GreaterThan.Value
                  .And.Column(schedulertaskhistory.Columns.SCHEDEXECUTIONEND).LessThanEquals.Value
            .OrderAscendingBy.Column(schedulertaskhistory.Columns.STHISTENTRYNUM)
            .EndQuery;

        /// <summary>
        /// Reads history rows ending at or before the open value, excluding any whose
        /// SCHEDEXECUTIONEND equals BelviZaEmptyTime.Value. Because it uses LessThanEquals, a row
        /// ending exactly at the given time is included here, while the matching delete with
        /// LessThan keeps it.
        /// </summary>
        private static readonly IQuery
            _getTaskHistoryBeforeDateQuery = Select
            .Columns(schedulertaskhistory.Columns.All, schedulerschedule.Columns.All, schedulertask.Columns.All)
            .From<schedulertaskhistory>()
            .InnerJoin<schedulerschedule>()
            .On.Column(schedulertaskhistory.Columns.SCHEDULENUM).Equals.Column(schedulerschedule.Columns.SCHEDULENUM)
            .InnerJoin<schedulertask>()
            .On.Column(schedulertaskhistory.Columns.SCHEDTASKNUM).Equals.Column(schedulertask.Columns.SCHEDTASKNUM)
            .Where.Column(schedulertaskhistory.Columns.SCHEDEXECUTIONEND).LessThanEquals.Value
                  .And.Column(schedulertaskhistory.Columns.SCHEDEXECUTIONEND).NotEquals.ConstantValue(BelviZaEmptyTime.Value)
            .OrderAscendingBy.Column(schedulertaskhistory.Columns.STHISTENTRYNUM)
            .EndQuery;

        /// <summary>
        /// Group-limited form of the before-date read. The open values are WORKERPOOLNUM and then
        /// the cutoff, and rows whose end equals BelviZaEmptyTime.Value are again excluded.
        /// </summary>
        private static readonly IQuery
            _getTaskHistoryBeforeDateForTaskGroupQuery = Select
            .Columns(schedulertaskhistory.Columns.All, schedulerschedule.Columns.All, schedulertask.Columns.All)
            .From<schedulertaskhistory>()
            .InnerJoin<schedulerschedule>()
            .On.Column(schedulertaskhistory.Columns.SCHEDULENUM).Equals.Column(schedulerschedule.Columns.SCHEDULENUM)
            .InnerJoin<schedulertask>()
            .On.Column(schedulertaskhistory.Columns.SCHEDTASKNUM).Equals.Column(schedulertask.Columns.SCHEDTASKNUM)
            .Where.Column(schedulertaskhistory.Columns.WORKERPOOLNUM).Equals.Value
                  .And.Column(schedulertaskhistory.Columns.SCHEDEXECUTIONEND).LessThanEquals.Value
                  .And.Column(schedulertaskhistory.Columns.SCHEDEXECUTIONEND).NotEquals.ConstantValue(BelviZaEmptyTime.Value)
            .OrderAscendingBy.Column(schedulertaskhistory.Columns.STHISTENTRYNUM)
            .EndQuery;

        /// <summary>
        /// Reads all history except rows whose SCHEDEXECUTIONEND equals BelviZaEmptyTime.Value,
        /// joined to schedule and task and ordered by entry number.
        /// </summary>
        private static readonly IQuery
            _getAllTaskHistoryQuery = Select
            .Columns(schedulertaskhistory.Columns.All, schedulerschedule.Columns.All, schedulertask.Columns.All)
            .From<schedulertaskhistory>()
            .InnerJoin<schedulerschedule>()
            .On.Column(schedulertaskhistory.Columns.SCHEDULENUM).Equals.Column(schedulerschedule.Columns.SCHEDULENUM)
            .InnerJoin<schedulertask>()
            .On.Column(schedulertaskhistory.Columns.SCHEDTASKNUM).Equals.Column(schedulertask.Columns.SCHEDTASKNUM)
            .Where.Column(schedulertaskhistory.Columns.SCHEDEXECUTIONEND).NotEquals.ConstantValue(BelviZaEmptyTime.Value)
            .OrderAscendingBy.Column(schedulertaskhistory.Columns.STHISTENTRYNUM)
            .EndQuery;

        /// <summary>
        /// Reads one group's history, again skipping rows whose end equals BelviZaEmptyTime.Value.
        /// </summary>
        private static readonly IQuery
            _getAllTaskHistoryForTaskGroupQuery = Select
            .Columns(schedulertaskhistory.Columns.All, schedulerschedule.Columns.All, schedulertask.Columns.All)
            .From<schedulertaskhistory>()
            .InnerJoin<schedulerschedule>()
            .On.Column(schedulertaskhistory.Columns.SCHEDULENUM).Equals.Column(schedulerschedule.Columns.SCHEDULENUM)
            .InnerJoin<schedulertask>()
            .On.Column(schedulertaskhistory.Columns.SCHEDTASKNUM).Equals.Column(schedulertask.Columns.SCHEDTASKNUM)
            .Where.Column(schedulertaskhistory.Columns.WORKERPOOLNUM).Equals.Value
                  .And.Column(schedulertaskhistory.Columns.SCHEDEXECUTIONEND).NotEquals.ConstantValue(BelviZaEmptyTime.Value)
            .OrderAscendingBy.Column(schedulertaskhistory.Columns.STHISTENTRYNUM)
            .EndQuery;

        #endregion

        #region Task Deletion Queries

        /// <summary>
        /// Deletes a group's history rows, sparing those whose SCHEDEXECUTIONEND equals
        /// BelviZaEmptyTime.Value. This uses the same filter as the matching read, so the rows that
        /// read returns are the ones this removes.
        /// </summary>
        private static readonly IModifierQuery<schedulertaskhistory>
            _deleteAllTaskHistoryForTaskGroupIDQuery = Delete<schedulertaskhistory>
            .Where.Column(schedulertaskhistory.Columns.WORKERPOOLNUM).Equals.Value
                  .And.Column(schedulertaskhistory.Columns.SCHEDEXECUTIONEND).NotEquals.ConstantValue(BelviZaEmptyTime.Value)
            .EndQuery;

        /// <summary>
        /// Deletes history for every group, again keeping rows whose end equals
        /// BelviZaEmptyTime.Value.
        /// </summary>
        private static readonly IModifierQuery<schedulertaskhistory>
            _deleteAllTaskHistoryForAllTaskGroupsQuery = Delete<schedulertaskhistory>
            .Where.Column(schedulertaskhistory.Columns.SCHEDEXECUTIONEND).NotEquals.ConstantValue(BelviZaEmptyTime.Value)
            .EndQuery;

        /// <summary>
        /// Deletes rows ending strictly before the open value, excluding ends equal to
        /// BelviZaEmptyTime.Value. With the cutoff at midnight, a row ending exactly at midnight
        /// survives, although _getTaskHistoryBeforeDateQuery would list it.
        /// </summary>
        private static readonly IModifierQuery<schedulertaskhistory>
            _deleteTaskExecHistoryBeforeQuery = Delete<schedulertaskhistory>
            .Where.BeginScope.Column(schedulertaskhistory.Columns.SCHEDEXECUTIONEND).LessThan.Value
                             .And.Column(schedulertaskhistory.Columns.SCHEDEXECUTIONEND).NotEquals.ConstantValue(BelviZaEmptyTime.Value)
                  .EndScope
            .EndQuery;

        /// <summary>
        /// Group-limited before-cutoff delete. WORKERPOOLNUM comes first in the chain, and the
        /// scope groups the strict cutoff with the BelviZaEmptyTime.Value exclusion as one AND
        /// term.
        /// </summary>
        private static readonly IModifierQuery<schedulertaskhistory>
            _deleteTaskGroupTaskExecHistoryBeforeQuery = Delete<schedulertaskhistory>
            .Where.Column(schedulertaskhistory.Columns.WORKERPOOLNUM).Equals.Value
                  .And.BeginScope.Column(schedulertaskhistory.Columns.SCHEDEXECUTIONEND).LessThan.Value
                                 .And.Column(schedulertaskhistory.Columns.SCHEDEXECUTIONEND).NotEquals.ConstantValue(BelviZaEmptyTime.Value)
                      .EndScope
            .EndQuery;

        /// <summary>
        /// Deletes history whose SCHEDEXECUTIONEND falls in the half-open range above the first
        /// value and up to the second, which matches the range read. Unlike the other deletes, it
        /// has no BelviZaEmptyTime.Value exclusion.
        /// </summary>
        private static readonly IModifierQuery<schedulertaskhistory>
            _deleteTaskExecHistoryForDateRangeQuery = Delete<schedulertaskhistory>
            .Where.BeginScope.Column(schedulertaskhistory.Columns.SCHEDEXECUTIONEND).GreaterThan.Value
                             .And.Column(schedulertaskhistory.Columns.SCHEDEXECUTIONEND).LessThanEquals.Value
                  .EndScope
            .EndQuery;

        /// <summary>
        /// Applies the same half-open range delete limited to one group. Here the WORKERPOOLNUM
        /// placeholder comes after the two range bounds in the chain, unlike the before-cutoff
        /// group delete, where it comes first.
        /// </summary>
        private static readonly IModifierQuery<schedulertaskhistory>
            _deleteTaskGroupTaskExecHistoryForDateRangeQuery = Delete<schedulertaskhistory>
            .Where.BeginScope.Column(schedulertaskhistory.Columns.SCHEDEXECUTIONEND).GreaterThan.Value
                             .And.Column(schedulertaskhistory.Columns.SCHEDEXECUTIONEND).LessThanEquals.Value
                  .EndScope.And.Column(schedulertaskhistory.Columns.WORKERPOOLNUM).Equals.Value
            .EndQuery;

        #endregion

        #region Miscellaneous Queries

        // This query joins the SPTIMER table to its child SCHEDTASK table and the SCAN- and STATUS tables for 
        // its parent scan or status step to retrieve SPTIMER data, Scheduler Task data, and names for the SPTIMER's 
        // parent scan process, and status step if they exist for all the timers.
        private static readonly IQuery
            _getSPTimersAndRelatedSPNamesAndSSNamesQuery = Select
            .Columns(sptimer.Columns.SPTIMERNUM, sptimer.Columns.SPTIMERNAME, sptimer.Columns.PARENTTYPE,
                sptimer.Columns.PARENTNUM, sptimer.Columns.DISPLAYORDER, sptimer.Columns.ACTIVE, sptimer.Columns.OBBLOBNUM,
                spschedulertask.Columns.SCHEDTASKNUM, statusstep.Columns.STATUSNAME, scanprocessxsq.Columns.PROCESSNAME)
                .From<sptimer>()
                .LeftOuterJoin<spschedulertask>()
                .On.Column(sptimer.Columns.SPTIMERNUM).Equals.Column(spschedulertask.Columns.SPTIMERNUM)
                .LeftOuterJoin<statusstep>()
                .On.Column(sptimer.Columns.PARENTNUM).Equals.Column(statusstep.Columns.STATUSSTEPNUM)
                .LeftOuterJoin<scanprocessxsq>()
                .On.Column(statusstep.Columns.SCANPROCESSXSQNUM).Equals.Column(scanprocessxsq.Columns.SCANPROCESSXSQNUM)
                .OrderAscendingBy.Column(sptimer.Columns.SPTIMERNUM)
            .EndQuery;

        // This query joins the SPTIMER table to its child SCHEDTASK table and the SCAN- and STATUS tables for 
        // its parent scan or status step to retrieve Scheduler Task's SPTIMER data, Scheduler Task data, and names for the SPTIMER's 
        // parent scan process, and status step for the task with the ID passed in.
        private static readonly IQuery
            _getSPTimerAndRelatedSPNameAndSSNameByIDQuery = Select
            .Columns(sptimer.Columns.SPTIMERNUM, sptimer.Columns.SPTIMERNAME, sptimer.Columns.PARENTTYPE,
                sptimer.Columns.PARENTNUM, sptimer.Columns.DISPLAYORDER, sptimer.Columns.ACTIVE, sptimer.Columns.OBBLOBNUM,
                spschedulertask.Columns.SCHEDTASKNUM, statusstep.Columns.STATUSNAME, scanprocessxsq.Columns.PROCESSNAME)
                .From<sptimer>()
                .InnerJoin<spschedulertask>()
                .On.Column(sptimer.Columns.SPTIMERNUM).Equals.Column(spschedulertask.Columns.SPTIMERNUM)
                .LeftOuterJoin<statusstep>()
                .On.Column(sptimer.Columns.PARENTNUM).Equals.Column(statusstep.Columns.STATUSSTEPNUM)
                .LeftOuterJoin<scanprocessxsq>()
                .On.Column(statusstep.Columns.SCANPROCESSXSQNUM).Equals.Column(scanprocessxsq.Columns.SCANPROCESSXSQNUM)
                .Where.Column(spschedulertask.Columns.SCHEDTASKNUM).Equals.Value
                .OrderAscendingBy.Column(sptimer.Columns.SPTIMERNUM)
            .EndQuery;

        #endregion

        /// <summary>
        /// Holds 3 as a double (the d suffix makes the literal 3.0) inside the static data region,
        /// so every instance reads the same value.
        /// </summary>
        private static double MINUTES_UNTIL_TASK_CONSIDERED_NOT_MONITORED = 3d;

        #endregion
    }
}
