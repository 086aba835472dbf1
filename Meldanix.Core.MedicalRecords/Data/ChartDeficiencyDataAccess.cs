/*
 * Reads and writes chart deficiency rows for the medical records module, and turns query results
 * into ChartDeficiency objects and ChartDeficiencyList collections. Two query styles are used.
 * Static fluent queries are built once, and each Execute call fills their Value placeholders in
 * declaration order. Per-call JoinTable, Join and JoinWhereClause trees are assembled for the
 * listing screens that vary with their arguments. Most listings follow one pattern: restrict chart
 * status, build an OR list of assignees the current user may complete for, add status and type
 * filters, and return an empty list without querying when no assignee qualifies. A Session given
 * at construction supplies the current user's ID and Physician record, which are resolved lazily,
 * and it is attached to the deficiencies produced.
 */
using Meldanix;
using Meldanix.Core.Healthcare;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using Meldanix.Common.Core.Healthcare;
using Meldanix.Common.MedicalRecords;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Common.Core;
using Meldanix.Data.Legacy;
using OrderType = Meldanix.Data.Legacy.OrderType;
using Meldanix.Data.Legacy.Extensions;
using Meldanix.Localization;
using FenteLor;
using Meldanix.Data.StaticQuery;

namespace Meldanix.Core.MedicalRecords.Data
{
    /// <summary>
    /// Class ChartDeficiencyDataAccess.
    /// </summary>
    /// <seealso cref="Meldanix.Data.Legacy.DataAccessBase" />
    internal class ChartDeficiencyDataAccess : DataAccessBase
    {
        /// <summary>
        /// Set only by the Session constructor. An instance made from a datasource name keeps it
        /// null, so any member that reads Session.User, UserID or Physician needs the Session
        /// constructor.
        /// </summary>
        private Session _session;
        /// <summary>
        /// Holds the session user's Physician record, loaded on the first read of the Physician
        /// property and reused after that.
        /// </summary>
        private Physician _physician;
        /// <summary>
        /// The value -1 means the ID has not been read yet. The first read of UserID replaces it
        /// with the session user's ID, and later reads return the cached number.
        /// </summary>
        private long _userID = -1;

        /// <summary>
        /// Initializes a new instance of the <see cref="ChartDeficiencyDataAccess"/> class.
        /// </summary>
        /// <param name="datasourceName">Name of the datasource.</param>
        public ChartDeficiencyDataAccess(string datasourceName) : base(datasourceName)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ChartDeficiencyDataAccess"/> class.
        /// </summary>
        /// <param name="session">The session.</param>
        public ChartDeficiencyDataAccess(Session session) : base(session.DataSourceName)
        {
            _session = session;
        }

        /// <summary>
        /// Gets the session.
        /// </summary>
        /// <value>The session.</value>
        protected Session Session
        {
            get { return _session; }
        }

        /// <summary>
        /// Gets the user identifier.
        /// </summary>
        /// <value>The user identifier.</value>
        private long UserID
        {
            // Reads Session.User.ID only while the field still holds the -1 sentinel. After that
            // the cached value is returned, so a later change of user on the same session is not
            // seen by this instance.
            get
            {
                if (_userID == -1)
                {
                    _userID = Session.User.ID;
                }
                return _userID;

            }
        }

        /// <summary>
        /// Resolves the logged-in user to a Physician through Physician.FromUser and caches the
        /// result. When the user is not a physician, nothing is cached and every access throws
        /// MedicalRecordsNoPermissionException. This property is reached only from the
        /// completion-rights checks, and only when they examine a physician other than the current
        /// user.
        /// </summary>
        private Physician Physician
        {
            get
            {
                if(_physician == null)
                {
                    _physician = Physician.FromUser(Session, Session.User);

                    if (_physician == null)
                    {
                        throw new MedicalRecordsNoPermissionException("Access denied: The logged in user is not a physician.");
                    }
                }

                return _physician;
            }
        }

        /// <summary>
        /// When overridden in a derived class, allows defining the value of the object used for the session.
        /// </summary>
        /// <param name="obj">The object state.</param>
        protected internal override void OnSessionAttach(ISessionState obj)
        {
            // Publishes this instance's session to the session state only when one was supplied.
            // With the datasource-name constructor the state's SessionObject is left as it was.
            if (_session != null)
            {
                obj.SessionObject = this._session;
            }
        }

        /// <summary>
        /// Deletes the specified deficiency.
        /// </summary>
        /// <param name="deficiency">The deficiency.</param>
        internal void Delete(ChartDeficiency deficiency)
        {
            // Each write asks NewDataOperation for an operation of its own and hands it the whole
            // deficiency object.
            NewDataOperation().Delete(deficiency);
        }

        /// <summary>
        /// Inserts the specified deficiency.
        /// </summary>
        /// <param name="deficiency">The deficiency.</param>
        internal void Insert(ChartDeficiency deficiency)
        {
            NewDataOperation().Insert(deficiency);
        }

        /// <summary>
        /// Saves the specified deficiency.
        /// </summary>
        /// <param name="deficiency">The deficiency.</param>
        internal void Save(ChartDeficiency deficiency)
        {
            // Goes through DataAccessBase.Save instead of a new data operation, unlike Insert,
            // Update and Delete in this class.
            base.Save(deficiency);
        }

        /// <summary>
        /// Updates the specified deficiency.
        /// </summary>
        /// <param name="deficiency">The deficiency.</param>
        internal void Update(ChartDeficiency deficiency)
        {
            NewDataOperation().Update(deficiency);
        }

        /// <summary>
        /// Assigns all the chart deficiencies to the logged-in user for reanalysis.
        /// </summary>
        /// <param name="unassignedDeficiencyIDs">The ID's of the chart deficiencies.</param>
        /// <param name="userID">The ID of the user to assign the deficiencies to.</param>
        internal void UpdateUnassignedDeficiencies(List<long> unassignedDeficiencyIDs, long userID)
        {
            // Slice splits the IDs into groups and AsInClauseList shapes each group for an IN
            // clause. One update runs per group, so a long ID list becomes several statements.
            // Each statement changes only its own slice, so rows in earlier slices stay updated if
            // a later statement fails.
            foreach (var slice in unassignedDeficiencyIDs.Slice().AsInClauseList())
            {
                // Arguments bind to the query's Value placeholders in order: userID fills the SET
                // value and the slice fills the IN list. The deficiencies go to the userID
                // argument, not necessarily to the logged-in user.
                _updateUnassignedDefs.Execute(NewDataOperation(), userID, slice);
            }
        }

        /// <summary>
        /// Sets ANALYSTNUM only on listed deficiencies whose ANALYSTNUM is still the constant 0. A
        /// deficiency that already has an analyst keeps it, so repeating the call with the same IDs
        /// changes nothing more.
        /// </summary>
        private static IModifierQuery<chartdeficiency> _updateUnassignedDefs = Meldanix.Data.Update<chartdeficiency>
            .Set.Column(chartdeficiency.Columns.ANALYSTNUM).Equals.Value
            .Where.Column(chartdeficiency.Columns.DFCYNUM).In.Values
                .And.Column(chartdeficiency.Columns.ANALYSTNUM).Equals.ConstantValue(0)
            .EndQuery;

        /// <summary>
        /// Updates the chart deficiency message.
        /// </summary>
        /// <param name="deficiencyID">The deficiency ID.</param>
        /// <param name="deficiencyText">The deficiency text.</param>
        internal void UpdateDeficiencyMessage(long deficiencyID, string deficiencyText)
        {
            // The text comes before the ID because the SET placeholder is declared before the
            // WHERE placeholder in the query.
            _updateDeficiencyMessage.Execute(NewDataOperation(), deficiencyText, deficiencyID);
        }

        /// <summary>
        /// Updates the deficiency message and dictation job guid.
        /// </summary>
        /// <param name="deficiencyID">The deficiency ID.</param>
        /// <param name="deficiencyText">The deficiency text.</param>
        /// <param name="dictationJobId">The dictation job id.</param>
        internal void UpdateDeficiencyMessageAndDictationJobID(long deficiencyID, string deficiencyText, string dictationJobID)
        {
            // The argument order follows the placeholders: message text, then dictation job ID,
            // then the deficiency number in the WHERE clause. Swapping them would write the wrong
            // columns and match no row.
            _updateDeficiencyMessageAndDictationJobID.Execute(NewDataOperation(), deficiencyText, dictationJobID, deficiencyID);
        }

        /// <summary>
        /// Updates only the message of the one deficiency whose DFCYNUM matches. It is shared by
        /// every instance because it is static.
        /// </summary>
        private static IModifierQuery<chartdeficiency> _updateDeficiencyMessage = Meldanix.Data.Update<chartdeficiency>
            .Set.Column(chartdeficiency.Columns.DFCYMESSAGE).Equals.Value
            .Where.Column(chartdeficiency.Columns.DFCYNUM).Equals.Value.EndQuery;

        /// <summary>
        /// Sets the message and the dictation job ID in a single statement on one deficiency.
        /// </summary>
        private static IModifierQuery<chartdeficiency> _updateDeficiencyMessageAndDictationJobID = Meldanix.Data.Update<chartdeficiency>
            .Set.Column(chartdeficiency.Columns.DFCYMESSAGE).Equals.Value
            .Column(chartdeficiency.Columns.DICTATIONJOBID).Equals.Value
            .Where.Column(chartdeficiency.Columns.DFCYNUM).Equals.Value.EndQuery;

        /// <summary>
        /// Gives a reanalyst to every deficiency of one chart that has no reanalyst yet
        /// (REANALYSTNUM 0) and is Corrected or Reopened. Its placeholders take the reanalyst ID,
        /// then the chart number. The OR of the two statuses is scoped, so it does not weaken the
        /// chart and reanalyst conditions.
        /// </summary>
        private static IModifierQuery<chartdeficiency> _assignUnassignedDeficienciesToReanalystForChart = Meldanix.Data.Update<chartdeficiency>
            .Set.Column(chartdeficiency.Columns.REANALYSTNUM).Equals.Value
            .Where.Column(chartdeficiency.Columns.CHTNUM).Equals.Value
                .And.Column(chartdeficiency.Columns.REANALYSTNUM).Equals.ConstantValue(0)
                .And.BeginScope
                    .Column(chartdeficiency.Columns.DFCYSTATUS).Equals.ConstantValue((long)DeficiencyStatus.Corrected)
                    .Or.Column(chartdeficiency.Columns.DFCYSTATUS).Equals.ConstantValue((long)DeficiencyStatus.Reopened)
                .EndScope
            .EndQuery;

        /// <summary>
        /// Gets the deficiency with chart.
        /// </summary>
        /// <param name="deficiencyID">The deficiency ID.</param>
        /// <returns>A ChartDeficiency object.</returns>
        internal ChartDeficiency GetDeficiencyWithChart(long deficiencyID)
        {
            // Runs one join of deficiency and chart and builds the deficiency from both row
            // objects, so its chart data arrives without a second lookup.
            var deficiency = _getChartDeficiencyWithChartByIDQuery
                .Execute(NewDataOperation(), deficiencyID);

            ChartDeficiency chartDeficiency = null;

            // A missing deficiency ID, or a deficiency whose chart row is absent because of the
            // inner join, gives no row, and the method then returns null.
            if (deficiency != null)
            {
                chartDeficiency = new ChartDeficiency(Session,
                    deficiency.GetDataObject<chartdeficiency>(),
                    deficiency.GetDataObject<chart>());
            }

            return chartDeficiency;
        }

        /// <summary>
        /// Selects every deficiency and chart column. The inner join on CHTNUM drops any deficiency
        /// without a chart row.
        /// </summary>
        private static IQuery _getChartDeficiencyWithChartByIDQuery = Select.Columns(chartdeficiency.Columns.All, chart.Columns.All)
            .From<chartdeficiency>()
            .InnerJoin<chart>().On.Column(chartdeficiency.Columns.CHTNUM).Equals.Column(chart.Columns.CHTNUM)
            .Where.Column(chartdeficiency.Columns.DFCYNUM).Equals.Value
            .EndQuery;

        /// <summary>
        /// Like GetDeficiencyWithChart, but also passes the external deficiency data to the
        /// ChartDeficiency constructor. The result is null when no row matches.
        /// </summary>
        internal ChartDeficiency GetExternalDeficiency(long deficiencyID)
        {
            var deficiency = _getExternalDeficiencyFromIDQuery
                .Execute(NewDataOperation(), deficiencyID);

            ChartDeficiency chartDeficiency = null;
            if (deficiency != null)
            {
                chartDeficiency = new ChartDeficiency(Session,
                    deficiency.GetDataObject<chartdeficiency>(),
                    deficiency.GetDataObject<chart>(),
                    deficiency.GetDataObject<extdfcydata>());
            }

            return chartDeficiency;
        }
        /// <summary>
        /// The left outer join keeps deficiencies that have no extdfcydata row; for them the three
        /// external columns come back empty. Only the object ID, object name and description
        /// columns are read from the external table.
        /// </summary>
        private static IQuery _getExternalDeficiencyFromIDQuery = Select.Columns(chartdeficiency.Columns.All, chart.Columns.All, extdfcydata.Columns.DFCYOBJECTID, extdfcydata.Columns.DFCYOBJECTNAME, extdfcydata.Columns.EXTDFCYDESC)
            .From<chartdeficiency>()
            .InnerJoin<chart>().On.Column(chartdeficiency.Columns.CHTNUM).Equals.Column(chart.Columns.CHTNUM)
            .LeftOuterJoin<extdfcydata>().On.Column(chartdeficiency.Columns.DFCYNUM).Equals.Column(extdfcydata.Columns.DFCYNUM)
            .Where.Column(chartdeficiency.Columns.DFCYNUM).Equals.Value.EndQuery;

        /// <summary>
        /// Gets the specified deficiency using the given deficiency ID.
        /// </summary>
        /// <param name="deficiencyID">Deficiency ID.</param>
        /// <returns>ChartDeficiency.</returns>
        internal ChartDeficiency GetDeficiency(long deficiencyID)
        {
            // ExecuteAs maps the single matching row straight to ChartDeficiency without the chart
            // join. No session is attached here, unlike GetDeficiencyWithChart.
            return _getChartDeficiencyByIDQuery.ExecuteAs<ChartDeficiency>(NewDataOperation(), deficiencyID);
        }

        /// <summary>
        /// Selects only from the deficiency table and filters on the deficiency number.
        /// </summary>
        private static IQuery _getChartDeficiencyByIDQuery =
            Select
            .From<chartdeficiency>()
            .Where.Column(chartdeficiency.Columns.DFCYNUM).Equals.Value
            .EndQuery;

