using Meldanix.ConversionFrameworkPluginInterface;
using System.Collections.Generic;

namespace Meldanix.Core.PlatterManagement.ConversionDiskGroups.Diagnostics
{
	/// <summary>
	/// Implementation of <see cref="IConversionFileFinder"/> that wraps an existing object and is able to log
	/// diagnostic information about the process
	/// </summary>
	internal class DiagnosticsConversionFileFinder : IConversionFileFinder
	{
		private const string DiagnosticMessage = "Acquired Files To Convert";
		private readonly IConversionFileFinder _wrappedFileFinder;
		private readonly  F3DiagnosticsBuilder _diagnosticsBuilder;

		public DiagnosticsConversionFileFinder(IConversionFileFinder conversionFileFinder,  F3DiagnosticsBuilder diagnosticsBuilder)
		{
			_wrappedFileFinder = conversionFileFinder;
			_diagnosticsBuilder = diagnosticsBuilder;
		}

		/// <summary>
		/// Finds all the files to convert.
		/// </summary>
		/// <param name="adapter">Wrapper around a ConversionDocument object supplied by the caller.</param>
		/// <returns>List of source files</returns>
		public List<ISourceFileInfo> FindFilesToConvert(IConversionFileFinderConversionDocumentAdapter adapter)
		{
			// The empty list is replaced by the wrapped finder's result, which may itself be null.
			List<ISourceFileInfo> result = new List<ISourceFileInfo>();

			_diagnosticsBuilder.PerformDiagnosticAction(
				F3DiagnosticEventType.FindFilesToConvert,
				DiagnosticMessage,
				() => { result = _wrappedFileFinder.FindFilesToConvert(adapter); });

			return result;
		}
	}
}
