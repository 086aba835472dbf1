using System.Collections.Generic;
using Meldanix.Core.MedicalRecords.Abstractions.DeficiencyAdapter;

namespace Meldanix.Epic.ScanSignatureDeficienciesApi
{
	/// <summary>
	/// Represents a document error.
	/// </summary>
	public sealed class DocumentError : IError
	{
		/// <summary>
		/// The external id of the document in error.
		/// </summary>
		public string ExternalDocumentID { get; set; }

		/// <summary>
		/// The error code.
		/// </summary>
		public string ErrorCode { get; set; }

		/// <summary>
		/// A description of the error.
		/// </summary>
		public string Description { get; set; }
	}

	/// <summary>
	/// Represents a single document to be requested.
	/// </summary>
	public sealed class DocumentRequest
	{
		/// <summary>
		/// The external id of the document.
		/// </summary>
		public string ExternalDocumentID { get; set; }

		/// <summary>
		/// A list of providers who can perform an action.
		/// </summary>
		public IEnumerable<Provider> Providers { get; set; }

		/// <summary>
		/// The patient identifier.
		/// </summary>
		public IEpicIdentifier PatientID { get; set; }
	}

	/// <summary>
	/// Implements the Epic identifier. This object contains an identifier for a person (patient, provider, user) in Epic.
	/// </summary>
	public class EpicIdentifier : IEpicIdentifier
	{
		/// <summary>
		/// Creates a new instance of the <see cref="EpicIdentifier"/> class.
		/// </summary>
		/// <param name="id">The identifier. The identifier is the value that identifies the person in external medical record. Example value “123456”. Maximum length 20.</param>
		/// <param name="type">The type of identifier value. The type is used to resolve the identifier value to specific person in the external medical record.</param>
		public EpicIdentifier( string id, string type )
		{
			// No length or null checks are done here; the 20-character limit in the docs is not
			// enforced.
			ID = id;
			Type = type;
		}

		/// <summary>
		/// The identifier. The identifier is the value that identifies the person in external medical record. Example value “123456”. Maximum length 20.
		/// </summary>
		public string ID { get; }

		/// <summary>
		/// The type of identifier value. The type is used to resolve the identifier value to specific person in the external medical record.
		/// </summary>
		public string Type { get; }
	}

	/// <summary>
	/// Represents a Provider in Epic
	/// </summary>
	/// <remarks>Developers consuming Epic's API should use the Id and FHIR STU3 ID.
	/// IMPORTANT: While Epic may return other fields in this object. These are intended for 
	/// internal use only, therefore, the fields are not defined as part of 
	/// this entity class. A custom class definition will be needed for these fields to be returned.
	/// Additional fields are subject to change without notice.
	/// </remarks>
	public sealed class Provider
	{
		/// <summary>
		/// A provider identifier.
		/// </summary>
		public IEpicIdentifier ProviderID { get; set; }

		/// <summary>
		/// The <see cref="SignatureStatus"/> associated with the provider.
		/// </summary>
		public SignatureStatus SignatureStatus { get; set; }
	}
}
