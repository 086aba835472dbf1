namespace Meldanix.Core.PlatterManagement.ConversionDiskGroups.Diagnostics
{
	/// <summary>
	/// Factory which produces document lock instances which can be diagnostically traced and
	/// written to a given <see cref="F3DiagnosticsBuilder"/>.
	/// </summary>
	internal class DiagnosticF3DocumentLockFactory : IF3DocumentLockFactory
	{
		private F3DiagnosticsBuilder _diagnosticsBuilder;

		private IF3DocumentLockFactory _baseFactory;

		/// <summary>
		/// Ctor
		/// </summary>
		/// <param name="diagnosticsBuilder">Diagnostics builder to write diag events to.</param>
		/// <param name="baseFactory">Base factory to use that has a created 'un-decorated' object.</param>
		public DiagnosticF3DocumentLockFactory(F3DiagnosticsBuilder diagnosticsBuilder, IF3DocumentLockFactory baseFactory)
		{
			_diagnosticsBuilder = diagnosticsBuilder;
			_baseFactory = baseFactory;
		}

		/// <summary>
		/// Creates an instance of type <see cref="IF3DocumentLock"/>
		/// </summary>
		public virtual IF3DocumentLock CreateF3DocumentLock(ILockHandlerConversionDocumentAdapter adapter)
		{
			// We need to call this through the _baseFactory and not directly.
			// That way the caller who requests a lock will get a LockHandlerF3DocumentLock.
			// We need a LockHandlerF3DocumentLock to perform proper locking.
			return new DiagnosticF3DocumentLock(_baseFactory.CreateF3DocumentLock(adapter), _diagnosticsBuilder);
		}
	}
}
