/*
 * Creates endpoints by type, using the new() constraint. Its client, logger and log length cap
 * match the settable properties of each endpoint.
 */
using System.Net.Http;
using Meldanix.ShareBaseSdk.Endpoints;
using Microsoft.Extensions.Logging;

namespace Meldanix.ShareBaseSdk
{
    internal interface IEndpointFactory
    {
        HttpClient Http { get; }

        ILogger Logger { get; }

        long MaxLogLength { get; }

        T GetEndpoint<T>() where T : IShareBaseEndpoint, new();
    }
}
