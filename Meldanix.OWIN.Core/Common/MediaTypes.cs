/*
 * Shares the HAL JSON media type both as a constant and as a header value. The const is a
 * compile-time value, so the field initializer above it can use it.
 */
using System.Net.Http.Headers;

namespace Meldanix.OWIN.Core.Common
{
    internal class MediaTypes
    {
        internal static MediaTypeHeaderValue HalJsonHeaderValue = new MediaTypeHeaderValue(MediaTypes.HalJson);
        internal const string HalJson = "application/hal+json";
    }
}
