using Meldanix.Logging.Audit;

namespace Meldanix.Workflow.Core.TaskExecution
{
	using System;
	using System.Collections.Generic;
	using Meldanix.Common.Core;
	using WorkflowUtils = Meldanix.Workflow.Core.WorkflowUtils;
	using Meldanix.Types;
	using Meldanix.Unity;
	using Services;
	using Meldanix.Workflow.Services;
	using SuspendedTasks;
	using Meldanix.Workflow.Core.Security;
	using Meldanix.Localization;
	using Meldanix.Workflow.Tasks;
	using Meldanix.Workflow.SuspendedTasks;
	using Meldanix.Workflow.TaskExecution;

	/// <summary>
	/// Can execute task lists.
	/// </summary>
	internal class TaskListExecutor
	{
		/// <summary>
		/// The session being used to execute.
		/// </summary>
		private readonly ISession _session;

		/// <summary>
		/// The task executor using this class for execution.
		/// </summary>
		private TaskExecutor _taskExecutor;

		/// <summary>
		///   Tracks whether or not the user completed the password prompt successfully.
		///   Passwords only need to be verified once, after that we can continue doing other executions
		///   because it is verified against the session and another password check is not necessary.
		/// </summary>
		private bool _passwordEntered;

		/// <summary>
		/// The HTML builder service, like the HTML Code block or the built-in
		/// breakpoints.
		/// </summary>
		private readonly IHTMLBuilderService _htmlBuilder;

		/// <summary>
		/// Initializes a new instance of the <see cref="TaskListExecutor"/> class. 
		/// </summary>
		/// <param name="taskExecutor">The task executor.</param>
		public TaskListExecutor(TaskExecutor taskExecutor)
		{
			Shared.Guard.VerifyArgumentNotNull(taskExecutor, nameof(taskExecutor));
			_session = taskExecutor.Session;
			_taskExecutor = taskExecutor;
			_htmlBuilder = ServiceProvider.GetRequiredService<IHTMLBuilderService>();
		}

		/// <summary>
		/// Executes a task list.
		/// </summary>
		/// <param name="taskList">The task list to execute.</param>
		/// <param name="executorState">The state of the task executor.</param>
		/// <param name="executionArgs">Information about the execution context.</param>
		/// <returns>The result of the execution.</returns>
		public ExecutionResult Execute(ITaskList taskList, TaskExecutorState executorState, ITaskExecutionArgs executionArgs)
		{
			Shared.Guard.DoNotVerify(taskList);
			Shared.Guard.DoNotVerify(executorState);
			Shared.Guard.DoNotVerify(executionArgs);
			using (WorkflowSecurityClearance.For(_session, _taskExecutor.CurrentWorkItem)
				.CreateUnmanagedClearance())
			{
				return InternalExecute(taskList, executorState, executionArgs);
			}
		}

		private bool CurrentTaskIsRule(out RuleState ruleState)
		{
			ruleState = _taskExecutor.CurrentState.TaskState as RuleState;
			return ruleState != null;
		}

