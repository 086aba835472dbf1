using System;
using System.Collections.Generic;
using FenteLor;
using Meldanix.Workflow.Cca.Data.Enumerations;

namespace Meldanix.Workflow.Cca.Data
{
    /// <summary>
    /// Defines data access functions for fixing system work item referential integrity.
    /// </summary>
    internal interface ISystemReferentialIntegrityDataAccess
    {
        #region Broken Action References

        /// <summary>
        /// Returns IDs of actions referenced in Action Properties but do not exist in the database
        /// </summary>
        long[] GetDeletedActionIdsReferencedByActionPropRows();

        /// <summary>
        /// Deletes all ActionProp rows that reference any of the specified action IDs.
        /// </summary>
        void DeleteActionPropRows( IEnumerable<long> actionIds );

        /// <summary>
        /// Returns IDs of actions referenced in ActionxKeyType but do not exist in the database
        /// </summary>
        long[] GetDeletedActionIdsReferencedByActionxKeyTypeRows();

        /// <summary>
        /// Deletes all ActionxKeyType rows that reference any of the specified action IDs.
        /// </summary>
        void DeleteActionxKeyTypeRows_Action( IEnumerable<long> actionIds );

        /// <summary>
        /// Returns IDs of actions referenced in TaskListXTask but do not exist in the database
        /// </summary>
        long[] GetDeletedActionIdsReferencedByTaskListxTaskRows_LifeCycle( IEnumerable<long> lifeCycleIds );

        /// <summary>
        /// Returns IDs of actions referenced in TaskListXTask rows under the given system tasks but
        /// absent from the database; the ID set only limits which rows are checked.
        /// </summary>
        long[] GetDeletedActionIdsReferencedByTaskListxTaskRows_SystemTask( IEnumerable<long> systemTaskIds );

        /// <summary>
        /// Same check as the life cycle and system task variants, limited to TaskListXTask rows
        /// under the given system events.
        /// </summary>
        long[] GetDeletedActionIdsReferencedByTaskListxTaskRows_SystemEvent( IEnumerable<long> systemEventIds );

        /// <summary>
        /// Same check limited to TaskListXTask rows under the given API tasks; results can be
        /// merged with the other scopes before one delete call.
        /// </summary>
        long[] GetDeletedActionIdsReferencedByTaskListxTaskRows_APITask( IEnumerable<long> apiTaskIds );

        /// <summary>
        /// Deletes every TaskListXTask row that points at any of the given action IDs, whatever
        /// scope the row belongs to.
        /// </summary>
        void DeleteTaskListXTaskRows_Action( IEnumerable<long> actionIds );

        #endregion

        #region Broken Rule References

        /// <summary>
        /// Returns IDs of rules referenced in Rule Properties but do not exist in the database
        /// </summary>
        long[] GetDeletedRuleIdsReferencedByRulePropRows();

        /// <summary>
        /// Deletes all RuleProp rows that reference any of the specified rule IDs.
        /// </summary>
        void DeleteRulePropRows( IEnumerable<long> ruleIds );

        /// <summary>
        /// Returns IDs of rules referenced in RulexKeyType but do not exist in the database
        /// </summary>
        long[] GetDeletedRuleIdsReferencedByRulexKeyTypeRows();

        /// <summary>
        /// Deletes all RulexKeyType rows that reference any of the specified rule IDs.
        /// </summary>
        void DeleteRulexKeyTypeRows_Rule( IEnumerable<long> ruleIds );

        /// <summary>
        /// Returns IDs of rules referenced in TaskListXTask but do not exist in the database
        /// </summary>
        long[] GetDeletedRuleIdsReferencedByTaskListxTaskRows_LifeCycle( IEnumerable<long> lifeCycleIds );

        /// <summary>
        /// Returns IDs of rules referenced in TaskListXTask rows under the given system tasks but
        /// absent from the database.
        /// </summary>
        long[] GetDeletedRuleIdsReferencedByTaskListxTaskRows_SystemTask( IEnumerable<long> systemTaskIds );

        /// <summary>
        /// Same rule check limited to TaskListXTask rows under the given system events.
        /// </summary>
        long[] GetDeletedRuleIdsReferencedByTaskListxTaskRows_SystemEvent( IEnumerable<long> systemEventIds );

