/*
 * Reads completed document deficiencies by document, by chart, or by document and deficiency type,
 * and builds physician query results for a chart. The physician query methods first fetch the
 * physician query forms through Form.GetPhysicianQueryForms with the session's data source, then
 * use their IDs as an IN filter on itemdata.ITEMTYPENUM, joined to completeddocdfcy on ITEMNUM.
 * One query runs per chunk of IDs, and rows or counts are combined afterwards. Methods that read
 * __Session require an instance built with a session.
 */
using System;
using Meldanix;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Common;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Common.MedicalRecords;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using FenteLor;
using Meldanix.Types;

namespace Meldanix.Core.MedicalRecords.Data
{
    internal class CompletedDocumentDeficiencyDataAccess : DataAccessBase
    {
        private Session __Session;

        public CompletedDocumentDeficiencyDataAccess(string datasourceName) : base(datasourceName) { }

        public CompletedDocumentDeficiencyDataAccess(Session session) : base(session.DataSourceName)
        {
            __Session = session;
        }

        protected internal override void OnSessionAttach(ISessionState obj)
        {
            if (__Session != null)
            {
                obj.SessionObject = __Session;
            }
        }

        /// <summary>
        /// All completed deficiencies on one document, of any type.
        /// </summary>
        public CompletedDocumentDeficiencyList ForDocumentID(long docID)
        {
            WhereClause docWhere = new WhereClause();
            docWhere.Add(completeddocdfcy.Columns.ITEMNUM, docID);

            return this.NewDataOperation().SelectList<CompletedDocumentDeficiencyList>(docWhere);
        }

        /// <summary>
        /// All completed deficiencies across a chart, of any type.
        /// </summary>
        public CompletedDocumentDeficiencyList ForChartID(long chartID)
        {
            WhereClause chartIDWhere = new WhereClause();
            chartIDWhere.Add(completeddocdfcy.Columns.CHTNUM, chartID);

            return this.NewDataOperation().SelectList<CompletedDocumentDeficiencyList>(chartIDWhere);
        }

        /// <summary>
        /// Reads completed document deficiencies of the physician query type, then keeps those whose
        /// document type is a physician query form.
        /// </summary>
        internal CompletedDocumentDeficiencyList GetCompletedPhysicianQueryDeficiencies(long chartID)
        {
            // The chart ID and the physician query type code fill the query's two Value slots in
            // that order.
            CompletedDocumentDeficiencyList cddl = _getCompletedDocDeficienciesForChartByTypeQuery.ExecuteListAs<CompletedDocumentDeficiencyList>
                (this.NewDataOperation(), chartID, (long)DeficiencyType.PhysicianQuery);

            FormList physQuery = Form.GetPhysicianQueryForms(__Session.DataSourceName);

            // Remove any deficiencies that don't have physician query docs
            CompletedDocumentDeficiencyList removal = new CompletedDocumentDeficiencyList();
            foreach (CompletedDocumentDeficiency cdd in cddl)
            {
                // Find on DocumentTypeID returns null when no form has that ID, so such
                // deficiencies are left out of the result.
                if (physQuery.Find(cdd.DocumentTypeID) != null) removal.Add(cdd);
            }
            return removal;
        }

        // Getting PhysicianQuery List
        internal List<PhysicianQuery> GetPhysicianQueriesForChart(long chartID)
        {
            // Get Physician Query Document Types, and create an inClause.
            IEnumerable<Form> queryForms = Form.GetPhysicianQueryForms(__Session.DataSourceName);

            // Only the form IDs are needed, as values for the ITEMTYPENUM IN filter.
            IEnumerable<long> queryFormIDs = queryForms.Convert(f => f.ID);

            // Rows from every chunk are gathered here before any PhysicianQuery is built.
            List<AggregateDataObject> aggList = new List<AggregateDataObject>();

            // Break into smaller chunks, to avoid Message exceeds configured limit on max inclause list size (1000) error
            foreach (InClauseList inClauseList in queryFormIDs.Slice().AsInClauseList())
            {
                // Get all the item datum where the type is a Query Form, and the completeddocdfcy type is a physician query
                aggList.AddRange(_getPhysicianQueriesByChartID.ExecuteList(this.NewDataOperation(), chartID, inClauseList));
            }

            // Each joined row supplies both parts: its itemdata columns become the
            // MedicalRecordsDocument for the chart, and its completeddocdfcy columns the
            // CompletedDocumentDeficiency.
            return aggList.Convert(ado => new PhysicianQuery(__Session, new MedicalRecordsDocument(__Session, chartID, ado.GetDataObject<itemdata>()),
                new CompletedDocumentDeficiency(__Session, ado.GetDataObject<completeddocdfcy>()), -1)).ToList();
        }

