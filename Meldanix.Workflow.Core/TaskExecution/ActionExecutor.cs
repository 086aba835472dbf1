/*
 * Runs one workflow action as a resumable state machine whose position is kept in an ActionState
 * stored on the TaskExecutorState between calls. Execute loops through the states: an optional
 * breakpoint, the pre-action rule, the rule's true or false task list, the action body, and a
 * closing step breakpoint. It stops at Finished, or when a step returns a result type that must go
 * back to the caller, such as a child task list, an error or a suspension. On resume, the
 * TaskExecutor's ResumeTask and ResumeTaskState go to whichever state was saved. Every rule or
 * action result passes through SuspendedTaskConverter before its outcome is tested.
 */
namespace Meldanix.Workflow.Core.TaskExecution {
    using System;
    using Meldanix.Workflow.Core.TaskExecution.SuspendedTasks;
    using Meldanix.Workflow.SuspendedTasks;
    using Meldanix.Workflow.Tasks;
    using Meldanix.Localization;
    using Meldanix.Workflow.Shared;

    internal class ActionExecutor {
        /// <summary>
        /// Taken from the TaskExecutor once and passed to every rule, action, converter and trace
        /// call.
        /// </summary>
        private readonly ISession _session;
        private readonly TaskExecutor _taskExecutor;        

        public ActionExecutor(TaskExecutor taskExecutor) {
            Guard.DoNotVerify(taskExecutor);
            _session = taskExecutor.Session;
            _taskExecutor = taskExecutor;
        }

        /// <summary>
        /// Advances the action as far as it can in one call and returns the last step's result. A
        /// non-null executorState.TaskState on return holds the position the next call continues
        /// from.
        /// </summary>
        public ExecutionResult Execute(IAction action, TaskExecutorState executorState, ITaskExecutionArgs executionArgs) {
            Guard.DoNotVerify(action);
            Guard.DoNotVerify(executorState);
            Guard.DoNotVerify(executionArgs);

            ExecutionResult currentActionResult = ExecutionResult.None;
            ActionState currentActionState = executorState.TaskState as ActionState;

            // A null TaskState means a fresh start; otherwise the saved ActionState picks up where
            // the last call stopped. Example: an action with Breakpoint set starts in Breakpoint,
            // and any other action starts in ExecutePreRuleTest.
            if (executorState.TaskState == null) {
                if (action.Breakpoint) {
                    currentActionState = new ActionState(ActionState.StateType.Breakpoint, ExecutionResult.None);
                } else {
                    currentActionState = new ActionState(ActionState.StateType.ExecutePreRuleTest, ExecutionResult.None);
                }
            }

            while(currentActionState.State != ActionState.StateType.Finished) {
                // The first state will try to execute a breakpoint if this action contains one.
                switch(currentActionState.State) {
                    case ActionState.StateType.Breakpoint:
                        currentActionResult = ExecuteBreakpoint(action, currentActionState, _taskExecutor.ResumeTask);
                        break;

                    case ActionState.StateType.ExecutePreRuleTest:
                        // A disabled action skips its pre-rule and body. It logs the execution
                        // only when LogExecution is set, then goes straight to the closing step
                        // breakpoint with False as this step's result.
                        if (action.IsDisabled) {
                            if (((IActionOrRule)action).LogExecution) {
                                ((IActionOrRule)action).LogTaskExecution(_session, _taskExecutor.CurrentWorkItem, executionArgs.WorkflowTrace, executionArgs.Queue);
                            }
                            currentActionState.State = ActionState.StateType.StepBreakpoint;
                            currentActionResult = ExecutionResult.False;
                        } else {
                            currentActionResult = ExecuteOrResumePreTestRule(action, currentActionState, null, null, executionArgs);
                        }
                        break;

                    case ActionState.StateType.ResumePreRuleTest:
                        currentActionResult = ExecuteOrResumePreTestRule(action, currentActionState, _taskExecutor.ResumeTask, _taskExecutor.ResumeTaskState, executionArgs);
                        break;

                    case ActionState.StateType.ExecutePreRuleTaskList:
                        currentActionResult = ExecutePreTestTaskList(action, currentActionState);
                        break;

                    case ActionState.StateType.ExecuteAction:
                        currentActionResult = ExecuteOrResume(action, currentActionState, null, null, executionArgs);
                        break;

                    case ActionState.StateType.ResumeAction:
                        currentActionResult = ExecuteOrResume(action, currentActionState, _taskExecutor.ResumeTask, _taskExecutor.ResumeTaskState, executionArgs);
                        break;

                    case ActionState.StateType.StepBreakpoint:
                        currentActionResult = ExecuteStepBreakpoint(action, currentActionState, _taskExecutor.ResumeTask);
                        break;
                }
                // Resume data belongs only to the state that was saved when execution suspended.
                // Clearing it here makes every later state in this loop run as a fresh execution
                // instead of resuming with stale data.
                _taskExecutor.ResumeTask = null;
                _taskExecutor.ResumeTaskState = null;

                // These result types are handed back to the caller, so the loop stops and the
                // current state is saved below. Other results, such as None, True or False, let
                // the loop go on to the next state.
                if (currentActionResult.Type == ExecutionResultType.ExecuteChildTaskList || 
                    currentActionResult.Type == ExecutionResultType.ApplyParentMetadata ||
                    currentActionResult.Type == ExecutionResultType.ApplyChildMetadata ||
                    currentActionResult.Type == ExecutionResultType.CompleteActivity ||
                    currentActionResult.Type == ExecutionResultType.ExecuteScript ||
                    currentActionResult.Type == ExecutionResultType.Advance ||
                    currentActionResult.Type == ExecutionResultType.AdvanceAndCompleteActivity ||
                    currentActionResult.Type == ExecutionResultType.AdvanceAndSetDueDateRelativeToLifeCycleItemDate ||
                    currentActionResult.Type == ExecutionResultType.Error ||
                    currentActionResult.Type == ExecutionResultType.SuspendExecution) {
                    break;
                }
            }

            // Once Finished, the state is dropped so the next call on this executorState starts
            // fresh.
            executorState.TaskState = currentActionState.State == ActionState.StateType.Finished ? null : currentActionState;

            return currentActionResult;
        }

