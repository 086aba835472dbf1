/*
 * Holds one action's position in ActionExecutor's state machine, plus the pre-rule outcome as
 * ExecutionResult and the work item captured before the body first runs, so a resume can restore
 * it.
 */
namespace Meldanix.Workflow.Core.TaskExecution
{
    using Meldanix.Workflow.Shared;
    using Meldanix.Workflow.Tasks;

    internal class ActionState : BaseState<ActionState.StateType>
    {
        public enum StateType
        {
            Breakpoint,

            ExecutePreRuleTest,
            ResumePreRuleTest,
            ExecutePreRuleTaskList,

            ExecuteAction,
            ResumeAction,

            StepBreakpoint,
            Finished
        }

        public ActionState(StateType state, ExecutionResult taskResult) : base(state, taskResult)
        {
            Guard.DoNotVerify(taskResult);
        }

        public IWorkItem WorkItem { get; set; }
    }
}
