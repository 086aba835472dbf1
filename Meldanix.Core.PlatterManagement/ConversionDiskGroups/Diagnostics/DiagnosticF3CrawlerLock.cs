using System;

namespace Meldanix.Core.PlatterManagement.ConversionDiskGroups.Diagnostics
{
	/// <summary>
	/// Decorator over standard F3 crawler lock which has the ability to record diagnostic
	/// information when a lock is acquired.
	/// </summary>
	internal class DiagnosticF3CrawlerLock : IF3CrawlerLock, IDisposable
	{
		/// <summary>
		/// Logging message when a lock is acquired.
		/// </summary>
		private const string LockAcquiredMessage = "Crawler Lock Acquired";

		private IF3CrawlerLock _f3CrawlerLock;

		private F3DiagnosticsBuilder _f3DiagnosticsBuilder;

		/// <summary>
		/// Ctor
		/// </summary>
		/// <param name="f3CrawlerLock">The F3 crawler lock to decorate.</param>
		/// <param name="f3DiagnosticsBuilder">F3DiagnosticsBuilder which we can write to.</param>
		public DiagnosticF3CrawlerLock(IF3CrawlerLock f3CrawlerLock, F3DiagnosticsBuilder f3DiagnosticsBuilder)
		{
			_f3CrawlerLock = f3CrawlerLock;
			_f3DiagnosticsBuilder = f3DiagnosticsBuilder;
		}

		/// <summary>
		/// See <see cref="IF3CrawlerLock.TryLockForCrawler"/> for documentation.
		/// </summary>
		public bool TryLockForCrawler()
		{
			bool isLocked = false;

			// The result is captured through the closure because the diagnostic action takes no
			// return value; if the action throws, false is never returned and the exception passes
			// out of the builder.
			Action document = () => { isLocked = _f3CrawlerLock.TryLockForCrawler(); };

			_f3DiagnosticsBuilder.PerformDiagnosticAction(
				F3DiagnosticEventType.CrawlerLock,
				LockAcquiredMessage,
				document);

			return isLocked;
		}

		/// <summary>
		/// See <see cref="IDisposable.Dispose"/> for documentation
		/// </summary>
		public void Dispose()
		{
			// Disposing the wrapper releases the wrapped lock.
			_f3CrawlerLock.Dispose();
		}
	}
}
