/*
 * Declares app server gateway access over asgdocs records, which describe cached document
 * renditions per gateway. It covers the stale-rendition queue and its cache status, and document
 * type and keyword mappings. BeginTransaction returns a DatabaseTransaction, and GetDatabaseTime
 * reads the database clock. There are two inserts, InsertQueueStaleRendition and InsertAsgdocs,
 * and both take an asgdocs record.
 */
using Meldanix.Data;
using FenteLor;
using System;
using System.Collections.Generic;

namespace Meldanix.Core.Infrastructure
{
    public interface IGatewayContext
    {
        IEnumerable<appservergateway> GetGateways();
        /// <summary>
        /// Spells out gateway, document, revision and rendition IDs, the modified date and the
        /// cache status as separate arguments.
        /// </summary>
        long UpdateQueueStaleRendition(long gatewayid, long documentid, long revisionid, long renditionid, DateTime datemodified, long cachestatus);

        bool InsertQueueStaleRendition(asgdocs insertData);

        IEnumerable<asgdocs> GetLocationsForThisDocument(long docid);
        /// <summary>
        /// The batchsize argument lets a caller ask for stale documents one batch at a time for a
        /// given server.
        /// </summary>
        IEnumerable<asgdocs> GetStaleDocuments(long batchsize, long serverid);
        asgdocs GetDocument(long docid, long revisionid, long filetypeid, long targetgatewayid);
        long UpdateCacheStatus(asgdocs item);
        long RemoveDeletedDocument(asgdocs item);
        IEnumerable<asgdoctypekeys> GatewayKeywordMappingList(long doctypeid);
        IEnumerable<asgdoctype> GatewayDocumentTypeMappingList(long doctypeid);
        /// <summary>
        /// Returns a sequence of asgdoctype, not a bool, for a document type and gateway pair.
        /// </summary>
        IEnumerable<asgdoctype> IsExcluded(long doctypeid, long gatewayId);
        long CountGatewayDocuments(long gatewayid, long documentid, long revisionid, long renditionid);
        DatabaseTransaction BeginTransaction();
        DateTimeOffset GetDatabaseTime();
        bool InsertAsgdocs(asgdocs asgDocs);
    }
}