        /// <summary>
        /// Same rule check limited to TaskListXTask rows under the given API tasks.
        /// </summary>
        long[] GetDeletedRuleIdsReferencedByTaskListxTaskRows_APITask( IEnumerable<long> apiTaskIds );

        /// <summary>
        /// Deletes every TaskListXTask row that points at any of the given rule IDs, with no scope
        /// filter in the signature.
        /// </summary>
        void DeleteTaskListXTaskRows_Rule( IEnumerable<long> ruleIds );

        /// <summary>
        /// Returns IDs of rules referenced in LCTransition but do not exist in the database
        /// </summary>
        long[] GetDeletedRuleIdsReferencedByLCTransitioinRows( IEnumerable<long> lifeCycleIds );

        /// <summary>
        /// Updates all LCTransition rows to set PreTransitionRule to NULL if it references a rule that does not exist in the database
        /// </summary>
        void FixPreTransitionRule( IEnumerable<long> ruleIds );

        #endregion

        #region Broken Keyword Type References

        /// <summary>
        /// Returns IDs of keyword types referenced in ActionxKeyType but do not exist in the database
        /// </summary>
        long[] GetDeletedKeywordTypeIdsReferencedByActionxKeyTypeRows_LifeCycle( IEnumerable<long> lifeCycleIds );

        /// <summary>
        /// Returns IDs of keyword types referenced in ActionxKeyType rows of actions in the given
        /// system tasks but absent from the database.
        /// </summary>
        long[] GetDeletedKeywordTypeIdsReferencedByActionxKeyTypeRows_SystemTask( IEnumerable<long> systemTaskIds );

        /// <summary>
        /// Same keyword type check for actions in the given system events.
        /// </summary>
        long[] GetDeletedKeywordTypeIdsReferencedByActionxKeyTypeRows_SystemEvent( IEnumerable<long> systemEventIds );

        /// <summary>
        /// Same keyword type check for actions in the given API tasks.
        /// </summary>
        long[] GetDeletedKeywordTypeIdsReferencedByActionxKeyTypeRows_APITask( IEnumerable<long> apiTaskIds );

        /// <summary>
        /// Deletes all ActionxKeyType rows that reference any of the specified keyword type IDs.
        /// </summary>
        void DeleteActionxKeyTypeRows_KeyType( IEnumerable<long> keyTypeIds );

        /// <summary>
        /// Returns IDs of keyword types referenced in RulexKeyTypeRows but do not exist in the database
        /// </summary>
        long[] GetDeletedKeywordTypeIdsReferencedByRulexKeyTypeRows_LifeCycle( IEnumerable<long> lifeCycleIds );

        /// <summary>
        /// Returns IDs of keyword types referenced in RulexKeyType rows of rules in the given
        /// system tasks but absent from the database.
        /// </summary>
        long[] GetDeletedKeywordTypeIdsReferencedByRulexKeyTypeRows_SystemTask( IEnumerable<long> systemTaskIds );

        /// <summary>
        /// Same keyword type check for rules in the given system events.
        /// </summary>
        long[] GetDeletedKeywordTypeIdsReferencedByRulexKeyTypeRows_SystemEvent( IEnumerable<long> systemEventIds );

        /// <summary>
        /// Same keyword type check for rules in the given API tasks.
        /// </summary>
        long[] GetDeletedKeywordTypeIdsReferencedByRulexKeyTypeRows_APITask( IEnumerable<long> apiTaskIds );

        /// <summary>
        /// Deletes all RulexKeyType rows that reference any of the specified keyword type IDs.
        /// </summary>
        void DeleteRulexKeyTypeRows_KeyType( IEnumerable<long> keyTypeIds );

        #endregion

        #region Broken Life Cycle State References

        /// <summary>
        /// Returns IDs of life cycles referenced in LCXState rows but absent from the database;
        /// this takes no filter, so it checks every row.
        /// </summary>
        long[] GetDeletedLifeCycleIdsReferencedByLCXStateRows();

        /// <summary>
        /// Deletes all LCXState rows that reference any of the given life cycle IDs.
        /// </summary>
        void DeleteLCXStateRows_LifeCycle( IEnumerable<long> lifeCycleIds );

        #endregion

