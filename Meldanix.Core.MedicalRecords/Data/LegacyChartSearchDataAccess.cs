/*
 * Runs chart searches against the legacy chart tables by building join and where clauses with a
 * query builder and handing them to a DataOperation from the base class. Every search starts from
 * chart inner-joined to its extension, service and payor rows. Optional joins for diagnosis, old
 * medical record number, procedure and consulting physician are then chained on, and a where
 * clause is built from the search properties. GetCharts either runs one ad hoc list and count, or,
 * when facility-based security is on, merges ad hoc, user-granted and consulting-physician
 * results. The session passed to the constructor supplies the user ID, data source and facility
 * lookups, and the facility flag is read once per instance and cached.
 */
using System.Collections.Generic;
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using System;
using Meldanix.Types;
using Meldanix.Common;
using Meldanix.Common.MedicalRecords;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Abstractions;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using FenteLor;

namespace Meldanix.Core.MedicalRecords.Data
{
    /// <summary>
    /// Queries run through NewDataOperation from DataAccessBase, so the data source given to the
    /// base constructor decides which database every query in this class hits.
    /// </summary>
    internal class LegacyChartSearchDataAccess : DataAccessBase
    {
        /// <summary>
        /// Leaves _session null, so any member that reads the session needs the Session constructor
        /// instead. This includes the facility flag read by GetCharts, the access-granted queries,
        /// and the facility, unit, VIP and assigned-filter constraints.
        /// </summary>
        public LegacyChartSearchDataAccess( string datasourceName ) : base( datasourceName )
        { }

        /// <summary>
        /// The data source comes from the session, and the session is kept for the user ID,
        /// facility and unit lookups, and for OnSessionAttach.
        /// </summary>
        public LegacyChartSearchDataAccess( Session session ) : base( session.DataSourceName )
        {
            _session = session;
        }

        /// <summary>
        /// Null means the setting has not been read yet. Once filled it is never refreshed, so a
        /// settings change after the first read is not seen by this instance.
        /// </summary>
        private bool? _isFacilityBasedSecurityEnabled = null;

        /// <summary>
        /// Decides both which branch GetCharts takes and whether the ad hoc query gets a facility
        /// constraint, so the two always agree for one instance.
        /// </summary>
        public bool IsFacilityBasedSecurityEnabled 
        { 
            get
            {
                // The HasValue test limits the settings lookup to the first read of the property.
                if ( !_isFacilityBasedSecurityEnabled.HasValue )
                {
                    _isFacilityBasedSecurityEnabled = MedicalSystemSettings.GetMedicalSystemSettings(
                        _session.DataSourceName).EnableChartSearchFacilityBasedSecurity;
                }

                return _isFacilityBasedSecurityEnabled.Value;
            }
        }

        /// <summary>
        /// Defaults to true, so ad hoc searches are limited to charts whose MRCONTROLSYS is MRMS
        /// unless a caller turns this off first.
        /// </summary>
        private bool _isMRControlSysConstraintEnabled = true;

        /// <summary>
        /// Only GetAdHocChartsQuery reads this, at query-build time, so a change must be made
        /// before GetCharts or the ad hoc methods are called to take effect.
        /// </summary>
        public bool IsMRControlSysContraintEnabled
        {
            get { return _isMRControlSysConstraintEnabled; }
            set { _isMRControlSysConstraintEnabled = value; }
        }

        private Session _session = null;

        protected Session Session
        {
            get { return _session; }
        }

        /// <summary>
        /// actualResultsCount and the returned list come from separate queries. In the non-facility
        /// branch the list query passes MaximumSearchResults while the count query passes no limit.
        /// With a limit of 100 and 250 matching charts, the count reports 250 whatever size the
        /// list comes back at.
        /// </summary>
        public ChartList GetCharts( ChartSearchProperties properties, out long actualResultsCount )
        {
            // Both branches overwrite this value, so the empty list is never returned as is.
            ChartList charts = new ChartList();

            if ( IsFacilityBasedSecurityEnabled )
            {
                charts = GetFacilityRestrictedCharts( properties, out actualResultsCount );
            }
            else
            {
                charts = GetAdHocCharts( properties );

                actualResultsCount = GetAdHocChartCount( properties );
            }
            return charts;
        }

        /// <summary>
        /// Rebuilds the query through GetAdHocChartsQuery rather than sharing one with
        /// GetAdHocCharts, so the count uses the same joins, filters and distinct setting as the
        /// list, built on fresh JoinTable instances.
        /// </summary>
        protected long GetAdHocChartCount( ChartSearchProperties properties )
        {
            Join joinClause = null;
            JoinWhereClause joinWhereClause = null;
            bool useDistinct = false;

            this.GetAdHocChartsQuery( properties, out joinClause, out joinWhereClause, out useDistinct );

            return GetChartCount( joinClause, joinWhereClause, useDistinct );
        }

        /// <summary>
        /// The only list method here that passes properties.MaximumSearchResults through; the
        /// access-granted and consulting lists pass 0 instead.
        /// </summary>
        protected ChartList GetAdHocCharts( ChartSearchProperties properties )
        {
            Join joinClause = null;
            JoinWhereClause joinWhereClause = null;
            bool useDistinct = false;

            this.GetAdHocChartsQuery( properties, out joinClause, out joinWhereClause, out useDistinct );

            return GetChartList( joinClause, joinWhereClause, useDistinct, properties.MaximumSearchResults );
        }

        /// <summary>
        /// Order matters. The base join comes first, optional joins are chained onto whatever join
        /// the previous step returned, and only then is the where clause built. The MR-control and
        /// facility terms are appended to that same where clause. Column references in the where
        /// clause go through these JoinTable objects, so the same instances must be used for the
        /// joins and the filters.
        /// </summary>
        protected void GetAdHocChartsQuery( ChartSearchProperties properties, out Join join, out JoinWhereClause joinWhereClause, out bool useDistinct )
        {
            useDistinct = false;

            // All tables are created up front because getSearchFieldConstraints takes them all. A
            // filter only touches the diagnosis, history, procedure or consulting table under the
            // same property test that adds its join below, so the where clause never names a table
            // missing from the join.
            JoinTable jChart = new JoinTable( typeof( chart ) );
            JoinTable jChartExtension = new JoinTable( typeof( chtextension ) );
            JoinTable jConsultPhysicianAccess = new JoinTable( typeof( consltphysacc ) );
            JoinTable jMedRecHistory = new JoinTable( typeof( medrechistory ) );
            JoinTable jDiagnosis = new JoinTable( typeof( diagnosis ) );
            JoinTable jProcedure = new JoinTable( typeof( medprocedure ) );            

            // Every later join wraps this one, so charts dropped by its inner joins can't come
            // back through any optional join.
            join = getAdHocJoin( jChart, jChartExtension );

            // Uses the same empty test as the diagnosis filter in getSearchFieldConstraints. The
            // diagnosis joins are inner, so charts with no matching diagnosis rows drop out.
            if ( !StringUtils.IsNullOrEmpty( properties.DiagnosisCode ) )
            {
                join = getDiagnosisJoin( join, jChart, jDiagnosis );
                // A chart can join to several rows of these optional tables, and distinct
                // collapses the repeated chart rows in both the list and the count.
                useDistinct = true;
            }

            if ( !StringUtils.IsNullOrEmpty( properties.MedicalRecordNumberOld ) )
            {
                // This join matches on MRNUM, so every history row of the chart's medical record
                // joins in, which is why distinct is turned on.
                join = getMRNOldJoin( join, jChart, jMedRecHistory );
                useDistinct = true;
            }

            if ( !StringUtils.IsNullOrEmpty( properties.ProcedureCode ) )
            {
                join = getProcedureJoin( join, jChart, jProcedure );
                useDistinct = true;
            }

            // HasValue here and the != null test in getSearchFieldConstraints are the same check
            // on a nullable, so the consulting filter only appears when this join is present.
            if ( properties.ConsultingPhysicianID.HasValue )
            {
                join = getConsultPhysicianAccessJoin( join, jChart, jConsultPhysicianAccess );
                useDistinct = true;
            }

            // The properties decide every field filter, and the security constraints below are
            // appended to the same clause as further AND terms.
            joinWhereClause = getSearchFieldConstraints( properties, jChart, jChartExtension, jMedRecHistory,
                jDiagnosis, jProcedure, jConsultPhysicianAccess );

            if ( IsMRControlSysContraintEnabled )
            {
                // addMRControlSysConstraint is static and only adds one equality term, so it can
                // run before or after the facility constraint.
                addMRControlSysConstraint( joinWhereClause, jChart );
            }

            if ( IsFacilityBasedSecurityEnabled )
            {
                // Reads the cached flag. In the facility branch of GetCharts this restricts the ad
                // hoc results to the user's authorized facilities.
                AddFacilityConstraint( joinWhereClause, jChart );
            }
        }

