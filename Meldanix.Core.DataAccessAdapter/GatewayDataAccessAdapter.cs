/*
 * Reads and writes gateway servers and gateway document cache rows through an injected context.
 * Rows are converted to domain lists with the data source name. QueueStaleRendition builds a stale
 * row stamped with the database's UTC time and then, inside one transaction, updates the matching
 * row or inserts a new one. GetRules joins keyword rules and document type rules into one list.
 * IsExcluded scans the document type mappings for an exclusion.
 */
using Meldanix.Core.Data;
using Meldanix.Core.Infrastructure;
using FenteLor;
using System;
using Meldanix.Data.StaticQuery;
using Meldanix.Data.Legacy;
using Meldanix.Data.Legacy.Extensions;
using Meldanix.Core.Gateway;

namespace Meldanix.Core.DataAccessAdapter
{
    /// <summary>
    /// Data Access Layer Adapter for GatewayDataAccess
    /// This class is databinder independent you should not reference databinder in this class
    /// </summary> 
    public class GatewayDataAccessAdapter : IGatewayDataAccess
    {
        #region Class Member Declarations
        private string _dataSourceName;
        private IGatewayContext _context;
        #endregion Class Member Declarations

        #region Constructors

        /// <summary> 
        /// Creates a new instance
        /// </summary> 
        public GatewayDataAccessAdapter(string dataSourceName, IGatewayContext context)
        {
            // The constructor is public, so this adapter can also be built directly, not only
            // through its factory.
            _dataSourceName = dataSourceName;
            _context = context;
        }
        #endregion Constructors

        #region Methods

        /// <summary>
        /// Method GetGateways
        /// </summary>
        public GatewayServerList GetGateways()
        {
            return _context.GetGateways().ConvertTo<appservergateway,GatewayServerList>(_dataSourceName);
        }

        /// <summary>
        /// Method QueueStaleRendition
        /// </summary>
        public void QueueStaleRendition(long gatewayid, long documentid, long revisionid, long renditionid)
        {
            // The timestamp comes from the database clock converted to UTC, not from this
            // machine's clock. The domain object is built first and then mapped to the asgdocs row
            // type.
            asgdocs doc = new GatewayDocument {
                    GatewayId = gatewayid, 
                    DocumentId = documentid, 
                    RevisionId = revisionid,
                    RenditionId = renditionid,
                    DateModified = _context.GetDatabaseTime().UtcDateTime,
                    Status = GatewayCacheStatus.Stale
                }.As<GatewayDocument, asgdocs>();
            
            // The count and the write happen inside the same transaction. Commit is reached only
            // if neither call throws.
            using(var transaction = _context.BeginTransaction())
            {
                // A count above zero for the four IDs means a row already exists. Calling twice
                // with the same IDs inserts once and updates the second time.
                if(_context.CountGatewayDocuments(gatewayid, documentid, revisionid, renditionid) > 0)
                {
                    // Only the new date and status are passed, so the other values of the existing
                    // row are not supplied by this call.
                    _context.UpdateQueueStaleRendition(gatewayid, documentid, revisionid, renditionid, doc.datemodified, doc.cachestatus);
                }
                else
                {
                    _context.InsertQueueStaleRendition(doc);
                }

                transaction.Commit();
            }
        }

        /// <summary>
        /// Method GetLocationsForThisDocument
        /// </summary>
        public GatewayDocumentList GetLocationsForThisDocument(long docid)
        {
            return _context.GetLocationsForThisDocument(docid).ConvertTo<asgdocs, GatewayDocumentList>(_dataSourceName);
        }

        /// <summary>
        /// Method GetStaleDocuments
        /// </summary>
        public GatewayDocumentList GetStaleDocuments(long batchsize, long serverid)
        {
            return _context.GetStaleDocuments(batchsize, serverid).ConvertTo<asgdocs, GatewayDocumentList>(_dataSourceName);
        }

        /// <summary>
        /// Method GetDocument
        /// </summary>
        public GatewayDocument GetDocument(long docid, long revisionid, long filetypeid, long targetgatewayid)
        {
            // The single row from the context is mapped straight to the domain type.
            return _context.GetDocument(docid, revisionid, filetypeid, targetgatewayid).As<asgdocs, GatewayDocument>();
        }

        /// <summary>
        /// Method UpdateCacheStatus
        /// </summary>
        public void UpdateCacheStatus(GatewayDocument doc)
        {
            // The domain document is mapped to a row before the context updates the status.
            asgdocs o = doc.As<GatewayDocument, asgdocs>();
            _context.UpdateCacheStatus(o);
        }

        /// <summary>
        /// Method RemoveDeletedDocument
        /// </summary>
        public void RemoveDeletedDocument(GatewayDocument doc)
        {
            asgdocs o = doc.As<GatewayDocument, asgdocs>();
            _context.RemoveDeletedDocument(o);
        }

        /// <summary>
        /// Method GetRules
        /// </summary>
        public GatewayRuleList GetRules(long doctypeid)
        {
            // Keyword rules are added first, then document type rules. With 2 keyword mappings and
            // 1 type mapping, the result is 3 rules and the keyword ones sit at positions 0 and 1.
            var list = new GatewayRuleList();

            foreach(GatewayKeywordMapping mapping in _context.GatewayKeywordMappingList(doctypeid).ConvertTo<asgdoctypekeys,GatewayKeywordMappingList>(_dataSourceName))
            {
                list.Add(new GatewayKeywordRule(mapping));
            }

            foreach(GatewayDocumentTypeMapping mapping in _context.GatewayDocumentTypeMappingList(doctypeid).ConvertTo<asgdoctype, GatewayDocumentTypeMappingList>(_dataSourceName))
            {
                list.Add(new GatewayDocumentTypeRule(mapping));
            }

            return list;
        }

        /// <summary>
        /// Method IsExcluded
        /// </summary>
        public bool IsExcluded(long doctypeid, long gatewayId)
        {
            // This returns true at the first mapping whose ExclusionType is Exclusion. Mappings of
            // any other type are skipped.
            foreach(GatewayDocumentTypeMapping rule in _context.IsExcluded(doctypeid, gatewayId).ConvertTo<asgdoctype, GatewayDocumentTypeMappingList>(_dataSourceName))
            {
                if(rule.ExclusionType == GatewayExclusionType.Exclusion)
                    return true;
            }

            // No rows, or no exclusion among them, gives false.
            return false;
        }

        /// <summary>
        /// Method Insert
        /// </summary>
        public Boolean Insert(GatewayDocument gatewayDocument)
        {
            // The domain document is mapped to an asgdocs row for the insert.
            return _context.InsertAsgdocs(gatewayDocument.As<GatewayDocument, asgdocs>());
        }

        #endregion Methods
    }
}
