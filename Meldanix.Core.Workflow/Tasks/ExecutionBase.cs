using Meldanix.Common;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks
{
	/// <summary>
	/// Abstract base for task executions
	/// </summary>
	/// <typeparam name="Tconfig"> type which implements task configuration </typeparam>
	/// <typeparam name="Tworkitem"> type which implements IWorkItem </typeparam>
	internal abstract partial class ExecutionBase<Tconfig, Tworkitem> : ITaskTypeExecution<Tconfig>
		where Tconfig : class, ITaskTypeConfiguration
		where Tworkitem : class, IWorkItem
	{
		/// <summary>
		/// Executes the task on a work item of the expected type
		/// </summary>
		/// <returns>A ExecutionResult detailing the result of the operation</returns>
		public abstract ExecutionResult Execute(ISession session, Tworkitem item, IQueue queue, Tconfig configuration, ITaskExecutionArgs args);

		/// <summary>
		/// Executes the task
		/// </summary>
		/// <returns>A ExecutionResult detailing the result of the operation</returns>
		ExecutionResult ITaskTypeExecution.Execute(ISession session, IWorkItem item, IQueue queue, object configuration, ITaskExecutionArgs args)
		{
			Guard.VerifyArgumentNotNull(session, nameof(session));
			Guard.VerifyArgumentNotNull(item, nameof(item));
			Guard.VerifyArgumentNotNull(configuration, nameof(configuration));
			Guard.VerifyArgumentNotNull(args, nameof(args));
			// The non-generic entry casts the untyped configuration to Tconfig, so a configuration
			// of another type fails here with an InvalidCastException before the typed entry runs.
			return ((ITaskTypeExecution<Tconfig>)this).Execute(session, item, queue, (Tconfig)configuration, args);
		}

		ExecutionResult ITaskTypeExecution<Tconfig>.Execute(ISession session, IWorkItem item, IQueue queue, Tconfig configuration, ITaskExecutionArgs args)
		{
			Guard.VerifyArgumentNotNull(session, nameof(session));
			Guard.VerifyArgumentNotNull(item, nameof(item));
			Guard.VerifyArgumentNotNull(configuration, nameof(configuration));
			Guard.VerifyArgumentNotNull(args, nameof(args));
			// The work item type is checked here instead of cast directly, so a mismatch reports
			// the task id, name and task type service rather than a bare cast failure.
			if (!(item is Tworkitem))
			{
				throw new System.Exception(string.Format("Invalid work item type for task [{0}] {1} ({2})", args.TaskID, args.TaskName, args.TaskTypeService.Name));
			}

			return Execute(session, (Tworkitem)item, queue, configuration, args);
		}

		/// <summary>
		/// Resume follows the same path as Execute: null checks, a cast to Tconfig, then the typed
		/// entry that checks the work item type.
		/// </summary>
		ExecutionResult ITaskTypeExecution.Resume(ISession session, IWorkItem item, IQueue queue, object configuration, ITaskExecutionArgs args, ISuspendedTask resumedTask)
		{
			Guard.VerifyArgumentNotNull(session, nameof(session));
			Guard.VerifyArgumentNotNull(item, nameof(item));
			Guard.VerifyArgumentNotNull(configuration, nameof(configuration));
			Guard.VerifyArgumentNotNull(args, nameof(args));
			// Only Resume requires resumedTask; Execute has no such argument.
			Guard.VerifyArgumentNotNull(resumedTask, nameof(resumedTask));
			return ((ITaskTypeExecution<Tconfig>)this).Resume(session, item, queue, (Tconfig)configuration, args, resumedTask);
		}

		ExecutionResult ITaskTypeExecution<Tconfig>.Resume(ISession session, IWorkItem item, IQueue queue, Tconfig configuration, ITaskExecutionArgs args, ISuspendedTask resumedTask)
		{
			Guard.VerifyArgumentNotNull(session, nameof(session));
			Guard.VerifyArgumentNotNull(item, nameof(item));
			Guard.VerifyArgumentNotNull(configuration, nameof(configuration));
			Guard.VerifyArgumentNotNull(args, nameof(args));
			Guard.VerifyArgumentNotNull(resumedTask, nameof(resumedTask));
			// Same type check as Execute, so a resumed task on the wrong kind of item fails with
			// the same message.
			if (!(item is Tworkitem))
			{
				throw new System.Exception(string.Format("Invalid work item type for task [{0}] {1} ({2})", args.TaskID, args.TaskName, args.TaskTypeService.Name));
			}

			return Resume(session, (Tworkitem)item, queue, configuration, args, resumedTask);
		}

		/// <summary>
		/// Resumes a suspended task on a work item of the expected type. Tasks that suspend
		/// override this; the base checks its arguments and throws NotImplementedException.
		/// </summary>
		/// <returns>A ExecutionResult detailing the result of the operation</returns>
		public virtual ExecutionResult Resume(ISession session, Tworkitem item, IQueue queue, Tconfig configuration, ITaskExecutionArgs args, ISuspendedTask resumedTask)
		{
			Guard.VerifyArgumentNotNull(session, nameof(session));
			Guard.VerifyArgumentNotNull(item, nameof(item));
			Guard.VerifyArgumentNotNull(configuration, nameof(configuration));
			Guard.VerifyArgumentNotNull(args, nameof(args));
			Guard.VerifyArgumentNotNull(resumedTask, nameof(resumedTask));
			throw new System.NotImplementedException();
		}
	}
}