        /// <summary>
        /// Builds the query afresh through GetChartsForUserAccessGrantedQuery so the count matches
        /// the list's filters and distinct flag.
        /// </summary>
        protected long GetChartCountForUserAccessGranted( ChartSearchProperties properties )
        {
            Join joinClause = null;
            JoinWhereClause joinWhereClause = null;
            bool useDistinct = false;

            this.GetChartsForUserAccessGrantedQuery( properties, out joinClause, out joinWhereClause, out useDistinct );

            return GetChartCount( joinClause, joinWhereClause, useDistinct );
        }

        /// <summary>
        /// Goes through the three-argument GetChartList overload, which passes an empty order
        /// clause and 0 as the maximum.
        /// </summary>
        protected ChartList GetChartsForUserAccessGranted( ChartSearchProperties properties )
        {
            Join joinClause = null;
            JoinWhereClause joinWhereClause = null;
            bool useDistinct = false;

            this.GetChartsForUserAccessGrantedQuery( properties, out joinClause, out joinWhereClause, out useDistinct );

            return GetChartList( joinClause, joinWhereClause, useDistinct );
        }

        /// <summary>
        /// Like the ad hoc query, but limited to charts the current user has an access grant for
        /// that has not yet expired. The consulting join is added only when ConsultingPhysicianID
        /// is set.
        /// </summary>
        protected void GetChartsForUserAccessGrantedQuery( ChartSearchProperties properties, out Join join, out JoinWhereClause joinWhereClause, out bool useDistinct )
        {
            // Unlike the ad hoc query, no MR-control or facility constraint is added here.
            useDistinct = false;

            JoinTable jChart = new JoinTable( typeof( chart ) );
            JoinTable jChartExtension = new JoinTable( typeof( chtextension ) );
            JoinTable jChartAccess = new JoinTable( typeof( chartaccess ) );
            JoinTable jConsultPhysicianAccess = new JoinTable( typeof( consltphysacc ) );
            JoinTable jMedRecHistory = new JoinTable( typeof( medrechistory ) );
            JoinTable jDiagnosis = new JoinTable( typeof( diagnosis ) );
            JoinTable jProcedure = new JoinTable( typeof( medprocedure ) );

            join = getAdHocJoin( jChart, jChartExtension );
            // The chartaccess join is left outer, but the equality test on USERNUM added below
            // fails for the null columns of unmatched charts. Only charts with an access row for
            // this user remain.
            join = getUserAccessGrantedJoin( join, jChart, jChartAccess );

            if ( !StringUtils.IsNullOrEmpty( properties.DiagnosisCode ) )
            {
                join = getDiagnosisJoin( join, jChart, jDiagnosis );
                useDistinct = true;
            }

            if ( !StringUtils.IsNullOrEmpty( properties.MedicalRecordNumberOld ) )
            {
                join = getMRNOldJoin( join, jChart, jMedRecHistory );
                useDistinct = true;
            }

            if ( !StringUtils.IsNullOrEmpty( properties.ProcedureCode ) )
            {
                join = getProcedureJoin( join, jChart, jProcedure );
                useDistinct = true;
            }

            if ( properties.ConsultingPhysicianID.HasValue )
            {
                join = getConsultPhysicianAccessJoin( join, jChart, jConsultPhysicianAccess );
                useDistinct = true;
            }

            joinWhereClause = getSearchFieldConstraints( properties, jChart, jChartExtension, jMedRecHistory,
                jDiagnosis, jProcedure, jConsultPhysicianAccess );

            // add where clause
            joinWhereClause.Add( jChartAccess[chartaccess.Columns.USERNUM], _session.User.ID );
            // The expiry is compared with the application server's local clock at build time, and
            // the strict greater-than drops a grant whose expiry equals that instant.
            joinWhereClause.Add( jChartAccess[chartaccess.Columns.ACCESSEXPIREDATE], DateTime.Now, Operator.GreaterThan );
        }

        /// <summary>
        /// Builds and runs its query in one method and has no matching count method;
        /// GetFacilityRestrictedCharts counts its results by hand. No MR-control or facility
        /// constraint is added.
        /// </summary>
        protected ChartList GetChartsForConsultPhysicianAccessGranted( ChartSearchProperties properties )
        {
            bool useDistinct = false;

            JoinTable jChart = new JoinTable( typeof( chart ) );
            JoinTable jChartExtension = new JoinTable( typeof( chtextension ) );
            JoinTable jConsultPhysicianAccess = new JoinTable( typeof( consltphysacc ) );
            JoinTable jMedRecHistory = new JoinTable( typeof( medrechistory ) );
            JoinTable jDiagnosis = new JoinTable( typeof( diagnosis ) );
            JoinTable jProcedure = new JoinTable( typeof( medprocedure ) );

            Join joinClause = getAdHocJoin(jChart, jChartExtension);
            // Joined unconditionally because the where clause below always filters on the
            // consulting table. useDistinct only turns on for the diagnosis, old-number and
            // procedure joins.
            joinClause = getConsultPhysicianAccessJoin(joinClause, jChart, jConsultPhysicianAccess);

            if (!StringUtils.IsNullOrEmpty( properties.DiagnosisCode ) )
            {
                joinClause = getDiagnosisJoin( joinClause, jChart, jDiagnosis );
                useDistinct = true;
            }

            if ( !StringUtils.IsNullOrEmpty( properties.MedicalRecordNumberOld ) )
            {
                joinClause = getMRNOldJoin( joinClause, jChart, jMedRecHistory );
                useDistinct = true;
            }

            if ( !StringUtils.IsNullOrEmpty( properties.ProcedureCode ) )
            {
                joinClause = getProcedureJoin( joinClause, jChart, jProcedure );
                useDistinct = true;
            }

            // If properties.ConsultingPhysicianID is also set, two equality tests land on
            // CONSULTPHYSNUM: that ID and the session user's ID. Rows then match only when the two
            // are equal.
            JoinWhereClause joinWhereClause = getSearchFieldConstraints( properties, jChart, jChartExtension, jMedRecHistory,
                jDiagnosis, jProcedure, jConsultPhysicianAccess );

            // add where clause
            joinWhereClause.Add( jConsultPhysicianAccess[consltphysacc.Columns.CONSULTPHYSNUM], _session.User.ID );
            // Same rule as the user-access query: the grant must expire strictly after the current
            // local time.
            joinWhereClause.Add( jConsultPhysicianAccess[consltphysacc.Columns.ACCESSEXPIREDATE], DateTime.Now, Operator.GreaterThan );

            return GetChartList( joinClause, joinWhereClause, useDistinct );
        }

