using Meldanix.Common;
using Meldanix.Core.FHIR.Logging;
using Meldanix.Logging;
using Microsoft.Owin.Logging;
using System;
using static Meldanix.Core.FHIR.IssueType;

namespace Meldanix.Core.FHIR.DocumentReference.Validation
{
	/// <inheritdoc />
	public sealed class HashValidator : DocumentReferenceStoreValidatorBase
	{
		private readonly ILogger _logger;

		/// <param name="issueWriter">issue writer to record any problems that might occur</param>
		/// <param name="loggerFactory">for creating loggers to log messages</param>
		public HashValidator(IIssueWriter issueWriter, ILoggerFactory loggerFactory) : base(issueWriter)
		{
			Guard.VerifyArgumentNotNull(loggerFactory, nameof(loggerFactory));

			_logger = loggerFactory.Create(nameof(HashValidator));
			Guard.VerifyArgumentNotNull(_logger, nameof(_logger));
		}

		/// <inheritdoc />
		protected override bool IsValidInternal(IDocumentReferenceStoreProperties properties)
		{
			// No expected hash means nothing to check, so the request passes.
			if (properties.Optional.ExpectedHash.IsNullOrEmpty())
			{
				return true;
			}

			// Currently, we only support SHA1. That will need to change if we start supporting other hash algorithms
			var expectedMetadataHash = properties.Hash;
			// The comparison ignores case, so the expected hash must be the same Base64 text as
			// properties.Hash apart from letter case.
			if (!String.Equals(properties.Optional.ExpectedHash, expectedMetadataHash, StringComparison.OrdinalIgnoreCase))
			{
				//meldanix-code-ignore-next-line InjectLiteralsIntoResources
				_issueWriter.AddErrorIssue(_logger, $"Invalid hash value provided in request. The DocumentReference was not created.", Conflict);
				return false;
			}

			return true;
		}
	}
}
