/*
 * Loads medical-records documents for charts, tabs, print templates, medical record numbers and ID
 * sets, and turns database rows into MedicalRecordsDocument objects and lists. Four static
 * prebuilt queries take positional parameters in the order their join and Where clauses declare
 * value slots. The other list methods build JoinTable, Join, JoinWhereClause and JoinOrderClause
 * objects on each call and pass them to NewDataOperation().SelectList. Every join-built list query
 * ends its ordering through AppendDocListSortTypeOrderBy, which reads the system-wide sort setting
 * through the session's data source name. The session from one constructor is passed into built
 * documents, supplies the current user, feeds confidentiality filtering and is attached to
 * session-aware objects by OnSessionAttach.
 */
using Meldanix;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using System;
using System.Collections;
using System.Collections.Generic;
using Meldanix.Core.Healthcare;
using Meldanix.Data.Legacy;
using OrderType = Meldanix.Data.Legacy.OrderType;
using Meldanix.Data;
using FenteLor;
using ChtPrintTmplIt = FenteLor.chtprinttmplit;
using Meldanix.Types;
using Meldanix.Types.Emit;
using Meldanix.Common.MedicalRecords;
using Meldanix.Common.Diagnostics;
using Meldanix.Common.Core.Healthcare;
using System.Linq;
using Meldanix.Data.StaticQuery;

namespace Meldanix.Core.MedicalRecords.Data
{
    // NOTE: This class IS NOT DEPENDENT on the Patient class.  This class does not require 
    // patient knowledge.
    internal class DocumentDataAccess : DataAccessBase
    {
        #region Data Member Variables
        /// <summary>
        /// Null when the data-source-only constructor is used. Members that pass Session into
        /// documents, read Session.User or call AppendDocListSortTypeOrderBy need an instance
        /// created with a session.
        /// </summary>
        private Session _session;

        /// <summary>
        /// Returns one row for each link between a document and a requested tab's document type.
        /// Parameters are, in order, chart number, item status and the tab-number list for the IN
        /// clause. Because the tab join goes through item type, a document whose type is mapped to
        /// two requested tabs comes back twice, once with each TABNUM.
        /// </summary>
        private static IQuery _chartTabCountQuery = Select.Columns(
            new DatabaseColumn[] { tabxitemtype.Columns.All, itemdata.Columns.All, chartxitemdata.Columns.All }
        ).From<chartxitemdata>()
            .InnerJoin<itemdata>().On(itemdata.Columns.ITEMNUM).Equals(chartxitemdata.Columns.ITEMNUM)
            .InnerJoin<tabxitemtype>().On(tabxitemtype.Columns.ITEMTYPENUM).Equals(chartxitemdata.Columns.ITEMTYPENUM)
            .Where(chartxitemdata.Columns.CHTNUM).Equals.Value
            .And(itemdata.Columns.STATUS).Equals.Value
            .And(tabxitemtype.Columns.TABNUM).In.Values
            .EndQuery;

        /// <summary>
        /// Uses the same chart and status filter as the tab query, but matches the IN list against
        /// chartxitemdata.ITEMTYPENUM directly, so it takes document type IDs instead of tab
        /// numbers. Parameters are chart number, status, then the type ID list.
        /// </summary>
        private static IQuery _otherTabTabCountQuery = Select.Columns(
            new DatabaseColumn[] { itemdata.Columns.All, chartxitemdata.Columns.All }
        ).From<chartxitemdata>()
            .InnerJoin<itemdata>().On(itemdata.Columns.ITEMNUM).Equals(chartxitemdata.Columns.ITEMNUM)
            .Where(chartxitemdata.Columns.CHTNUM).Equals.Value
            .And(itemdata.Columns.STATUS).Equals.Value
            .And(chartxitemdata.Columns.ITEMTYPENUM).In.Values
            .EndQuery;

        /// <summary>
        /// Both joins are left outer, so an item still comes back when it has no chart link or no
        /// per-user view row. The user number sits in the join condition rather than the Where, so
        /// a missing row for that user gives nulls instead of dropping the item. Parameters are the
        /// user number first, because its slot comes before the IN list, then the ID list.
        /// </summary>
        private static IQuery _selectedDocumentsQuery = Select.Columns(
            new DatabaseColumn[] { mruserxitemdata.Columns.LASTPAGEVIEWED, mruserxitemdata.Columns.VIEWSTATUS, mruserxitemdata.Columns.ITEMNUM, chartxitemdata.Columns.ANALYSISSTATUS, chartxitemdata.Columns.CHTNUM, itemdata.Columns.All }
        ).From<itemdata>()
            .LeftOuterJoin<chartxitemdata>().On(itemdata.Columns.ITEMNUM).Equals(chartxitemdata.Columns.ITEMNUM)
            .LeftOuterJoin<mruserxitemdata>().On(mruserxitemdata.Columns.ITEMNUM).Equals(itemdata.Columns.ITEMNUM).And.Column(mruserxitemdata.Columns.USERNUM).Equals.Value
            .Where(itemdata.Columns.ITEMNUM).In.Values
            .EndQuery;