        /// <summary>
        /// Uses three Value placeholders, filled in order with the physician ID and two status
        /// codes. The status pair sits in its own scope, so the OR does not escape the physician
        /// condition.
        /// </summary>
        private static IQuery _getPendingChartDeficienciesForPhysicianQuery =
            Select
            .From<chartdeficiency>()
            .Where.Column(chartdeficiency.Columns.PHYSASSIGNEDNUM).Equals.Value
            .And.BeginScope.Column(chartdeficiency.Columns.DFCYSTATUS).Equals.Value.
            Or.Column(chartdeficiency.Columns.DFCYSTATUS).Equals.Value
            .EndScope
            .EndQuery;

        /// <summary>
        /// Gets the pending chart deficiencies for physician.
        /// </summary>
        /// <param name="physicianID">The physician ID.</param>
        /// <returns>A chart deficiency list.</returns>
        internal ChartDeficiencyList GetPendingDeficienciesForPhysician(long physicianID)
        {
            // The statuses Open and Closed are converted to Int32 to fill the query's second and
            // third placeholders. A deficiency therefore counts as pending for the physician when
            // it is Open or Closed.
            return _getPendingChartDeficienciesForPhysicianQuery.ExecuteListAs<ChartDeficiencyList>(NewDataOperation(), physicianID,
                Convert.ToInt32(DeficiencyStatus.Open),
                Convert.ToInt32(DeficiencyStatus.Closed));
        }

        /// <summary>
        /// Gets the pending chart deficiencies for chart.
        /// </summary>
        /// <param name="chartID">The chart ID.</param>
        /// <returns>A chart deficiency list.</returns>
        internal ChartDeficiencyList GetPendingDeficienciesForChart(long chartID)
        {
            // Only the chart number is bound; the Open and Closed statuses are constants inside
            // the query.
            return _getPendingChartDeficienciesForChart.ExecuteListAs<ChartDeficiencyList>(NewDataOperation(), chartID);
        }

        /// <summary>
        /// Matches Open or Closed deficiencies of one chart. It has no physician condition, so it
        /// lists the pending work of every assignee on that chart.
        /// </summary>
        private static IQuery _getPendingChartDeficienciesForChart =
           Select
           .From<chartdeficiency>()
           .Where.Column(chartdeficiency.Columns.CHTNUM).Equals.Value
            .And.BeginScope.Column(chartdeficiency.Columns.DFCYSTATUS).Equals.ConstantValue((long)DeficiencyStatus.Open)
                .Or.Column(chartdeficiency.Columns.DFCYSTATUS).Equals.ConstantValue((long)DeficiencyStatus.Closed)
            .EndScope
           .EndQuery;

        /// <summary>
        /// Gets the pending chart deficiencies for chart with external deficiencies.
        /// </summary>
        /// <param name="chartID">The chart ID.</param>
        /// <returns>A chart deficiency list.</returns>
        internal ChartDeficiencyList GetPendingDeficienciesForChartWithExternalDeficiencies(long chartID)
        {
            // ExecuteList returns aggregate rows holding deficiency columns plus the external
            // object name. Each row is converted by
            // ChartDeficiency.FromAggregateQueryWithExternalDeficiencies together with this
            // instance's session.
            IEnumerable<AggregateDataObject> deficiencies = _getPendingChartDeficienciesForChartWithExternalDeficiencies.ExecuteList(NewDataOperation(), chartID);
            // A chart with no pending deficiencies gives an empty list, never null.
            ChartDeficiencyList chartDeficiencies = new ChartDeficiencyList();

            foreach (var d in deficiencies)
            {
                chartDeficiencies.Add(ChartDeficiency.FromAggregateQueryWithExternalDeficiencies(_session, d));
            }

            return chartDeficiencies;
        }

        /// <summary>
        /// Left outer join, so deficiencies without external data are still returned with an empty
        /// object name. The status filter matches GetPendingDeficienciesForChart.
        /// </summary>
        private static IQuery _getPendingChartDeficienciesForChartWithExternalDeficiencies =
            Select.Columns(extdfcydata.Columns.DFCYOBJECTNAME, chartdeficiency.Columns.All)
             .From<chartdeficiency>()
             .LeftOuterJoin<extdfcydata>().On.Column(chartdeficiency.Columns.DFCYNUM).Equals.Column(extdfcydata.Columns.DFCYNUM)
             .Where.Column(chartdeficiency.Columns.CHTNUM).Equals.Value
                .And.BeginScope.Column(chartdeficiency.Columns.DFCYSTATUS).Equals.ConstantValue((long)DeficiencyStatus.Open)
                .Or.Column(chartdeficiency.Columns.DFCYSTATUS).Equals.ConstantValue((long)DeficiencyStatus.Closed)
                .EndScope
            .EndQuery;

        /// <summary>
        /// Builds a WhereClause of the chart and document type, a type and status group, and an
        /// assignee group. A row matches when it is (UnreadReport or Dictation and Open) or
        /// (DualDictation and Open or Closed), on that chart and document type, and is assigned to
        /// the given physician. A null assignedPhysician throws NullReferenceException inside
        /// getPhysicianConstraint.
        /// </summary>
        internal ChartDeficiencyList GetAutoCompleteDeficiencies(long chartID, long documentTypeID, Physician assignedPhysician)
        {
            WhereClause wc = new WhereClause();

            wc.Add(chartdeficiency.Columns.CHTNUM, chartID);
            wc.Add(chartdeficiency.Columns.ITEMTYPENUM, documentTypeID);

            var dfcyStatusAndTypeClause = new WhereClause();
            // The two type rules are added as nested clauses, so each keeps its own AND before
            // being ORed with the other.
            dfcyStatusAndTypeClause.Add(getMissingDocAndDictationConstraint());
            // The Or connector joins the dual dictation rule to the preceding rule. For example, a
            // DualDictation deficiency that is Closed still matches, while a Closed Dictation
            // deficiency does not.
            dfcyStatusAndTypeClause.Add(getMissingDualDictionConstraint(), Connector.Or);

            var assignedPhysClause = new WhereClause();
            assignedPhysClause.Add(getPhysicianConstraint(assignedPhysician));

            // Both groups are appended to the chart and document type filter, so they narrow it.
            wc.Add(dfcyStatusAndTypeClause);
            wc.Add(assignedPhysClause);

            return NewDataOperation().SelectList<ChartDeficiencyList>(wc);
        }

        /// <summary>
        /// Matches UnreadReport or Dictation deficiencies that are Open. The type pair is nested
        /// first so the OR between the two types does not bypass the status test.
        /// </summary>
        private static WhereClause getMissingDocAndDictationConstraint()
        {
            var dfcyTypeClause = new WhereClause();
            dfcyTypeClause.Add(chartdeficiency.Columns.DFCYTYPE, (int)DeficiencyType.UnreadReport);
            dfcyTypeClause.Add(chartdeficiency.Columns.DFCYTYPE, (int)DeficiencyType.Dictation, Connector.Or);

            var retWC = new WhereClause();
            retWC.Add(dfcyTypeClause);

            retWC.Add(chartdeficiency.Columns.DFCYSTATUS, (int)DeficiencyStatus.Open);
            return retWC;
        }

        /// <summary>
        /// Matches DualDictation deficiencies whose status is Open or Closed, with the status pair
        /// nested under the type test.
        /// </summary>
        private static WhereClause getMissingDualDictionConstraint()
        {
            var dfcyStatusClause = new WhereClause();

            dfcyStatusClause.Add(chartdeficiency.Columns.DFCYSTATUS, (int)DeficiencyStatus.Open);
            dfcyStatusClause.Add(chartdeficiency.Columns.DFCYSTATUS, (int)DeficiencyStatus.Closed, Connector.Or);

            var retWC = new WhereClause();
            retWC.Add(chartdeficiency.Columns.DFCYTYPE, (int)DeficiencyType.DualDictation);
            retWC.Add(dfcyStatusClause);
            return retWC;
        }

        /// <summary>
        /// Residents are matched on RESASSIGNEDNUM and other physicians on PHYSASSIGNEDNUM, using
        /// the Physician's ID.
        /// </summary>
        private static WhereClause getPhysicianConstraint(Physician physician)
        {
            var physClause = new WhereClause();

            if (physician.IsResident)
            {
                physClause.Add(chartdeficiency.Columns.RESASSIGNEDNUM, physician.ID);
            }
            else
            {
                physClause.Add(chartdeficiency.Columns.PHYSASSIGNEDNUM, physician.ID);
            }

            return physClause;
        }

        /// <summary>
        /// Runs the reanalyst assignment query with the user ID first and the chart ID second,
        /// matching its placeholder order. It returns the long that Execute reports for the
        /// modifier query.
        /// </summary>
        internal long AssignDeficienciesToReanalyst(long chartID, long userID)
        {
            return _assignUnassignedDeficienciesToReanalystForChart.Execute(NewDataOperation(), userID, chartID);
        }

        /// <summary>
        /// Executes the count query and reads the SQL COUNT of DFCYNUM from the single result row.
        /// The Value call unwraps the count.
        /// </summary>
        internal long GetUnassignedDeficiencyCount(long chartID)
        {
            return _getUnassignedDeficiencyCount.Execute(NewDataOperation(), chartID)
                .GetSqlCount(chartdeficiency.Columns.DFCYNUM).Value;
        }

        /// <summary>
        /// Returns every deficiency of the chart without a reanalyst, in any status.
        /// GetUnassignedDeficiencyCount also requires Corrected or Reopened, so the count and this
        /// list's length need not match.
        /// </summary>
        internal ChartDeficiencyList GetUnassignedDeficiencies(long chartID)
        {
            return _getUnassignedDeficiencies.ExecuteListAs<ChartDeficiencyList>(NewDataOperation(), chartID);
        }

        /// <summary>
        /// Counts deficiencies of the chart that have REANALYSTNUM 0 and are Corrected or Reopened.
        /// It has the same conditions as the reanalyst assignment query, so the count matches the
        /// rows that query would select.
        /// </summary>
        private static IQuery _getUnassignedDeficiencyCount = Select.Columns(FunctionExtensions.SQLCountOf(chartdeficiency.Columns.DFCYNUM))
            .From<chartdeficiency>()
            .Where.Column(chartdeficiency.Columns.CHTNUM).Equals.Value
            .And.Column(chartdeficiency.Columns.REANALYSTNUM).Equals.ConstantValue(0)
            .And.BeginScope.Column(chartdeficiency.Columns.DFCYSTATUS).Equals.ConstantValue((long)DeficiencyStatus.Corrected)
                .Or.Column(chartdeficiency.Columns.DFCYSTATUS).Equals.ConstantValue((long)DeficiencyStatus.Reopened)
            .EndScope
            .EndQuery;

        /// <summary>
        /// Filters only on chart and a REANALYSTNUM of 0, with no status condition.
        /// </summary>
        private static IQuery _getUnassignedDeficiencies = Select.From<chartdeficiency>()
            .Where.Column(chartdeficiency.Columns.CHTNUM).Equals.Value
                .And.Column(chartdeficiency.Columns.REANALYSTNUM).Equals.ConstantValue(0)
            .EndQuery;

        /// <summary>
        /// Lists a chart's deficiencies, leaves out External status and every external deficiency
        /// type configured for the datasource, and orders them by deficiency number. The
        /// NeedAgreement status chooses an assignee-aware branch. Any other status is used as a
        /// plain filter.
        /// </summary>
        internal ChartDeficiencyList GetNonExternalDeficienciesForChart(long chartID, DeficiencyStatus status, long physicianUserID)
        {
            var wc = new WhereClause();

            wc.Add(chartdeficiency.Columns.CHTNUM, chartID);
            // This condition applies on every path, including status All.
            wc.Add(chartdeficiency.Columns.DFCYSTATUS, (long)DeficiencyStatus.External, Operator.NotEquals);

            // should display corrected or closed that need agreement or in the case of corrected that are assigned back to reanalyst
            if (status == DeficiencyStatus.NeedAgreement)
            {

                // The physician is looked up by the user ID argument, not by the logged-in user.
                // When no physician is found, no status or assignee condition is added, so every
                // non-external deficiency of the chart is returned.
                var physician = Physician.FromID(_session, physicianUserID);

                // physicians can view closed and needing agreement
                if (physician != null)
                {
                    // Non-residents see deficiencies assigned to them that are Closed or
                    // NeedAgreement. The two status conditions go into a nested clause, so their
                    // OR stays inside that group.
                    if (!physician.IsResident)
                    {
                        wc.Add(chartdeficiency.Columns.PHYSASSIGNEDNUM, physicianUserID);

                        var whClause = new WhereClause();

                        whClause.Add(chartdeficiency.Columns.DFCYSTATUS, (long)DeficiencyStatus.Closed, Connector.Or);
                        whClause.Add(chartdeficiency.Columns.DFCYSTATUS, (long)DeficiencyStatus.NeedAgreement, Connector.Or);
                        wc.Add(whClause);
                    }
                    else
                    {
                        // Residents see only NeedAgreement deficiencies where they are the
                        // assigned resident.
                        wc.Add(chartdeficiency.Columns.DFCYSTATUS, DeficiencyStatus.NeedAgreement);
                        wc.Add(chartdeficiency.Columns.RESASSIGNEDNUM, physicianUserID);
                    }
                }
            }
            else
            {
                // The status All means no status filter. Any other status, for example Open, adds
                // DFCYSTATUS = Open.
                if (status != DeficiencyStatus.All)
                {
                    wc.Add(chartdeficiency.Columns.DFCYSTATUS, (long)status);
                }

                // A physician ID of zero or less turns off the assignee filter. The method then
                // lists deficiencies for all physicians on the chart.
                if (physicianUserID > 0)
                {
                    wc.Add(chartdeficiency.Columns.PHYSASSIGNEDNUM, physicianUserID);
                }
            }

            // Adds one not-equal condition for each external deficiency type the datasource
            // reports. With no external types, no condition is added.
            foreach (var type in ExternalChartDeficiencyType.GetExternalChartDeficiencyTypes(Session.DataSourceName))
            {
                wc.Add(chartdeficiency.Columns.DFCYTYPE, (int)type.Type, Operator.NotEquals);
            }

            // Ordering by deficiency number gives a stable order in creation sequence of the IDs.
            OrderClause orderClause = new OrderClause();
            orderClause.Add(chartdeficiency.Columns.DFCYNUM);

            return NewDataOperation().SelectList<ChartDeficiencyList>(wc, orderClause);
        }