        /// <summary>
        /// Builds ((chart inner extension) inner medservice) inner medpayor and returns the
        /// outermost join. A chart with no extension row, or whose service or payor number has no
        /// match, is excluded from every search here.
        /// </summary>
        protected static  Join getAdHocJoin( JoinTable jChart, JoinTable jChartExtension )
        {
            Join fromClause = new Join( jChart, jChartExtension, JoinType.Inner );

            // All chart columns are selected, but only the listed extension columns and the two
            // description columns are. Any other extension field would need its own
            // AddSelectColumn.
            fromClause.AddSelectColumns( jChart.Columns );
            fromClause.AddSelectColumn( jChartExtension[chtextension.Columns.MEDPAYORNUM] );
            fromClause.AddSelectColumn( jChartExtension[chtextension.Columns.MEDSERVICENUM] );
            fromClause.AddSelectColumn( jChartExtension[chtextension.Columns.TOTALCHARGES] );
            fromClause.AddSelectColumn( jChartExtension[chtextension.Columns.ADMITSRC] );
            fromClause.AddSelectColumn( jChartExtension[chtextension.Columns.CHTDISPOSITION] );
            fromClause.AddSelectColumn( jChartExtension[chtextension.Columns.FINANCIALCLASS] );
            fromClause.AddSelectColumn( jChartExtension[chtextension.Columns.PRIMCAREPHYSNUM] );
            fromClause.AddSelectColumn( jChartExtension[chtextension.Columns.REFERPHYSNUM] );

            // Links the extension to the chart by CHTNUM; the service and payor joins below link
            // through extension columns, not chart columns.
            fromClause.Condition.Add( jChart[chart.Columns.CHTNUM], jChartExtension[chtextension.Columns.CHTNUM] );

            JoinTable jMedService = new JoinTable( typeof( medservice ) );
            // Each Join takes the previous Join as its left side, so the chain nests left-deep and
            // only the last Join needs returning.
            Join joinMedService = new Join( fromClause, jMedService, JoinType.Inner );

            joinMedService.AddSelectColumn( jMedService[medservice.Columns.MEDSERVICEDESC] );
            joinMedService.Condition.Add( jChartExtension[chtextension.Columns.MEDSERVICENUM], jMedService[medservice.Columns.MEDSERVICENUM] );

            JoinTable jMedPayor = new JoinTable( typeof( medpayor ) );
            Join joinMedPayor = new Join( joinMedService, jMedPayor, JoinType.Inner );

            joinMedPayor.AddSelectColumn( jMedPayor[medpayor.Columns.MEDPAYORDESC] );
            joinMedPayor.Condition.Add( jChartExtension[chtextension.Columns.MEDPAYORNUM], jMedPayor[medpayor.Columns.MEDPAYORNUM] );

            return joinMedPayor;
        }

        /// <summary>
        /// A left outer join keeps charts that have no analysis row, with nulls in the selected
        /// columns. CHTSTATUS is selected under the alias "qaType".
        /// </summary>
        protected static Join getChartAnalysisJoin( Join leftPreviousJoin, JoinTable jChart, JoinTable jChartAnalysis )
        {
            Join joinChartAnalysisJoinClause = new Join( leftPreviousJoin, jChartAnalysis, JoinType.LeftOuter );
            joinChartAnalysisJoinClause.AddSelectColumn( jChartAnalysis[chartanalysis.Columns.CHTSTATUS], "qaType" );
            joinChartAnalysisJoinClause.AddSelectColumn( jChartAnalysis[chartanalysis.Columns.ANALYSTNUM] );
            joinChartAnalysisJoinClause.AddSelectColumn( jChartAnalysis[chartanalysis.Columns.REANALYSTNUM] );
            joinChartAnalysisJoinClause.Condition.Add( jChart[chart.Columns.CHTNUM], jChartAnalysis[chartanalysis.Columns.CHTNUM],
                Operator.Equal );
            return joinChartAnalysisJoinClause;
        }

        /// <summary>
        /// Uses the same "qaType" alias as the analysis join, so a result reader sees the same
        /// column name with either join. ANALYSTNUM is not selected here.
        /// </summary>
        protected static Join getChartReanalysisJoin( Join leftPreviousJoin, JoinTable jChart, JoinTable jChartAnalysis )
        {
            Join joinChartAnalysisJoinClause = new Join( leftPreviousJoin, jChartAnalysis, JoinType.LeftOuter );
            joinChartAnalysisJoinClause.AddSelectColumn( jChartAnalysis[chartanalysis.Columns.CHTSTATUS], "qaType" );
            joinChartAnalysisJoinClause.AddSelectColumn( jChartAnalysis[chartanalysis.Columns.REANALYSTNUM] );
            joinChartAnalysisJoinClause.Condition.Add( jChart[chart.Columns.CHTNUM], jChartAnalysis[chartanalysis.Columns.CHTNUM],
                Operator.Equal );
            return joinChartAnalysisJoinClause;
        }

        /// <summary>
        /// A left outer join keeps charts without coding history. A chart with several history rows
        /// appears once per row.
        /// </summary>
        protected static Join getChartCodingHistoryJoin( Join leftPreviousJoin, JoinTable jChart, JoinTable jChartCodingHistory )
        {
            Join joinChartCodingHistoryJoinClause = new Join( leftPreviousJoin, jChartCodingHistory, JoinType.LeftOuter );
            joinChartCodingHistoryJoinClause.AddSelectColumn( jChartCodingHistory[chartcodehist.Columns.CODINGFLOWNUM] );
            joinChartCodingHistoryJoinClause.AddSelectColumn( jChartCodingHistory[chartcodehist.Columns.CODINGQUEUENUM] );
            joinChartCodingHistoryJoinClause.Condition.Add( jChart[chart.Columns.CHTNUM], jChartCodingHistory[chartcodehist.Columns.CHTNUM],
                Operator.Equal );
            return joinChartCodingHistoryJoinClause;
        }

        /// <summary>
        /// The change user number selected here is what getUserAccountJoin joins on to fetch the
        /// user name.
        /// </summary>
        protected static Join getChartChangeHistoryJoin( Join leftPreviousJoin, JoinTable jChart, JoinTable jChartChangeHistory )
        {
            Join joinChartChangeHistoryJoinClause = new Join( leftPreviousJoin, jChartChangeHistory, JoinType.LeftOuter );
            joinChartChangeHistoryJoinClause.AddSelectColumn( jChartChangeHistory[chartchangehist.Columns.CHANGEDATE] );
            joinChartChangeHistoryJoinClause.AddSelectColumn( jChartChangeHistory[chartchangehist.Columns.CHANGEUSERNUM] );
            joinChartChangeHistoryJoinClause.Condition.Add( jChart[chart.Columns.CHTNUM], jChartChangeHistory[chartchangehist.Columns.CHTNUM],
                Operator.Equal );
            return joinChartChangeHistoryJoinClause;
        }

