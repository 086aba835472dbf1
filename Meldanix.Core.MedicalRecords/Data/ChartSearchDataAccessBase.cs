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
using Meldanix.Common.Core;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Data.Legacy;
using FenteLor;
using Schema = FenteLor;

namespace Meldanix.Core.MedicalRecords.Data
{
    /// <summary>
    /// Provides data access for all Chart Search Operations.
    /// </summary>
    internal abstract class ChartSearchDataAccessBase : SearchDataAccessBase
    {
        public ChartSearchDataAccessBase(string datasourceName)
            : base(datasourceName)
        {
        }

        public ChartSearchDataAccessBase(Session session)
            : base(session)
        {
        }

        internal abstract bool ApplyFacilitySecurityOverride { get; }

        internal abstract bool IgnoreVIPSecurity { get; }

        protected override bool CanSearch
        {
            get
            {
                // Any one of the three privileges is enough to allow a chart search.
                return Privilege.HasPrivilege(Session, MedicalRecordsPrivilegeType.SearchCharts) ||
                       Privilege.HasPrivilege(Session, MedicalRecordsPrivilegeType.FacilityBasedChartSearch) ||
                       Privilege.HasPrivilege(Session, MedicalRecordsPrivilegeType.ChartMaintenanceAccess);
            }
        }

        /// <summary>
        /// Gets all Charts based on the search criteria that has been entered.
        /// Returns a list of charts.
        /// </summary>
        /// <param name="fields"> The Chart search fields. </param>
        /// <param name="actualResultsCount"> The actual results count. </param>
        /// <returns> The charts matching the search criteria. </returns>
        public ChartList GetCharts(IEnumerable<SearchField> fields, out long actualResultsCount)
        {
            ChartList charts = new ChartList();
            // With facility-based security the result merges facility matches with charts granted
            // to the user directly or as a consulting physician.
            if (UseFacilityBasedSecurity)
            {
                charts = GetFacilityRestrictedCharts(fields, out actualResultsCount);
            }
            else
            {
                charts = GetAdHocCharts(fields);
                actualResultsCount = GetAdHocChartCount(fields);
            }

            return charts;
        }

        /// <summary>
        /// Gets a count of all Charts, sliced and diced based on the WHERE filters specified in the search fields.
        /// </summary>
        /// <param name="fields"> The Chart search fields. </param>
        /// <returns>Returns a long value of the number of charts that match the specified filters.</returns>
        protected long GetAdHocChartCount(IEnumerable<SearchField> fields)
        {
            Join join;
            JoinWhereClause joinWhere;
            bool useDistinct;
            JoinTable jChartTable;

            GetAdHocChartsQuery(fields, out join, out joinWhere, out useDistinct, out jChartTable);

            // Chart Count
            return GetChartCount(join, joinWhere, useDistinct, jChartTable, chart.Columns.CHTNUM);
        }

        /// <summary>
        /// Gets a list of all Charts, sliced and diced based on the WHERE filters specified in the search fields.
        /// </summary>
        /// <param name="fields"> The Chart search fields. </param>
        /// <returns> The charts matching the search criteria. </returns>
        protected ChartList GetAdHocCharts(IEnumerable<SearchField> fields)
        {
            Join join;
            JoinWhereClause joinWhere;
            bool useDistinct;
            JoinTable jChartTable;

            GetAdHocChartsQuery(fields, out join, out joinWhere, out useDistinct, out jChartTable);

            return GetChartList(join, joinWhere, useDistinct, MaxResultsAllowed);
        }

