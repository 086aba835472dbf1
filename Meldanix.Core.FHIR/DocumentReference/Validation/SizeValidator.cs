/*
 * Compares the stream length, measured when the properties were built, with the optional expected
 * size. The check passes whenever no expected size is supplied.
 */
using Meldanix.Common;
using Meldanix.Core.FHIR.Logging;
using Meldanix.Logging;
using Microsoft.Owin.Logging;
using static Meldanix.Core.FHIR.IssueType;

namespace Meldanix.Core.FHIR.DocumentReference.Validation
{
	/// <inheritdoc />
	public sealed class SizeValidator : DocumentReferenceStoreValidatorBase
	{
		private readonly ILogger _logger;

		/// <param name="issueWriter">issue writer to record any problems that might occur</param>
		/// <param name="loggerFactory">for creating loggers to log messages</param>
		public SizeValidator(IIssueWriter issueWriter, ILoggerFactory loggerFactory) : base(issueWriter)
		{
			Guard.VerifyArgumentNotNull(loggerFactory, nameof(loggerFactory));
			_logger = loggerFactory.Create(nameof(SizeValidator));
			Guard.VerifyArgumentNotNull(_logger, nameof(_logger));
		}

		/// <inheritdoc />
		protected override bool IsValidInternal(IDocumentReferenceStoreProperties properties)
		{
			// Only a missing value skips the check, so an ExpectedSize of 0 is still compared.
			if (!properties.Optional.ExpectedSize.HasValue)
			{
				return true;
			}

			var size = properties.Size;
			var expectedMetadataSize = properties.Optional.ExpectedSize.Value;
			// Only an exact match passes. For example, a 1024-byte stream with an expected size of
			// 1000 adds an Invalid issue and returns false.
			if (size != expectedMetadataSize)
			{
				//meldanix-code-ignore-next-line InjectLiteralsIntoResources
				_issueWriter.AddErrorIssue(_logger, $"Invalid size value provided in request. The DocumentReference was not created.", Invalid);
				return false;
			}

			return true;
		}
	}
}