        /// <summary>
        /// Inner joins through chartxitemdata to chart, so only items linked to a chart whose
        /// MEDRECNUMBER equals the single parameter are returned, one row per chart link.
        /// </summary>
        private static IQuery _getDocumentsForMedicalRecordNumberQuery = Select.Columns(
            new DatabaseColumn[] { chartxitemdata.Columns.CHTNUM, itemdata.Columns.All }
        ).From<itemdata>()
            .InnerJoin<chartxitemdata>().On(itemdata.Columns.ITEMNUM).Equals(chartxitemdata.Columns.ITEMNUM)
            .InnerJoin<chart>().On(chartxitemdata.Columns.CHTNUM).Equals(chart.Columns.CHTNUM)
            .Where(chart.Columns.MEDRECNUMBER).Equals.Value
            .EndQuery;

        #endregion

        #region Constructors

        // This constructor should never be used by AAM.  It should only be
        // used by system modules that are very low-level and which never interact 
        // with AAM.  (For example the upgrade)
        public DocumentDataAccess(string datasourceName) : base(datasourceName)
        {
        }

        // This constructor should be the one used by AAM
        public DocumentDataAccess(Session session) : base(session.DataSourceName)
        {
            // Kept so that built documents, confidentiality filtering, the current user's view
            // status and the sort setting lookup can all use this session.
            _session = session;
        }
        #endregion

        protected Session Session
        {
            get
            {
                return _session;
            }
        }

        /// <summary>
        /// Hands this access object's session to the given session-state object. When the instance
        /// was built from a data source name alone there is no session, and the object is left
        /// untouched.
        /// </summary>
        protected internal override void OnSessionAttach(ISessionState obj)
        {
            if (Session != null)
            {
                obj.SessionObject = Session;
            }
        }

        #region Internal Methods
        /// <summary>
        /// Filters on the single item number and maps the row into a MedicalRecordsDocument through
        /// the typed Select. Unlike the list methods here, it applies no status filter, so items of
        /// any status are returned.
        /// </summary>
        internal MedicalRecordsDocument GetDocument(long documentID)
        {
            WhereClause wc = new WhereClause();
            wc.Add(itemdata.Columns.ITEMNUM, documentID);
            return this.NewDataOperation().Select<MedicalRecordsDocument>(wc);
        }

        internal MedicalRecordsDocumentList GetDocuments(long[] documentIDs)
        {
            MedicalRecordsDocumentList documents = new MedicalRecordsDocumentList();
            // An empty ID array skips the query and returns the empty list, so no Where clause
            // without terms is ever built.
            if (documentIDs.Length > 0)
            {
                WhereClause wc = new WhereClause();
                // Tracks IDs already added so each ITEMNUM appears once in the Or chain; for the
                // input {4, 9, 4} the clause gets only 4 and 9.
                Hashtable dupHash = new Hashtable();
                for (int i = 0; i < documentIDs.Length; i++)
                {
                    long itemNum = documentIDs[i];
                    if (!dupHash.ContainsKey(itemNum))
                    {
                        // The Or connector makes the terms alternatives, so an item matching any
                        // listed ID is returned. As in GetDocument, there is no status filter.
                        wc.Add(itemdata.Columns.ITEMNUM, itemNum, Operator.Equals, Connector.Or);
                        dupHash.Add(itemNum, itemNum);
                    }
                }
                documents = this.NewDataOperation().SelectList<MedicalRecordsDocumentList>(wc);

            }
            return documents;
        }

        internal MedicalRecordsDocumentList GetDocumentsForMedicalRecordNumber(string medicalRecordNumber)
        {
            var documents = new MedicalRecordsDocumentList();
            // The parameter array holds only the medical record number, which matches the single
            // value slot in the prebuilt query.
            foreach (var aggregate in _getDocumentsForMedicalRecordNumberQuery.ExecuteList(this.NewDataOperation(), new object[] { medicalRecordNumber }))
            {
                itemdata document = aggregate.GetDataObject<itemdata>();
                chartxitemdata chartXItem = aggregate.GetDataObject<chartxitemdata>();

                // The chart number comes from the link row, so a document linked to two charts
                // with this record number yields two objects, each tied to its own chart.
                var mrDoc = new MedicalRecordsDocument(Session, chartXItem.chtnum, document);
                documents.Add(mrDoc);
            }
            return documents;
        }

        internal MedicalRecordsDocumentList GetDocumentsWithStatus(long[] documentIDs)
        {
            var documents = new MedicalRecordsDocumentList();
            // Runs the prebuilt query once for each list produced from the IDs by
            // Slice().AsInClauseList() and appends the rows. The output therefore follows batch
            // order, with no defined order inside a batch.
            foreach (var list in documentIDs.Slice().AsInClauseList())
            {
                // Session.User.ID fills the join's user slot and the list fills the IN clause, in
                // the query's value order.
                foreach (var aggregate in _selectedDocumentsQuery.ExecuteList(this.NewDataOperation(), new object[] { Session.User.ID, list }))
                {
                    var mrDoc = new MedicalRecordsDocument(Session, aggregate.GetDataObject<itemdata>(), aggregate.GetDataObject<chartxitemdata>(), aggregate.GetDataObject<mruserxitemdata>());
                    documents.Add(mrDoc);
                }
            }
            return documents;
        }