		/// <summary>
		/// Executes a task list.
		/// </summary>
		/// <param name="taskList">The task list to execute.</param>
		/// <param name="executorState">The state of the task executor.</param>
		/// <param name="executionArgs">Information about the execution context.</param>
		/// <returns>The result of the execution.</returns>
		public ExecutionResult InternalExecute(ITaskList taskList, TaskExecutorState executorState, ITaskExecutionArgs executionArgs)
		{
			Shared.Guard.DoNotVerify(taskList);
			Shared.Guard.DoNotVerify(executorState);
			Shared.Guard.DoNotVerify(executionArgs);

			var result = ExecutionResult.None;
			var taskListState = executorState.TaskListState;
			// No saved state means a fresh start at task 0: the password prompt, then the
			// breakpoint, then the tasks, then the step breakpoint.
			if (executorState.TaskListState == null)
			{
				// Create a new state.
				if (taskList.Breakpoint)
				{
					taskListState = new TaskListState(TaskListState.StateType.Breakpoint, 0);
				}
				else
				{
					taskListState = new TaskListState(TaskListState.StateType.ExecuteTaskList, 0);
				}

				// Force password entry for documents
				// This has to be before the breakpoint, otherwise breakpoints do not work on validate rules
				if (taskList == _taskExecutor.InitialTaskList)
				{
					if (taskList.IsPasswordDocument)
					{
						taskListState = new TaskListState(TaskListState.StateType.PromptPassword, 0);
					}
					else if (taskList.IsPasswordTaskList && !_passwordEntered)
					{
						taskListState = new TaskListState(TaskListState.StateType.PromptPassword, 0);
					}
				}
			}
			else if (taskListState.ExecutionResult == ExecutionResult.BreakParentFinal)
			{
				if (CurrentTaskIsRule(out var ruleState) && ruleState.WorkItem != null)
				{
					taskListState.ExecutionResult = ExecutionResult.None;
				}
				else
				{
					return ExecutionResult.BreakParentFinal;
				}
			}
			else if (taskListState.ExecutionResult == ExecutionResult.BreakCurrentDocument)
			{
				if (CurrentTaskIsRule(out var ruleState) && ruleState.WorkItem != null)
				{
					taskListState.ExecutionResult = ExecutionResult.None;
				}
				else
				{
					return ExecutionResult.BreakCurrentDocument;
				}
			}

			// Each handler moves the state one step forward, so one call can pass through several
			// states until a result needs the caller.
			while (taskListState.State != TaskListState.StateType.Finished)
			{
				switch (taskListState.State)
				{
					case TaskListState.StateType.PromptPassword:
						result = ExecuteOrResumePromptPassword(taskList, taskListState, null);
						break;

					case TaskListState.StateType.PromptPasswordResume:
						result = ExecuteOrResumePromptPassword(taskList, taskListState, _taskExecutor.ResumeTask);
						break;

					case TaskListState.StateType.Breakpoint:
						result = ExecuteBreakpoint(taskList, taskListState, _taskExecutor.ResumeTask);
						break;

					case TaskListState.StateType.ExecuteTaskList:
						result = ExecuteOrResume(taskList, taskListState, null, executionArgs);
						break;

					case TaskListState.StateType.ResumeTaskList:
						result = ExecuteOrResume(taskList, taskListState, _taskExecutor.ResumeTask, executionArgs);
						break;

					case TaskListState.StateType.StepBreakpoint:
						result = ExecuteStepBreakpoint(taskList, taskListState);
						break;
				}

				// A resume task is used by the first handler that runs after a resume; clearing it
				// keeps later states in this loop from reading it as their own answer.
				_taskExecutor.ResumeTask = null;
				_taskExecutor.ResumeTaskState = null;

				// These results need the caller, either to run a child list, to answer a suspended
				// task or to act on a break or move, so the loop stops with the state saved at
				// this point.
				if (result.Type == ExecutionResultType.BreakCurrent ||
					result.Type == ExecutionResultType.BreakCurrentDocument ||
					result.Type == ExecutionResultType.BreakAllDocuments ||
					result.Type == ExecutionResultType.MoveAndDeleteFromPhase ||
					result.Type == ExecutionResultType.BreakAllForAllDocuments ||
					result.Type == ExecutionResultType.MoveAndCreateFromPhase ||
					result.Type == ExecutionResultType.MoveAndForkFromPhase ||
					result.Type == ExecutionResultType.MoveAndForkFromPhaseWithoutJoiningExistingFork ||
					result.Type == ExecutionResultType.SuspendedTask ||
					result.Type == ExecutionResultType.ExecuteChildTaskList)
				{
					break;
				}
			}

			// Only an unfinished list keeps its state; storing null makes the next call on this
			// executor state start the list again from the password or breakpoint step.
			executorState.TaskListState = taskListState.State == TaskListState.StateType.Finished ? null : taskListState;

			return result;
		}

