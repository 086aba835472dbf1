/*
 * Base for background operations: the constructor snapshots the caller's Windows identity and
 * cultures, Start runs WorkerThread on a task, and WorkerThread reapplies that identity and
 * culture before calling the derived DoWork and then FinallyWork. Cancellation goes through a
 * shared token source that derived classes observe. Dispose cancels, waits for the task, then
 * releases it.
 */
using Meldanix.Impersonation;
using Meldanix.ReportingDashboards.Services;
using Microsoft.Extensions.Logging;
using System;
using System.Globalization;
using System.Threading;
using System.Threading.Tasks;

namespace Meldanix.Core.ReportServices
{
	public abstract class AsyncState : IDisposable
	{
		#region Fields

		protected readonly CancellationTokenSource _cancellationSignal = new CancellationTokenSource();
		private readonly WindowsIdentityImpersonationHelper _identity;
		private readonly CultureInfo _culture, _uiCulture;

		#endregion

		#region Protected Constructors

		/// <summary>
		/// Captured here, on the creating thread, because the task runs on a pool thread that would
		/// otherwise have its own identity and culture. StateID is the prefix followed by a new
		/// Guid.
		/// </summary>
		protected AsyncState(string stateIdPrefix)
		{
			this._identity = WindowsIdentityImpersonationHelper.Create();
			this._culture = Thread.CurrentThread.CurrentCulture;
			this._uiCulture = Thread.CurrentThread.CurrentUICulture;
			this.StateID = stateIdPrefix + Guid.NewGuid().ToString();
		}

		#endregion

		#region Public Properties

		public string StateID { get; protected set; }
		public Meldanix.ISession Session { get; protected set; }
		public bool IsCancellationRequested => this._cancellationSignal.IsCancellationRequested;

		/// <summary>
		/// Reads Task without a null check, so it is only valid after Start has run.
		/// </summary>
		public bool IsCompletedOrFaulted
		{
			get
			{
				var status = this.Task.Status;
				switch (status)
				{
					case TaskStatus.RanToCompletion:
					case TaskStatus.Faulted:
					case TaskStatus.Canceled:
						return true;

					default:
						return false;
				}
			}
		}

		public Exception Exception { get; protected set; }

		public Task Task { get; protected set; }

		#endregion Public Properties

		#region Public Methods

		public void CancelExecution()
		{
			if (this.Task != null && !this.IsCompletedOrFaulted)
			{
				this._cancellationSignal.Cancel();
			}
		}

		public override string ToString()
		{
			return this.StateID;
		}

		#endregion Public Methods

		#region Private Methods

		private void WorkerThread()
		{
			IDisposable identityhandle = null;

			try
			{
				identityhandle = this._identity.Impersonate();

				System.Threading.Thread.CurrentThread.CurrentCulture = this._culture;
				System.Threading.Thread.CurrentThread.CurrentUICulture = this._uiCulture;

				this.DoWork();
			}
			catch (Exception ex)
			{
				// An OperationCanceledException after cancellation was requested is logged as
				// information and swallowed, so the task ends as RanToCompletion. Any other
				// exception is logged and rethrown, which faults the task.
				if (IsCancellationRequested && ex is OperationCanceledException)
				{
					Module.Trace.Write(LogLevel.Information, Session,
						new LazyTraceMsg("{0}: request aborted: {1}", GetType().FullName, StateID));
				}
				else
				{
					Module.Trace.Write(Session, ex);

					throw;
				}
			}
			finally
			{
				// Runs before the impersonation handle is released, so derived cleanup still runs
				// under the captured identity, including after a failure or a cancellation.
				this.FinallyWork();

				identityhandle?.Dispose();
			}
		}

		#endregion

		#region Protected Methods

		protected AsyncState Start()
		{
			this.Task = Task.Factory.StartNew(WorkerThread);
			return this;
		}

		protected abstract void DoWork();

		protected abstract void FinallyWork();

		#endregion

		#region IDisposable Support

		private bool disposedValue = false;

		protected virtual void DisposeImpl()
		{
			// To be implemented in derived class
		}

		protected void Dispose(bool disposing)
		{
			if (!this.disposedValue)
			{
				if (disposing)
				{
					try
					{
						this.CancelExecution();
						// Waits for the worker so that DisposeImpl and disposal of the token
						// source do not overlap a running DoWork.
						this.Task?.Wait();
					}
					catch (Exception e)
					{
						if (!(e is OperationCanceledException && this.IsCancellationRequested))
						{
							Module.Trace.Write(e);
							throw;
						}
					}
					finally
					{
						DisposeImpl();

						this.Task?.Dispose();
						this._cancellationSignal.Dispose();
						this.Task = null;
					}
				}

				this.disposedValue = true;
			}
		}
		public void Dispose()
		{
			Dispose(true);
		}

		#endregion
	}
}