        /// <summary>
        /// Left outer, like the other history joins; it selects six code-flow columns so each
        /// matching flow row yields its own chart row.
        /// </summary>
        protected static Join getChartCodeFlowJoin( Join leftPreviousJoin, JoinTable jChart, JoinTable jChartCodeFlow )
        {
            Join joinChartCodeFlowJoinClause = new Join( leftPreviousJoin, jChartCodeFlow, JoinType.LeftOuter );
            joinChartCodeFlowJoinClause.AddSelectColumn( jChartCodeFlow[chartcodeflow.Columns.CODINGFLOWNUM] );
            joinChartCodeFlowJoinClause.AddSelectColumn( jChartCodeFlow[chartcodeflow.Columns.CODINGQUEUENUM] );
            joinChartCodeFlowJoinClause.AddSelectColumn( jChartCodeFlow[chartcodeflow.Columns.ENTRYDATE] );
            joinChartCodeFlowJoinClause.AddSelectColumn( jChartCodeFlow[chartcodeflow.Columns.ISCOMPLETED] );
            joinChartCodeFlowJoinClause.AddSelectColumn( jChartCodeFlow[chartcodeflow.Columns.USERNUM] );
            joinChartCodeFlowJoinClause.AddSelectColumn( jChartCodeFlow[chartcodeflow.Columns.STATENUM] );
            joinChartCodeFlowJoinClause.Condition.Add( jChart[chart.Columns.CHTNUM], jChartCodeFlow[chartcodeflow.Columns.CHTNUM],
                Operator.Equal );
            return joinChartCodeFlowJoinClause;
        }

        /// <summary>
        /// An inner join with no selected columns, so it only keeps charts that have at least one
        /// chart deficiency row.
        /// </summary>
        protected static Join getChartDeficiencyJoin( Join leftPreviousJoin, JoinTable jChart, JoinTable jChartDeficiency )
        {
            Join joinChartDeficiencyJoinClause = new Join( leftPreviousJoin, jChartDeficiency, JoinType.Inner );
            joinChartDeficiencyJoinClause.Condition.Add( jChart[chart.Columns.CHTNUM], jChartDeficiency[chartdeficiency.Columns.CHTNUM],
                Operator.Equal );
            return joinChartDeficiencyJoinClause;
        }

        /// <summary>
        /// Left outer, so the join alone removes no charts; filtering comes from a where term on
        /// CONSULTPHYSNUM.
        /// </summary>
        protected static Join getConsultPhysicianAccessJoin( Join leftPreviousJoin, JoinTable jChart, JoinTable jConsultPhysicianAccess )
        {
            Join joinConsultPhysicianAccessJoinClause = new Join( leftPreviousJoin, jConsultPhysicianAccess, JoinType.LeftOuter );
            joinConsultPhysicianAccessJoinClause.Condition.Add( jChart[chart.Columns.CHTNUM], jConsultPhysicianAccess[consltphysacc.Columns.CHTNUM],
                Operator.Equal );
            return joinConsultPhysicianAccessJoinClause;
        }

        /// <summary>
        /// Chains chart to chtxdiagnosis to diagnosis, both inner. The link table is created
        /// inside, while the caller supplies the diagnosis table because the DIAGCODE filter refers
        /// to it.
        /// </summary>
        protected static Join getDiagnosisJoin( Join leftPreviousJoin, JoinTable jChart, JoinTable jDiagnosis )
        {
            JoinTable jChartDiagnosis = new JoinTable( typeof( chtxdiagnosis ) );
            Join joinChartDiagnosisJoinClause = new Join( leftPreviousJoin, jChartDiagnosis, JoinType.Inner );
            joinChartDiagnosisJoinClause.AddSelectColumn( jChartDiagnosis[chtxdiagnosis.Columns.DIAGNUM] );
            joinChartDiagnosisJoinClause.Condition.Add( jChart[chart.Columns.CHTNUM], jChartDiagnosis[chtxdiagnosis.Columns.CHTNUM],
                Operator.Equal );

            Join joinDiagnosisJoinClause = new Join( joinChartDiagnosisJoinClause, jDiagnosis, JoinType.Inner );
            joinDiagnosisJoinClause.AddSelectColumn( jDiagnosis[diagnosis.Columns.DIAGDESC] );
            // The second join keys on the link table's DIAGNUM, so it depends on the link join
            // having been added just above.
            joinDiagnosisJoinClause.Condition.Add( jChartDiagnosis[chtxdiagnosis.Columns.DIAGNUM], jDiagnosis[diagnosis.Columns.DIAGNUM] );

            return joinDiagnosisJoinClause;
        }

        /// <summary>
        /// Inner and with no selected columns: only charts with a document deficiency row stay.
        /// addDefciencyStatusConstraint expects this table to be joined.
        /// </summary>
        protected static Join getDocumentDeficiencyJoin( Join leftPreviousJoin, JoinTable jChart, JoinTable jDocumentDeficiency )
        {
            Join joinDocumentDeficiencyJoinClause = new Join( leftPreviousJoin, jDocumentDeficiency, JoinType.Inner );
            joinDocumentDeficiencyJoinClause.Condition.Add( jChart[chart.Columns.CHTNUM], jDocumentDeficiency[docdeficiency.Columns.CHTNUM],
                Operator.Equal );
            return joinDocumentDeficiencyJoinClause;
        }

        /// <summary>
        /// Left outer on CHTNUM, so charts with no item-data rows stay in the result.
        /// </summary>
        protected static Join getLooseSheetsJoin( Join leftPreviousJoin, JoinTable jChart, JoinTable jChartXItemData )
        {
            Join joinChartXItemDataJoinClause = new Join( leftPreviousJoin, jChartXItemData, JoinType.LeftOuter );
            joinChartXItemDataJoinClause.Condition.Add( jChart[chart.Columns.CHTNUM], jChartXItemData[chartxitemdata.Columns.CHTNUM],
                Operator.Equal );
            return joinChartXItemDataJoinClause;
        }

        /// <summary>
        /// Joins on MRNUM rather than CHTNUM, so the filter on PREVMEDREC matches any previous
        /// number recorded for the chart's medical record.
        /// </summary>
        protected static Join getMRNOldJoin( Join leftPreviousJoin, JoinTable jChart, JoinTable jMedRecHistory )
        {
            Join joinMRHistoryJoinClause = new Join( leftPreviousJoin, jMedRecHistory, JoinType.LeftOuter );
            joinMRHistoryJoinClause.Condition.Add( jMedRecHistory[medrechistory.Columns.MRNUM], jChart[chart.Columns.MRNUM],
                Operator.Equal );
            return joinMRHistoryJoinClause;
        }

        /// <summary>
        /// Mirrors getDiagnosisJoin: chart to chtxprocedure to medprocedure, both inner, with the
        /// caller's procedure table used by the MEDPROCCODE filter.
        /// </summary>
        protected static Join getProcedureJoin( Join leftPreviousJoin, JoinTable jChart, JoinTable jProcedure )
        {
            JoinTable jChartProcedure = new JoinTable( typeof( chtxprocedure ) );
            Join joinChartProcedureJoinClause = new Join( leftPreviousJoin, jChartProcedure, JoinType.Inner );
            joinChartProcedureJoinClause.AddSelectColumn( jChartProcedure[chtxprocedure.Columns.MEDPROCNUM] );
            joinChartProcedureJoinClause.Condition.Add( jChart[chart.Columns.CHTNUM], jChartProcedure[chtxprocedure.Columns.CHTNUM] );

            Join joinProcedureJoinClause = new Join( joinChartProcedureJoinClause, jProcedure, JoinType.Inner );
            joinProcedureJoinClause.AddSelectColumn( jProcedure[medprocedure.Columns.MEDPROCDESC] );
            joinProcedureJoinClause.Condition.Add( jChartProcedure[chtxprocedure.Columns.MEDPROCNUM], jProcedure[medprocedure.Columns.MEDPROCNUM] );

            return joinProcedureJoinClause;
        }

