/*
 * Searches completed or rejected reanalysis deficiencies in two deficiency tables, docdeficiency
 * and chartdeficiency, and fills one capped result list in three tiers. getReanalysisDeficiencies
 * takes stat deficiencies first. It then fills the remaining slots with non-stat deficiencies that
 * pass addDischargeDateIsNotOnbaseEmptyTimeConstraint, and finally with non-stat ones that pass
 * addDischargeDateIsOnbaseEmptyTimeConstraint, ordered by admit date. Each tier builds its join,
 * where clause and order for both table types through getCompletedOrRejectedDeficienciesJoin,
 * counts and selects from each, merges and sorts the two lists, and trims them to the slots left.
 * The counts of every tier that runs are summed into actualResultsCount.
 */
using Meldanix;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Data.Legacy;
using OrderType = Meldanix.Data.Legacy.OrderType;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Data;
using FenteLor;

namespace Meldanix.Core.MedicalRecords.Data
{
	/// <summary>
	/// Combines the join and constraint helpers of SearchDataAccessBase (facility, unit, VIP
	/// access, search-field constraints) with the reanalysis-specific constraints defined below.
	/// </summary>
	internal class ReanalysisDeficiencySearchDataAccess : SearchDataAccessBase
	{
	#region Constructors

		public ReanalysisDeficiencySearchDataAccess(String datasourceName)
			: base(datasourceName)
		{
		}

		public ReanalysisDeficiencySearchDataAccess(Session session)
			: base(session)
		{
		}

	#endregion

	#region Member Methods

		/// <summary>
		/// Searching is allowed unconditionally for this data access; the override returns true
		/// regardless of session or fields.
		/// </summary>
		protected override bool CanSearch
		{
			get
			{
				return true;
			}
		}

		/// <summary>
		/// Gets reanalysis deficiencies that don't have a analyst assigned to them
		/// </summary>
		/// <param name="fields">Search fields to filter results by</param>
		/// <param name="actualResultsCount">The number of actual results from the search regardless of how many will be shown.</param>
		internal IList<IDeficiency> GetUnAssignedReanalysisDeficiencies(IEnumerable<SearchField> fields, out long actualResultsCount)
		{
			// Passing true adds the reanalyst-number-equals-0 constraint to both tables in every
			// tier, so only deficiencies with no reanalyst are returned.
			return this.getReanalysisDeficiencies(fields, true, out actualResultsCount);
		}

		/// <summary>
		/// Gets reanalysis deficiencies whether or not an analyst is assigned to them
		/// </summary>
		/// <param name="fields">Search fields to filter results by</param>
		/// <param name="actualResultsCount">The number of actual results from the search regardless of how many will be shown.</param>
		internal IList<IDeficiency> GetAssignedReanalysisDeficiencies(IEnumerable<SearchField> fields, out long actualResultsCount)
		{
			// Passing false adds no reanalyst constraint at all, so assigned and unassigned
			// deficiencies are both returned.
			return this.getReanalysisDeficiencies(fields, false, out actualResultsCount);
		}

		/// <summary>
		/// Gets a reanalysis deficiency that is unassigned 
		/// and starts then ordered by the stat indicator then discharge date.
		/// 
		/// When the Deficiency List is sorted in the Reanalysis Deficiency View
		/// this should be the Deficiency box for the first chart
		/// </summary>
		internal IDeficiency GetNextUnassignedDeficiency()
		{
			long actualResultsCount;
			// An empty field list means no search-field filters; only the general, status and tier
			// constraints apply, and the result is still capped by MaxResultsAllowed.
			IList<IDeficiency> reanalysisDeficiencies = this.getReanalysisDeficiencies(new List<SearchField>(), true, out actualResultsCount);

			// The confidentiality filter runs after the capped fetch, and FirstOrDefault yields
			// null when the list is empty at that point.
			MRMConfidentialityHelper.FilterDeficiencies(this.Session, reanalysisDeficiencies, ConfidentialityFilterType.PatientsChartsandDocuments);
			return reanalysisDeficiencies.FirstOrDefault();
		}
	#endregion

		#region Private Members