        #region Broken Queue References

        /// <summary>
        /// Returns IDs of queues referenced by advanced state rows but absent from the database,
        /// checking all rows.
        /// </summary>
        long[] GetDeletedQueueIdsReferencedByAdvancedStateRows();

        /// <summary>
        /// Deletes the advanced state rows that reference any of the given queue IDs.
        /// </summary>
        void DeleteAdvancedStateRows( IEnumerable<long> queueIds );

        /// <summary>
        /// Returns IDs of queues referenced in LCXState rows of the given life cycles but absent
        /// from the database.
        /// </summary>
        long[] GetDeletedQueueIdsReferencedByLCXStateRows( IEnumerable<long> lifeCycleIds );

        /// <summary>
        /// Deletes LCXState rows by queue ID; the life cycle variant above deletes by life cycle ID
        /// instead.
        /// </summary>
        void DeleteLCXStateRows_Queue( IEnumerable<long> queueIds );

        /// <summary>
        /// Returns IDs of queues referenced in LCStateXTimer rows of the given life cycles but
        /// absent from the database.
        /// </summary>
        long[] GetDeletedQueueIdsReferencedByLCStateXTimerRows( IEnumerable<long> lifeCycleIds );

        /// <summary>
        /// Deletes LCStateXTimer rows that reference any of the given queue IDs.
        /// </summary>
        void DeleteLCStateXTimerRows_Queue( IEnumerable<long> queueIds );

        /// <summary>
        /// Returns IDs of queues referenced in LCStateXTaskList rows of the given life cycles but
        /// absent from the database.
        /// </summary>
        long[] GetDeletedQueueIdsReferencedByLCStateXTaskListRows_LifeCycle( IEnumerable<long> lifeCycleIds );

        /// <summary>
        /// Deletes LCStateXTaskList rows that reference any of the given queue IDs.
        /// </summary>
        void DeleteLCStateXTaskListRows_Queue( IEnumerable<long> queueIds );

        #endregion

        #region Broken Timer Reference

        /// <summary>
        /// Returns IDs of timers referenced in LCStateXTimer rows of the given life cycles but
        /// absent from the database.
        /// </summary>
        long[] GetDeletedTimerIdsReferencedByLCStateXTimerRows( IEnumerable<long> lifeCycleIds );

        /// <summary>
        /// Deletes LCStateXTimer rows by timer ID; the queue variant above removes rows by queue
        /// ID.
        /// </summary>
        void DeleteLCStateXTimerRows_Timer( IEnumerable<long> timerIds );

        #endregion

        #region Broken Task List References

        /// <summary>
        /// Returns IDs of task lists referenced in LCStateXTaskList rows of the given life cycles
        /// but absent from the database.
        /// </summary>
        long[] GetDeletedTaskListIdsReferencedByLCStateXTaskListRows( IEnumerable<long> lifeCycleIds );

        /// <summary>
        /// Deletes LCStateXTaskList rows that reference any of the given task list IDs.
        /// </summary>
        void DeleteLCStateXTaskListRows_TaskList( IEnumerable<long> taskListIds );

        /// <summary>
        /// Returns IDs of parent task lists referenced in TaskListXTask rows of the given life
        /// cycles but absent from the database.
        /// </summary>
        long[] GetDeletedTaskListIdsReferencedByTaskListXTaskRows_LifeCycle( IEnumerable<long> lifeCycleIds );

        /// <summary>
        /// Same parent task list check for the given system tasks.
        /// </summary>
        long[] GetDeletedTaskListIdsReferencedByTaskListXTaskRows_SystemTask( IEnumerable<long> systemTaskIds );

        /// <summary>
        /// Same parent task list check for the given system events.
        /// </summary>
        long[] GetDeletedTaskListIdsReferencedByTaskListXTaskRows_SystemEvent( IEnumerable<long> systemEventIds );

        /// <summary>
        /// Same parent task list check for the given API tasks.
        /// </summary>
        long[] GetDeletedTaskListIdsReferencedByTaskListXTaskRows_APITask( IEnumerable<long> apiTaskIds );

        /// <summary>
        /// Deletes TaskListXTask rows whose task list column matches any given ID; the child column
        /// is handled separately below.
        /// </summary>
        void DeleteTaskListXTaskRows_TaskList( IEnumerable<long> taskListIds );