		/// <summary>
		/// Executes or resumes the promptpassword task list.
		/// </summary>
		/// <param name="taskList">The task list to execute or resume.</param>
		/// <param name="taskListState">The state of the task list.</param>
		/// <param name="resumeTask">The task that is resuming task execution.</param>
		/// <returns>The result of the execution.</returns>
		private ExecutionResult ExecuteOrResumePromptPassword(ITaskList taskList, TaskListState taskListState, SuspendedTask resumeTask)
		{
			Shared.Guard.DoNotVerify(taskList);
			Shared.Guard.DoNotVerify(taskListState);
			Shared.Guard.DoNotVerify(resumeTask);

			var result = ExecutionResult.None;

			// Prompt for the password
			var promptForPassword = false;
			var passwordIncorrect = false;
			// A null resume task means the prompt is being shown for the first time; otherwise the
			// client has answered an earlier prompt.
			if (resumeTask == null)
			{
				promptForPassword = true;
			}
			else
			{
				// Resume
				if (resumeTask.Result == SuspendedTaskResult.BreakAllDocuments)
				{
					result = ExecutionResult.BreakAllForAllDocuments;
				}
				else
				{
					var verifyPasswordSuspendedTask = (VerifyPasswordSuspendedTask)SuspendedTaskConverter.ConvertToTypedSuspendedTask(resumeTask);
					var success = false;
					// The typed password is checked first, and the password equivalent is tried
					// only if that check fails, so either one alone is enough.
					if (!string.IsNullOrWhiteSpace(verifyPasswordSuspendedTask.Password))
					{
						var password = verifyPasswordSuspendedTask.Password;
						success = Meldanix.Core.User.VerifyPassword((Meldanix.Core.Session)_session, password);
					}

					if (!success && !string.IsNullOrWhiteSpace(verifyPasswordSuspendedTask.PasswordEquivalent))
					{
						var passwordEquivalent = verifyPasswordSuspendedTask.PasswordEquivalent;
						success = ((Meldanix.Core.Session)_session).User.VerifyPasswordEquivalent(passwordEquivalent);
					}

					if (success)
					{
						_passwordEntered = true;
						LogPasswordEntered(true);
						// A correct password moves on to the breakpoint state. That state goes on
						// to run the tasks even when the list has no breakpoint set.
						taskListState.State = TaskListState.StateType.Breakpoint;
					}
					else
					{
						LogPasswordEntered(false);
						promptForPassword = true;
						passwordIncorrect = true;
					}
				}
			}

			// If we need to prompt the user for the password do so
			if (promptForPassword)
			{
				// If the client cannot show the password form, execution throws rather than
				// running a protected list without a password.
				if (
					!WorkflowUtils.DoesClientSupportSuspendedTask(SuspendedTaskType.VerifyPassword,
						_taskExecutor.GetExecutionArgs()))
				{
					// We do not have an Session to use to get the password entry
					throw new TaskExecutionException("Attempt to execute password protected task list, but no UI is available");
				}
				// We cannot execute the task list, we need to get a password first
				// Send the suspended task to get the password
				var verifyPasswordSuspendedTask = new VerifyPasswordSuspendedTask(_taskExecutor.CurrentWorkItem);

				string html;
				if (passwordIncorrect)
				{
					html = Strings.GetString("STR_RC_WF_TL_PASSWORD_INVALID");
				}
				else
				{
					html = Strings.GetString("STR_RC_WF_TL_PASSWORD_PROTECTED");
				}

				verifyPasswordSuspendedTask.HTML = _htmlBuilder.CreatePasswordPromptForm(_session, html);
				verifyPasswordSuspendedTask.RetryingPassword = passwordIncorrect;

				result = new ExecutionResult(SuspendedTaskConverter.ConvertFromTypedSuspendedTask(_session, verifyPasswordSuspendedTask));
				// The next call brings the client's answer back into PromptPasswordResume, so a
				// wrong password repeats the prompt with the invalid-password text.
				taskListState.State = TaskListState.StateType.PromptPasswordResume;
			}

			return result;
		}

