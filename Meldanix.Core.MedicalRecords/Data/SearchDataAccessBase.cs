/*
 * Builds and runs chart search queries for medical records. Static helpers chain joins outward
 * from the chart table, and instance helpers add where-clause groups for VIP access, assignment,
 * facility, unit and user-entered search fields. A subclass builds a join chain starting at a
 * chart JoinTable, collects its constraints into one JoinWhereClause, then passes both to the
 * count, list or results methods, each of which opens a new DataOperation. The session given at
 * construction is the shared state: its user ID feeds the security clauses, and its data source
 * name selects the system settings for case folding, result limits and unit security. A join
 * helper that takes a previous join expects that chain to already hold the tables its conditions
 * reference.
 */
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Text;
using Meldanix;
using FenteLor;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Search.SearchFields;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Common.MedicalRecords;

namespace Meldanix.Core.MedicalRecords.Data
{
    /// <summary>
    /// Subclasses supply CanSearch and may turn off merged-number lookups through
    /// EnableMergedQueries; everything else here is shared query building and execution.
    /// </summary>
    internal abstract class SearchDataAccessBase : DataAccessBase
    {
        /// <summary>
        /// This constructor leaves Session null. On an instance built this way, MaxResultsAllowed,
        /// the settings properties, the user-based security constraints and any field constraint
        /// that reads a value or settings throw a NullReferenceException.
        /// </summary>
        protected SearchDataAccessBase(string datasourceName)
            : base(datasourceName)
        {
        }

        /// <summary>
        /// This constructor keeps the session; settings-based members read Session and need this
        /// constructor.
        /// </summary>
        protected SearchDataAccessBase(Session session)
            : base(session.DataSourceName)
        {
            // The setter is private, so the session fixed here stays for the life of the instance,
            // and every user-scoped clause it builds uses the same user ID.
            Session = session;
        }

        protected Session Session { get; private set; }

        protected abstract bool CanSearch { get; }

        /// <summary>
        /// Null means the limit has not been loaded yet. Once it holds a value, whether from
        /// settings or from the setter, settings are not read again for this instance.
        /// </summary>
        private long? _maxresults;

        internal long MaxResultsAllowed
        {
            get
            {
                // The limit is read from system settings once and then cached; a set value
                // replaces it for this instance.
                if (!_maxresults.HasValue)
                {
                    // Settings are looked up by the session's data source name. Example: if the
                    // setting holds 500 on the first read, later reads return 500 even if the
                    // setting changes, until the setter replaces the value.
                    _maxresults = MedicalSystemSettings.GetMedicalSystemSettings(Session.DataSourceName).MaxChartSearchResultLimit;
                }
                return _maxresults.Value;
            }
            set
            {
                _maxresults = value;
            }
        }

        protected bool UseCaseInsensitiveSearchValues
        {
            // Unlike the result limit, this is not cached: settings are fetched on each read. The
            // number-field and text helpers read it inside their conversion lambdas, so it is read
            // per value converted.
            get { return MedicalSystemSettings.GetMedicalSystemSettings(Session.DataSourceName).EnableCaseInsensitiveChartFields; }
        }

        protected bool UseFacilityBasedSecurity
        {
            // Read fresh on each access. AddFacilityConstraint does not consult it, so a caller
            // that wants the facility filter to depend on this setting must check it before
            // calling.
            get { return MedicalSystemSettings.GetMedicalSystemSettings(Session.DataSourceName).EnableChartSearchFacilityBasedSecurity; }
        }

        /// <summary>
        /// Always false, so the MR control system filter is off unless a subclass works around it.
        /// </summary>
        protected static bool UseMRControlSysConstraint
        {
            get { return false; }
        }

        protected virtual bool EnableMergedQueries
        {
            // Governs the chart number, MRN and MPI constraints. When true, they also query merge
            // history and OR in the IDs it returns; a subclass that returns false gets only direct
            // matches on the number columns.
            get { return true; }
        }

        #region SQL Generation Methods

        #region Joins

        /// <summary>
        /// Inner joins to the service and payor tables leave out charts whose extension has no
        /// matching service or payor row.
        /// </summary>
        protected static Join getAdHocJoin(JoinTable jChart, JoinTable jChartExtension)
        {
            // Passing null as the previous join makes the chain start at the chart table, which is
            // the only case in which the chart's own columns are selected.
            return getAdHocJoin(null, jChart, jChartExtension);
        }

        protected static Join getAdHocJoin(Join leftPreviousJoin, JoinTable jChart, JoinTable jChartExtension)
        {
            Join joinLeft;
            if (leftPreviousJoin == null)
            {
                joinLeft = new Join(jChart, jChartExtension, JoinType.Inner);
                // Chart columns are selected only on the first join, so chaining onto an existing
                // join does not select them twice.
                joinLeft.AddSelectColumns(jChart.Columns);
            }
            else
            {
                // When chaining, the previous join must already contain jChart, because the
                // extension condition below compares chart numbers from both tables.
                joinLeft = new Join(leftPreviousJoin, jChartExtension, JoinType.Inner);
            }

            // These eight extension columns, plus the service and payor descriptions below, are
            // added to whatever columns the previous join already selects.
            joinLeft.AddSelectColumn(jChartExtension[chtextension.Columns.MEDPAYORNUM]);
            joinLeft.AddSelectColumn(jChartExtension[chtextension.Columns.MEDSERVICENUM]);
            joinLeft.AddSelectColumn(jChartExtension[chtextension.Columns.TOTALCHARGES]);
            joinLeft.AddSelectColumn(jChartExtension[chtextension.Columns.ADMITSRC]);
            joinLeft.AddSelectColumn(jChartExtension[chtextension.Columns.CHTDISPOSITION]);
            joinLeft.AddSelectColumn(jChartExtension[chtextension.Columns.FINANCIALCLASS]);
            joinLeft.AddSelectColumn(jChartExtension[chtextension.Columns.PRIMCAREPHYSNUM]);
            joinLeft.AddSelectColumn(jChartExtension[chtextension.Columns.REFERPHYSNUM]);

            joinLeft.Condition.Add(
                jChart[chart.Columns.CHTNUM],
                jChartExtension[chtextension.Columns.CHTNUM]);

            // The service and payor JoinTables are created here and the caller gets no reference
            // to them, so where clauses built elsewhere cannot name their columns through these
            // objects.
            JoinTable jMedserviceRight = new JoinTable(typeof(medservice));

            Join joinLeft2 = new Join(joinLeft, jMedserviceRight, JoinType.Inner);
            joinLeft2.AddSelectColumn(jMedserviceRight[medservice.Columns.MEDSERVICEDESC]);

            joinLeft2.Condition.Add(
                jChartExtension[chtextension.Columns.MEDSERVICENUM],
                jMedserviceRight[medservice.Columns.MEDSERVICENUM]);

            JoinTable jMedPayor = new JoinTable(typeof(medpayor));

            // The outermost join of the chain chart, extension, medservice, medpayor is returned,
            // so callers can keep chaining onto it and filter through the chart and extension
            // tables they passed in.
            Join join = new Join(joinLeft2, jMedPayor, JoinType.Inner);
            join.AddSelectColumn(jMedPayor[medpayor.Columns.MEDPAYORDESC]);

            join.Condition.Add(
                jChartExtension[chtextension.Columns.MEDPAYORNUM],
                jMedPayor[medpayor.Columns.MEDPAYORNUM]);

            return join;
        }

        /// <summary>
        /// Unlike getAdHocJoin, this selects no columns, so the caller adds the select list. Charts
        /// with no extension row are still dropped by the inner join.
        /// </summary>
        protected static Join getChartExtensionJoin(JoinTable jChart, JoinTable jChartExtension)
        {
            Join join = new Join(jChart, jChartExtension, JoinType.Inner);

            join.Condition.Add(
                jChart[chart.Columns.CHTNUM],
                jChartExtension[chtextension.Columns.CHTNUM]);

            return join;
        }

        /// <summary>
        /// The previous join must already contain jChartExtension, whose service number is compared
        /// here. No columns are selected, and a chart whose service number matches no medservice
        /// row is dropped by the inner join.
        /// </summary>
        protected static Join getMedServiceJoin(Join leftPreviousJoin, JoinTable jChartExtension)
        {
            JoinTable jMedserviceRight = new JoinTable(typeof(medservice));

            Join join = new Join(leftPreviousJoin, jMedserviceRight, JoinType.Inner);

            join.Condition.Add(
                jChartExtension[chtextension.Columns.MEDSERVICENUM],
                jMedserviceRight[medservice.Columns.MEDSERVICENUM]);

            return join;
        }