        /// <summary>
        /// On a fresh pass, suspends at the action's breakpoint if breakpoints are enabled and the
        /// client supports breakpoint suspension. The state stays at Breakpoint so the resumed call
        /// lands back here; otherwise it moves on to the pre-rule with a None result.
        /// </summary>
        private ExecutionResult ExecuteBreakpoint(IAction action, ActionState actionState, SuspendedTask resumeTask) {
            Guard.DoNotVerify(action);
            Guard.DoNotVerify(actionState);
            Guard.DoNotVerify(resumeTask);

            ExecutionResult result = ExecutionResult.None;

            if (resumeTask == null) {
                if (_taskExecutor.BreakpointsEnabled && WorkflowUtils.DoesClientSupportSuspendedTask(SuspendedTaskType.Breakpoint, _taskExecutor.GetExecutionArgs())) {
                    ITaskExecutionArgs executionArgs = _taskExecutor.GetExecutionArgs();
                    BreakpointSuspendedTask suspendedTask = new BreakpointSuspendedTask(_taskExecutor.CurrentWorkItem);
                    suspendedTask.TaskID = action.ID;
                    suspendedTask.TaskName = action.Name;
                    suspendedTask.LifeCycleID = action.LifeCycleID;
                    // Without a queue, the names fall back to empty strings and the queue ID to 0.
                    suspendedTask.LifeCycleName = executionArgs.Queue != null ? executionArgs.Queue.LifeCycle.Name : String.Empty;
                    suspendedTask.QueueID = executionArgs.Queue != null ? executionArgs.Queue.ID : 0;
                    suspendedTask.QueueName = executionArgs.Queue != null ? executionArgs.Queue.Name : String.Empty;
                    suspendedTask.TaskType = BreakpointSuspendedTask.TaskTypeEnum.Action;
                    suspendedTask.TaskTypeName = Strings.GetString("STR_RC_ACTION");
                    _taskExecutor.AddTaskDebugInformation(suspendedTask, action.LifeCycleID, _taskExecutor.CurrentWorkItem);
                    result = new ExecutionResult(SuspendedTaskConverter.ConvertFromTypedSuspendedTask(_session, suspendedTask));
                } else {
                    actionState.State = ActionState.StateType.ExecutePreRuleTest;
                }
            } else {
                // On resume, the saved task must be a breakpoint task, because the cast throws
                // otherwise. Its debug information is synced back before the action continues to
                // the pre-rule.
                BreakpointSuspendedTask suspendedTask = (BreakpointSuspendedTask)SuspendedTaskConverter.ConvertToTypedSuspendedTask(resumeTask);
                _taskExecutor.SyncTaskDebugInformation(suspendedTask, action.LifeCycleID, _taskExecutor.CurrentWorkItem);
                actionState.State = ActionState.StateType.ExecutePreRuleTest;
            }

            return result;
        }