        /// <summary>
        /// Left outer; any narrowing to the current user comes from where terms added by the
        /// caller, as in GetChartsForUserAccessGrantedQuery.
        /// </summary>
        protected static Join getUserAccessGrantedJoin( Join leftPreviousJoin, JoinTable jChart, JoinTable jChartAccess )
        {
            Join joinChartAccessJoinClause = new Join( leftPreviousJoin, jChartAccess, JoinType.LeftOuter );
            joinChartAccessJoinClause.Condition.Add( jChart[chart.Columns.CHTNUM], jChartAccess[chartaccess.Columns.CHTNUM],
                Operator.Equal );
            return joinChartAccessJoinClause;
        }

        /// <summary>
        /// Joins on the change history's CHANGEUSERNUM, so getChartChangeHistoryJoin must already
        /// be in the chain or the ON condition refers to an absent table.
        /// </summary>
        protected static Join getUserAccountJoin( Join leftPreviousJoin, JoinTable jChartChangeHistory, JoinTable jUserAccount )
        {
            Join joinUserAccountJoinClause = new Join( leftPreviousJoin, jUserAccount, JoinType.LeftOuter );
            joinUserAccountJoinClause.AddSelectColumn( jUserAccount[useraccount.Columns.USERNAME] );
            joinUserAccountJoinClause.Condition.Add( jChartChangeHistory[chartchangehist.Columns.CHANGEUSERNUM], jUserAccount[useraccount.Columns.USERNUM],
                Operator.Equal );
            return joinUserAccountJoinClause;
        }

        /// <summary>
        /// This constrains the charts only to those that have the appropriate access granted.
        /// </summary>
        /// <returns>The Joined clause.</returns>
        protected Join GetVIPChartAccessJoin( Join leftPreviousJoin, JoinTable jChart, JoinTable jChartAccess, JoinTable jConsultingPhysician )
        {
            // Both joins are inner and put the session user's ID in the ON condition. Only charts
            // with both a chartaccess row and a consulting row for this user remain. No expiry
            // date is checked here.
            Join joinChartAccessJoinClause = new Join( leftPreviousJoin, jChartAccess, JoinType.Inner );
            joinChartAccessJoinClause.Condition.Add( jChart[chart.Columns.CHTNUM], jChartAccess[chartaccess.Columns.CHTNUM],
                Operator.Equal, Connector.And );
            joinChartAccessJoinClause.Condition.Add( jChartAccess[chartaccess.Columns.USERNUM], this.Session.User.ID, Operator.Equal, Connector.And );
            Join joinConsultingPhysicianJoinClause = new Join( joinChartAccessJoinClause, jConsultingPhysician, JoinType.Inner );
            joinConsultingPhysicianJoinClause.Condition.Add( jChart[chart.Columns.CHTNUM], jConsultingPhysician[consltphysacc.Columns.CHTNUM],
                Operator.Equal, Connector.And );
            joinConsultingPhysicianJoinClause.Condition.Add( jConsultingPhysician[consltphysacc.Columns.CONSULTPHYSNUM], this.Session.User.ID, Operator.Equal, Connector.And );

            return joinConsultingPhysicianJoinClause;
        }

        /// <summary>
        /// Appends, as one AND term: VIPFLAG = 0, OR a VIP chart whose attending, admitting or
        /// primary care physician is the user, OR a VIP chart with an unexpired consulting grant
        /// for the user, OR a VIP chart with an unexpired access grant. The extension, chartaccess
        /// and consulting tables must be in the join. A chart whose VIPFLAG is neither 0 nor 1
        /// matches no branch.
        /// </summary>
        protected void AddVIPChartAccessConstraint( JoinWhereClause joinWhereClause, JoinTable jChart, JoinTable jChartExtension, JoinTable jChartAccess, JoinTable jConsultingPhysician )
        {
            JoinWhereClause jWhereClause = new JoinWhereClause();

            jWhereClause.Add( jChart[chart.Columns.VIPFLAG], 0 ); //Not VIP
            
            JoinWhereClause jWhereVIPFlagClause = new JoinWhereClause();
            jWhereVIPFlagClause.Add( jChart[chart.Columns.VIPFLAG], 1 );

            JoinWhereClause jWhereSufficientFieldConstraintsClause = new JoinWhereClause();
            jWhereSufficientFieldConstraintsClause.Add( jChart[chart.Columns.ATTENDPHYSNUM], this.Session.User.ID );
            jWhereSufficientFieldConstraintsClause.Add( jChart[chart.Columns.ADMITPHYSNUM], this.Session.User.ID, Connector.Or );
            jWhereSufficientFieldConstraintsClause.Add( jChartExtension[chtextension.Columns.PRIMCAREPHYSNUM], this.Session.User.ID, Connector.Or );

            // Nesting the three physician tests inside the VIP clause keeps their ORs from leaking
            // out. A VIP chart where the user is only the admitting physician passes through this
            // branch.
            jWhereVIPFlagClause.Add( jWhereSufficientFieldConstraintsClause, Connector.And );

            jWhereClause.Add( jWhereVIPFlagClause, Connector.Or );

            JoinWhereClause jWhereConsultingPhysicianClause = new JoinWhereClause();
            jWhereConsultingPhysicianClause.Add( jChart[chart.Columns.VIPFLAG], 1, Connector.And );
            jWhereConsultingPhysicianClause.Add( jConsultingPhysician[consltphysacc.Columns.CONSULTPHYSNUM], this.Session.User.ID, Connector.And );
            jWhereConsultingPhysicianClause.Add( jConsultingPhysician[consltphysacc.Columns.ACCESSEXPIREDATE], DateTime.Now, Operator.GreaterThan );

            jWhereClause.Add( jWhereConsultingPhysicianClause, Connector.Or );

            JoinWhereClause jWhereChartAccessClause = new JoinWhereClause();
            jWhereChartAccessClause.Add( jChart[chart.Columns.VIPFLAG], 1 );
            jWhereChartAccessClause.Add( jChartAccess[chartaccess.Columns.USERNUM], this.Session.User.ID, Connector.And );
            jWhereChartAccessClause.Add( jChartAccess[chartaccess.Columns.ACCESSEXPIREDATE], DateTime.Now, Operator.GreaterThan );

            jWhereClause.Add( jWhereChartAccessClause, Connector.Or );

            // Added as a single nested clause, so the ORs inside can't widen the other filters
            // already in joinWhereClause.
            joinWhereClause.Add( jWhereClause, Connector.And );
        }

