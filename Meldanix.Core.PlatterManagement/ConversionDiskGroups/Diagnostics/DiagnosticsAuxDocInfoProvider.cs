using Meldanix.ThirdPartyConversionFramework.Common.Interfaces;

namespace Meldanix.Core.PlatterManagement.ConversionDiskGroups.Diagnostics
{
	/// <summary>
	/// Wrapper class for IAuxDocInfoProvider implementations that adds diagnostics.
	/// </summary>
	internal class DiagnosticsAuxDocInfoProvider : IAuxDocInfoProvider
	{
		private IAuxDocInfoProvider _auxDocInfoProvider;

		private F3DiagnosticsBuilder _diagnosticsBuilder;

		/// <summary>
		/// Ctor
		/// </summary>
		/// <param name="auxDocInfoProvider">The auxDocInfoProvider to wrap.</param>
		/// <param name="diagnosticsBuilder">The diagnostic builder to write diagnostics to.</param>
		public DiagnosticsAuxDocInfoProvider(IAuxDocInfoProvider auxDocInfoProvider, F3DiagnosticsBuilder diagnosticsBuilder)
		{
			_auxDocInfoProvider = auxDocInfoProvider;
			_diagnosticsBuilder = diagnosticsBuilder;
		}

		/// <summary>
		/// See <see cref="IAuxDocInfoProvider.GatherAuxDocInfo"/> for documentation.
		/// </summary>
		public ConversionDocumentInfo GatherAuxDocInfo(ITPCFLogger logger)
		{
			// Stays null if the wrapped provider returns null.
			ConversionDocumentInfo result = null;

			_diagnosticsBuilder.PerformDiagnosticAction(
				F3DiagnosticEventType.GatherAuxDocInfo,
				"Gathered Auxiliary Document Info",
				() => { result = _auxDocInfoProvider.GatherAuxDocInfo(logger); });

			return result;
		}
	}
}