        /// <summary>
        /// Get the list of unread report deficiencies filtered by the status and physicianUserID parameters.
        /// Deficiencies are ordered by chart ID.
        /// </summary>
        internal ChartDeficiencyList GetDeficienciesForType(DeficiencyStatus status, long physicianUserID)
        {
            // Loads the physician with the extra true flag, then picks one of four static queries
            // by two facts: whether the physician is a resident, and whether status is All. A null
            // result from FromID would make the IsResident checks throw.
            var physician = Physician.FromID(_session, physicianUserID, true);

            IEnumerable<AggregateDataObject> deficiencies = null;
            var dataOperation = NewDataOperation();

            // For example, a non-resident with status All takes this branch. The bound values are
            // the UnreadReport type, the physician ID, chart status Closed, the value 1 for
            // OPENDFCY, and the MRMS control system.
            if (!physician.IsResident && status == DeficiencyStatus.All)
            {
                deficiencies = _getDeficienciesForTypeForPhysicianQuery.ExecuteList(dataOperation, (int)DeficiencyType.UnreadReport, physicianUserID, (int)ChartStatus.Closed, 1, Convert.ToInt64(MedicalControlSystem.MRMS));
            }
            else if (!physician.IsResident && status != DeficiencyStatus.All)
            {
                // The status-specific queries take the status as their second placeholder, so the
                // status argument is inserted after the deficiency type. Every other value keeps
                // its relative order.
                deficiencies = _getDeficienciesForTypeWithStatusForPhysicianQuery.ExecuteList(dataOperation, (int)DeficiencyType.UnreadReport, (int)status, physicianUserID, (int)ChartStatus.Closed, 1, Convert.ToInt64(MedicalControlSystem.MRMS));
            }
            else if (physician.IsResident && status == DeficiencyStatus.All)
            {
                // Same binding as the non-resident case, but the resident query compares the ID
                // with RESASSIGNEDNUM.
                deficiencies = _getDeficienciesForTypeForResidentQuery.ExecuteList(dataOperation, (int)DeficiencyType.UnreadReport, physicianUserID, (int)ChartStatus.Closed, 1, Convert.ToInt64(MedicalControlSystem.MRMS));
            }
            else
            {
                // Reached when the physician is a resident and status is not All.
                deficiencies = _getDeficienciesForTypeWithStatusForResidentQuery.ExecuteList(dataOperation, (int)DeficiencyType.UnreadReport, (int)status, physicianUserID, (int)ChartStatus.Closed, 1, Convert.ToInt64(MedicalControlSystem.MRMS));
            }

            var list = new ChartDeficiencyList();
            // Converts each aggregate row to ChartDeficiency through its chartdeficiency part. The
            // callback attaches the session to each result when this instance has one.
            list.AddRange(deficiencies
                .As<chartdeficiency, ChartDeficiency>(
                (s) =>
                {
                    if (_session != null)
                        s.SessionObject = this._session;
                })
            );

            return list;
        }

        /// <summary>
        /// These four queries differ only in the assignee column (PHYSASSIGNEDNUM or
        /// RESASSIGNEDNUM) and in whether a status placeholder exists. Each joins chart analysis to
        /// filter on chart status, OPENDFCY and the control system, and orders by chart number.
        /// Their placeholder order must stay in step with the argument lists in
        /// GetDeficienciesForType.
        /// </summary>
        private static IQuery _getDeficienciesForTypeForPhysicianQuery = Select
            .From<chartdeficiency>()
            .InnerJoin<chartanalysis>().On.Column(chartanalysis.Columns.CHTNUM).Equals.Column(chartdeficiency.Columns.CHTNUM)
            .Where.Column(chartdeficiency.Columns.DFCYTYPE).Equals.Value
                .And.Column(chartdeficiency.Columns.PHYSASSIGNEDNUM).Equals.Value
                .And.Column(chartanalysis.Columns.CHTSTATUS).Equals.Value
                .And.Column(chartanalysis.Columns.OPENDFCY).Equals.Value
                .And.Column(chartanalysis.Columns.MRCONTROLSYS).Equals.Value
            .OrderAscendingBy.Column(chartdeficiency.Columns.CHTNUM)
            .EndQuery;

        /// <summary>
        /// Adds DFCYSTATUS as the second placeholder, after the deficiency type.
        /// </summary>
        private static IQuery _getDeficienciesForTypeWithStatusForPhysicianQuery = Select
            .From<chartdeficiency>()
            .InnerJoin<chartanalysis>().On.Column(chartanalysis.Columns.CHTNUM).Equals.Column(chartdeficiency.Columns.CHTNUM)
            .Where.Column(chartdeficiency.Columns.DFCYTYPE).Equals.Value
                .And.Column(chartdeficiency.Columns.DFCYSTATUS).Equals.Value
                .And.Column(chartdeficiency.Columns.PHYSASSIGNEDNUM).Equals.Value
                .And.Column(chartanalysis.Columns.CHTSTATUS).Equals.Value
                .And.Column(chartanalysis.Columns.OPENDFCY).Equals.Value
                .And.Column(chartanalysis.Columns.MRCONTROLSYS).Equals.Value
            .OrderAscendingBy.Column(chartdeficiency.Columns.CHTNUM)
            .EndQuery;

        /// <summary>
        /// The resident variant, matching the ID against RESASSIGNEDNUM.
        /// </summary>
        private static IQuery _getDeficienciesForTypeForResidentQuery = Select
            .From<chartdeficiency>()
            .InnerJoin<chartanalysis>().On.Column(chartanalysis.Columns.CHTNUM).Equals.Column(chartdeficiency.Columns.CHTNUM)
            .Where.Column(chartdeficiency.Columns.DFCYTYPE).Equals.Value
                .And.Column(chartdeficiency.Columns.RESASSIGNEDNUM).Equals.Value
                .And.Column(chartanalysis.Columns.CHTSTATUS).Equals.Value
                .And.Column(chartanalysis.Columns.OPENDFCY).Equals.Value
                .And.Column(chartanalysis.Columns.MRCONTROLSYS).Equals.Value
            .OrderAscendingBy.Column(chartdeficiency.Columns.CHTNUM)
            .EndQuery;

        /// <summary>
        /// The resident variant with a status placeholder in second position.
        /// </summary>
        private static IQuery _getDeficienciesForTypeWithStatusForResidentQuery = Select
            .From<chartdeficiency>()
            .InnerJoin<chartanalysis>().On.Column(chartanalysis.Columns.CHTNUM).Equals.Column(chartdeficiency.Columns.CHTNUM)
            .Where.Column(chartdeficiency.Columns.DFCYTYPE).Equals.Value
                .And.Column(chartdeficiency.Columns.DFCYSTATUS).Equals.Value
                .And.Column(chartdeficiency.Columns.RESASSIGNEDNUM).Equals.Value
                .And.Column(chartanalysis.Columns.CHTSTATUS).Equals.Value
                .And.Column(chartanalysis.Columns.OPENDFCY).Equals.Value
                .And.Column(chartanalysis.Columns.MRCONTROLSYS).Equals.Value
            .OrderAscendingBy.Column(chartdeficiency.Columns.CHTNUM)
            .EndQuery;

        /// <summary>
        /// Gets the deficiencies for chart.
        /// </summary>
        /// <param name="chartID">The chart ID.</param>
        /// <param name="status">The status.</param>
        /// <param name="physicianUserID">The physician user ID.</param>
        /// <returns>The list of chart deficiencies.</returns>
        internal ChartDeficiencyList GetDeficienciesForChart(long chartID, DeficiencyStatus status, long physicianUserID)
        {
            // Builds the deficiency ⋈ delinquencylevel (inner) ⋈ extdfcydata (left outer) join per
            // call. Besides every deficiency column, it selects the level abbreviation and color
            // and the external object ID and name.
            var chartDefTable = new JoinTable(typeof(chartdeficiency));
            var delinTable = new JoinTable(typeof(delinquencylevel));
            var extTable = new JoinTable(typeof(extdfcydata));

            // The inner join leaves out any deficiency whose DELINQLEVEL has no delinquencylevel
            // row.
            var join1 = new Join(chartDefTable, delinTable, JoinType.Inner);

            join1.AddSelectColumns(chartDefTable.Columns);
            join1.Condition.Add(chartDefTable[chartdeficiency.Columns.DELINQLEVEL], delinTable[delinquencylevel.Columns.DELINQLEVEL]);
            join1.AddSelectColumns(new[] { delinTable[delinquencylevel.Columns.LEVELABBREVNAME], delinTable[delinquencylevel.Columns.DELINQLEVELCOLOR] });

            // The left outer join keeps deficiencies that have no external data.
            var join2 = new Join(join1, extTable, JoinType.LeftOuter);

            join2.AddSelectColumn(extTable[extdfcydata.Columns.DFCYOBJECTID]);
            join2.AddSelectColumn(extTable[extdfcydata.Columns.DFCYOBJECTNAME]);
            join2.Condition.Add(chartDefTable[chartdeficiency.Columns.DFCYNUM], extTable[extdfcydata.Columns.DFCYNUM]);

            var wc = new JoinWhereClause();

            wc.Add(chartDefTable[chartdeficiency.Columns.CHTNUM], chartID);
            // External status is always excluded, whatever status is passed.
            wc.Add(chartDefTable[chartdeficiency.Columns.DFCYSTATUS], (int)DeficiencyStatus.External, Operator.NotEquals);

            // For the Open status, what is shown depends on the physician's role. Any other
            // status, including All, uses the generic filters in the else branch.
            if (status == DeficiencyStatus.Open)
            {

                // When no physician comes back, neither status nor assignee conditions are added
                // for the Open case, and every non-External deficiency of the chart is returned.
                var physician = Physician.FromID(_session, physicianUserID, true);

                // physicians can view open and closed
                if (physician != null)
                {
                    // A non-resident gets deficiencies assigned to them that are Open or Closed;
                    // the nested clause keeps that OR local.
                    if (!physician.IsResident)
                    {
                        wc.Add(chartDefTable[chartdeficiency.Columns.PHYSASSIGNEDNUM], physicianUserID, Connector.And);

                        var whClause = new JoinWhereClause();

                        whClause.Add(chartDefTable[chartdeficiency.Columns.DFCYSTATUS], (int)DeficiencyStatus.Open, Connector.Or);
                        whClause.Add(chartDefTable[chartdeficiency.Columns.DFCYSTATUS], (int)DeficiencyStatus.Closed, Connector.Or);
                        wc.Add(whClause);
                    }
                    else
                    {
                        // A resident gets only Open deficiencies where they are the assigned
                        // resident.
                        wc.Add(chartDefTable[chartdeficiency.Columns.DFCYSTATUS], (int)DeficiencyStatus.Open);
                        wc.Add(chartDefTable[chartdeficiency.Columns.RESASSIGNEDNUM], physicianUserID);
                    }
                }
            }
            else
            {
                // As in GetNonExternalDeficienciesForChart, the status All adds no status
                // condition, and a physician ID of zero or less adds no assignee condition.
                if (status != DeficiencyStatus.All)
                {
                    wc.Add(chartDefTable[chartdeficiency.Columns.DFCYSTATUS], (int)status);
                }

                if (physicianUserID > 0)
                {
                    wc.Add(chartDefTable[chartdeficiency.Columns.PHYSASSIGNEDNUM], physicianUserID);
                }
            }

            // Results are sorted by ascending deficiency number.
            var oc = new JoinOrderClause();

            oc.Add(chartDefTable[chartdeficiency.Columns.DFCYNUM], OrderType.Ascending);

            return NewDataOperation().SelectList<ChartDeficiencyList>(join2, wc, oc);
        }

        /// <summary>
        /// A user may complete work for a physician if they hold either full or limited coverage
        /// rights. Full rights are checked first, and the limited list is fetched only when the
        /// full check fails.
        /// </summary>
        private bool HasCompletionRightsForPhysician(long physicianID)
        {
            return HasFullRightsForPhysician(physicianID) || HasLimitedRightsForPhysician(physicianID);
        }

        /// <summary>
        /// Returns true at once when the physician is the logged-in user. Otherwise it fetches the
        /// physicians the user covers for full completion and looks for the ID. Reading
        /// this.Physician throws when the logged-in user is not a physician.
        /// </summary>
        private bool HasFullRightsForPhysician(long physicianID)
        {
            bool hasCompletionRights = true;

            if (physicianID != UserID)
            {
                hasCompletionRights = this.Physician.GetCoveredPhysForFullCompletion(_session).Find(physicianID) != null;
            }

            return hasCompletionRights;
        }

        /// <summary>
        /// Same shape as HasFullRightsForPhysician, but it searches the limited-completion coverage
        /// list.
        /// </summary>
        private bool HasLimitedRightsForPhysician(long physicianID)
        {
            bool hasCompletionRights = true;

            if (physicianID != UserID)
            {
                hasCompletionRights = this.Physician.GetCoveredPhysForLimitedCompletion(_session).Find(physicianID) != null;
            }

            return hasCompletionRights;
        }

