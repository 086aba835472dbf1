/*
 * Represents one cache gateway row and the operations that feed its cache: queueing renditions as
 * stale, marking them removed, handing out stale batches and answering whether a rendition should
 * be cached. Each operation opens a gateway data access for the relevant data source. Records are
 * keyed by this gateway's id together with document, revision and file type ids. GetGateways is
 * the entry point the routing rules use, and it throws unless the cache-server product is
 * licensed.
 */
using System;
using System.Collections.Generic;
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using FenteLor;
using Meldanix.Core.Data;
using Meldanix.Core.License;

namespace Meldanix.Core.Gateway
{
    public class GatewayServer : CoreDataObjectContainerDataSourceBased<appservergateway>, IDataIndexed, IDataIndexedById, ICoreObjectIndexedById, IDataIndexedByName, ICoreObjectIndexedByName
    {
        public static GatewayServerList GetGateways(string dataSourceName)
        {
            LicenseManager licenseMgr = LicenseManager.GetLicenseManager(dataSourceName);
            // This check runs on every call, so each rule that resolves a gateway repeats it. An
            // unlicensed data source makes routing throw InvalidLicensingException naming the
            // product and its numeric code.
            if (!licenseMgr.IsProductLicensed(ServerProductCode.CacheServer))
            {
                throw new InvalidLicensingException(String.Format("Product '{0}' ({1}) is not licensed.", ServerProductCode.CacheServer, (long)ServerProductCode.CacheServer));
            }
            IGatewayDataAccess db = GatewayDataAccessRegistry.Instance.GetService().Create(dataSourceName);
            return db.GetGateways();
        }

        public long GatewayId
        {
            get
            {
                return this.dataObject.appservgatewaynum;
            }
        }

        public string GatewayName
        {
            get
            {
                return this.dataObject.appservgatewayname;
            }
        }

        public long PollInterval
        {
            get
            {
                return this.dataObject.pullinterval;
            }
        }

        /// <summary>
        /// Fixed to true regardless of the stored row.
        /// </summary>
        public bool AutoRefresh
        {
            get
            {
                return true;
            }
        }

        public long ExpireTime
        {
            get
            {
                return this.dataObject.expiretime;
            }
        }

        public long MaxDiskCacheSize
        {
            get
            {
                return this.dataObject.maxdiskcachesize;
            }
        }

        public void QueueRenditions(IEnumerable<Rendition> renditions)
        {
            foreach (Rendition rendition in renditions)
            {
                QueueRendition(rendition);
            }
        }

        public void QueueRendition(Rendition rendition)
        {
            GatewayRulesEngine engine = new GatewayRulesEngine();
            // The format is checked again here because QueueRenditions and other direct callers
            // bypass the rules engine. Unsupported renditions are ignored without error.
            if (engine.IsCacheableFormat(rendition))
            {
                IGatewayDataAccess db = GatewayDataAccessRegistry.Instance.GetService().Create(rendition.Document.Session.DataSourceName);
                db.QueueStaleRendition(this.GatewayId, rendition.DocumentID, rendition.RevisionID, rendition.FileTypeID);
            }
        }

        public void QueueRemovalOfRendition(Rendition rendition)
        {
            string dsname = rendition.Document.Session.DataSourceName;
            IGatewayDataAccess db = GatewayDataAccessRegistry.Instance.GetService().Create(dsname);
            GatewayDocument doc = db.GetDocument(rendition.DocumentID, rendition.RevisionID, rendition.FileTypeID, this.GatewayId);
            // A missing record for this gateway means there is nothing to mark.
            if (doc != null)
            {
                doc.Status = GatewayCacheStatus.Removed;
                db.UpdateCacheStatus(doc); 
            }
        }

        public GatewayDocumentList GetStaleDocuments(Session session, long batchsize)
        {
            IGatewayDataAccess db = GatewayDataAccessRegistry.Instance.GetService().Create(session.DataSourceName);
            return db.GetStaleDocuments(batchsize, this.GatewayId);
        }

        /// <summary>
        /// Both outputs start true. If this gateway already holds a record for the rendition,
        /// shouldcache stays true and isstale reflects whether that record is Stale. Otherwise
        /// isstale stays true and shouldcache requires that the document type is not excluded for
        /// this gateway and the file type is a supported format. For example, an uncached PDF of an
        /// excluded type gives shouldcache false and isstale true.
        /// </summary>
        public void GetCacheHint(Session session, long docid, long revisionid, long renditionid, out bool shouldcache,
            out bool isstale)
        {
            shouldcache = true;
            isstale = true;

            GatewayDocument gdoc = null;
            if (IsCachedAtGateway(session, docid, revisionid, renditionid, this.GatewayId, out gdoc))
            {
                isstale = gdoc.Status == GatewayCacheStatus.Stale;
                shouldcache = true;
            }
            else
            {
                // The document is loaded only to learn its type.
                Document doc = Document.FromID(session, docid);
                shouldcache = ShouldCache(session, doc.DocumentTypeID, renditionid);
            }
        }

        private bool IsCachedAtGateway(Session session, long docid, long revisionid, long renditionid, long gatewayid, out GatewayDocument gdoc)
        {
            IGatewayDataAccess db = GatewayDataAccessRegistry.Instance.GetService().Create(session.DataSourceName);
            gdoc = db.GetDocument(docid, revisionid, renditionid, GatewayId);
            return gdoc != null;
        }

        private bool ShouldCache(Session session, long doctypeid, long renditionid)
        {
            GatewayRulesEngine engine = new GatewayRulesEngine();
            IGatewayDataAccess db = GatewayDataAccessRegistry.Instance.GetService().Create(session.DataSourceName);
            // renditionid is used as a file type id here. The exclusion check runs first and
            // short-circuits the format lookup.
            return !db.IsExcluded(doctypeid, this.GatewayId) && engine.IsCacheableFormat(FileType.FromID(session.DataSourceName, renditionid).DisplayType);
        }

        #region ICoreObjectIndexed Members

        /// <summary>
        /// Name and ID expose the gateway name and number through the indexing interfaces this
        /// class implements.
        /// </summary>
        public string Name
        {
            get 
            {
                return GatewayName;
            }
        }

        public long ID
        {
            get
            {
                return GatewayId;
            }
        }

        #endregion
    }
}