        /// <summary>
        /// Here 0 in the user-number column is what the NotAssigned case tests for. Any enum value
        /// other than the three handled returns without adding a term.
        /// </summary>
        protected void AddAssignedFilterConstraint( JoinWhereClause joinWhereClause, JoinColumn usernumColumn,
            AssignedFilter assignedFilter )
        {
            switch( assignedFilter )
            {
                case AssignedFilter.NotAssignedOrAssignedToUser:
                    {
                        JoinWhereClause jwc = new JoinWhereClause();
                        jwc.Add( usernumColumn, _session.User.ID, Connector.Or );
                        jwc.Add( usernumColumn, 0, Connector.Or );
                        // Wrapping the pair in its own clause keeps the OR between "this user" and
                        // 0 inside parentheses instead of loosening the caller's other terms.
                        joinWhereClause.Add( jwc );
                    }
                    break;
                case AssignedFilter.AssignedToUser:
                    {
                        joinWhereClause.Add( usernumColumn, _session.User.ID );
                    }
                    break;
                case AssignedFilter.NotAssigned:
                    {
                        joinWhereClause.Add( usernumColumn, 0 );
                    }
                    break;
                default:
                    {
                        return;
                    }
            }
        }

        /// <summary>
        /// A value of -2 adds no term at all; any other value, 0 included, becomes an equality test
        /// on PHYSUSERNUM.
        /// </summary>
        protected static void addAssignedPhysicianConstraint( JoinWhereClause joinWhereClause, JoinTable jChartAnalysis,
            long assignedPhysicianID )
        {
            if( assignedPhysicianID == -2 )
            {
                return;
            }

            joinWhereClause.Add( jChartAnalysis[chartanalysis.Columns.PHYSUSERNUM], assignedPhysicianID );
        }

        /// <summary>
        /// The long is either a DropDownOptionType value or a real ID. Assigned gives column
        /// &lt;&gt; 0, Unassigned gives column = 0, All and Select add nothing, and anything else
        /// is matched exactly. An ID numerically equal to one of those members' values is read as
        /// that option.
        /// </summary>
        protected static void addDropDownValueConstraint( JoinWhereClause joinWhereClause, JoinColumn joinColumn, long value )
        {
            switch( (DropDownOptionType)value )
            {
                case DropDownOptionType.Assigned:
                    {
                        joinWhereClause.Add( joinColumn, 0, Operator.NotEqual );
                    }
                    break;
                case DropDownOptionType.Unassigned:
                    {
                        joinWhereClause.Add( joinColumn, 0 );
                    }
                    break;
                case DropDownOptionType.All:
                case DropDownOptionType.Select:
                    {
                        break;
                    }
                default:
                    {
                        joinWhereClause.Add( joinColumn, value );
                        break;
                    }
            }
        }

        protected static void addDefciencyStatusConstraint( JoinWhereClause joinWhereClause, JoinTable jDocumentDeficiency,
            JoinTable jChartDeficiency, DeficiencyStatus status )
        {
            JoinWhereClause statusWhereClause = new JoinWhereClause();
            // Convert.ToInt64 yields the enum's underlying number. A chart passes if either its
            // document deficiency or its chart deficiency has the status, so both deficiency joins
            // must be present.
            statusWhereClause.Add( jDocumentDeficiency[docdeficiency.Columns.DFCYSTATUS], Convert.ToInt64( status ), Connector.Or );
            statusWhereClause.Add( jChartDeficiency[chartdeficiency.Columns.DFCYSTATUS], Convert.ToInt64( status ), Connector.Or );
            joinWhereClause.Add( statusWhereClause, Connector.And );
            
        }

        /// <summary>
        /// When the user is authorized for as many facilities as exist, no term is added. Otherwise
        /// an empty authorization list restricts to FACILITYNUM = 0, and a list with IDs 3 and 7
        /// adds (FACILITYNUM = 3 OR FACILITYNUM = 7) as one AND term.
        /// </summary>
        protected void AddFacilityConstraint( JoinWhereClause joinWhereClause, JoinTable jChart )
        {
            MedicalFacilityList authedFacilities = MedicalFacility.GetAuthorizedFacilities( _session );

            // Compares counts only, so this assumes the authorized list is drawn from the same
            // facilities as GetMedicalFacilities for this data source.
            if ( MedicalFacility.GetMedicalFacilities( _session.DataSourceName ).Count != authedFacilities.Count )
            {
                if ( authedFacilities.IsEmpty )
                {
                    joinWhereClause.Add( jChart[ chart.Columns.FACILITYNUM ], 0 );
                }
                else
                {
                    JoinWhereClause fWhereClause = new JoinWhereClause();

                    foreach ( MedicalFacility f in authedFacilities )
                    {
                        fWhereClause.Add( jChart[ chart.Columns.FACILITYNUM ], f.ID, Connector.Or );
                    }

                    joinWhereClause.Add( fWhereClause, Connector.And );
                }
            }            
        }

        protected static void addMRControlSysConstraint( JoinWhereClause joinWhereClause, JoinTable jChart )
        {
            // The enum member is cast to long so it is compared as the column's numeric value.
            joinWhereClause.Add( jChart[chart.Columns.MRCONTROLSYS], (long)MedicalControlSystem.MRMS );
        }

        /// <summary>
        /// Reads the settings on every call rather than using a cache. An empty assigned-unit list
        /// adds no term, unlike AddFacilityConstraint, which narrows to facility 0 when the user
        /// has no facilities.
        /// </summary>
        protected void AddUnitConstraint( JoinWhereClause joinWhereClause, JoinTable jChart )
        {
            MedicalSystemSettings settings = MedicalSystemSettings.GetMedicalSystemSettings( _session.DataSourceName );

            if ( settings.EnableUnitBasedSecurity )
            {
                MedicalUnitList assignedUnits = MedicalUnit.GetAssignedMedicalUnits( _session );
                if ( !assignedUnits.IsEmpty )
                {
                    JoinWhereClause u = new JoinWhereClause();
                    foreach ( MedicalUnit assignedUnit in assignedUnits )
                    {
                        // Each unit adds an OR test on DEFUNITNUM, and the whole group joins the
                        // caller's clause as one AND term.
                        u.Add( jChart[ chart.Columns.DEFUNITNUM ], assignedUnit.ID, Connector.Or );
                    }
                    joinWhereClause.Add( u, Connector.And );
                }                
            }
        }

