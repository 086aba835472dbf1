/*
 * Defines two kinds of diff value: keys that name which child group of a queue, rule, task list,
 * timer, transition, action or API task a diff entry belongs to, and the outcome of a comparison.
 */
namespace Meldanix.Configuration.Repository.Diff
{
    public enum DiffGroupKey
    {
        None = 0,
        Queue_LoadBalancingWork = 1,
        Queue_SystemWork = 2,
        Queue_UserWork = 3,
        Queue_AdhocTask = 4,
        Queue_WebAPITask = 5,
        Queue_Timer = 6,
        Queue_Transition = 7,
        ApprovalQueue_PreAssignmentWork = 8,
        ApprovalQueue_PostAssignmentWork = 9,
        Rule_OnTrue = 10,
        Rule_OnFalse = 11,
        TaskList_FilterRule = 12,
        TaskList_OnAbort = 13,
        TaskList_Task = 14,
        Timer_TaskList = 15,
        Queue_Event = 16,
        LifeCycle_Event = 17,
        Transition_PreTransition = 18,
        Transition_PostTransition = 19,
        Transition_PreRule = 20,
        Action_RuleTest = 21,
        ApiTask_OnFound = 22,
        ApiTask_OnNotFound = 23,
    }

    public enum DiffResultType
    {
        Equal = 0,
        /// <summary>
        /// Sits between Equal and NotEqual, so a result can say items match while their
        /// configuration still differs.
        /// </summary>
        EqualWithConfigurationDifferences = 1,
        NotEqual = 2,
    }
}
