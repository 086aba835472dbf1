/*
 * Routes a document to the gateway named by one document-type mapping, unless that mapping marks
 * the type as Exclued.
 */
using System.Collections.Generic;

namespace Meldanix.Core.Gateway
{
    public class GatewayDocumentTypeRule : GatewayRule
    {
        public GatewayDocumentTypeRule(GatewayDocumentTypeMapping mapping)
        {
            this.Mapping = mapping;
        }

        private GatewayDocumentTypeMapping Mapping { get; set; }

        public override bool IsExcluded
        {
            get { return GatewayExclusionType.Exclued == Mapping.ExclusionType; }
        }

        public override IEnumerable<GatewayServer> ResolveTarget(Session session, Document doc)
        {
            // An Exclued mapping yields no gateway at all, even when the document type matches.
            if (Mapping.ExclusionType == GatewayExclusionType.Exclued) yield break;

            // The gateway is looked up by id in the data source's gateway list, which checks the
            // cache-server license first.
            if (doc.DocumentTypeID == Mapping.DocumentTypeId)
                yield return GatewayServer.GetGateways(session.DataSourceName).Find(Mapping.GatewayId);


        }
    }
}
