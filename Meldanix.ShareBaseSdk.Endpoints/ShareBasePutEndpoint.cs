/*
 * Base for PUT endpoints that send a body and return nothing.
 */
using System.Net.Http;

namespace Meldanix.ShareBaseSdk.Endpoints
{
    internal abstract class ShareBasePutEndpoint<InputT> : ShareBaseInputEndpoint<InputT>
    {
        public override HttpMethod Method => HttpMethod.Put;
    }
}
