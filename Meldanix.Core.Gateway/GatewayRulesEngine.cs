/*
 * Decides which gateways should cache a rendition and queues it there, and marks cached copies
 * removed when a document goes away. Targets come from the rules stored for the document's type,
 * with each rule yielding its own gateways lazily. Only TIFF, Text and PDF renditions are
 * considered.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Core.Data;
using System.Web;
using Meldanix.Common;

namespace Meldanix.Core.Gateway
{
    public class GatewayRulesEngine
    {
        /// <summary>
        /// Display types that gateways may cache; both IsCacheableFormat overloads test against
        /// this set.
        /// </summary>
        public static readonly DisplayType[] SUPPORTED_FORMATS = new []
            {
                DisplayType.TIFF, 
                DisplayType.Text, 
                DisplayType.PDF
            };

        /// <summary>
        /// A gateway mapped by several rules is queued once per rule.
        /// </summary>
        public void EvaluateRulesOnRendition(Session session, Rendition rendition)
        {
            WithGatewayServerTarget(session, rendition, gateway =>
                gateway.QueueRendition(rendition));
        }

        public void QueueRemovalOfCachedFile(Session session, long docid)
        {
            IGatewayDataAccess db = GatewayDataAccessRegistry.Instance.GetService().Create(session.DataSourceName);
            // Each location row of the document gets its status set to Removed and is written back
            // one row at a time. An empty result changes nothing.
            foreach (GatewayDocument doc in db.GetLocationsForThisDocument(docid))
            {
                doc.Status = GatewayCacheStatus.Removed;
                db.UpdateCacheStatus(doc);
            }
        }

        private void WithGatewayServerTarget(Session session, Rendition rendition, Action<GatewayServer> WithServer)
        {
            foreach (GatewayServer gateway in ResolveTargets(session, rendition))
            {
                WithServer(gateway);
            }
        }

        private IEnumerable<GatewayServer> ResolveTargets(Session session, Rendition rendition)
        {
            // For other formats the rules are not even loaded.
            if (!IsCacheableFormat(rendition)) yield break;
            // Rules are read from the data source on every call, because the engine holds no
            // cache.
            GatewayRuleList rules = GetRules(session, rendition.Document.DocumentTypeID);
            foreach (GatewayRule rule in rules)
            {
                foreach (GatewayServer gateway in rule.ResolveTarget(session, rendition.Document))
                {
                    yield return gateway;
                }
            }
        }

        private GatewayRuleList GetRules(Session session, long doctypeid)
        {
            IGatewayDataAccess db = GatewayDataAccessRegistry.Instance.GetService().Create(session.DataSourceName);
            return db.GetRules(doctypeid);
        }

        internal bool IsCacheableFormat(Rendition rendition)
        {
            return SUPPORTED_FORMATS.Contains(rendition.FileType.DisplayType);
        }

        internal bool IsCacheableFormat(DisplayType displaytypeid)
        {
             return SUPPORTED_FORMATS.Contains(displaytypeid);
        }
    }
}