        /// <summary>
        /// Returns IDs of missing task lists referenced as children in TaskListXTask rows of the
        /// given life cycles.
        /// </summary>
        long[] GetDeletedChildTaskListIdsReferencedByTaskListxTaskRows_LifeCycle( IEnumerable<long> lifeCycleIds );

        /// <summary>
        /// Same child task list check for the given system tasks.
        /// </summary>
        long[] GetDeletedChildTaskListIdsReferencedByTaskListxTaskRows_SystemTask( IEnumerable<long> systemTaskIds );

        /// <summary>
        /// Same child task list check for the given system events.
        /// </summary>
        long[] GetDeletedChildTaskListIdsReferencedByTaskListxTaskRows_SystemEvent( IEnumerable<long> systemEventIds );

        /// <summary>
        /// Same child task list check for the given API tasks.
        /// </summary>
        long[] GetDeletedChildTaskListIdsReferencedByTaskListxTaskRows_APITask( IEnumerable<long> apiTaskIds );

        /// <summary>
        /// Deletes TaskListXTask rows whose child task list column matches any given ID.
        /// </summary>
        void DeleteTaskListXTaskRows_ChildTaskList( IEnumerable<long> taskListIds );

        /// <summary>
        /// Returns IDs of task lists referenced in LCTransition but do not exist in the database
        /// </summary>
        long[] GetDeletedPreTransitionTaskReferencedByLCTransitioinRows( IEnumerable<long> lifeCycleIds );

        /// <summary>
        /// Updates all LCTransition rows to set PreTransitionTask to 0 if it references a task list that does not exist in the database
        /// </summary>
        void FixPreTransitionTask( IEnumerable<long> taskListIds );

        /// <summary>
        /// Returns IDs of task lists referenced in LCTransition but do not exist in the database
        /// </summary>
        long[] GetDeletedPostTransitionTaskReferencedByLCTransitioinRows( IEnumerable<long> lifeCycleIds );

        /// <summary>
        /// Updates all LCTransition rows to set PostTransitionTask to 0 if it references a task list that does not exist in the database
        /// </summary>
        void FixPostTransitionTask( IEnumerable<long> taskListIds );

        #endregion

        #region Incorrect Work Item Type Flags

        /// <summary>
        /// Returns queue rows of the given life cycles whose system work reference points at a
        /// missing task list.
        /// </summary>
        IEnumerable<lcstate> GetDeletedSystemWorkReferencedByLCState( IEnumerable<long> lifeCycleIds );

        /// <summary>
        /// Repairs the system work reference on each returned queue row; pass the rows from the
        /// matching Get call.
        /// </summary>
        void FixDeletedSystemWorkReferencedByLCState( IEnumerable<lcstate> queues );

        /// <summary>
        /// Returns queue rows whose user work reference points at a missing task list.
        /// </summary>
        IEnumerable<lcstate> GetDeletedUserWorkReferencedByLCState( IEnumerable<long> lifeCycleIds );

        /// <summary>
        /// Repairs the user work reference on each returned queue row.
        /// </summary>
        void FixDeletedUserWorkReferencedByLCState( IEnumerable<lcstate> queues );

        /// <summary>
        /// Returns queue rows whose load balancing work reference points at a missing task list.
        /// </summary>
        IEnumerable<lcstate> GetDeletedLoadBalancingWorkReferencedByLCState( IEnumerable<long> lifeCycleIds );

        /// <summary>
        /// Repairs the load balancing work reference on each returned queue row.
        /// </summary>
        void FixDeletedLoadBalancingWorkReferencedByLCState( IEnumerable<lcstate> queues );

        #endregion

        #region Non Ad Hoc Tasks used as Work

        /// <summary>
        /// Returns task lists used as system work in the given life cycles whose flags do not match
        /// that use.
        /// </summary>
        IEnumerable<tasklist> GetSystemWorkWithWrongFlag( IEnumerable<long> lifeCycleIds );

        /// <summary>
        /// Corrects the flags on the task lists returned by the matching Get call.
        /// </summary>
        void FixSystemWorkWithWrongFlag( IEnumerable<tasklist> taskLists );

