/*
 * Runs one rule as a resumable state machine inside the task executor. Execute takes the rule's
 * saved RuleState from the executor state, or starts a new one, and steps through breakpoint, rule
 * evaluation or resume, pushing the on-true or on-false task list, looping over related items, and
 * a step breakpoint. It stops whenever a step yields an outcome the caller must handle, such as a
 * pushed child list, a suspension or an error. Unfinished state is saved so that the next call
 * continues where it stopped, and the executor's resume task and resume state are cleared after
 * every step.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Core.TaskExecution.SuspendedTasks;
using Meldanix.Workflow.Core.Trace;
using Meldanix.Workflow.SuspendedTasks;
using Meldanix.Workflow.Shared;
using System.Threading;
using Meldanix.Localization;

namespace Meldanix.Workflow.Core.TaskExecution
{
    internal class RuleExecutor
    {
        private readonly ISession _session;
        private readonly TaskExecutor _taskExecutor;

        /// <summary>
        /// The session is taken from the executor once here, so every rule call made by this
        /// instance uses the executor's session.
        /// </summary>
        public RuleExecutor(TaskExecutor taskExecutor)
        {
            Guard.DoNotVerify(taskExecutor);
            _session = taskExecutor.Session;
            _taskExecutor = taskExecutor;
        }

        /// <summary>
        /// A rule with a true result and no breakpoints runs like this. ExecuteRule evaluates to
        /// True and moves to ExecuteTaskList, which pushes OnTrueTaskList and returns
        /// ExecuteChildTaskList, ending this call. The next call starts at AfterExecuteTaskList,
        /// returns True and moves to StepBreakpoint, which finishes the rule.
        /// </summary>
        public ExecutionResult Execute(IRule rule, TaskExecutorState executorState, ITaskExecutionArgs executionArgs)
        {
            Guard.DoNotVerify(rule);
            Guard.DoNotVerify(executorState);
            Guard.DoNotVerify(executionArgs);

            var executionResult = ExecutionResult.None;
            // A null TaskState means a fresh start. Otherwise the RuleState saved by an earlier
            // call is continued.
            var state = executorState.TaskState as RuleState;
            if (executorState.TaskState == null)
            {
                if (rule.Breakpoint)
                {
                    state = new RuleState(RuleState.StateType.Breakpoint, ExecutionResult.None);
                }
                else
                {
                    state = new RuleState(RuleState.StateType.ExecuteRule, ExecutionResult.None);
                }
            }

            // Results not in the stop list below, such as None, True or False, let the loop run
            // the next step within the same call.
            while (state.State != RuleState.StateType.Finished)
            {
                switch (state.State)
                {
                    case RuleState.StateType.Breakpoint:
                        executionResult = ExecuteBreakpoint(rule, state, _taskExecutor.ResumeTask);
                        break;
                    case RuleState.StateType.ExecuteRule:
                        // A disabled rule is never evaluated and its task lists are skipped. It
                        // goes straight to the step breakpoint with a False result.
                        if (rule.IsDisabled)
                        {
                            if (rule.LogExecution)
                            {
                                rule.LogTaskExecution(
                                    _session,
                                    _taskExecutor.CurrentWorkItem,
                                    executionArgs.WorkflowTrace,
                                    executionArgs.Queue);
                            }

                            state.State = RuleState.StateType.StepBreakpoint;
                            state.ExecutionResult = ExecutionResult.False;
                            executionResult = ExecutionResult.False;
                        }
                        else
                        {
                            executionResult = ExecuteOrResume(
                                rule, state, null, null, executionArgs);
                        }
                        break;
                    case RuleState.StateType.ResumeRule:
                        executionResult = ExecuteOrResume(
                            rule, state, _taskExecutor.ResumeTask, _taskExecutor.ResumeTaskState, executionArgs);
                        break;
                    case RuleState.StateType.ExecuteTaskList:
                        executionResult = ExecuteRuleTaskList(rule, state);
                        break;
                    case RuleState.StateType.ExecuteOnTrueTaskListOnRelatedDocuments:
                        executionResult = ExecuteOnTrueTaskListOnRelatedItems(rule, state);
                        break;
                    case RuleState.StateType.AfterExecuteTaskList:
                        executionResult = state.ExecutionResult;
                        state.State = RuleState.StateType.StepBreakpoint;
                        break;
                    case RuleState.StateType.StepBreakpoint:
                        executionResult = ExecuteStepBreakpoint(rule, state, _taskExecutor.ResumeTask);
                        break;
                }

                // Resume data is meant only for the first step after a resume. Clearing it stops a
                // later step in the same call from reading a stale task; for example, a step
                // breakpoint reached later would otherwise finish at once instead of suspending.
                _taskExecutor.ResumeTask = null;
                _taskExecutor.ResumeTaskState = null;

                // ExecuteChildTaskList is in this list, so the loop stops after a list is pushed.
                // The next step already has its state set, and because these outcomes are
                // returned to the caller, state is saved below.
                if (executionResult.Type == ExecutionResultType.EndList ||
                    executionResult.Type == ExecutionResultType.ExecuteChildTaskList ||
                    executionResult.Type == ExecutionResultType.Passed ||
                    executionResult.Type == ExecutionResultType.ItemDeleted ||
                    executionResult.Type == ExecutionResultType.Failed ||
                    executionResult.Type == ExecutionResultType.Error ||
                    executionResult.Type == ExecutionResultType.Warning ||
                    executionResult.Type == ExecutionResultType.Canceled ||
                    executionResult.Type == ExecutionResultType.InProgress ||
                    executionResult.Type == ExecutionResultType.ServiceBroker ||
                    executionResult.Type == ExecutionResultType.SuspendedTask)
                {
                    break;
                }
            }

            // A finished rule leaves no state behind, so the next Execute on this executor state
            // starts over.
            executorState.TaskState = (state.State == RuleState.StateType.Finished) ? null : state;
            return executionResult;
        }

        /// <summary>
        /// A suspended breakpoint leaves the state at Breakpoint. When the task is resumed, the
        /// executor's ResumeTask is set, and this method syncs the debug information and moves on
        /// to ExecuteRule. If breakpoints are off, or the client cannot take a breakpoint
        /// suspension, the state moves to ExecuteRule and None is returned so the loop goes on.
        /// </summary>
        private ExecutionResult ExecuteBreakpoint(IRule rule, RuleState ruleState, SuspendedTask resumeTask)
        {
            Guard.DoNotVerify(rule);
            Guard.DoNotVerify(ruleState);
            Guard.DoNotVerify(resumeTask);

            var executionResult = ExecutionResult.None;
            if (resumeTask == null)
            {
                if (_taskExecutor.BreakpointsEnabled &&
                    WorkflowUtils.DoesClientSupportSuspendedTask(SuspendedTaskType.Breakpoint, _taskExecutor.GetExecutionArgs()))
                {
                    var executionArgs = _taskExecutor.GetExecutionArgs();
                    var breakpointSuspendedTask = new BreakpointSuspendedTask(_taskExecutor.CurrentWorkItem);
                    breakpointSuspendedTask.TaskID = rule.ID;
                    breakpointSuspendedTask.TaskName = rule.Name;
                    breakpointSuspendedTask.LifeCycleID = rule.LifeCycleID;
                    // Without a queue, the names are empty strings and QueueID is 0.
                    breakpointSuspendedTask.LifeCycleName = executionArgs.Queue != null ? executionArgs.Queue.LifeCycle.Name : string.Empty;
                    breakpointSuspendedTask.QueueID = executionArgs.Queue != null ? executionArgs.Queue.ID : 0;
                    breakpointSuspendedTask.QueueName = executionArgs.Queue != null ? executionArgs.Queue.Name : string.Empty;
                    breakpointSuspendedTask.TaskType = BreakpointSuspendedTask.TaskTypeEnum.Rule;
                    breakpointSuspendedTask.TaskTypeName = Strings.GetString("STR_RC_RULE");

                    _taskExecutor.AddTaskDebugInformation(
                        breakpointSuspendedTask,
                        rule.LifeCycleID,
                        _taskExecutor.CurrentWorkItem);

                    executionResult = new ExecutionResult(SuspendedTaskConverter.ConvertFromTypedSuspendedTask(
                        _session,
                        breakpointSuspendedTask));
                }
                else
                {
                    ruleState.State = RuleState.StateType.ExecuteRule;
                }
            }
            else
            {
                var breakpointSuspendedTask = (BreakpointSuspendedTask)SuspendedTaskConverter.ConvertToTypedSuspendedTask(resumeTask);
                _taskExecutor.SyncTaskDebugInformation(breakpointSuspendedTask, rule.LifeCycleID, _taskExecutor.CurrentWorkItem);
                ruleState.State = RuleState.StateType.ExecuteRule;
            }

            return executionResult;
        }

        /// <summary>
        /// The step breakpoint is the last step and returns the rule's stored result, not a new
        /// one. If it suspends, the state stays at StepBreakpoint. The later call with the resume
        /// task then returns the stored result and finishes.
        /// </summary>
        private ExecutionResult ExecuteStepBreakpoint(IRule rule, RuleState ruleState, SuspendedTask resumeTask)
        {
            Guard.DoNotVerify(rule);
            Guard.DoNotVerify(ruleState);
            Guard.DoNotVerify(resumeTask);

            var executionResult = ExecutionResult.None;
            if (resumeTask == null)
            {
                if (_taskExecutor.StepBreakpointsEnabled &&
                    WorkflowUtils.DoesClientSupportSuspendedTask(SuspendedTaskType.StepBreakpoint, _taskExecutor.GetExecutionArgs()))
                {
                    var executionArgs = _taskExecutor.GetExecutionArgs();
                    var stepBreakpointSuspendedTask = new StepBreakpointSuspendedTask(_taskExecutor.CurrentWorkItem);
                    stepBreakpointSuspendedTask.TaskID = rule.ID;
                    stepBreakpointSuspendedTask.TaskName = rule.Name;
                    stepBreakpointSuspendedTask.LifeCycleID = rule.LifeCycleID;
                    stepBreakpointSuspendedTask.LifeCycleName = executionArgs.Queue != null ? executionArgs.Queue.LifeCycle.Name : string.Empty;
                    stepBreakpointSuspendedTask.QueueID = executionArgs.Queue != null ? executionArgs.Queue.ID : 0;
                    stepBreakpointSuspendedTask.QueueName = executionArgs.Queue != null ? executionArgs.Queue.Name : string.Empty;
                    stepBreakpointSuspendedTask.TaskType = StepBreakpointSuspendedTask.TaskTypeEnum.Rule;
                    stepBreakpointSuspendedTask.TaskTypeName = Strings.GetString("STR_RC_RULE");

                    executionResult = new ExecutionResult(SuspendedTaskConverter.ConvertFromTypedSuspendedTask(
                        _session,
                        stepBreakpointSuspendedTask));
                    // Keeping StepBreakpoint means the resumed call comes back here and takes the
                    // branch with the resume task.
                    ruleState.State = RuleState.StateType.StepBreakpoint;
                }
                else
                {
                    executionResult = ruleState.ExecutionResult;
                    ruleState.State = RuleState.StateType.Finished;
                }
            }
            else
            {
                executionResult = ruleState.ExecutionResult;
                ruleState.State = RuleState.StateType.Finished;
            }

            return executionResult;
        }

        /// <summary>
        /// Resume is used only when the state is ResumeRule and a resume task is present. The
        /// result is then mapped to the next step. SuspendedTask leads to ResumeRule. True or False
        /// leads to ExecuteTaskList, with the result stored. Related documents lead to the
        /// related-items loop. Any other result goes to StepBreakpoint, and the stored result is
        /// left as it was.
        /// </summary>
        private ExecutionResult ExecuteOrResume(
            IRule rule, RuleState ruleState, SuspendedTask resumeTask, string resumeTaskState, ITaskExecutionArgs executionArgs)
        {
            Guard.DoNotVerify(rule);
            Guard.DoNotVerify(ruleState);
            Guard.DoNotVerify(resumeTask);
            Guard.DoNotVerify(resumeTaskState);
            Guard.DoNotVerify(executionArgs);

            ExecutionResult executionResult;
            if (resumeTask == null)
            {
                executionResult = rule.Execute(_session, _taskExecutor.CurrentWorkItem, executionArgs);
            }
            else
            {
                var convertedResumeTask = SuspendedTaskConverter.ConvertToTypedSuspendedTask(resumeTask);
                executionResult = rule.Resume(_session, _taskExecutor.CurrentWorkItem, convertedResumeTask, resumeTaskState, executionArgs);
            }

            executionResult = SuspendedTaskConverter.ConvertFromTypedSuspendedTask(_session, executionResult);
            // For example, a delay of 500 blocks this thread for 500 ms after every rule
            // evaluation or resume.
            if (_taskExecutor.WorkflowProperties.TaskExecutionDelay > 0)
            {
                Trace("[TaskExecutionDelay] Sleeping for {0} milliseconds", _taskExecutor.WorkflowProperties.TaskExecutionDelay);
                Thread.Sleep(_taskExecutor.WorkflowProperties.TaskExecutionDelay);
            }

            if (executionResult.Type == ExecutionResultType.SuspendedTask)
            {
                // The next Execute call will take the ResumeRule branch and pass in the executor's
                // resume task and state.
                ruleState.State = RuleState.StateType.ResumeRule;
            }
            else if (executionResult == ExecutionResult.True || executionResult == ExecutionResult.False)
            {
                ruleState.State = RuleState.StateType.ExecuteTaskList;
                ruleState.ExecutionResult = executionResult;
            }
            else if (executionResult.Type == ExecutionResultType.OnTrueTaskListOnRelatedDocuments)
            {
                ruleState.State = RuleState.StateType.ExecuteOnTrueTaskListOnRelatedDocuments;
                if (executionResult.RelatedItems != null)
                {
                    // When RelatedItems is null, an empty list's enumerator is stored. The related-items
                    // step reads it and its Current without a check, so that step needs a non-null
                    // enumerator whose Current is null before the first move.
                    ruleState.RelatedItems = executionResult.RelatedItems.Cast<IWorkItem>().GetEnumerator();
                }
                else
                {
                    ruleState.RelatedItems = new List<IWorkItem>().GetEnumerator();
                }

                // The stored result is True, so once the related items are done,
                // AfterExecuteTaskList returns True.
                ruleState.ExecutionResult = ExecutionResult.True;
            }
            else
            {
                ruleState.State = RuleState.StateType.StepBreakpoint;
            }

            return executionResult;
        }

        /// <summary>
        /// Any stored result other than True selects OnFalseTaskList. The state is set to
        /// AfterExecuteTaskList before the list is pushed, so that the call after the child list
        /// completes continues from there.
        /// </summary>
        private ExecutionResult ExecuteRuleTaskList(IRule rule, RuleState ruleState)
        {
            Guard.DoNotVerify(rule);
            Guard.DoNotVerify(ruleState);

            ITaskList taskList;
            if (ruleState.ExecutionResult == ExecutionResult.True)
            {
                taskList = rule.OnTrueTaskList;
            }
            else
            {
                taskList = rule.OnFalseTaskList;
            }

            ruleState.State = RuleState.StateType.AfterExecuteTaskList;
            _taskExecutor.PushNewTaskList(taskList, true);
            return ExecutionResult.ExecuteChildTaskList;
        }

        /// <summary>
        /// Each call handles one related item. It drops the previous item from the primary items,
        /// moves to the next one, saves the original work item on the first move, makes the item
        /// current and pushes OnTrueTaskList. With items A and B, the first call starts A, the
        /// second removes A and starts B, and the third removes B, restores the original item and
        /// moves on. With no items, the first call finds MoveNext false and moves on.
        /// </summary>
        private ExecutionResult ExecuteOnTrueTaskListOnRelatedItems(IRule rule, RuleState ruleState)
        {
            Guard.DoNotVerify(rule);
            Guard.DoNotVerify(ruleState);

            ExecutionResult executionResult;

            var items = ruleState.RelatedItems;
            // Current is null before the first MoveNext, so no item is removed on the first call.
            if (items.Current != null && ruleState.WorkItem != null)
            {
                _taskExecutor.GetExecutionArgs().RemovePrimaryItem(items.Current);
            }
            
            if (items.MoveNext())
            {
                var taskList = rule.OnTrueTaskList;
                _taskExecutor.PushNewTaskList(taskList, true);

                // This is set only once, so the saved item stays the work item the rule started on
                // and is not overwritten by a related item.
                if (ruleState.WorkItem == null)
                {
                    ruleState.WorkItem = _taskExecutor.CurrentWorkItem;
                }

                _taskExecutor.CurrentWorkItem = items.Current;
                _taskExecutor.GetExecutionArgs().AddPrimaryItem(_taskExecutor.CurrentWorkItem);

                executionResult = ExecutionResult.ExecuteChildTaskList;
            }
            else
            {
                // WorkItem is null here only if no related item was ever started. In that case the
                // current work item was never replaced.
                if (ruleState.WorkItem != null)
                {
                    _taskExecutor.CurrentWorkItem = ruleState.WorkItem;
                    ruleState.WorkItem = null;
                }

                ruleState.State = RuleState.StateType.AfterExecuteTaskList;
                executionResult = ExecutionResult.True;
            }

            return executionResult;
        }

        /// <summary>
        /// Writes a formatted message to the session's workflow trace at level All.
        /// </summary>
        private void Trace(string message, params object[] args)
        {
            Guard.DoNotVerify(message);
            Guard.DoNotVerify(args);

            WorkflowTrace.GetWorkflowTrace(_session).Write(WorkflowTraceLevel.All, 1, message, args);
        }
    }
}