        internal MedicalRecordsDocumentList GetChartDocuments(long chartID)
        {
            JoinTable jChartXItemData = new JoinTable(typeof(ChartXItemData));
            JoinTable jItemData = new JoinTable(typeof(MedicalRecordsDocument));
            // The inner join keeps only items linked to this chart. Only item columns are
            // selected, so each row maps onto a MedicalRecordsDocument.
            Join join = new Join(jChartXItemData, jItemData, JoinType.Inner);
            join.AddSelectColumns(jItemData.Columns);
            join.Condition.Add(jChartXItemData[chartxitemdata.Columns.ITEMNUM], jItemData[itemdata.Columns.ITEMNUM]);

            JoinWhereClause whereClause = new JoinWhereClause();
            whereClause.Add(jChartXItemData[chartxitemdata.Columns.CHTNUM], chartID, Connector.And);
            whereClause.Add(jItemData[itemdata.Columns.STATUS], (int)DocumentStatus.Normal, Connector.And);

            JoinOrderClause ocJ = new JoinOrderClause();
            // Orders by document type number from highest to lowest, then by position within the
            // chart, then by the configured date or post order, so documents of one type stay
            // together.
            ocJ.Add(jChartXItemData[chartxitemdata.Columns.ITEMTYPENUM], OrderType.Descending);
            ocJ.Add(jChartXItemData[chartxitemdata.Columns.SEQNUM], OrderType.Ascending);
            AppendDocListSortTypeOrderBy(ocJ, jItemData);

            return this.NewDataOperation().SelectList<MedicalRecordsDocumentList>(join, whereClause, ocJ);
        }

        internal MedicalRecordsDocumentList GetChartDocumentsForDocumentType(long chartID, long documentTypeID)
        {
            JoinTable jChartXItemData = new JoinTable(typeof(ChartXItemData));
            JoinTable jItemData = new JoinTable(typeof(MedicalRecordsDocument));
            Join join = new Join(jChartXItemData, jItemData, JoinType.Inner);
            join.AddSelectColumns(jItemData.Columns);
            join.AddSelectColumn(jChartXItemData[chartxitemdata.Columns.SEQNUM]);
            join.Condition.Add(jChartXItemData[chartxitemdata.Columns.ITEMNUM], jItemData[itemdata.Columns.ITEMNUM]);

            JoinWhereClause whereClause = new JoinWhereClause();
            whereClause.Add(jChartXItemData[chartxitemdata.Columns.CHTNUM], chartID, Connector.And);
            // Restricting the link row to one ITEMTYPENUM narrows the chart's documents to a
            // single type. With the type fixed, SEQNUM alone decides placement ahead of the
            // configured date order.
            whereClause.Add(jChartXItemData[chartxitemdata.Columns.ITEMTYPENUM], documentTypeID, Connector.And);
            whereClause.Add(jItemData[itemdata.Columns.STATUS], (int)DocumentStatus.Normal, Connector.And);

            // Sorting by seqnum then by ItemDate
            JoinOrderClause ocJ = new JoinOrderClause();
            ocJ.Add(jChartXItemData[chartxitemdata.Columns.SEQNUM], OrderType.Ascending);
            AppendDocListSortTypeOrderBy(ocJ, jItemData);

            return this.NewDataOperation().SelectList<MedicalRecordsDocumentList>(join, whereClause, ocJ);
        }

