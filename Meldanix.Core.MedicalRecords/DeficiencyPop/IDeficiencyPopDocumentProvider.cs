using System;
using System.Linq;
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

namespace Meldanix.Core.MedicalRecords.DeficiencyPop
{
	/// <summary>
	/// Loads documents for a chart together with their deficiencies, limited to the given document
	/// types.
	/// </summary>
	internal interface IDeficiencyPopDocumentProvider
	{
		/// <summary>
		/// Gets a list of documents and the associated deficiencies for those documents based on the document type and chart info.
		/// </summary>
		/// <param name="docTypeIDs">The document type IDs for which to find documents for.</param>
		/// <param name="chartID">The chart ID for which to find documents for.</param>
		IEnumerable<DeficiencyPopDocument> GetDocumentsWithDeficienciesByDocTypeIDsAndChartID(
			IEnumerable<long> docTypeIDs,
			long chartID);

		/// <summary>
		/// Returns a list of document type IDs that will be subject to deficiency analysis for a given facility.
		/// </summary>
		/// <param name="facilityID">The ID of the facility for which to return document types used in analysis.</param>
		IEnumerable<long> GetDocumentTypeIDsForAnalysisByFacility(long facilityID);
	}
}