        /// <summary>
        /// This step also ends the action. When resumed, it returns the ExecutionResult stored on
        /// the state and sets Finished. When it does not suspend, it sets Finished and returns
        /// None, which replaces whatever result the previous step produced.
        /// </summary>
        private ExecutionResult ExecuteStepBreakpoint(IAction action, ActionState actionState, SuspendedTask resumeTask) {
            Guard.DoNotVerify(action);
            Guard.DoNotVerify(actionState);
            Guard.DoNotVerify(resumeTask);

            ExecutionResult result = ExecutionResult.None;

            if (resumeTask == null) {
                if (_taskExecutor.StepBreakpointsEnabled && WorkflowUtils.DoesClientSupportSuspendedTask(SuspendedTaskType.StepBreakpoint, _taskExecutor.GetExecutionArgs())) {
                    ITaskExecutionArgs executionArgs = _taskExecutor.GetExecutionArgs();
                    StepBreakpointSuspendedTask suspendedTask = new StepBreakpointSuspendedTask(_taskExecutor.CurrentWorkItem);
                    suspendedTask.TaskID = action.ID;
                    suspendedTask.TaskName = action.Name;
                    suspendedTask.LifeCycleID = action.LifeCycleID;
                    suspendedTask.LifeCycleName = executionArgs.Queue != null ? executionArgs.Queue.LifeCycle.Name : String.Empty;
                    suspendedTask.QueueID = executionArgs.Queue != null ? executionArgs.Queue.ID : 0;
                    suspendedTask.QueueName = executionArgs.Queue != null ? executionArgs.Queue.Name : String.Empty;
                    suspendedTask.TaskType = StepBreakpointSuspendedTask.TaskTypeEnum.Action;
                    suspendedTask.TaskTypeName = Strings.GetString("STR_RC_ACTION");
                    result = new ExecutionResult(SuspendedTaskConverter.ConvertFromTypedSuspendedTask(_session, suspendedTask));
                    // Stays in StepBreakpoint so the resumed call takes the else branch below.
                    actionState.State = ActionState.StateType.StepBreakpoint;
                } else {
                    actionState.State = ActionState.StateType.Finished;
                }
            } else {
                // In this class actionState.ExecutionResult is set only from a True or False
                // pre-rule outcome. Otherwise it is still the None the state was created with.
                result = actionState.ExecutionResult;
                actionState.State = ActionState.StateType.Finished;
            }

            return result;
        }

        /// <summary>
        /// Runs or resumes the pre-action rule and picks the next state from its outcome. Example:
        /// a rule returning False stores False on the state and moves to ExecutePreRuleTaskList. A
        /// suspension moves to ResumePreRuleTest, and any other result, such as an error, skips to
        /// StepBreakpoint. With no rule, or a disabled one, control goes straight to ExecuteAction.
        /// </summary>
        private ExecutionResult ExecuteOrResumePreTestRule(IAction action, ActionState actionState, SuspendedTask resumeTask, string resumeTaskState, ITaskExecutionArgs executionArgs) 
        {
            Guard.DoNotVerify(action);
            Guard.DoNotVerify(actionState);
            Guard.DoNotVerify(resumeTask);
            Guard.DoNotVerify(resumeTaskState);
            Guard.DoNotVerify(executionArgs);

            ExecutionResult currentPreActionResult = ExecutionResult.None;

            IRule preActionRule = action.PreActionRule;

            if (preActionRule == null) {
                actionState.State = ActionState.StateType.ExecuteAction;
            }
            else 
            {
                // Stays true on resume, since only a fresh pass checks IsDisabled.
                bool executed = true;

                if (resumeTask == null) {
                    executed = !preActionRule.IsDisabled;
                    if (executed) {
                        currentPreActionResult = preActionRule.Execute(_session, _taskExecutor.CurrentWorkItem, executionArgs);
                    }
                } else {
                    ISuspendedTask resumeTypedTask = SuspendedTaskConverter.ConvertToTypedSuspendedTask(resumeTask);
                    currentPreActionResult = preActionRule.Resume(_session, _taskExecutor.CurrentWorkItem, resumeTypedTask, resumeTaskState, executionArgs);
                }
                // Runs even when the rule was disabled, in which case it converts the initial
                // None.
                currentPreActionResult = SuspendedTaskConverter.ConvertFromTypedSuspendedTask(_session, currentPreActionResult);

                if (executed) {
                    if (currentPreActionResult == ExecutionResult.True || currentPreActionResult == ExecutionResult.False) {
                        actionState.ExecutionResult = currentPreActionResult;
                        actionState.State = ActionState.StateType.ExecutePreRuleTaskList;
                    } else if (currentPreActionResult.Type == ExecutionResultType.SuspendExecution) {
                        actionState.State = ActionState.StateType.ResumePreRuleTest;
                    } else {
                        actionState.State = ActionState.StateType.StepBreakpoint;
                    }
                } else {
                    // A disabled rule counts as True, so the action body runs and both of the
                    // rule's task lists are skipped.
                    currentPreActionResult = ExecutionResult.True;
                    actionState.State = ActionState.StateType.ExecuteAction;
                }
            }

            return currentPreActionResult;
        }

