using System;

namespace Meldanix.Core.PlatterManagement.ConversionDiskGroups.Diagnostics
{
	/// <summary>
	/// Decorator over standard F3 document lock which has the ability to record diagnostic
	/// information when a lock is acquired.
	/// </summary>
	internal class DiagnosticF3DocumentLock : IF3DocumentLock, IDisposable
	{
		/// <summary>
		/// Logging message when a lock is acquired.
		/// </summary>
		private const string LockAcquiredMessage = "Document Lock Acquired";

		private IF3DocumentLock _f3DocumentLock;

		private F3DiagnosticsBuilder _f3DiagnosticsBuilder;

		/// <summary>
		/// Ctor
		/// </summary>
		/// <param name="f3DocumentLock">F3 document lock that we decorate.</param>
		/// <param name="f3DiagnosticsBuilder">F3DiagnosticsBuilder that we write diagnostic events to.</param>
		public DiagnosticF3DocumentLock(IF3DocumentLock f3DocumentLock, F3DiagnosticsBuilder f3DiagnosticsBuilder)
		{
			_f3DocumentLock = f3DocumentLock;
			_f3DiagnosticsBuilder = f3DiagnosticsBuilder;
		}

		/// <summary>
		/// See <see cref="IF3DocumentLock.TryLock"/> for docs.
		/// </summary>
		public bool TryLock()
		{
			bool isLocked = false;

			// As with the crawler lock, the lock outcome is carried out of the timed action
			// through a captured local.
			Action document = () => { isLocked = _f3DocumentLock.TryLock(); };

			_f3DiagnosticsBuilder.PerformDiagnosticAction(
				F3DiagnosticEventType.DocumentLock,
				LockAcquiredMessage,
				document);

			return isLocked;
		}

		/// <summary>
		/// See <see cref="IDisposable.Dispose"/> for documentation.
		/// </summary>
		public void Dispose()
		{
			// Disposing the wrapper releases the wrapped document lock.
			_f3DocumentLock.Dispose();
		}
	}
}