		/// <summary>
		/// Stat tier: the shared query plus STAT = 1; the chart table is not needed here, so it is
		/// discarded and the shared order clause is kept.
		/// </summary>
		private void getStatCompletedOrRejectedDeficienciesJoin<T>(IEnumerable<SearchField> fields, out JoinTable jDeficiency, out Join join, out JoinWhereClause joinWhereClause, out JoinOrderClause joinOrderClause)
			where T : DataObject
		{
			JoinTable jChart = null;
			this.getCompletedOrRejectedDeficienciesJoin<T>(fields, out jChart, out jDeficiency, out join, out joinWhereClause, out joinOrderClause);
			addStatConstraint(joinWhereClause, jDeficiency);
		}

		/// <summary>
		/// Discharge-date tier: STAT = 0 plus a constraint on the chart's discharge date; it keeps
		/// the shared order of stat, discharge date, then date added.
		/// </summary>
		private void getOldestDischargeDateCompletedOrRejectedDeficienciesJoin<T>(IEnumerable<SearchField> fields, out JoinTable jDeficiency, out Join join, out JoinWhereClause joinWhereClause, out JoinOrderClause joinOrderClause)
			   where T : DataObject
		{
			JoinTable jChart = null;
			this.getCompletedOrRejectedDeficienciesJoin<T>(fields, out jChart, out jDeficiency, out join, out joinWhereClause, out joinOrderClause);
			addNoStatConstraint(joinWhereClause, jDeficiency);
			addDischargeDateIsNotOnbaseEmptyTimeConstraint(joinWhereClause, jChart);
		}

		/// <summary>
		/// Admit-date tier: STAT = 0 with the opposite discharge-date constraint from the previous
		/// tier, so the two non-stat tiers never return the same row.
		/// </summary>
		private void getOldestAdmitDateCompletedOrRejectedDeficienciesJoin<T>(IEnumerable<SearchField> fields, out JoinTable jDeficiency, out Join join, out JoinWhereClause joinWhereClause, out JoinOrderClause joinOrderClause)
			where T : DataObject
		{
			JoinTable jChart = null;
			this.getCompletedOrRejectedDeficienciesJoin<T>(fields, out jChart, out jDeficiency, out join, out joinWhereClause, out joinOrderClause);
			addNoStatConstraint(joinWhereClause, jDeficiency);
			addDischargeDateIsOnbaseEmptyTimeConstraint(joinWhereClause, jChart);
			// Replacing the order clause drops the shared stat/discharge/date-added ordering;
			// these rows sort only by admit date, oldest first.
			joinOrderClause = new JoinOrderClause();
			joinOrderClause.Add(jChart[chart.Columns.ADMITDATE], OrderType.Ascending);
		}

