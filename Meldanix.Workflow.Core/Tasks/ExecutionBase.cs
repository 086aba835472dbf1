/*
 * Two abstract base classes adapt the untyped ITaskTypeExecution contract to a typed configuration
 * and work item. Each entry point follows the same chain. First the untyped Execute or Resume
 * null-checks its arguments and casts the configuration. Then the typed explicit implementation
 * checks them again and confirms the work item type. Only then is the public overload that a
 * subclass provides called. ExecutionBaseAsync keeps this synchronous interface but runs
 * ExecuteAsync or ResumeAsync and blocks for the result, either directly or through a shared
 * factory bound to the default scheduler. Resume throws NotImplementedException unless a subclass
 * overrides it.
 */
using Meldanix.Workflow.Shared;
using Meldanix.Workflow.Tasks;
using System;
using System.Threading;
using System.Threading.Tasks;
using ITaskExecutionArgs = Meldanix.Workflow.Tasks.ITaskExecutionArgs;

namespace Meldanix.Workflow.Core.Tasks
{
	/// <summary>
	/// Base class for task type executions that validates the arguments and dispatches to a
	/// strongly typed configuration and work item.
	/// </summary>
	internal abstract class ExecutionBase<Tconfig, Tworkitem> : ITaskTypeExecution<Tconfig>
	where Tconfig : class, ITaskTypeConfiguration
	where Tworkitem : class
	{
		#region ITaskTypeExecution<Tconfig> Members

		/// <summary>
		/// Subclasses implement the task's work here. It is reached only after every argument
		/// except queue has been checked as non-null and item is known to be a Tworkitem.
		/// </summary>
		public abstract ExecutionResult Execute(ISession session, Tworkitem item, IQueue queue, Tconfig configuration, ITaskExecutionArgs args);
				
		#endregion

		#region ITaskTypeExecution Members

		/// <summary>
		/// Entry point for callers that hold only the untyped interface.
		/// </summary>
		ExecutionResult ITaskTypeExecution.Execute(ISession session, IWorkItem item, IQueue queue, object configuration, ITaskExecutionArgs args)
		{
			Guard.VerifyArgumentNotNull(session, "session");
			Guard.VerifyArgumentNotNull(item, "item");
			// The queue is passed through unchecked, so every overload down the chain, including
			// the subclass's Execute, may receive a null queue.
			Guard.DoNotVerify(queue);
			Guard.VerifyArgumentNotNull(configuration, "configuration");
			Guard.VerifyArgumentNotNull(args, "args");

			// The cast throws InvalidCastException when configuration is not a Tconfig. The
			// as-cast always succeeds because this class implements the typed interface, and it
			// routes to the explicit implementation below, so the work item type check still runs.
			return (this as ITaskTypeExecution<Tconfig>).Execute(session, item, queue, (Tconfig)configuration, args);
		}

		/// <summary>
		/// Callers holding the typed interface can reach this directly, which is why the argument
		/// checks are repeated here rather than left to the untyped entry point.
		/// </summary>
		ExecutionResult ITaskTypeExecution<Tconfig>.Execute(ISession session, IWorkItem item, IQueue queue, Tconfig configuration, ITaskExecutionArgs args)
		{

			Guard.VerifyArgumentNotNull(session, "session");
			Guard.VerifyArgumentNotNull(item, "item");
			Guard.DoNotVerify(queue);
			Guard.VerifyArgumentNotNull(configuration, "configuration");
			Guard.VerifyArgumentNotNull(args, "args");

			// The item is already known to be non-null, so this fails only on a type mismatch. The
			// message shows the task ID, the task name and the service name, which is blank when
			// TaskTypeService is null.
			if (item is Tworkitem == false)
				throw new Exception(string.Format("Invalid work item type for task [{0}] {1} ({2})", args.TaskID, args.TaskName, args.TaskTypeService?.Name));

			return this.Execute(session, (Tworkitem)item, queue, configuration, args);
		}

		/// <summary>
		/// Mirrors Execute but also requires the suspended task that is being resumed.
		/// </summary>
		ExecutionResult ITaskTypeExecution.Resume(ISession session, IWorkItem item, IQueue queue, object configuration, ITaskExecutionArgs args, ISuspendedTask resumedTask)
		{
			Guard.VerifyArgumentNotNull(session, "session");
			Guard.VerifyArgumentNotNull(item, "item");
			Guard.DoNotVerify(queue);
			Guard.VerifyArgumentNotNull(configuration, "configuration");
			Guard.VerifyArgumentNotNull(args, "args");
			Guard.VerifyArgumentNotNull(resumedTask, "resumedTask");

			// The same cast rule as Execute applies: a configuration of another type throws
			// InvalidCastException here.
			return (this as ITaskTypeExecution<Tconfig>).Resume(session, item, queue, (Tconfig)configuration, args, resumedTask);
		}

		ExecutionResult ITaskTypeExecution<Tconfig>.Resume(ISession session, IWorkItem item, IQueue queue, Tconfig configuration, ITaskExecutionArgs args, ISuspendedTask resumedTask)
		{

			Guard.VerifyArgumentNotNull(session, "session");
			Guard.VerifyArgumentNotNull(item, "item");
			Guard.DoNotVerify(queue);
			Guard.VerifyArgumentNotNull(configuration, "configuration");
			Guard.VerifyArgumentNotNull(args, "args");
			Guard.VerifyArgumentNotNull(resumedTask, "resumedTask");

			if (item is Tworkitem == false)
				throw new Exception(string.Format("Invalid work item type for task [{0}] {1} ({2})", args.TaskID, args.TaskName, args.TaskTypeService?.Name));

			return this.Resume(session, (Tworkitem)item, queue, configuration, args, resumedTask);
		}

		/// <summary>
		/// Default for task types that never suspend. After the argument checks it always throws
		/// NotImplementedException, so a subclass that can be resumed must override this.
		/// </summary>
		public virtual ExecutionResult Resume(ISession session, Tworkitem item, IQueue queue, Tconfig configuration, ITaskExecutionArgs args, ISuspendedTask resumedTask)
		{
			Guard.VerifyArgumentNotNull(session, "session");
			Guard.VerifyArgumentNotNull(item, "item");
			Guard.DoNotVerify(queue);
			Guard.VerifyArgumentNotNull(configuration, "configuration");
			Guard.VerifyArgumentNotNull(args, "args");
			Guard.VerifyArgumentNotNull(resumedTask, "resumedTask");

			throw new NotImplementedException();
		}
		
		#endregion
	}

