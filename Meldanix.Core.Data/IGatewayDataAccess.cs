/*
 * Declares gateway data access. It lists gateway servers and per document type rules, queues a
 * stale rendition, and fetches stale documents in batches per server. It also lists the gateway
 * locations of a document, checks exclusion by document type and gateway, and inserts, updates or
 * removes GatewayDocument records.
 */
using Meldanix.Core.Gateway;

namespace Meldanix.Core.Data {
    public interface IGatewayDataAccess {
        GatewayServerList GetGateways();

        void QueueStaleRendition(long gatewayid, long documentid, long revisionid, long renditionid);

        GatewayDocumentList GetLocationsForThisDocument(long docid);

        GatewayDocumentList GetStaleDocuments(long batchsize, long serverid);

        /// <summary>
        /// Addresses a single document by document, revision, file type and target gateway IDs.
        /// </summary>
        GatewayDocument GetDocument(long docid, long revisionid, long filetypeid, long targetgatewayid);

        void UpdateCacheStatus(GatewayDocument doc);

        void RemoveDeletedDocument(GatewayDocument doc);

        GatewayRuleList GetRules(long doctypeid);

        bool IsExcluded(long doctypeid, long gatewayId);

        bool Insert(GatewayDocument gatewayDocument);
    }
}