		/// <summary>
		/// Builds the query shared by all tiers for deficiency table T. jChart is returned so
		/// callers can add chart constraints and ordering after this method finishes.
		/// </summary>
		private void getCompletedOrRejectedDeficienciesJoin<T>(IEnumerable<SearchField> fields, out JoinTable jChart, out JoinTable jDeficiency, out Join join, out JoinWhereClause joinWhereClause, out JoinOrderClause joinOrderClause)
			where T : DataObject
		{
			jChart = new JoinTable(typeof(chart));
			JoinTable jVIPAccess = new JoinTable(typeof(chartaccess));
			JoinTable jAdHoc = new JoinTable(typeof(chtextension));
			JoinTable jLooseSheets = new JoinTable(typeof(chartxitemdata));
			JoinTable jAccess = new JoinTable(typeof(consltphysacc));
			JoinTable jDiagnosis = new JoinTable(typeof(diagnosis));
			JoinTable jProcedure = new JoinTable(typeof(medprocedure));
			JoinTable jDeficiencyLevel = new JoinTable(typeof(delinquencylevel));
			jDeficiency = new JoinTable(typeof(T));

			// joins
			join = getChartJoin(jDeficiency, jChart);
			join = GetVIPChartAccessJoin(join, jChart, jVIPAccess, jAccess);
			join = getDelinquencyLevelJoin(join, jDeficiency, jDeficiencyLevel);

			// Search for Field joins
			join = getAdHocJoin(join, jChart, jAdHoc);

			// Diagnosis and procedure tables are joined only when their field has a value, so
			// unfiltered searches do not pull in their rows.
			if(fields.HasFieldValue(ChartMetaDataType.Diagnosis))
			{
				join = getDiagnosisJoin(join, jChart, jDiagnosis);
			}

			if (fields.HasFieldValue(ChartMetaDataType.Procedure))
			{
				join = getProcedureJoin(join, jChart, jProcedure);
			}

			// When the loose-sheets field is true, chartxitemdata is joined through the chart;
			// otherwise it is joined through the deficiency's item number. Both branches use the
			// same jLooseSheets table, so at most one of them is joined.
			BooleanField searchForLooseSheets = fields.GetSubsetHasValue<BooleanField>(ChartMetaDataType.LooseSheets).FirstOrDefault();

			if (searchForLooseSheets != null && searchForLooseSheets.Value)
			{
				join = getLooseSheetsJoin(join, jChart, jLooseSheets);
			}
			else if (jDeficiency.Contains(FenteLor.docdeficiency.Columns.ITEMNUM))
			{
				join = getChartXItemDataJoin(join, jDeficiency, jLooseSheets);
			}

			// Search for Field constraints
			joinWhereClause = GetSearchFieldConstraints(fields, jChart, jAdHoc, jDiagnosis, jProcedure, jAccess);
			// Each option field adds its constraint only when the field is present and its
			// nullable Value is set; a field with no value adds nothing.
			OptionField searchForDeficiencyStatus = fields.GetSubsetHasValue<OptionField>(ChartMetaDataType.DeficiencyStatus).FirstOrDefault();

			if (searchForDeficiencyStatus != null)
			{
				if (searchForDeficiencyStatus.Value.HasValue)
				{
					addOptionFieldConstraint(joinWhereClause, fields, ChartMetaDataType.DeficiencyStatus, jDeficiency[FenteLor.docdeficiency.Columns.DFCYSTATUS]);
				}
			}

			// The same variable is reused for the assigned-user, reanalysis-assigned-to and
			// deficiency-type fields. Each one is looked up again by its own metadata type.
			searchForDeficiencyStatus = fields.GetSubsetHasValue<OptionField>(ChartMetaDataType.AssignedUser).FirstOrDefault();
			if (searchForDeficiencyStatus != null)
			{
				if (searchForDeficiencyStatus.Value.HasValue)
				{
					addOptionFieldConstraint(joinWhereClause, fields, ChartMetaDataType.AssignedUser, jDeficiency[FenteLor.docdeficiency.Columns.PHYSASSIGNEDNUM]);
				}
			}

			searchForDeficiencyStatus = fields.GetSubsetHasValue<OptionField>(ChartMetaDataType.ReanalysisAssignedTo).FirstOrDefault();
			if (searchForDeficiencyStatus != null)
			{
				if (searchForDeficiencyStatus.Value.HasValue)
				{
					addOptionFieldConstraint(joinWhereClause, fields, ChartMetaDataType.ReanalysisAssignedTo, jDeficiency[FenteLor.docdeficiency.Columns.RESASSIGNEDNUM]);
				}
			}

			searchForDeficiencyStatus = fields.GetSubsetHasValue<OptionField>(ChartMetaDataType.DeficiencyType).FirstOrDefault();
			if (searchForDeficiencyStatus != null)
			{
				if (searchForDeficiencyStatus.Value.HasValue)
				{
					addOptionFieldConstraint(joinWhereClause, fields, ChartMetaDataType.DeficiencyType, jDeficiency[FenteLor.docdeficiency.Columns.DFCYTYPE]);
				}
			}

			// This repeats the test from the join step, so the loose-sheets constraint is added
			// only when jLooseSheets was joined through the chart.
			searchForLooseSheets = fields.GetSubsetHasValue<BooleanField>(ChartMetaDataType.LooseSheets).FirstOrDefault();
			if (searchForLooseSheets != null && searchForLooseSheets.Value)
			{
				addLooseSheetsConstraint(joinWhereClause, jLooseSheets);
			}

			// The reanalyst drop-down filters REANALYSTNUM directly by the selected value,
			// separately from the unassigned constraint that callers may add.
			OptionField dropDownValue = fields.GetSubsetHasValue<OptionField>(ChartMetaDataType.DeficiencyReanalyst).FirstOrDefault();
			if(dropDownValue != null)
			{
				if (dropDownValue.Value.HasValue)
				{
					addDropDownValueConstraint(joinWhereClause, jDeficiency[FenteLor.docdeficiency.Columns.REANALYSTNUM], dropDownValue.Value.Value);
				}
			}

			// General constraints
			AddFacilityConstraint(joinWhereClause, jChart);
			AddUnitConstraint(joinWhereClause, jChart);
			addMRControlSysConstraint(joinWhereClause, jChart);
			AddVIPChartAccessConstraint(joinWhereClause, jChart, jAdHoc, jVIPAccess, jAccess);

			// Constraints specific to searching reanalysis deficiencies
			addDeficiencyStatusConstraint(joinWhereClause, jDeficiency);

			// Specify the order the results should be returned in
			joinOrderClause = new JoinOrderClause();
			/*
			 * The statement below indicate to sort in descending order.  In the database
			 * 1 is in order than 0, so when calling the statement as they are below
			 * you will be getting the deficiencies by stat descending order.
			 */
			joinOrderClause.Add(jDeficiency[FenteLor.docdeficiency.Columns.STAT], OrderType.Descending);
			// Discharge date and date added are given no explicit direction; they act as
			// tie-breakers after the stat ordering.
			joinOrderClause.Add(jChart[FenteLor.chart.Columns.DISCHARGEDATE]);
			joinOrderClause.Add(jDeficiency[FenteLor.docdeficiency.Columns.DATEADDED]);
		}

