/*
 * Base for routing rules that map a document to zero or more gateways and report whether they
 * exclude it.
 */
using System.Collections.Generic;

namespace Meldanix.Core.Gateway
{
    public abstract class GatewayRule
    {
        public abstract IEnumerable<GatewayServer> ResolveTarget(Session session, Document doc);
        public abstract bool IsExcluded { get; }
    }
}
