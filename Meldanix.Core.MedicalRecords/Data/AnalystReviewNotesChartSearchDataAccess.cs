using Meldanix;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Common.MedicalRecords;
using Meldanix.Data.Legacy;
using FenteLor;

namespace Meldanix.Core.MedicalRecords.Data
{
    /// <summary>
    /// Provides data access for all Analyst Review Note related searches.
    /// </summary>
    internal class AnalystReviewNotesChartSearchDataAccess : SearchDataAccessBase
    {
        /// <summary>
        /// The analyst review search has no privilege check of its own, so CanSearch always returns
        /// true here.
        /// </summary>
        public AnalystReviewNotesChartSearchDataAccess(string datasourceName)
            : base(datasourceName)
        {
        }

        public AnalystReviewNotesChartSearchDataAccess(Session session)
            : base(session)
        {
        }

        /// <summary>
        /// Always true, unlike the chart search classes, which require one of three charting
        /// privileges.
        /// </summary>
        protected override bool CanSearch
        {
            get { return true; }
        }

        /// <summary>
        /// Gets Charts that have Analyst Review Notes not assigned to any user.
        /// </summary>
        /// <param name="fields"> The Chart search fields. </param>
        /// <param name="actualResultsCount"> The actual results count. </param>
        /// <returns> The charts matching the search criteria. </returns>
        internal ChartList GetUnassignedCharts(IEnumerable<SearchField> fields, out long actualResultsCount)
        {
            Join join;
            JoinWhereClause joinWhere;
            bool useDistinct;
            GetUnassignedChartsJoin(fields, out useDistinct, out join, out joinWhere);

            // The count is built from a second, separately constructed query, so it is not limited
            // by MaxResultsAllowed the way the returned list is.
            actualResultsCount = GetUnassignedChartsCount(fields);

            // The list is capped at MaxResultsAllowed, while actualResultsCount reports the full
            // number of matches.
            return GetChartList(join, joinWhere, useDistinct, MaxResultsAllowed);
        }

        /// <summary>
        /// Returns a count of the number of charts that have an Analyst Review note not assigned to anyone
        /// based on the given search filters.
        /// </summary>
        /// <param name="fields"> The Chart search fields. </param>
        /// <returns> The count of the charts matching the search criteria.</returns>
        private long GetUnassignedChartsCount(IEnumerable<SearchField> fields)
        {
            Join join;
            JoinWhereClause joinWhere;
            bool useDistinct;
            JoinTable distinctCountTable;
            string distinctCountColumnName;

            GetUnassignedChartsJoin(fields, out useDistinct, out join, out joinWhere, out distinctCountTable,
                out distinctCountColumnName);

            return GetChartCount(join, joinWhere, useDistinct, distinctCountTable, distinctCountColumnName);
        }