        internal MedicalRecordsDocumentList GetChartDocumentsForPrintTemplate(long chartID, long printTemplateID)
        {
            JoinTable jItemData = new JoinTable(typeof(MedicalRecordsDocument));
            JoinTable jChartXItemData = new JoinTable(typeof(ChartXItemData));
            JoinTable jChtPrintTmplIt = new JoinTable(typeof(PrintTemplateDocType));

            // Items are first joined to their chart links, and the links are then joined by item
            // type to the print template's document-type rows. A document is kept only when its
            // type appears in the template.
            Join joinC = new Join(jItemData, jChartXItemData, JoinType.Inner);
            joinC.AddSelectColumns(jItemData.Columns);
            joinC.Condition.Add(jItemData[itemdata.Columns.ITEMNUM], jChartXItemData[chartxitemdata.Columns.ITEMNUM]);

            Join join = new Join(joinC, jChtPrintTmplIt, JoinType.Inner);
            // The template rows contribute only their SEQNUM, which becomes the primary sort key.
            join.AddSelectColumn(jChtPrintTmplIt[ChtPrintTmplIt.Columns.SEQNUM]);
            join.Condition.Add(jChartXItemData[chartxitemdata.Columns.ITEMTYPENUM], jChtPrintTmplIt[ChtPrintTmplIt.Columns.ITEMTYPENUM]);

            JoinWhereClause whereClause = new JoinWhereClause();
            whereClause.Add(jChartXItemData[chartxitemdata.Columns.CHTNUM], chartID, Connector.And);
            whereClause.Add(jChtPrintTmplIt[ChtPrintTmplIt.Columns.CHTPRINTTMPLNUM], printTemplateID, Connector.And);
            whereClause.Add(jItemData[itemdata.Columns.STATUS], (int)DocumentStatus.Normal, Connector.And);

            // Sorting by seqnum of the chtprinttmplitxdoctype table, then
            // chartxitemdata seqnum then by ItemDate
            JoinOrderClause ocJ = new JoinOrderClause();
            // No direction is given here, so the order clause's default applies to the template
            // sequence. The chart sequence and the configured date order break ties.
            ocJ.Add(jChtPrintTmplIt[ChtPrintTmplIt.Columns.SEQNUM]);
            ocJ.Add(jChartXItemData[chartxitemdata.Columns.SEQNUM], OrderType.Ascending);
            AppendDocListSortTypeOrderBy(ocJ, jItemData);

            var dl = this.NewDataOperation().SelectList<MedicalRecordsDocumentList>(join, whereClause, ocJ);

            // Passes the loaded list and this session to the confidentiality helper before
            // returning. This is the only method here that does so.
            MRMConfidentialityHelper.FilterDocuments(Session, dl);

            return dl;
        }