        /// <summary>
        /// Gets the chart deficiencies for the integration.
        /// Filters on the physician constraints and the deficiency status not being null.
        /// Returns null if no deficiencies exist.
        /// </summary>
        /// <param name="physicianUserName">Name of the physician user.</param>
        /// <param name="mrn">The medical record number</param>
        /// <param name="chartIDNumber">The account number</param>
        /// <param name="deficiencyID">The deficiency ID</param>
        /// <param name="deficiencyLocation">The deficiency location</param>
        /// <returns>
        /// A ChartDeficiencyList of deficiencies to include into the integration.
        /// </returns>
        /// <exception cref="Meldanix.Core.MedicalRecords.MedicalRecordsInvalidOptionException"></exception>
        internal ChartDeficiencyList GetChartDeficienciesForIntegrationByPhysician(
            string physicianUserName, string mrn = "", string chartIDNumber = "", long deficiencyID = -1, string deficiencyLocation = "")
        {
            // Builds a four-way join: deficiency with chart analysis (inner), external data (left
            // outer), chart (inner) and delinquency level (inner). Rows lacking a chart analysis,
            // chart or delinquency level row are dropped. The defaults (empty strings and -1) each
            // mean "do not filter on this value".
            var chartDefTable = new JoinTable(typeof(chartdeficiency));
            var chartAnalTable = new JoinTable(typeof(chartanalysis));

            // Chart analysis supplies the chart status, the physician and the control system that
            // later conditions test.
            var join1 = new Join(chartDefTable, chartAnalTable, JoinType.Inner);

            join1.AddSelectColumns(chartDefTable.Columns);
            join1.AddSelectColumn(chartAnalTable[chartanalysis.Columns.CHTSTATUS]);
            join1.Condition.Add(chartDefTable[chartdeficiency.Columns.CHTNUM], chartAnalTable[chartanalysis.Columns.CHTNUM]);

            var extDfcyTable = new JoinTable(typeof(extdfcydata));

            // The left outer join adds the external object ID and name without requiring external
            // data.
            var join2 = new Join(join1, extDfcyTable, JoinType.LeftOuter);

            join2.AddSelectColumn(extDfcyTable[extdfcydata.Columns.DFCYOBJECTID]);
            join2.AddSelectColumn(extDfcyTable[extdfcydata.Columns.DFCYOBJECTNAME]);
            join2.Condition.Add(chartDefTable[chartdeficiency.Columns.DFCYNUM], extDfcyTable[extdfcydata.Columns.DFCYNUM]);

            var chartTable = new JoinTable(typeof(chart));
            // The chart join adds patient and chart identity columns and the admit and discharge
            // dates used by the integration.
            var join3 = new Join(join2, chartTable, JoinType.Inner);
            join3.Condition.Add(chartDefTable[chartdeficiency.Columns.CHTNUM], chartTable[chart.Columns.CHTNUM]);
            join3.AddSelectColumn(chartTable[chart.Columns.MEDRECNUMBER]);
            join3.AddSelectColumn(chartTable[chart.Columns.CHTIDNUMBER]);
            join3.AddSelectColumn(chartTable[chart.Columns.ADMITDATE]);
            join3.AddSelectColumn(chartTable[chart.Columns.DISCHARGEDATE]);
            join3.AddSelectColumn(chartTable[chart.Columns.PTFIRSTNAME]);
            join3.AddSelectColumn(chartTable[chart.Columns.PTMIDDLENAME]);
            join3.AddSelectColumn(chartTable[chart.Columns.PTLASTNAME]);

            var chartDefinLevelTable = new JoinTable(typeof(delinquencylevel));
            // The delinquency level is joined only to add its abbreviation.
            var join4 = new Join(join3, chartDefinLevelTable, JoinType.Inner);
            join4.AddSelectColumn(chartDefinLevelTable[delinquencylevel.Columns.LEVELABBREVNAME]);
            join4.Condition.Add(chartDefinLevelTable[delinquencylevel.Columns.DELINQLEVEL], chartDefTable[chartdeficiency.Columns.DELINQLEVEL]);

            var wc = new JoinWhereClause();
            var whDfcyStatus = new JoinWhereClause();
            // Limits results to charts whose analysis status is ExportedUserChanged or Closed,
            // grouped so the OR stays inside.
            whDfcyStatus.Add(chartAnalTable[chartanalysis.Columns.CHTSTATUS], (int)ChartStatus.ExportedUserChanged);
            whDfcyStatus.Add(chartAnalTable[chartanalysis.Columns.CHTSTATUS], (int)ChartStatus.Closed, Connector.Or);
            wc.Add(whDfcyStatus);

            var wcOr = new JoinWhereClause();
            // The physician is looked up by user name. An unknown name throws
            // MedicalRecordsInvalidOptionException with a localized message before any query runs.
            var user = Physician.FromUserName(Session, physicianUserName);

            if (user == null)
            {
                throw new MedicalRecordsInvalidOptionException(Strings.GetString("STR_RC_PHYSICIAN_NOT_FOUND", physicianUserName));
            }

            var ocClause = new JoinWhereClause();

            // The chart analysis record must also name this physician in PHYSUSERNUM, on top of
            // the deficiency assignment added below.
            ocClause.Add(chartAnalTable[chartanalysis.Columns.PHYSUSERNUM], user.UserID);

            wc.Add(ocClause);

            // The assignment condition is added only when the logged-in user may complete for this
            // physician. Otherwise wcOr stays empty when it is appended. Checking another
            // physician reads this.Physician, which throws when the logged-in user is not a
            // physician.
            if (HasCompletionRightsForPhysician(user.UserID))
            {
                if (user.IsResident)
                {
                    wcOr.Add(chartDefTable[chartdeficiency.Columns.RESASSIGNEDNUM], user.UserID);
                }
                else
                {
                    wcOr.Add(chartDefTable[chartdeficiency.Columns.PHYSASSIGNEDNUM], user.UserID);
                }
            }

            // Appended even when empty, so the rest of the filter is built the same way either
            // way.
            wc.Add(wcOr);

            // Non-residents match Open or Closed deficiencies. Residents match only Open ones, as
            // the branch comments state.
            if (!user.IsResident)
            {
                // Physician can see open and closed
                var whInnerClause = new JoinWhereClause();
                whInnerClause.Add(chartDefTable[chartdeficiency.Columns.DFCYSTATUS], (int)DeficiencyStatus.Open, Connector.Or);
                whInnerClause.Add(chartDefTable[chartdeficiency.Columns.DFCYSTATUS], (int)DeficiencyStatus.Closed, Connector.Or);
                wc.Add(whInnerClause);
            }
            else
            {
                // Residents can see only open deficiencies
                wc.Add(chartDefTable[chartdeficiency.Columns.DFCYSTATUS], (int)DeficiencyStatus.Open);
            }

            // StringUtils.IsNotNullOrEmpty treats both null and the default empty string as "no
            // filter".
            if (StringUtils.IsNotNullOrEmpty(mrn))
            {
                wc.Add(chartTable[chart.Columns.MEDRECNUMBER], mrn);
            }

            if (StringUtils.IsNotNullOrEmpty(chartIDNumber))
            {
                wc.Add(chartTable[chart.Columns.CHTIDNUMBER], chartIDNumber);
            }

            // -1 is the default and means no deficiency number filter. Any other value, including
            // 0, restricts the result to that one DFCYNUM.
            if (deficiencyID != -1)
            {
                wc.Add(chartDefTable[chartdeficiency.Columns.DFCYNUM], deficiencyID);
            }

            var dao = new DeficiencyDataAccessFilter(Session);
            // DeficiencyDataAccessFilter adds its deficiency-location rule against the DFCYTYPE
            // column of this join, and is handed wc to extend. How an empty location is treated is
            // up to that filter.
            dao.FilterOnDeficiencyLocationAgainstColumn(wc, chartDefTable, chartdeficiency.Columns.DFCYTYPE, deficiencyLocation);

            // Only charts under the MRMS medical control system are returned.
            var wcmrm = new JoinWhereClause();
            wcmrm.Add(chartAnalTable[chartanalysis.Columns.MRCONTROLSYS], (long)MedicalControlSystem.MRMS);

            wc.Add(wcmrm);

            // Sorted by medical record number, then chart number, then deficiency type, so each
            // patient's deficiencies stay together.
            var oc = new JoinOrderClause();
            oc.Add(chartTable[chart.Columns.MEDRECNUMBER], OrderType.Ascending);
            oc.Add(chartDefTable[chartdeficiency.Columns.CHTNUM], OrderType.Ascending);
            oc.Add(chartDefTable[chartdeficiency.Columns.DFCYTYPE], OrderType.Ascending);

            return NewDataOperation().SelectList<ChartDeficiencyList>(join4, wc, oc);
        }

        /// <summary>
        /// Gets the deficiencies.
        /// </summary>
        /// <param name="requestInfo">The request information.</param>
        internal ChartDeficiencyList GetDeficiencies(Hashtable requestInfo)
        {
            // Builds the same filters as GetChartDeficienciesForIntegrationByPhysician but reads
            // its inputs from a Hashtable. It joins only chart analysis, external data and chart,
            // so it has no delinquency level columns, and it applies no location filter.
            var chartDefTable = new JoinTable(typeof(chartdeficiency));
            var chartAnalTable = new JoinTable(typeof(chartanalysis));

            var join1 = new Join(chartDefTable, chartAnalTable, JoinType.Inner);

            join1.AddSelectColumns(chartDefTable.Columns);
            join1.AddSelectColumn(chartAnalTable[chartanalysis.Columns.CHTSTATUS]);
            join1.Condition.Add(chartDefTable[chartdeficiency.Columns.CHTNUM], chartAnalTable[chartanalysis.Columns.CHTNUM]);

            var extDfcyTable = new JoinTable(typeof(extdfcydata));
            
            var join2 = new Join(join1, extDfcyTable, JoinType.LeftOuter);

            join2.AddSelectColumn(extDfcyTable[extdfcydata.Columns.DFCYOBJECTID]);
            join2.AddSelectColumn(extDfcyTable[extdfcydata.Columns.DFCYOBJECTNAME]);
            join2.Condition.Add(chartDefTable[chartdeficiency.Columns.DFCYNUM], extDfcyTable[extdfcydata.Columns.DFCYNUM]);

            var chartTable = new JoinTable(typeof(chart));
            var join3 = new Join(join2, chartTable, JoinType.Inner);
            join3.Condition.Add(chartDefTable[chartdeficiency.Columns.CHTNUM], chartTable[chart.Columns.CHTNUM]);
            join3.AddSelectColumn(chartTable[chart.Columns.MEDRECNUMBER]);
            join3.AddSelectColumn(chartTable[chart.Columns.CHTIDNUMBER]);
            join3.AddSelectColumn(chartTable[chart.Columns.ADMITDATE]);
            join3.AddSelectColumn(chartTable[chart.Columns.DISCHARGEDATE]);
            join3.AddSelectColumn(chartTable[chart.Columns.PTFIRSTNAME]);
            join3.AddSelectColumn(chartTable[chart.Columns.PTMIDDLENAME]);
            join3.AddSelectColumn(chartTable[chart.Columns.PTLASTNAME]);

            var whClause = new JoinWhereClause();
            var whDfcyStatus = new JoinWhereClause();

            whDfcyStatus.Add(chartAnalTable[chartanalysis.Columns.CHTSTATUS], (int)ChartStatus.ExportedUserChanged);
            whDfcyStatus.Add(chartAnalTable[chartanalysis.Columns.CHTSTATUS], (int)ChartStatus.Closed, Connector.Or);

            whClause.Add(whDfcyStatus);

            var wcOr = new JoinWhereClause();

            // Convert.ToString turns a missing key into an empty string. That empty name still
            // goes to Physician.FromUserName, and the method throws when no physician is found.
            string physicianUserName = Convert.ToString(requestInfo["PhysicianUserName"]);
            var user = Physician.FromUserName(Session, physicianUserName);

            if (user == null)
            {
                throw new MedicalRecordsInvalidOptionException(Strings.GetString("STR_RC_PHYSICIAN_NOT_FOUND", physicianUserName));
            }

            // The chart analysis physician must be the requested physician, as in the integration
            // method.
            var ocClause = new JoinWhereClause();

            ocClause.Add(chartAnalTable[chartanalysis.Columns.PHYSUSERNUM], user.UserID);

            whClause.Add(ocClause);

            // The assignee condition needs completion rights for the requested physician. The
            // column is chosen by the resident flag: RESASSIGNEDNUM or PHYSASSIGNEDNUM.
            if (HasCompletionRightsForPhysician(user.UserID))
            {
                if (user.IsResident)
                {
                    wcOr.Add(chartDefTable[chartdeficiency.Columns.RESASSIGNEDNUM], user.UserID);
                }
                else
                {
                    wcOr.Add(chartDefTable[chartdeficiency.Columns.PHYSASSIGNEDNUM], user.UserID);
                }
            }

            whClause.Add(wcOr);

            if (!user.IsResident)
            {
                // Physician can see open and closed
                var whInnerClause = new JoinWhereClause();

                whInnerClause.Add(chartDefTable[chartdeficiency.Columns.DFCYSTATUS], (int)DeficiencyStatus.Open, Connector.Or);
                whInnerClause.Add(chartDefTable[chartdeficiency.Columns.DFCYSTATUS], (int)DeficiencyStatus.Closed, Connector.Or);

                whClause.Add(whInnerClause);
            }
            else
            {
                // Residents can see only open deficiencies
                whClause.Add(chartDefTable[chartdeficiency.Columns.DFCYSTATUS], (int)DeficiencyStatus.Open);
            }

            // The "MRMNumber" key filters on the chart's medical record number. A missing or empty
            // value adds no condition.
            string mrmNumber = Convert.ToString(requestInfo["MRMNumber"]);

            if (StringUtils.IsNotNullOrEmpty(mrmNumber))
            {
                whClause.Add(chartTable[chart.Columns.MEDRECNUMBER], mrmNumber);
            }

            // The "AccountNum" key filters on CHTIDNUMBER.
            string chartIdentifier = Convert.ToString(requestInfo["AccountNum"]);
            if (StringUtils.IsNotNullOrEmpty(chartIdentifier))
            {
                whClause.Add(chartTable[chart.Columns.CHTIDNUMBER], chartIdentifier);
            }

            // A missing DeficiencyID key is treated as -1, so no deficiency number filter is applied.
            var deficiencyID = requestInfo["DeficiencyID"] == null ? -1 : Convert.ToInt64(requestInfo["DeficiencyID"]);
            // A value of "42" in the DeficiencyID key becomes 42 and limits the result to that
            // deficiency. A non-numeric value makes Convert.ToInt64 throw FormatException.
            if (deficiencyID != -1)
            {
                whClause.Add(chartDefTable[chartdeficiency.Columns.DFCYNUM], deficiencyID);
            }

            var wcmrm = new JoinWhereClause();

            wcmrm.Add(chartAnalTable[chartanalysis.Columns.MRCONTROLSYS], (long)MedicalControlSystem.MRMS);

            whClause.Add(wcmrm);

            var oc = new JoinOrderClause();

            oc.Add(chartTable[chart.Columns.MEDRECNUMBER], OrderType.Ascending);
            oc.Add(chartDefTable[chartdeficiency.Columns.CHTNUM], OrderType.Ascending);
            oc.Add(chartDefTable[chartdeficiency.Columns.DFCYTYPE], OrderType.Ascending);

            // join3 is the outermost join here, since no delinquency level join is built in this
            // method.
            return NewDataOperation().SelectList<ChartDeficiencyList>(join3, whClause, oc);
        }

