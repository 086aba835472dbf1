/*
 * Builds endpoint objects that all share the HttpClient, logger and log-length limit given to the
 * constructor. Each GetEndpoint call creates a new instance through the parameterless constructor
 * and sets these three properties on it.
 */
using Microsoft.Extensions.Logging;
using System;
using System.Net.Http;

namespace Meldanix.ShareBaseSdk
{
    internal class EndpointFactory : IEndpointFactory
    {
        public HttpClient Http { get; }
        public ILogger Logger { get; }
        public long MaxLogLength { get; }

        public EndpointFactory(
            HttpClient http,
            ILogger logger,
            long maxLogLength)
        {
            Http = http ?? throw new ArgumentNullException(nameof(http));
            Logger = logger ?? throw new ArgumentNullException(nameof(logger));
            // Not checked, unlike the two references above.
            MaxLogLength = maxLogLength;
        }

        public T GetEndpoint<T>() where T : Endpoints.IShareBaseEndpoint, new ()
        {
            return new T
            {
                Http = Http,
                Logger = Logger,
                MaxLogLength = MaxLogLength
            };
        }
    }
}