        /// <summary>
        /// Gets the sql query for any Chart Search Operation.   
        /// </summary>
        /// <param name="fields"> The Chart search fields. </param>
        /// <param name="join"> The Join results. </param>
        /// <param name="joinWhereClause"> The WHERE clause of the query, including all criteria given. </param>
        /// <param name="useDistinct"> Whether or not the "DISTINCT" keyword should be used in the query.</param>
        /// <param name="joinTable"> The Chart table. </param>
        protected void GetAdHocChartsQuery(IEnumerable<SearchField> fields,
            out Join join,
            out JoinWhereClause joinWhereClause,
            out bool useDistinct,
            out JoinTable joinTable)
        {
            // The VIP access join can return several rows per chart, so it needs DISTINCT.
            if (!IgnoreVIPSecurity)
            {
                useDistinct = true;
            }
            else
            {
                useDistinct = false;
            }

            JoinTable jChart = new JoinTable(typeof(chart));
            JoinTable jChartAccess = new JoinTable(typeof(chartaccess));
            JoinTable jChartExtension = new JoinTable(typeof(chtextension));
            JoinTable jChartItemData = new JoinTable(typeof(chartxitemdata));
            JoinTable jConsultPhysAccess = new JoinTable(typeof(consltphysacc));
            JoinTable jDiagnosis = new JoinTable(typeof(Schema.diagnosis));
            JoinTable jMedProcedure = new JoinTable(typeof(medprocedure));

            join = getAdHocJoin(jChart, jChartExtension);
            if (!IgnoreVIPSecurity)
            {
                join = GetVIPChartAccessJoin(join, jChart, jChartAccess, jConsultPhysAccess);
            }
            if (fields.HasFieldValue(ChartMetaDataType.Diagnosis))
            {
                join = getDiagnosisJoin(join, jChart, jDiagnosis);
                // The diagnosis join can yield one row per diagnosis, so DISTINCT keeps each chart
                // once.
                useDistinct = true; // this criteria type will be 'nulled out' in ANY case... requires distinct (to not get back ALL charts *even with no diagnosis*)-
            }
            if (fields.HasFieldValue(ChartMetaDataType.Procedure))
            {
                join = getProcedureJoin(join, jChart, jMedProcedure);
                useDistinct = true; // this criteria type will be 'nulled out' in ANY case... requires distinct (to not get back ALL charts *even with no procedure*)-
            }
            // Borrow destination filters on consulting physician access, and that table is joined
            // here only when the VIP join, which already brings it in, is skipped.
            if (IgnoreVIPSecurity && fields.HasFieldValue(ChartMetaDataType.BorrowDestination))
            {
                // BORROW TYPE handled by a "Consulting Physician"... but this only applies if we're looking at a
                // chart access admin privileged users so we don't have to send this criteria otherwise
                join = getConsultPhysicianAccessJoin(join, jChart, jConsultPhysAccess);
                useDistinct = true;
            }
            BooleanField useChartItemDataField = fields.GetSubsetHasValue<BooleanField>(ChartMetaDataType.ChartRequiresItemData).FirstOrDefault();
            if (useChartItemDataField != null && useChartItemDataField.Value)
            {
                join = getChartxItemDataJoin(join, jChart, jChartItemData);
                useDistinct = true; // handling 1 to many joins, so, requiring distinct
            }

            //WHERE
            joinWhereClause = GetSearchFieldConstraints(fields, jChart, jChartExtension, jDiagnosis, jMedProcedure, jConsultPhysAccess);

            //////////////////////////////////////////////////////////////////////////
            /// MR Control Settings
            //add the constrains for the MR control sys table (CHT_RANGE and MR_CONTROL_SYS)

            if (UseMRControlSysConstraint)
            {
                // This applies the chart range and MR control system settings.
                addMRControlSysConstraint(joinWhereClause, jChart);
            }

            // The override adds the facility limit even when facility-based security is off.
            if (UseFacilityBasedSecurity || ApplyFacilitySecurityOverride)
            {
                AddFacilityConstraint(joinWhereClause, jChart);
            }

            //////////////////////////////////////////////////////////////////////////
            /// VIP Charting Code "Security": applied always when ignore vip security is false
            if (!IgnoreVIPSecurity)
            {
                AddVIPChartAccessConstraint(joinWhereClause, jChart, jChartExtension, jChartAccess, jConsultPhysAccess);
            }
            ///////////////////////////////////////////////////////////////////////////////

            joinTable = jChart;
        }