        /// <summary>
        /// Lists Open and Closed deficiencies across physicians, ordered by HOURSTILLSUSPEN. A
        /// single resident in the list is treated as viewing their own work. The join adds
        /// delinquency level, external data, the resident's full name, chart identity and patient
        /// columns, and chart status.
        /// </summary>
        internal ChartDeficiencyList GetExternalDeficiencyViewDeficiencies(PhysicianList physicians, bool isProxy)
        {
            var chartDefTable = new JoinTable(typeof(chartdeficiency));
            var delinTable = new JoinTable(typeof(delinquencylevel));

            var join1 = new Join(chartDefTable, delinTable, JoinType.Inner);

            join1.Condition.Add(chartDefTable[chartdeficiency.Columns.DELINQLEVEL], delinTable[delinquencylevel.Columns.DELINQLEVEL]);
            join1.AddSelectColumns(chartDefTable.Columns);
            join1.AddSelectColumn(delinTable[delinquencylevel.Columns.LEVELABBREVNAME]);
            join1.AddSelectColumn(delinTable[delinquencylevel.Columns.DELINQLEVELCOLOR]);

            var extTable = new JoinTable(typeof(extdfcydata));
            var join2 = new Join(join1, extTable, JoinType.LeftOuter);
            join2.AddSelectColumn(extTable[extdfcydata.Columns.DFCYOBJECTID]);
            join2.AddSelectColumn(extTable[extdfcydata.Columns.DFCYOBJECTNAME]);
            join2.Condition.Add(chartDefTable[chartdeficiency.Columns.DFCYNUM], extTable[extdfcydata.Columns.DFCYNUM]);

            var physicianInfoTable = new JoinTable(typeof(physicianinfo));
            // The left outer join on RESASSIGNEDNUM supplies the assigned resident's full name,
            // which stays empty when no resident is set.
            var join3 = new Join(join2, physicianInfoTable, JoinType.LeftOuter);
            join3.Condition.Add(chartDefTable[chartdeficiency.Columns.RESASSIGNEDNUM], physicianInfoTable[physicianinfo.Columns.USERNUM]);
            join3.AddSelectColumn(physicianInfoTable[physicianinfo.Columns.FULLPHYSNAME]);

            var chartTable = new JoinTable(typeof(chart));
            // Adds the chart's identifiers, facility, patient names and dates used by the view.
            var join4 = new Join(join3, chartTable, JoinType.Inner);
            join4.Condition.Add(chartDefTable[chartdeficiency.Columns.CHTNUM], chartTable[chart.Columns.CHTNUM]);
            join4.AddSelectColumn(chartTable[chart.Columns.CHTIDNUMBER]);
            join4.AddSelectColumn(chartTable[chart.Columns.MEDRECNUMBER]);
            join4.AddSelectColumn(chartTable[chart.Columns.MPINUMBER]);
            join4.AddSelectColumn(chartTable[chart.Columns.FACILITYNUM]);
            join4.AddSelectColumn(chartTable[chart.Columns.PTFIRSTNAME]);
            join4.AddSelectColumn(chartTable[chart.Columns.PTLASTNAME]);
            join4.AddSelectColumn(chartTable[chart.Columns.DISCHARGEDATE]);
            join4.AddSelectColumn(chartTable[chart.Columns.ADMITDATE]);

            var chartAnalTable = new JoinTable(typeof(chartanalysis));
            var join5 = new Join(join4, chartAnalTable, JoinType.Inner);
            join5.AddSelectColumn(chartAnalTable[chartanalysis.Columns.CHTSTATUS]);
            join5.Condition.Add(chartDefTable[chartdeficiency.Columns.CHTNUM], chartAnalTable[chartanalysis.Columns.CHTNUM]);

            var whClause = new JoinWhereClause();
            var whDfcyStatus = new JoinWhereClause();

            whDfcyStatus.Add(chartAnalTable[chartanalysis.Columns.CHTSTATUS], (int)ChartStatus.ExportedUserChanged);
            whDfcyStatus.Add(chartAnalTable[chartanalysis.Columns.CHTSTATUS], (int)ChartStatus.Closed, Connector.Or);

            whClause.Add(whDfcyStatus);

            var wcOC = new JoinWhereClause();

            // True only when exactly one physician is given and that physician is a resident. An
            // empty list takes the else branch and adds no assignee.
            bool residentViewingSelfDeficiencies = (physicians.Count == 1 && physicians[0].IsResident);

            if (residentViewingSelfDeficiencies)
            {
                // A resident viewing their own list is matched on RESASSIGNEDNUM with no
                // completion-rights check.
                wcOC.Add(chartDefTable[chartdeficiency.Columns.RESASSIGNEDNUM], physicians[0].UserID);
            }
            else
            {
                foreach (Physician p in physicians)
                {
                    // With isProxy true, the rights check is skipped for every physician.
                    // Otherwise each physician needs coverage rights; for example, of three
                    // physicians where one is covered, only that one's deficiencies are matched.
                    // Residents in a multi-physician list are matched on PHYSASSIGNEDNUM here.
                    if (isProxy || HasCompletionRightsForPhysician(p.UserID))
                    {
                        wcOC.Add(chartDefTable[chartdeficiency.Columns.PHYSASSIGNEDNUM], p.UserID, Connector.Or);
                    }
                }
            }

            // When no assignee qualifies, for example with an empty physician list or no rights,
            // the method returns an empty list and runs no query.
            if (wcOC.IsEmpty)
                return new ChartDeficiencyList();
            whClause.Add(wcOC);

            // The resident's own view shows Open only. Other views show Open or Closed.
            if (residentViewingSelfDeficiencies)
            {
                whClause.Add(chartDefTable[chartdeficiency.Columns.DFCYSTATUS], (int)DeficiencyStatus.Open);
            }
            else
            {
                var whDfcyInner = new JoinWhereClause();
                whDfcyInner.Add(chartDefTable[chartdeficiency.Columns.DFCYSTATUS], (int)DeficiencyStatus.Open, Connector.Or);
                whDfcyInner.Add(chartDefTable[chartdeficiency.Columns.DFCYSTATUS], (int)DeficiencyStatus.Closed, Connector.Or);
                whClause.Add(whDfcyInner);
            }

            var wcmrm = new JoinWhereClause();
            wcmrm.Add(chartAnalTable[chartanalysis.Columns.MRCONTROLSYS], (long)MedicalControlSystem.MRMS);
            whClause.Add(wcmrm);

            var oc = new JoinOrderClause();
            // Sorted by HOURSTILLSUSPEN, ascending.
            oc.Add(chartDefTable[chartdeficiency.Columns.HOURSTILLSUSPEN], OrderType.Ascending);

            return NewDataOperation().SelectList<ChartDeficiencyList>(join5, whClause, oc);
        }

        /// <summary>
        /// A negative documentTypeID chooses the missing-documentation family of deficiency types,
        /// and its absolute value is the document type. A positive value excludes that family. For
        /// example, -7 selects MissingDocumentation, MissingDictation or MissingDualDictation
        /// deficiencies with ITEMTYPENUM 7, while 7 selects all other types for item type 7.
        /// </summary>
        internal ChartDeficiencyList GetExternalDeficiencyViewDeficiencies(PhysicianList physicians, long documentTypeID, bool isProxy)
        {
            var chartDefTable = new JoinTable(typeof(chartdeficiency));
            var delinTable = new JoinTable(typeof(delinquencylevel));

            var join1 = new Join(chartDefTable, delinTable, JoinType.Inner);

            join1.Condition.Add(chartDefTable[chartdeficiency.Columns.DELINQLEVEL], delinTable[delinquencylevel.Columns.DELINQLEVEL]);
            join1.AddSelectColumns(chartDefTable.Columns);
            join1.AddSelectColumn(delinTable[delinquencylevel.Columns.LEVELABBREVNAME]);
            join1.AddSelectColumn(delinTable[delinquencylevel.Columns.DELINQLEVELCOLOR]);

            var extTable = new JoinTable(typeof(extdfcydata));
            var join2 = new Join(join1, extTable, JoinType.LeftOuter);
            join2.AddSelectColumn(extTable[extdfcydata.Columns.DFCYOBJECTID]);
            join2.AddSelectColumn(extTable[extdfcydata.Columns.DFCYOBJECTNAME]);
            join2.Condition.Add(chartDefTable[chartdeficiency.Columns.DFCYNUM], extTable[extdfcydata.Columns.DFCYNUM]);

            var chartAnalTable = new JoinTable(typeof(chartanalysis));
            var join3 = new Join(join2, chartAnalTable, JoinType.Inner);
            join3.AddSelectColumn(chartAnalTable[chartanalysis.Columns.CHTSTATUS]);
            join3.Condition.Add(chartDefTable[chartdeficiency.Columns.CHTNUM], chartAnalTable[chartanalysis.Columns.CHTNUM]);

            var whClause = new JoinWhereClause();
            var whDfcyStatus = new JoinWhereClause();

            whDfcyStatus.Add(chartAnalTable[chartanalysis.Columns.CHTSTATUS], (int)ChartStatus.ExportedUserChanged);
            whDfcyStatus.Add(chartAnalTable[chartanalysis.Columns.CHTSTATUS], (int)ChartStatus.Closed, Connector.Or);

            whClause.Add(whDfcyStatus);

            var wcOC = new JoinWhereClause();

            foreach (Physician p in physicians)
            {
                // Each qualifying physician adds one OR term: residents on RESASSIGNEDNUM, others
                // on PHYSASSIGNEDNUM. With isProxy true, no rights check is made.
                if (isProxy || HasCompletionRightsForPhysician(p.UserID))
                {
                    if (p.IsResident)
                    {
                        wcOC.Add(chartDefTable[chartdeficiency.Columns.RESASSIGNEDNUM], p.UserID, Connector.Or);
                    }
                    else
                    {
                        wcOC.Add(chartDefTable[chartdeficiency.Columns.PHYSASSIGNEDNUM], p.UserID, Connector.Or);
                    }
                }
            }

            // When no physician qualifies, an empty list comes back before any further filter is
            // built.
            if (wcOC.IsEmpty)
                return new ChartDeficiencyList();
            whClause.Add(wcOC);

            // The sign of documentTypeID is consumed here. After Math.Abs the value is used as a
            // plain item type number.
            if (documentTypeID < 0)
            {
                documentTypeID = Math.Abs(documentTypeID);

                var whMissingDeficiencies = new JoinWhereClause();
                whMissingDeficiencies.Add(chartDefTable[chartdeficiency.Columns.DFCYTYPE], (int)DeficiencyType.MissingDocumentation, Connector.Or);
                whMissingDeficiencies.Add(chartDefTable[chartdeficiency.Columns.DFCYTYPE], (int)DeficiencyType.MissingDictation, Connector.Or);
                whMissingDeficiencies.Add(chartDefTable[chartdeficiency.Columns.DFCYTYPE], (int)DeficiencyType.MissingDualDictation, Connector.Or);

                whClause.Add(whMissingDeficiencies);
            }
            else
            {
                // Three not-equal conditions joined by And keep only deficiencies outside the
                // missing-documentation family.
                var whOtherDeficiencies = new JoinWhereClause();
                whOtherDeficiencies.Add(chartDefTable[chartdeficiency.Columns.DFCYTYPE], (int)DeficiencyType.MissingDocumentation, Operator.NotEquals, Connector.And);
                whOtherDeficiencies.Add(chartDefTable[chartdeficiency.Columns.DFCYTYPE], (int)DeficiencyType.MissingDictation, Operator.NotEquals, Connector.And);
                whOtherDeficiencies.Add(chartDefTable[chartdeficiency.Columns.DFCYTYPE], (int)DeficiencyType.MissingDualDictation, Operator.NotEquals, Connector.And);

                whClause.Add(whOtherDeficiencies);
            }
            // Uses the absolute value, so -7 and 7 both filter on ITEMTYPENUM 7.
            whClause.Add(chartDefTable[chartdeficiency.Columns.ITEMTYPENUM], documentTypeID);

            // More than one physician, or one non-resident, shows Open or Closed deficiencies. One
            // resident shows only Open. An empty list never gets here because of the early return.
            if ((physicians.Count > 1) ||
                (physicians.Count == 1 && physicians[0].IsResident == false))
            {
                var whStatusClause = new JoinWhereClause();

                whStatusClause.Add(chartDefTable[chartdeficiency.Columns.DFCYSTATUS], (int)DeficiencyStatus.Open, Connector.Or);
                whStatusClause.Add(chartDefTable[chartdeficiency.Columns.DFCYSTATUS], (int)DeficiencyStatus.Closed, Connector.Or);

                whClause.Add(whStatusClause);
            }
            else
            {
                whClause.Add(chartDefTable[chartdeficiency.Columns.DFCYSTATUS], (int)DeficiencyStatus.Open);
            }

            var wcmrm = new JoinWhereClause();
            wcmrm.Add(chartAnalTable[chartanalysis.Columns.MRCONTROLSYS], (long)MedicalControlSystem.MRMS);
            whClause.Add(wcmrm);

            var oc = new JoinOrderClause();
            oc.Add(chartDefTable[chartdeficiency.Columns.HOURSTILLSUSPEN], OrderType.Ascending);

            return NewDataOperation().SelectList<ChartDeficiencyList>(join3, whClause, oc);
        }

        /// <summary>
        /// Same physician and status rules as the other overloads, filtered to one deficiency type.
        /// No missing-family rule or document type is applied, so any type, including the missing
        /// ones, may be requested.
        /// </summary>
        internal ChartDeficiencyList GetExternalDeficiencyViewDeficiencies(PhysicianList physicians, DeficiencyType deficiencyType, bool isProxy)
        {
            var chartDefTable = new JoinTable(typeof(chartdeficiency));
            var delinTable = new JoinTable(typeof(delinquencylevel));

            var join1 = new Join(chartDefTable, delinTable, JoinType.Inner);

            join1.Condition.Add(chartDefTable[chartdeficiency.Columns.DELINQLEVEL], delinTable[delinquencylevel.Columns.DELINQLEVEL]);
            join1.AddSelectColumns(chartDefTable.Columns);
            join1.AddSelectColumn(delinTable[delinquencylevel.Columns.LEVELABBREVNAME]);
            join1.AddSelectColumn(delinTable[delinquencylevel.Columns.DELINQLEVELCOLOR]);

            var extTable = new JoinTable(typeof(extdfcydata));
            var join2 = new Join(join1, extTable, JoinType.LeftOuter);
            join2.AddSelectColumn(extTable[extdfcydata.Columns.DFCYOBJECTID]);
            join2.AddSelectColumn(extTable[extdfcydata.Columns.DFCYOBJECTNAME]);
            join2.Condition.Add(chartDefTable[chartdeficiency.Columns.DFCYNUM], extTable[extdfcydata.Columns.DFCYNUM]);

            var chartAnalTable = new JoinTable(typeof(chartanalysis));
            var join3 = new Join(join2, chartAnalTable, JoinType.Inner);
            join3.AddSelectColumn(chartAnalTable[chartanalysis.Columns.CHTSTATUS]);
            join3.Condition.Add(chartDefTable[chartdeficiency.Columns.CHTNUM], chartAnalTable[chartanalysis.Columns.CHTNUM]);

            var whClause = new JoinWhereClause();
            var whDfcyStatus = new JoinWhereClause();

            whDfcyStatus.Add(chartAnalTable[chartanalysis.Columns.CHTSTATUS], (int)ChartStatus.ExportedUserChanged);
            whDfcyStatus.Add(chartAnalTable[chartanalysis.Columns.CHTSTATUS], (int)ChartStatus.Closed, Connector.Or);

            whClause.Add(whDfcyStatus);

            var wcOC = new JoinWhereClause();

            foreach (Physician p in physicians)
            {
                if (isProxy || HasCompletionRightsForPhysician(p.UserID))
                {
                    if (p.IsResident)
                    {
                        wcOC.Add(chartDefTable[chartdeficiency.Columns.RESASSIGNEDNUM], p.UserID, Connector.Or);
                    }
                    else
                    {
                        wcOC.Add(chartDefTable[chartdeficiency.Columns.PHYSASSIGNEDNUM], p.UserID, Connector.Or);
                    }
                }
            }

            if (wcOC.IsEmpty)
                return new ChartDeficiencyList();
            whClause.Add(wcOC);
            // The deficiencyType argument is cast to its integer value and compared with DFCYTYPE.
            whClause.Add(chartDefTable[chartdeficiency.Columns.DFCYTYPE], (int)deficiencyType);

            // A single resident sees only Open deficiencies of this type. Multiple physicians or
            // one non-resident see Open or Closed.
            if ((physicians.Count > 1) ||
                (physicians.Count == 1 && physicians[0].IsResident == false))
            {
                var whStatusClause = new JoinWhereClause();

                whStatusClause.Add(chartDefTable[chartdeficiency.Columns.DFCYSTATUS], (int)DeficiencyStatus.Open, Connector.Or);
                whStatusClause.Add(chartDefTable[chartdeficiency.Columns.DFCYSTATUS], (int)DeficiencyStatus.Closed, Connector.Or);

                whClause.Add(whStatusClause);
            }
            else
            {
                whClause.Add(chartDefTable[chartdeficiency.Columns.DFCYSTATUS], (int)DeficiencyStatus.Open);
            }

            var wcmrm = new JoinWhereClause();
            wcmrm.Add(chartAnalTable[chartanalysis.Columns.MRCONTROLSYS], (long)MedicalControlSystem.MRMS);
            whClause.Add(wcmrm);

            var oc = new JoinOrderClause();
            oc.Add(chartDefTable[chartdeficiency.Columns.HOURSTILLSUSPEN], OrderType.Ascending);

            return NewDataOperation().SelectList<ChartDeficiencyList>(join3, whClause, oc);
        }

