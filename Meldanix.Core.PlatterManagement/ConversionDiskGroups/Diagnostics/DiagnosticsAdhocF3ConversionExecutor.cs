/*
 * Wraps another conversion executor so that each ad-hoc document conversion is framed as one
 * diagnostic session in the shared builder. The header records the document ID and the context's
 * correlation ID. The inner executor then runs, and the collected diagnostics are ended and
 * written to the logger only when it returns true. The inner result is returned unchanged.
 */
using System.Collections.Generic;
using Meldanix.PlatterManagement.F3;
using Microsoft.Extensions.Logging;

namespace Meldanix.Core.PlatterManagement.ConversionDiskGroups.Diagnostics
{
	/// <summary>
	/// An implementation of <see cref="IF3ConversionExecutor"/> which wraps another IF3ConversionExecutor
	/// and adds diagnostics for performing conversions on demand.
	/// </summary>
	internal class DiagnosticsAdhocF3ConversionExecutor : IF3ConversionExecutor
	{
		/// <summary>
		/// The {ItemNum} placeholder is filled from the header data entry of the same name listed
		/// in HeaderFormatKeys; CorrelationId is supplied in the data but is not named in the
		/// template.
		/// </summary>
		private static readonly string HeaderMessageTemplate = "Ad-hoc Conversion Completed Successfully for Document {ItemNum}";

		private static readonly string[] HeaderFormatKeys = { "ItemNum" };

		private readonly IF3Context _f3Context;
		private readonly IF3ConversionExecutor _inner;
		private readonly F3DiagnosticsBuilder _diagnosticsBuilder;
		private readonly ILogger _logger;

		public DiagnosticsAdhocF3ConversionExecutor(IF3Context f3Context, IF3ConversionExecutor inner,
			F3DiagnosticsBuilder diagnosticsBuilder, ILogger logger)
		{
			_f3Context = f3Context;
			_inner = inner;
			_diagnosticsBuilder = diagnosticsBuilder;
			_logger = logger;
		}

		/// <inheritdoc />
		public bool ProcessDocumentConversion(ConversionDocumentInfo conversionDocumentInfo)
		{
			var headerData = new Dictionary<string, object>()
			{
				{ "CorrelationId", _f3Context.OptionalInfo.LoggingInfo.CorrelationId },
				{ "ItemNum", conversionDocumentInfo.DocumentID }
			};
			_diagnosticsBuilder.BeginDiagnostic(HeaderMessageTemplate, HeaderFormatKeys, headerData);
			bool result = _inner.ProcessDocumentConversion(conversionDocumentInfo);
			if (result)
			{
				_diagnosticsBuilder.EndDiagnostic().WriteToLogger(_logger);
			}
			return result;
		}
	}
}
