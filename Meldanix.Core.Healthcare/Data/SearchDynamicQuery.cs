/*
 * Builds search WHERE clauses on top of DynamicQueryBase from typed search fields. Each method
 * selects the fields for one chart metadata type and files its clauses in _whereClauses under that
 * type. Alphanumeric and chart number values become LIKE clauses when they contain a wildcard and
 * equality clauses otherwise. The MPI and medical record number methods first run a separate query
 * against history tables to find rows whose previous number matches, then also constrain on the
 * current numbers found. SSNs are matched exactly, with hyphenated and plain variants added for
 * 11-character input.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare.QueryFields;
using Meldanix.Core.Healthcare.SearchFields;
using Meldanix.Core.Healthcare.Services;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using FenteLor;
using Schema = FenteLor;

namespace Meldanix.Core.Healthcare.Data
{
	public class SearchDynamicQuery : DynamicQueryBase<DateRangeSearchFieldValue>
	{
		/// <summary>
		/// Kept so the history subqueries run against the same database context and data source.
		/// </summary>
		private readonly DatabaseContext _databaseContext;

		public SearchDynamicQuery(DatabaseContext databaseContext)
			: base(databaseContext)
		{
			_databaseContext = databaseContext;
		}

		public override void AddAlphaNumericConstraint<T>(IEnumerable<QueryFieldBase> searchFields, ChartMetaDataType metaDataType, DatabaseColumn columnName)
		{
			IEnumerable<AlphaNumericSearchField> alphaNumericSearchFields = searchFields.GetFields<AlphaNumericSearchField>(metaDataType);
			// With no fields of this type, no clauses are added and the query is left unchanged.
			if (!alphaNumericSearchFields.HasItems())
			{
				return;
			}
			List<Meldanix.Data.DynamicQuery.Where> whereClauses = new List<Meldanix.Data.DynamicQuery.Where>();
			foreach (AlphaNumericSearchField searchField in alphaNumericSearchFields)
			{
				if (searchField.HasWildcard())
				{
					whereClauses.Add(Meldanix.Data.DynamicQuery.Where.Column(columnName).Like.ConstantValue(searchField.Value).End);
				}
				else
				{
					whereClauses.Add(Meldanix.Data.DynamicQuery.Where.Column(columnName).Equals.ConstantValue(searchField.Value).End);
				}
			}
			_whereClauses.AddRange(metaDataType, whereClauses);
		}

		public void AddCurrencyConstraint<T>(IEnumerable<QueryFieldBase> searchFields, ChartMetaDataType metaDataType, DatabaseColumn columnName) where T : DataObject, new()
		{
			// Only the field values are passed on; the base overload builds the clauses.
			base.AddCurrencyConstraint<T>(searchFields.GetFields<CurrencyQueryField>(metaDataType).Convert((CurrencyQueryField currency) => currency.Value), metaDataType, columnName);
		}

		/// <summary>
		/// Same LIKE-or-equals pattern as AddAlphaNumericConstraint, applied to chart number
		/// fields.
		/// </summary>
		public void AddChartNumberConstraint<T>(IEnumerable<QueryFieldBase> searchFields, ChartMetaDataType metaDataType, DatabaseColumn columnName) where T : DataObject, new()
		{
			IEnumerable<ChartNumberSearchField> chartNumberSearchFields = searchFields.GetFields<ChartNumberSearchField>(metaDataType);
			if (!chartNumberSearchFields.HasItems())
			{
				return;
			}
			List<Meldanix.Data.DynamicQuery.Where> whereClauses = new List<Meldanix.Data.DynamicQuery.Where>();
			foreach (ChartNumberSearchField searchField in chartNumberSearchFields)
			{
				if (searchField.HasWildcard())
				{
					whereClauses.Add(Meldanix.Data.DynamicQuery.Where.Column(columnName).Like.ConstantValue(searchField.Value).End);
				}
				else
				{
					whereClauses.Add(Meldanix.Data.DynamicQuery.Where.Column(columnName).Equals.ConstantValue(searchField.Value).End);
				}
			}
			_whereClauses.AddRange(metaDataType, whereClauses);
		}

		/// <summary>
		/// Matches by MPI number directly and also through merge history: the search values are
		/// matched against mpihistory's previous number, and the current mpinum values found are
		/// then matched against mpinumColumnName.
		/// </summary>
		public void AddMasterPatientIndexNumberConstraint<T>(IEnumerable<QueryFieldBase> searchFields, DatabaseColumn mpinumberColumnName, DatabaseColumn mpinumColumnName) where T : DataObject, new()
		{
			const ChartMetaDataType mpiNumberMetaDataType = ChartMetaDataType.MasterPatientIndexNumber;
			IEnumerable<AlphaNumericSearchField> searchFieldsForMpiNumbers = searchFields.GetFields<AlphaNumericSearchField>(mpiNumberMetaDataType);

			if (!searchFieldsForMpiNumbers.HasItems())
			{
				return;
			}
			// A separate query object keeps its clauses out of this query; ExecuteList below runs
			// it at once.
			var subQueryForMergedMrn = new SearchDynamicQuery(_databaseContext);
			subQueryForMergedMrn.Add(Meldanix.Data.DynamicQuery.Select.From<mpihistory>().End);
			subQueryForMergedMrn.AddAlphaNumericConstraint<mpihistory>(searchFields, mpiNumberMetaDataType, Schema.mpihistory.Columns.PREVMPINUMBER);

			var combinedWithMrnAlphaNumericSearchFields = new List<AlphaNumericSearchField>();
			foreach (AggregateDataObject aggregateDataObject in subQueryForMergedMrn.ExecuteList())
			{
				var mpiData = aggregateDataObject.GetDataObject<mpihistory>();
				// FieldNum carries the MPI metadata type, so these fields are picked up when
				// AddAlphaNumericConstraint filters on that type. For example, a history row with
				// mpinum 42 adds a field with the value "42".
				combinedWithMrnAlphaNumericSearchFields.Add(new AlphaNumericSearchField(_databaseContext.DataSourceName, Convert.ToString(mpiData.mpinum)) {FieldNum = (long) mpiNumberMetaDataType});
			}
			// The original search values always constrain the number column, whether or not any
			// history rows were found.
			AddAlphaNumericConstraint<T>(searchFields, mpiNumberMetaDataType, mpinumberColumnName);
			if (combinedWithMrnAlphaNumericSearchFields.HasItems())
			{
				// Filed under the same metadata type as the direct match, but checked against
				// mpinumColumnName.
				AddAlphaNumericConstraint<T>(combinedWithMrnAlphaNumericSearchFields, mpiNumberMetaDataType, mpinumColumnName);
			}
		}

		/// <summary>
		/// Same two-step history lookup as the MPI method, using medrechistory's previous record
		/// number and the mrnum values it returns.
		/// </summary>
		public void AddMedicalRecordNumberConstraint<T>(IEnumerable<QueryFieldBase> searchFields, DatabaseColumn medrecnumberColumnName, DatabaseColumn medrecnumColumnName) where T : DataObject, new()
		{
			const ChartMetaDataType medicalRecordNumberMetaDataType = ChartMetaDataType.MedicalRecordNumber;
			IEnumerable<AlphaNumericSearchField> searchFieldsForMrns = searchFields.GetFields<AlphaNumericSearchField>(medicalRecordNumberMetaDataType);

			if (!searchFieldsForMrns.HasItems())
			{
				return;
			}

			var subQueryForMergedMrn = new SearchDynamicQuery(_databaseContext);
			subQueryForMergedMrn.Add(Meldanix.Data.DynamicQuery.Select.From<medrechistory>().End);
			subQueryForMergedMrn.AddAlphaNumericConstraint<medrechistory>(searchFields, medicalRecordNumberMetaDataType, Schema.medrechistory.Columns.PREVMEDREC);

			var combinedWithMrnAlphaNumericSearchFields = new List<AlphaNumericSearchField>();
			foreach (AggregateDataObject aggregateDataObject in subQueryForMergedMrn.ExecuteList())
			{
				var mrn = aggregateDataObject.GetDataObject<medrechistory>();
				combinedWithMrnAlphaNumericSearchFields.Add(new AlphaNumericSearchField(_databaseContext.DataSourceName, Convert.ToString(mrn.mrnum)) {FieldNum = (long) medicalRecordNumberMetaDataType});
			}
			AddAlphaNumericConstraint<T>(searchFields, medicalRecordNumberMetaDataType, medrecnumberColumnName);
			if (combinedWithMrnAlphaNumericSearchFields.HasItems())
			{
				AddAlphaNumericConstraint<T>(combinedWithMrnAlphaNumericSearchFields, medicalRecordNumberMetaDataType, medrecnumColumnName);
			}
		}

		public void AddSsnContraint<T>(IEnumerable<QueryFieldBase> searchFields, DatabaseColumn columnName) where T : DataObject, new()
		{
			// Find SSNs that do NOT have a wildcard.
			IEnumerable<string> ssns = searchFields.GetFields<AlphaNumericSearchField>(ChartMetaDataType.SocialSecurityNumber).Where(ssn => !ssn.HasWildcard()).Convert(ssn => ssn.Value);
			if (!ssns.HasItems())
			{
				return;
			}

			List<Meldanix.Data.DynamicQuery.Where> whereClauses = new List<Meldanix.Data.DynamicQuery.Where>();
			foreach (string ssn in ssns)
			{
				whereClauses.Add(Meldanix.Data.DynamicQuery.Where.Column(columnName).Equals.ConstantValue(ssn).End);
				// An 11-character value is read as three, two and four characters, with separators
				// at positions 3 and 6 whatever those characters are. Input of any other length,
				// such as nine digits, gets only the exact-match clause.
				if (ssn.Length == 11)
				{
					// For example, "111 22 3333" gives "111-22-3333" here and "111223333" below.
					// Input that already has hyphens equals this string, so only the plain form is
					// added beyond the exact match.
					string ssnWithHyphens = ssn.Substring(0, 3) + "-" + ssn.Substring(4, 2) + "-" + ssn.Substring(7, 4);
					if (ssnWithHyphens != ssn)
					{
						whereClauses.Add(Meldanix.Data.DynamicQuery.Where.Column(columnName).Equals.ConstantValue(ssnWithHyphens).End);
					}
					string ssnWithoutHyphens = ssnWithHyphens.Replace("-", "");
					// The 9-character form can never equal the 11-character input, so it is added
					// without a check.
					whereClauses.Add(Meldanix.Data.DynamicQuery.Where.Column(columnName).Equals.ConstantValue(ssnWithoutHyphens).End);
				}
			}
			// Every variant for every SSN is filed under the SSN metadata type in a single call.
			_whereClauses.AddRange(ChartMetaDataType.SocialSecurityNumber, whereClauses);
		}
	}
}