        internal MedicalRecordsDocumentList GetChartDocumentsForTab(Chart chart, UITab tab, long userID)
        {
            // Convenience overload that never filters by view status.
            return this.GetChartDocumentsForTab(chart, tab, userID, false);
        }
        internal MedicalRecordsDocumentList GetChartDocumentsForTab(Chart chart, UITab tab, long userID, bool filterByViewStatus)
        {
            // Starts empty, so tab types that run no query, and the other-documents tab with no
            // configured types, return an empty list.
            var documents = new MedicalRecordsDocumentList();

            JoinTable jChartXItemData = new JoinTable(typeof(ChartXItemData));
            JoinTable jItemData = new JoinTable(typeof(MedicalRecordsDocument));
            JoinTable joinUserDocumentViewStatus = new JoinTable(typeof(UserDocumentViewStatus));

            // Ties chart links to items and exposes the link's analysis and coding status
            // alongside the item columns.
            Join join1 = new Join(jChartXItemData, jItemData, JoinType.Inner);
            join1.Condition.Add(jChartXItemData[chartxitemdata.Columns.ITEMNUM], jItemData[itemdata.Columns.ITEMNUM]);
            join1.AddSelectColumns(jItemData.Columns);
            join1.AddSelectColumn(jChartXItemData[chartxitemdata.Columns.ANALYSISSTATUS]);
            join1.AddSelectColumn(jChartXItemData[chartxitemdata.Columns.CODINGSTATUS]);

            // Left outer join to the per-user view rows, with the user number in the join
            // condition. Documents this user has never opened still appear, with null view
            // columns.
            Join join2 = new Join(join1, joinUserDocumentViewStatus, JoinType.LeftOuter);
            join2.Condition.Add(jChartXItemData[chartxitemdata.Columns.ITEMNUM], joinUserDocumentViewStatus[mruserxitemdata.Columns.ITEMNUM]);
            join2.Condition.Add(joinUserDocumentViewStatus[mruserxitemdata.Columns.USERNUM], userID);
            join2.AddSelectColumn(joinUserDocumentViewStatus[mruserxitemdata.Columns.LASTPAGEVIEWED]);
            join2.AddSelectColumn(joinUserDocumentViewStatus[mruserxitemdata.Columns.VIEWSTATUS]);

            JoinWhereClause whereClause = new JoinWhereClause();
            whereClause.Add(jChartXItemData[chartxitemdata.Columns.CHTNUM], chart.ID, Connector.And);
            whereClause.Add(jItemData[itemdata.Columns.STATUS], (int)DocumentStatus.Normal, Connector.And);

            // The two view-status conditions are nested in their own clause and added with And, so
            // their Or cannot widen the chart and status filters.
            if (filterByViewStatus)
            {
                // When TabFilter is New it means that we should be limiting the documents by their MRUserXItemData.ViewStatus
                // Add a where clause to limit either to null or Unread
                JoinWhereClause whereClauseViewStatus = new JoinWhereClause();
                whereClauseViewStatus.Add(joinUserDocumentViewStatus[mruserxitemdata.Columns.VIEWSTATUS], (int)DocumentViewStatus.Unread, Operator.NotEquals);
                // The null test is needed because a comparison with null is not true in SQL.
                // Without it, the NotEquals test alone would drop documents that have no view row
                // for this user.
                whereClauseViewStatus.AddNull(joinUserDocumentViewStatus[mruserxitemdata.Columns.VIEWSTATUS], Connector.Or);
                whereClause.Add(whereClauseViewStatus, Connector.And);
            }

            // Tab types not listed in this switch run no query and return the empty list.
            switch (tab.Type)
            {
                case TabType.Patient:
                    {
                        // NOTE: This method CANNOT be used to retrieve documents for a Patient tab
                        // since documents for a Patient tab do not reside in the chart to which they
                        // are associated.
                        throw new MedicalRecordsInvalidOptionException("GetDocumentsForTab cannot be used to retrieve patient documents.");
                    }
                case TabType.AllOtherDocuments:
                    {
                        // We need the doc type table for the orderby clause
                        JoinTable jDocType = new JoinTable(typeof(DocumentType));
                        // The document type table is joined left outer only to supply ITEMTYPENAME
                        // for sorting, so items whose type has no doctype row are not lost.
                        join2 = new Join(join2, jDocType, JoinType.LeftOuter);
                        join2.Condition.Add(jItemData[itemdata.Columns.ITEMTYPENUM], jDocType[doctype.Columns.ITEMTYPENUM]);

                        // The chart's UI preference decides which document types count as other
                        // documents. When it yields none, no query runs and the empty list is
                        // returned.
                        DocumentTypeList docTypes = chart.UIPreference.GetOtherTabDocumentTypes(this.Session);
                        if (docTypes.Count > 0)
                        {
                            JoinWhereClause whereClauseDocTypes = new JoinWhereClause();
                            foreach (DocumentType documentType in docTypes)
                            {
                                // The Or-joined type terms are grouped and added with And, so the
                                // tab shows items of any configured type while the chart and
                                // status filters still apply.
                                whereClauseDocTypes.Add(jChartXItemData[chartxitemdata.Columns.ITEMTYPENUM], documentType.ID, Connector.Or);
                            }
                            whereClause.Add(whereClauseDocTypes, Connector.And);

                            JoinOrderClause orderClause = new JoinOrderClause();
                            // Sorts alphabetically by type name, then by chart sequence, then by
                            // the configured date order, which groups documents of the same type.
                            orderClause.Add(jDocType[doctype.Columns.ITEMTYPENAME], OrderType.Ascending);
                            orderClause.Add(jChartXItemData[chartxitemdata.Columns.SEQNUM], OrderType.Ascending);
                            AppendDocListSortTypeOrderBy(orderClause, jItemData);

                            documents = this.NewDataOperation().SelectList<MedicalRecordsDocumentList>(join2, whereClause, orderClause);
                        }
                        break;
                    }
                case TabType.DocumentType:
                case TabType.AllOriginalDocuments:
                case TabType.PatientFacts:
                case TabType.PatientSpecific:
                    {
                        // The tab-to-type mapping is joined inner, so only documents whose type is
                        // assigned to this tab remain. The mapping's SEQNUM gives the tab's own
                        // type order and is the first sort key.
                        JoinTable jUITabXDocumentType = new JoinTable(typeof(UITabXDocumentType));
                        join2 = new Join(join2, jUITabXDocumentType, JoinType.Inner);
                        join2.Condition.Add(jChartXItemData[chartxitemdata.Columns.ITEMTYPENUM], jUITabXDocumentType[tabxitemtype.Columns.ITEMTYPENUM]);
                        join2.AddSelectColumn(jUITabXDocumentType[tabxitemtype.Columns.SEQNUM]);

                        // Filtering on TABNUM limits the mapping to the requested tab. For
                        // example, tab 12 with types 3 and 8 mapped keeps only the chart's type 3
                        // and type 8 documents.
                        whereClause.Add(jUITabXDocumentType[tabxitemtype.Columns.TABNUM], tab.ID);

                        JoinOrderClause orderClause = new JoinOrderClause();
                        orderClause.Add(jUITabXDocumentType[tabxitemtype.Columns.SEQNUM]);
                        orderClause.Add(jChartXItemData[chartxitemdata.Columns.SEQNUM]);
                        AppendDocListSortTypeOrderBy(orderClause, jItemData);

                        documents = this.NewDataOperation().SelectList<MedicalRecordsDocumentList>(join2, whereClause, orderClause);
                        break;
                    }
            }
            return documents;
        }