		/// <summary>
		/// Executes or resumes the breakpoint for a task list.
		/// </summary>
		/// <param name="taskList">The task list to execute or resume.</param>
		/// <param name="taskListState">The state of the task list.</param>
		/// <param name="resumeTask">The task that is resuming task execution.</param>
		/// <returns>The result of the execution.</returns>
		private ExecutionResult ExecuteBreakpoint(ITaskList taskList, TaskListState taskListState, SuspendedTask resumeTask)
		{
			Shared.Guard.DoNotVerify(taskList);
			Shared.Guard.DoNotVerify(taskListState);
			Shared.Guard.DoNotVerify(resumeTask);

			var result = ExecutionResult.None;

			// If there is no suspended task and the task list has a breakpoint set,
			// execute the breakpoint, otherwise, indicate that the task list execution should continue.
			if (resumeTask == null)
			{
				// Temporary task lists never stop at a breakpoint, and neither does a client that
				// cannot handle one; both go straight to running the tasks.
				if (_taskExecutor.BreakpointsEnabled && !(taskList is TemporaryTaskList) &&
					WorkflowUtils.DoesClientSupportSuspendedTask(SuspendedTaskType.Breakpoint, _taskExecutor.GetExecutionArgs()))
				{
					var args = _taskExecutor.GetExecutionArgs();
					var breakpointSuspendedTask = new BreakpointSuspendedTask(_taskExecutor.CurrentWorkItem);
					breakpointSuspendedTask.TaskID = taskList.ID;
					breakpointSuspendedTask.TaskName = taskList.Name;
					breakpointSuspendedTask.LifeCycleID = taskList.LifeCycleID;
					breakpointSuspendedTask.LifeCycleName = args.Queue != null ? args.Queue.LifeCycle.Name : string.Empty;
					breakpointSuspendedTask.QueueID = args.Queue != null ? args.Queue.ID : 0;
					breakpointSuspendedTask.QueueName = args.Queue != null ? args.Queue.Name : string.Empty;
					breakpointSuspendedTask.TaskType = BreakpointSuspendedTask.TaskTypeEnum.TaskList;
					breakpointSuspendedTask.TaskTypeName = Strings.GetString("STR_RC_TASKLIST");
					_taskExecutor.AddTaskDebugInformation(breakpointSuspendedTask, taskList.LifeCycleID,
						_taskExecutor.CurrentWorkItem);

					// The state stays at Breakpoint, and the resume branch below brings back the
					// debug information and then runs the tasks.
					result =
						new ExecutionResult(SuspendedTaskConverter.ConvertFromTypedSuspendedTask(_session,
							breakpointSuspendedTask));
				}
				else
				{
					taskListState.State = TaskListState.StateType.ExecuteTaskList;
				}
			}
			else
			{
				// Resume: synchronize the debug information returned with the breakpoint.
				var breakpointState = (BreakpointSuspendedTask)SuspendedTaskConverter.ConvertToTypedSuspendedTask(resumeTask);
				_taskExecutor.SyncTaskDebugInformation(breakpointState, taskList.LifeCycleID, _taskExecutor.CurrentWorkItem);

				taskListState.State = TaskListState.StateType.ExecuteTaskList;
			}

			return result;
		}

		/// <summary>
		/// Executes or resumes the task list.
		/// </summary>
		/// <param name="taskList">The task list to execute or resume.</param>
		/// <param name="taskListState">The state of the task list.</param>
		/// <param name="resumeTask">The task that is resuming task execution.</param>
		/// <param name="executionArgs">Information about the execution context.</param>
		/// <returns>The result of the execution.</returns>
		private ExecutionResult ExecuteOrResume(ITaskList taskList, TaskListState taskListState, SuspendedTask resumeTask, ITaskExecutionArgs executionArgs)
		{
			Shared.Guard.DoNotVerify(taskList);
			Shared.Guard.DoNotVerify(taskListState);
			Shared.Guard.DoNotVerify(resumeTask);
			Shared.Guard.DoNotVerify(executionArgs);

			// Logging and the disabled check happen only on a real start: index 0, no resume task
			// and not a resume state.
			if (taskListState.TaskIndex == 0 && resumeTask == null && taskListState.State != TaskListState.StateType.ResumeTaskList)
			{
				if (taskList.LogExecution)
				{
					long queueId = executionArgs.Queue == null ? 0 : executionArgs.Queue.ID;
					taskList.LogTaskListExecution(_session, _taskExecutor.CurrentWorkItem, queueId);
				}

				if (taskList.IsDisabled)
				{
					Trace("Task list {0} is disabled", taskList);
					// A disabled list skips all of its tasks but still passes through the step
					// breakpoint before it finishes.
					taskListState.State = TaskListState.StateType.StepBreakpoint;
					return ExecutionResult.None;
				}
			}

			return ExecuteOrResumeImpl(taskList, taskListState, resumeTask, executionArgs);
		}

