namespace Meldanix.Workflow.Core.TaskExecution
{
	using SuspendedTasks;

	/// <summary>
	/// Contains the execution state of a task list.
	/// </summary>
	internal class TaskListState : BaseState<TaskListState.StateType>
	{
		/// <summary>
		/// The index of the task within the task list to execute next.
		/// </summary>
		private long _taskIndex;

		/// <summary>
		/// Initializes a new instance of the <see cref="TaskListState"/> class. 
		/// </summary>
		/// <param name="state">The execution state.</param>
		/// <param name="taskIndex">The index of the next task to execute.</param>
		public TaskListState(StateType state, long taskIndex) : base(state)
		{
			Shared.Guard.DoNotVerify(taskIndex);

			// The index is a long, while task lists are indexed by int, so the executor converts
			// it before each lookup.
			_taskIndex = taskIndex;
		}

		/// <summary>
		/// Gets or sets the index of the task to execute next.
		/// </summary>
		public long TaskIndex
		{
			// After a child list is pushed, this already points at the task after the child, so
			// resuming continues from there.
			get { return _taskIndex; }
			set { _taskIndex = value; }
		}

		/// <summary>
		/// Enumerates the execution state of a task list.
		/// </summary>
		public enum StateType
		{
			/// <summary>
			/// Execute the prompt password task list.
			/// </summary>
			PromptPassword,

			/// <summary>
			/// Resume execution of the prompt password task list.
			/// </summary>
			PromptPasswordResume,

			/// <summary>
			/// Execute the breakpoint.
			/// </summary>
			Breakpoint,

			/// <summary>
			/// Execute the task list.
			/// </summary>
			ExecuteTaskList,

			/// <summary>
			/// Resume execution of the task list.
			/// </summary>
			ResumeTaskList,

			/// <summary>
			/// Execute the step breakpoint after the task list has executed.
			/// </summary>
			StepBreakpoint,

			/// <summary>
			/// Execution is finished.
			/// </summary>
			Finished
		}
	}
}