        internal MedicalRecordsDocumentList GetChartDocumentsForTabCoders(Chart chart, UITab tab, long userID, CodingFilterType codingFiltertype)
        {
            // The All filter hands off to the plain tab query without view filtering. The rest of
            // this method handles the New filters and any other filter value.
            if (codingFiltertype == CodingFilterType.All)
            { 
                return this.GetChartDocumentsForTab(chart, tab, userID, false);
            }

            var documents = new MedicalRecordsDocumentList();

            JoinTable jChartXItemData = new JoinTable(typeof(ChartXItemData));
            JoinTable jItemData = new JoinTable(typeof(MedicalRecordsDocument));
            JoinTable joinUserDocumentViewStatus = new JoinTable(typeof(UserDocumentViewStatus));

            Join join1 = new Join(jChartXItemData, jItemData, JoinType.Inner);
            join1.Condition.Add(jChartXItemData[chartxitemdata.Columns.ITEMNUM], jItemData[itemdata.Columns.ITEMNUM]);
            join1.AddSelectColumns(jItemData.Columns);
            join1.AddSelectColumn(jChartXItemData[chartxitemdata.Columns.ANALYSISSTATUS]);
            join1.AddSelectColumn(jChartXItemData[chartxitemdata.Columns.CODINGSTATUS]);

            Join join2 = new Join(join1, joinUserDocumentViewStatus, JoinType.LeftOuter);
            join2.Condition.Add(jChartXItemData[chartxitemdata.Columns.ITEMNUM], joinUserDocumentViewStatus[mruserxitemdata.Columns.ITEMNUM]);
            // Only NewForMe limits view rows to the given user. For other filters, the left join
            // matches the view rows of every user for each document.
            if (codingFiltertype == CodingFilterType.NewForMe)
            {
                join2.Condition.Add(joinUserDocumentViewStatus[mruserxitemdata.Columns.USERNUM], userID);
            }

            join2.AddSelectColumn(joinUserDocumentViewStatus[mruserxitemdata.Columns.LASTPAGEVIEWED]);
            join2.AddSelectColumn(joinUserDocumentViewStatus[mruserxitemdata.Columns.VIEWSTATUS]);

            JoinWhereClause whereClause = new JoinWhereClause();
            whereClause.Add(jChartXItemData[chartxitemdata.Columns.CHTNUM], chart.ID, Connector.And);
            whereClause.Add(jItemData[itemdata.Columns.STATUS], (int)DocumentStatus.Normal, Connector.And);

            // Both New filters apply the same view-status restriction. They differ only in whose
            // rows it tests: NewForMe tests this user's rows, and NewForAll tests rows from any
            // user.
            if (codingFiltertype == CodingFilterType.NewForMe || codingFiltertype == CodingFilterType.NewForAll)
            {
                // Add a where clause to limit either to null or Unread
                JoinWhereClause whereClauseViewStatus = new JoinWhereClause();
                whereClauseViewStatus.Add(joinUserDocumentViewStatus[mruserxitemdata.Columns.VIEWSTATUS], (int)DocumentViewStatus.Unread, Operator.NotEquals);
                whereClauseViewStatus.AddNull(joinUserDocumentViewStatus[mruserxitemdata.Columns.VIEWSTATUS], Connector.Or);
                whereClause.Add(whereClauseViewStatus, Connector.And);
            }

            switch (tab.Type)
            {
                case TabType.Patient:
                    {
                        // NOTE: This method CANNOT be used to retrieve documents for a Patient tab
                        // since documents for a Patient tab do not reside in the chart to which they
                        // are associated.
                        throw new MedicalRecordsInvalidOptionException("GetDocumentsForTab cannot be used to retrieve patient documents.");
                    }
                case TabType.AllOtherDocuments:
                    {
                        // We need the doc type table for the orderby clause
                        JoinTable jDocType = new JoinTable(typeof(DocumentType));
                        join2 = new Join(join2, jDocType, JoinType.LeftOuter);
                        join2.Condition.Add(jItemData[itemdata.Columns.ITEMTYPENUM], jDocType[doctype.Columns.ITEMTYPENUM]);

                        DocumentTypeList docTypes = chart.UIPreference.GetOtherTabDocumentTypes(this.Session);
                        // Unlike GetChartDocumentsForTab, an empty type list adds no type filter
                        // here, and the query still runs over all of the chart's Normal documents.
                        if (docTypes.Count > 0 )
                        { 
                            JoinWhereClause whereClauseDocTypes = new JoinWhereClause();
                            foreach (DocumentType documentType in docTypes)
                            {
                                whereClauseDocTypes.Add(jChartXItemData[chartxitemdata.Columns.ITEMTYPENUM], documentType.ID, Connector.Or);
                            }
                            whereClause.Add(whereClauseDocTypes, Connector.And);
                        }

                        JoinOrderClause orderClause = new JoinOrderClause();
                        // Chart sequence comes before type name here, the reverse of the non-coder
                        // tab query.
                        orderClause.Add(jChartXItemData[chartxitemdata.Columns.SEQNUM], OrderType.Ascending);
                        orderClause.Add(jDocType[doctype.Columns.ITEMTYPENAME], OrderType.Ascending);
                        AppendDocListSortTypeOrderBy(orderClause, jItemData);

                        documents = this.NewDataOperation().SelectList<MedicalRecordsDocumentList>(join2, whereClause, orderClause);
                        break;
                    }
                case TabType.DocumentType:
                case TabType.AllOriginalDocuments:
                case TabType.PatientFacts:
                case TabType.PatientSpecific:
                    {
                        // Uses the same tab-to-type mapping, tab filter and ordering as
                        // GetChartDocumentsForTab.
                        JoinTable jUITabXDocumentType = new JoinTable(typeof(UITabXDocumentType));
                        join2 = new Join(join2, jUITabXDocumentType, JoinType.Inner);
                        join2.Condition.Add(jChartXItemData[chartxitemdata.Columns.ITEMTYPENUM], jUITabXDocumentType[tabxitemtype.Columns.ITEMTYPENUM]);
                        join2.AddSelectColumn(jUITabXDocumentType[tabxitemtype.Columns.SEQNUM]);

                        whereClause.Add(jUITabXDocumentType[tabxitemtype.Columns.TABNUM], tab.ID);

                        JoinOrderClause orderClause = new JoinOrderClause();
                        orderClause.Add(jUITabXDocumentType[tabxitemtype.Columns.SEQNUM]);
                        orderClause.Add(jChartXItemData[chartxitemdata.Columns.SEQNUM]);
                        AppendDocListSortTypeOrderBy(orderClause, jItemData);

                        documents = this.NewDataOperation().SelectList<MedicalRecordsDocumentList>(join2, whereClause, orderClause);
                        break;
                    }
            }
            return documents;
        }

