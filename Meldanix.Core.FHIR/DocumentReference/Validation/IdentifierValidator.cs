using Meldanix.Common;
using Meldanix.Core.FHIR.Logging;
using Meldanix.Logging;
using Microsoft.Owin.Logging;
using static Meldanix.Core.FHIR.IssueType;


namespace Meldanix.Core.FHIR.DocumentReference.Validation
{
	/// <inheritdoc />
	public sealed class IdentifierValidator : DocumentReferenceStoreValidatorBase
	{
		private readonly IValidationRuleProvider _validationRuleProvider;
		private readonly ILogger _logger;

		/// <param name="issueWriter">issue writer to record any problems that might occur</param>
		/// <param name="validationRuleProvider">returns constaints on validating identifiers</param>
		/// <param name="loggerFactory">for creating loggers to log messages</param>
		public IdentifierValidator(IIssueWriter issueWriter, IValidationRuleProvider validationRuleProvider, ILoggerFactory loggerFactory) 
			: base(issueWriter)
		{
			Guard.VerifyArgumentNotNull(validationRuleProvider, nameof(validationRuleProvider));
			Guard.VerifyArgumentNotNull(loggerFactory, nameof(loggerFactory));

			_validationRuleProvider = validationRuleProvider;
			_logger = loggerFactory.Create(nameof(IdentifierValidator));
			Guard.VerifyArgumentNotNull(_logger, nameof(_logger));
		}

		/// <inheritdoc />
		protected override bool IsValidInternal(IDocumentReferenceStoreProperties properties)
		{
			// We want to know every problem instead of just the first one detected,
			// so an exception is not thrown or a ref/out param is not used.
			bool valid = true;
			// Null entries and null parts are skipped, and every over-long part adds its own issue
			// before the result is returned.
			foreach (var identifier in properties.Optional.Identifiers)
			{
				// A length exactly equal to the maximum is accepted; only a greater length fails.
				if ((identifier != null) && (identifier.System != null) &&
					(identifier.System.Length > _validationRuleProvider.MaximumIdentifierSystemLength))
				{
					//meldanix-code-ignore-next-line InjectLiteralsIntoResources
					_issueWriter.AddErrorIssue(_logger, $"The identifier system: '{identifier.System}' is longer than the maximum length of {_validationRuleProvider.MaximumIdentifierSystemLength} characters and cannot be processed.", Invalid);
					valid = false;
				}

				if ((identifier != null) && (identifier.Value != null) &&
					(identifier.Value.Length > _validationRuleProvider.MaximumIdentifierValueLength))
				{
					//meldanix-code-ignore-next-line InjectLiteralsIntoResources
					_issueWriter.AddErrorIssue(_logger, $"The identifier value: '{identifier.Value}' is longer than the maximum length of {_validationRuleProvider.MaximumIdentifierValueLength} characters and cannot be processed.", Invalid);
					valid = false;
				}
			}
			return valid;
		}
	}
}
