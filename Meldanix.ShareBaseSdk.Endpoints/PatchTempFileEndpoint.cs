/*
 * Uploads data to a temporary file with a PATCH to a route addressed by the temp file's volume id
 * and identifier. The endpoint sends idempotency keys, which lets the base retry failed sends.
 */
using Meldanix.ShareBaseSdk.Models;
using System;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace Meldanix.ShareBaseSdk.Endpoints
{
    internal class PatchTempFileEndpoint : ShareBasePatchEndpoint<StreamContent>
    {
        public override string UriTemplate => "api/temp/{0}/{1}";

        public override bool IdempotencySupported => true;

        public virtual async Task CallAsync(IShareBaseTempFile tempFile, StreamContent streamContent, CancellationToken cancellationToken)
        {
            var uriParams = new object[] { tempFile.VolumeId, tempFile.Identifier };

            await CallAsync(streamContent, uriParams, null, cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// The stream is used directly as the request body instead of being serialized to JSON.
        /// </summary>
        internal override HttpContent BuildRequestPayload<StreamContent>(StreamContent streamContent) => streamContent as HttpContent;
    }
}