        /// <summary>
        /// Each set property adds one term, and null or empty properties are skipped, so empty
        /// properties give an empty clause. String fields use LIKE when HasWildcard finds a
        /// wildcard and exact equality otherwise.
        /// </summary>
        protected static JoinWhereClause getSearchFieldConstraints( ChartSearchProperties properties, JoinTable jChart,
            JoinTable jChartExtension, JoinTable jMedRecHistory, JoinTable jDiagnosis, JoinTable jProcedure,
            JoinTable jConsultPhysicianAccess )
        {
            JoinWhereClause joinWhereClause = new JoinWhereClause();

            if ( properties.AdmitDateFrom != null )
            {
                // The from-bound is strictly greater-than, so an admission exactly at
                // AdmitDateFrom is excluded. The date-of-birth and discharge from-bounds below
                // behave the same way.
                joinWhereClause.Add( jChart[chart.Columns.ADMITDATE], properties.AdmitDateFrom.Value, Operator.GreaterThan );
            }

            if ( properties.AdmitDateTo != null )
            {
                // Adding one day and using strict less-than takes in the whole To day. If To is
                // day D at midnight, the test is < D+1 at midnight, so D at 23:59 matches. If To
                // carries a time of day, the window runs a full day past that time.
                DateTime admitDateTo = properties.AdmitDateTo.Value.AddDays( 1 );
                joinWhereClause.Add( jChart[chart.Columns.ADMITDATE], admitDateTo, Operator.LessThan );
            }

            if ( !StringUtils.IsNullOrEmpty( properties.AdmitSource ) )
            {
                // The value is passed to LIKE exactly as given, so the wildcard characters must
                // already be ones the database understands.
                if ( AbstractSearchProperties.HasWildcard( properties.AdmitSource ) )
                {
                    joinWhereClause.Add( jChartExtension[chtextension.Columns.ADMITSRC], properties.AdmitSource,
                        Operator.Like );
                }
                else
                {
                    joinWhereClause.Add( jChartExtension[chtextension.Columns.ADMITSRC], properties.AdmitSource );
                }
            }

            if ( properties.AdmittingPhysicianID != null )
            {
                joinWhereClause.Add( jChart[chart.Columns.ADMITPHYSNUM],
                    properties.AdmittingPhysicianID.Value );
            }

            if ( properties.AdmitTypeID != null )
            {
                joinWhereClause.Add( jChart[chart.Columns.ADMITTYPENUM],
                    properties.AdmitTypeID.Value );
            }

            if ( properties.AttendingPhysicianID != null )
            {
                joinWhereClause.Add( jChart[chart.Columns.ATTENDPHYSNUM],
                    properties.AttendingPhysicianID.Value );
            }

            // ChartID matches the numeric key CHTNUM, while ChartIDNumber below matches
            // CHTIDNUMBER and allows wildcards.
            if ( properties.ChartID != null )
            {
                joinWhereClause.Add( jChart[chart.Columns.CHTNUM],
                    properties.ChartID.Value );
            }
            if ( !StringUtils.IsNullOrEmpty( properties.ChartIDNumber ) )
            {
                if ( AbstractSearchProperties.HasWildcard( properties.ChartIDNumber ) )
                {
                    joinWhereClause.Add( jChart[ chart.Columns.CHTIDNUMBER ],
                        properties.ChartIDNumber,
                        Operator.Like );
                }
                else
                {
                    joinWhereClause.Add( jChart[ chart.Columns.CHTIDNUMBER ],
                        properties.ChartIDNumber );
                }
            }

            // Refers to the consulting table, so callers must have joined it. All three query
            // builders here do so whenever this property has a value.
            if ( properties.ConsultingPhysicianID != null )
            {
                joinWhereClause.Add( jConsultPhysicianAccess[consltphysacc.Columns.CONSULTPHYSNUM],
                    properties.ConsultingPhysicianID.Value );
            }

            if ( properties.DateOfBirth != null )
            {
                // An exact DateTime match, so the stored value and the property must agree on any
                // time-of-day part.
                joinWhereClause.Add( jChart[chart.Columns.PTDOB],
                    properties.DateOfBirth.Value );
            }

            if ( properties.DepartmentID != null )
            {
                joinWhereClause.Add( jChart[chart.Columns.DPTNUM],
                    properties.DepartmentID.Value );
            }

            // Filters the caller's diagnosis table, which is only in the join when this same
            // property is non-empty.
            if ( !StringUtils.IsNullOrEmpty( properties.DiagnosisCode ) )
            {
                if ( AbstractSearchProperties.HasWildcard( properties.DiagnosisCode ) )
                {
                    joinWhereClause.Add( jDiagnosis[diagnosis.Columns.DIAGCODE],
                        properties.DiagnosisCode,
                        Operator.Like );
                }
                else
                {
                    joinWhereClause.Add( jDiagnosis[diagnosis.Columns.DIAGCODE],
                        properties.DiagnosisCode );
                }
            }

            if ( properties.DischargeDateFrom != null )
            {
                joinWhereClause.Add( jChart[chart.Columns.DISCHARGEDATE],
                    properties.DischargeDateFrom.Value, Operator.GreaterThan );
            }

            if ( properties.DischargeDateTo != null )
            {
                // Same one-day extension as AdmitDateTo, so the whole DischargeDateTo day is
                // included.
                DateTime dischargeDateTo = properties.DischargeDateTo.Value.AddDays( 1 );
                joinWhereClause.Add( jChart[chart.Columns.DISCHARGEDATE],
                    dischargeDateTo, Operator.LessThan );
            }

            if ( properties.DOBFrom != null )
            {
                joinWhereClause.Add( jChart[chart.Columns.PTDOB],
                    properties.DOBFrom.Value, Operator.GreaterThan );
            }

            if ( properties.DOBTo != null )
            {
                // Same one-day extension, making the date-of-birth range inclusive of the DOBTo
                // day.
                DateTime dOBTo = properties.DOBTo.Value.AddDays( 1 );
                joinWhereClause.Add( jChart[chart.Columns.PTDOB],
                    dOBTo, Operator.LessThan );
            }

            // FacilityID is applied regardless of the facility security constraint. In the
            // facility-restricted ad hoc query both terms must hold.
            if ( properties.FacilityID != null )
            {
                joinWhereClause.Add( jChart[ chart.Columns.FACILITYNUM ],
                    properties.FacilityID.Value );
            }

            if ( !StringUtils.IsNullOrEmpty( properties.FinancialClass ) )
            {
                if ( AbstractSearchProperties.HasWildcard( properties.FinancialClass ) )
                {
                    joinWhereClause.Add( jChartExtension[chtextension.Columns.FINANCIALCLASS],
                        properties.FinancialClass, Operator.Like );
                }
                else
                {
                    joinWhereClause.Add( jChartExtension[chtextension.Columns.FINANCIALCLASS],
                        properties.FinancialClass );
                }
            }

            if ( !StringUtils.IsNullOrEmpty( properties.FirstName ) )
            {
                if ( AbstractSearchProperties.HasWildcard( properties.FirstName ) )
                {
                    joinWhereClause.Add( jChart[chart.Columns.PTFIRSTNAME],
                        properties.FirstName,
                        Operator.Like );
                }
                else
                {
                    joinWhereClause.Add( jChart[chart.Columns.PTFIRSTNAME],
                        properties.FirstName );
                }
            }

            if ( !StringUtils.IsNullOrEmpty( properties.LastName ) )
            {
                if ( AbstractSearchProperties.HasWildcard( properties.LastName ) )
                {
                    joinWhereClause.Add( jChart[chart.Columns.PTLASTNAME],
                        properties.LastName,
                        Operator.Like );
                }
                else
                {
                    joinWhereClause.Add( jChart[chart.Columns.PTLASTNAME],
                        properties.LastName );
                }
            }

            if ( properties.MasterPatientIndexID != null )
            {
                joinWhereClause.Add( jChart[chart.Columns.MPINUM],
                    properties.MasterPatientIndexID.Value );
            }
            if ( !StringUtils.IsNullOrEmpty( properties.MasterPatientIndexNumber ) )
            {
                if ( AbstractSearchProperties.HasWildcard( properties.MasterPatientIndexNumber ) )
                {
                    joinWhereClause.Add( jChart[chart.Columns.MPINUMBER],
                        properties.MasterPatientIndexNumber,
                        Operator.Like );
                }
                else
                {
                    joinWhereClause.Add( jChart[chart.Columns.MPINUMBER],
                        properties.MasterPatientIndexNumber );
                }
            }

            if ( properties.MedicalRecordID != null )
            {
                joinWhereClause.Add( jChart[chart.Columns.MRNUM],
                    properties.MedicalRecordID.Value );
            }
            if ( !StringUtils.IsNullOrEmpty( properties.MedicalRecordNumber ) )
            {
                if ( AbstractSearchProperties.HasWildcard( properties.MedicalRecordNumber ) )
                {
                    joinWhereClause.Add( jChart[chart.Columns.MEDRECNUMBER],
                        properties.MedicalRecordNumber,
                        Operator.Like );
                }
                else
                {
                    joinWhereClause.Add( jChart[chart.Columns.MEDRECNUMBER],
                        properties.MedicalRecordNumber );
                }
            }
            // Filters the history table, which is joined on MRNUM only when this property is
            // non-empty; the join test and this test are the same.
            if ( !StringUtils.IsNullOrEmpty( properties.MedicalRecordNumberOld ) )
            {
                if ( AbstractSearchProperties.HasWildcard( properties.MedicalRecordNumberOld ) )
                {
                    joinWhereClause.Add( jMedRecHistory[medrechistory.Columns.PREVMEDREC],
                        properties.MedicalRecordNumberOld,
                        Operator.Like );
                }
                else
                {
                    joinWhereClause.Add( jMedRecHistory[medrechistory.Columns.PREVMEDREC],
                        properties.MedicalRecordNumberOld );
                }
            }

            if ( properties.PayorID != null )
            {
                joinWhereClause.Add( jChartExtension[chtextension.Columns.MEDPAYORNUM],
                    properties.PayorID.Value );
            }

            if ( properties.PrimaryCarePhysicianID != null )
            {
                joinWhereClause.Add( jChartExtension[chtextension.Columns.PRIMCAREPHYSNUM],
                    properties.PrimaryCarePhysicianID.Value );
            }

            // Filters the caller's procedure table, joined through chtxprocedure only when
            // ProcedureCode is non-empty.
            if ( !StringUtils.IsNullOrEmpty( properties.ProcedureCode ) )
            {
                if ( AbstractSearchProperties.HasWildcard( properties.ProcedureCode ) )
                {
                    joinWhereClause.Add( jProcedure[medprocedure.Columns.MEDPROCCODE],
                        properties.ProcedureCode, Operator.Like );
                }
                else
                {
                    joinWhereClause.Add( jProcedure[medprocedure.Columns.MEDPROCCODE],
                        properties.ProcedureCode );
                }
            }

            if ( properties.ReferringPhysicianID != null )
            {
                joinWhereClause.Add( jChartExtension[chtextension.Columns.REFERPHYSNUM],
                    properties.ReferringPhysicianID.Value );
            }

            // Always an exact match without the HasWildcard check, so any wildcard character in
            // the value is compared literally.
            if ( !StringUtils.IsNullOrEmpty( properties.SocialSecurityNumber ) )
            {
                joinWhereClause.Add( jChart[chart.Columns.PTSSN],
                    properties.SocialSecurityNumber );
            }

            if ( properties.ServiceID != null )
            {
                joinWhereClause.Add( jChartExtension[chtextension.Columns.MEDSERVICENUM],
                    properties.ServiceID.Value );
            }

            if ( properties.TotalCharges != null )
            {
                // The operator comes from casting TotalChargesOperator straight to Operator, so
                // its numbers must line up with Operator's members.
                Operator op = (Operator)properties.TotalChargesOperator;
                // The amount is passed as a string from Convert.ToString, which formats with the
                // current thread culture.
                joinWhereClause.Add( jChartExtension[chtextension.Columns.TOTALCHARGES],
                    Convert.ToString( properties.TotalCharges.Value ), op );
            }

            return joinWhereClause;
        }

