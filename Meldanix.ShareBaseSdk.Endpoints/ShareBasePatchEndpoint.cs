/*
 * Base for PATCH endpoints that send a body and return nothing.
 */
using System.Net.Http;

namespace Meldanix.ShareBaseSdk.Endpoints
{
    internal abstract class ShareBasePatchEndpoint<InputT> : ShareBaseInputEndpoint<InputT>
    {
        public override HttpMethod Method => new HttpMethod("PATCH");
    }
}
