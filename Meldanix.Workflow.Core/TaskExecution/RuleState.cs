/*
 * Holds a rule's progress between calls to RuleExecutor.Execute. The State and ExecutionResult it
 * inherits choose the next step and carry the rule's result.
 */
using Meldanix.Workflow.Shared;
using Meldanix.Workflow.Tasks;
using System.Collections.Generic;

namespace Meldanix.Workflow.Core.TaskExecution
{
    internal class RuleState : BaseState<RuleState.StateType>
    {
        public enum StateType
        {
            Breakpoint,
            ExecuteRule,
            ResumeRule,
            ExecuteTaskList,
            ExecuteOnTrueTaskListOnRelatedDocuments,
            AfterExecuteTaskList,
            StepBreakpoint,
            Finished
        }

        /// <summary>
        /// This is the work item that was current before related items were entered. It is non-null
        /// only while a related item is being processed.
        /// </summary>
        private IWorkItem _workItem = null;
        /// <summary>
        /// This is the enumerator over related items. It is advanced one item per call and kept
        /// here so that the loop resumes after each child list.
        /// </summary>
        private IEnumerator<IWorkItem> _relatedItems = null;

        public RuleState(StateType state, ExecutionResult taskResult)
            : base(state, taskResult)
        {
            Guard.DoNotVerify(taskResult);
        }

        public IWorkItem WorkItem
        {
            get
            {
                return _workItem;
            }
            set
            {
                _workItem = value;
            }
        }

        public IEnumerator<IWorkItem> RelatedItems
        {
            get
            {
                return _relatedItems;
            }
            set
            {
                _relatedItems = value;
            }
        }
    }
}