        /// <summary>
        /// Same shape as getMedServiceJoin but for the payor table: the previous join must contain
        /// jChartExtension, nothing is selected, and a payor number with no matching row drops the
        /// chart.
        /// </summary>
        protected static Join getPayorJoin(Join leftPreviousJoin, JoinTable jChartExtension)
        {
            JoinTable jMedPayor = new JoinTable(typeof(medpayor));

            Join join = new Join(leftPreviousJoin, jMedPayor, JoinType.Inner);

            join.Condition.Add(
                jChartExtension[chtextension.Columns.MEDPAYORNUM],
                jMedPayor[medpayor.Columns.MEDPAYORNUM]);

            return join;
        }

        /// <summary>
        /// The previous join must contain jChart. A chart with several analysis rows yields one
        /// result row per analysis row.
        /// </summary>
        protected static Join getChartAnalysisJoin(Join leftPreviousJoin, JoinTable jChart, JoinTable jChartAnalysis)
        {
            // An outer join, so charts without an analysis row are kept with null analysis
            // columns.
            Join join = new Join(leftPreviousJoin, jChartAnalysis, JoinType.LeftOuter);

            // The status column is aliased "qaType"; the reanalysis join uses the same alias.
            join.AddSelectColumn(jChartAnalysis[chartanalysis.Columns.CHTSTATUS], "qaType");
            // ANALYSTNUM and REANALYSTNUM keep their own column names; only the status column is
            // aliased.
            join.AddSelectColumn(jChartAnalysis[chartanalysis.Columns.ANALYSTNUM]);
            join.AddSelectColumn(jChartAnalysis[chartanalysis.Columns.REANALYSTNUM]);

            join.Condition.Add(
                jChart[chart.Columns.CHTNUM],
                jChartAnalysis[chartanalysis.Columns.CHTNUM],
                Operator.Equal);

            return join;
        }

        /// <summary>
        /// Differs from getChartAnalysisJoin only in leaving out ANALYSTNUM, so results from this
        /// join carry qaType and REANALYSTNUM but no analyst number.
        /// </summary>
        protected static Join getChartReanalysisJoin(Join leftPreviousJoin, JoinTable jChart, JoinTable jChartAnalysis)
        {
            Join join = new Join(leftPreviousJoin, jChartAnalysis, JoinType.LeftOuter);

            join.AddSelectColumn(jChartAnalysis[chartanalysis.Columns.CHTSTATUS], "qaType");
            join.AddSelectColumn(jChartAnalysis[chartanalysis.Columns.REANALYSTNUM]);

            join.Condition.Add(
                jChart[chart.Columns.CHTNUM],
                jChartAnalysis[chartanalysis.Columns.CHTNUM],
                Operator.Equal);

            return join;
        }

        /// <summary>
        /// jDiagnosis comes from the caller so the same table object can be passed to
        /// GetSearchFieldConstraints, whose diagnosis code filter names its DIAGCODE column. The
        /// linking chtxdiagnosis table is created here, and only its DIAGNUM is selected.
        /// </summary>
        protected static Join getDiagnosisJoin(Join leftPreviousJoin, JoinTable jChart, JoinTable jDiagnosis)
        {
            JoinTable jChartDiagnosis = new JoinTable(typeof(chtxdiagnosis));
            // Inner joins keep only charts with at least one diagnosis, and a chart with several
            // appears once per diagnosis.
            Join joinChartDiagnosis = new Join(leftPreviousJoin, jChartDiagnosis, JoinType.Inner);
            joinChartDiagnosis.AddSelectColumn(jChartDiagnosis[chtxdiagnosis.Columns.DIAGNUM]);

            joinChartDiagnosis.Condition.Add(
                jChart[chart.Columns.CHTNUM],
                jChartDiagnosis[chtxdiagnosis.Columns.CHTNUM],
                Operator.Equal);

            // The second inner join resolves each linked DIAGNUM to a diagnosis row; a link whose
            // number has no diagnosis row removes that result row.
            Join join = new Join(joinChartDiagnosis, jDiagnosis, JoinType.Inner);
            join.AddSelectColumn(jDiagnosis[diagnosis.Columns.DIAGDESC]);

            join.Condition.Add(
                jChartDiagnosis[chtxdiagnosis.Columns.DIAGNUM],
                jDiagnosis[diagnosis.Columns.DIAGNUM]);

            return join;
        }

        protected static Join getChartNoteJoin(Join leftPreviousJoin, JoinTable jChart, JoinTable jChartNote)
        {
            // No columns are selected, so this join only widens what the where clause can test. A
            // chart with several coding notes appears once per note, and a chart with none keeps
            // one row with null note columns.
            Join join = new Join(leftPreviousJoin, jChartNote, JoinType.LeftOuter);

            join.Condition.Add(
                jChart[chart.Columns.CHTNUM],
                jChartNote[codingnote.Columns.CHTNUM],
                Operator.Equal);

            return join;
        }

        protected static Join getConsultPhysicianAccessJoin(Join leftPreviousJoin, JoinTable jChart, JoinTable jConsultPhysicianAccess)
        {
            // This inner join has no user condition. Charts with no consulting physician row are
            // dropped, and a chart with several such rows appears once per row.
            // GetSearchFieldConstraints filters CONSULTPHYSNUM on the table passed here.
            Join join = new Join(leftPreviousJoin, jConsultPhysicianAccess, JoinType.Inner);

            join.Condition.Add(
                jChart[chart.Columns.CHTNUM],
                jConsultPhysicianAccess[consltphysacc.Columns.CHTNUM],
                Operator.Equal);

            return join;
        }

        protected static Join getProcedureJoin(Join leftPreviousJoin, JoinTable jChart, JoinTable jProcedure)
        {
            JoinTable jChartProcedure = new JoinTable(typeof(chtxprocedure));
            // As with diagnoses, charts without a procedure are dropped and charts with several
            // are repeated.
            Join joinChartProcedure = new Join(leftPreviousJoin, jChartProcedure, JoinType.Inner);
            joinChartProcedure.AddSelectColumn(jChartProcedure[chtxprocedure.Columns.MEDPROCNUM]);

            joinChartProcedure.Condition.Add(
                jChart[chart.Columns.CHTNUM],
                jChartProcedure[chtxprocedure.Columns.CHTNUM]);

            // jProcedure comes from the caller so the procedure code filter in
            // GetSearchFieldConstraints can name its MEDPROCCODE column on the same table object.
            Join join = new Join(joinChartProcedure, jProcedure, JoinType.Inner);
            join.AddSelectColumn(jProcedure[medprocedure.Columns.MEDPROCDESC]);

            join.Condition.Add(
                jChartProcedure[chtxprocedure.Columns.MEDPROCNUM],
                jProcedure[medprocedure.Columns.MEDPROCNUM]);

            return join;
        }

        protected static Join getDocumentWorkflowItemJoin(Join leftPreviousJoin, JoinTable jChart, JoinTable jWorkflowItem)
        {
            // This link goes through the chart's WFITEMNUM column to ITEMNUM rather than through
            // the chart number, so a chart whose WFITEMNUM has no itemlc row keeps null workflow
            // columns.
            Join join = new Join(leftPreviousJoin, jWorkflowItem, JoinType.LeftOuter);

            join.Condition.Add(
                jChart[chart.Columns.WFITEMNUM],
                jWorkflowItem[itemlc.Columns.ITEMNUM]);

            return join;
        }

        protected static Join getChartWorkflowItemJoin(Join leftPreviousJoin, JoinTable jChart, JoinTable jWorkflowItem)
        {
            // Here the workflow table's CONTENTNUM is matched to the chart number, and several
            // workflow rows for one chart give one result row each.
            Join join = new Join(leftPreviousJoin, jWorkflowItem, JoinType.LeftOuter);

            join.Condition.Add(
                jChart[chart.Columns.CHTNUM],
                jWorkflowItem[workitemlc.Columns.CONTENTNUM]);

            return join;
        }

        protected static Join getLooseSheetsJoin(Join leftPreviousJoin, JoinTable jChart, JoinTable jChartXItemData)
        {
            // Built the same way as getChartxItemDataJoin, and paired with
            // addLooseSheetsConstraint. The join is outer, but that constraint's equality test on
            // ANALYSISSTATUS rejects the null rows, so charts with no item data drop out once the
            // constraint is applied.
            Join join = new Join(leftPreviousJoin, jChartXItemData, JoinType.LeftOuter);

            join.Condition.Add(
                jChart[chart.Columns.CHTNUM],
                jChartXItemData[chartxitemdata.Columns.CHTNUM],
                Operator.Equal);

            return join;
        }

        protected static Join getChartDeficiencyJoin(Join leftPreviousJoin, JoinTable jChart, JoinTable jChartDeficiency)
        {
            // Inner join: only charts with at least one chart deficiency remain, repeated once per
            // deficiency row.
            Join join = new Join(leftPreviousJoin, jChartDeficiency, JoinType.Inner);

            join.Condition.Add(
                jChart[chart.Columns.CHTNUM],
                jChartDeficiency[chartdeficiency.Columns.CHTNUM],
                Operator.Equal);

            return join;
        }