        /// <summary>
        /// Combines the signed documentTypeID rule with an exact deficiency type. Both must hold,
        /// so a negative ID with a type outside the missing family, or a positive ID with a type
        /// inside it, returns no rows.
        /// </summary>
        internal ChartDeficiencyList GetExternalDeficiencyViewDeficiencies(PhysicianList physicians, long documentTypeID, DeficiencyType deficiencyType, bool isProxy)
        {
            var chartDefTable = new JoinTable(typeof(chartdeficiency));
            var delinTable = new JoinTable(typeof(delinquencylevel));

            var join1 = new Join(chartDefTable, delinTable, JoinType.Inner);

            join1.Condition.Add(chartDefTable[chartdeficiency.Columns.DELINQLEVEL], delinTable[delinquencylevel.Columns.DELINQLEVEL]);
            join1.AddSelectColumns(chartDefTable.Columns);
            join1.AddSelectColumn(delinTable[delinquencylevel.Columns.LEVELABBREVNAME]);
            join1.AddSelectColumn(delinTable[delinquencylevel.Columns.DELINQLEVELCOLOR]);

            var extTable = new JoinTable(typeof(extdfcydata));
            var join2 = new Join(join1, extTable, JoinType.LeftOuter);
            join2.AddSelectColumn(extTable[extdfcydata.Columns.DFCYOBJECTID]);
            join2.AddSelectColumn(extTable[extdfcydata.Columns.DFCYOBJECTNAME]);
            join2.Condition.Add(chartDefTable[chartdeficiency.Columns.DFCYNUM], extTable[extdfcydata.Columns.DFCYNUM]);

            var chartAnalTable = new JoinTable(typeof(chartanalysis));
            var join3 = new Join(join2, chartAnalTable, JoinType.Inner);
            join3.AddSelectColumn(chartAnalTable[chartanalysis.Columns.CHTSTATUS]);
            join3.Condition.Add(chartDefTable[chartdeficiency.Columns.CHTNUM], chartAnalTable[chartanalysis.Columns.CHTNUM]);

            var whClause = new JoinWhereClause();
            var whDfcyStatus = new JoinWhereClause();

            whDfcyStatus.Add(chartAnalTable[chartanalysis.Columns.CHTSTATUS], (int)ChartStatus.ExportedUserChanged);
            whDfcyStatus.Add(chartAnalTable[chartanalysis.Columns.CHTSTATUS], (int)ChartStatus.Closed, Connector.Or);

            whClause.Add(whDfcyStatus);

            var wcOC = new JoinWhereClause();

            foreach (Physician p in physicians)
            {
                if (isProxy || HasCompletionRightsForPhysician(p.UserID))
                {
                    if (p.IsResident)
                    {
                        wcOC.Add(chartDefTable[chartdeficiency.Columns.RESASSIGNEDNUM], p.UserID, Connector.Or);
                    }
                    else
                    {
                        wcOC.Add(chartDefTable[chartdeficiency.Columns.PHYSASSIGNEDNUM], p.UserID, Connector.Or);
                    }
                }
            }

            // Here the type family clause is built before the empty-assignee check, but the early
            // return still happens before any query runs.
            if (documentTypeID < 0)
            {
                documentTypeID = Math.Abs(documentTypeID);

                var whMissingDeficiencies = new JoinWhereClause();
                whMissingDeficiencies.Add(chartDefTable[chartdeficiency.Columns.DFCYTYPE], (int)DeficiencyType.MissingDocumentation, Connector.Or);
                whMissingDeficiencies.Add(chartDefTable[chartdeficiency.Columns.DFCYTYPE], (int)DeficiencyType.MissingDictation, Connector.Or);
                whMissingDeficiencies.Add(chartDefTable[chartdeficiency.Columns.DFCYTYPE], (int)DeficiencyType.MissingDualDictation, Connector.Or);

                whClause.Add(whMissingDeficiencies);
            }
            else
            {
                var whOtherDeficiencies = new JoinWhereClause();
                whOtherDeficiencies.Add(chartDefTable[chartdeficiency.Columns.DFCYTYPE], (int)DeficiencyType.MissingDocumentation, Operator.NotEquals, Connector.And);
                whOtherDeficiencies.Add(chartDefTable[chartdeficiency.Columns.DFCYTYPE], (int)DeficiencyType.MissingDictation, Operator.NotEquals, Connector.And);
                whOtherDeficiencies.Add(chartDefTable[chartdeficiency.Columns.DFCYTYPE], (int)DeficiencyType.MissingDualDictation, Operator.NotEquals, Connector.And);

                whClause.Add(whOtherDeficiencies);
            }

            // With no qualifying physician, an empty list is returned.
            if (wcOC.IsEmpty)
                return new ChartDeficiencyList();
            whClause.Add(wcOC);
            whClause.Add(chartDefTable[chartdeficiency.Columns.ITEMTYPENUM], documentTypeID);
            // The exact type is added after the family clause and is ANDed with it.
            whClause.Add(chartDefTable[chartdeficiency.Columns.DFCYTYPE], (int)deficiencyType);

            if ((physicians.Count > 1) ||
                (physicians.Count == 1 && physicians[0].IsResident == false))
            {
                var whStatusClause = new JoinWhereClause();

                whStatusClause.Add(chartDefTable[chartdeficiency.Columns.DFCYSTATUS], (int)DeficiencyStatus.Open, Connector.Or);
                whStatusClause.Add(chartDefTable[chartdeficiency.Columns.DFCYSTATUS], (int)DeficiencyStatus.Closed, Connector.Or);

                whClause.Add(whStatusClause);
            }
            else
            {
                whClause.Add(chartDefTable[chartdeficiency.Columns.DFCYSTATUS], (int)DeficiencyStatus.Open);
            }

            var wcmrm = new JoinWhereClause();
            wcmrm.Add(chartAnalTable[chartanalysis.Columns.MRCONTROLSYS], (long)MedicalControlSystem.MRMS);
            whClause.Add(wcmrm);

            var oc = new JoinOrderClause();
            oc.Add(chartDefTable[chartdeficiency.Columns.HOURSTILLSUSPEN], OrderType.Ascending);

            return NewDataOperation().SelectList<ChartDeficiencyList>(join3, whClause, oc);
        }

        /// <summary>
        /// The deficiency view for ordinary deficiencies: the missing-documentation family is
        /// always excluded. Its resident-self rule matches the first external view overload. The
        /// join adds delinquency level, chart identity and patient names, the resident's full name,
        /// and chart status.
        /// </summary>
        internal ChartDeficiencyList GetDeficiencyViewDeficiencies(PhysicianList physicians, bool isProxy)
        {
            var chartDefTable = new JoinTable(typeof(chartdeficiency));
            var delinTable = new JoinTable(typeof(delinquencylevel));

            var join1 = new Join(chartDefTable, delinTable, JoinType.Inner);

            join1.Condition.Add(chartDefTable[chartdeficiency.Columns.DELINQLEVEL], delinTable[delinquencylevel.Columns.DELINQLEVEL]);
            join1.AddSelectColumns(chartDefTable.Columns);
            join1.AddSelectColumn(delinTable[delinquencylevel.Columns.LEVELABBREVNAME]);
            join1.AddSelectColumn(delinTable[delinquencylevel.Columns.DELINQLEVELCOLOR]);

            var chartTable = new JoinTable(typeof(chart));
            var join2 = new Join(join1, chartTable, JoinType.Inner);

            join2.Condition.Add(chartDefTable[chartdeficiency.Columns.CHTNUM], chartTable[chart.Columns.CHTNUM]);
            join2.AddSelectColumn(chartTable[chart.Columns.CHTIDNUMBER]);
            join2.AddSelectColumn(chartTable[chart.Columns.FACILITYNUM]);
            join2.AddSelectColumn(chartTable[chart.Columns.PTFIRSTNAME]);
            join2.AddSelectColumn(chartTable[chart.Columns.PTLASTNAME]);

            var physicianInfoTable = new JoinTable(typeof(physicianinfo));
            // Left outer, so deficiencies with no assigned resident still appear, with an empty
            // physician name.
            var join3 = new Join(join2, physicianInfoTable, JoinType.LeftOuter);

            join3.Condition.Add(chartDefTable[chartdeficiency.Columns.RESASSIGNEDNUM], physicianInfoTable[physicianinfo.Columns.USERNUM]);
            join3.AddSelectColumn(physicianInfoTable[physicianinfo.Columns.FULLPHYSNAME]);

            var chartAnalTable = new JoinTable(typeof(chartanalysis));
            var join4 = new Join(join3, chartAnalTable, JoinType.Inner);
            join4.AddSelectColumn(chartAnalTable[chartanalysis.Columns.CHTSTATUS]);
            join4.Condition.Add(chartDefTable[chartdeficiency.Columns.CHTNUM], chartAnalTable[chartanalysis.Columns.CHTNUM]);
            
            var whClause = new JoinWhereClause();
            var whDfcyStatus = new JoinWhereClause();

            whDfcyStatus.Add(chartAnalTable[chartanalysis.Columns.CHTSTATUS], (int)ChartStatus.ExportedUserChanged);
            whDfcyStatus.Add(chartAnalTable[chartanalysis.Columns.CHTSTATUS], (int)ChartStatus.Closed, Connector.Or);

            whClause.Add(whDfcyStatus);

            var wcOC = new JoinWhereClause();

            // One resident means their own view: matching on RESASSIGNEDNUM and Open status only,
            // with no rights check. Any other list is matched on PHYSASSIGNEDNUM for the
            // physicians the user may complete for, or for all of them when isProxy is true.
            bool residentViewingSelfDeficiencies = (physicians.Count == 1 && physicians[0].IsResident);

            if (residentViewingSelfDeficiencies)
            {
                wcOC.Add(chartDefTable[chartdeficiency.Columns.RESASSIGNEDNUM], physicians[0].UserID);
            }
            else
            {
                foreach (Physician p in physicians)
                {
                    if (isProxy || HasCompletionRightsForPhysician(p.UserID))
                    {
                        wcOC.Add(chartDefTable[chartdeficiency.Columns.PHYSASSIGNEDNUM], p.UserID, Connector.Or);
                    }
                }
            }

            // When the physician list yields no assignee, an empty list is returned without
            // querying.
            if (wcOC.IsEmpty)
                return new ChartDeficiencyList();
            whClause.Add(wcOC);

            // Leaves out MissingDocumentation, MissingDictation and MissingDualDictation
            // deficiencies, which the external view overloads can return instead.
            var whDeficienciesType = new JoinWhereClause();
            whDeficienciesType.Add(chartDefTable[chartdeficiency.Columns.DFCYTYPE], (int)DeficiencyType.MissingDocumentation, Operator.NotEquals, Connector.And);
            whDeficienciesType.Add(chartDefTable[chartdeficiency.Columns.DFCYTYPE], (int)DeficiencyType.MissingDictation, Operator.NotEquals, Connector.And);
            whDeficienciesType.Add(chartDefTable[chartdeficiency.Columns.DFCYTYPE], (int)DeficiencyType.MissingDualDictation, Operator.NotEquals, Connector.And);

            whClause.Add(whDeficienciesType);

            // Chooses the status rule from the same resident-self flag used for the assignee.
            if (residentViewingSelfDeficiencies)
            {
                whClause.Add(chartDefTable[chartdeficiency.Columns.DFCYSTATUS], (int)DeficiencyStatus.Open);
            }
            else
            {
                var whInnerClause = new JoinWhereClause();
                whInnerClause.Add(chartDefTable[chartdeficiency.Columns.DFCYSTATUS], (int)DeficiencyStatus.Open, Connector.Or);
                whInnerClause.Add(chartDefTable[chartdeficiency.Columns.DFCYSTATUS], (int)DeficiencyStatus.Closed, Connector.Or);
                
                whClause.Add(whInnerClause);
            }

            var wcmrm = new JoinWhereClause();
            wcmrm.Add(chartAnalTable[chartanalysis.Columns.MRCONTROLSYS], (long)MedicalControlSystem.MRMS);
            whClause.Add(wcmrm);

            var oc = new JoinOrderClause();
            oc.Add(chartDefTable[chartdeficiency.Columns.HOURSTILLSUSPEN], OrderType.Ascending);

            return NewDataOperation().SelectList<ChartDeficiencyList>(join4, whClause, oc);
        }

        /// <summary>
        /// Lists the logged-in user's reanalysis work: Corrected or Reopened deficiencies whose
        /// reanalyst is this user, on charts without a matching hold row for the user. Each row is
        /// built into a ChartDeficiency with chart, chart extension, service, payor and delinquency
        /// level data.
        /// </summary>
        internal List<IDeficiency> GetDeficienciesForReanalysisDeficiencyView()
        {
            // Both placeholders take the session user ID. The first fills the hold join's USERNUM,
            // and the second fills the REANALYSTNUM condition.
            var aggDefs = _getDeficienciesForReanalysisDeficiencyView.ExecuteList(NewDataOperation(),
                new object[] { this.Session.User.ID, this.Session.User.ID });

            List<IDeficiency> defList = new List<IDeficiency>();
            // Action runs the callback once per aggregate row in result order, so the list keeps
            // the query's order.
            aggDefs.Action(row =>
            {
                var def = new ChartDeficiency(_session,
                    row.GetDataObject<chartdeficiency>(), row.GetDataObject<chart>(), row.GetDataObject<chtextension>(),
                    row.GetDataObject<medservice>(), row.GetDataObject<medpayor>(), row.GetDataObject<delinquencylevel>());

                // Attaches the session only when this instance was built from one.
                if (_session != null)
                    def.SessionObject = _session;

                defList.Add(def);
            }
            );
            
            return defList;
        }

