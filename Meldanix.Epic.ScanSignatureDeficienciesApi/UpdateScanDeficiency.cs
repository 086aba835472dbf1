using System.Collections.Generic;
using Meldanix.Core.MedicalRecords.Abstractions.DeficiencyAdapter;

namespace Meldanix.Epic.ScanSignatureDeficienciesApi
{
	/// <summary>
	/// Request body posted to the deficiency service as JSON.
	/// </summary>
	public sealed class UpdateScanDeficiencyRequest
	{
		/// <summary>
		/// A provider ID.
		/// </summary>
		public IEpicIdentifier UserID { get; set; }

		/// <summary>
		/// The documents.
		/// </summary>
		public IEnumerable<DocumentRequest> Documents { get; set; }
	}

	/// <summary>
	/// Response body; DocumentErrors may be null when the service returns none.
	/// </summary>
	public sealed class UpdateScanDeficiencyResponse
	{
		/// <summary>
		/// The document errors.
		/// </summary>
		public IEnumerable<DocumentError> DocumentErrors { get; set; }
	}
}