		#region Constraint Methods

		/// <summary>
		/// Hands this instance's Session to the session state, and leaves obj untouched when
		/// Session is null.
		/// </summary>
		protected internal override void OnSessionAttach(ISessionState obj)
		{
			if (Session != null)
			{
				obj.SessionObject = Session;
			}
		}

		/// <summary>
		/// Runs the stat tier against both deficiency tables and merges the two results into one
		/// list.
		/// </summary>
		private List<IDeficiency> getStatReanalysisDeficiencies(IEnumerable<SearchField> fields, bool shouldAddUnassignedConstraint, int maxResultsAllowed, out long actualResultsCount)
		{
			Join joinDoc;
			JoinWhereClause joinWhereClauseDoc;
			JoinOrderClause joinOrderClauseDoc;
			JoinTable jDeficiencyDoc;

			// Both tables receive the same fields, so a search filter applies equally to document
			// and chart deficiencies.
			this.getStatCompletedOrRejectedDeficienciesJoin<FenteLor.docdeficiency>(fields, out jDeficiencyDoc, out joinDoc, out joinWhereClauseDoc, out joinOrderClauseDoc);

			Join joinCrt;
			JoinWhereClause joinWhereClauseCrt;
			JoinOrderClause joinOrderClauseCrt;
			JoinTable jDeficiencyCrt;

			this.getStatCompletedOrRejectedDeficienciesJoin<FenteLor.chartdeficiency>(fields, out jDeficiencyCrt, out joinCrt, out joinWhereClauseCrt, out joinOrderClauseCrt);

			// The unassigned constraint is added after the builders return, so it is the last
			// condition in each where clause.
			if (shouldAddUnassignedConstraint)
			{
				addUnassignedConstraint(joinWhereClauseDoc, jDeficiencyDoc);
				addUnassignedConstraint(joinWhereClauseCrt, jDeficiencyCrt);
			}

			DataOperation op = NewDataOperation();

			// The count covers every match in both tables, not just the rows the selects bring
			// back, so it can exceed the list length.
			actualResultsCount = op.SelectCount(joinDoc, joinWhereClauseDoc);
			actualResultsCount = actualResultsCount + op.SelectCount(joinCrt, joinWhereClauseCrt);

			List<IDeficiency> listOfDeficiencies = new List<IDeficiency>();
			// Each select is capped at MaxResultsAllowed, so the merged list can reach twice that
			// before trimming. For example, with a cap of 50, 50 document rows plus 30 chart rows
			// give 80 rows, which are sorted and cut to the top 50.
			listOfDeficiencies.AddRange(op.SelectList<DocumentDeficiencyList>(joinDoc, joinWhereClauseDoc, joinOrderClauseDoc, MaxResultsAllowed));
			listOfDeficiencies.AddRange(op.SelectList<ChartDeficiencyList>(joinCrt, joinWhereClauseCrt, joinOrderClauseCrt, MaxResultsAllowed));
			// The two lists are each ordered by the database on their own, so they must be sorted
			// together before Take keeps the right rows.
			listOfDeficiencies.Sort(new DeficiencyReanalysisDeficiencyViewComparer());

			return listOfDeficiencies.Take(maxResultsAllowed).ToList();
		}

