using Meldanix.Common;
using Meldanix.Core.FHIR.Logging;
using Microsoft.Owin.Logging;

namespace Meldanix.Core.FHIR.DocumentReference.Validation
{
    /// <summary>
    /// Validates that the unique identifier is valid.
    /// </summary>
    public sealed class UniqueIdentifierValidator : DocumentReferenceStoreValidatorBase
    {
        /// <summary>
        /// The <see cref="IValidationRuleProvider" />.
        /// </summary>
        private readonly IValidationRuleProvider _validationRuleProvider;

        /// <summary>
        /// The <see cref="ILogger" />.
        /// </summary>
        private readonly ILogger _logger;

        /// <summary>
        /// Initializes a new instance of the <see cref="UniqueIdentifierValidator" /> class.
        /// </summary>
        /// <param name="issueWriter">The <see cref="IIssueWriter" />.</param>
        /// <param name="validationRuleProvider">The <see cref="IValidationRuleProvider" />.</param>
        /// <param name="loggerFactory">The <see cref="ILoggerFactory" />.</param>
        public UniqueIdentifierValidator(
            IIssueWriter issueWriter,
            IValidationRuleProvider validationRuleProvider,
            ILoggerFactory loggerFactory)
            : base(issueWriter)
        {
            // The logger is created from the factory here, so it is checked after creation rather
            // than as an argument; a factory returning null fails construction instead of failing
            // on the first issue written.
            Guard.VerifyArgumentNotNull(validationRuleProvider, nameof(validationRuleProvider));
            Guard.VerifyArgumentNotNull(loggerFactory, nameof(loggerFactory));
            _validationRuleProvider = validationRuleProvider;
            _logger = loggerFactory.Create(nameof(UniqueIdentifierValidator));
            Guard.VerifyArgumentNotNull(_logger, nameof(_logger));
        }

        /// <summary>
        /// Validates the store this validator is responsible for.
        /// </summary>
        /// <param name="properties">The <see cref="IDocumentReferenceStoreProperties" />.</param>
        /// <returns>Whether properties is valid.</returns>
        protected override bool IsValidInternal(IDocumentReferenceStoreProperties properties)
        {
            // Create binary should not fail on staging table properties validation.
            if (!properties.RequiresUniqueIdentifier)
            {
                // Properties that do not require a unique identifier pass without any checks, so
                // callers that never supply one, such as the binary create path, are not rejected
                // here.
                return true;
            }

            // create operation must include unique identifier in request.
            if (properties.Optional.UniqueIdentifier == null)
            {
                // A missing identifier object is reported once and stops validation; the System
                // and Value checks below would otherwise dereference null.
                _issueWriter.AddErrorIssue(_logger, $"Unique identifier validation failed. Identifier cannot be empty. The request was not processed.", IssueType.Invalid);
                return false;
            }

            // validate the unique identifier.
            bool isValid = true;
            // When the identifier is invalid, both the System and Value checks below run, so a
            // request with both parts blank gets two issues rather than one.
            if (!properties.Optional.UniqueIdentifier.IsValidIdentifier())
            {
                isValid = false;
                if (string.IsNullOrWhiteSpace(properties.Optional.UniqueIdentifier.System))
                {
                    _issueWriter.AddErrorIssue(_logger, $"The unique identifier system cannot be empty.", IssueType.Invalid);
                }

                if (string.IsNullOrWhiteSpace(properties.Optional.UniqueIdentifier.Value))
                {
                    _issueWriter.AddErrorIssue(_logger, $"The unique identifier value cannot be empty.", IssueType.Invalid);
                }

                // This always returns false here, and the length checks are skipped, because an
                // empty System or Value has no meaningful length to compare.
                return isValid;
            }

            // Validate the lengths of unique identifier System and Value.
            if (properties.Optional.UniqueIdentifier.System.Length > _validationRuleProvider.MaximumUniqueIdentifierSystemLength)
            {
                // The limit comes from the stored column length, so an over-long System would fail
                // on insert; this reports it before any database work.
                _issueWriter.AddErrorIssue(_logger, $"The identifier system: '{properties.Optional.UniqueIdentifier.System}' is longer than the maximum length of {_validationRuleProvider.MaximumUniqueIdentifierSystemLength} characters and cannot be processed.", IssueType.Invalid);
                isValid = false;
            }

            // System and Value are checked independently so that both over-length issues can be
            // reported in one response.
            if (properties.Optional.UniqueIdentifier.Value.Length > _validationRuleProvider.MaximumUniqueIdentifierValueLength)
            {
                _issueWriter.AddErrorIssue(_logger, $"The identifier value: '{properties.Optional.UniqueIdentifier.Value}' is longer than the maximum length of {_validationRuleProvider.MaximumUniqueIdentifierValueLength} characters and cannot be processed.", IssueType.Invalid);
                isValid = false;
            }

            return isValid;
        }
    }
}