        /// <summary>
        /// Perform a batch load for the NumDocs property of UiTab
        /// </summary>
        internal void FillChartTabCounts(Chart chart, UITabList tabs)
        {
            // Rows from every batch are gathered before any tab is touched.
            List<AggregateDataObject> result = new List<AggregateDataObject>();
            // Tab IDs are converted to a list and batched through Slice().AsInClauseList(). Each
            // batch runs the prebuilt query with the chart ID, Normal status and the batch as the
            // IN list, in that order.
            foreach(var list in tabs.Convert(t => t.ID).Slice().AsInClauseList())
            {
                result.AddRange(_chartTabCountQuery.ExecuteList(this.NewDataOperation(), new object[] { chart.ID, (int)DocumentStatus.Normal, list }));
            }

            // Every tab gets a fresh list first, so tabs with no matching rows end with an empty
            // list rather than contents left from an earlier fill.
            tabs.Action(t => t.Documents = new MedicalRecordsDocumentList());

            foreach (var aggregate in result)
            {
                // A new document object is built for each row, so a document mapped to two tabs
                // becomes two separate objects.
                var doc = new MedicalRecordsDocument(Session, chart.ID, aggregate.GetDataObject<itemdata>());
                long tabnum = aggregate.GetDataObject<tabxitemtype>().tabnum;

                // Each row goes only to the tab whose ID equals the row's TABNUM; with tabs 5 and
                // 7, a row with TABNUM 7 is added to tab 7 alone. The scan visits every tab for
                // every row.
                foreach (UITab ui in tabs)
                {
                    if (tabnum == ui.ID)
                    {
                        ui.Documents.Add(doc);
                    }
                }
            }
        }

        internal MedicalRecordsDocumentList GetOtherTabDocuments(Chart chart)
        {
            var result = new MedicalRecordsDocumentList();
            var docTypes = chart.UIPreference.GetOtherTabDocumentTypes(this.Session);
            // The other tab's type IDs are batched the same way as the tab IDs in
            // FillChartTabCounts.
            foreach (var list in docTypes.Convert(d => d.ID).Slice().AsInClauseList())
            {
                foreach (var aggregate in _otherTabTabCountQuery.ExecuteList(this.NewDataOperation(), new object[] { chart.ID, (int)DocumentStatus.Normal, list }))
                {
                    // Documents are built with the chart ID passed in. They appear in batch order,
                    // with no sorting applied.
                    var doc = new MedicalRecordsDocument(this.Session, chart.ID, aggregate.GetDataObject<itemdata>());
                    result.Add(doc);
                }
            }
            return result;
        }

        internal MedicalRecordsDocumentList GetChartLooseSheets(long chartID)
        {
            JoinTable jChartXItemData = new JoinTable(typeof(ChartXItemData));
            JoinTable jItemData = new JoinTable(typeof(MedicalRecordsDocument));
            JoinTable jDocType = new JoinTable(typeof(DocumentType));

            // Items join to their chart links and then, inner, to the document type table, so only
            // items that have a doctype row are returned. The type table also supplies the name
            // used for sorting.
            Join join1 = new Join(jItemData, jChartXItemData, JoinType.Inner);
            join1.AddSelectColumns(jItemData.Columns);
            join1.Condition.Add(jItemData[itemdata.Columns.ITEMNUM], jChartXItemData[chartxitemdata.Columns.ITEMNUM]);

            Join join2 = new Join(join1, jDocType, JoinType.Inner);
            join2.Condition.Add(jItemData[itemdata.Columns.ITEMTYPENUM], jDocType[doctype.Columns.ITEMTYPENUM]);

            JoinWhereClause whereClause = new JoinWhereClause();
            whereClause.Add(jChartXItemData[chartxitemdata.Columns.CHTNUM], chartID, Connector.And);
            // Loose sheets are the chart's Normal documents whose link still has analysis status
            // NotProcessed.
            whereClause.Add(jChartXItemData[chartxitemdata.Columns.ANALYSISSTATUS], (int)AnalysisStatus.NotProcessed, Connector.And);
            whereClause.Add(jItemData[itemdata.Columns.STATUS], (int)DocumentStatus.Normal, Connector.And);

            // Sorting by ItemTypeName then by SeqNum
            JoinOrderClause ocJ = new JoinOrderClause();
            ocJ.Add(jDocType[doctype.Columns.ITEMTYPENAME], OrderType.Ascending);
            ocJ.Add(jChartXItemData[chartxitemdata.Columns.SEQNUM], OrderType.Ascending);
            AppendDocListSortTypeOrderBy(ocJ, jItemData);

            return this.NewDataOperation().SelectList<MedicalRecordsDocumentList>(join2, whereClause, ocJ);
        }

