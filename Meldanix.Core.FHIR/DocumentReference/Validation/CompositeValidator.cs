using Meldanix.Common;
using Meldanix.Core.FHIR.Logging;
using System.Collections.Generic;
using System.Linq;

namespace Meldanix.Core.FHIR.DocumentReference.Validation
{
	/// <inheritdoc />
	public sealed class CompositeValidator : DocumentReferenceStoreValidatorBase
	{
		/// <summary>
		/// The list is copied once at construction, so later changes to the source sequence have no
		/// effect.
		/// </summary>
		private readonly IEnumerable<IDocumentReferenceStoreValidator> _validators;

		public CompositeValidator(IIssueWriter issueWriter, IEnumerable<IDocumentReferenceStoreValidator> validators)
			: base(issueWriter)
		{
			Guard.VerifyArgumentNotNull(validators, nameof(validators));

			// ReSharper disable once PossibleMultipleEnumeration
			// Validators collection will always be less than order of magnitude 10^1.
			// ToReadOnlyCollection produces a new List whether or not validators is immutable.
			_validators = validators.ToReadOnlyCollection();
		}

		/// <inheritdoc />
		protected override bool IsValidInternal(IDocumentReferenceStoreProperties properties)
		{
			// All stops at the first failing validator, so the later validators do not run or
			// write issues.
			return _validators.All(validator => validator.IsValid(properties));
		}
	}
}