        /// <summary>
        /// Pushes the rule's true or false task list and returns ExecuteChildTaskList, which stops
        /// the loop in Execute. The next state is set before returning, so that when Execute is
        /// called again a True outcome continues to the action body and a False outcome skips to
        /// the step breakpoint.
        /// </summary>
        private ExecutionResult ExecutePreTestTaskList(IAction action, ActionState actionState)
        {
            Guard.DoNotVerify(action);
            Guard.DoNotVerify(actionState);

            IRule preActionRule = action.PreActionRule;

            ITaskList preActionTaskListToExecute;

            if (actionState.ExecutionResult == ExecutionResult.True) {
                preActionTaskListToExecute = preActionRule.OnTrueTaskList;
            } else {
                preActionTaskListToExecute = preActionRule.OnFalseTaskList;
            }

            if (actionState.ExecutionResult == ExecutionResult.True) {
                actionState.State = ActionState.StateType.ExecuteAction;
            } else {
                actionState.State = ActionState.StateType.StepBreakpoint;
            }

            _taskExecutor.PushNewTaskList(preActionTaskListToExecute, true);
            return ExecutionResult.ExecuteChildTaskList;
        }

        /// <summary>
        /// Runs or resumes the action body. A suspension leaves the state at ResumeAction so the
        /// resumed call returns here; any other result moves to StepBreakpoint.
        /// </summary>
        private ExecutionResult ExecuteOrResume(IAction action, ActionState actionState, SuspendedTask resumeTask, string resumeTaskState, ITaskExecutionArgs executionArgs) {
            Guard.DoNotVerify(action);
            Guard.DoNotVerify(actionState);
            Guard.DoNotVerify(resumeTask);
            Guard.DoNotVerify(resumeTaskState);
            Guard.DoNotVerify(executionArgs);

            ExecutionResult result;

            if (resumeTask == null) {
                // The work item current at first execution is kept on the state so a later resume
                // can restore it.
                actionState.WorkItem = _taskExecutor.CurrentWorkItem;
                result = action.Execute(_session, _taskExecutor.CurrentWorkItem, executionArgs);
            } else {
                ISuspendedTask resumeTypedTask = SuspendedTaskConverter.ConvertToTypedSuspendedTask(resumeTask);
                result = action.Resume(_session, _taskExecutor.CurrentWorkItem, resumeTypedTask, resumeTaskState, executionArgs);
                // When a resumed action returns None, the executor's current work item is reset to
                // the one saved before the first execution.
                if(result == ExecutionResult.None) {
                    _taskExecutor.CurrentWorkItem = actionState.WorkItem;
                }
            }
            result = SuspendedTaskConverter.ConvertFromTypedSuspendedTask(_session, result);

            if (result.Type == ExecutionResultType.SuspendExecution) {
                actionState.State = ActionState.StateType.ResumeAction;
            } else {
                actionState.State = ActionState.StateType.StepBreakpoint;
            }

           return result;
        }
        
        /// <summary>
        /// Writes a formatted message at Detailed level to the session's workflow trace.
        /// </summary>
        private void Trace(string message, params object[] args) {
            Guard.DoNotVerify(message);
            Guard.DoNotVerify(args);

            Meldanix.Workflow.Core.Trace.WorkflowTrace.GetWorkflowTrace(_session).Write(WorkflowTraceLevel.Detailed, 1, message, args);
        }
    }
}