		/// <summary>
		/// Discharge-date tier, using the same count, select, merge, sort and trim steps as the
		/// stat tier.
		/// </summary>
		private List<IDeficiency> getOldestDischargeDateReanalysisDeficiencies(IEnumerable<SearchField> fields, bool shouldAddUnassignedConstraint, int maxResultsAllowed, out long actualResultsCount)
		{
			Join joinDoc;
			JoinWhereClause joinWhereClauseDoc;
			JoinOrderClause joinOrderClauseDoc;
			JoinTable jDeficiencyDoc;

			this.getOldestDischargeDateCompletedOrRejectedDeficienciesJoin<FenteLor.docdeficiency>(fields, out jDeficiencyDoc, out joinDoc, out joinWhereClauseDoc, out joinOrderClauseDoc);

			Join joinCrt;
			JoinWhereClause joinWhereClauseCrt;
			JoinOrderClause joinOrderClauseCrt;
			JoinTable jDeficiencyCrt;


			this.getOldestDischargeDateCompletedOrRejectedDeficienciesJoin<FenteLor.chartdeficiency>(fields, out jDeficiencyCrt, out joinCrt, out joinWhereClauseCrt, out joinOrderClauseCrt);

			if (shouldAddUnassignedConstraint)
			{
				addUnassignedConstraint(joinWhereClauseDoc, jDeficiencyDoc);
				addUnassignedConstraint(joinWhereClauseCrt, jDeficiencyCrt);
			}

			DataOperation op = NewDataOperation();

			actualResultsCount = op.SelectCount(joinDoc, joinWhereClauseDoc);
			actualResultsCount = actualResultsCount + op.SelectCount(joinCrt, joinWhereClauseCrt);

			List<IDeficiency> listOfDeficiencies = new List<IDeficiency>();
			listOfDeficiencies.AddRange(op.SelectList<DocumentDeficiencyList>(joinDoc, joinWhereClauseDoc, joinOrderClauseDoc, MaxResultsAllowed));
			listOfDeficiencies.AddRange(op.SelectList<ChartDeficiencyList>(joinCrt, joinWhereClauseCrt, joinOrderClauseCrt, MaxResultsAllowed));
			listOfDeficiencies.Sort(new DeficiencyReanalysisDeficiencyViewComparer());

			return listOfDeficiencies.Take(maxResultsAllowed).ToList();
		}

		/// <summary>
		/// Admit-date tier; it sorts with OldestAdmitDateDeficiencyComparer to match its admit-date
		/// order clause.
		/// </summary>
		private List<IDeficiency> getOldestAdmitDateReanalysisDeficiencies(IEnumerable<SearchField> fields, bool shouldAddUnassignedConstraint, int maxResultsAllowed, out long actualResultsCount)
		{
			Join joinDoc;
			JoinWhereClause joinWhereClauseDoc;
			JoinOrderClause joinOrderClauseDoc;
			JoinTable jDeficiencyDoc;

			this.getOldestAdmitDateCompletedOrRejectedDeficienciesJoin<FenteLor.docdeficiency>(fields, out jDeficiencyDoc, out joinDoc, out joinWhereClauseDoc, out joinOrderClauseDoc);

			Join joinCrt;
			JoinWhereClause joinWhereClauseCrt;
			JoinOrderClause joinOrderClauseCrt;
			JoinTable jDeficiencyCrt;

           this.getOldestAdmitDateCompletedOrRejectedDeficienciesJoin<FenteLor.chartdeficiency>(fields, out jDeficiencyCrt, out joinCrt, out joinWhereClauseCrt, out joinOrderClauseCrt);

			if (shouldAddUnassignedConstraint)
			{
				addUnassignedConstraint(joinWhereClauseDoc, jDeficiencyDoc);
				addUnassignedConstraint(joinWhereClauseCrt, jDeficiencyCrt);
			}

			DataOperation op = NewDataOperation();

			actualResultsCount = op.SelectCount(joinDoc, joinWhereClauseDoc);
			actualResultsCount = actualResultsCount + op.SelectCount(joinCrt, joinWhereClauseCrt);

			List<IDeficiency> listOfDeficiencies = new List<IDeficiency>();
			listOfDeficiencies.AddRange(op.SelectList<DocumentDeficiencyList>(joinDoc, joinWhereClauseDoc, joinOrderClauseDoc, MaxResultsAllowed));
			listOfDeficiencies.AddRange(op.SelectList<ChartDeficiencyList>(joinCrt, joinWhereClauseCrt, joinOrderClauseCrt, MaxResultsAllowed));
			// A different comparer from the other tiers, because these rows were ordered by admit
			// date rather than by stat and discharge date.
			listOfDeficiencies.Sort(new OldestAdmitDateDeficiencyComparer());

			return listOfDeficiencies.Take(maxResultsAllowed).ToList();
		}