        /// <summary>
        /// A fresh DataOperation per call. The distinct flag must match the one used for the list,
        /// or counts of joined rows and chart rows can differ.
        /// </summary>
        protected long GetChartCount( Join join, JoinWhereClause joinWhereClause, bool useDistinct )
        {
            DataOperation resultOp = this.NewDataOperation();
            resultOp.UseDistinct = useDistinct;

            return resultOp.SelectCount( join, joinWhereClause );
        }

        /// <summary>
        /// Three-argument calls bind to this overload rather than the next one, giving an empty
        /// order clause and 0 for the maximum.
        /// </summary>
        protected ChartList GetChartList( Join join, JoinWhereClause joinWhereClause, bool useDistinct )
        {
            return GetChartList(join, joinWhereClause, new JoinOrderClause(), useDistinct, 0);
        }

        /// <summary>
        /// Used by GetAdHocCharts to pass MaximumSearchResults; with the default 0 it behaves like
        /// the overload above.
        /// </summary>
        protected ChartList GetChartList(Join join, JoinWhereClause joinWhereClause, bool useDistinct, long maximumSearchResults = 0)
        {
            return GetChartList(join, joinWhereClause, new JoinOrderClause(), useDistinct, maximumSearchResults);
        }

        protected ChartList GetChartList(Join join, JoinWhereClause joinWhereClause, JoinOrderClause joinOrderClause,
            bool useDistinct, long maximumSearchResults = 0)
        {
            // Each list query gets its own DataOperation so the distinct flag set here doesn't
            // carry over to other queries.
            DataOperation resultOp = this.NewDataOperation();
            resultOp.UseDistinct = useDistinct;

            return resultOp.SelectList<ChartList>(join, joinWhereClause, joinOrderClause, maximumSearchResults);
        }

        /// <summary>
        /// Unlike GetChartList, this takes no result limit and returns a ChartResults from
        /// CreateResults, with the same distinct handling.
        /// </summary>
        internal ChartResults GetChartResults(Join join, JoinWhereClause joinWhereClause, JoinOrderClause joinOrderClause,
            bool useDistinct)
        {
            DataOperation resultOp = this.NewDataOperation();
            resultOp.UseDistinct = useDistinct;

            return resultOp.CreateResults<ChartResults>(join, joinWhereClause, joinOrderClause);
        }

        /// <summary>
        /// Runs five queries: ad hoc list and count, user-access list and count, and the consulting
        /// list. The ad hoc query carries the facility constraint, since this path only runs with
        /// it enabled. The other two don't, and only the ad hoc list passes MaximumSearchResults.
        /// </summary>
        protected ChartList GetFacilityRestrictedCharts(ChartSearchProperties properties, out long actualResultsCount)
        {
            // Get all the Adhoc charts (doesn't include EDIS)
            ChartList charts = GetAdHocCharts(properties);

            long adHocChartCount = GetAdHocChartCount(properties);

            //Get all the VIP Charts where I am explicitly granted access - don't worry about facility right now
            ChartList vipCharts = GetChartsForUserAccessGranted(properties);

            long vipChartCount = GetChartCountForUserAccessGranted(properties);

           //Get all the remaining charts where I am listed as the consulting physician - don't worry about facility right now
            ChartList consultingCharts = GetChartsForConsultPhysicianAccessGranted(properties);
            // The consulting total is counted in the loop below rather than by a count query, so
            // it only includes charts actually appended.
            long consultingChartCount = 0;

            // Add the VIP charts to all the Adhoc charts
            charts.AddRange(vipCharts);

            foreach ( Chart chart in consultingCharts )
            {
                // Find by chart ID skips consulting charts already in the list. With three
                // consulting charts, one already present, two are added and two are counted.
                if ( charts.Find( chart.ID ) == null )
                {
                    charts.Add( chart );

                    ++consultingChartCount;
                }
            }

            // The total adds the three counts. With 10 ad hoc, 2 access-granted and 2 new
            // consulting charts, actualResultsCount is 14.
            actualResultsCount = adHocChartCount
                                    + vipChartCount
                                    + consultingChartCount;

            return charts;
        }

        /// <summary>
        /// Hands the stored session to the session state. When the data-source-name constructor was
        /// used, _session is null and SessionObject is left unset.
        /// </summary>
        protected internal override void OnSessionAttach(ISessionState obj)
        {
            if (_session != null)
            {
                obj.SessionObject = _session;
            }
        }
    }
}
