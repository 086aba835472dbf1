/*
 * Base for endpoints that send a DELETE without a body and return nothing.
 */
using System.Net.Http;

namespace Meldanix.ShareBaseSdk.Endpoints
{
    internal abstract class ShareBaseDeleteEndpoint : ShareBaseEndpoint
    {
        public override HttpMethod Method => HttpMethod.Delete;
    }
}