		/// <summary>
		/// Fills up to MaxResultsAllowed slots tier by tier. For example, with a cap of 100 and 30
		/// stat rows, 70 slots remain. If the discharge tier then returns 70 rows, no slots remain
		/// and the admit-date tier is never queried.
		/// </summary>
		private IList<IDeficiency> getReanalysisDeficiencies(IEnumerable<SearchField> fields, bool shouldAddUnassignedConstraint, out long actualResultsCount)
		{
			List<IDeficiency> listOfDeficiencies = this.getStatReanalysisDeficiencies(fields, shouldAddUnassignedConstraint,
					Convert.ToInt32(MaxResultsAllowed), out actualResultsCount);
			// The stat count is saved because actualResultsCount is overwritten by each later
			// tier's out parameter.
			long actualResultsCount2 = actualResultsCount;

			// When the stat tier alone fills the cap, no slots remain and the later tiers are
			// neither queried nor counted in the total.
			int maxResultsAvailable = Convert.ToInt32(MaxResultsAllowed) - listOfDeficiencies.Count();

			if(maxResultsAvailable > 0)
			{
				List<IDeficiency> listOfDeficiencies2 = this.getOldestDischargeDateReanalysisDeficiencies(fields, shouldAddUnassignedConstraint,
					maxResultsAvailable, out actualResultsCount);

				listOfDeficiencies.AddRange(listOfDeficiencies2);
				actualResultsCount2 = actualResultsCount2 + actualResultsCount;
				maxResultsAvailable = maxResultsAvailable - listOfDeficiencies2.Count();

				if (maxResultsAvailable > 0)
				{
					List<IDeficiency> listOfDeficiencies3 = this.getOldestAdmitDateReanalysisDeficiencies(fields, shouldAddUnassignedConstraint,
						maxResultsAvailable, out actualResultsCount);

					listOfDeficiencies.AddRange(listOfDeficiencies3);
					actualResultsCount2 = actualResultsCount2 + actualResultsCount;
				} 
			}
			
			// Restores the summed count of all tiers that ran, replacing the last tier's own
			// count.
			actualResultsCount = actualResultsCount2;
			return listOfDeficiencies;
		}

		/// <summary>
		/// The inner join drops deficiencies whose CHTNUM has no matching chart. All deficiency
		/// columns are selected, plus the chart columns listed here.
		/// </summary>
		private static Join getChartJoin(JoinTable jDeficiency, JoinTable jChart)
		{
			Join join = new Join(jDeficiency, jChart, JoinType.Inner);
			join.AddSelectColumns(jDeficiency.Columns);
			join.Condition.Add(jChart[chart.Columns.CHTNUM], jDeficiency[FenteLor.docdeficiency.Columns.CHTNUM]);
			join.AddSelectColumn(jChart[chart.Columns.CHTIDNUMBER]);
			join.AddSelectColumn(jChart[chart.Columns.PTFIRSTNAME]);
			join.AddSelectColumn(jChart[chart.Columns.PTMIDDLENAME]);
			join.AddSelectColumn(jChart[chart.Columns.PTLASTNAME]);
			join.AddSelectColumn(jChart[chart.Columns.FACILITYNUM]);
			join.AddSelectColumn(jChart[chart.Columns.ADMITDATE]);
			join.AddSelectColumn(jChart[chart.Columns.ADMITPHYSNUM]);
			join.AddSelectColumn(jChart[chart.Columns.ATTENDPHYSNUM]);
			join.AddSelectColumn(jChart[chart.Columns.CHTTITLE]);
			join.AddSelectColumn(jChart[chart.Columns.ADMITTYPENUM]);
			join.AddSelectColumn(jChart[chart.Columns.DPTNUM]);
			join.AddSelectColumn(jChart[chart.Columns.DISCHARGEDATE]);
			join.AddSelectColumn(jChart[chart.Columns.MEDRECNUMBER]);
			join.AddSelectColumn(jChart[chart.Columns.MPINUMBER]);
			join.AddSelectColumn(jChart[chart.Columns.PTDOB]);
			join.AddSelectColumn(jChart[chart.Columns.PTSSN]);
			join.AddSelectColumn(jChart[chart.Columns.CHTSTATUS]);
			return join;
		}

