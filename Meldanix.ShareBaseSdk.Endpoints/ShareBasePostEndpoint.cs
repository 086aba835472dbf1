/*
 * Base for POST endpoints that send a JSON body and return a payload.
 */
using System.Net.Http;

namespace Meldanix.ShareBaseSdk.Endpoints
{
    internal abstract class ShareBasePostEndpoint<InputT, OutputT> : ShareBaseInputOutputEndpoint<InputT, OutputT>
    {
        public override HttpMethod Method => HttpMethod.Post;
    }
}
