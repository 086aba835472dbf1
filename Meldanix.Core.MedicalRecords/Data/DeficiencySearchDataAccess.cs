/*
 * Runs searches for pending chart-level and document-level deficiencies, returning either capped
 * lists or counts. Each public method calls a query builder that starts from GetChartQuery. That
 * method joins chart to its extension, medical service and payor, and adds the diagnosis,
 * procedure, consulting-physician and external-item joins only when the matching search field has
 * a value. It also applies the search-field, facility and MR control constraints. The builder then
 * joins the deficiency table and its delinquency level, picks the result columns, adds physician,
 * status and type filters, and orders by date added, newest first. A list and its count share one
 * builder, so both describe the same rows.
 */
using Meldanix;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using FenteLor;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Common.MedicalRecords;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using OrderType = Meldanix.Data.Legacy.OrderType;
using Meldanix.Types;
using System;
using System.Collections.Generic;
using System.Linq;
using Schema = FenteLor;
namespace Meldanix.Core.MedicalRecords.Data
{
    internal class DeficiencySearchDataAccess : SearchDataAccessBase
    {
        #region Constructors
        internal DeficiencySearchDataAccess(Session session) : base(session)
        {
        }
        #endregion
        #region Properties
        protected override bool CanSearch => true;
        #endregion
        #region DataCollection APIs
        /// <summary>
        /// Returns up to MaxResultsAllowed pending chart deficiencies for the given search fields,
        /// newest first.
        /// </summary>
        internal ChartDeficiencyList GetPendingChartDeficiencies(IEnumerable<SearchField> fields)
        {
            Join join;
            JoinWhereClause joinWhereClause;
            JoinOrderClause joinOrderClause;
            bool useDistinct;
            GetPendingChartDeficienciesQuery(fields, out join, out joinWhereClause, out joinOrderClause, out useDistinct);
            return GetChartDeficiencyList(join, joinWhereClause, joinOrderClause, useDistinct, MaxResultsAllowed);
        }
        /// <summary>
        /// Document-level counterpart of GetPendingChartDeficiencies. Each row also carries the
        /// item type from the linked chartxitemdata row.
        /// </summary>
        internal DocumentDeficiencyList GetPendingDocumentDeficiencies(IEnumerable<SearchField> fields)
        {
            Join join;
            JoinWhereClause joinWhereClause;
            JoinOrderClause joinOrderClause;
            bool useDistinct;
            GetPendingDocumentDeficienciesQuery(fields, out join, out joinWhereClause, out joinOrderClause, out useDistinct);
            return GetDocumentDeficiencyList(join, joinWhereClause, joinOrderClause, useDistinct, MaxResultsAllowed);
        }
        /// <summary>
        /// Counts the rows GetPendingChartDeficiencies would list, using the same join, filters and
        /// distinct setting. No result limit is passed to the count query.
        /// </summary>
        internal long GetPendingChartDeficienciesCount(IEnumerable<SearchField> fields)
        {
            Join join;
            JoinWhereClause joinWhereClause;
            JoinOrderClause joinOrderClause;
            bool useDistinct;
            GetPendingChartDeficienciesQuery(fields, out join, out joinWhereClause, out joinOrderClause, out useDistinct);
            return GetDeficienciesCount(join, joinWhereClause, useDistinct);
        }
        /// <summary>
        /// Counts the rows GetPendingDocumentDeficiencies would list, built by the same query
        /// builder.
        /// </summary>
        internal long GetPendingDocumentDeficienciesCount(IEnumerable<SearchField> fields)
        {
            Join join;
            JoinWhereClause joinWhereClause;
            JoinOrderClause joinOrderClause;
            bool useDistinct;
            GetPendingDocumentDeficienciesQuery(fields, out join, out joinWhereClause, out joinOrderClause, out useDistinct);
            return GetDeficienciesCount(join, joinWhereClause, useDistinct);
        }
        #endregion
        #region Query Methods
        /// <summary>
        /// Builds the chart part that both deficiency searches share. Every JoinTable is created
        /// fresh on each call, so the returned jChart is the instance that later joins, selects and
        /// constraints must use.
        /// </summary>
        private void GetChartQuery(IEnumerable<SearchField> fields, out Join join, out JoinTable jChart, out JoinWhereClause joinWhereClause, out bool useDistinct)
        {
            useDistinct = false;
            jChart = new JoinTable(typeof(Schema.chart));
            JoinTable jChartExtension = new JoinTable(typeof(Schema.chtextension));
            JoinTable jChartxItemData = new JoinTable(typeof(Schema.chartxitemdata));
            JoinTable jConsltPhysAcc = new JoinTable(typeof(Schema.consltphysacc));
            JoinTable jDiagnosis = new JoinTable(typeof(Schema.diagnosis));
            JoinTable jMedProcedure = new JoinTable(typeof(Schema.medprocedure));
            // join chart to chart extension
            join = getChartExtensionJoin(jChart, jChartExtension);
            join = getMedServiceJoin(join, jChartExtension);
            join = getPayorJoin(join, jChartExtension);
            if (fields.HasFieldValue(ChartMetaDataType.DiagnosisNum))
                join = getDiagnosisJoin(join, jChart, jDiagnosis);
            if (fields.HasFieldValue(ChartMetaDataType.ProcedureNum))
                join = getProcedureJoin(join, jChart, jMedProcedure);
            if (fields.HasFieldValue(ChartMetaDataType.ConsultingPhysicianNum))
                join = getConsultPhysicianAccessJoin(join, jChart, jConsltPhysAcc);
            //check if we need to restrict the search to external charts only
            BooleanField booleanField = fields.GetSubsetHasValue<BooleanField>(ChartMetaDataType.IsExternalChart).FirstOrDefault();
            // As in the corrections search, only a true IsExternalChart value adds the
            // chartxitemdata join and turns on distinct selection.
            if (booleanField != null && booleanField.Value)
            {
                join = getChartxItemDataJoin(join, jChart, jChartxItemData);
                useDistinct = true;
            }
            joinWhereClause = GetSearchFieldConstraints(fields, jChart, jChartExtension, jDiagnosis, jMedProcedure, jConsltPhysAcc);
            // Facility and MR control system constraints are applied after the search-field
            // constraints on every call, whatever fields were given.
            AddFacilityConstraint(joinWhereClause, jChart);
            addMRControlSysConstraint(joinWhereClause, jChart);
        }
        /// <summary>
        /// Extends the chart query with chartdeficiency and its delinquency level, then sets the
        /// selects, filters and order. jChart must be the instance GetChartQuery built, so the
        /// deficiency join and the chart selects refer to the same table.
        /// </summary>
        private void GetPendingChartDeficienciesQuery(IEnumerable<SearchField> fields, out Join join, out JoinWhereClause joinWhereClause, out JoinOrderClause joinOrderClause, out bool useDistinct)
        {
            JoinTable jChart;
            GetChartQuery(fields, out join, out jChart, out joinWhereClause, out useDistinct);
            JoinTable jChartDeficiency = new JoinTable(typeof(Schema.chartdeficiency));
            JoinTable jDelinquencyLevel = new JoinTable(typeof(Schema.delinquencylevel));
            JoinTable jExternalDeficiencyData = new JoinTable(typeof(Schema.extdfcydata));
            join = getChartDeficiencyJoin(join, jChart, jChartDeficiency);
            // Links extdfcydata to the deficiency row. None of its columns are added to the
            // selects here.
            join = getExternalChartDeficiencyJoin(join, jChartDeficiency, jExternalDeficiencyData);
            join = getChartDeficiencyDelinquencyLevelJoin(join, jChartDeficiency, jDelinquencyLevel);
            addDeficiencySelects(join, jChartDeficiency, jChart, jDelinquencyLevel);
            // Passing the four chartdeficiency columns lets the shared helper filter by physician,
            // status and type without knowing which deficiency table it is working on.
            addDeficiencyConstraints(
                joinWhereClause, fields, jChartDeficiency[Schema.chartdeficiency.Columns.PHYSASSIGNEDNUM],
                jChartDeficiency[Schema.chartdeficiency.Columns.RESASSIGNEDNUM],
                jChartDeficiency[Schema.chartdeficiency.Columns.DFCYSTATUS],
                jChartDeficiency[Schema.chartdeficiency.Columns.DFCYTYPE]);
            // Results are sorted by the deficiency's own DATEADDED, not by any chart date.
            joinOrderClause = getOrderByDateAddedDesc(jChartDeficiency[Schema.chartdeficiency.Columns.DATEADDED]);
        }
        /// <summary>
        /// Same shape as the chart version, but built on docdeficiency. It adds a second
        /// chartxitemdata instance, joined from the document deficiency, so the item type can be
        /// selected. That instance is separate from any chartxitemdata join GetChartQuery added for
        /// external charts.
        /// </summary>
        private void GetPendingDocumentDeficienciesQuery(IEnumerable<SearchField> fields, out Join join, out JoinWhereClause joinWhereClause, out JoinOrderClause joinOrderClause, out bool useDistinct)
        {
            JoinTable jChart;
            GetChartQuery(fields, out join, out jChart, out joinWhereClause, out useDistinct);
            JoinTable jDocumentDeficiency = new JoinTable(typeof(Schema.docdeficiency));
            JoinTable jDelinquencyLevel = new JoinTable(typeof(Schema.delinquencylevel));
            JoinTable jChartXItemData = new JoinTable(typeof(Schema.chartxitemdata));
            join = getDocumentDeficiencyJoin(join, jChart, jDocumentDeficiency);
            join = getDocumentDeficiencyChartXItemDataJoin(join, jDocumentDeficiency, jChartXItemData);
            join = getDocumentDeficiencyDelinquencyLevelJoin(join, jDocumentDeficiency, jDelinquencyLevel);
            addDeficiencySelects(join, jDocumentDeficiency, jChart, jDelinquencyLevel);
            addDocumentDeficiencySelects(join, jChartXItemData);
            addDeficiencyConstraints(
                joinWhereClause, fields, jDocumentDeficiency[Schema.docdeficiency.Columns.PHYSASSIGNEDNUM],
                jDocumentDeficiency[Schema.docdeficiency.Columns.RESASSIGNEDNUM],
                jDocumentDeficiency[Schema.docdeficiency.Columns.DFCYSTATUS],
                jDocumentDeficiency[Schema.docdeficiency.Columns.DFCYTYPE]);
            joinOrderClause = getOrderByDateAddedDesc(jDocumentDeficiency[Schema.docdeficiency.Columns.DATEADDED]);
        }
        #endregion
        #region DataRetrieval Methods
        /// <summary>
        /// maximumSearchResults defaults to 0. The public list methods always pass
        /// MaxResultsAllowed.
        /// </summary>
        private ChartDeficiencyList GetChartDeficiencyList(Join join, JoinWhereClause joinWhereClause, JoinOrderClause joinOrderClause, bool useDistinct, long maximumSearchResults = 0)
        {
            DataOperation dataOp = NewDataOperation();
            dataOp.UseDistinct = useDistinct;
            return dataOp.SelectList<ChartDeficiencyList>(join, joinWhereClause, joinOrderClause, maximumSearchResults);
        }
        private DocumentDeficiencyList GetDocumentDeficiencyList(Join join, JoinWhereClause joinWhereClause, JoinOrderClause joinOrderClause, bool useDistinct, long maximumSearchResults = 0)
        {
            DataOperation dataOp = NewDataOperation();
            dataOp.UseDistinct = useDistinct;
            return dataOp.SelectList<DocumentDeficiencyList>(join, joinWhereClause, joinOrderClause, maximumSearchResults);
        }
        /// <summary>
        /// The count query receives no order clause and no result limit, only the join, the where
        /// clause and the distinct setting.
        /// </summary>
        private long GetDeficienciesCount(Join join, JoinWhereClause joinWhereClause, bool useDistinct)
        {
            DataOperation dataOp = NewDataOperation();
            dataOp.UseDistinct = useDistinct;
            return dataOp.SelectCount(join, joinWhereClause);
        }
        #endregion
        #region Join Helper Methods
        /// <summary>
        /// This is an inner join, so a chart deficiency whose DELINQLEVEL has no delinquencylevel
        /// row is left out of both the list and the count.
        /// </summary>
        static private Join getChartDeficiencyDelinquencyLevelJoin(Join leftPreviousJoin, JoinTable jChartDeficiency, JoinTable jDelinquencyLevel)
        {
            Join join = new Join(leftPreviousJoin, jDelinquencyLevel, JoinType.Inner);
            join.Condition.Add(jChartDeficiency[Schema.chartdeficiency.Columns.DELINQLEVEL], jDelinquencyLevel[Schema.delinquencylevel.Columns.DELINQLEVEL]);
            return join;
        }
        static private Join getDocumentDeficiencyDelinquencyLevelJoin(Join leftPreviousJoin, JoinTable jDocumentDeficiency, JoinTable jDelinquencyLevel)
        {
            Join join = new Join(leftPreviousJoin, jDelinquencyLevel, JoinType.Inner);
            join.Condition.Add(jDocumentDeficiency[Schema.docdeficiency.Columns.DELINQLEVEL], jDelinquencyLevel[Schema.delinquencylevel.Columns.DELINQLEVEL]);
            return join;
        }
        /// <summary>
        /// The physician filter matches either the assigned or the resident physician. The same
        /// PhysicianNum field is applied to each column in a separate clause, and the two clauses
        /// are ORed within one grouping clause. Status and type each go into their own clause
        /// before joining the caller's where clause.
        /// </summary>
        static private void addDeficiencyConstraints(JoinWhereClause leftPreviousJoin, IEnumerable<SearchField> fields, JoinColumn assignedPhysicianColumn, JoinColumn residentPhysicianColumn,
                                                        JoinColumn deficiencyStatusColumn, JoinColumn deficiencyTypeColumn)
        {
            JoinWhereClause addressesWhereClause = new JoinWhereClause();
            JoinWhereClause assignedPhysicianWhereClause = new JoinWhereClause();
            JoinWhereClause residentPhysicianWhereClause = new JoinWhereClause();
            //add the physician option constraints
            SearchDataAccessBase.addOptionFieldConstraint(assignedPhysicianWhereClause, fields, ChartMetaDataType.PhysicianNum, assignedPhysicianColumn);
            SearchDataAccessBase.addOptionFieldConstraint(residentPhysicianWhereClause, fields, ChartMetaDataType.PhysicianNum, residentPhysicianColumn);
            addressesWhereClause.Add(assignedPhysicianWhereClause, Connector.Or);
            addressesWhereClause.Add(residentPhysicianWhereClause, Connector.Or);
            leftPreviousJoin.Add(addressesWhereClause);
            //add the deficiency status constraints
            JoinWhereClause deficiencyStatusWhereClause = new JoinWhereClause();
            // Status is not taken from the search fields here. Every result is Pending or
            // SuspendedFromPending, whatever fields are given.
            deficiencyStatusWhereClause.Add(deficiencyStatusColumn, Convert.ToInt64(DeficiencyStatus.Pending), Connector.Or);
            deficiencyStatusWhereClause.Add(deficiencyStatusColumn, Convert.ToInt64(DeficiencyStatus.SuspendedFromPending), Connector.Or);
            leftPreviousJoin.Add(deficiencyStatusWhereClause);
            //add deficiency type constraint
            JoinWhereClause deficiencyTypeWhereClause = new JoinWhereClause();
            SearchDataAccessBase.addOptionFieldConstraint(deficiencyTypeWhereClause, fields, ChartMetaDataType.DeficiencyType, deficiencyTypeColumn);
            leftPreviousJoin.Add(deficiencyTypeWhereClause);
        }
        /// <summary>
        /// Sorts newest first. For example, a deficiency added later is listed ahead of one added
        /// earlier.
        /// </summary>
        static private JoinOrderClause getOrderByDateAddedDesc(JoinColumn dateAddedColumn)
        {
            JoinOrderClause joinOrderClause = new JoinOrderClause();
            joinOrderClause.Add(dateAddedColumn, OrderType.Descending);
            return joinOrderClause;
        }
        /// <summary>
        /// Selects every column of whichever deficiency table is passed in (chartdeficiency or
        /// docdeficiency). It adds a fixed set of chart columns, including patient names, facility,
        /// discharge date and department, plus the delinquency level's abbreviation and color.
        /// </summary>
        static private void addDeficiencySelects(Join join, JoinTable jDeficiencyTable, JoinTable jChart, JoinTable jDelinquencyLevel)
        {
            join.AddSelectColumns(jDeficiencyTable.Columns);
            join.AddSelectColumn(jChart[Schema.chart.Columns.CHTIDNUMBER]);
            join.AddSelectColumn(jChart[Schema.chart.Columns.PTFIRSTNAME]);
            join.AddSelectColumn(jChart[Schema.chart.Columns.PTLASTNAME]);
            join.AddSelectColumn(jChart[Schema.chart.Columns.FACILITYNUM]);
            join.AddSelectColumn(jChart[Schema.chart.Columns.DISCHARGEDATE]);
            join.AddSelectColumn(jChart[Schema.chart.Columns.DPTNUM]);
            join.AddSelectColumn(jDelinquencyLevel[Schema.delinquencylevel.Columns.LEVELABBREVNAME]);
            join.AddSelectColumn(jDelinquencyLevel[Schema.delinquencylevel.Columns.DELINQLEVELCOLOR]);
        }
        /// <summary>
        /// Only the item type is taken from chartxitemdata, so each document deficiency row shows
        /// which document type it concerns.
        /// </summary>
        static private void addDocumentDeficiencySelects(Join join, JoinTable jChartXItemData)
        {
            join.AddSelectColumn(jChartXItemData[Schema.chartxitemdata.Columns.ITEMTYPENUM]);
        }
        #endregion
        /// <summary>
        /// Hands the base Session to the attached state. When Session is null, obj.SessionObject is
        /// left as it was.
        /// </summary>
        protected internal override void OnSessionAttach(ISessionState obj)
        {
            if (base.Session != null)
                obj.SessionObject = base.Session;
        }
    }
}