		private ExecutionResult ExecuteOrResumeImpl(ITaskList taskList, TaskListState taskListState, SuspendedTask resumeTask, ITaskExecutionArgs executionArgs)
		{
			Shared.Guard.DoNotVerify(taskList);
			Shared.Guard.DoNotVerify(taskListState);
			Shared.Guard.DoNotVerify(resumeTask);
			Shared.Guard.DoNotVerify(executionArgs);

			var result = ExecutionResult.None;

			// Iterate through all of the tasks...
			var tasks = taskList.Tasks;
			// If the saved index is already past the end, for example after a child list that was
			// the last task, the list counts as complete without looping.
			var completedTaskList = taskListState.TaskIndex >= tasks.Count;
			for (var i = taskListState.TaskIndex; i < tasks.Count; i++)
			{
				taskListState.TaskIndex = i;
				var task = tasks[Meldanix.Common.OnBaseUtility.ConvertToInt32(i)];

				if (_taskExecutor.WorkflowProperties.TaskExecutionDelay > 0)
				{
					Trace(
						"[TaskExecutionDelay] Sleeping for {0} milliseconds",
						_taskExecutor.WorkflowProperties.TaskExecutionDelay);
					// TaskExecutionDelay is in milliseconds and blocks this thread before every
					// task.
					System.Threading.Thread.Sleep(_taskExecutor.WorkflowProperties.TaskExecutionDelay);
				}

				// ... and execute the tasks.
				if (task is IAction)
				{
					result = _taskExecutor.ActionExecutor.Execute((IAction)task, _taskExecutor.CurrentState, executionArgs);
				}
				else if (task is IRule)
				{
					result = _taskExecutor.RuleExecutor.Execute((IRule)task, _taskExecutor.CurrentState, executionArgs);
				}
				else if (task is ITaskList)
				{
					// The index is moved past the child before the break, so resuming after the
					// child starts at the next task rather than running the child again.
					taskListState.TaskIndex = i + 1;
					_taskExecutor.PushNewTaskList((ITaskList)task, true);
					result = ExecutionResult.ExecuteChildTaskList;
				}

				// Set the documentTransitioned flag if this was a transition
				if ((result.Type == ExecutionResultType.BreakAllDocuments) && taskList.ContinueAfterTransition)
				{
					result = ExecutionResult.None;
				}
				if (result.Type == ExecutionResultType.BreakAllDocuments)
				{
					_taskExecutor.DocumentTransitioned = true;
				}
				else if (result.Type == ExecutionResultType.BreakAllForAllDocuments)
				{
					_taskExecutor.DocumentDeleted = true;
				}

				bool wasRule = task is IRule;
				if (wasRule)
				{
					var temporaryTaskList = taskList as TemporaryTaskList;
					if (temporaryTaskList != null)
					{
						temporaryTaskList.LastRuleResult = result;
					}

					// BreakOnSuccess and BreakOnFailure turn a rule's True or False result into
					// BreakCurrent, which ends only this list.
					if ((result == ExecutionResult.True && taskList.BreakOnSuccess) ||
						(result == ExecutionResult.False && taskList.BreakOnFailure))
					{
						if (taskList.BreakOnSuccess)
						{
							Trace("Stopping execution of task list {0} due to break on success", taskList);
						}
						else
						{
							Trace("Stopping execution of task list {0} due to break on failure", taskList);
						}
						result = ExecutionResult.BreakCurrent;
					}
				}

				// Check if we should execute a child task list...
				if (result.Type == ExecutionResultType.ExecuteChildTaskList)
				{
					taskListState.State = TaskListState.StateType.ResumeTaskList;
					break;
				}
				else if (result.Type == ExecutionResultType.BreakCurrentDocument ||
						result.Type == ExecutionResultType.BreakCurrent ||
						result.Type == ExecutionResultType.MoveAndForkFromPhase ||
						result.Type == ExecutionResultType.MoveAndForkFromPhaseWithoutJoiningExistingFork ||
						result.Type == ExecutionResultType.MoveAndCreateFromPhase ||
						result.Type == ExecutionResultType.MoveAndDeleteFromPhase ||
						result.Type == ExecutionResultType.BreakAllForAllDocuments ||
						result.Type == ExecutionResultType.BreakAllDocuments)
				{
					// The break result is held in the state and returned by the step breakpoint,
					// so the step breakpoint can still run before the caller sees it.
					taskListState.State = TaskListState.StateType.StepBreakpoint;
					taskListState.ExecutionResult = result;
					result = ExecutionResult.None;
					break;
				}
				else if (result.Type == ExecutionResultType.SuspendedTask)
				{
					// TL has a suspended task, stop execution and return the result as is. We want to resume the task list
					// after the client handles the suspended task (if the TL is on its first state item).
					taskListState.State = TaskListState.StateType.ResumeTaskList;
					break;
				}

				// Now delete the task state because we do not need it.
				if (_taskExecutor.CurrentState.TaskState != null)
				{
					_taskExecutor.CurrentState.TaskState.Dispose();
					_taskExecutor.CurrentState.TaskState = null;
				}

				if (i + 1 == tasks.Count)
				{
					completedTaskList = true;
				}
			}

			if (completedTaskList)
			{
				taskListState.State = TaskListState.StateType.StepBreakpoint;
				taskListState.ExecutionResult = result;
				result = ExecutionResult.None;
			}

			return result;
		}