        /// <summary>
        /// Gets the count of charts a user can search for, meeting criteria.
        /// </summary>
        /// <param name="fields"> The Chart search fields. </param>
        /// <returns> The count of the charts matching the search criteria. </returns>
        protected long GetChartCountForUserAccessGranted(IEnumerable<SearchField> fields)
        {
            Join join;
            JoinWhereClause joinWhere;
            bool useDistinct;
            JoinTable jChartTable;

            GetChartsForUserAccessGrantedQuery(fields, out join, out joinWhere, out useDistinct, out jChartTable);

            // Chart Count
            return GetChartCount(join, joinWhere, useDistinct, jChartTable, chart.Columns.CHTNUM);
        }

        /// <summary>
        /// Gets the list of charts a user can search for, meeting given criteria.
        /// </summary>
        /// <param name="fields"> The Chart search fields. </param>
        /// <returns> The charts matching the search criteria. </returns>
        protected ChartList GetChartsForUserAccessGranted(IEnumerable<SearchField> fields)
        {
            Join join;
            JoinWhereClause joinWhere;
            bool useDistinct;
            JoinTable jChartTable;

            GetChartsForUserAccessGrantedQuery(fields, out join, out joinWhere, out useDistinct, out jChartTable);

            // Chart List
            return GetChartList(join, joinWhere, useDistinct);
        }

        /// <summary>
        /// Gets the query of charts a user can search for, meeting given criteria (based on chart access for SPECIFIC user).
        /// </summary>
        /// <param name="fields"> The Chart search fields. </param>
        /// <param name="join"> The Join results. </param>
        /// <param name="joinWhereClause"> The WHERE clause of the query, including all criteria given. </param>
        /// <param name="joinTable"> The Chart table. </param>
        /// <param name="useDistinct"> Whether or not the "DISTINCT" keyword should be used in the query.</param>
        protected void GetChartsForUserAccessGrantedQuery(IEnumerable<SearchField> fields, out Join join,
            out JoinWhereClause joinWhereClause, out bool useDistinct, out JoinTable joinTable)
        {
            // Only the diagnosis and procedure joins below turn DISTINCT on; the access and
            // consulting joins leave it off.
            useDistinct = false;

            JoinTable jChart = new JoinTable(typeof(chart));
            JoinTable jChartExtension = new JoinTable(typeof(chtextension));
            JoinTable jChartAccess = new JoinTable(typeof(chartaccess));
            JoinTable jConsultPhysAccess = new JoinTable(typeof(consltphysacc));
            JoinTable jDiagnosis = new JoinTable(typeof (Schema.diagnosis));
            JoinTable jMedProcedure = new JoinTable(typeof (medprocedure));

            join = getAdHocJoin(jChart, jChartExtension);
            join = getUserAccessGrantedJoin(join, jChart, jChartAccess);
            join = getConsultPhysicianAccessJoin(join, jChart, jConsultPhysAccess);

            if (fields.HasFieldValue(ChartMetaDataType.Diagnosis))
            {
                join = getDiagnosisJoin(join, jChart, jDiagnosis);
                useDistinct = true;
            }
            if (fields.HasFieldValue(ChartMetaDataType.Procedure))
            {
                join = getProcedureJoin(join, jChart, jMedProcedure);
                useDistinct = true;
            }

            //WHERE
            joinWhereClause = GetSearchFieldConstraints(fields, jChart, jChartExtension, jDiagnosis, jMedProcedure,
                jConsultPhysAccess);

            //For Chart Access :-- and ChartCondition is Active
            joinWhereClause.Add(jChartAccess[chartaccess.Columns.USERNUM], Session.User.ID);
            // Only grants whose expiry is later than now count; expired access is excluded.
            joinWhereClause.Add(jChartAccess[chartaccess.Columns.ACCESSEXPIREDATE], DateTime.Now, Operator.GreaterThan);


            joinTable = jChart;
        }