    /// <summary>
    /// Base class for asynchronous task type executions that validates the arguments and dispatches
    /// to a strongly typed configuration and work item.
    /// </summary>
    internal abstract class ExecutionBaseAsync<TConfig, TWorkItem> : ITaskTypeExecution<TConfig>
        where TConfig : class, ITaskTypeConfiguration
        where TWorkItem : class
    {
        #region ITaskTypeExecution<Tconfig> Members

        /// <summary>
        /// The synchronous bridge always passes CancellationToken.None, so implementations are
        /// never cancelled through that path.
        /// </summary>
        public abstract Task<ExecutionResult> ExecuteAsync(
            ISession session,
            TWorkItem item,
            IQueue queue,
            TConfig configuration,
            ITaskExecutionArgs args,
            CancellationToken cancellationToken
        );

        #endregion

        #region ITaskTypeExecution Members

        /// <summary>
        /// Same validation and cast as in ExecutionBase; the difference lies in how the typed
        /// implementation waits for the asynchronous work.
        /// </summary>
        ExecutionResult ITaskTypeExecution.Execute(
            ISession session,
            IWorkItem item,
            IQueue queue,
            object configuration,
            ITaskExecutionArgs args
        )
        {
            Guard.VerifyArgumentNotNull(session, "session");
            Guard.VerifyArgumentNotNull(item, "item");
            Guard.DoNotVerify(queue);
            Guard.VerifyArgumentNotNull(configuration, "configuration");
            Guard.VerifyArgumentNotNull(args, "args");

            return (this as ITaskTypeExecution<TConfig>).Execute(session, item, queue, (TConfig)configuration, args);
        }

        ExecutionResult ITaskTypeExecution<TConfig>.Execute(
            ISession session,
            IWorkItem item,
            IQueue queue,
            TConfig configuration,
            ITaskExecutionArgs args
        )
        {
            Guard.VerifyArgumentNotNull(session, "session");
            Guard.VerifyArgumentNotNull(item, "item");
            Guard.DoNotVerify(queue);
            Guard.VerifyArgumentNotNull(configuration, "configuration");
            Guard.VerifyArgumentNotNull(args, "args");

            if (item is TWorkItem == false)
            {
                // Thrown before any asynchronous work starts, so no task is created for a
                // mismatched item.
                throw new Exception(
                    $"Invalid work item type for task [{args.TaskID}] {args.TaskName} ({args.TaskTypeService?.Name})"
                );
            }

            // Without a synchronization context or a non-default scheduler there is nothing for awaited
            // continuations to post back to, so blocking directly on the task cannot deadlock.
            if (SynchronizationContext.Current is null && TaskScheduler.Current == TaskScheduler.Default)
            {
                // GetAwaiter().GetResult() rethrows the task's own exception rather than wrapping
                // it in an AggregateException as Result or Wait would.
                return ExecuteAsync(
                        session,
                        (TWorkItem)item,
                        queue,
                        configuration,
                        args,
                        CancellationToken.None
                    )
                    .GetAwaiter()
                    .GetResult();
            }

            // Otherwise the work starts on a thread-pool thread through the default scheduler,
            // where no synchronization context is present. Awaits inside ExecuteAsync therefore do
            // not try to resume on the caller's blocked context. StartNew yields a task of a task,
            // and Unwrap gives the inner task whose result is waited for.
            return _taskFactory
                .StartNew(() => ExecuteAsync(
                        session,
                        (TWorkItem)item,
                        queue,
                        configuration,
                        args,
                        CancellationToken.None
                    )
                )
                .Unwrap()
                .GetAwaiter()
                .GetResult();
        }

        /// <summary>
        /// Follows the same path as Execute, adding the non-null check on resumedTask.
        /// </summary>
        ExecutionResult ITaskTypeExecution.Resume(
            ISession session,
            IWorkItem item,
            IQueue queue,
            object configuration,
            ITaskExecutionArgs args,
            ISuspendedTask resumedTask
        )
        {
            Guard.VerifyArgumentNotNull(session, "session");
            Guard.VerifyArgumentNotNull(item, "item");
            Guard.DoNotVerify(queue);
            Guard.VerifyArgumentNotNull(configuration, "configuration");
            Guard.VerifyArgumentNotNull(args, "args");
            Guard.VerifyArgumentNotNull(resumedTask, "resumedTask");

            return (this as ITaskTypeExecution<TConfig>).Resume(
                session,
                item,
                queue,
                (TConfig)configuration,
                args,
                resumedTask
            );
        }

        ExecutionResult ITaskTypeExecution<TConfig>.Resume(
            ISession session,
            IWorkItem item,
            IQueue queue,
            TConfig configuration,
            ITaskExecutionArgs args,
            ISuspendedTask resumedTask
        )
        {
            Guard.VerifyArgumentNotNull(session, "session");
            Guard.VerifyArgumentNotNull(item, "item");
            Guard.DoNotVerify(queue);
            Guard.VerifyArgumentNotNull(configuration, "configuration");
            Guard.VerifyArgumentNotNull(args, "args");
            Guard.VerifyArgumentNotNull(resumedTask, "resumedTask");

            if (item is TWorkItem == false)
            {
                throw new Exception(
                    $"Invalid work item type for task [{args.TaskID}] {args.TaskName} ({args.TaskTypeService?.Name})"
                );
            }

            // Same choice as in Execute: block directly when there is no context or custom
            // scheduler to deadlock on, otherwise move the work to the default scheduler.
            if (SynchronizationContext.Current is null && TaskScheduler.Current == TaskScheduler.Default)
            {
                return ResumeAsync(
                        session,
                        (TWorkItem)item,
                        queue,
                        configuration,
                        args,
                        resumedTask,
                        CancellationToken.None
                    )
                    .GetAwaiter()
                    .GetResult();
            }

            // If ResumeAsync is not overridden, its NotImplementedException is thrown inside the
            // StartNew delegate. That faults the outer task, and GetResult rethrows the exception.
            return _taskFactory
                .StartNew(() => ResumeAsync(
                        session,
                        (TWorkItem)item,
                        queue,
                        configuration,
                        args,
                        resumedTask,
                        CancellationToken.None
                    )
                )
                .Unwrap()
                .GetAwaiter()
                .GetResult();
        }

        /// <summary>
        /// The method is not marked async, so the default NotImplementedException is thrown at the
        /// moment of the call rather than returned in a faulted task. On the direct blocking path
        /// it propagates straight out of the call.
        /// </summary>
        public virtual Task<ExecutionResult> ResumeAsync(
            ISession session,
            TWorkItem item,
            IQueue queue,
            TConfig configuration,
            ITaskExecutionArgs args,
            ISuspendedTask resumedTask,
            CancellationToken cancellationToken
        )
        {
            Guard.VerifyArgumentNotNull(session, "session");
            Guard.VerifyArgumentNotNull(item, "item");
            Guard.DoNotVerify(queue);
            Guard.VerifyArgumentNotNull(configuration, "configuration");
            Guard.VerifyArgumentNotNull(args, "args");
            Guard.VerifyArgumentNotNull(resumedTask, "resumedTask");

            throw new NotImplementedException();
        }

        #endregion

        /// <summary>
        /// A dedicated factory is used because StartNew without an explicit scheduler would use
        /// TaskScheduler.Current, which on this path is not the default. Pinning
        /// TaskScheduler.Default keeps the work on the thread pool. As a static field of a generic
        /// class, one instance exists per closed generic type.
        /// </summary>
        private static readonly TaskFactory _taskFactory =
            new TaskFactory(
                CancellationToken.None,
                TaskCreationOptions.None,
                TaskContinuationOptions.None,
                TaskScheduler.Default
            );
    }
}
