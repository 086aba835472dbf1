/*
 * Sends one HTTP request per call through a newly built handler and client, with an optional
 * timeout in seconds; cookies carry over only through the caller's container.
 */
using System;
using System.Net;
using System.Net.Http;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using Meldanix.Workflow.Shared;
using Meldanix.Workflow.Tasks.Actions.CallRestAPI;
using Microsoft.Extensions.DependencyInjection;

namespace Meldanix.Workflow.Core.Tasks.Actions.CallRestAPI
{
    /// <summary>
    /// Registered as a singleton; it has no fields, so concurrent calls share nothing but their
    /// arguments.
    /// </summary>
    [DependencyInjected(ServiceLifetime.Singleton, typeof(ICallRestApiInvoker))]
    internal class CallRestApiInvoker : ICallRestApiInvoker
    {
        public async Task<HttpResponseMessage> InvokeAsync(
            HttpRequestMessage request,
            CookieContainer cookieContainer,
            int? requestTimeout,
            CancellationToken cancellationToken = default(CancellationToken))
        {
            using (var handler = new HttpClientHandler())
            {
                // Cookies from the response go into the caller's container, so reusing it keeps a
                // session across calls.
                handler.CookieContainer = cookieContainer;
                handler.UseCookies = true;

                using (var client = new HttpClient((HttpMessageHandler) handler))
                {
                    // When null, HttpClient's default timeout applies; a value of 30 becomes a
                    // 30-second limit.
                    if (requestTimeout.HasValue)
                    {
                        client.Timeout = TimeSpan.FromSeconds((double) requestTimeout.Value);
                    }

                    // Awaiting here keeps the client and handler alive until the response, with
                    // its buffered content, arrives, before the using blocks dispose them.
                    return await client.SendAsync(request, cancellationToken);
                }
            }
        }
    }
}