        protected static Join getExternalChartDeficiencyJoin(Join leftPreviousJoin, JoinTable jChartDeficiency, JoinTable jExtDfcyData)
        {
            // The previous join must contain jChartDeficiency, so getChartDeficiencyJoin has to
            // come earlier in the chain. A deficiency with no extdfcydata row is dropped.
            Join join = new Join(leftPreviousJoin, jExtDfcyData, JoinType.Inner);

            join.Condition.Add(
                jChartDeficiency[chartdeficiency.Columns.DFCYNUM],
                jExtDfcyData[extdfcydata.Columns.DFCYNUM],
                Operator.Equal);

            join.AddSelectColumn(jExtDfcyData[extdfcydata.Columns.DFCYOBJECTNAME]);

            return join;
        }

        /// <summary>
        /// Same join as getLooseSheetsJoin but with no paired constraint, so charts without item
        /// data remain with null columns unless the caller filters on them.
        /// </summary>
        protected static Join getChartxItemDataJoin(Join leftPreviousJoin, JoinTable jChart, JoinTable jChartXItemData)
        {
            Join join = new Join(leftPreviousJoin, jChartXItemData, JoinType.LeftOuter);

            join.Condition.Add(
                jChart[chart.Columns.CHTNUM],
                jChartXItemData[chartxitemdata.Columns.CHTNUM],
                Operator.Equal);

            return join;
        }


        protected static Join getDocumentDeficiencyJoin(Join leftPreviousJoin, JoinTable jChart, JoinTable jDocumentDeficiency)
        {
            // Inner join on chart number: only charts with document deficiency rows remain, one
            // row per deficiency.
            Join join = new Join(leftPreviousJoin, jDocumentDeficiency, JoinType.Inner);

            join.Condition.Add(
                jChart[chart.Columns.CHTNUM],
                jDocumentDeficiency[docdeficiency.Columns.CHTNUM],
                Operator.Equal);

            return join;
        }

        protected static Join getDocumentDeficiencyChartXItemDataJoin(Join leftPreviousJoin, JoinTable jDocumentDeficiency, JoinTable jChartXItemData)
        {
            // The previous join must contain jDocumentDeficiency. Item data is matched by item
            // number rather than chart number, which ties each deficiency to its own item.
            Join join = new Join(leftPreviousJoin, jChartXItemData, JoinType.Inner);

            join.Condition.Add(
                jDocumentDeficiency[docdeficiency.Columns.ITEMNUM],
                jChartXItemData[chartxitemdata.Columns.ITEMNUM],
                Operator.Equal);

            return join;
        }

        /// <summary>
        /// The previous join must contain jChart. The six code flow columns are null for charts
        /// with no code flow row, and a chart with several rows appears once per row.
        /// </summary>
        protected static Join getChartCodeFlowJoin(Join leftPreviousJoin, JoinTable jChart, JoinTable jChartCodeFlow)
        {
            Join join = new Join(leftPreviousJoin, jChartCodeFlow, JoinType.LeftOuter);

            join.AddSelectColumn(jChartCodeFlow[chartcodeflow.Columns.CODINGFLOWNUM]);
            join.AddSelectColumn(jChartCodeFlow[chartcodeflow.Columns.CODINGQUEUENUM]);
            join.AddSelectColumn(jChartCodeFlow[chartcodeflow.Columns.ENTRYDATE]);
            join.AddSelectColumn(jChartCodeFlow[chartcodeflow.Columns.ISCOMPLETED]);
            join.AddSelectColumn(jChartCodeFlow[chartcodeflow.Columns.USERNUM]);
            join.AddSelectColumn(jChartCodeFlow[chartcodeflow.Columns.STATENUM]);

            join.Condition.Add(
                jChart[chart.Columns.CHTNUM],
                jChartCodeFlow[chartcodeflow.Columns.CHTNUM],
                Operator.Equal);

            return join;
        }

        /// <summary>Gets the join to chart, chartaccess, and consltphysacc tables.</summary>
        /// <param name="leftPreviousJoin">The left previous join.</param>
        /// <param name="jChart">The j chart.</param>
        /// <param name="jChartAccess">The j chart access.</param>
        /// <param name="jConsultingPhysician">The j consulting physician.</param>
        /// <returns></returns>
        protected Join GetVIPChartAccessJoin(Join leftPreviousJoin, JoinTable jChart, JoinTable jChartAccess, JoinTable jConsultingPhysician)
        {
            // Inner joins drop charts with no access row for this user or no consulting physician
            // row, before the where clause is applied.
            Join chartAccessJoin = new Join(leftPreviousJoin, jChartAccess, JoinType.Inner);

            // Both conditions sit in the ON clause rather than the where clause. The join itself
            // removes other users' access grants, and it removes any chart that has no grant for
            // this user.
            chartAccessJoin.Condition.Add(
                jChart[chart.Columns.CHTNUM],
                jChartAccess[chartaccess.Columns.CHTNUM],
                Operator.Equal,
                Connector.And);
            chartAccessJoin.Condition.Add(
                jChartAccess[chartaccess.Columns.USERNUM],
                Session.User.ID,
                Operator.Equal,
                Connector.And);
            // This join has no user condition, so a chart with several consulting physicians
            // yields several rows. AddVIPChartAccessConstraint then tests CONSULTPHYSNUM against
            // the user on each row.
            Join consultingPhysicianJoin = new Join(chartAccessJoin, jConsultingPhysician, JoinType.Inner);

            consultingPhysicianJoin.Condition.Add(
                jChart[chart.Columns.CHTNUM],
                jConsultingPhysician[consltphysacc.Columns.CHTNUM],
                Operator.Equal,
                Connector.And);

            return consultingPhysicianJoin;
        }

        #endregion Joins

        #region WhereClauses

        /// <summary>Adds the where clause necessary to exclude any VIP charts.</summary>
        /// <param name="joinWhereClause">The join where clause.</param>
        /// <param name="jChart">The j chart.</param>
        /// <param name="jChartExtension">The j chart extension.</param>
        /// <param name="jChartAccess">The j chart access.</param>
        /// <param name="jConsultingPhysician">The j consulting physician.</param>
        protected void AddVIPChartAccessConstraint(
            JoinWhereClause joinWhereClause, JoinTable jChart, JoinTable jChartExtension, JoinTable jChartAccess, JoinTable jConsultingPhysician)
        {
            // Non-VIP charts pass; a VIP chart passes only if the user is its attending, admitting
            // or primary care physician, an unexpired consulting physician, or holds unexpired
            // access.
            JoinWhereClause vipChartAccessJoinClause = new JoinWhereClause();
            // Example with user 42: a chart with VIPFLAG 0 passes. VIPFLAG 1 with attending
            // physician 42 passes through the physician group. VIPFLAG 1 with consulting physician
            // 42 and an expiry date still ahead passes through the consulting group. A chart whose
            // VIPFLAG holds any value other than 0 or 1 matches none of the groups.
            vipChartAccessJoinClause.Add(jChart[chart.Columns.VIPFLAG], 0);

            JoinWhereClause isVipClause = new JoinWhereClause();
            isVipClause.Add(jChart[chart.Columns.VIPFLAG], 1);
            JoinWhereClause isUserAttendPhysOrAdmitPhysOrPrimCarePhygsNumClause = new JoinWhereClause();
            isUserAttendPhysOrAdmitPhysOrPrimCarePhygsNumClause.Add(jChart[chart.Columns.ATTENDPHYSNUM], Session.User.ID);
            isUserAttendPhysOrAdmitPhysOrPrimCarePhygsNumClause.Add(jChart[chart.Columns.ADMITPHYSNUM], Session.User.ID, Connector.Or);
            isUserAttendPhysOrAdmitPhysOrPrimCarePhygsNumClause.Add(jChartExtension[chtextension.Columns.PRIMCAREPHYSNUM], Session.User.ID, Connector.Or);
            // The three physician checks are nested in their own group so their ORs stay inside
            // the AND with the VIP flag.
            isVipClause.Add(isUserAttendPhysOrAdmitPhysOrPrimCarePhygsNumClause, Connector.And);

            vipChartAccessJoinClause.Add(isVipClause, Connector.Or);

            JoinWhereClause hasConsultPhysChartAccessOrIsConsultPhysClause = new JoinWhereClause();
            hasConsultPhysChartAccessOrIsConsultPhysClause.Add(
                jChart[chart.Columns.VIPFLAG],
                1,
                Connector.And);
            hasConsultPhysChartAccessOrIsConsultPhysClause.Add(
                jConsultingPhysician[consltphysacc.Columns.CONSULTPHYSNUM],
                Session.User.ID,
                Connector.And);
            // Access stays valid through the expiry moment itself, compared against the local
            // clock when the clause is built.
            hasConsultPhysChartAccessOrIsConsultPhysClause.Add(
                jConsultingPhysician[consltphysacc.Columns.ACCESSEXPIREDATE],
                DateTime.Now,
                Operator.GreaterThanEqual);

            vipChartAccessJoinClause.Add(hasConsultPhysChartAccessOrIsConsultPhysClause, Connector.Or);

            JoinWhereClause hasExpiringChartAccessClause = new JoinWhereClause();
            hasExpiringChartAccessClause.Add(
                jChart[chart.Columns.VIPFLAG],
                1);
            hasExpiringChartAccessClause.Add(
                jChartAccess[chartaccess.Columns.USERNUM],
                Session.User.ID,
                Connector.And);
            hasExpiringChartAccessClause.Add(
                jChartAccess[chartaccess.Columns.ACCESSEXPIREDATE],
                DateTime.Now,
                Operator.GreaterThanEqual);

            vipChartAccessJoinClause.Add(hasExpiringChartAccessClause, Connector.Or);

            // The finished group references jChartAccess and jConsultingPhysician, so the caller's
            // join must contain both, as GetVIPChartAccessJoin provides. The group is ANDed onto
            // whatever the caller's clause already holds.
            joinWhereClause.Add(vipChartAccessJoinClause, Connector.And);
        }

