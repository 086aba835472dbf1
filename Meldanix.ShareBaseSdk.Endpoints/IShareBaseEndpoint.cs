/*
 * Defines what every endpoint exposes: an HTTP client and logger set from outside, its HTTP
 * method, URI template and log length cap.
 */
using System.Net.Http;
using Microsoft.Extensions.Logging;

namespace Meldanix.ShareBaseSdk.Endpoints
{
    internal interface IShareBaseEndpoint
    {
        HttpClient Http { get; set; }

        ILogger Logger { get; set; }

        HttpMethod Method { get; }

        string UriTemplate { get; }

        long MaxLogLength { get; set; }
    }
}