        /// <summary>
        /// Counts the same set of deficiencies as GetDeficienciesForReanalysisDeficiencyView, with
        /// the same two user ID placeholders. The count query lacks the list query's inner joins to
        /// chart, facility and delinquency level. A deficiency missing one of those rows is counted
        /// here but not listed.
        /// </summary>
        internal long GetDeficienciesForReanalysisDeficiencyViewCount()
        {
            var countOfDeficiecies =  _getDeficienciesForReanalysisDeficiencyViewCount.Execute(NewDataOperation(),
                new object[] { this.Session.User.ID, this.Session.User.ID }).GetSqlCount(chartdeficiency.Columns.DFCYNUM).Value;

            return countOfDeficiecies;
        }

        /// <summary>
        /// Counts unassigned reanalysis deficiencies in the facilities the session user is
        /// authorized for. The facility IDs are sliced into IN-clause groups, one count query runs
        /// per group, and the counts are added up.
        /// </summary>
        internal long GetUnassignedDeficienciesForReanalysisDeficiencyViewCount()
        {
            long countOfUnassignedDefs = 0;

            // GetAuthorizedFacilities is called once and its IDs are sliced. With no authorized
            // facilities there are no slices, and the result stays 0.
            foreach(var slice in MedicalFacility.GetAuthorizedFacilities(Session).Select(f => f.ID).Slice().AsInClauseList())
            {
                // The placeholders are filled in order: user ID for the chart access join, the
                // facility slice for the IN list, the user ID again inside the VIP scope, and the
                // current time for the access-expiry comparison.
                var qryResults = _getUnassignedDeficienciesForReanalysisDeficiencyViewCount.Execute(NewDataOperation(),
                    new object[] { this.Session.User.ID, slice, this.Session.User.ID, DateTime.Now });

                // Each slice contributes its own COUNT. For example, slices counting 3 and 5 give
                // 8.
                countOfUnassignedDefs += qryResults.GetSqlCount(chartdeficiency.Columns.DFCYNUM).Value;
            }

            return countOfUnassignedDefs;
        }

        /// <summary>
        /// Returns one deficiency only when it is assigned to the logged-in user for reanalysis and
        /// is Corrected or Reopened. Otherwise it returns null.
        /// </summary>
        internal ChartDeficiency GetDeficiencyInReanalysisDeficiencyView(long dfcyID)
        {
            // Placeholders: the deficiency ID, then the session user ID for REANALYSTNUM.
            AggregateDataObject aDeficiency = _getDeficiencyInReanalysisDeficiencyView.Execute(NewDataOperation(), new object[] { dfcyID, this.Session.User.ID });
            if (aDeficiency != null)
            {
                // Converts the deficiency part of the row and attaches the session when one
                // exists. The chart columns fetched by the query are not copied.
                return aDeficiency.As<chartdeficiency, ChartDeficiency>(
                    (a, c) =>
                    {
                        if (_session != null)
                            c.SessionObject = _session;
                    });
            }
            return null;
        }

        /// <summary>
        /// Lists one chart's deficiencies that the logged-in user is reanalysing. Chart fields are
        /// copied onto each deficiency.
        /// </summary>
        internal ChartDeficiencyList GetDeficienciesForReanalysisDeficiencyView(long chartID)
        {
            var aggDefs = _getDeficienciesForChartForReanalysisDeficiencyView.ExecuteList(NewDataOperation(),
             new object[] { chartID, this.Session.User.ID });

            ChartDeficiencyList listDeficiencies = new ChartDeficiencyList();

            // For each row, copies the patient's names, chart ID number, facility, attending
            // physician and chart status from the chart part onto the deficiency, then attaches
            // the session.
            listDeficiencies.AddRange(
            aggDefs.As<chartdeficiency, ChartDeficiency>((a, c) =>
                {
                    c.PatientFirstName = a.GetDataObject<chart>().ptfirstname;
                    c.PatientLastName = a.GetDataObject<chart>().ptlastname;
                    c.ChartIDNumber = a.GetDataObject<chart>().chtidnumber;
                    c.FacilityID = a.GetDataObject<chart>().facilitynum;
                    c.AttendingPhysicianID = a.GetDataObject<chart>().attendphysnum;
                    c.ChartStatus = a.GetDataObject<chart>().chtstatus;
                    if (_session != null)
                        c.SessionObject = _session;
                }
            )
            );
            
            return listDeficiencies;
        }

        /// <summary>
        /// Hold rows are joined with extra conditions inside the ON clause: the given user, a
        /// STATUS not equal to 2 and a QUEUETYPE of 3. The WHERE then requires no such row (CHTNUM
        /// IS NULL), so charts with a matching hold are left out. Chart extension, service and
        /// payor are left joins, so missing extension data does not drop a deficiency.
        /// </summary>
        private static IQuery _getDeficienciesForReanalysisDeficiencyView = Select.Columns(
                delinquencylevel.Columns.LEVELABBREVNAME, delinquencylevel.Columns.DELINQLEVELCOLOR,
                chartdeficiency.Columns.All, chart.Columns.All, medfacility.Columns.All,
                chtextension.Columns.All, medservice.Columns.All, medpayor.Columns.All)
            .From<chartdeficiency>()
            .InnerJoin<chart>().On.Column(chart.Columns.CHTNUM).Equals.Column(chartdeficiency.Columns.CHTNUM)
            .LeftOuterJoin<mrusercharthold>().On.Column(chart.Columns.CHTNUM).Equals.Column(mrusercharthold.Columns.CHTNUM)
                .And.Column(mrusercharthold.Columns.USERNUM).Equals.Value
                .And.Column(mrusercharthold.Columns.STATUS).NotEquals.ConstantValue(2L)
                .And.Column(mrusercharthold.Columns.QUEUETYPE).Equals.ConstantValue(3L)
            .InnerJoin<medfacility>().On.Column(chart.Columns.FACILITYNUM).Equals.Column(medfacility.Columns.FACILITYNUM)
            .InnerJoin<delinquencylevel>().On.Column(chartdeficiency.Columns.DELINQLEVEL).Equals.Column(delinquencylevel.Columns.DELINQLEVEL)
            .LeftOuterJoin<chtextension>().On.Column(chart.Columns.CHTNUM).Equals.Column(chtextension.Columns.CHTNUM)
            .LeftOuterJoin<medservice>().On.Column(medservice.Columns.MEDSERVICENUM).Equals.Column(chtextension.Columns.MEDSERVICENUM)
            .LeftOuterJoin<medpayor>().On.Column(medpayor.Columns.MEDPAYORNUM).Equals.Column(chtextension.Columns.MEDPAYORNUM)
            .Where.Column(mrusercharthold.Columns.CHTNUM).Is.Null
                .And.Column(chartdeficiency.Columns.REANALYSTNUM).Equals.Value
                .And.BeginScope
                    .Column(chartdeficiency.Columns.DFCYSTATUS).Equals.ConstantValue((long)DeficiencyStatus.Corrected)
                    .Or.Column(chartdeficiency.Columns.DFCYSTATUS).Equals.ConstantValue((long)DeficiencyStatus.Reopened)
                .EndScope
            .EndQuery;

        /// <summary>
        /// Applies the same hold exclusion, reanalyst and status conditions as the list query,
        /// joined only with the hold table.
        /// </summary>
        private static IQuery _getDeficienciesForReanalysisDeficiencyViewCount = Select.Columns(FunctionExtensions.SQLCountOf(chartdeficiency.Columns.DFCYNUM))
            .From<chartdeficiency>()
            .LeftOuterJoin<mrusercharthold>().On.Column(chartdeficiency.Columns.CHTNUM).Equals.Column(mrusercharthold.Columns.CHTNUM)
                .And.Column(mrusercharthold.Columns.USERNUM).Equals.Value
                .And.Column(mrusercharthold.Columns.STATUS).NotEquals.ConstantValue(2L)
                .And.Column(mrusercharthold.Columns.QUEUETYPE).Equals.ConstantValue(3L)
            .Where.Column(mrusercharthold.Columns.CHTNUM).Is.Null
                .And.Column(chartdeficiency.Columns.REANALYSTNUM).Equals.Value
                .And.BeginScope
                    .Column(chartdeficiency.Columns.DFCYSTATUS).Equals.ConstantValue((long)DeficiencyStatus.Corrected)
                    .Or.Column(chartdeficiency.Columns.DFCYSTATUS).Equals.ConstantValue((long)DeficiencyStatus.Reopened)
                .EndScope
            .EndQuery;

        /// <summary>
        /// Counts deficiencies with no reanalyst (REANALYSTNUM 0), Corrected or Reopened, on charts
        /// in the given facilities with the MRCONTROLSYS constant shown. A chart whose VIPFLAG is 1
        /// counts only when the user has a chart access row expiring at or after the supplied time.
        /// Charts with VIPFLAG 0 need no access row.
        /// </summary>
        private static IQuery _getUnassignedDeficienciesForReanalysisDeficiencyViewCount = Select.Columns(FunctionExtensions.SQLCountOf(chartdeficiency.Columns.DFCYNUM))
            .From<chartdeficiency>()
            .LeftOuterJoin<chart>().On.Column(chart.Columns.CHTNUM).Equals.Column(chartdeficiency.Columns.CHTNUM)
            .LeftOuterJoin<chartaccess>().On.Column(chartaccess.Columns.CHTNUM).Equals.Column(chart.Columns.CHTNUM)
                .And.Column(chartaccess.Columns.USERNUM).Equals.Value
            .Where.Column(chart.Columns.FACILITYNUM).In.Values
                .And.Column(chart.Columns.MRCONTROLSYS).Equals.ConstantValue(205L)
                .And.Column(chartdeficiency.Columns.REANALYSTNUM).Equals.ConstantValue(0)
                .And.BeginScope
                    .Column(chartdeficiency.Columns.DFCYSTATUS).Equals.ConstantValue((long)DeficiencyStatus.Corrected)
                    .Or.Column(chartdeficiency.Columns.DFCYSTATUS).Equals.ConstantValue((long)DeficiencyStatus.Reopened)
                .EndScope
                .And.BeginScope
                    .Column(chart.Columns.VIPFLAG).Equals.ConstantValue(0)
                    .Or.BeginScope
                        .Column(chart.Columns.VIPFLAG).Equals.ConstantValue(1)
                        .And.BeginScope
                            .Column(chartaccess.Columns.USERNUM).Equals.Value
                            .And.Column(chartaccess.Columns.ACCESSEXPIREDATE).GreaterThanEquals.Value
                        .EndScope
                    .EndScope
                .EndScope
            .EndQuery;

        /// <summary>
        /// Filters by deficiency number and reanalyst and requires Corrected or Reopened status.
        /// The inner join on chart drops deficiencies without a chart.
        /// </summary>
        private static IQuery _getDeficiencyInReanalysisDeficiencyView = Select.Columns(chartdeficiency.Columns.All, chart.Columns.All)
            .From<chartdeficiency>()
            .InnerJoin<chart>().On.Column(chart.Columns.CHTNUM).Equals.Column(chartdeficiency.Columns.CHTNUM)
            .Where.Column(chartdeficiency.Columns.DFCYNUM).Equals.Value
                .And.Column(chartdeficiency.Columns.REANALYSTNUM).Equals.Value
                .And.BeginScope
                    .Column(chartdeficiency.Columns.DFCYSTATUS).Equals.ConstantValue((long)DeficiencyStatus.Corrected)
                    .Or.Column(chartdeficiency.Columns.DFCYSTATUS).Equals.ConstantValue((long)DeficiencyStatus.Reopened)
                .EndScope
            .EndQuery;

        /// <summary>
        /// Same shape as the single-deficiency query, but it filters by chart number, so it can
        /// return several rows.
        /// </summary>
        private static IQuery _getDeficienciesForChartForReanalysisDeficiencyView = Select.Columns(chartdeficiency.Columns.All, chart.Columns.All)
            .From<chartdeficiency>()
            .InnerJoin<chart>().On.Column(chart.Columns.CHTNUM).Equals.Column(chartdeficiency.Columns.CHTNUM)
            .Where.Column(chartdeficiency.Columns.CHTNUM).Equals.Value
                .And.Column(chartdeficiency.Columns.REANALYSTNUM).Equals.Value
                .And.BeginScope
                    .Column(chartdeficiency.Columns.DFCYSTATUS).Equals.ConstantValue((long)DeficiencyStatus.Corrected)
                    .Or.Column(chartdeficiency.Columns.DFCYSTATUS).Equals.ConstantValue((long)DeficiencyStatus.Reopened)
                .EndScope
            .EndQuery;

