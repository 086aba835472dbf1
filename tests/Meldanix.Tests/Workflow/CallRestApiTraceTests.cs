/*
 * Runs the registered request builder's API key authentication with the key placed either in a
 * header or as a query parameter, then renders the request as its traced text. The trace must
 * still name the key parameter and keep the existing page=2 query, but the key's value must not
 * appear.
 */
using System;
using System.Net;
using System.Net.Http;
using Meldanix.Common.Core;
using Meldanix.Workflow.Tasks.Actions.CallRestAPI;
using Xunit;

namespace Meldanix.Tests.Workflow
{
    /// <summary>
    /// The text form of a REST call's request, written to the workflow trace, keeps an API key
    /// out as it keeps the Authorization value and cookies out.
    /// </summary>
    public class CallRestApiTraceTests
    {
        /// <summary>
        /// Both formats are run because the key lands in a different part of the request: a header
        /// or the query string.
        /// </summary>
        [Theory]
        [InlineData(ApiKeyAuthFormat.HttpHeader)]
        [InlineData(ApiKeyAuthFormat.QueryParameter)]
        public void TheTracedRequestMasksTheApiKey(ApiKeyAuthFormat format)
        {
            var configuration = Fakes.Of<ICallRestApiTaskConfiguration>((name, a) =>
                name == "get_AuthenticationType" ? AuthenticationType.ApiKey
                : name == "get_ApiKeyAuthFormat" ? format
                : name == "get_ApiKeyAuthName" ? "api_key"
                : name == "get_ApiKeyAuthValue" ? (object)"s3cr3tvalue" : null);
            var builder = ServiceProvider.GetRequiredService<ICallRestApiHttpRequestMessageBuilder>();
            // The URL already carries a query, so in the query-parameter case the key is added
            // next to page=2.
            var request = new HttpRequestMessage(HttpMethod.Get, "https://example.test/items?page=2");
            var cookies = new CookieContainer();

            builder.AddAuthentication(configuration, Fakes.Of<ICallRestApiValueProvider>(), null, request, cookies);
            string traced = builder.RequestMessageToStringAsync(request, cookies).Result;

            Assert.Contains("api_key", traced);
            Assert.Contains("page=2", traced);
            // The name api_key may appear in the trace, but the value may not, whichever part of
            // the request holds it.
            Assert.DoesNotContain("s3cr3tvalue", traced);
        }
    }
}
