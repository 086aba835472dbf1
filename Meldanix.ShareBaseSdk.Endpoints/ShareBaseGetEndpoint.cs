/*
 * Base for GET endpoints that return a payload; failed sends are retried.
 */
using System.Net.Http;

namespace Meldanix.ShareBaseSdk.Endpoints
{
    internal abstract class ShareBaseGetEndpoint<OutputT> : ShareBaseOutputEndpoint<OutputT>
    {
        public override HttpMethod Method => HttpMethod.Get;
    }
}