        protected void AddAssignedFilterConstraint(JoinWhereClause joinWhereClause,
                                                    JoinColumn usernumColumn, 
                                                    AssignedFilter assignedFilter)
        {
            // A value not listed in this switch adds nothing, leaving the search unfiltered by
            // assignment.
            switch (assignedFilter)
            {
                case AssignedFilter.AssignedToUser:

                    joinWhereClause.Add(usernumColumn, Session.User.ID);

                    break;
                case AssignedFilter.NotAssigned:

                    // User number 0 stands for no assignee, matching the combined branch below.
                    joinWhereClause.Add(usernumColumn, 0);

                    break;
                // Matches unassigned rows (user 0) and rows assigned to the current user.
                case AssignedFilter.NotAssignedOrAssignedToUser:
                    JoinWhereClause condition = new JoinWhereClause();
                    
                    condition.Add(usernumColumn, Session.User.ID, Connector.Or);
                    condition.Add(usernumColumn, 0, Connector.Or);

                    // Grouping keeps the two ORed terms apart from the caller's other terms.
                    // Example with user 42: (usernum = 42 OR usernum = 0).
                    joinWhereClause.Add(condition);

                    break;
            }
        }

        protected static void addDropDownValueConstraint(JoinWhereClause joinWhereClause, JoinColumn joinColumn, long value)
        {
            // The value is read as an option type first; Unassigned and Assigned stand for "zero"
            // and "non-zero" rather than an ID.
            DropDownOptionType dropDownOptionType = (DropDownOptionType) (int)value;

            switch (dropDownOptionType)
            {
                case DropDownOptionType.Unassigned:
                    // Example: the Unassigned option writes column = 0, and Assigned writes column
                    // <> 0, so any set ID matches Assigned.
                    joinWhereClause.Add(joinColumn, 0);
                    break;

                case DropDownOptionType.Assigned:
                        joinWhereClause.Add(joinColumn, 0,Operator.NotEqual);
                    break;

                default:
                    // This branch filters on the original long, not on the int cast, so an
                    // ordinary ID reaches the query unchanged. Example: 1234, equal to neither
                    // option, gives column = 1234.
                    joinWhereClause.Add(joinColumn, value);
                    break;
            }
        }

        /// <summary>
        /// Both jDocumentDeficiency and jChartDeficiency must be in the caller's join, as
        /// getDocumentDeficiencyJoin and getChartDeficiencyJoin provide, and the status enum is
        /// compared by its numeric value.
        /// </summary>
        protected static void addDeficiencyStatusConstraint(JoinWhereClause joinWhereClause, JoinTable jDocumentDeficiency, JoinTable jChartDeficiency, DeficiencyStatus status)
        {
            JoinWhereClause joinStatus = new JoinWhereClause();
            // A match on either the document or the chart deficiency status is enough.
            joinStatus.Add(jDocumentDeficiency[docdeficiency.Columns.DFCYSTATUS], Convert.ToInt64(status), Connector.Or);
            joinStatus.Add(jChartDeficiency[chartdeficiency.Columns.DFCYSTATUS], Convert.ToInt64(status), Connector.Or);
            
            joinWhereClause.Add(joinStatus, Connector.And);
        }

        protected void AddFacilityConstraint(JoinWhereClause joinWhereClause, JoinTable jChart)
        {
            // The authorized list comes from the session, and the full list comes from the data
            // source; only their counts are compared below.
            MedicalFacilityList authorizedFacilityList = MedicalFacility.GetAuthorizedFacilities(Session);

            // Only when the user lacks some facilities is a filter added; with every facility
            // authorized no facility term is written.
            if (MedicalFacility.GetMedicalFacilities(Session.DataSourceName).Count != authorizedFacilityList.Count)
            {
                // With no authorized facilities, facility 0 is used so that only charts with
                // facility 0 can match.
                if (authorizedFacilityList.IsEmpty)
                {
                    joinWhereClause.Add(jChart[chart.Columns.FACILITYNUM], 0);
                }
                else
                {
                    JoinWhereClause joinWhereFacility = new JoinWhereClause();

                    // Example: five facilities exist and the user is authorized for IDs 2, 4 and
                    // 7. The counts differ, so (FACILITYNUM = 2 OR FACILITYNUM = 4 OR FACILITYNUM
                    // = 7) is ANDed into the where clause.
                    foreach (MedicalFacility medicalFacility in authorizedFacilityList)
                    {
                        // The facility terms are grouped so their ORs stay inside one AND with the
                        // rest of the where clause.
                        joinWhereFacility.Add(jChart[chart.Columns.FACILITYNUM], medicalFacility.ID, Connector.Or);
                    }

                    joinWhereClause.Add(joinWhereFacility, Connector.And);
                }
            }
        }

        protected static void addLooseSheetsConstraint(JoinWhereClause joinWhereClause, JoinTable jChartXItemData)
        {
            // Loose sheets are identified by analysis status 2.
            joinWhereClause.Add(jChartXItemData[chartxitemdata.Columns.ANALYSISSTATUS], 2);
        }

        protected static void addMRControlSysConstraint(JoinWhereClause joinWhereClause, JoinTable jChart)
        {
            // The chart's MRCONTROLSYS must equal the numeric value of MedicalControlSystem.MRMS.
            joinWhereClause.Add(
                jChart[chart.Columns.MRCONTROLSYS],
                Convert.ToInt64(MedicalControlSystem.MRMS));
        }

        protected static void addDischargeDateIsNotOnbaseEmptyTimeConstraint(JoinWhereClause joinWhereClause, JoinTable jChart)
        {
            // The empty-time sentinel marks a missing discharge date, so this keeps discharged
            // charts only.
            joinWhereClause.Add(jChart[chart.Columns.DISCHARGEDATE], BelviZaEmptyTime.Value, Operator.NotEqual);
        }

        protected static void addDischargeDateIsOnbaseEmptyTimeConstraint(JoinWhereClause joinWhereClause, JoinTable jChart)
        {
            // The reverse of the previous helper: keeps only charts whose discharge date holds the
            // empty-time sentinel.
            joinWhereClause.Add(jChart[chart.Columns.DISCHARGEDATE], BelviZaEmptyTime.Value);
        }

