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
using System.Linq;

namespace Meldanix.Core.MedicalRecords.DeficiencyPop
{
	/// <summary>
	/// Assists with retrieving deficiency data from the database.
	/// </summary>
	internal interface IDeficiencyPopAnalysisDataAccess
	{
		/// <summary>
		/// Returns documents with associated deficiencies by document type ID and chart ID.
		/// </summary>
		/// <param name="docTypeIDs">The document type IDs for which to find documents for.</param>
		/// <param name="chartID">The chart ID for which to find documents for.</param>
		IEnumerable<DeficiencyPopDocumentDataModel> GetDocumentsByDocTypeIDsAndChartID(
			IEnumerable<long> docTypeIDs,
			long chartID);

		/// <summary>
		/// Returns deficiencies grouped by document.
		/// </summary>
		/// <param name="documents">The documents for which to find deficiencies for.</param>
		ILookup<long, DocumentDeficiency> GetDeficienciesByDocuments(
			IEnumerable<DeficiencyPopDocumentDataModel> documents);

		/// <summary>
		/// Returns a list of document type IDs that are subject to deficiency analysis for a facility.
		/// </summary>
		/// <param name="facilityID">The ID of the facility to find document types for.</param>
		IEnumerable<long> GetDocumentTypeIDsForAnalysisByFacility(long facilityID);

		/// <summary>
		/// Returns a list of physicians based off the physician IDs found in a list of deficiencies
		/// </summary>
		/// <param name="deficiencies">An enumerableb of deficiencies</param>
		IReadOnlyDictionary<long, Physician> GetPhysiciansByPhysicianIDFromDeficiencies(
			IEnumerable<DocumentDeficiency> deficiencies);
	}
}