		/// <summary>
		/// Executes or resumes the step breakpoint for a task list.
		/// </summary>
		/// <param name="taskList">The task list to execute or resume.</param>
		/// <param name="taskListState">The state of the task list.</param>
		/// <returns>The result of the execution.</returns>
		private ExecutionResult ExecuteStepBreakpoint(ITaskList taskList, TaskListState taskListState)
		{
			Shared.Guard.DoNotVerify(taskList);
			Shared.Guard.DoNotVerify(taskListState);

			var result = taskListState.ExecutionResult;

			// If there is no suspended task execute the step breakpoint,
			// otherwise, indicate that the task list execution should finish.
			if (_taskExecutor.ResumeTask != null)
			{
				// A resume task here is the client's answer to the step breakpoint, so the list
				// finishes with the saved result.
				taskListState.State = TaskListState.StateType.Finished;
			}
			else
			{
				if (_taskExecutor.StepBreakpointsEnabled && !(taskList is TemporaryTaskList) &&
					WorkflowUtils.DoesClientSupportSuspendedTask(SuspendedTaskType.StepBreakpoint, _taskExecutor.GetExecutionArgs()))
				{
					var args = _taskExecutor.GetExecutionArgs();
					var stepBreakpointSuspendedTask = new StepBreakpointSuspendedTask(_taskExecutor.CurrentWorkItem);
					stepBreakpointSuspendedTask.TaskID = taskList.ID;
					stepBreakpointSuspendedTask.TaskName = taskList.Name;
					stepBreakpointSuspendedTask.LifeCycleID = taskList.LifeCycleID;
					stepBreakpointSuspendedTask.LifeCycleName = args.Queue != null ? args.Queue.LifeCycle.Name : string.Empty;
					stepBreakpointSuspendedTask.QueueID = args.Queue != null ? args.Queue.ID : 0;
					stepBreakpointSuspendedTask.QueueName = args.Queue != null ? args.Queue.Name : string.Empty;
					stepBreakpointSuspendedTask.TaskType = StepBreakpointSuspendedTask.TaskTypeEnum.TaskList;
					stepBreakpointSuspendedTask.TaskTypeName = Strings.GetString("STR_RC_TASKLIST");

					result =
						new ExecutionResult(SuspendedTaskConverter.ConvertFromTypedSuspendedTask(_session,
							stepBreakpointSuspendedTask));

					// The state stays at StepBreakpoint, so the client's answer goes through the
					// branch above.
					taskListState.State = TaskListState.StateType.StepBreakpoint;
				}
				else
				{
					taskListState.State = TaskListState.StateType.Finished;
				}
			}

			return result;
		}

		/// <summary>
		/// Writes trace messages.
		/// </summary>
		/// <param name="message">The message to write.</param>
		/// <param name="args">The arguments to the message.</param>
		private void Trace(string message, params object[] args)
		{
			Shared.Guard.DoNotVerify(message);
			Shared.Guard.DoNotVerify(args);

			Meldanix.Workflow.Core.Trace.WorkflowTrace.GetWorkflowTrace(_session).Write(
				WorkflowTraceLevel.TaskExecution,
				(int)Meldanix.Workflow.Core.Trace.TaskExecutionLevel.TaskListExecutor,
				message,
				args);
		}

		/// <summary>
		/// Logs to the audit log that the user has entered a password for a password protected task list
		/// </summary>
		/// <param name="passwordValid">Whether or not the password is valid</param>
		private void LogPasswordEntered(bool passwordValid)
		{
			// The audit entry is written only when a queue is set and its logging is on. It
			// records the initial task list, since that is the only list that prompts.
			if (_taskExecutor.Queue != null &&
				!_taskExecutor.Queue.DisableLogging)
			{
				string messageString;
				if (passwordValid)
				{
					messageString = @"STR_RC_VALIDPASSWORDFORTASK";
				}
				else
				{
					messageString = @"STR_RC_NOVALIDPASSWORDFORTASK";
				}

				ServiceProvider.GetRequiredService<ITransactionLogService>().CreateEntry(
					_session,
					_taskExecutor.Queue.LifeCycleID,
					_taskExecutor.Queue.ID,
					_taskExecutor.CurrentWorkItem,
					ObjectType.PromptPassword,
					_taskExecutor.InitialTaskList.ID,
					_taskExecutor.InitialTaskList.Name,
					0L,
					0L,
					0u,
					messageString,
					true);
			}
		}
	}
}
