/*
 * Builds and runs the queries that list one chart's documents for one user's personal tab, and
 * turns each returned row into a MedicalRecordsDocument. Three private builders assemble a
 * DynamicQuery over itemdata, joined to document types, chart links, the user's tab settings and
 * per-user view rows, then compile it. The two public methods pick a builder, run it with
 * positional values, and wrap the rows. The values given to ExecuteList must follow the order of
 * the query's value placeholders, so changing a builder's joins or filters means changing every
 * caller's argument list.
 */
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using System;
using System.Collections.Generic;
using Meldanix.Core.Healthcare;
using Meldanix.Data;
using Meldanix.Data.DynamicQuery;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using FenteLor;
using Meldanix.Common.MedicalRecords;
using Select = Meldanix.Data.DynamicQuery.Select;


namespace Meldanix.Core.MedicalRecords.Data
{
    internal class PersonalTabDataAccess : DataAccessBase
    {
        /// <summary>
        /// Set only by the Session constructor. When the object is built from a data source name it
        /// stays null, OnSessionAttach leaves the state alone, and documents are created with a
        /// null session.
        /// </summary>
        private Session _session;
        /// <summary>
        /// Loaded once in the constructor; its DocumentListSortOrder is passed to every query
        /// builder.
        /// </summary>
        private MedicalSystemSettings _settings;

        /// <summary>
        /// With isAll false the query has two placeholders, chart then user. With isAll true it
        /// adds the view-status scope and needs a third value, the status to leave out, which makes
        /// it the same query as getNonCompleteDocumentsForPersonalTab.
        /// </summary>
        private IQuery getDocumentsForPersonalTab(DocumentListSortType documentListSortType, bool isAll = false)
        {
            DynamicQuery dynamicQuery = new DynamicQuery();
            dynamicQuery.Add(Select.Columns(new DatabaseColumn[]{itemdata.Columns.ITEMDATE, itemdata.Columns.ITEMTYPENUM, itemdata.Columns.ITEMNUM
                    , itemdata.Columns.ITEMNAME
                    , mruserxitemdata.Columns.All
                    , chartxitemdata.Columns.CHTNUM
                    , chartxitemdata.Columns.ANALYSISSTATUS
                    , chartxitemdata.Columns.CODINGSTATUS }).From<itemdata>().End);

            dynamicQuery.Add(InnerJoin.With<doctype>().On.Column(itemdata.Columns.ITEMTYPENUM).Equals.Column(doctype.Columns.ITEMTYPENUM).End);
            dynamicQuery.Add(InnerJoin.With<chartxitemdata>().On.Column(itemdata.Columns.ITEMNUM).Equals.Column(chartxitemdata.Columns.ITEMNUM).End);
            // This inner join, together with the USERNUM filter below, drops any document whose
            // type has no tab-settings row for this user.
            dynamicQuery.Add(InnerJoin.With<medusertabsettings>().On.Column(medusertabsettings.Columns.ITEMTYPENUM).Equals.Column(itemdata.Columns.ITEMTYPENUM).End);
            // An outer join, so documents with no view row still come back, with null
            // mruserxitemdata columns. It matches on item number only.
            dynamicQuery.Add(LeftOuterJoin.With<mruserxitemdata>().On.Column(mruserxitemdata.Columns.ITEMNUM).Equals.Column(itemdata.Columns.ITEMNUM).End);

            // First placeholder is the chart ID; the USERNUM filter on the next line takes the
            // second, the user ID.
            dynamicQuery.Add(Where.Column(chartxitemdata.Columns.CHTNUM).Equals.Value.End);
            dynamicQuery.Add(Where.Column(medusertabsettings.Columns.USERNUM).Equals.Value.End,Connector.And);

            if (isAll)
            {
                // The scope groups (VIEWSTATUS not equal to value OR VIEWSTATUS is null) so the OR
                // cannot escape the chart and user filters. The null test keeps outer-join rows
                // with no view data, which an SQL inequality alone would drop, because comparing
                // with NULL is never true.
                dynamicQuery.Add(Where.BeginScope.Column(mruserxitemdata.Columns.VIEWSTATUS).NotEquals.Value.End, Connector.And);
                dynamicQuery.Add(Where.Column(mruserxitemdata.Columns.VIEWSTATUS).Is.Null.EndScope.End, Connector.Or);
            }

            // Rows are grouped by the user's tab sequence first, then by the document's sequence
            // within the chart.
            dynamicQuery.Add(Order.AscendingBy.Column(medusertabsettings.Columns.SEQNUM).End);
            dynamicQuery.Add(Order.AscendingBy.Column(chartxitemdata.Columns.SEQNUM).End);
            
            // The configured sort is added after the two fixed orderings.
            dynamicQuery.AddDocumentSortOrder(documentListSortType);

            return dynamicQuery.Compile();
        }