        /// <summary>
        /// The deficiency view filtered to one document type, with the missing-documentation family
        /// always excluded. Unlike the first GetDeficiencyViewDeficiencies overload, residents in a
        /// multi-physician list are matched on RESASSIGNEDNUM, and the join covers only delinquency
        /// level and chart analysis.
        /// </summary>
        internal ChartDeficiencyList GetDeficiencyViewDeficiencies(PhysicianList physicians, long documentTypeID, bool isProxy)
        {
            var chartDefTable = new JoinTable(typeof(chartdeficiency));

            var defLevelJoinTable = new JoinTable(typeof(delinquencylevel));
            var join1 = new Join(chartDefTable, defLevelJoinTable, JoinType.Inner);
            join1.Condition.Add(chartDefTable[chartdeficiency.Columns.DELINQLEVEL], defLevelJoinTable[delinquencylevel.Columns.DELINQLEVEL]);
            join1.AddSelectColumns(chartDefTable.Columns);
            join1.AddSelectColumn(defLevelJoinTable[delinquencylevel.Columns.LEVELABBREVNAME]);
            join1.AddSelectColumn(defLevelJoinTable[delinquencylevel.Columns.DELINQLEVELCOLOR]);

            var chartAnalJoinTable = new JoinTable(typeof(chartanalysis));
            var join2 = new Join(join1, chartAnalJoinTable, JoinType.Inner);
            join2.AddSelectColumn(chartAnalJoinTable[chartanalysis.Columns.CHTSTATUS]);
            join2.Condition.Add(chartDefTable[chartdeficiency.Columns.CHTNUM], chartAnalJoinTable[chartanalysis.Columns.CHTNUM]);

            var whClause = new JoinWhereClause();
            var whDfcyStatus = new JoinWhereClause();
            whDfcyStatus.Add(chartAnalJoinTable[chartanalysis.Columns.CHTSTATUS], (int)ChartStatus.ExportedUserChanged);
            whDfcyStatus.Add(chartAnalJoinTable[chartanalysis.Columns.CHTSTATUS], (int)ChartStatus.Closed, Connector.Or);

            whClause.Add(whDfcyStatus);

            var wcOC = new JoinWhereClause();

            // Each physician the user may complete for, or every physician when isProxy is true,
            // adds an OR term on the column that fits their role.
            foreach (Physician p in physicians)
            {
                if (isProxy || HasCompletionRightsForPhysician(p.UserID))
                {
                    if (p.IsResident)
                    {
                        wcOC.Add(chartDefTable[chartdeficiency.Columns.RESASSIGNEDNUM], p.UserID, Connector.Or);
                    }
                    else
                    {
                        wcOC.Add(chartDefTable[chartdeficiency.Columns.PHYSASSIGNEDNUM], p.UserID, Connector.Or);
                    }
                }
            }

            // With no qualifying assignee, an empty list is returned before the type filters are
            // built.
            if (wcOC.IsEmpty)
                return new ChartDeficiencyList();
            whClause.Add(wcOC);
            // The documentTypeID is used as given. A negative value here is not converted as it is
            // in the external view overloads.
            whClause.Add(chartDefTable[chartdeficiency.Columns.ITEMTYPENUM], documentTypeID);

            var whMissingDeficiencies = new JoinWhereClause();
            whMissingDeficiencies.Add(chartDefTable[chartdeficiency.Columns.DFCYTYPE], (int)DeficiencyType.MissingDocumentation, Operator.NotEquals, Connector.And);
            whMissingDeficiencies.Add(chartDefTable[chartdeficiency.Columns.DFCYTYPE], (int)DeficiencyType.MissingDictation, Operator.NotEquals, Connector.And);
            whMissingDeficiencies.Add(chartDefTable[chartdeficiency.Columns.DFCYTYPE], (int)DeficiencyType.MissingDualDictation, Operator.NotEquals, Connector.And);

            whClause.Add(whMissingDeficiencies);

            // Same status rule as the other view overloads: a single resident sees Open only, and
            // any other list sees Open or Closed.
            if ((physicians.Count > 1) ||
                (physicians.Count == 1 && physicians[0].IsResident == false))
            {
                var whStatusClause = new JoinWhereClause();

                whStatusClause.Add(chartDefTable[chartdeficiency.Columns.DFCYSTATUS], (int)DeficiencyStatus.Open, Connector.Or);
                whStatusClause.Add(chartDefTable[chartdeficiency.Columns.DFCYSTATUS], (int)DeficiencyStatus.Closed, Connector.Or);

                whClause.Add(whStatusClause);
            }
            else
            {
                whClause.Add(chartDefTable[chartdeficiency.Columns.DFCYSTATUS], (int)DeficiencyStatus.Open);
            }

            var wcmrm = new JoinWhereClause();
            wcmrm.Add(chartAnalJoinTable[chartanalysis.Columns.MRCONTROLSYS], (long)MedicalControlSystem.MRMS);
            whClause.Add(wcmrm);

            var oc = new JoinOrderClause();
            oc.Add(chartDefTable[chartdeficiency.Columns.HOURSTILLSUSPEN], OrderType.Ascending);

            return NewDataOperation().SelectList<ChartDeficiencyList>(join2, whClause, oc);
        }

        /// <summary>
        /// Filters the deficiency view to one deficiency type while still excluding the
        /// missing-documentation family. Passing one of those three types therefore returns no
        /// rows.
        /// </summary>
        internal ChartDeficiencyList GetDeficiencyViewDeficiencies(PhysicianList physicians, DeficiencyType deficiencyType, bool isProxy)
        {
            var chartDefTable = new JoinTable(typeof(chartdeficiency));

            var defLevelJoinTable = new JoinTable(typeof(delinquencylevel));
            var join1 = new Join(chartDefTable, defLevelJoinTable, JoinType.Inner);
            join1.Condition.Add(chartDefTable[chartdeficiency.Columns.DELINQLEVEL], defLevelJoinTable[delinquencylevel.Columns.DELINQLEVEL]);
            join1.AddSelectColumns(chartDefTable.Columns);
            join1.AddSelectColumn(defLevelJoinTable[delinquencylevel.Columns.LEVELABBREVNAME]);
            join1.AddSelectColumn(defLevelJoinTable[delinquencylevel.Columns.DELINQLEVELCOLOR]);

            var chartAnalJoinTable = new JoinTable(typeof(chartanalysis));
            var join2 = new Join(join1, chartAnalJoinTable, JoinType.Inner);
            join2.AddSelectColumn(chartAnalJoinTable[chartanalysis.Columns.CHTSTATUS]);
            join2.Condition.Add(chartDefTable[chartdeficiency.Columns.CHTNUM], chartAnalJoinTable[chartanalysis.Columns.CHTNUM]);

            var whClause = new JoinWhereClause();
            var whDfcyStatus = new JoinWhereClause();
            whDfcyStatus.Add(chartAnalJoinTable[chartanalysis.Columns.CHTSTATUS], (int)ChartStatus.ExportedUserChanged);
            whDfcyStatus.Add(chartAnalJoinTable[chartanalysis.Columns.CHTSTATUS], (int)ChartStatus.Closed, Connector.Or);

            whClause.Add(whDfcyStatus);

            var wcOC = new JoinWhereClause();

            foreach (Physician p in physicians)
            {
                if (isProxy || HasCompletionRightsForPhysician(p.UserID))
                {
                    if (p.IsResident)
                    {
                        wcOC.Add(chartDefTable[chartdeficiency.Columns.RESASSIGNEDNUM], p.UserID, Connector.Or);
                    }
                    else
                    {
                        wcOC.Add(chartDefTable[chartdeficiency.Columns.PHYSASSIGNEDNUM], p.UserID, Connector.Or);
                    }
                }
            }

            if (wcOC.IsEmpty)
                return new ChartDeficiencyList();
            whClause.Add(wcOC);
            // The exact type is ANDed with the three not-equal conditions added next.
            whClause.Add(chartDefTable[chartdeficiency.Columns.DFCYTYPE], (int)deficiencyType);

            var whMissingDeficiencies = new JoinWhereClause();
            whMissingDeficiencies.Add(chartDefTable[chartdeficiency.Columns.DFCYTYPE], (int)DeficiencyType.MissingDocumentation, Operator.NotEquals, Connector.And);
            whMissingDeficiencies.Add(chartDefTable[chartdeficiency.Columns.DFCYTYPE], (int)DeficiencyType.MissingDictation, Operator.NotEquals, Connector.And);
            whMissingDeficiencies.Add(chartDefTable[chartdeficiency.Columns.DFCYTYPE], (int)DeficiencyType.MissingDualDictation, Operator.NotEquals, Connector.And);

            whClause.Add(whMissingDeficiencies);

            if ((physicians.Count > 1) ||
                (physicians.Count == 1 && physicians[0].IsResident == false))
            {
                var whStatusClause = new JoinWhereClause();

                whStatusClause.Add(chartDefTable[chartdeficiency.Columns.DFCYSTATUS], (int)DeficiencyStatus.Open, Connector.Or);
                whStatusClause.Add(chartDefTable[chartdeficiency.Columns.DFCYSTATUS], (int)DeficiencyStatus.Closed, Connector.Or);

                whClause.Add(whStatusClause);
            }
            else
            {
                whClause.Add(chartDefTable[chartdeficiency.Columns.DFCYSTATUS], (int)DeficiencyStatus.Open);
            }

            var wcmrm = new JoinWhereClause();
            wcmrm.Add(chartAnalJoinTable[chartanalysis.Columns.MRCONTROLSYS], (long)MedicalControlSystem.MRMS);
            whClause.Add(wcmrm);

            var oc = new JoinOrderClause();
            oc.Add(chartDefTable[chartdeficiency.Columns.HOURSTILLSUSPEN], OrderType.Ascending);

            return NewDataOperation().SelectList<ChartDeficiencyList>(join2, whClause, oc);
        }

        /// <summary>
        /// Combines an exact document type and an exact deficiency type with the same assignee,
        /// exclusion and status rules as the other deficiency view overloads.
        /// </summary>
        internal ChartDeficiencyList GetDeficiencyViewDeficiencies(PhysicianList physicians, long documentTypeID, DeficiencyType deficiencyType, bool isProxy)
        {
            var chartDefTable = new JoinTable(typeof(chartdeficiency));

            var defLevelJoinTable = new JoinTable(typeof(delinquencylevel));
            var join1 = new Join(chartDefTable, defLevelJoinTable, JoinType.Inner);
            join1.Condition.Add(chartDefTable[chartdeficiency
                .Columns.DELINQLEVEL], defLevelJoinTable[delinquencylevel.Columns.DELINQLEVEL]);
            join1.AddSelectColumns(chartDefTable.Columns);
            join1.AddSelectColumn(defLevelJoinTable[delinquencylevel.Columns.LEVELABBREVNAME]);
            join1.AddSelectColumn(defLevelJoinTable[delinquencylevel.Columns.DELINQLEVELCOLOR]);

            var chartAnalJoinTable = new JoinTable(typeof(chartanalysis));
            var join2 = new Join(join1, chartAnalJoinTable, JoinType.Inner);
            join2.AddSelectColumn(chartAnalJoinTable[chartanalysis.Columns.CHTSTATUS]);
            join2.Condition.Add(chartDefTable[chartdeficiency.Columns.CHTNUM], chartAnalJoinTable[chartanalysis.Columns.CHTNUM]);

            var whClause = new JoinWhereClause();
            var whDfcyStatus = new JoinWhereClause();
            whDfcyStatus.Add(chartAnalJoinTable[chartanalysis.Columns.CHTSTATUS], (int)ChartStatus.ExportedUserChanged);
            whDfcyStatus.Add(chartAnalJoinTable[chartanalysis.Columns.CHTSTATUS], (int)ChartStatus.Closed, Connector.Or);

            whClause.Add(whDfcyStatus);

            var wcOC = new JoinWhereClause();

            foreach (Physician p in physicians)
            {
                if (isProxy || HasCompletionRightsForPhysician(p.UserID))
                {
                    if (p.IsResident)
                    {
                        wcOC.Add(chartDefTable[chartdeficiency.Columns.RESASSIGNEDNUM], p.UserID, Connector.Or);
                    }
                    else
                    {
                        wcOC.Add(chartDefTable[chartdeficiency.Columns.PHYSASSIGNEDNUM], p.UserID, Connector.Or);
                    }
                }
            }

            if (wcOC.IsEmpty)
                return new ChartDeficiencyList();
            whClause.Add(wcOC);
            // Both the item type and the deficiency type must match, and the type must also fall
            // outside the missing-documentation family.
            whClause.Add(chartDefTable[chartdeficiency.Columns.ITEMTYPENUM], documentTypeID);
            whClause.Add(chartDefTable[chartdeficiency.Columns.DFCYTYPE], (int)deficiencyType);

            var whMissingDeficiencies = new JoinWhereClause();
            whMissingDeficiencies.Add(chartDefTable[chartdeficiency.Columns.DFCYTYPE], (int)DeficiencyType.MissingDocumentation, Operator.NotEquals, Connector.And);
            whMissingDeficiencies.Add(chartDefTable[chartdeficiency.Columns.DFCYTYPE], (int)DeficiencyType.MissingDictation, Operator.NotEquals, Connector.And);
            whMissingDeficiencies.Add(chartDefTable[chartdeficiency.Columns.DFCYTYPE], (int)DeficiencyType.MissingDualDictation, Operator.NotEquals, Connector.And);

            whClause.Add(whMissingDeficiencies);

            if ((physicians.Count > 1) ||
                (physicians.Count == 1 && physicians[0].IsResident == false))
            {
                var whStatusClause = new JoinWhereClause();

                whStatusClause.Add(chartDefTable[chartdeficiency.Columns.DFCYSTATUS], (int)DeficiencyStatus.Open, Connector.Or);
                whStatusClause.Add(chartDefTable[chartdeficiency.Columns.DFCYSTATUS], (int)DeficiencyStatus.Closed, Connector.Or);

                whClause.Add(whStatusClause);
            }
            else
            {
                whClause.Add(chartDefTable[chartdeficiency.Columns.DFCYSTATUS], (int)DeficiencyStatus.Open);
            }

            var wcmrm = new JoinWhereClause();
            wcmrm.Add(chartAnalJoinTable[chartanalysis.Columns.MRCONTROLSYS], (long)MedicalControlSystem.MRMS);
            whClause.Add(wcmrm);

            var oc = new JoinOrderClause();
            oc.Add(chartDefTable[chartdeficiency.Columns.HOURSTILLSUSPEN], OrderType.Ascending);

            return NewDataOperation().SelectList<ChartDeficiencyList>(join2, whClause, oc);
        }

        /// <summary>
        /// An iterator method: no query runs until the caller enumerates the result. It keeps the
        /// IDs of the given charts that have an Open UnreadReport or Dictation deficiency assigned
        /// to the physician. The filtering happens in memory against one database query.
        /// </summary>
        internal IEnumerable<long> GetChartIDsForCoverPhysicianDeficiencyFilter(ChartList charts, long physUserID)
        {
            // An empty chart list ends the sequence at once, without touching the database.
            if (charts.Count == 0) yield break;
            // The set gives constant-time membership checks, and duplicate charts in the input
            // collapse to one entry.
            HashSet<long> chartIDs = new HashSet<long>();

            foreach (var chart in charts)
            {
                chartIDs.Add(chart.ID);
            }

            // Placeholders are filled in order: the physician user ID, Open status, then the two
            // deficiency types. The query covers all of the physician's charts, not only the ones
            // passed in.
            var result = _getChartIDsForCoverPhysicianDeficiencyFilterQuery.ExecuteList<chartdeficiency>(NewDataOperation(), physUserID,
                (int)DeficiencyStatus.Open,
                (int)DeficiencyType.UnreadReport,
                (int)DeficiencyType.Dictation);

            // One ID is yielded for each matching deficiency row, so a chart with several matches
            // appears several times. For example, charts {10, 11} with result rows for charts 10,
            // 10 and 12 yield 10 twice.
            foreach (var dfcy in result)
            {
                if (chartIDs.Contains(dfcy.chtnum))
                {
                    yield return dfcy.chtnum;
                }
            }
        }

        /// <summary>
        /// Reads only CHTNUM. The deficiency type pair is scoped so that its OR stays under the
        /// physician and status conditions.
        /// </summary>
        private static IQuery _getChartIDsForCoverPhysicianDeficiencyFilterQuery = Select.Columns(chartdeficiency.Columns.CHTNUM)
            .From<chartdeficiency>()
            .Where.Column(chartdeficiency.Columns.PHYSASSIGNEDNUM).Equals.Value
                .And.Column(chartdeficiency.Columns.DFCYSTATUS).Equals.Value
                .And.BeginScope
                    .Column(chartdeficiency.Columns.DFCYTYPE).Equals.Value
                    .Or.Column(chartdeficiency.Columns.DFCYTYPE).Equals.Value
                .EndScope
            .EndQuery;
    }
}
