/*
 * Manages gateway cache records. appservergateway rows list the gateways, and each asgdocs row
 * tracks one document revision and file type held on one gateway, keyed by ITEMNUM, DOCREVNUM,
 * FILETYPENUM and APPSERVGATEWAYNUM, with a CACHESTATUS. Callers insert or count these rows,
 * change their status and modified date through one shared update query, and pull stale batches
 * per gateway, oldest first. A row is deleted only once it carries the Removed status. Document
 * type mappings and exclusions come from asgdoctype and asgdoctypekeys. Most queries are static
 * fields whose Value placeholders are filled positionally from the arguments passed to Execute.
 */
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using FenteLor;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Meldanix.Core.Infrastructure
{
    public class GatewayContext : IGatewayContext
    {
        private DatabaseContext _context;

        public static IGatewayContext Create(string dataSourceName)
        {
            return Create(new DatabaseContext(dataSourceName));
        }

        public static IGatewayContext Create(DatabaseContext context)
        {
            return new GatewayContext(context);
        }

        internal GatewayContext(DatabaseContext context)
        {
            _context = context;
        }

        private static IQuery _getGateways = Select
            .From<appservergateway>()
            .EndQuery;

        public IEnumerable<appservergateway> GetGateways()
        {
            return _context
                .Execute(_getGateways)
                .Select(x => x.GetDataObject<appservergateway>());
        }

        /// <summary>
        /// The placeholders are in key order: document, revision, file type, gateway.
        /// CountGatewayDocuments reorders its arguments to match.
        /// </summary>
        private static IQuery _gatewayDocumentCount = Select
            .From<asgdocs>()
            .Where
            .Column(asgdocs.Columns.ITEMNUM).Equals.Value
            .And.Column(asgdocs.Columns.DOCREVNUM).Equals.Value
            .And.Column(asgdocs.Columns.FILETYPENUM).Equals.Value
            .And.Column(asgdocs.Columns.APPSERVGATEWAYNUM).Equals.Value
            .EndQuery;

        /// <summary>
        /// These are the values stored in CACHESTATUS. GetStaleDocuments hard-codes 1 and 2, which
        /// are Stale and Removed, and the delete query requires Removed.
        /// </summary>
        internal enum GatewayCacheStatus
        {
            Cached = 0,
            Stale = 1,
            Removed = 2,
        }


        /// <summary>
        /// These are the values for EXCLUSIONTYPE; the exclusion query hard-codes 1, the Exclued
        /// value.
        /// </summary>
        internal enum GatewayExclusionType
        {
            Include = 0,
            Exclued = 1,
        }

        /// <summary>
        /// Shared by UpdateQueueStaleRendition and UpdateCacheStatus. The query sets status and
        /// modified date first and then matches the four-column key, so arguments must be passed in
        /// that order.
        /// </summary>
        private static IModifierQuery<asgdocs> _updateGatewayData = Update<asgdocs>
            .Set
            .Column(asgdocs.Columns.CACHESTATUS).Equals.Value
            .Column(asgdocs.Columns.DATEMODIFIED).Equals.Value
            .Where
            .Column(asgdocs.Columns.ITEMNUM).Equals.Value.And
            .Column(asgdocs.Columns.DOCREVNUM).Equals.Value.And
            .Column(asgdocs.Columns.FILETYPENUM).Equals.Value.And
            .Column(asgdocs.Columns.APPSERVGATEWAYNUM).Equals.Value
            .EndQuery;

        /// <summary>
        /// Filters on ITEMNUM alone, so it returns a document's rows across all revisions, file
        /// types and gateways.
        /// </summary>
        private static IQuery _getLocationsForThisDocument = Select
            .From<asgdocs>()
            .Where
            .Column(asgdocs.Columns.ITEMNUM).Equals.Value
            .EndQuery;

        /// <summary>
        /// renditionid is bound to the FILETYPENUM column. Arguments follow the update query's
        /// placeholder order, with the gateway last even though it comes first in this signature.
        /// </summary>
        public long UpdateQueueStaleRendition(long gatewayid, long documentid, 
            long revisionid, long renditionid, DateTime datemodified, long cachestatus)
        {
            return _context.Execute(_updateGatewayData,
                cachestatus,
                datemodified,
                documentid,
                revisionid,
                renditionid,
                gatewayid);
        }

        public bool InsertQueueStaleRendition(asgdocs insertData)
        {
            return _context.Insert<asgdocs>(insertData, false);
        }

        public IEnumerable<asgdocs> GetLocationsForThisDocument(long docid)
        {
            return _context.Execute(_getLocationsForThisDocument, docid)
                .Select(x => x.GetDataObject<asgdocs>());
        }

        public IEnumerable<asgdocs> GetStaleDocuments(long batchsize, long serverid)
        {
            // The query is built on each call because the row limit comes from batchsize. It
            // returns up to batchsize rows for serverid whose status is Stale (1) or Removed (2),
            // oldest DATEMODIFIED first. The scope groups the two status tests so that the Or does
            // not escape the gateway filter.
            IQuery query = Select
                .From<asgdocs>()
                .Where
                .MAXROWCOUNT((int)batchsize)
                .And.Column(asgdocs.Columns.APPSERVGATEWAYNUM).Equals.Value
                .And.BeginScope
                    .Column(asgdocs.Columns.CACHESTATUS).Equals
                        .ConstantValue(1L)
                    .Or.Column(asgdocs.Columns.CACHESTATUS).Equals
                        .ConstantValue(2L)
                .EndScope
                .OrderAscendingBy.Column(asgdocs.Columns.DATEMODIFIED)
                .EndQuery;

            return _context.Execute(query, serverid)
                .Select(x => x.GetDataObject<asgdocs>());
        }

        /// <summary>
        /// Looks up one asgdocs row by its full key and returns the first match, or the type's
        /// default when the row does not exist.
        /// </summary>
        public asgdocs GetDocument(long docid, long revisionid, long filetypeid, long targetgatewayid)
        {
            return _context
                .Execute(_getDocument, docid, revisionid, filetypeid, targetgatewayid)
                .Select(x => x.GetDataObject<asgdocs>())
                .FirstOrDefault();
        }

        /// <summary>
        /// Writes the item's cachestatus and datemodified back to the row matching its four key
        /// fields; no other fields of item are written.
        /// </summary>
        public long UpdateCacheStatus(asgdocs item)
        {
            return _context.Execute(_updateGatewayData,
                item.cachestatus,
                item.datemodified,
                item.itemnum,
                item.docrevnum,
                item.filetypenum,
                item.appservgatewaynum);
        }

        /// <summary>
        /// Deletes the keyed row only if its CACHESTATUS is Removed, so a row in any other state
        /// stays.
        /// </summary>
        public long RemoveDeletedDocument(asgdocs item)
        {
            return _context.Execute(_removeDeletedDocument,
                    item.itemnum,
                    item.docrevnum,
                    item.filetypenum,
                    item.appservgatewaynum);
        }

        public IEnumerable<asgdoctypekeys> GatewayKeywordMappingList(long doctypeid) 
        {
            return _context.Execute(_gatewayKeywordMappingList, doctypeid)
                .Select(x => x.GetDataObject<asgdoctypekeys>());
        }

        public IEnumerable<asgdoctype> GatewayDocumentTypeMappingList(long doctypeid) 
        {
            return _context.Execute(_gatewayDocumentTypeMappingList, doctypeid)
                .Select(x => x.GetDataObject<asgdoctype>());
        }

        /// <summary>
        /// Returns exclusion rows (EXCLUSIONTYPE 1) for this document type and gateway; an empty
        /// sequence means no exclusion row matched.
        /// </summary>
        public IEnumerable<asgdoctype> IsExcluded(long doctypeid, long gatewayId)
        {
            return _context.Execute(_gatewayDocumentTypeMappingListIsExcluded, 
                doctypeid, gatewayId)
                .Select(x => x.GetDataObject<asgdoctype>());
        }

        /// <summary>
        /// Counts rows for the full key; a result above zero means the gateway already has a record
        /// for that rendition.
        /// </summary>
        public long CountGatewayDocuments(
            long gatewayid, long documentid, long revisionid, long renditionid)
        {
            return _context.ExecuteCount(_gatewayDocumentCount, 
                documentid, revisionid, renditionid, gatewayid);
        }

        public DatabaseTransaction BeginTransaction()
        {
            return _context.BeginTransaction();
        }

        /// <summary>
        /// Takes the time from the database server rather than from the local clock.
        /// </summary>
        public DateTimeOffset GetDatabaseTime()
        {
            return _context.GetDatabaseDateTimeOffset();
        }

        private static IModifierQuery<asgdocs> _removeDeletedDocument = Delete<asgdocs>
            .Where
            .Column(asgdocs.Columns.ITEMNUM).Equals.Value.And
            .Column(asgdocs.Columns.DOCREVNUM).Equals.Value.And
            .Column(asgdocs.Columns.FILETYPENUM).Equals.Value.And
            .Column(asgdocs.Columns.APPSERVGATEWAYNUM).Equals.Value.And
            .Column(asgdocs.Columns.CACHESTATUS).Equals.ConstantValue(
                GatewayCacheStatus.Removed)
            .EndQuery;

        private static IQuery _gatewayKeywordMappingList = Select
            .From<asgdoctypekeys>()
            .Where
            .Column(asgdoctypekeys.Columns.ITEMTYPENUM).Equals.Value
            .EndQuery;

        private static IQuery _gatewayDocumentTypeMappingList = Select
            .From<asgdoctype>()
            .Where.Column(asgdoctype.Columns.ITEMTYPENUM).Equals.Value
            .EndQuery;

        private static IQuery _gatewayDocumentTypeMappingListIsExcluded = Select
            .From<asgdoctype>()
            .Where
            .Column(asgdoctype.Columns.ITEMTYPENUM).Equals.Value
            .And.Column(asgdoctype.Columns.EXCLUSIONTYPE).Equals
                .ConstantValue(1L)
            .And.Column(asgdoctype.Columns.APPSERVGATEWAYNUM).Equals.Value
            .EndQuery;

        private static IQuery _getDocument = Select
            .From<asgdocs>()
            .Where
            .Column(asgdocs.Columns.ITEMNUM).Equals.Value
            .And.Column(asgdocs.Columns.DOCREVNUM).Equals.Value
            .And.Column(asgdocs.Columns.FILETYPENUM).Equals.Value
            .And.Column(asgdocs.Columns.APPSERVGATEWAYNUM).Equals.Value
            .EndQuery;

        public bool InsertAsgdocs(asgdocs asgDocs)
        {
            return _context.Insert(asgDocs, false);
        }
    }
}