        /// <summary>
        /// Always applies the view-status scope, so it needs three values: chart ID, user ID, then
        /// the status to leave out.
        /// </summary>
        private IQuery getNonCompleteDocumentsForPersonalTab(DocumentListSortType documentListSortType)
        {
            DynamicQuery dynamicQuery = new DynamicQuery();
            dynamicQuery.Add(Select.Columns(new DatabaseColumn[]{itemdata.Columns.ITEMDATE, itemdata.Columns.ITEMTYPENUM, itemdata.Columns.ITEMNUM
                    , itemdata.Columns.ITEMNAME
                    , mruserxitemdata.Columns.All
                    , chartxitemdata.Columns.CHTNUM
                    , chartxitemdata.Columns.ANALYSISSTATUS
                    , chartxitemdata.Columns.CODINGSTATUS }).From<itemdata>().End);

            dynamicQuery.Add(InnerJoin.With<doctype>().On.Column(itemdata.Columns.ITEMTYPENUM).Equals.Column(doctype.Columns.ITEMTYPENUM).End);
            dynamicQuery.Add(InnerJoin.With<chartxitemdata>().On.Column(itemdata.Columns.ITEMNUM).Equals.Column(chartxitemdata.Columns.ITEMNUM).End);
            dynamicQuery.Add(InnerJoin.With<medusertabsettings>().On.Column(medusertabsettings.Columns.ITEMTYPENUM).Equals.Column(itemdata.Columns.ITEMTYPENUM).End);
            dynamicQuery.Add(LeftOuterJoin.With<mruserxitemdata>().On.Column(mruserxitemdata.Columns.ITEMNUM).Equals.Column(itemdata.Columns.ITEMNUM).End);

            dynamicQuery.Add(Where.Column(chartxitemdata.Columns.CHTNUM).Equals.Value.End);
            dynamicQuery.Add(Where.Column(medusertabsettings.Columns.USERNUM).Equals.Value.End,Connector.And);
            dynamicQuery.Add(Where.BeginScope.Column(mruserxitemdata.Columns.VIEWSTATUS).NotEquals.Value.End, Connector.And);
            dynamicQuery.Add(Where.Column(mruserxitemdata.Columns.VIEWSTATUS).Is.Null.EndScope.End, Connector.Or);

            dynamicQuery.Add(Order.AscendingBy.Column(medusertabsettings.Columns.SEQNUM).End);
            dynamicQuery.Add(Order.AscendingBy.Column(chartxitemdata.Columns.SEQNUM).End);
            
            dynamicQuery.AddDocumentSortOrder(documentListSortType);

            return dynamicQuery.Compile();
        }

        /// <summary>
        /// Differs from getNonCompleteDocumentsForPersonalTab only in the outer join, which is also
        /// limited to one user.
        /// </summary>
        private IQuery getMyNonCompleteDocumentsForPersonalTab(DocumentListSortType documentListSortType)
        {
            DynamicQuery dynamicQuery = new DynamicQuery();
            dynamicQuery.Add(Select.Columns(new DatabaseColumn[]{itemdata.Columns.ITEMDATE, itemdata.Columns.ITEMTYPENUM, itemdata.Columns.ITEMNUM
                    , itemdata.Columns.ITEMNAME
                    , mruserxitemdata.Columns.All
                    , chartxitemdata.Columns.CHTNUM
                    , chartxitemdata.Columns.ANALYSISSTATUS
                    , chartxitemdata.Columns.CODINGSTATUS }).From<itemdata>().End);

            dynamicQuery.Add(InnerJoin.With<doctype>().On.Column(itemdata.Columns.ITEMTYPENUM).Equals.Column(doctype.Columns.ITEMTYPENUM).End);
            dynamicQuery.Add(InnerJoin.With<chartxitemdata>().On.Column(itemdata.Columns.ITEMNUM).Equals.Column(chartxitemdata.Columns.ITEMNUM).End);
            dynamicQuery.Add(InnerJoin.With<medusertabsettings>().On.Column(medusertabsettings.Columns.ITEMTYPENUM).Equals.Column(itemdata.Columns.ITEMTYPENUM).End);
            // The extra user placeholder in the join comes before the WHERE placeholders, so the
            // caller passes the user ID first. View rows of other users no longer match, so a
            // document this user has no row for comes back with a null view status and passes the
            // filter below.
            dynamicQuery.Add(LeftOuterJoin.With<mruserxitemdata>().On
                .Column(mruserxitemdata.Columns.ITEMNUM).Equals.Column(itemdata.Columns.ITEMNUM).And
                .Column(mruserxitemdata.Columns.USERNUM).Equals.Value.End);

            dynamicQuery.Add(Where.Column(chartxitemdata.Columns.CHTNUM).Equals.Value.End);
            dynamicQuery.Add(Where.Column(medusertabsettings.Columns.USERNUM).Equals.Value.End,Connector.And);
            dynamicQuery.Add(Where.BeginScope.Column(mruserxitemdata.Columns.VIEWSTATUS).NotEquals.Value.End, Connector.And);
            dynamicQuery.Add(Where.Column(mruserxitemdata.Columns.VIEWSTATUS).Is.Null.EndScope.End, Connector.Or);

            dynamicQuery.Add(Order.AscendingBy.Column(medusertabsettings.Columns.SEQNUM).End);
            dynamicQuery.Add(Order.AscendingBy.Column(chartxitemdata.Columns.SEQNUM).End);
            
            dynamicQuery.AddDocumentSortOrder(documentListSortType);

            return dynamicQuery.Compile();
        }