        /// <summary>
        /// Generates the appropriate query, joins and where constraints based on the fields passed in.
        /// </summary>
        /// <remarks>
        /// The caller to this method should decide how they will use the constructed joins and where constraints.
        /// </remarks>
        /// <param name="fields"> The Chart search fields. </param>
        /// <param name="useDistinct"> Whether or not the query search should have the distinct qualifier. </param>
        /// <param name="distinctCountTable"> The table used for the distinct count. </param>
        /// <param name="distinctCountColumnName"> The column used for the distinct count. </param>
        /// <param name="join">Returns the query join configuration.</param>
        /// <param name="joinWhereClause">Returns the search parameters constructed based on the fields given.</param>
        private void GetUnassignedChartsJoin(IEnumerable<SearchField> fields,
            out bool useDistinct,
            out Join join,
            out JoinWhereClause joinWhereClause,
            out JoinTable distinctCountTable,
            out string distinctCountColumnName)
        {
            // this is basically the same query that happens in the ChartSearchDataAccessBase AdHoc charts data access
            // it's a subset of the fields that allow users to search.
            // we cannot use that datamanager though because it queries for ALL charts (even with no analyst review notes)
            // and allows the usage of any charting code and critera, which is not good for our purposes.

            useDistinct = true;

            // Each JoinTable is created fresh per call so the joins and the WHERE clause built
            // below refer to the same table aliases.
            JoinTable jChart = new JoinTable(typeof(chart));
            JoinTable jChartAccess = new JoinTable(typeof(chartaccess));
            JoinTable jChartExtension = new JoinTable(typeof(chtextension));
            JoinTable jChartItemData = new JoinTable(typeof(chartxitemdata));
            JoinTable jConsultPhysAccess = new JoinTable(typeof(consltphysacc));
            JoinTable jDiagnosis = new JoinTable(typeof(FenteLor.diagnosis));
            JoinTable jMedProcedure = new JoinTable(typeof(medprocedure));
            JoinTable joinCodingNote = new JoinTable(typeof(codingnote));

            join = getAdHocJoin(jChart, jChartExtension);
            // The coding note join is always added, because the three note constraints below
            // filter on its columns.
            join = getChartNoteJoin(join, jChart, joinCodingNote);
            // VIP chart access security is always enforced here; there is no IgnoreVIPSecurity
            // switch on this path.
            join = GetVIPChartAccessJoin(join, jChart, jChartAccess, jConsultPhysAccess);
            if (fields.HasFieldValue(ChartMetaDataType.Diagnosis))
            {
                join = getDiagnosisJoin(join, jChart, jDiagnosis);
            }
            if (fields.HasFieldValue(ChartMetaDataType.Procedure))
            {
                join = getProcedureJoin(join, jChart, jMedProcedure);
            }
            BooleanField useChartItemDataField = fields.GetSubsetHasValue<BooleanField>(ChartMetaDataType
                .ChartRequiresItemData)
                .FirstOrDefault();
            // The item data join is added only when the flag field is present and set to true; a
            // false value adds nothing.
            if (useChartItemDataField != null && useChartItemDataField.Value)
            {
                join = getChartxItemDataJoin(join, jChart, jChartItemData);
            }

            //WHERE
            joinWhereClause = GetSearchFieldConstraints(fields, jChart, jChartExtension, jDiagnosis, jMedProcedure,
                jConsultPhysAccess);

            // add analyst review note constraints
            joinWhereClause.Add(joinCodingNote[codingnote.Columns.ANALYSTNUM], 0); //NOT assigned to an analyst
            // Only notes that are still active and flagged as analyst review qualify, together
            // with an analyst number of 0.
            joinWhereClause.Add(joinCodingNote[codingnote.Columns.DISPOSITION],
                Convert.ToInt64(ChartNoteStatus.Active));
            joinWhereClause.Add(joinCodingNote[codingnote.Columns.FLAGS],
                Convert.ToInt64(ChartNoteType.AnalystReview));

            // restrict the results by facility and unit
            AddFacilityConstraint(joinWhereClause, jChart);
            // Facility and unit limits are applied on every call, whatever the user's privileges.
            AddUnitConstraint(joinWhereClause, jChart);

            addMRControlSysConstraint(joinWhereClause, jChart);
            AddVIPChartAccessConstraint(joinWhereClause, jChart, jChartExtension, jChartAccess, jConsultPhysAccess);

            distinctCountTable = null;
            distinctCountColumnName = string.Empty;
            // useDistinct is always true above, so the count always uses the distinct chart
            // number; a chart with several open notes counts once.
            if (useDistinct)
            {
                distinctCountTable = jChart;
                distinctCountColumnName = chart.Columns.CHTNUM;
            }
        }

        /// <summary>
        /// Generates the appropriate query, joins and where constraints based on the fields passed in.
        /// </summary>
        /// <param name="fields"> The Chart search fields. </param>
        /// <param name="useDistinct"> Whether or not the query search should have the distinct qualifier. </param>
        /// <param name="join">Returns the query join configuration.</param>
        /// <param name="joinWhereClause">Returns the search parameters constructed based on the fields given.</param>
        private void GetUnassignedChartsJoin(IEnumerable<SearchField> fields,
            out bool useDistinct,
            out Join join,
            out JoinWhereClause joinWhereClause)
        {
            // These outputs are discarded because only the list query needs them.
            JoinTable distinctCountTable;
            string distinctCountColumnName;
            GetUnassignedChartsJoin(fields, out useDistinct, out join, out joinWhereClause, out distinctCountTable,
                out distinctCountColumnName);
        }

        protected internal override void OnSessionAttach(ISessionState obj)
        {
            // The session is handed on only when one is attached; otherwise SessionObject is left
            // as it was.
            if (Session != null)
            {
                obj.SessionObject = Session;
            }
        }
    }
}
