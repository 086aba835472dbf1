using System;

namespace Meldanix.Workflow.Core.TaskExecution
{
	/// <summary>
	/// This class contains all of the state required to execute a task list.
	/// </summary>
	/// <remarks>
	/// The TaskExecutorState class contains all of the state information needed to execute a task list. There
	/// are a few points during task list execution where a suspended task may be generated. The suspended
	/// task enables the document to be passed to the client and allows the client to return a result containing
	/// the task status as well as any executed work item transitions.
	/// TaskExecutorState is used to recreate the state of the task list so that the state appears seamlessly to
	/// callers of the task executor. When the TaskExecutorState contains a TaskListState there is a suspended
	/// task; when the value is null there is not a suspended task, and task execution starts from the
	/// beginning of a task list. The TaskListState contains state regarding the task list's execution state.
	/// Similarly, the TaskState contains more state related to the does have state information. They are
	/// maintained in a nested order so that when a task list is suspended, the task list state is valid and the
	/// task state contains state information about the child task.
	/// </remarks>
	internal class TaskExecutorState : IDisposable
	{
		/// <summary>
		/// The task list being executed. The instance is panelized so that is can be serialized and recreated.
		/// </summary>
		private readonly ITaskList _taskList;

		/// <summary>
		/// The execution state of the task list.
		/// </summary>
		private TaskListState _taskListState;

		/// <summary>
		/// The execution state of the current task being executed.
		/// </summary>
		private BaseState _taskState;

		/// <summary>
		/// Whether or not this class has been disposed.
		/// </summary>
		private bool _isDisposed;

		/// <summary>
		/// Initializes a new instance of the <see cref="TaskExecutorState"/> class. 
		/// </summary>
		/// <param name="taskList">The task list being executed.</param>
		public TaskExecutorState(ITaskList taskList)
		{
			// The task list is never replaced; the state fields below change as execution is
			// suspended and resumed.
			Shared.Guard.DoNotVerify(taskList);

			_taskList = taskList;
		}

		/// <summary>
		/// Gets the task list being executed.
		/// </summary>
		public ITaskList TaskList
		{
			get { return _taskList; }
		}

		/// <summary>
		/// Gets or sets the execution state of the task list.
		/// </summary>
		/// <remarks>
		/// If this is not null, then the task list was suspended. The next time task executor is invoked, this
		/// will cause the task execution to resume from a suspended state.
		/// </remarks>
		public TaskListState TaskListState
		{
			get { return _taskListState; }
			set { _taskListState = value; }
		}

		/// <summary>
		/// Gets or sets the execution state of the current task being executed.
		/// </summary>
		public BaseState TaskState
		{
			get { return _taskState; }
			set { _taskState = value; }
		}

		/// <summary>
		/// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
		/// </summary>
		/// <param name="disposing">
		/// A value indicating whether <see cref="Dispose(bool)"/> is being called from <see cref="Dispose()"/>.
		/// </param>
		protected virtual void Dispose(bool disposing)
		{
			if (_isDisposed)
			{
				return;
			}

			// Only the task state owns a disposable resource here; the task list state and the
			// task list are not disposed.
			if (disposing)
			{
				// Dispose the task state.
				if (_taskState != null)
				{
					_taskState.Dispose();
				}
			}

			// The flag makes a second Dispose call do nothing, so the task state is disposed at
			// most once through this object.
			_isDisposed = true;
		}

		/// <summary>
		/// Performs applications-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
		/// </summary>
		public void Dispose()
		{
			Dispose(true);
			// There is no finalizer in this class, but the call keeps derived classes from being
			// finalized again after an explicit dispose.
			GC.SuppressFinalize(this);
		}
	}
}