        internal MedicalRecordsDocumentList GetMultipleChartsDocumentsForDocumentType(string[] chartIDs, long documentTypeID)
        {
            JoinTable jChartXItemData = new JoinTable(typeof(ChartXItemData));
            JoinTable jItemData = new JoinTable(typeof(MedicalRecordsDocument));
            Join join = new Join(jChartXItemData, jItemData, JoinType.Inner);
            join.AddSelectColumns(jItemData.Columns);
            // CHTNUM is selected in addition to the item columns, so each row carries which of the
            // listed charts it belongs to.
            join.AddSelectColumn(jChartXItemData[chartxitemdata.Columns.CHTNUM]);
            join.Condition.Add(jChartXItemData[chartxitemdata.Columns.ITEMNUM], jItemData[itemdata.Columns.ITEMNUM]);

            JoinWhereClause whereClause = new JoinWhereClause();
            // Chart IDs arrive as strings and are chained with Or in their own group. The group is
            // then combined with And, so the type and status filters apply to every listed chart.
            JoinWhereClause whereInChtnum = new JoinWhereClause();
            for (int itemIndex = 0; itemIndex < chartIDs.Length; itemIndex++)
            {
                string id = chartIDs[itemIndex];
                whereInChtnum.Add(jChartXItemData[chartxitemdata.Columns.CHTNUM], id, Connector.Or);
            }
            whereClause.Add(whereInChtnum, Connector.And);
            whereClause.Add(jChartXItemData[chartxitemdata.Columns.ITEMTYPENUM], documentTypeID, Connector.And);
            whereClause.Add(jItemData[itemdata.Columns.STATUS], (int)DocumentStatus.Normal, Connector.And);

            // No chart or sequence keys are used here; ordering comes only from the configured
            // sort setting.
            JoinOrderClause joinOrderClause =
                GetDocumentListJoinOrderClause(jItemData);

            return this.NewDataOperation().SelectList<MedicalRecordsDocumentList>(join, whereClause, joinOrderClause);
        }

        /// <summary>
        /// Wraps AppendDocListSortTypeOrderBy for callers that have no sort keys of their own ahead
        /// of the configured sort.
        /// </summary>
        private JoinOrderClause GetDocumentListJoinOrderClause(JoinTable jItemData)
        {
            JoinOrderClause ocJ = new JoinOrderClause();
            AppendDocListSortTypeOrderBy(ocJ, jItemData);
            return ocJ;
        }

        private void AppendDocListSortTypeOrderBy(JoinOrderClause joinOrderClause, JoinTable jItemData)
        {
            // The setting is looked up through the session's data source name on each call, so
            // this requires an instance created with a session.
            DocumentListSortType sortType =
                MedicalSystemSettings
                    .GetMedicalSystemSettings(_session.DataSourceName)
                    .DocumentListSortOrder;

            switch (sortType)
            {
                // Date-based orders sort by ITEMDATE and then ITEMNUM in the same direction, so
                // documents that share a date still come out in a fixed order. Post-date orders
                // use ITEMNUM alone. All keys are appended after any keys the caller already
                // added.
                case DocumentListSortType.DocumentDateSpecifiedThenPostDateAscending:
                    {
                        joinOrderClause.Add(jItemData[itemdata.Columns.ITEMDATE], OrderType.Ascending);
                        joinOrderClause.Add(jItemData[itemdata.Columns.ITEMNUM], OrderType.Ascending);
                        break;
                    }
                case DocumentListSortType.DocumentDateSpecifiedThenPostDateDescending:
                    {
                        joinOrderClause.Add(jItemData[itemdata.Columns.ITEMDATE], OrderType.Descending);
                        joinOrderClause.Add(jItemData[itemdata.Columns.ITEMNUM], OrderType.Descending);
                        break;
                    }
                case DocumentListSortType.PostDateAscending:
                    {
                        joinOrderClause.Add(jItemData[itemdata.Columns.ITEMNUM], OrderType.Ascending);
                        break;
                    }
                case DocumentListSortType.PostDateDescending:
                    {
                        joinOrderClause.Add(jItemData[itemdata.Columns.ITEMNUM], OrderType.Descending);
                        break;
                    }
                default:
                    {
                        // Any sort setting outside the four handled values makes the whole list
                        // query fail with this exception instead of falling back to another order.
                        throw new MedicalRecordsException("Unknown DocumentListSortType");
                    }
            }
        }
        #endregion
    }
}