        protected void AddUnitConstraint(JoinWhereClause joinWhereClause, JoinTable jChart)
        {
            // Unit filtering applies only when the unit security setting is on, and an empty unit
            // list adds no restriction at all.
            if (MedicalSystemSettings.GetMedicalSystemSettings(Session.DataSourceName).EnableUnitBasedSecurity)
            {
                // The unit list comes from the session. Example: assigned units 3 and 8 give
                // (DEFUNITNUM = 3 OR DEFUNITNUM = 8) ANDed in, so a chart in unit 5 is excluded.
                MedicalUnitList authorizedMedicalUnitList = MedicalUnit.GetAssignedMedicalUnits(Session);

                if (!authorizedMedicalUnitList.IsEmpty)
                {
                    JoinWhereClause joinWhereUnit = new JoinWhereClause();

                    foreach (MedicalUnit medicalUnit in authorizedMedicalUnitList)
                    {
                        joinWhereUnit.Add(jChart[chart.Columns.DEFUNITNUM], medicalUnit.ID, Connector.Or);
                    }

                    joinWhereClause.Add(joinWhereUnit, Connector.And);
                }
            }
        }

        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Plugin Compatibility")]
        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Plugin Compatibility")]
        protected JoinWhereClause GetSearchFieldConstraints(IEnumerable<SearchField> fields, JoinTable jChart, JoinTable jChartExtension, JoinTable jDiagnosis, JoinTable jProcedure, JoinTable jConsultPhysicianAccess)
        {
            // Each field kind adds its own group only when it has values, so a search with no
            // fields gives an empty clause.
            JoinWhereClause fieldsWhereClause = new JoinWhereClause();

            // The caller's join must contain jDiagnosis, jProcedure and jConsultPhysicianAccess
            // whenever a diagnosis code, procedure code or consulting physician field has a value,
            // because those groups name columns on those tables.
            addDateRangeFieldConstraint(fieldsWhereClause, fields, ChartMetaDataType.AdmitDate, jChart[chart.Columns.ADMITDATE]);
            AddTextFieldConstraint(fieldsWhereClause, fields, ChartMetaDataType.AdmitFrom, jChartExtension[chtextension.Columns.ADMITSRC]);
            addOptionFieldConstraint(fieldsWhereClause, fields, ChartMetaDataType.AdmitPhysician, jChart[chart.Columns.ADMITPHYSNUM]);
            addOptionFieldConstraint(fieldsWhereClause, fields, ChartMetaDataType.AdmitType, jChart[chart.Columns.ADMITTYPENUM]);
            addOptionFieldConstraint(fieldsWhereClause, fields, ChartMetaDataType.AttPhysician, jChart[chart.Columns.ATTENDPHYSNUM]);
            // Chart number, MPI, MRN and SSN use dedicated helpers because they split out wildcard
            // values, look up merge history or add alternate formats.
            addChartNumberFieldConstraint(fieldsWhereClause, fields, jChart);
            AddTextFieldConstraint(fieldsWhereClause, fields, ChartMetaDataType.ChartTitle, jChart[chart.Columns.CHTTITLE]);
            addOptionFieldConstraint(fieldsWhereClause, fields, ChartMetaDataType.ConsultingPhysician, jConsultPhysicianAccess[consltphysacc.Columns.CONSULTPHYSNUM]);
            addDepartmentOptionFieldConstraint(fieldsWhereClause, fields, ChartMetaDataType.Department, jChart[chart.Columns.DPTNUM]);
            AddTextFieldConstraint(fieldsWhereClause, fields, ChartMetaDataType.DiagnosisCode, jDiagnosis[diagnosis.Columns.DIAGCODE]);
            addDateRangeFieldConstraint(fieldsWhereClause, fields, ChartMetaDataType.DischargeDate, jChart[chart.Columns.DISCHARGEDATE]);
            AddTextFieldConstraint(fieldsWhereClause, fields, ChartMetaDataType.DispositionCoder, jChartExtension[chtextension.Columns.CHTDISPOSITION]);
            addDateFieldConstraint(fieldsWhereClause, fields, ChartMetaDataType.DOB, jChart[chart.Columns.PTDOB]);
            addOptionFieldConstraint(fieldsWhereClause, fields, ChartMetaDataType.Facility, jChart[chart.Columns.FACILITYNUM]);
            AddTextFieldConstraint(fieldsWhereClause, fields, ChartMetaDataType.FinancialClass, jChartExtension[chtextension.Columns.FINANCIALCLASS]);
            AddTextFieldConstraint(fieldsWhereClause, fields, ChartMetaDataType.FirstName, jChart[chart.Columns.PTFIRSTNAME]);
            AddTextFieldConstraint(fieldsWhereClause, fields, ChartMetaDataType.LastName, jChart[chart.Columns.PTLASTNAME]);
            AddTextFieldConstraint(fieldsWhereClause, fields, ChartMetaDataType.MI, jChart[chart.Columns.PTMIDDLENAME]);
            addMasterPatientIndexNumberFieldConstraints(fieldsWhereClause, fields, jChart);
            addMedicalRecordNumberFieldConstraints(fieldsWhereClause, fields, jChart);
            addOptionFieldConstraint(fieldsWhereClause, fields, ChartMetaDataType.MedicalPayer, jChartExtension[chtextension.Columns.MEDPAYORNUM]);
            addOptionFieldConstraint(fieldsWhereClause, fields, ChartMetaDataType.PrimaryCarePhysician, jChartExtension[chtextension.Columns.PRIMCAREPHYSNUM]);
            AddTextFieldConstraint(fieldsWhereClause, fields, ChartMetaDataType.ProcedureCode, jProcedure[medprocedure.Columns.MEDPROCCODE]);
            addOptionFieldConstraint(fieldsWhereClause, fields, ChartMetaDataType.ReferPhysician, jChartExtension[chtextension.Columns.REFERPHYSNUM]);
            addSSNFieldContraint(fieldsWhereClause, fields, jChart);
            addOptionFieldConstraint(fieldsWhereClause, fields, ChartMetaDataType.ServiceCoder, jChartExtension[chtextension.Columns.MEDSERVICENUM]);
            addCurrencyFieldConstraint(fieldsWhereClause, fields, ChartMetaDataType.TotalCharges, jChartExtension[chtextension.Columns.TOTALCHARGES]);

            return fieldsWhereClause;
        } 

        private void addSSNFieldContraint(JoinWhereClause joinWhereClause, IEnumerable<SearchField> fields, JoinTable chartJoinTable)
        {
            // 11 is the length of the dashed display form: three digits, a dash, two digits, a
            // dash, four digits. The nine-character branch below handles the same digits without
            // dashes.
            const int DspSSN_StringLength = 11;

            // Only SSN text fields that have a value are taken. With none, the method returns
            // before any group is created.
            IEnumerable<TextField> SSNFields = fields.GetSubsetHasValue<TextField>(ChartMetaDataType.SSN);
            
            if (SSNFields.Count() == 0)
            {
                return;
            }

            // Values with wildcards are left out, so a wildcard SSN adds no term and the group may
            // end up empty.
            IEnumerable<string> SSNFieldValues = SSNFields
                .Where(field => !field.HasWildcard())
                .Convert(field => UseCaseInsensitiveSearchValues ? field.Value.ToUpper() : field.Value);

            JoinWhereClause joinWhereSSN = new JoinWhereClause();

            foreach (string SSNFieldValue in SSNFieldValues)
            {
                // Example: "123-45-6789" adds PTSSN = "123-45-6789" OR PTSSN = "123456789", and
                // "123456789" adds the same two values in the other order. A value of any other
                // length is matched only in the form given.
                joinWhereSSN.Add(chartJoinTable[chart.Columns.PTSSN], SSNFieldValue, Connector.Or);
                // 11-character values also get the 9-digit form, and 9-character values the dashed
                // form.
                if (SSNFieldValue.Length == DspSSN_StringLength)
                {
                    // Without a dash at index 3 the value is read as 11 characters with separators
                    // in other places; the dashed form is built from fixed offsets 0-3, 4-6 and
                    // 7-11.
                    if (!String.Equals(SSNFieldValue.Substring(3, 1), "-"))
                    {
                        joinWhereSSN.Add(chartJoinTable[chart.Columns.PTSSN], (SSNFieldValue.Substring(0, 3) + "-" + SSNFieldValue.Substring(4, 2) + "-" + SSNFieldValue.Substring(7, 4)), Connector.Or);
                    }
                    // Create a string with the 9 digit DSP Value we have a SSN with dashes.
                    joinWhereSSN.Add(chartJoinTable[chart.Columns.PTSSN], (SSNFieldValue.Substring(0, 3) + SSNFieldValue.Substring(4, 2) + SSNFieldValue.Substring(7, 4)), Connector.Or);
                }
                else if (SSNFieldValue.Length == DspSSN_StringLength - 2)
                {
                    // Create a string with the DSP Value for SSN should we have a SSN without dashes.
                    joinWhereSSN.Add(chartJoinTable[chart.Columns.PTSSN], (SSNFieldValue.Substring(0, 3) + "-" + SSNFieldValue.Substring(3, 2) + "-" + SSNFieldValue.Substring(5, 4)), Connector.Or);
                }
            }
            joinWhereClause.Add(joinWhereSSN, Connector.And);
        }

