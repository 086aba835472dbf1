/*
 * Sends one REST request synchronously. createHttpRequest builds the message from a method name, a
 * URI, custom headers, an optional body and the bearer token in an AuthenticationResponse.
 * ExecuteRequest then sends it with a new HttpClient and handler for each call, applying an
 * optional timeout.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using Meldanix.Integrations.Messaging.OffRamp.REST;

namespace Meldanix.Integrations.Messaging.Transport
{
    public class RESTHttpClient
    {
        public const string Cookie = "Cookie";
        public RESTHttpClient  ()
        {
        }

        public long TimeoutInSeconds { get; set; }

        public HttpResponseMessage ExecuteRequest(string httpMethod,AuthenticationResponse authResponse
            , IDictionary<string, string> requestHeaderDictionary, string requestUri, HttpContent content)
        {
            using (HttpClientHandler handler = new HttpClientHandler())
            {
                using (HttpClient httpClient = new HttpClient(handler))
                {
                    // When the caller supplies its own Cookie header, the handler's cookie
                    // container is switched off, so that header is sent as given rather than being
                    // replaced by container cookies.
                    if (requestHeaderDictionary.ContainsKey(Cookie))
                    {
                        handler.UseCookies = false;
                    }
                    var httpRequest = createHttpRequest(httpMethod,authResponse,requestUri,requestHeaderDictionary,content);
                    // A value of zero or less keeps HttpClient's default timeout, while 30, for
                    // example, sets it to 30 seconds.
                    if (TimeoutInSeconds > 0)
                    {
                        httpClient.Timeout = TimeSpan.FromSeconds(TimeoutInSeconds);
                    }
                    // SendAsync buffers the whole response body by default, so the returned
                    // message can still be read after the client and handler are disposed here.
                    return httpClient.SendAsync(httpRequest).Result;
                }
            }
        }
        
        public HttpRequestMessage createHttpRequest(string httpMethod, AuthenticationResponse authResponse, string requestUri, 
            IDictionary<string, string> requestHeaderDictionary, HttpContent httpContent = null)
        {
            HttpRequestMessage httpRequest = new HttpRequestMessage(
                new System.Net.Http.HttpMethod(httpMethod), requestUri);

            if (httpContent != null)
            {
                httpRequest.Content = httpContent;
            }
            
            //loop through the request headers and add it to the http request message
            foreach (var requestHeader in requestHeaderDictionary)
            {
                // Headers.Add checks names against request headers, so a content header such as
                // Content-Type in the dictionary throws here; it belongs on the HttpContent
                // instead.
                httpRequest.Headers.Add(requestHeader.Key,requestHeader.Value);
            }

            //retrieve the bearer token from authresponse
            //and add it as the authorization header
            if (!String.IsNullOrEmpty(authResponse?.AuthorizationToken?.BearerToken))
            {
                // The header is added only when BearerToken is non-empty, so a null authResponse
                // or token sends the request without it.
                httpRequest.Headers.Add(HttpRequestHeader.Authorization.ToString(), authResponse.AuthorizationToken.BearerToken);
            }

            //Return the formed request
            return httpRequest;
        }
    }
}