        /// <summary>
        /// Reads the medical system settings for the named data source.
        /// </summary>
        public PersonalTabDataAccess(string datasourceName) : base(datasourceName) 
        {
            _settings = MedicalSystemSettings.GetMedicalSystemSettings(datasourceName);
        }

        /// <summary>
        /// Chains to the name constructor so settings are loaded before the session is stored.
        /// </summary>
        public PersonalTabDataAccess(Session session) : this(session.DataSourceName)
        {
            _session = session;
        }

        /// <summary>
        /// Hands the stored session to the data layer's session state only when one was supplied.
        /// </summary>
        protected internal override void OnSessionAttach(ISessionState state)
        {
            if (_session != null)
            {
                state.SessionObject = _session;
            }
        }

        /// <summary>
        /// When filterByViewStatus is true, the result keeps documents whose view status is
        /// anything other than InProgress, or has no view row at all. When it is false, every
        /// document the user's tab settings allow is returned.
        /// </summary>
        public MedicalRecordsDocumentList GetDocumentsForPersonalTab(Int64 chartID, Int64 userID, bool filterByViewStatus)
        {
            IEnumerable<AggregateDataObject> results;

            if(filterByViewStatus)
                results = getNonCompleteDocumentsForPersonalTab(_settings.DocumentListSortOrder)
                    .ExecuteList(NewDataOperation(), chartID, userID, DocumentViewStatus.InProgress);
            else
                results = getDocumentsForPersonalTab(_settings.DocumentListSortOrder)
                    .ExecuteList(NewDataOperation(), chartID, userID);

            // Each row is split into its itemdata, chartxitemdata and mruserxitemdata parts, and
            // the list keeps the order the query sorted.
            MedicalRecordsDocumentList documents = new MedicalRecordsDocumentList();
            foreach (AggregateDataObject item in results)
            {
                documents.Add(new MedicalRecordsDocument(_session, item.GetDataObject<itemdata>(), item.GetDataObject<chartxitemdata>(),
                    item.GetDataObject<mruserxitemdata>()));
            }
            return documents;
        }

        /// <summary>
        /// Picks one of three queries by filter type. Each one binds chartID and userID in the
        /// order its placeholders need.
        /// </summary>
        public MedicalRecordsDocumentList GetDocumentsForPersonalTabCoders(Int64 chartID, Int64 userID, CodingFilterType codingFiltertype)
        {
            IEnumerable<AggregateDataObject> results = null;
            switch (codingFiltertype)
            {
                case CodingFilterType.AllNonViewed:
                    results = getDocumentsForPersonalTab(_settings.DocumentListSortOrder,true)
                    .ExecuteList(NewDataOperation(), chartID, userID, DocumentViewStatus.InProgress);
                    break;
                case CodingFilterType.MyInProgress:
                    // userID is passed twice: first for the join's user condition, then for the
                    // tab-settings filter. Example: user 7, chart 42 gives values 7, 42, 7,
                    // InProgress.
                    results = getMyNonCompleteDocumentsForPersonalTab(_settings.DocumentListSortOrder)
                    .ExecuteList(NewDataOperation(), userID, chartID, userID, DocumentViewStatus.InProgress);
                    break;
                // Any filter value not listed above falls through to the unfiltered query with two
                // values.
                case CodingFilterType.All:
                default:
                    results = getDocumentsForPersonalTab(_settings.DocumentListSortOrder,false)
                    .ExecuteList(NewDataOperation(), chartID, userID);
                    break;
            }

            // The rows are wrapped the same way as in GetDocumentsForPersonalTab, with the stored
            // session, which may be null.
            MedicalRecordsDocumentList documents = new MedicalRecordsDocumentList();
            foreach (AggregateDataObject item in results)
            {
                documents.Add(new MedicalRecordsDocument(_session, item.GetDataObject<itemdata>(), item.GetDataObject<chartxitemdata>(),
                    item.GetDataObject<mruserxitemdata>()));
            }
            return documents;
        }
    }
}