        private void addChartNumberFieldConstraint(JoinWhereClause joinWhereClause, IEnumerable<SearchField> fields, JoinTable chartJoinTable)
        {
            // As in the SSN helper, only chart number text fields with a value are taken, and none
            // means no group is added.
            IEnumerable<TextField> chartNumberFields = fields.GetSubsetHasValue<TextField>(ChartMetaDataType.ChartNumber);

            if (chartNumberFields.Count() == 0)
            {
                return;
            }

            // Values are split into an exact list and a wildcard list, both uppercased when the
            // case-insensitive setting is on.
            IEnumerable<string> chartNumberFieldValues = chartNumberFields
                .Where(field => !field.HasWildcard())
                .Convert(field => UseCaseInsensitiveSearchValues ? field.Value.ToUpper() : field.Value);

            IEnumerable<string> chartNumberFieldsWithWildcards = chartNumberFields
                .Where(field => field.HasWildcard())
                .Convert(field => UseCaseInsensitiveSearchValues ? field.Value.ToUpper() : field.Value);

            JoinWhereClause joinWhereChartNumber = new JoinWhereClause();

            // Chart numbers merged into other charts are resolved to chart IDs, so a search by an
            // old number finds the surviving chart.
            if (EnableMergedQueries)
            {
                // Both lists go to the merge-history lookup. The IDs it returns are matched on
                // CHTNUM, the chart key, while the typed values below are matched on CHTIDNUMBER.
                IEnumerable<long> chartIDsForMatchingMergedChartIDNumbers = ChartHistory
                    .GetChartIDsForMergedChartIDNumbers(Session.DataSourceName, chartNumberFieldValues, chartNumberFieldsWithWildcards);

                foreach (long chartID in chartIDsForMatchingMergedChartIDNumbers)
                {
                    joinWhereChartNumber.Add(chartJoinTable[chart.Columns.CHTNUM], chartID, Connector.Or);
                }
            }
            
            // Exact and wildcard values are ORed with the merged IDs, so any one of them is enough
            // for a match.
            foreach (string chartNumberFieldValue in chartNumberFieldValues)
            {
                // Exact values use plain equality. Example: "A100" and "A200" give CHTIDNUMBER =
                // "A100" OR CHTIDNUMBER = "A200", plus any merged IDs.
                joinWhereChartNumber.Add(chartJoinTable[chart.Columns.CHTIDNUMBER], chartNumberFieldValue, Connector.Or);
            }

            foreach (string chartNumberFieldValue in chartNumberFieldsWithWildcards)
            {
                // Wildcard values use LIKE, so each one matches by pattern rather than by
                // equality.
                joinWhereChartNumber.Add(chartJoinTable[chart.Columns.CHTIDNUMBER], chartNumberFieldValue, Operator.Like, Connector.Or);
            }

            joinWhereClause.Add(joinWhereChartNumber, Connector.And);
        }


        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Plugin Compatibility")]
        private void addMedicalRecordNumberFieldConstraints(JoinWhereClause joinWhereClause, IEnumerable<SearchField> fields, JoinTable chartJoinTable)
        {
            // Only MRN text fields with a value are taken; with none, no group is added.
            IEnumerable<TextField> medicalRecordNumberFields = fields.GetSubsetHasValue<TextField>(ChartMetaDataType.MRN);

            if (medicalRecordNumberFields.Count() == 0)
            {
                return;
            }

            // These two lists feed only the merge-history lookup; the loop below reads the fields
            // directly.
            IEnumerable<string> medicalRecordNumberFieldValues = medicalRecordNumberFields
                .Where(field => !field.HasWildcard())
                .Convert(field => UseCaseInsensitiveSearchValues ? field.Value.ToUpper() : field.Value);

            IEnumerable<string> medicalRecordNumberFieldsWithWildcards = medicalRecordNumberFields
                .Where(field => field.HasWildcard())
                .Convert(field => UseCaseInsensitiveSearchValues ? field.Value.ToUpper() : field.Value);

            Connector medicalRecordNumberFieldOrNesting;

            JoinWhereClause joinWhereMedRecNumber = new JoinWhereClause();

            // With merged lookups, the first number term is ORed with the merged IDs; without them
            // the first term is ANDed into the empty group.
            if (EnableMergedQueries)
            {
                // Returned IDs are matched against MRNUM, the record key, while typed values below
                // are matched against MEDRECNUMBER.
                IEnumerable<long> medicalRecordIDsForMatchingMergedMedicalRecordNumberFields = MedicalRecordHistory
                    .GetMedicalRecordIDsForMergedMedicalRecordNumbers(Session.DataSourceName, medicalRecordNumberFieldValues, medicalRecordNumberFieldsWithWildcards);

                foreach (long medicalRecordID in medicalRecordIDsForMatchingMergedMedicalRecordNumberFields)
                {
                    joinWhereMedRecNumber.Add(chartJoinTable[chart.Columns.MRNUM], medicalRecordID, Connector.Or);
                }

                medicalRecordNumberFieldOrNesting = Connector.Or;
            }
            else
            {
                medicalRecordNumberFieldOrNesting = Connector.And;
            }

            // Each field supplies the connector for the next one, so the first field uses the
            // merge-dependent connector.
            foreach (TextField textField in medicalRecordNumberFields)
            {
                // Unlike the lists above, wildcard and exact values are both handled here using
                // the field's own operator.
                string value = UseCaseInsensitiveSearchValues ? textField.Value.ToUpper() : textField.Value;

                // Example: merged lookups return ID 7, and two fields "R1" then "R2" follow, the
                // first with connector And. The result is MRNUM = 7 OR MEDRECNUMBER op1 "R1" AND
                // MEDRECNUMBER op2 "R2", with each operator taken from its own field.
                joinWhereMedRecNumber.Add(chartJoinTable[chart.Columns.MEDRECNUMBER], value, (Operator)textField.GetSqlOperator() , medicalRecordNumberFieldOrNesting);
                // The connector is read after its field's term is added, so the last field's
                // connector is not used by any term.
                medicalRecordNumberFieldOrNesting = (Connector)textField.GetSqlConnector();
            }
            
            // This group is added without a connector; the chart and MPI groups use AND.
            joinWhereClause.Add(joinWhereMedRecNumber);
        }

        private void addMasterPatientIndexNumberFieldConstraints(JoinWhereClause joinWhereClause, IEnumerable<SearchField> fields, JoinTable chartJoinTable)
        {
            // Only MPI text fields with a value are taken; with none, no group is added.
            IEnumerable<TextField> masterPatientIndexNumberFields = fields.GetSubsetHasValue<TextField>(ChartMetaDataType.MPI);

            if (masterPatientIndexNumberFields.Count() == 0)
            {
                return;
            }

            IEnumerable<string> masterPatientIndexNumberFieldValues = masterPatientIndexNumberFields
                .Where(field => !field.HasWildcard())
                .Convert(field => UseCaseInsensitiveSearchValues ? field.Value.ToUpper() : field.Value);

            IEnumerable<string> masterPatientIndexNumberFieldsWithWildcards = masterPatientIndexNumberFields
                .Where(field => field.HasWildcard())
                .Convert(field => UseCaseInsensitiveSearchValues ? field.Value.ToUpper() : field.Value);

            JoinWhereClause joinWhereMasterPatientNumber = new JoinWhereClause();

            // As with chart numbers, old merged MPI numbers are resolved to MPI IDs and ORed in.
            if (EnableMergedQueries)
            {
                // Returned IDs are matched on MPINUM, the index key, while typed values below are
                // matched on MPINUMBER.
                IEnumerable<long> masterPatientIndexIDsForMatchingMergedMasterPatientIndexNumberFields = MasterPatientIndexHistory
                    .GetMasterPatientIndexIDsForMergedMasterPatientIndexNumbers(Session.DataSourceName, masterPatientIndexNumberFieldValues, masterPatientIndexNumberFieldsWithWildcards);

                foreach (long masterPatientIndexID in masterPatientIndexIDsForMatchingMergedMasterPatientIndexNumberFields)
                {
                    joinWhereMasterPatientNumber.Add(chartJoinTable[chart.Columns.MPINUM], masterPatientIndexID, Connector.Or);
                }
            }

            foreach (string masterPatientIndexNumberFieldValue in masterPatientIndexNumberFieldValues)
            {
                // Exact values use equality, and every term is ORed, so a match on any one typed
                // value or merged ID is enough.
                joinWhereMasterPatientNumber.Add(chartJoinTable[chart.Columns.MPINUMBER], masterPatientIndexNumberFieldValue, Connector.Or);
            }

            foreach (string masterPatientIndexNumberFieldValue in masterPatientIndexNumberFieldsWithWildcards)
            {
                // Wildcard values use LIKE against the same MPINUMBER column.
                joinWhereMasterPatientNumber.Add(chartJoinTable[chart.Columns.MPINUMBER], masterPatientIndexNumberFieldValue, Operator.Like, Connector.Or);
            }

            joinWhereClause.Add(joinWhereMasterPatientNumber, Connector.And);
        }

        protected static void addCurrencyFieldConstraint(JoinWhereClause joinWhereClause, IEnumerable<SearchField> fields, ChartMetaDataType metaDataType, JoinColumn column)
        {
            // The first term gets And, and each later term takes the connector of the field before
            // it, as in the other field helpers.
            Connector fieldNestingConnector = Connector.And;
            JoinWhereClause fieldWhereConstraint = null;

            foreach (CurrencyField field in fields.GetSubsetHasValue<CurrencyField>(metaDataType))
            {
                if(field.HasValue())
                {
                    if (fieldWhereConstraint == null)
                    {
                        fieldWhereConstraint = new JoinWhereClause();
                    }
                    // The amount is written in its string form and compared with the field's own
                    // operator.
                    fieldWhereConstraint.Add(column, Convert.ToString(field.Value), (Operator)field.GetSqlOperator(), fieldNestingConnector);
                    fieldNestingConnector = (Connector)field.GetSqlConnector();
                    // Example: a field with operator equal, value 0 and connector Or gives
                    // (TOTALCHARGES = "0" OR TOTALCHARGES IS NULL), so charts with no charges
                    // recorded also match a zero search.
                    if (0 == field.Value)
                    {
                        fieldWhereConstraint.AddNull(column, fieldNestingConnector);
                        fieldNestingConnector = (Connector)field.GetSqlConnector();
                    }
                }
            }

            if (fieldWhereConstraint != null)
            {
                // Added with no connector, like the other generic field groups.
                joinWhereClause.Add(fieldWhereConstraint);
            }
        }

