using System.Collections.Generic;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using FenteLor;

namespace Meldanix.Core.Healthcare.DataAccess
{
		internal class MedicalRecordHistoryDataAccess
			: DataAccessBase
		{
			/// <summary>
			/// Constructor
			/// </summary>
			/// <param name="datasourceName">The HealthcareDocumentSystem datasource</param>
			internal MedicalRecordHistoryDataAccess(string datasourceName)
				: base(datasourceName)
			{
			}

			/// <summary>
			/// Gets the list of medical record ids containing the nonWildcardMedicalRecordNumbers or wildcardMedicalRecordNumbers in their history.
			/// </summary>
			/// <param name="nonWildcardMedicalRecordNumbers">The non-wildcard medical record numbers.</param>
			/// <param name="wildcardMedicalRecordNumbers">The wildcard medical record numbers.</param>
			/// <returns>The medical records containing the nonWildcardMedicalRecordNumbers or wildcardMedicalRecordNumbers in their history.</returns>
			internal IEnumerable<long> GetMedicalRecordIDsForMergedMedicalRecordNumbers(
				IEnumerable<string> nonWildcardMedicalRecordNumbers,
				IEnumerable<string> wildcardMedicalRecordNumbers)
			{
				var medicalSystemSettings = MedicalSystemSettings.GetMedicalSystemSettings(DataSourceName);
				var whereClause = new WhereClause();
				// Every number is joined with Or, so a record matches if any given number, exact
				// or pattern, appears in its history; with both inputs empty the where clause
				// holds no conditions.
				foreach (var nonWildcardMedicalRecordNumber in nonWildcardMedicalRecordNumbers)
				{
					whereClause.Add(medrechistory.Columns.PREVMEDREC, nonWildcardMedicalRecordNumber, Operator.EqualTo, Connector.Or);
				}

				foreach (var wildcardMedicalRecordNumber in wildcardMedicalRecordNumbers)
				{
					// Like lets the caller's own wildcard characters act as a pattern on previous
					// record numbers.
					whereClause.Add(medrechistory.Columns.PREVMEDREC, wildcardMedicalRecordNumber, Operator.Like, Connector.Or);
				}

				// Rows are capped at the configured search result limit, so with many matches some
				// record IDs may be left out.
				var medRecHistoryList = NewDataOperation().SelectList<MedicalRecordHistoryList>(whereClause, null,
					medicalSystemSettings.MaxChartSearchResultLimit);

				// Several history rows can point to one record, so the set keeps each record ID
				// once.
				var medicalRecordIds = new HashSet<long>();
				medicalRecordIds.AddRange(medRecHistoryList.Convert(mrnHistory => mrnHistory.MedicalRecordID));

				return medicalRecordIds;
			}
		}
}
