using System;
using System.Runtime.Remoting;

namespace Meldanix.Unity
{
	/// <summary>
	/// Wrapper class for a <see cref="ICancelExecuteProxy"/>.
	/// </summary>
	/// <remarks>
	/// Do not use directly.
	/// </remarks>
	internal class CancelExecuteProxy : MarshalByRefObject, ICancelExecuteProxy, IDisposable
	{
		#region destructors
		/// <summary>
		/// Finalizes an instance of the <see cref="CancelExecuteProxy"/> class.
		/// </summary>
		~CancelExecuteProxy()
		{
			// An exception thrown from a finalizer would end the process, so any failure here is
			// swallowed.
			try
			{
				// false marks this as the finalizer path rather than an explicit Dispose.
				Dispose(false);
			}
			catch
			{
				//suppress ex
			}
		}
		#endregion
		#region Protected methods
		/// <summary>
		/// Releases unmanaged and - optionally - managed resources.
		/// </summary>
		/// <param name="isDisposing"><c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.</param>
		/// <remarks>
		/// This method must be implemented to disconnect the proxy.
		/// </remarks>
		protected virtual void Dispose(bool isDisposing)
		{
			// Ends the remoting link so remote callers stop reaching this object. Because the
			// lease never expires, only this releases it.
			RemotingServices.Disconnect(this);
		}
		#endregion
		#region Public properties

		/// <summary>
		/// Gets a value indicating whether this instance is cancelled.
		/// </summary>
		/// <value>
		/// 	<c>true</c> if this instance is cancelled; otherwise, <c>false</c>.
		/// </value>
		public bool IsCanceled { get; private set; }
		#endregion

		#region Public methods

		/// <summary>
		/// Has the Scan Server cancel the event call.
		/// </summary>
		public void Cancel()
		{
			// Only sets a flag. Running code must poll IsCanceled to stop.
			this.IsCanceled = true;
		}
		/// <summary>
		/// Disposes this instance.
		/// </summary>
		public void Dispose()
		{
			Dispose(true);
			// Skips the finalizer, because disconnecting has already been done.
			GC.SuppressFinalize(this);
		}

		#endregion

		#region Overrides of MarshalByRefObject
		/// <summary>
		/// Obtains a lifetime service object to control the lifetime policy for this instance.
		/// </summary>
		/// <returns>
		/// An object of type <see cref="T:System.Runtime.Remoting.Lifetime.ILease"/> used to control the lifetime policy for this instance. This is the current lifetime service object for this instance if one exists; otherwise, a new lifetime service object initialized to the value of the <see cref="P:System.Runtime.Remoting.Lifetime.LifetimeServices.LeaseManagerPollTime"/> property.
		/// </returns>
		public override object InitializeLifetimeService()
		{
			// A null lease means the object never expires. It stays reachable until Dispose
			// disconnects it.
			return null;
		}
		#endregion
	}
}