        protected static void addDateFieldConstraint(JoinWhereClause joinWhereClause, IEnumerable<SearchField> fields, ChartMetaDataType metaDataType, JoinColumn column)
        {
            Connector fieldNestingConnector = Connector.And;
            JoinWhereClause fieldWhereConstraint = null;

            foreach (DateField field in fields.GetSubsetHasValue<DateField>(metaDataType))
            {
                JoinWhereClause fieldWithOpenEndedRangeWhereConstraint = null;

                if (field.Value.HasValue)
                {
                    if (fieldWithOpenEndedRangeWhereConstraint == null)
                    {
                        fieldWithOpenEndedRangeWhereConstraint = new JoinWhereClause();
                    }

                    // The window is built by adding time to the stored value, so it assumes the
                    // field's date has no time part. A value carrying a time would start the
                    // window at that time and run nearly a day past it.
                    fieldWithOpenEndedRangeWhereConstraint.Add(column, field.Value.Value, Operator.GreaterThanEqual);
                    {
                        // A single date matches the whole day: 2020-03-05 00:00:00 to 23:59:59,
                        // which misses any fraction of a second after 23:59:59.
                        DateTime toDate = field.Value.Value.AddHours(23).AddMinutes(59).AddSeconds(59);

                        fieldWithOpenEndedRangeWhereConstraint.Add(column, toDate, Operator.LessThanEqual, Connector.And);
                    }
                }

                if (fieldWithOpenEndedRangeWhereConstraint != null)
                {
                    if (fieldWhereConstraint == null)
                    {
                        fieldWhereConstraint = new JoinWhereClause();
                    }
                    // Each field's pair of bounds is wrapped in its own group and joined to the
                    // earlier groups with the previous field's connector.
                    fieldWhereConstraint.Add(fieldWithOpenEndedRangeWhereConstraint, fieldNestingConnector);
                }
                // The connector advances even when the field has no date, so the next field's
                // group uses this field's connector.
                fieldNestingConnector = (Connector)field.GetSqlConnector();
            }

            if (fieldWhereConstraint != null)
            {
                joinWhereClause.Add(fieldWhereConstraint);
            }
        }

        protected static void addDateRangeFieldConstraint(JoinWhereClause joinWhereClause, IEnumerable<SearchField> fields, ChartMetaDataType metaDataType, JoinColumn column)
        {
            Connector fieldNestingConnector = Connector.And;
            JoinWhereClause fieldWhereConstraint = null;

            foreach (DateRangeField field in fields.GetSubsetHasValue<DateRangeField>(metaDataType))
            {
                JoinWhereClause fieldWithOpenEndedRangeWhereConstraint = null;

                // Either end may be missing, giving an open-ended range; a field with neither end
                // adds no term.
                if (field.FromDate.HasValue)
                {
                    if (fieldWithOpenEndedRangeWhereConstraint == null)
                    {
                        fieldWithOpenEndedRangeWhereConstraint = new JoinWhereClause();
                    }

                    // Example: From 2021-01-01 with no To gives column >= 2021-01-01 00:00:00
                    // only; with both ends set, the two bounds are ANDed in one group.
                    fieldWithOpenEndedRangeWhereConstraint.Add(column, field.FromDate.Value, Operator.GreaterThanEqual);
                }

                if (field.ToDate.HasValue)
                {
                    if (fieldWithOpenEndedRangeWhereConstraint == null)
                    {
                        fieldWithOpenEndedRangeWhereConstraint = new JoinWhereClause();
                    }

                    // The end date is inclusive through 23:59:59 of that day, so a range ending on
                    // the 5th keeps rows on the 5th.
                    DateTime toDate = field.ToDate.Value.AddHours(23).AddMinutes(59).AddSeconds(59);

                    fieldWithOpenEndedRangeWhereConstraint.Add(column, toDate, Operator.LessThanEqual, Connector.And);
                }

                if (fieldWithOpenEndedRangeWhereConstraint != null)
                {
                    if (fieldWhereConstraint == null)
                    {
                        fieldWhereConstraint = new JoinWhereClause();
                    }
                    fieldWhereConstraint.Add(fieldWithOpenEndedRangeWhereConstraint, fieldNestingConnector);
                }
                // As in addDateFieldConstraint, the connector advances for every field, including
                // one with neither end set.
                fieldNestingConnector = (Connector)field.GetSqlConnector();
            }

            if (fieldWhereConstraint != null)
            {
                joinWhereClause.Add(fieldWhereConstraint);
            }
        }

        protected static void addDepartmentOptionFieldConstraint(JoinWhereClause joinWhereClause, IEnumerable<SearchField> fields, ChartMetaDataType metaDataType, JoinColumn column)
        {
            Connector optionNestingConnector = Connector.And;
            JoinWhereClause optionWhereConstraint = null;

            foreach (OptionField field in fields.GetSubsetHasValue<OptionField>(metaDataType))
            {
                // A field with a null value is skipped without updating the connector, unlike the
                // date and text helpers, so the next term uses the connector of the last field
                // that had a value.
                if (field.Value.HasValue)
                {
                    if (optionWhereConstraint == null)
                    {
                        optionWhereConstraint = new JoinWhereClause();
                    }
                    // Example: one field with value 0 and connector Or gives (DPTNUM = 0 OR DPTNUM
                    // = 1); value 5 gives only DPTNUM = 5.
                    optionWhereConstraint.Add(column, field.Value.Value, optionNestingConnector);
                    optionNestingConnector = (Connector)field.GetSqlConnector();

                    // Zero also matches department 1, so a search for department 0 returns charts
                    // in either department.
                    if (0 == field.Value)
                        optionWhereConstraint.Add(column, 1L, optionNestingConnector);
                }
            }

            if (optionWhereConstraint != null)
            {
                joinWhereClause.Add(optionWhereConstraint);
            }
        }

        protected static void addOptionFieldConstraint(JoinWhereClause joinWhereClause, IEnumerable<SearchField> fields, ChartMetaDataType metaDataType, JoinColumn column)
        {
            Connector optionNestingConnector = Connector.And;
            JoinWhereClause optionWhereConstraint = null;

            foreach (OptionField field in fields.GetSubsetHasValue<OptionField>(metaDataType))
            {
                if (field.Value.HasValue)
                {
                    if (optionWhereConstraint == null)
                    { 
                        optionWhereConstraint = new JoinWhereClause();
                    }
                    // Values are compared by equality, and no operator is taken from the field.
                    // Example: value 0 with connector Or gives (column = 0 OR column IS NULL),
                    // while value 12 gives only column = 12.
                    optionWhereConstraint.Add(column, field.Value.Value, optionNestingConnector);
                    optionNestingConnector = (Connector)field.GetSqlConnector();

                    // Zero also matches rows where the column is null, so an unset option counts
                    // as 0.
                    if (0 == field.Value)
                        optionWhereConstraint.AddNull(column, optionNestingConnector);
                }
            }

            if (optionWhereConstraint != null)
            {
                joinWhereClause.Add(optionWhereConstraint);
            }
        }

        protected void AddTextFieldConstraint(JoinWhereClause joinWhereClause, IEnumerable<SearchField> fields, ChartMetaDataType metaDataType, JoinColumn column)
        {
            Connector textNestingConnector = Connector.And;
            JoinWhereClause textWhereConstraint = null;

            foreach (TextField field in fields.GetSubsetHasValue<TextField>(metaDataType))
            {
                // The unspecified case is checked before HasValue, so it applies whatever the
                // field's own value is, and the empty-string term uses the field's operator.
                if (field is UnspecifiedTextField)
                {
                    if (textWhereConstraint == null)
                    {
                        textWhereConstraint = new JoinWhereClause();
                    }
                    // An unspecified field matches an empty string or a null, joined by the
                    // field's own connector.
                    textWhereConstraint.Add(column, string.Empty, (Operator)field.GetSqlOperator(), textNestingConnector);
                    textNestingConnector = (Connector)field.GetSqlConnector();
                    textWhereConstraint.AddNull(column, textNestingConnector);

                }
                else if (field.HasValue())
                {
                    if (textWhereConstraint == null)
                    {
                        textWhereConstraint = new JoinWhereClause();
                    }
                    // Only the search value is uppercased; the column side is compared as stored.
                    string value = UseCaseInsensitiveSearchValues ? field.Value.ToUpper() : field.Value;
                    textWhereConstraint.Add(column, value, (Operator)field.GetSqlOperator(), textNestingConnector);
                }
                
                // The connector is taken from every field, even one with no value, so the next
                // added term uses the previous field's connector.
                textNestingConnector = (Connector)field.GetSqlConnector();
            }

            if (textWhereConstraint != null)
            {
                // The group is added with no connector, like the other generic field groups.
                joinWhereClause.Add(textWhereConstraint);
            }
        }

