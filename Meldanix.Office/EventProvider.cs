using System;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using Meldanix.Logging;

namespace Meldanix.Office
{
	/// <summary>
	/// A base class for handling the Office connection point events and dispose
	/// of them for the office toolbar plugins.
	/// </summary>
	public abstract class EventProvider : IDisposable
	{
		//standard IDispose variables
		private bool _isDisposed = false;

		//connection points variables
		private Guid _diid = Guid.Empty;
		private IConnectionPoint _connectionPoint;
		private int _cookie = 0;

		#region interface COM utility
		/// <summary>
		/// User setable connection point type for event handling.
		/// </summary>
		protected Guid DIID
		{
			set { _diid = value; }
		}

		/// <summary>
		/// Standard initial setup to assign the connection point provider.
		/// </summary>
		protected void Init(object application)
		{
			// A derived class must assign DIID before calling Init, because FindConnectionPoint
			// needs the event interface id.
			if (_diid == Guid.Empty)
				throw new InvalidOperationException("You must set the disp id before initializing");

			// A nonzero cookie means the sink is already advised, so repeated Init calls do
			// nothing.
			if (_cookie != 0)
				return;

			// Failures are logged, not thrown. The cookie stays 0, so Teardown skips Unadvise and
			// Init can be called again. This object itself is the sink passed to Advise.
			try
			{
				((IConnectionPointContainer)application).FindConnectionPoint(ref _diid, out _connectionPoint);

				//advise our Event Sink we would like to watch for its dispIDs
				_connectionPoint.Advise(this, out _cookie);
			}
			catch (Exception ex)
			{
				DiagnosticsLogger.WriteError(ex);
			}
		}

		/// <summary>
		/// A try / catch release of the COM object and guaranteed setting to null.
		/// </summary>
		/// <param name="o"></param>
		protected void ComRelease(object o)
		{
			try
			{
				Marshal.ReleaseComObject(o);
			}
			catch
			{
				//nothing bad happens, it means there was an issue releasing, but acceptable
			}
			finally
			{
				// o is a local copy, so nulling it leaves the caller's reference untouched.
				o = null;
			}
		}

		/// <summary>
		/// Clears the connection points and dispose of the COM objects created.
		/// </summary>
		private void Teardown()
		{
			// Detach IConnectionPoint events 
			if (_cookie != 0)
			{
				_connectionPoint.Unadvise(_cookie);
				ComRelease(_connectionPoint);

				// ComRelease cannot clear the field through its by-value parameter, so the field
				// is cleared here.
				_connectionPoint = null;
				_cookie = 0;
			}
		}
		#endregion

		#region IDispose Implementation

		/// <summary>
		/// Handles the IDispose implementation to call the teardown for this class.
		/// </summary>
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Handles the Disposal of unmanaged objects for this class.
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{
			if (!_isDisposed)
			{
				//we need to cleanup our unmanaged 
				Teardown();
				_isDisposed = true;
			}
		}

		/// <summary>
		/// Releases the connection point when the object is finalized.
		/// </summary>
		~EventProvider()
		{
			// On the finalizer path, Teardown makes its COM calls on the finalizer thread.
			Dispose(false);
		}

		#endregion
	}
}