        /// <summary>
        /// Gets the list of charts a PHYSICIAN user can search for, meeting given criteria.
        /// </summary>
        /// <param name="fields"> The Chart search fields. </param>
        /// <returns> The charts matching the search criteria. </returns>
        protected ChartList GetChartsForConsultPhysicianAccessGranted(IEnumerable<SearchField> fields)
        {
            bool useDistinct = false;

            JoinTable jChart = new JoinTable(typeof(chart));
            JoinTable jChartExtension = new JoinTable(typeof(chtextension));
            JoinTable jConsultPhysAccess = new JoinTable(typeof(consltphysacc));
            JoinTable jDiagnosis = new JoinTable(typeof(Schema.diagnosis));
            JoinTable jMedProcedure = new JoinTable(typeof(medprocedure));

            Join join = getAdHocJoin(jChart, jChartExtension);
            join = getConsultPhysicianAccessJoin(join, jChart, jConsultPhysAccess);

            if (fields.HasFieldValue(ChartMetaDataType.Diagnosis))
            {
                join = getDiagnosisJoin(join, jChart, jDiagnosis);
                useDistinct = true;
            }
            if (fields.HasFieldValue(ChartMetaDataType.Procedure))
            {
                join = getProcedureJoin(join, jChart, jMedProcedure);
                useDistinct = true;
            }

            //WHERE
            JoinWhereClause joinWhere = GetSearchFieldConstraints(fields, jChart, jChartExtension, jDiagnosis,
                jMedProcedure, jConsultPhysAccess);

            // ConsultingPhysician Access :: and ConsultPhysicianCondition is Active
            joinWhere.Add(jConsultPhysAccess[consltphysacc.Columns.CONSULTPHYSNUM], Session.User.ID);
            // Only consulting access that has not expired counts.
            joinWhere.Add(jConsultPhysAccess[consltphysacc.Columns.ACCESSEXPIREDATE], DateTime.Now,
                Operator.GreaterThan);

            // Chart List
            return GetChartList(join, joinWhere, useDistinct);
        }

        /// <summary>
        /// Gets the "main Join" that lets us look at chartaccess table based on chart access being granted to a "specific user".
        /// </summary>
        /// <param name="leftPreviousJoin"> The first table to use in the join. </param>
        /// <param name="jChart"> The Chart table. </param>
        /// <param name="jChartAccess"> The ChartAccess table. </param>
        /// <returns> The join needed to get the table linked within the query. </returns>
        protected static Join getUserAccessGrantedJoin(Join leftPreviousJoin, JoinTable jChart, JoinTable jChartAccess)
        {
            // This is a left outer join, so charts without access rows stay in the join; the
            // USERNUM filter in the WHERE clause then drops them.
            Join join = new Join(leftPreviousJoin, jChartAccess, JoinType.LeftOuter);
            join.Condition.Add(jChart[chart.Columns.CHTNUM], jChartAccess[chartaccess.Columns.CHTNUM], Operator.Equal);
            return join;
        }

        protected ChartList GetFacilityRestrictedCharts(IEnumerable<SearchField> fields, out long actualResultsCount)
        {
            //FACILITY based security applied.
            //Get the CHARTs that meet the search criteria
            ChartList charts1 = GetAdHocCharts(fields);
            // charts1Count is uncapped while charts1 holds at most MaxResultsAllowed rows.
            long charts1Count = GetAdHocChartCount(fields);

            //count of the charts to which "we" have been granted chart access
            long charts2Count = GetChartCountForUserAccessGranted(fields);
            foreach (var grantedChart in GetChartsForUserAccessGranted(fields))
            {
                if (charts1.Find(grantedChart.ID) == null)
                {
                    charts1.Add(grantedChart);
                }
            }

            // Consulting physician charts are added to the list only when their ID is not already
            // in it.
            ChartList charts2 = GetChartsForConsultPhysicianAccessGranted(fields);
            long charts3Count = 0;
            // The loop variable chart hides the schema type chart inside this loop.
            foreach (var chart in charts2)
            {
                if (charts1.Find(chart.ID) == null)
                {
                    //NOT found in the available chart combined list... count = increments
                    charts1.Add(chart);
                    charts3Count++;
                }
            }

            // The total adds the three counts with no overlap removal between the facility count
            // and the user access count; for example, 10 + 2 + 1 gives 13.
            actualResultsCount = charts1Count + charts2Count + charts3Count;

            return charts1;
        }

        protected internal override void OnSessionAttach(ISessionState obj)
        {
            if (Session != null)
            {
                obj.SessionObject = Session;
            }
        }

    }
}