        #endregion WhereClauses

        #endregion SQL Generation Methods

        #region Clause Execution

        /// <summary>
        /// Each call makes its own DataOperation, so the distinct flag set here does not carry over
        /// to other calls.
        /// </summary>
        protected long GetChartCount(Join join, JoinWhereClause joinWhereClause, bool useDistinct)
        {
            DataOperation dataOperation = NewDataOperation();
            dataOperation.UseDistinct = useDistinct;
            return dataOperation.SelectCount(join, joinWhereClause);
        }

        /// <summary>
        /// Counts values of the named column in the given table, which must be part of the join.
        /// </summary>
        protected long GetChartCount(Join join, JoinWhereClause joinWhereClause, bool useDistinct, JoinTable table, string columnName)
        {
            DataOperation dataOperation = NewDataOperation();
            dataOperation.UseDistinct = useDistinct;
            return dataOperation.SelectDistinctCount(join, joinWhereClause, table, columnName);
        }

        [SuppressMessage("Microsoft.Usage", "CA2201:DoNotRaiseReservedExceptionTypes", Justification = "Existing Code")]
        protected ChartList GetChartList(Join join, JoinWhereClause joinWhereClause, bool useDistinct)
        {
            // No limit is passed; 0 is the default maximum for these overloads.
            return GetChartList(join, joinWhereClause, new JoinOrderClause(), useDistinct, 0);
        }

        [SuppressMessage("Microsoft.Usage", "CA2201:DoNotRaiseReservedExceptionTypes", Justification = "Existing Code")]
        protected ChartList GetChartList(Join join, JoinWhereClause joinWhereClause, bool useDistinct, long maximumSearchResults = 0)
        {
            // Forwards an empty order clause, so no ordering is requested.
            return GetChartList(join, joinWhereClause, new JoinOrderClause(), useDistinct, maximumSearchResults);
        }

        protected ChartList GetChartList(Join join, JoinWhereClause joinWhereClause, JoinOrderClause joinOrderClause, bool useDistinct, long maximumSearchResults = 0)
        {
            DataOperation dataOperation = NewDataOperation();
            dataOperation.UseDistinct = useDistinct;
            // maximumSearchResults is passed straight to SelectList. MaxResultsAllowed is not
            // applied here, so a caller that wants the configured limit passes it in.
            return dataOperation.SelectList<ChartList>(join, joinWhereClause, joinOrderClause, maximumSearchResults);
        }

        protected ChartResults GetChartResults(Join join, JoinWhereClause joinWhereClause, JoinOrderClause joinOrderClause, bool useDistinct)
        {
            DataOperation dataOperation = NewDataOperation();
            dataOperation.UseDistinct = useDistinct;
            // No result limit is passed on this path.
            return dataOperation.CreateResults<ChartResults>(join, joinWhereClause, joinOrderClause);
        }

        #endregion Clause Execution

        /// <summary>
        /// Gets only the VIP charts that the user has authorization for.
        /// </summary>
        /// <param name="chartIDs">The chart ids that were originally returned from chart search.</param>
        /// <returns>A <see cref="ChartList"/> containing the charts among <paramref name="chartIDs"/> that the user is authorized for.</returns>
        protected ChartList GetAuthorizedVIPChartsForUser(IEnumerable<long> chartIDs)
        {
            // Fresh table objects keep this query separate from any join the search built; the
            // charts to check come only from the argument.
            JoinTable jChart = new JoinTable(typeof(chart));
            JoinTable jChartAccess = new JoinTable(typeof(chartaccess));
            JoinTable jChartExtension = new JoinTable(typeof(chtextension));
            JoinTable jConsultPhysicianAccess = new JoinTable(typeof(consltphysacc));

            // JOIN chart and chtextension
            Join chartChtExtensionJoin = new Join(jChart, jChartExtension, JoinType.Inner);
            // Only chart columns are selected; the extension table is joined just so its primary
            // care physician column can be tested.
            chartChtExtensionJoin.AddSelectColumns(jChart.Columns);
            chartChtExtensionJoin.Condition.Add(
                jChart[chart.Columns.CHTNUM],
                jChartExtension[chtextension.Columns.CHTNUM]);

            // JOIN chartAccess
            Join vipChartAccessJoin = new Join(chartChtExtensionJoin, jChartAccess, JoinType.Inner);
            vipChartAccessJoin.Condition.Add(
                jChart[chart.Columns.CHTNUM],
                jChartAccess[chartaccess.Columns.CHTNUM],
                Operator.Equal,
                Connector.And);
            // Access grants are limited to this user in the ON clause, as in
            // GetVIPChartAccessJoin.
            vipChartAccessJoin.Condition.Add(
                jChartAccess[chartaccess.Columns.USERNUM],
                Session.User.ID,
                Operator.Equal,
                Connector.And);

            // JOIN consltphysacc
            Join consultingPhysicianJoin = new Join(vipChartAccessJoin, jConsultPhysicianAccess, JoinType.Inner);
            consultingPhysicianJoin.Condition.Add(
                jChart[chart.Columns.CHTNUM],
                jConsultPhysicianAccess[consltphysacc.Columns.CHTNUM],
                Operator.Equal,
                Connector.And);
            // Unlike GetVIPChartAccessJoin, the consulting physician rows are also limited to this
            // user in the ON clause, so the consulting group below sees only this user's own rows.
            consultingPhysicianJoin.Condition.Add(
                jConsultPhysicianAccess[consltphysacc.Columns.CONSULTPHYSNUM],
                Session.User.ID,
                Operator.Equal,
                Connector.And);

            // BEGIN where clause
            JoinWhereClause mainWhereClause = new JoinWhereClause();
            JoinWhereClause isVipClause = new JoinWhereClause();

            // IF USER IS A PHYSICIAN ON THE CHART
            JoinWhereClause userPhysClause = new JoinWhereClause();
            // Example with user 42: a chart whose attending physician is 42 matches this group.
            userPhysClause.Add(jChart[chart.Columns.ATTENDPHYSNUM], Session.User.ID);
            userPhysClause.Add(jChart[chart.Columns.ADMITPHYSNUM], Session.User.ID, Connector.Or);
            userPhysClause.Add(jChartExtension[chtextension.Columns.PRIMCAREPHYSNUM], Session.User.ID, Connector.Or);
            // The physician, consulting and granted-access checks are ORed; unlike the filter
            // above, this does not check the VIP flag.
            isVipClause.Add(userPhysClause, Connector.Or);

            // IF USER IS CONSULT PHYSICIAN ON THE CHART
            JoinWhereClause consultPhysClause = new JoinWhereClause();
            consultPhysClause.Add(jConsultPhysicianAccess[consltphysacc.Columns.CONSULTPHYSNUM], Session.User.ID, Connector.And);
            // Expiry is compared with the local clock when the clause is built, so access that
            // expires at exactly that moment still counts.
            consultPhysClause.Add(jConsultPhysicianAccess[consltphysacc.Columns.ACCESSEXPIREDATE], DateTime.Now, Operator.GreaterThanEqual);
            isVipClause.Add(consultPhysClause, Connector.Or);

            // IF USER HAS BEEN GRANTED ACCESS TO THE CHART
            JoinWhereClause authUserClause = new JoinWhereClause();
            authUserClause.Add(jChartAccess[chartaccess.Columns.USERNUM], Session.User.ID, Connector.And);
            authUserClause.Add(jChartAccess[chartaccess.Columns.ACCESSEXPIREDATE], DateTime.Now, Operator.GreaterThanEqual);
            // The physician, consulting and granted-access groups are joined by OR, so passing any
            // one of them is enough.
            isVipClause.Add(authUserClause, Connector.Or);

            // The access group and the ID group are each ANDed into the main clause, so a chart
            // must pass both.
            mainWhereClause.Add(isVipClause, Connector.And);

            // ADD IN CHART IDS
            JoinWhereClause chartIdClause = new JoinWhereClause();
            // An empty ID list leaves this group with no terms.
            foreach (long id in chartIDs)
            {
                // Example: IDs 10 and 11 give (CHTNUM = 10 OR CHTNUM = 11), ANDed with the access
                // group, so only those charts can be returned.
                chartIdClause.Add(jChart[chart.Columns.CHTNUM], id, Connector.Or);
            }

            mainWhereClause.Add(chartIdClause, Connector.And);
            
            // The inner joins require both an access row and a consulting physician row for this
            // user, so charts with only one of these are not returned.
            return NewDataOperation().SelectList<ChartList>(consultingPhysicianJoin, mainWhereClause);
        }
    }
}