        /// <summary>
        /// Returns task lists used as user work whose flags do not match that use.
        /// </summary>
        IEnumerable<tasklist> GetUserWorkWithWrongFlag( IEnumerable<long> lifeCycleIds );

        /// <summary>
        /// Corrects the flags on the returned user work task lists.
        /// </summary>
        void FixUserWorkWithWrongFlag( IEnumerable<tasklist> taskLists );

        /// <summary>
        /// Returns task lists used as load balancing work whose flags do not match that use.
        /// </summary>
        IEnumerable<tasklist> GetLoadBalancingWorkWithWrongFlag( IEnumerable<long> lifeCycleIds );

        /// <summary>
        /// Corrects the flags on the returned load balancing task lists.
        /// </summary>
        void FixLoadBalancingWorkWithWrongFlag( IEnumerable<tasklist> taskLists );

        #endregion

        #region Incorrect Scope for Work Item

        /// <summary>
        /// Returns queues whose system work task list has a scope that is not valid for work in
        /// that queue.
        /// </summary>
        IEnumerable<lcstate> GetSystemWorkWithInvalidScope( IEnumerable<long> lifeCycleIds );

        /// <summary>
        /// Repairs the scope of system work for each returned queue.
        /// </summary>
        void FixSystemWorkWithInvalidScope( IEnumerable<lcstate> queues );

        /// <summary>
        /// Returns queues whose user work task list has an invalid scope.
        /// </summary>
        IEnumerable<lcstate> GetUserWorkWithInvalidScope( IEnumerable<long> lifeCycleIds );

        /// <summary>
        /// Repairs the scope of user work for each returned queue.
        /// </summary>
        void FixUserWorkWithInvalidScope( IEnumerable<lcstate> queues );

        /// <summary>
        /// Returns queues whose load balancing work task list has an invalid scope.
        /// </summary>
        IEnumerable<lcstate> GetLoadBalancingWorkWithInvalidScope( IEnumerable<long> lifeCycleIds );

        /// <summary>
        /// Repairs the scope of load balancing work for each returned queue.
        /// </summary>
        void FixLoadBalancingWorkWithInvalidScope( IEnumerable<lcstate> queues );

        #endregion

        #region Queues that Share Work Item

        /// <summary>
        /// Returns queues in the given life cycles that point at the same system work task list as
        /// another queue.
        /// </summary>
        IEnumerable<lcstate> GetQueuesThatShareSystemWork( IEnumerable<long> lifeCycleIds );

        /// <summary>
        /// Resolves the sharing so each returned queue no longer uses another queue's system work.
        /// </summary>
        void FixSharedSystemWorkByQueues( IEnumerable<lcstate> queues );

        /// <summary>
        /// Returns queues that share a user work task list with another queue.
        /// </summary>
        IEnumerable<lcstate> GetQueuesThatShareUserWork( IEnumerable<long> lifeCycleIds );

        /// <summary>
        /// Resolves shared user work on the returned queues.
        /// </summary>
        void FixSharedUserWorkByQueues( IEnumerable<lcstate> queues );

        /// <summary>
        /// Returns queues that share a load balancing task list with another queue.
        /// </summary>
        IEnumerable<lcstate> GetQueuesThatShareLoadBalancingWork( IEnumerable<long> lifeCycleIds );

        /// <summary>
        /// Resolves shared load balancing work on the returned queues.
        /// </summary>
        void FixSharedLoadBalancingWorkByQueues( IEnumerable<lcstate> queues );

        #endregion

        #region TaskList is Used as Multiple Work Types in Queues

        /// <summary>
        /// Returns queues in which one task list is both system work and user work.
        /// </summary>
        IEnumerable<lcstate> GetQueuesThatUseTaskListAsBothSystemWorkAndUserWork( IEnumerable<long> lifeCycleIds );

        /// <summary>
        /// Separates the two uses on each returned queue.
        /// </summary>
        void FixQueuesThatUseTaskListAsBothSystemWorkAndUserWork( IEnumerable<lcstate> queues );

        /// <summary>
        /// Returns queues in which one task list is both system work and load balancing work.
        /// </summary>
        IEnumerable<lcstate> GetQueuesThatUseTaskListAsBothSystemWorkAndLoadBalancingWork( IEnumerable<long> lifeCycleIds );

