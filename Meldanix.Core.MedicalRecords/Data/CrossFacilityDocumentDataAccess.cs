/*
 * Loads a patient's documents across all of their charts, matched by medical record number and/or
 * master patient index number, as CrossFacilityDocument lists. Each public entry point builds an
 * inner-join chain from chart through chartxitemdata to itemdata, adds tab or user sort tables,
 * and passes the join, filter and order to one of two row mappers. Those mappers run the query,
 * rebuild a Chart from each row and reload the document by item number with document query
 * security checks suspended. Personal tab requests are split into slices of document type IDs
 * whose results are merged and, for large ID sets, re-sorted in memory.
 */
using Meldanix;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using Meldanix.Core.MedicalRecords;
using Meldanix.Core.Healthcare;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Data.Legacy;
using OrderType = Meldanix.Data.Legacy.OrderType;
using Meldanix.Data;
using FenteLor;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Meldanix.Core.MedicalRecords.Data
{
    /// <summary>
    /// Every query method requires at least one of the two patient identifiers and throws
    /// ArgumentException when both are null or empty.
    /// </summary>
    class CrossFacilityDocumentDataAccess : DataAccessBase
    {
        /// <summary>
        /// The join tables are static and shared by every instance; each query builds fresh Join
        /// objects around them instead of changing them.
        /// </summary>
        private static JoinTable _chartJoinTable = new JoinTable(typeof(chart));
        private static JoinTable _chartxitemdataJoinTable = new JoinTable(typeof(chartxitemdata));
        private static JoinTable _tabxitemtypeJoinTable = new JoinTable(typeof(tabxitemtype));
        private static JoinTable _itemdataJoinTable = new JoinTable(typeof(itemdata));
        private static JoinTable _medusertabsettingsJoinTable = new JoinTable(typeof(medusertabsettings));

        /// <summary>
        /// Static initializers run in textual order, so these column arrays must stay below the
        /// join tables they index. Both mappers read exactly these chart columns back from each
        /// row.
        /// </summary>
        private static JoinColumn[] _chartJoinColumns = new JoinColumn[]
        {
            _chartJoinTable[chart.Columns.CHTNUM],
            _chartJoinTable[chart.Columns.CHTIDNUMBER],
            _chartJoinTable[chart.Columns.ADMITDATE],
            _chartJoinTable[chart.Columns.DISCHARGEDATE]
        };

        /// <summary>
        /// Only ITEMNUM from this set is read back by the mappers; it is the key passed to
        /// Document.FromID.
        /// </summary>
        private static JoinColumn[] _itemdataJoinColumns = new JoinColumn[]
        {
            _itemdataJoinTable[itemdata.Columns.ITEMNAME],
            _itemdataJoinTable[itemdata.Columns.ITEMNUM],
            _itemdataJoinTable[itemdata.Columns.ITEMTYPENUM],
            _itemdataJoinTable[itemdata.Columns.ITEMDATE]
        };

        /// <summary>
        /// Read once in the constructor; its DocumentListSortOrder drives the document ordering in
        /// every query and in the in-memory re-sort.
        /// </summary>
        Healthcare.MedicalSystemSettings _medicalSystemSettings;
        Session _session;

        internal CrossFacilityDocumentDataAccess(Session session)
            : base(session.DataSourceName)
        {
            _session = session;
            _medicalSystemSettings = Healthcare.MedicalSystemSettings.GetMedicalSystemSettings(_session.DataSourceName);
        }

        private CrossFacilityDocumentList getPersonalTabDocumentsSlice(IEnumerable<long> chartIDs,
            IEnumerable<long> documentTypeIDs, string masterPatientIndexNumber, string medicalRecordNumber)
        {
            // This check repeats the public methods' guard because getJoinWhereClause adds nothing
            // for empty identifiers, and without it the query would not be limited to one patient.
            if (StringUtils.IsNullOrEmpty(medicalRecordNumber) && StringUtils.IsNullOrEmpty(masterPatientIndexNumber))
            {
                throw new ArgumentException("medicalRecordNumber or masterPatientIndexNumber must be not null or empty");
            }

            // Chain: chart joins chartxitemdata on chart number, that joins itemdata on item
            // number, and that joins medusertabsettings on item type. All joins are inner, so
            // documents whose type has no settings row are dropped.
            Join joinChartToChartxitemdata = new Join(_chartJoinTable, _chartxitemdataJoinTable, JoinType.Inner);
            joinChartToChartxitemdata.Condition.Add(_chartJoinTable[chart.Columns.CHTNUM], _chartxitemdataJoinTable[chartxitemdata.Columns.CHTNUM]);

            joinChartToChartxitemdata.AddSelectColumns(_chartJoinColumns);

            Join joinChartxitemdataToItemdata = new Join(joinChartToChartxitemdata, _itemdataJoinTable, JoinType.Inner);
            joinChartxitemdataToItemdata.AddSelectColumns(_itemdataJoinColumns);
            joinChartxitemdataToItemdata.Condition.Add(_chartxitemdataJoinTable[chartxitemdata.Columns.ITEMNUM], _itemdataJoinTable[itemdata.Columns.ITEMNUM]);
            
            Join joinItemDataToSortOrder = new Join(joinChartxitemdataToItemdata, _medusertabsettingsJoinTable, JoinType.Inner);
            joinItemDataToSortOrder.AddSelectColumn(_medusertabsettingsJoinTable[medusertabsettings.Columns.SEQNUM]);
            joinItemDataToSortOrder.Condition.Add(_medusertabsettingsJoinTable[medusertabsettings.Columns.ITEMTYPENUM], _itemdataJoinTable[itemdata.Columns.ITEMTYPENUM]);

            // The chart ID conditions are OR-ed into a group of their own, which is then added as
            // one unit, so the ORs do not mix with the patient and user conditions.
            JoinWhereClause joinChartIDsWhere = new JoinWhereClause();
            foreach (var chartID in chartIDs)
            {
                joinChartIDsWhere.Add(_chartxitemdataJoinTable[chartxitemdata.Columns.CHTNUM], chartID, Connector.OR);
            }

            // The same grouping is used for this slice's document type IDs; each ID adds one OR
            // term.
            JoinWhereClause joinDocumentTypeIDsWhere = new JoinWhereClause();
            foreach (var docTypeID in documentTypeIDs)
            {
                joinDocumentTypeIDsWhere.Add(_itemdataJoinTable[itemdata.Columns.ITEMTYPENUM], docTypeID, Connector.OR);
            }
            JoinWhereClause joinWhereClause = getJoinWhereClause(masterPatientIndexNumber, medicalRecordNumber);
            
            // Restricting the settings to the current user keeps one settings row per item type,
            // so the join does not repeat documents for other users.
            joinWhereClause.Add(_medusertabsettingsJoinTable[medusertabsettings.Columns.USERNUM], _session.User.ID);
            
            joinWhereClause.Add(joinChartIDsWhere);
            joinWhereClause.Add(joinDocumentTypeIDsWhere);
            
            JoinOrderClause joinOrderClause = new JoinOrderClause();
            // The primary key is the user's tab sequence number, and the configured document order
            // only breaks ties within one document type.
            joinOrderClause.Add(_medusertabsettingsJoinTable[medusertabsettings.Columns.SEQNUM], OrderType.Ascending);
            joinOrderClause.AddDocumentSortOrder(_itemdataJoinTable, _medicalSystemSettings.DocumentListSortOrder);
            return getPersonalTabCrossFacilityDocuments(joinItemDataToSortOrder, joinWhereClause, joinOrderClause);
        }

        /// <summary>
        /// Returns the documents for the supplied tab ID 
        /// </summary>
        /// <param name="tabID"></param>
        /// <returns></returns>
        internal CrossFacilityDocumentList GetTabDocuments(string masterPatientIndexNumber, string medicalRecordNumber, long tabID)
        {
            if (StringUtils.IsNullOrEmpty(medicalRecordNumber) && StringUtils.IsNullOrEmpty(masterPatientIndexNumber))
            {
                throw new ArgumentException("medicalRecordNumber or masterPatientIndexNumber must be not null or empty");
            }
            // Same chart to chartxitemdata to itemdata chain as the personal tab query, but it
            // then joins tabxitemtype instead of user settings.
            Join joinChartToChartxitemdata = new Join(_chartJoinTable, _chartxitemdataJoinTable, JoinType.Inner);
            joinChartToChartxitemdata.AddSelectColumns(_chartJoinColumns);

            joinChartToChartxitemdata.Condition.Add(_chartJoinTable[chart.Columns.CHTNUM], _chartxitemdataJoinTable[chartxitemdata.Columns.CHTNUM]);

            Join joinChartxitemdataToItemdata = new Join(joinChartToChartxitemdata, _itemdataJoinTable, JoinType.Inner);
            joinChartxitemdataToItemdata.AddSelectColumns(_itemdataJoinColumns);
            joinChartxitemdataToItemdata.Condition.Add(_chartxitemdataJoinTable[chartxitemdata.Columns.ITEMNUM], _itemdataJoinTable[itemdata.Columns.ITEMNUM]);

            // No columns are selected from tabxitemtype; it is joined only so the TABNUM filter
            // and its SEQNUM ordering can apply.
            Join tabToItemdataJoin = new Join(joinChartxitemdataToItemdata, _tabxitemtypeJoinTable, JoinType.Inner);
            tabToItemdataJoin.Condition.Add(_tabxitemtypeJoinTable[tabxitemtype.Columns.ITEMTYPENUM], _itemdataJoinTable[itemdata.Columns.ITEMTYPENUM]);

            JoinWhereClause joinWhereClause = getJoinWhereClause(masterPatientIndexNumber, medicalRecordNumber);
            // Document types mapped to several tabs match only through the row for tabID, so each
            // document comes back at most once for this tab.
            joinWhereClause.Add(_tabxitemtypeJoinTable[tabxitemtype.Columns.TABNUM], tabID);

            JoinOrderClause joinOrderClause = new JoinOrderClause();

            joinOrderClause.Add(_tabxitemtypeJoinTable[tabxitemtype.Columns.SEQNUM], OrderType.Ascending);
            joinOrderClause.AddDocumentSortOrder(_itemdataJoinTable, _medicalSystemSettings.DocumentListSortOrder);

            return getCrossFacilityDocuments(tabToItemdataJoin, joinWhereClause, joinOrderClause);
        }

        /// <summary>
        /// Returns Other tab documents
        /// </summary>
        /// <returns></returns>
        internal CrossFacilityDocumentList GetOtherTabDocuments(string masterPatientIndexNumber, string medicalRecordNumber, DocumentTypeList documentTypes)
        {
            if (StringUtils.IsNullOrEmpty(medicalRecordNumber) && StringUtils.IsNullOrEmpty(masterPatientIndexNumber))
            {
                throw new ArgumentException("medicalRecordNumber or masterPatientIndexNumber must be not null or empty");
            }
            // No tab table is joined here; the set of document types alone decides which documents
            // belong to the "other" tab.
            Join joinItemDataToChartxItemData = new Join(_chartJoinTable, _chartxitemdataJoinTable, JoinType.Inner);
            joinItemDataToChartxItemData.AddSelectColumns(_chartJoinColumns);

            joinItemDataToChartxItemData.Condition.Add(_chartJoinTable[chart.Columns.CHTNUM], _chartxitemdataJoinTable[chartxitemdata.Columns.CHTNUM]);

            Join joinChartxitemdataToItemdata = new Join(joinItemDataToChartxItemData, _itemdataJoinTable, JoinType.Inner);
            joinChartxitemdataToItemdata.AddSelectColumns(_itemdataJoinColumns);
            joinChartxitemdataToItemdata.Condition.Add(_chartxitemdataJoinTable[chartxitemdata.Columns.ITEMNUM], _itemdataJoinTable[itemdata.Columns.ITEMNUM]);

            JoinWhereClause joinWhereClause = getJoinWhereClause(masterPatientIndexNumber, medicalRecordNumber);

            JoinWhereClause documentTypeWhereClause = new JoinWhereClause();
            // Each document type contributes one OR term, and the whole group is then AND-ed onto
            // the patient conditions. A document must match the patient and any one of the listed
            // types.
            foreach (var documentTypeID in documentTypes.Convert(documentType => documentType.ID))
            {
                documentTypeWhereClause.Add(_itemdataJoinTable[itemdata.Columns.ITEMTYPENUM], documentTypeID, Connector.OR);
            }
            joinWhereClause.Add(documentTypeWhereClause, Connector.AND);

            JoinOrderClause joinOrderClause = new JoinOrderClause();
            // No sequence key exists without a tab table, so the configured document order is the
            // only ordering.
            joinOrderClause.AddDocumentSortOrder(_itemdataJoinTable, _medicalSystemSettings.DocumentListSortOrder);

            return getCrossFacilityDocuments(joinChartxitemdataToItemdata, joinWhereClause, joinOrderClause);
        }

        internal CrossFacilityDocumentList GetPersonalTabDocuments(IEnumerable<long> authorizedDocumentTypeIDs, string masterPatientIndexNumber, string medicalRecordNumber)
        {
            CrossFacilityDocumentList documents = new CrossFacilityDocumentList();
            // This list stays empty, so each slice query adds no chart number terms to its chart
            // ID group.
            IEnumerable<long> chartIDs = new List<long>();
            // Slice splits the authorized IDs into groups, and each group runs as a separate query
            // whose rows are appended in turn.
            foreach (var documentTypeIDSlice in authorizedDocumentTypeIDs.Slice())
            {
                documents.AddRange(getPersonalTabDocumentsSlice(chartIDs, documentTypeIDSlice, masterPatientIndexNumber, medicalRecordNumber));
            }
            // Separate slice queries are each ordered only within themselves. Above 63 IDs the
            // merged list is sorted again by sequence number, then by the configured order.
            // Count() enumerates authorizedDocumentTypeIDs a second time.
            if (authorizedDocumentTypeIDs.Count() > 63) documents.Sort(new SortBySequenceNumberThenDocumentListSortOrder(_medicalSystemSettings.DocumentListSortOrder));
            return documents;
        }

        /// <summary>
        /// Orders by personal tab sequence number first, then by the configured document order.
        /// Example: sequence numbers 2 and 5 give a negative result, so the first document comes
        /// first whatever its date.
        /// </summary>
        private class SortBySequenceNumberThenDocumentListSortOrder : IComparer<CrossFacilityDocument>
        {
            private DocumentListSortType _sortType = DocumentListSortType.ItemCreationDataTime;

            public SortBySequenceNumberThenDocumentListSortOrder(DocumentListSortType sortType)
            {
                _sortType = sortType;
            }

            public int Compare(CrossFacilityDocument x, CrossFacilityDocument y)
            {
                int sortOrder = 0;
                // Sequence numbers are compared only when both objects are exactly
                // PersonalTabCrossFacilityDocument; subclasses or base documents fall straight to
                // the secondary order.
                if (typeof(PersonalTabCrossFacilityDocument) == x.GetType() && typeof(PersonalTabCrossFacilityDocument) == y.GetType())
                {
                    sortOrder = ((PersonalTabCrossFacilityDocument)x).SequenceNumber.CompareTo(((PersonalTabCrossFacilityDocument)y).SequenceNumber);
                }
                if (sortOrder == 0)
                {
                    switch (_sortType)
                    {
                        // The result is negated so later dates sort first. For example, x dated
                        // the 10th and y the 3rd gives -1, placing x before y.
                        case DocumentListSortType.DocumentDate:
                            return -x.Date.CompareTo(y.Date);
                        // Ascending item ID: x with ID 7 and y with ID 9 gives -1, so 7 comes
                        // first.
                        case DocumentListSortType.ItemIDOldestFirst:
                            sortOrder = (x.ID.CompareTo(y.ID));
                            break;
                        case DocumentListSortType.ItemIDNewestFirst:
                            sortOrder = (-(x.ID.CompareTo(y.ID)));
                            break;
                        // Creation time and any unlisted sort type both order ascending by Date,
                        // so the oldest comes first.
                        case DocumentListSortType.ItemCreationDataTime:
                        default:
                            return x.Date.CompareTo(y.Date);
                    }
                }                
                return sortOrder;
            }
        }

        /// <summary>
        /// Each non-empty identifier adds one equality condition on the chart table; when both are
        /// supplied, both conditions are added. An empty clause is returned only if both are empty,
        /// which every caller has already rejected.
        /// </summary>
        private JoinWhereClause getJoinWhereClause(string masterPatientIndexNumber, string medicalRecordNumber)
        {
            JoinWhereClause joinWhereClause = new JoinWhereClause();
            if (StringUtils.IsNotNullOrEmpty(medicalRecordNumber))
            {
                joinWhereClause.Add(_chartJoinTable[chart.Columns.MEDRECNUMBER], medicalRecordNumber);
            }

            if (StringUtils.IsNotNullOrEmpty(masterPatientIndexNumber))
            {
                joinWhereClause.Add(_chartJoinTable[chart.Columns.MPINUMBER], masterPatientIndexNumber);
            }
            return joinWhereClause;
        }
        private CrossFacilityDocumentList getCrossFacilityDocuments(Join join, JoinWhereClause where, JoinOrderClause order)
        {
            CrossFacilityDocumentList docs = new CrossFacilityDocumentList();
            // One query returns every row; each row is then turned into a chart and a separately
            // loaded document.
            GenericDataObjectList list = NewDataOperation().SelectList<GenericDataObjectList>(join, where, order);
            foreach (GenericDataObject gdo in list)
            {
                itemdata doc = new itemdata();
                doc.itemname = Convert.ToString(gdo[itemdata.Columns.ITEMNAME]);
                doc.itemnum = Convert.ToInt64(gdo[itemdata.Columns.ITEMNUM]);
                doc.itemtypenum = Convert.ToInt64(gdo[itemdata.Columns.ITEMTYPENUM]);
                doc.itemdate = Convert.ToDateTime(gdo[itemdata.Columns.ITEMDATE]);

                // The Chart is rebuilt only from the four selected chart columns, so it holds
                // nothing beyond number, ID number, admit date and discharge date.
                chart c = new chart();
                c.chtnum = Convert.ToInt64(gdo[chart.Columns.CHTNUM]);
                c.chtidnumber = Convert.ToString(gdo[chart.Columns.CHTIDNUMBER]);
                c.admitdate = Convert.ToDateTime(gdo[chart.Columns.ADMITDATE]);
                c.dischargedate = Convert.ToDateTime(gdo[chart.Columns.DISCHARGEDATE]);
                Chart medicalChart = new Chart(c, _session);

                Document document = null;

                // The security override lasts only for this using block, so only the reload by
                // item number skips document query checks. The inner-join filters decide which
                // items are reached.
                using (_session.Security.OverrideDocumentQuerySecurityChecks())
                {
                    document = Document.FromID(_session, Convert.ToInt64(gdo[itemdata.Columns.ITEMNUM]));
                }
                
                // Rows whose item number does not load to a document are skipped, so the result
                // can be shorter than the row count.
                if (document != null)
                    docs.Add(new CrossFacilityDocument(document, medicalChart));
            }
            return docs;
        }

        /// <summary>
        /// Same row mapping as getCrossFacilityDocuments, but it builds
        /// PersonalTabCrossFacilityDocument and also reads the SEQNUM column that only the personal
        /// tab join selects.
        /// </summary>
        private CrossFacilityDocumentList getPersonalTabCrossFacilityDocuments(Join join, JoinWhereClause where, JoinOrderClause order)
        {
            CrossFacilityDocumentList docs = new CrossFacilityDocumentList();
            GenericDataObjectList list = NewDataOperation().SelectList<GenericDataObjectList>(join, where, order);
            foreach (GenericDataObject gdo in list)
            {
                chart c = new chart();
                c.chtnum = Convert.ToInt64(gdo[chart.Columns.CHTNUM]);
                c.chtidnumber = Convert.ToString(gdo[chart.Columns.CHTIDNUMBER]);
                c.admitdate = Convert.ToDateTime(gdo[chart.Columns.ADMITDATE]);
                c.dischargedate = Convert.ToDateTime(gdo[chart.Columns.DISCHARGEDATE]);
                Chart medicalChart = new Chart(c, _session);

                Document document = null;

                using (_session.Security.OverrideDocumentQuerySecurityChecks())
                {
                    document = Document.FromID(_session, Convert.ToInt64(gdo[itemdata.Columns.ITEMNUM]));
                }
                
                if (document != null)
                    docs.Add(new PersonalTabCrossFacilityDocument(document, medicalChart, Convert.ToInt64(gdo[medusertabsettings.Columns.SEQNUM])));
            }
            return docs;
        }

        /// <summary>
        /// Passes the session from the constructor on to the attached session state, and leaves the
        /// state untouched when no session is held.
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
