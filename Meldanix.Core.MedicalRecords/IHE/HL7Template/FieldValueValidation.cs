using System;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using FenteLor;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using Meldanix.Common;
using Meldanix.Common.Core.MedicalRecords.IHE;
using Meldanix.Core.MedicalRecords.IHE.Base;
using Meldanix.Core.MedicalRecords.IHE.Data.Interfaces;
using Meldanix.Core.MedicalRecords.IHE.HL7Template.API.Interfaces;
using Meldanix.Core.MedicalRecords.IHE.Processing.Interfaces;

namespace Meldanix.Core.MedicalRecords.IHE.HL7Template
{
	/// <summary>
	/// Validates the count of field values before OnBase sends a message to a MR Repository.
	/// </summary>
	public class FieldValueValidation : CardinalityValidationBase<IFieldValueRelationship>
	{

		#region Constructors

		/// <summary>
		/// Message templates use four placeholders: position, field ID, template ID and keyword
		/// type.
		/// </summary>
		private static class ValidationErrors
		{
			private const string ErrorInvalidValue = "Item at position {0} with Field ID: {1}, Template ID: {2} using Keyword type: {3} contains a value that cannot be processed.";
			private const string ErrorExpectsZeroOrOne = "Item at position {0} with Field ID: {1}, Template ID: {2} using Keyword type: {3} expects zero or one value but many were found.";
			private const string ErrorNotEnoughValues = "Item at position {0} with Field ID: {1}, Template ID: {2} using Keyword type: {3} expects at least one value.";
			private const string ErrorValueAllEmpty = "Item at position {0} with Field ID: {1}, Template ID: {2} using Keyword type: {3} expects at least one value to be populated but none were found.";
			private const string ErrorValueSingleEmpty = "Item at position {0} with Field ID: {1}, Template ID: {2} using Keyword type: {3} expects one value but none were found.";
			private const string ErrorValueProhibited = "Item at position {0} with Field ID: {1}, Template ID: {2} using Keyword type: {3} prohibits any values from being processed.";
			private const string ErrorValueExactlyOne = "Item at position {0} with Field ID: {1}, Template ID: {2} using Keyword type: {3} requires one value but many were found.";

			private static readonly IReadOnlyDictionary<ValidationErrorType, string> _errors;

			static ValidationErrors()
			{
				_errors = new ReadOnlyDictionary<ValidationErrorType, string>(createErrorDictionary());
			}

			public static string BuildError(IDataAccessRoot root, CardinalityValidationBase<IFieldValueRelationship>.ValidationErrorType errorType, IFieldValueRelationship valueRelationship)
			{
				// Used when an error type has no entry, or when formatting the chosen template
				// throws.
				const string DefaultMessage = ErrorInvalidValue;

				try
				{
					string errorMessage = string.Empty;
					// Error types not added in createErrorDictionary fall back to the generic
					// invalid-value text.
					if(!_errors.TryGetValue(errorType, out errorMessage))
					{
						errorMessage = DefaultMessage;
					}
					return string.Format(CultureInfo.InvariantCulture, errorMessage,
						valueRelationship.FullFieldIdentifier, valueRelationship.ID, valueRelationship.TemplateID, valueRelationship.KeywordTypeID);
				}
				catch
				{
					return string.Format(CultureInfo.InvariantCulture, DefaultMessage,
						valueRelationship.FullFieldIdentifier, valueRelationship.ID, valueRelationship.TemplateID, valueRelationship.KeywordTypeID);
				}
			}

			/// <summary>
			/// Each error type may appear only once. Adding a duplicate key makes the static
			/// initializer throw, and every later use of ValidationErrors then fails.
			/// </summary>
			private static IDictionary<ValidationErrorType, string> createErrorDictionary()
			{
				var dictionary = new Dictionary<ValidationErrorType, string>();
				dictionary.Add(ValidationErrorType.ExpectsZeroOrOne, ErrorExpectsZeroOrOne);
				dictionary.Add(ValidationErrorType.NotEnoughValues, ErrorNotEnoughValues);
				dictionary.Add(ValidationErrorType.AllValuesEmpty, ErrorValueAllEmpty);
				dictionary.Add(ValidationErrorType.SingleValueEmpty, ErrorValueSingleEmpty);
				dictionary.Add(ValidationErrorType.ValuesProhibited, ErrorValueProhibited);
				dictionary.Add(ValidationErrorType.RequireExactlyOne, ErrorValueExactlyOne);
				return dictionary;
			}
		}

		/// <summary>
		/// Creates a new instance of <see cref="FieldValueValidation"/>.
		/// </summary>
		/// <param name="root">The data access root.</param>
		/// <param name="failedHandler">Handler to invoke before throwing an exception.</param>
		public FieldValueValidation(IDataAccessRoot root, IFailedValidation failedHandler)
			: base(root, failedHandler)
		{ }

		#endregion
		#region Methods
		/// <summary>
		/// 	Validates that a field has a proper value count. If validation fails for required number of values configured for a given field,
		///  this method function calls the <see cref="IHEStatusType.FieldValueNotFound">status handler</see>
		///  and throws a <see cref="IHEException"/> if configured.
		/// </summary>
		/// <param name="relationship">Any IFieldValueRelationship that needs to be validated.</param>
		public void ValidateRequiredMatch(IFieldValueRelationship relationship)
		{
			ValidateValues(Enumerable.Empty<string>(), relationship);
		}

		#endregion
		#region Base Implementation

		/// <summary>
		/// Handles any errors that may occur when validating field value counts.
		///</summary>
		///<param name="errorType">Error status that occurred.</param>
		/// <param name="valueRelation">Any IFieldValueRelationship that needs to be validated.</param>
		///<param name="status">The IHEStatusType associated with the error type.</param>
		protected override void HandleError(ValidationErrorType errorType, IFieldValueRelationship valueRelation, IHEStatusType status)
		{
			// Reports to the failure handler first, then always throws. Validation never continues
			// past an error.
			string error = ValidationErrors.BuildError(DataAccessRoot, errorType, valueRelation);

			FailedHandler.OnError(error, status);
			throw new RepositoryException(error, status);
		}
		#endregion
	}
}