        /// <summary>
        /// Separates system work from load balancing work on each returned queue.
        /// </summary>
        void FixQueuesThatUseTaskListAsBothSystemWorkAndLoadBalancingWork( IEnumerable<lcstate> queues );

        /// <summary>
        /// Returns queues in which one task list is both user work and load balancing work.
        /// </summary>
        IEnumerable<lcstate> GetQueuesThatUseTaskListAsBothUserWorkAndLoadBalancingWork( IEnumerable<long> lifeCycleIds );

        /// <summary>
        /// Separates user work from load balancing work on each returned queue.
        /// </summary>
        void FixQueuesThatUseTaskListAsBothUserWorkAndLoadBalancingWork( IEnumerable<lcstate> queues );

        #endregion

        #region AdHoc TaskList used as Work Item multiple times

        /// <summary>
        /// Returns each ad hoc task list used as system work with the link row and queue that use
        /// it; the Fix call needs all three.
        /// </summary>
        IEnumerable<Tuple<tasklist, lcstatextasklist, lcstate>> GetAdHocTaskUsedAsSystemWork( IEnumerable<long> lifeCycleIds );

        /// <summary>
        /// Takes the tuples from the matching Get call unchanged.
        /// </summary>
        void FixAdHocTaskUsedAsSystemWork( IEnumerable<Tuple<tasklist, lcstatextasklist, lcstate>> taskLists );

        /// <summary>
        /// Returns ad hoc task lists used as user work, with the link row and queue.
        /// </summary>
        IEnumerable<Tuple<tasklist, lcstatextasklist, lcstate>> GetAdHocTaskUsedAsUserWork( IEnumerable<long> lifeCycleIds );

        /// <summary>
        /// Repairs the returned user work usages of ad hoc task lists.
        /// </summary>
        void FixAdHocTaskUsedAsUserWork( IEnumerable<Tuple<tasklist, lcstatextasklist, lcstate>> taskLists );

        /// <summary>
        /// Returns ad hoc task lists used as load balancing work, with the link row and queue.
        /// </summary>
        IEnumerable<Tuple<tasklist, lcstatextasklist, lcstate>> GetAdHocTaskUsedAsLoadBalancingWork( IEnumerable<long> lifeCycleIds );

        /// <summary>
        /// Repairs the returned load balancing usages of ad hoc task lists.
        /// </summary>
        void FixAdHocTaskUsedAsLoadBalancingWork( IEnumerable<Tuple<tasklist, lcstatextasklist, lcstate>> taskLists );

        #endregion

        #region Adhoc TaskList Used in Multiple LifeCycles

        /// <summary>
        /// Returns ad hoc task lists linked to queues in more than one life cycle, one tuple per
        /// usage.
        /// </summary>
        IEnumerable<Tuple<tasklist, lcstatextasklist, lcstate>> GetAdHocTaskUsedInMultipleLifeCycles( IEnumerable<long> lifeCycleIds );

        /// <summary>
        /// Repairs the returned usages so an ad hoc task list stays within a single life cycle.
        /// </summary>
        void FixAdHocTaskUsedInMultipleLifeCycles( IEnumerable<Tuple<tasklist, lcstatextasklist, lcstate>> adhocTasks );

        #endregion

        #region Resolve Duplicate Names

        /// <summary>
        /// Returns life cycles whose names collide with another life cycle, checking all of them.
        /// </summary>
        ItemIdAndName[] GetLifeCyclesContainingDuplicateNames();

        /// <summary>
        /// Applies the names carried in the given items; callers set the new name before calling.
        /// </summary>
        void RenameLifeCycles( IEnumerable<ItemIdAndName> lifeCycles );

        /// <summary>
        /// Returns queues in the given life cycles whose names collide within the same scope.
        /// </summary>
        ItemIdAndName[] GetQueuesContainingDuplicateNames( IEnumerable<long> inLifeCycleIds );

        /// <summary>
        /// Applies the names carried in the given queue items.
        /// </summary>
        void RenameQueues( IEnumerable<ItemIdAndName> queues );

        /// <summary>
        /// Duplicate action names are checked per scope, so one query exists per scope kind.
        /// </summary>
        ItemIdAndName[] GetActionsScopedToLifeCycleContainingDuplicateNames( IEnumerable<long> inLifeCycleIds );

