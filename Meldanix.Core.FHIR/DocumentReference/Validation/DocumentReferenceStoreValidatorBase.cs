using Meldanix.Common;
using Meldanix.Core.FHIR.Logging;

namespace Meldanix.Core.FHIR.DocumentReference.Validation
{
	/// <inheritdoc />
	public abstract class DocumentReferenceStoreValidatorBase : IDocumentReferenceStoreValidator
	{
		protected readonly IIssueWriter _issueWriter;

		/// <param name="issueWriter">issue writer to record any problems that might occur</param>
		public DocumentReferenceStoreValidatorBase(IIssueWriter issueWriter)
		{
			Guard.VerifyArgumentNotNull(issueWriter, nameof(issueWriter));

			_issueWriter = issueWriter;
		}

		/// <inheritdoc />
		public bool IsValid(IDocumentReferenceStoreProperties properties)
		{
			// A null argument fails validation instead of throwing, so IsValidInternal
			// implementations may assume properties is not null.
			if (properties == null)
			{
				return false;
			}

			// Prevents potential exceptions and side effects.
			// ReSharper disable once AssignNullToNotNullAttribute
			return IsValidInternal(properties);
		}

		/// <summary>
		/// Method that defines the rules of the validator.
		/// </summary>
		/// <param name="properties">to verify</param>
		/// <returns>true if valid and passed validation; otherwise false</returns>
		protected abstract bool IsValidInternal(IDocumentReferenceStoreProperties properties);
	}
}