        internal long GetPhysicianQueryCountForChart(long chartID)
        {
            // Get Physician Query Document Types, and create an inClause.
            IEnumerable<Form> queryForms = Form.GetPhysicianQueryForms(__Session.DataSourceName);

            IEnumerable<long> queryFormIDs = queryForms.Convert(f => f.ID);

            // Per-chunk counts are summed, so chunks counting 3 and 2 rows give 5.
            long queryCount = 0;

            // Break into smaller chunks, to avoid Message exceeds configured limit on max inclause list size (1000) error
            foreach (InClauseList inClauseList in queryFormIDs.Slice().AsInClauseList())
            {
                AggregateDataObject cddObj = _getPhysicianQueryCountByChartID.Execute(this.NewDataOperation(), chartID, inClauseList);

                // The count query returns one aggregate row per chunk, holding the COUNT of
                // DFCYNUM.
                queryCount += cddObj.GetSqlCount(completeddocdfcy.Columns.DFCYNUM).Value;
            }
            return queryCount;
        }

        /// <summary>
        /// Both itemnum and the deficiency type, cast to its long code, filter the rows.
        /// </summary>
        internal CompletedDocumentDeficiencyList GetDeficienciesOnDocument(long itemnum, DeficiencyType deficiencyType)
        {
            return _getDeficienciesOnDocument.ExecuteListAs<CompletedDocumentDeficiencyList>
                (this.NewDataOperation(), itemnum, (long)deficiencyType);
        }

        #region Static

        /// <summary>
        /// Two Value slots: chart number, then deficiency type code.
        /// </summary>
        private static IQuery _getCompletedDocDeficienciesForChartByTypeQuery
            = Select.From<completeddocdfcy>().Where
            .Column(completeddocdfcy.Columns.CHTNUM).Equals.Value.And
            .Column(completeddocdfcy.Columns.DFCYTYPE).Equals.Value
            .EndQuery;

        /// <summary>
        /// Same join and filter as _getPhysicianQueriesByChartID but selects only a count; the
        /// deficiency type is fixed in the query, leaving the chart ID and the IN list as
        /// parameters.
        /// </summary>
        private static IQuery _getPhysicianQueryCountByChartID =
            Select.Columns(completeddocdfcy.Columns.DFCYNUM.SQLCountOf())
            .From<completeddocdfcy>().InnerJoin<itemdata>()
            .On.Column(completeddocdfcy.Columns.ITEMNUM).Equals.Column(itemdata.Columns.ITEMNUM)
            .Where.Column(completeddocdfcy.Columns.CHTNUM).Equals.Value.And
                  .Column(itemdata.Columns.ITEMTYPENUM).In.Values.And
                  .Column(completeddocdfcy.Columns.DFCYTYPE).Equals.ConstantValue((long)DeficiencyType.PhysicianQuery).EndQuery;

        /// <summary>
        /// Selects all columns of both tables so each row can be split into itemdata and
        /// completeddocdfcy objects; the parameters are the chart ID and one chunk of form IDs.
        /// </summary>
        private static IQuery _getPhysicianQueriesByChartID
            = Select.Columns(itemdata.Columns.All, completeddocdfcy.Columns.All)
            .From<completeddocdfcy>().InnerJoin<itemdata>().On
            .Column(completeddocdfcy.Columns.ITEMNUM).Equals.Column(itemdata.Columns.ITEMNUM)
            .Where.Column(completeddocdfcy.Columns.CHTNUM).Equals.Value.And
                  .Column(itemdata.Columns.ITEMTYPENUM).In.Values.And
                  .Column(completeddocdfcy.Columns.DFCYTYPE).Equals.ConstantValue((long)DeficiencyType.PhysicianQuery).EndQuery;

        /// <summary>
        /// Two Value slots: document ITEMNUM, then deficiency type code.
        /// </summary>
        private static IQuery _getDeficienciesOnDocument = Select.From<completeddocdfcy>()
            .Where.Column(completeddocdfcy.Columns.ITEMNUM).Equals.Value.And
                  .Column(completeddocdfcy.Columns.DFCYTYPE).Equals.Value.EndQuery;

        #endregion
    }
}