        ItemIdAndName[] GetActionsScopedToApiTaskContainingDuplicateNames( IEnumerable<long> inApiTaskIds );

        ItemIdAndName[] GetActionsScopedToSystemTaskContainingDuplicateNames( IEnumerable<long> inSystemTaskIds );

        ItemIdAndName[] GetActionsScopedToSystemEventContainingDuplicateNames( IEnumerable<long> inSystemEventIds );

        /// <summary>
        /// Applies the names in the given items to actions from any of the four scope queries.
        /// </summary>
        void RenameActions( IEnumerable<ItemIdAndName> actions );

        /// <summary>
        /// Duplicate rule names are checked per scope, the same way as actions.
        /// </summary>
        ItemIdAndName[] GetRulesScopedToLifeCycleContainingDuplicateNames( IEnumerable<long> inLifeCycleIds );

        ItemIdAndName[] GetRulesScopedToApiTaskContainingDuplicateNames( IEnumerable<long> inApiTaskIds );

        ItemIdAndName[] GetRulesScopedToSystemTaskContainingDuplicateNames( IEnumerable<long> inSystemTaskIds );

        ItemIdAndName[] GetRulesScopedToSystemEventContainingDuplicateNames( IEnumerable<long> inSystemEventIds );

        /// <summary>
        /// Applies the names in the given items to rules from any scope query.
        /// </summary>
        void RenameRules( IEnumerable<ItemIdAndName> rules );

        /// <summary>
        /// Duplicate task list names are checked per scope, the same way as actions.
        /// </summary>
        ItemIdAndName[] GetTaskListsScopedToLifeCycleContainingDuplicateNames( IEnumerable<long> inLifeCycleIds );

        ItemIdAndName[] GetTaskListsScopedToApiTaskContainingDuplicateNames( IEnumerable<long> inApiTaskIds );

        ItemIdAndName[] GetTaskListsScopedToSystemTaskContainingDuplicateNames( IEnumerable<long> inSystemTaskIds );

        ItemIdAndName[] GetTaskListsScopedToSystemEventContainingDuplicateNames( IEnumerable<long> inSystemEventIds );

        /// <summary>
        /// Applies the names in the given items to task lists from any scope query.
        /// </summary>
        void RenameTaskLists( IEnumerable<ItemIdAndName> taskLists );

        /// <summary>
        /// Returns timers in the given life cycles whose names collide.
        /// </summary>
        ItemIdAndName[] GetTimersContainingDuplicateNames( IEnumerable<long> inLifeCycleIds );

        void RenameTimers( IEnumerable<ItemIdAndName> timers );

        /// <summary>
        /// Returns system tasks with duplicate names, checking all of them.
        /// </summary>
        ItemIdAndName[] GetSystemTasksContainingDuplicateNames();

        void RenameSystemTasks( IEnumerable<ItemIdAndName> systemTasks );

        /// <summary>
        /// Returns system events with duplicate names, checking all of them.
        /// </summary>
        ItemIdAndName[] GetSystemEventsContainingDuplicateNames();

        void RenameSystemEvents( IEnumerable<ItemIdAndName> systemEvents );

        #endregion

        #region Resequence TaskLists

        /// <summary>
        /// Returns IDs of task lists in the given life cycles whose child links repeat a sequence
        /// number.
        /// </summary>
        long[] GetTaskListsScopedToLifeCycleContainingDuplicateSequenceNumbers( IEnumerable<long> inLifeCycleIds );

        long[] GetTaskListsScopedToSystemTaskContainingDuplicateSequenceNumbers( IEnumerable<long> inSystemTaskIds );

        long[] GetTaskListsScopedToSystemEventContainingDuplicateSequenceNumbers( IEnumerable<long> inSystemEventIds );

        long[] GetTaskListsScopedToApiTaskContainingDuplicateSequenceNumbers( IEnumerable<long> inApiTaskIds );

        /// <summary>
        /// Renumbers the child links of each given task list so each sequence number is used once;
        /// the IDs may come from any scope query.
        /// </summary>
        void ResequenceTaskLists( IEnumerable<long> taskLists );

        #endregion
    }
}
