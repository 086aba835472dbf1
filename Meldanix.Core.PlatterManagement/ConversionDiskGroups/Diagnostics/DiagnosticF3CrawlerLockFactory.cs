namespace Meldanix.Core.PlatterManagement.ConversionDiskGroups.Diagnostics
{
	/// <summary>
	/// Factory which creates instances of locks which can be diagnostically traced and
	/// written to a provided <see cref="F3DiagnosticsBuilder"/>.
	/// </summary>
	internal class DiagnosticF3CrawlerLockFactory : IF3CrawlerLockFactory
	{
		private F3DiagnosticsBuilder _diagnosticsBuilder;

		private IF3CrawlerLockFactory _baseFactory;

		/// <summary>
		/// Ctor.
		/// </summary>
		/// <param name="diagnosticsBuilder">The builder to use</param>
		/// <param name="baseFactory"> The base factory to use</param>
		public DiagnosticF3CrawlerLockFactory(F3DiagnosticsBuilder diagnosticsBuilder, IF3CrawlerLockFactory baseFactory)
		{
			_diagnosticsBuilder = diagnosticsBuilder;
			_baseFactory = baseFactory;
		}
		/// <summary>
		/// Creates an instance of <see cref="IF3CrawlerLock"/>.
		/// </summary>
		/// <param name="documentId">The document to lock.</param>
		/// <returns>The diagnostic crawler lock.</returns>
		public virtual IF3CrawlerLock CreateF3CrawlerLock(long documentId)
		{
			// Every lock from the base factory is wrapped, so the lock it returns keeps its own
			// behaviour and only gains timing.
			return new DiagnosticF3CrawlerLock(_baseFactory.CreateF3CrawlerLock(documentId), _diagnosticsBuilder);
		}
	}
}