		/// <summary>
		/// A left outer join, so deficiencies with no matching item still appear, with only the
		/// item type added to the selection.
		/// </summary>
		private static Join getChartXItemDataJoin(Join leftPreviousJoin,
			JoinTable jDeficiency, JoinTable jChartXItemData)
		{
			Join join;
			join = new Join(leftPreviousJoin, jChartXItemData, JoinType.LeftOuter);
			join.Condition.Add(jDeficiency[FenteLor.docdeficiency.Columns.ITEMNUM],
					jChartXItemData[chartxitemdata.Columns.ITEMNUM]);
			join.AddSelectColumn(jChartXItemData[chartxitemdata.Columns.ITEMTYPENUM]);
			return join;
		}

		/// <summary>
		/// A left outer join, so deficiencies with no matching delinquency level are kept; the
		/// level's abbreviation and color are added to the selection.
		/// </summary>
		private static Join getDelinquencyLevelJoin(Join leftPreviousJoin, JoinTable deficiencyJoinTable, JoinTable delinquencyLevelJoin)
		{
			Join join = new Join(leftPreviousJoin, delinquencyLevelJoin, JoinType.LeftOuter);
			join.Condition.Add(deficiencyJoinTable[docdeficiency.Columns.DELINQLEVEL], delinquencyLevelJoin[delinquencylevel.Columns.DELINQLEVEL]);
			join.AddSelectColumns(new[] { delinquencyLevelJoin[delinquencylevel.Columns.LEVELABBREVNAME], delinquencyLevelJoin[delinquencylevel.Columns.DELINQLEVELCOLOR]});

			return join;
		}

		/// <summary>
		/// Adds constraint to the join where clause for deficiency status.
		/// 'Completed' and 'Rejected' are the statuses allowed for reanalysis deficiencies.
		/// 
		/// Pulled out to its own function to avoid duplication.
		/// </summary>
		private static void addDeficiencyStatusConstraint(JoinWhereClause joinWhereClause,
			JoinTable jDeficiency)
		{
			// The two status comparisons are built in their own clause, which is then added as one
			// unit to the outer where clause.
			JoinWhereClause completedOrRejectedDeficiencyConstraint = new JoinWhereClause();
			completedOrRejectedDeficiencyConstraint.Add(jDeficiency[docdeficiency.Columns.DFCYSTATUS], 2L, Connector.And);
			completedOrRejectedDeficiencyConstraint.Add(jDeficiency[docdeficiency.Columns.DFCYSTATUS], 5L, Connector.Or);

			joinWhereClause.Add(completedOrRejectedDeficiencyConstraint);
		}

		/// <summary>
		/// Adds constraing to the reanalyst number for the join where clause.
		/// Pulled out to its own function to avoid duplication.
		/// </summary>
		private static void addUnassignedConstraint(JoinWhereClause joinWhereClause,
			JoinTable jDeficiency)
		{
			// A REANALYSTNUM of 0 is what this class treats as unassigned.
			joinWhereClause.Add(jDeficiency[docdeficiency.Columns.REANALYSTNUM], 0, Connector.And);
		}


		/// <summary>
		/// Adds constraint that the doc deficiency is a stat deficiency
		/// </summary>
		private static void addStatConstraint(JoinWhereClause joinWhereClause,
			JoinTable jDeficiency)
		{
			// Stat tier filter: STAT must equal 1.
			joinWhereClause.Add(jDeficiency[docdeficiency.Columns.STAT], 1, Connector.And);
		}

		/// <summary>
		/// Adds constraint that the doc deficiency not a stat deficiency
		/// </summary>
		private static void addNoStatConstraint(JoinWhereClause joinWhereClause,
			JoinTable jDeficiency)
		{
			// STAT = 0 here against STAT = 1 in the stat tier keeps the stat and non-stat tiers
			// disjoint, so no deficiency is returned twice.
			joinWhereClause.Add(jDeficiency[docdeficiency.Columns.STAT], 0, Connector.And);
		}

		#endregion

		#endregion
	}
}
