/*
 * Reads and changes plan-review document records, working on the eplandoc table and, for most
 * reads, joining itemdata on ITEMNUM so that only items whose status is DocumentStatus.Normal come
 * back. Most reads run static queries that are built once and shared by every instance, passing
 * the method's arguments in the same order as the query's Value placeholders. Joined rows are
 * wrapped as PlanDocument objects built with the held session, and most list methods drop those
 * whose DocumentType is null or empty. Bulk updates and ID lookups that take lists pass their IDs
 * through Slice(512), one IN clause per slice. Deletion is either soft, by flipping DELETEDITEM,
 * or hard, by removing comment, review status, relation and plan document rows in a fixed order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Core;
using Meldanix.Data;
using Meldanix.Data.DynamicQuery;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using FenteLor;
using DynamicSelect = Meldanix.Data.DynamicQuery.Select;
using StaticSelect = Meldanix.Data.StaticQuery.Select;

namespace Meldanix.Applications.PlanReview.Data
{
    /// <summary>
    /// Uses the session both for the base data source name and for building every PlanDocument and
    /// PlanDoc it returns.
    /// </summary>
    public class PlanDocumentDataAccess : DataAccessBase
    {
        /// <summary>
        /// Kept for OnSessionAttach, for building result objects and for the comment data access
        /// used during hard deletes.
        /// </summary>
        private Session _session;

        /// <summary>
        /// session.DataSourceName is read before _session is assigned, so a null session fails here
        /// with a NullReferenceException.
        /// </summary>
        public PlanDocumentDataAccess(Session session) 
            : base(session.DataSourceName)
        {
            _session = session;
        }

        /// <summary>
        /// Attaches the held session only when one is set; otherwise obj keeps whatever
        /// SessionObject it already has.
        /// </summary>
        protected internal override void OnSessionAttach(ISessionState obj)
        {            
            if(_session != null) 
                obj.SessionObject = _session;
        }

        /// <summary>
        /// Matches on EPLANDOCNUM, the plan document's own key.
        /// GetPlanDocumentForPlanReviewDocument matches on ITEMNUM instead.
        /// </summary>
        public PlanDoc GetPlanDocument(long planDocID)
        {
            WhereClause whereClause = new WhereClause();
            whereClause.Add(eplandoc.Columns.EPLANDOCNUM, planDocID);
            // DeletePlanDocumentData checks this same kind of Select for null, so callers should
            // expect null when no row matches.
            return this.NewDataOperation().Select<PlanDoc>(whereClause);
        }

        /// <summary>
        /// Builds a dynamic query for documents of plan type 0 in one project. A disciplineID of 0
        /// means any discipline, and in that case sheetTypeID is ignored as well: (p, 0, 5) applies
        /// no discipline or sheet filter, (p, 4, 0) filters on discipline 4 only, and (p, 4, 5)
        /// filters on both.
        /// </summary>
        public PlanDocumentList GetPlanDocuments(long projectID, long disciplineID, long sheetTypeID)
        {
            var dynamicQuery = new DynamicQuery();

            // The same column list is spelled out in PlanDocumentColumns. The two lists are
            // separate, so a change to one does not reach the other.
            DynamicSelect select = DynamicSelect.Distinct
                .Columns(eplandoc.Columns.ITEMNUM, eplandoc.Columns.EPEXTERNALIDENTIFIER, eplandoc.Columns.EPLANDOCNUM,
                    eplandoc.Columns.DOCREVNUM, eplandoc.Columns.EPDISCIPLINENUM, eplandoc.Columns.EPSUBTYPENUM,
                    eplandoc.Columns.EPREVIEWCYCLENUM,
                    eplandoc.Columns.ISPUBLISHED, eplandoc.Columns.DELETEDITEM, eplandoc.Columns.EPTYPEPLANDOC,
                    eplandoc.Columns.EPDESCRIPTION, itemdata.Columns.ITEMNUM, itemdata.Columns.ITEMNAME,
                    itemdata.Columns.ITEMTYPENUM, itemdata.Columns.ITREVNUM, itemdata.Columns.ITEMDATE,
                    itemdata.Columns.MAXDOCREV)
                .From<eplandoc>()
                .End;
            dynamicQuery.Add(select);

            // The inner join drops any eplandoc row without a matching itemdata row, and it makes
            // the itemdata status filter below possible.
            var join = InnerJoin.With<itemdata>().On.Column(itemdata.Columns.ITEMNUM).Equals
                .Column(eplandoc.Columns.ITEMNUM).End;
            dynamicQuery.Add(join);

            // The 0L literal keeps this comparison typed as long, matching the other EPTYPEPLANDOC
            // comparisons in this class.
            dynamicQuery.Add(Where.Column(eplandoc.Columns.EPTYPEPLANDOC).Equals.ConstantValue(0L).End);
            dynamicQuery.Add(Where.Column(eplandoc.Columns.DELETEDITEM).Equals.ConstantValue(0).End);
            dynamicQuery.Add(Where.Column(eplandoc.Columns.EPPROJECTNUM).Equals.ConstantValue(projectID).End);
            dynamicQuery.Add(Where.Column(itemdata.Columns.STATUS).Equals.ConstantValue(DocumentStatus.Normal).End);

            // Sheet type is nested under discipline, so it is only applied when a discipline is
            // also given.
            if (disciplineID != 0)
            {
                dynamicQuery.Add(Where.Column(eplandoc.Columns.EPDISCIPLINENUM).Equals.ConstantValue(disciplineID).End);

                if (sheetTypeID != 0)
                {
                    dynamicQuery.Add(Where.Column(eplandoc.Columns.EPSUBTYPENUM).Equals.ConstantValue(sheetTypeID).End);
                }
            }

            // The query is compiled and run on every call; nothing is cached for the dynamic form.
            var aggregateDataObjectList = dynamicQuery.Compile().ExecuteList(this.NewDataOperation());

            PlanDocumentList retVal = new PlanDocumentList();
            foreach (var aggregateDataObject in aggregateDataObjectList)
            {
                PlanDocument curDoc = new PlanDocument(_session, aggregateDataObject);
                // Rows whose PlanDocument has no DocumentType are skipped, so the count returned
                // can be lower than the number of rows the query matched.
                if (StringUtils.IsNotNullOrEmpty(curDoc.DocumentType))
                    retVal.Add(curDoc);
            }
            return retVal;
        }

        /// <summary>
        /// Counts eplandoc rows only, without the itemdata join, so unlike GetPlanDocuments the
        /// item status is not checked here.
        /// </summary>
        public long GetPlanDocumentCount(long projectID, long? disciplineID, long? sheetTypeID)
        {
            var whereClause = new WhereClause();
            whereClause.Add(eplandoc.Columns.EPPROJECTNUM, projectID);
            whereClause.Add(eplandoc.Columns.EPTYPEPLANDOC, 0L);
            whereClause.Add(eplandoc.Columns.DELETEDITEM, 0);

            // Unlike GetPlanDocuments, zero is a real filter value here: null or a negative number
            // skips the filter, while 0 restricts to discipline 0. Sheet type is also applied on
            // its own, without needing a discipline.
            if (disciplineID != null && disciplineID >= 0)
                whereClause.Add(eplandoc.Columns.EPDISCIPLINENUM, disciplineID.Value);
            if (sheetTypeID != null && sheetTypeID >= 0)
                whereClause.Add(eplandoc.Columns.EPSUBTYPENUM, sheetTypeID.Value);

            return this.NewDataOperation().SelectCount<eplandoc>(whereClause);
        }

        /// <summary>
        /// The documentID is matched against ITEMNUM, so this maps an item to its plan document row
        /// rather than looking one up by EPLANDOCNUM.
        /// </summary>
        public PlanDoc GetPlanDocumentForPlanReviewDocument(long documentID)
        {
            WhereClause whereClause = new WhereClause();
            whereClause.Add(eplandoc.Columns.ITEMNUM, documentID);
            return this.NewDataOperation().Select<PlanDoc>(whereClause);
        }

        /// <summary>
        /// All IDs go into one IN clause in a single query, without the Slice(512) batching that
        /// the other list lookups use.
        /// </summary>
        public PlanDocList GetPlanDocumentsForPlanReviewDocuments(List<long> documentIDs)
        {
            var inClause = new InClauseList(documentIDs);
            return _queryPlanDocsByDocIDs.ExecuteListAs<PlanDocList>(this.NewDataOperation(), inClause);
        }

        /// <summary>
        /// Returns ITEMNUM for every project document whose item status is Normal. Deleted flags
        /// and plan types are not filtered, and DISTINCT removes duplicate item numbers.
        /// </summary>
        public List<long> GetItemNumsForAllProjectDocuments(long projectID)
        {
            var queryResultsForPlanDocuments = _planAllProjectDocsQuery.ExecuteList(this.NewDataOperation(), projectID);

            var returnList = new List<long>();
            foreach (var queryResultAgo in queryResultsForPlanDocuments)
            {
                // The type is written as FenteLor.eplandoc because the local variable of the same
                // name hides the simple type name within this block.
                var eplandoc = queryResultAgo.GetDataObject<FenteLor.eplandoc>();
                returnList.Add(eplandoc.itemnum);
            }

            return returnList;
        }

        /// <summary>
        /// Selects documents with plan type 1 or 6 that are not deleted. With publishedOnly set,
        /// the query also requires ISPUBLISHED to be non-zero.
        /// </summary>
        public PlanDocumentList GetReviewCycleDocuments(long projectID, bool publishedOnly)
        {
            IEnumerable<AggregateDataObject> documentResult = null;
            if(publishedOnly)
                documentResult = _planReviewPublishedDocQuery.ExecuteList(this.NewDataOperation(), projectID);
            else
                documentResult = _planReviewDocQuery.ExecuteList(this.NewDataOperation(), projectID);

            PlanDocumentList retVal = new PlanDocumentList();
            foreach (var resultAgo in documentResult)
            {
                PlanDocument curDoc = new PlanDocument(_session, resultAgo);
                if (StringUtils.IsNotNullOrEmpty(curDoc.DocumentType))
                    retVal.Add(curDoc);
            }
            return retVal;
        }

        /// <summary>
        /// Same type and deletion filters as GetReviewCycleDocuments, narrowed to one review cycle.
        /// The ordering is newest ITEMDATE first, and the list keeps that order because rows are
        /// added as they arrive.
        /// </summary>
        public PlanDocumentList GetDocumentsForReviewCycle(long projectID, long reviewCycleID, bool publishedOnly)
        {
            IEnumerable<AggregateDataObject> documentResult = null;
            if(publishedOnly)
                documentResult = _planReviewPublishedDocQueryByReviewCycle.ExecuteList(this.NewDataOperation(), reviewCycleID, projectID);
            else
                documentResult = _planReviewDocQueryByReviewCycle.ExecuteList(this.NewDataOperation(), reviewCycleID, projectID);

            PlanDocumentList retVal = new PlanDocumentList();
            foreach (var resultAgo in documentResult)
            {
                PlanDocument curDoc = new PlanDocument(_session, resultAgo);
                if (StringUtils.IsNotNullOrEmpty(curDoc.DocumentType))
                    retVal.Add(curDoc);
            }
            return retVal;
        }

        /// <summary>
        /// The enum is cast to long so that it fills the EPTYPEPLANDOC placeholder, which comes
        /// before the project placeholder in both queries.
        /// </summary>
        public PlanDocumentList GetDocumentsByPlanReviewDocType(long projectID, PlanDoc.PlanDocumentTypes planDocumentType, bool publishedOnly)
        {
            IEnumerable<AggregateDataObject> documentResult = null;
            if(publishedOnly)
                documentResult = _publishedDocumentQueryByPlanReviewDocType.ExecuteList(this.NewDataOperation(), (long)planDocumentType, projectID);
            else
                documentResult = _documentQueryByPlanReviewDocType.ExecuteList(this.NewDataOperation(), (long)planDocumentType, projectID);

            PlanDocumentList returnDocs = new PlanDocumentList();
            foreach (var aggregateDataObject in documentResult)
            {
                var doc = new PlanDocument(_session, aggregateDataObject);
                if (StringUtils.IsNotNullOrEmpty(doc.DocumentType))
                    returnDocs.Add(doc);
            }

            return returnDocs;
        }

        /// <summary>
        /// Selects non-deleted documents whose type is ApprovedDocuments or
        /// ApprovedReferenceDocuments, optionally only published ones, and drops any with an empty
        /// DocumentType.
        /// </summary>
        public PlanDocumentList GetApprovedDocuments(long projectID, bool publishedOnly)
        {
            IEnumerable<AggregateDataObject> documentResult = null;
            if (publishedOnly)
                documentResult =
                    _publishedApprovedDocumentQuery.ExecuteList(this.NewDataOperation(), projectID);
            else
                documentResult = _approvedDocumentQuery.ExecuteList(this.NewDataOperation(), projectID);

            PlanDocumentList retVal = new PlanDocumentList();
            foreach (var resultAgo in documentResult)
            {
                PlanDocument curDoc = new PlanDocument(_session, resultAgo);
                if (StringUtils.IsNotNullOrEmpty(curDoc.DocumentType))
                    retVal.Add(curDoc);
            }
            return retVal;
        }

        /// <summary>
        /// Returns published, non-deleted documents of plan type 3 or 7 whose item type is not
        /// planSheetDocType, newest first. Every row is kept, with no DocumentType check.
        /// </summary>
        public PlanDocumentList GetPublishedApprovalDocuments(long projectID, long planSheetDocType)
        {
            IEnumerable<AggregateDataObject> documentResult = _publishedApprovalDocumentQuery.ExecuteList(this.NewDataOperation(), projectID, planSheetDocType);

            var returnList = new PlanDocumentList();
            foreach (var aggregateDataObject in documentResult)
            {
                returnList.Add(new PlanDocument(_session, aggregateDataObject));
            }

            return returnList;
        }

        /// <summary>
        /// Together with GetPublishedApprovalDocuments, this splits published type-3 rows by item
        /// type: here only items whose type equals planSheetDocType are returned, newest first.
        /// </summary>
        public PlanDocumentList GetPublishedApprovedPlanSheets(long projectID, long planSheetDocType)
        {
            IEnumerable<AggregateDataObject> documentResult = _publishedApprovedPlanSheetQuery.ExecuteList(this.NewDataOperation(), projectID, planSheetDocType);

            var returnList = new PlanDocumentList();
            foreach (var aggregateDataObject in documentResult)
            {
                returnList.Add(new PlanDocument(_session, aggregateDataObject));
            }

            return returnList;
        }

        /// <summary>
        /// Returns every soft-deleted document (DELETEDITEM not 0) in the project, whatever its
        /// plan type, with no DocumentType check.
        /// </summary>
        public PlanDocumentList GetDeletedDocuments(long projectID)
        {
            IEnumerable<AggregateDataObject> documentResult = _queryForDeletedDocuments.ExecuteList(this.NewDataOperation(), projectID);

            PlanDocumentList retVal = new PlanDocumentList();
            foreach (var resultAgo in documentResult)
            {
                retVal.Add(new PlanDocument(_session, resultAgo));
            }
            return retVal;
        }

        /// <summary>
        /// Soft delete: only DELETEDITEM is listed as the column to update, from a fresh PlanDoc
        /// with IsDeleted set. RestorePlanDocs reverses this.
        /// </summary>
        public void DeletePlanDocument(long planDocID)
        {
            var data = new PlanDoc(){IsDeleted = true};
            var whereClause = new WhereClause();
            whereClause.Add(eplandoc.Columns.EPLANDOCNUM, planDocID);
            NewDataOperation().Update(data, whereClause, eplandoc.Columns.DELETEDITEM);
        }

        public void PublishPlanDocs(PlanDocList planDocList)
        {
            PublishOrUnpublishPlanDocs(true, planDocList);
        }

        public void UnpublishPlanDocs(PlanDocList planDocList)
        {
            PublishOrUnpublishPlanDocs(false, planDocList);
        }

        /// <summary>
        /// Sends only the entries whose IsPublished differs from the target state. For example,
        /// publishing a list with A already published and B unpublished updates B only. When
        /// nothing needs to change, no query runs.
        /// </summary>
        private void PublishOrUnpublishPlanDocs(bool publish, PlanDocList planDocList)
        {
            var idList = planDocList.Where(plandoc => plandoc.IsPublished == !publish).Select(plandoc => plandoc.ID).ToList();
            if (idList.Count > 0)
            {
                // Each slice gets its own IN clause and its own update call, so a long ID list
                // turns into several updates rather than one.
                foreach (var sliceOfIds in idList.Slice(512))
                {
                    var inClause = new InClauseList(sliceOfIds);
                    _queryPublishPlanDocuments.Execute(this.NewDataOperation(), publish, inClause);
                }
            }
        }

        /// <summary>
        /// Hard delete of the plan document tied to the item documentID. Nothing happens when no
        /// row matches. The eplandoc row is removed last, after rows in eplanreviewstatus and
        /// eplanreldoc keyed by its EPLANDOCNUM.
        /// </summary>
        public void DeletePlanDocumentData(long documentID)
        {
            var whereClause = new WhereClause();
            whereClause.Add(eplandoc.Columns.ITEMNUM, documentID);
            PlanDoc planDoc = this.NewDataOperation().Select<PlanDoc>(whereClause);

            if (planDoc != null)
            {
                List<long> docIDs = new List<long>();
                docIDs.Add(planDoc.ID);

                //Delete plan comments before deleting PlanDocs records as review comments and meta data have foreign key relationships
                PlanCommentDataAccess commentData = new PlanCommentDataAccess(_session);
                commentData.DeleteDocumentReviewComments(planDoc.ID);

                var inClause = new InClauseList(docIDs);
                _deleteDocReviewStatus.Execute(this.NewDataOperation(), inClause);
                // The same IN clause is passed twice because the delete has two In.Values
                // placeholders: a relation row goes when the document sits on either side of it.
                _deletePlanRelatedDoc.Execute(this.NewDataOperation(), inClause, inClause);
                _deletePlanDoc.Execute(this.NewDataOperation(), inClause);
            }
        }

        /// <summary>
        /// Loads each entry's item by ItemNum through Document.FromID and deletes it, one call per
        /// document. The plan document rows themselves are not touched here.
        /// </summary>
        public void DeletePlanDocumentsInOnBase(PlanDocList planDocuments)
        { 
            if(planDocuments.Count > 0)
            {
                foreach(var planDoc in planDocuments)
                {
                    var document = Document.FromID(_session, planDoc.ItemNum);
                    document.Delete();
                }
            }
        }

        /// <summary>
        /// Clears DELETEDITEM only for entries currently flagged as deleted, batched by slice just
        /// as publishing is.
        /// </summary>
        public void RestorePlanDocs(PlanDocList planDocList)
        {  
            var idList = planDocList.Where(plandoc => plandoc.IsDeleted).Select(plandoc => plandoc.ID).ToList();
            if (idList.Count > 0)
            {
                foreach (var sliceOfIds in idList.Slice(512))
                {
                    var inClause = new InClauseList(sliceOfIds);
                    _queryUpdatePlanDocumentsDeletedItem.Execute(this.NewDataOperation(), false, inClause);
                }
            }
        }

        /// <summary>
        /// Looks up full eplandoc rows in one project by item number, one query per slice of IDs,
        /// appending every row to a single PlanDocList.
        /// </summary>
        public PlanDocList GetListOfPlanDocumentsByItemNums(long projectId, IEnumerable<long> docIds)
        {
            PlanDocList retVal = new PlanDocList();
            foreach (var sliceOfIds in docIds.Slice(512))
            {
                var inClause = new InClauseList(sliceOfIds);
                var results = _getListOfPlanDocumentsByItemNums.ExecuteList(this.NewDataOperation(), projectId, inClause);
                foreach (var resultAgo in results)
                {
                    retVal.Add(new PlanDoc(_session, resultAgo));
                }
            }

            return retVal;
        }

        /// <summary>
        /// Same as GetListOfPlanDocumentsByItemNums but keyed on EPLANDOCNUM, and its query uses
        /// DISTINCT.
        /// </summary>
        public PlanDocList GetListOfPlanDocumentsByPlanDocIDs(long projectID, IEnumerable<long> planDocIDs)
        {
            PlanDocList retVal = new PlanDocList();
            foreach (var sliceOfIds in planDocIDs.Slice(512))
            {
                var inClause = new InClauseList(sliceOfIds);
                var results = _queryGetListOfPlanDocumentsByPlanDocIDs.ExecuteList(this.NewDataOperation(), projectID, inClause);
                foreach (var resultAgo in results)
                {
                    retVal.Add(new PlanDoc(_session, resultAgo));
                }
            }

            return retVal;
        }

        /// <summary>
        /// Inserts one relation row with Flags set to 0. DateCreated comes from the data source's
        /// clock for the session's data source name, not from the local machine.
        /// </summary>
        public void RelatePlanDocuments(long planDocID, long relatedPlanDocID, PlanRelatedDoc.PlanDocRelationType planDocRelationType)
        {
            PlanRelatedDoc planRelatedDoc = new PlanRelatedDoc();
            planRelatedDoc.PlanDocID = planDocID;
            planRelatedDoc.RelatedPlanDocID = relatedPlanDocID;
            planRelatedDoc.Type = planDocRelationType;
            planRelatedDoc.Flags = 0;
            planRelatedDoc.DateCreated = DataSource.GetDataSourceTime(_session.DataSourceName);
            NewDataOperation().Insert(planRelatedDoc);
        }

        /// <summary>
        /// All filters are joined with And and always applied, so a disciplineID or sheetTypeID of
        /// 0 matches only rows holding 0. sheetName adds an EPEXTERNALIDENTIFIER match only when it
        /// is not null or empty.
        /// </summary>
        public PlanDocList GetListOfExternalReviewOriginalDocs(long projectID, long reviewCycleID, long disciplineID, long sheetTypeID, string sheetName, PlanDoc.PlanDocumentTypes planDocType)
        {
            var connector = Connector.And;
            var whereClause = new WhereClause();
            whereClause.Add(eplandoc.Columns.EPPROJECTNUM, projectID, connector);
            whereClause.Add(eplandoc.Columns.EPREVIEWCYCLENUM, reviewCycleID, connector);
            whereClause.Add(eplandoc.Columns.DELETEDITEM, 0, connector);
            whereClause.Add(eplandoc.Columns.EPDISCIPLINENUM, disciplineID, connector);
            whereClause.Add(eplandoc.Columns.EPSUBTYPENUM, sheetTypeID, connector);
            whereClause.Add(eplandoc.Columns.EPTYPEPLANDOC, planDocType, connector);
            if(!string.IsNullOrEmpty(sheetName))
                whereClause.Add(eplandoc.Columns.EPEXTERNALIDENTIFIER, sheetName);

            return this.NewDataOperation().SelectList<PlanDocList>(whereClause);
        }

        /// <summary>
        /// Reads the raw eplandoc row and writes EPTYPEPLANDOC only when it differs from
        /// planDocType, so a row that already holds the requested type causes no update.
        /// </summary>
        public void UpdateExternalDocumentProcessedFlag(PlanDoc planDocument, PlanDoc.PlanDocumentTypes planDocType)
        {
            var whereClause = new WhereClause();
            whereClause.Add(eplandoc.Columns.EPLANDOCNUM, planDocument.ID);
            var dataObject = this.NewDataOperation().Select<eplandoc>(whereClause);
            if (dataObject.eptypeplandoc != (int)planDocType)
            {
                dataObject.eptypeplandoc = (int)planDocType;
                var updatedColumns = new List<string>() {eplandoc.Columns.EPTYPEPLANDOC};
                // Only the type column is named, so the update is limited to that column on the
                // row matched by EPLANDOCNUM.
                this.NewDataOperation().Update(dataObject, whereClause, updatedColumns.ToArray());
            }
        }

        /// <summary>
        /// Shared column list for the static joined queries. Because it is a method, the static
        /// field initializers below can call it in any order.
        /// </summary>
        private static DatabaseColumn[] PlanDocumentColumns()
        {
            return new DatabaseColumn[]
            {
                eplandoc.Columns.ITEMNUM, eplandoc.Columns.EPEXTERNALIDENTIFIER, eplandoc.Columns.EPLANDOCNUM,
                eplandoc.Columns.DOCREVNUM, eplandoc.Columns.EPDISCIPLINENUM, eplandoc.Columns.EPSUBTYPENUM,
                eplandoc.Columns.EPREVIEWCYCLENUM,
                eplandoc.Columns.ISPUBLISHED, eplandoc.Columns.DELETEDITEM, eplandoc.Columns.EPTYPEPLANDOC,
                eplandoc.Columns.EPDESCRIPTION, itemdata.Columns.ITEMNUM, itemdata.Columns.ITEMNAME,
                itemdata.Columns.ITEMTYPENUM, itemdata.Columns.ITREVNUM, itemdata.Columns.ITEMDATE,
                itemdata.Columns.MAXDOCREV
            };
        }

        /// <summary>
        /// Plan documents whose ITEMNUM is in the supplied IN list, with every column of eplandoc
        /// and no project filter.
        /// </summary>
        private static IQuery _queryPlanDocsByDocIDs = StaticSelect.From<eplandoc>()
            .Where.Column(eplandoc.Columns.ITEMNUM).In.Values
            .EndQuery;

        /// <summary>
        /// Distinct ITEMNUM values for one project, limited to items with Normal status. The
        /// project ID is its only Value placeholder.
        /// </summary>
        private static IQuery _planAllProjectDocsQuery = StaticSelect.Distinct.Columns(eplandoc.Columns.ITEMNUM)
            .From<eplandoc>()
            .InnerJoin<itemdata>().On.Column(itemdata.Columns.ITEMNUM).Equals.Column(eplandoc.Columns.ITEMNUM)
            .Where.Column(eplandoc.Columns.EPPROJECTNUM).Equals.Value
            .And.Column(itemdata.Columns.STATUS).Equals.ConstantValue(DocumentStatus.Normal)
            .EndQuery;

        /// <summary>
        /// Plan type 1 or 6 is grouped in a scope so that the Or does not escape the surrounding
        /// And conditions.
        /// </summary>
        private static IQuery _planReviewDocQuery = StaticSelect.Distinct.Columns(PlanDocumentColumns())
            .From<eplandoc>()
            .InnerJoin<itemdata>().On.Column(itemdata.Columns.ITEMNUM).Equals.Column(eplandoc.Columns.ITEMNUM)
            .Where.BeginScope
                .Column(eplandoc.Columns.EPTYPEPLANDOC).Equals.ConstantValue(1L)
                .Or.Column(eplandoc.Columns.EPTYPEPLANDOC).Equals.ConstantValue(6L)
            .EndScope
            .And.Column(eplandoc.Columns.DELETEDITEM).Equals.ConstantValue(0)
            .And.Column(eplandoc.Columns.EPPROJECTNUM).Equals.Value
            .And.Column(itemdata.Columns.STATUS).Equals.ConstantValue(DocumentStatus.Normal)
            .EndQuery;

        /// <summary>
        /// Identical to _planReviewDocQuery except that it also requires ISPUBLISHED to be
        /// non-zero.
        /// </summary>
        private static IQuery _planReviewPublishedDocQuery = StaticSelect.Distinct.Columns(PlanDocumentColumns())
            .From<eplandoc>()
            .InnerJoin<itemdata>().On.Column(itemdata.Columns.ITEMNUM).Equals.Column(eplandoc.Columns.ITEMNUM)
            .Where.BeginScope
                .Column(eplandoc.Columns.EPTYPEPLANDOC).Equals.ConstantValue(1L)
                .Or.Column(eplandoc.Columns.EPTYPEPLANDOC).Equals.ConstantValue(6L)
            .EndScope
            .And.Column(eplandoc.Columns.DELETEDITEM).Equals.ConstantValue(0)
            .And.Column(eplandoc.Columns.ISPUBLISHED).NotEquals.ConstantValue(0)
            .And.Column(eplandoc.Columns.EPPROJECTNUM).Equals.Value
            .And.Column(itemdata.Columns.STATUS).Equals.ConstantValue(DocumentStatus.Normal)
            .EndQuery;

        /// <summary>
        /// Value placeholders in order: review cycle, then project. Results are ordered by
        /// ITEMDATE, newest first.
        /// </summary>
        private static IQuery _planReviewDocQueryByReviewCycle = StaticSelect.Distinct.Columns(PlanDocumentColumns())
            .From<eplandoc>()
            .InnerJoin<itemdata>().On.Column(itemdata.Columns.ITEMNUM).Equals.Column(eplandoc.Columns.ITEMNUM)
            .Where.BeginScope
                .Column(eplandoc.Columns.EPTYPEPLANDOC).Equals.ConstantValue(1L)
                .Or.Column(eplandoc.Columns.EPTYPEPLANDOC).Equals.ConstantValue(6L)
            .EndScope
            .And.Column(eplandoc.Columns.DELETEDITEM).Equals.ConstantValue(0)
            .And.Column(eplandoc.Columns.EPREVIEWCYCLENUM).Equals.Value
            .And.Column(eplandoc.Columns.EPPROJECTNUM).Equals.Value
            .And.Column(itemdata.Columns.STATUS).Equals.ConstantValue(DocumentStatus.Normal)
            .OrderDescendingBy.Column(itemdata.Columns.ITEMDATE)
            .EndQuery;

        /// <summary>
        /// Published variant of _planReviewDocQueryByReviewCycle, with the same placeholder order
        /// and ordering.
        /// </summary>
        private static IQuery _planReviewPublishedDocQueryByReviewCycle = StaticSelect.Distinct.Columns(PlanDocumentColumns())
            .From<eplandoc>()
            .InnerJoin<itemdata>().On.Column(itemdata.Columns.ITEMNUM).Equals.Column(eplandoc.Columns.ITEMNUM)
            .Where.BeginScope
                .Column(eplandoc.Columns.EPTYPEPLANDOC).Equals.ConstantValue(1L)
                .Or.Column(eplandoc.Columns.EPTYPEPLANDOC).Equals.ConstantValue(6L)
            .EndScope
            .And.Column(eplandoc.Columns.DELETEDITEM).Equals.ConstantValue(0)
            .And.Column(eplandoc.Columns.ISPUBLISHED).NotEquals.ConstantValue(0)
            .And.Column(eplandoc.Columns.EPREVIEWCYCLENUM).Equals.Value
            .And.Column(eplandoc.Columns.EPPROJECTNUM).Equals.Value
            .And.Column(itemdata.Columns.STATUS).Equals.ConstantValue(DocumentStatus.Normal)
            .OrderDescendingBy.Column(itemdata.Columns.ITEMDATE)
            .EndQuery;

        /// <summary>
        /// Value placeholders in order: plan type, then project. It has no ordering clause.
        /// </summary>
        private static IQuery _publishedDocumentQueryByPlanReviewDocType = StaticSelect.Distinct.Columns(PlanDocumentColumns())
            .From<eplandoc>()
            .InnerJoin<itemdata>().On.Column(itemdata.Columns.ITEMNUM).Equals.Column(eplandoc.Columns.ITEMNUM)
            .Where.Column(eplandoc.Columns.DELETEDITEM).Equals.ConstantValue(0)
            .And.Column(eplandoc.Columns.ISPUBLISHED).NotEquals.ConstantValue(0)
            .And.Column(eplandoc.Columns.EPTYPEPLANDOC).Equals.Value
            .And.Column(eplandoc.Columns.EPPROJECTNUM).Equals.Value
            .And.Column(itemdata.Columns.STATUS).Equals.ConstantValue(DocumentStatus.Normal)
            .EndQuery;

        /// <summary>
        /// Unpublished-inclusive variant of _publishedDocumentQueryByPlanReviewDocType, with the
        /// same placeholder order.
        /// </summary>
        private static IQuery _documentQueryByPlanReviewDocType = StaticSelect.Distinct.Columns(PlanDocumentColumns())
            .From<eplandoc>()
            .InnerJoin<itemdata>().On.Column(itemdata.Columns.ITEMNUM).Equals.Column(eplandoc.Columns.ITEMNUM)
            .Where.Column(eplandoc.Columns.DELETEDITEM).Equals.ConstantValue(0)
            .And.Column(eplandoc.Columns.EPTYPEPLANDOC).Equals.Value
            .And.Column(eplandoc.Columns.EPPROJECTNUM).Equals.Value
            .And.Column(itemdata.Columns.STATUS).Equals.ConstantValue(DocumentStatus.Normal)
            .EndQuery;

        /// <summary>
        /// The two approved types are scoped together, and the project is the only Value
        /// placeholder.
        /// </summary>
        private static IQuery _publishedApprovedDocumentQuery = StaticSelect.Distinct.Columns(PlanDocumentColumns())
            .From<eplandoc>()
            .InnerJoin<itemdata>().On.Column(itemdata.Columns.ITEMNUM).Equals.Column(eplandoc.Columns.ITEMNUM)
            .Where.Column(eplandoc.Columns.DELETEDITEM).Equals.ConstantValue(0)
            .And.Column(eplandoc.Columns.ISPUBLISHED).NotEquals.ConstantValue(0)
            .And.BeginScope
                .Column(eplandoc.Columns.EPTYPEPLANDOC).Equals.ConstantValue(PlanDoc.PlanDocumentTypes.ApprovedDocuments)
                .Or.Column(eplandoc.Columns.EPTYPEPLANDOC).Equals.ConstantValue(PlanDoc.PlanDocumentTypes.ApprovedReferenceDocuments)
            .EndScope
            .And.Column(eplandoc.Columns.EPPROJECTNUM).Equals.Value
            .And.Column(itemdata.Columns.STATUS).Equals.ConstantValue(DocumentStatus.Normal)
            .EndQuery;

        /// <summary>
        /// Same as _publishedApprovedDocumentQuery without the ISPUBLISHED condition.
        /// </summary>
        private static IQuery _approvedDocumentQuery = StaticSelect.Distinct.Columns(PlanDocumentColumns())
            .From<eplandoc>()
            .InnerJoin<itemdata>().On.Column(itemdata.Columns.ITEMNUM).Equals.Column(eplandoc.Columns.ITEMNUM)
            .Where.Column(eplandoc.Columns.DELETEDITEM).Equals.ConstantValue(0)
            .And.BeginScope
                .Column(eplandoc.Columns.EPTYPEPLANDOC).Equals.ConstantValue(PlanDoc.PlanDocumentTypes.ApprovedDocuments)
                .Or.Column(eplandoc.Columns.EPTYPEPLANDOC).Equals.ConstantValue(PlanDoc.PlanDocumentTypes.ApprovedReferenceDocuments)
            .EndScope
            .And.Column(eplandoc.Columns.EPPROJECTNUM).Equals.Value
            .And.Column(itemdata.Columns.STATUS).Equals.ConstantValue(DocumentStatus.Normal)
            .EndQuery;

        /// <summary>
        /// Value placeholders in order: project, then the item type to exclude. Results are ordered
        /// by ITEMDATE, newest first.
        /// </summary>
        private static IQuery _publishedApprovalDocumentQuery = StaticSelect.Distinct.Columns(PlanDocumentColumns())
            .From<eplandoc>()
            .InnerJoin<itemdata>().On.Column(itemdata.Columns.ITEMNUM).Equals.Column(eplandoc.Columns.ITEMNUM)
            .Where.Column(eplandoc.Columns.DELETEDITEM).Equals.ConstantValue(0)
            .And.Column(eplandoc.Columns.ISPUBLISHED).NotEquals.ConstantValue(0)
            .And.BeginScope
                .Column(eplandoc.Columns.EPTYPEPLANDOC).Equals.ConstantValue(3L)
                .Or.Column(eplandoc.Columns.EPTYPEPLANDOC).Equals.ConstantValue(7L)
            .EndScope
            .And.Column(eplandoc.Columns.EPPROJECTNUM).Equals.Value
            .And.Column(itemdata.Columns.ITEMTYPENUM).NotEquals.Value
            .And.Column(itemdata.Columns.STATUS).Equals.ConstantValue(DocumentStatus.Normal)
            .OrderDescendingBy.Column(itemdata.Columns.ITEMDATE)
            .EndQuery;

        /// <summary>
        /// Value placeholders in order: project, then the item type to require. Only plan type 3 is
        /// matched, not 7.
        /// </summary>
        private static IQuery _publishedApprovedPlanSheetQuery = StaticSelect.Distinct.Columns(PlanDocumentColumns())
            .From<eplandoc>()
            .InnerJoin<itemdata>().On.Column(itemdata.Columns.ITEMNUM).Equals.Column(eplandoc.Columns.ITEMNUM)
            .Where.Column(eplandoc.Columns.DELETEDITEM).Equals.ConstantValue(0)
            .And.Column(eplandoc.Columns.ISPUBLISHED).NotEquals.ConstantValue(0)
            .And.Column(eplandoc.Columns.EPTYPEPLANDOC).Equals.ConstantValue(3L)
            .And.Column(eplandoc.Columns.EPPROJECTNUM).Equals.Value
            .And.Column(itemdata.Columns.ITEMTYPENUM).Equals.Value
            .And.Column(itemdata.Columns.STATUS).Equals.ConstantValue(DocumentStatus.Normal)
            .OrderDescendingBy.Column(itemdata.Columns.ITEMDATE)
            .EndQuery;

        /// <summary>
        /// Selects rows where DELETEDITEM is non-zero. Project is the only placeholder.
        /// </summary>
        private static IQuery _queryForDeletedDocuments = StaticSelect.Distinct.Columns(PlanDocumentColumns())
            .From<eplandoc>()
            .InnerJoin<itemdata>().On.Column(itemdata.Columns.ITEMNUM).Equals.Column(eplandoc.Columns.ITEMNUM)
            .Where.Column(eplandoc.Columns.DELETEDITEM).NotEquals.ConstantValue(0)
            .And.Column(eplandoc.Columns.EPPROJECTNUM).Equals.Value
            .And.Column(itemdata.Columns.STATUS).Equals.ConstantValue(DocumentStatus.Normal)
            .EndQuery;

        /// <summary>
        /// Value placeholders in order: the new ISPUBLISHED value, then the EPLANDOCNUM list.
        /// </summary>
        private static IModifierQuery _queryPublishPlanDocuments = Meldanix.Data.Update<eplandoc>.Set
            .Column(eplandoc.Columns.ISPUBLISHED).Equals.Value
            .Where.Column(eplandoc.Columns.EPLANDOCNUM).In.Values
            .EndQuery;

        /// <summary>
        /// Two IN placeholders cover both sides of a relation, so callers pass the same list twice.
        /// </summary>
        private static IModifierQuery<eplanreldoc> _deletePlanRelatedDoc = Meldanix.Data.Delete<eplanreldoc>
            .Where.Column(eplanreldoc.Columns.EPLANDOCNUM).In.Values
            .Or.Column(eplanreldoc.Columns.EPLANRELDOCNUM).In.Values
            .EndQuery;

        /// <summary>
        /// Removes eplandoc rows by EPLANDOCNUM. DeletePlanDocumentData runs it after the dependent
        /// deletes.
        /// </summary>
        private static IModifierQuery<eplandoc> _deletePlanDoc = Meldanix.Data.Delete<eplandoc>
            .Where.Column(eplandoc.Columns.EPLANDOCNUM).In.Values
            .EndQuery;

        /// <summary>
        /// Removes review status rows for the listed plan documents. It runs before _deletePlanDoc.
        /// </summary>
        private static IModifierQuery<eplanreviewstatus> _deleteDocReviewStatus = Meldanix.Data.Delete<eplanreviewstatus>
            .Where.Column(eplanreviewstatus.Columns.EPLANDOCNUM).In.Values
            .EndQuery;

        /// <summary>
        /// Value placeholders in order: the new DELETEDITEM value, then the EPLANDOCNUM list.
        /// RestorePlanDocs passes false.
        /// </summary>
        private static IModifierQuery _queryUpdatePlanDocumentsDeletedItem = Meldanix.Data.Update<eplandoc>.Set
            .Column(eplandoc.Columns.DELETEDITEM).Equals.Value
            .Where.Column(eplandoc.Columns.EPLANDOCNUM).In.Values
            .EndQuery;

        /// <summary>
        /// Value placeholders in order: project, then the ITEMNUM list. There is no DISTINCT and no
        /// itemdata join, so item status is not checked.
        /// </summary>
        private static IQuery _getListOfPlanDocumentsByItemNums = StaticSelect.Columns(eplandoc.Columns.All)
            .From<eplandoc>()
            .Where.Column(eplandoc.Columns.EPPROJECTNUM).Equals.Value
            .And.Column(eplandoc.Columns.ITEMNUM).In.Values
            .EndQuery;

        /// <summary>
        /// Value placeholders in order: project, then the EPLANDOCNUM list, with DISTINCT over all
        /// columns.
        /// </summary>
        private static IQuery _queryGetListOfPlanDocumentsByPlanDocIDs = StaticSelect.Distinct.Columns(eplandoc.Columns.All)
            .From<eplandoc>()
            .Where.Column(eplandoc.Columns.EPPROJECTNUM).Equals.Value
            .And.Column(eplandoc.Columns.EPLANDOCNUM).In.Values
            .EndQuery;
    }
}
