/*
 * Core request pipeline used by every endpoint here. A subclass supplies the route template and
 * HTTP method, and callers go through CallAsync. CallAsync builds the URI, creates the request,
 * sends it with retries and checks the status; the generic subclasses also serialize a JSON body
 * and deserialize the JSON reply. Http, Logger and MaxLogLength are set from outside and are
 * dereferenced without checks, so they must be assigned before any call. The three CallAsync
 * variants differ only in whether they send a body, return a payload, or both, and each logs and
 * rethrows any failure.
 */
using Meldanix.ShareBaseSdk.Exceptions;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace Meldanix.ShareBaseSdk.Endpoints
{
    internal abstract class ShareBaseEndpoint : IShareBaseEndpoint
    {
        #region Public Properties

        public abstract string UriTemplate { get; }

        public abstract HttpMethod Method { get; }

        public HttpClient Http { get; set; }

        public ILogger Logger { get; set; }

        /// <summary>
        /// Bodies whose Content-Length is at most this many bytes are read and written to the trace
        /// log. With the default of 0, only empty bodies or bodies of unknown length are logged.
        /// </summary>
        public long MaxLogLength { get; set; }

        /// <summary>
        /// When true, each request carries an IdempotencyKey header, and failed sends of non-GET
        /// requests are retried as well.
        /// </summary>
        public virtual bool IdempotencySupported => false;

        /// <summary>
        /// When false, a 404 counts as success, and output endpoints return the default value of
        /// their type instead of throwing.
        /// </summary>
        public bool ThrowIfNotFound { get; internal set; } = true;

        #endregion Public Properties

        #region Private Members

        /// <summary>
        /// Wait before the first retry. It doubles after each wait, so the three retries wait 125,
        /// 250 and 500 ms.
        /// </summary>
        private int _initialDelayTimeInMilliseconds = 125;

        /// <summary>
        /// One serializer per endpoint instance, used to read response JSON from a stream.
        /// </summary>
        private readonly JsonSerializer _jsonSerializer = JsonSerializer.CreateDefault();

        #endregion Private Members

        #region Public Methods

        /// <summary>
        /// Used by endpoints with neither a body nor a result, such as deletes. A failing status
        /// surfaces as the exception thrown by HandleNonSuccessStatusAsync.
        /// </summary>
        public virtual async Task CallAsync(object[] uriParams, Dictionary<string, string> queryParams, CancellationToken cancellationToken)
        {
            try
            {
                string uri = BuildUri(UriTemplate, uriParams, queryParams);
                HttpRequestMessage request = BuildApiRequest(uri);
                HttpResponseMessage response = await ExecuteApiRequestAsync(request, cancellationToken).ConfigureAwait(false);
                await ValidateHttpResponseSuccessAsync(response).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                Logger.LogError(e, e.Message);
                throw;
            }
        }

        /// <summary>
        /// Fills the {n} placeholders with uriParams in order via string.Format and appends the
        /// query pairs as ?k=v&amp;k2=v2. Values are inserted unescaped, so any escaping must
        /// happen before this call. For example, template "api/folders/{0}" with params {7} and
        /// query {purge: True} gives "api/folders/7?purge=True". A template with more placeholders
        /// than params throws a FormatException.
        /// </summary>
        internal string BuildUri(string uriTemplate, object[] uriParams, Dictionary<string, string> queryParams = null)
        {
            if (uriParams == null)
            {
                uriParams = Array.Empty<object>();
            }

            if (queryParams == null)
            {
                queryParams = new Dictionary<string, string>();
            }

            string queryParamStr = "";
            if (queryParams.Count() > 0)
            {
                queryParamStr = "?";
                foreach (KeyValuePair<string, string> keyValuePair in queryParams)
                {
                    queryParamStr += keyValuePair.Key + "=" + keyValuePair.Value + "&";
                }
                // Drops the "&" left after the last pair.
                queryParamStr = queryParamStr.TrimEnd('&');
            }
            return string.Format(uriTemplate, uriParams) + queryParamStr;
        }

        /// <summary>
        /// The default body is the input serialized to JSON as UTF-8 with content type
        /// application/json. Subclasses override this to send raw content.
        /// </summary>
        internal virtual HttpContent BuildRequestPayload<InputT>(InputT data)
        {
            return new StringContent(JsonConvert.SerializeObject(data), Encoding.UTF8, "application/json");
        }

        /// <summary>
        /// A null requestData gives a request without a body.
        /// </summary>
        internal HttpRequestMessage BuildApiRequest(string uri, HttpContent requestData = null)
        {
            return new HttpRequestMessage(Method, uri) { Content = requestData };
        }

        /// <summary>
        /// Returns the response whatever its status; only exceptions thrown while sending lead to a
        /// retry. GET requests and idempotent endpoints get up to four attempts. Any other method,
        /// or a cancelled token, rethrows the first exception. The body is passed separately as
        /// requestData so that the rebuilt request for a retry can carry it.
        /// </summary>
        internal async Task<HttpResponseMessage> ExecuteApiRequestAsync(HttpRequestMessage request, CancellationToken cancellationToken, HttpContent requestData = null)
        {
            // The body is read as text only to attach it to the log scope at trace level.
            string content = "";
            if (request.Content != null)
            {
                content = await request.Content.ReadAsStringAsync().ConfigureAwait(false);
            }

            using (Logger.AddScopeData("Method", request.Method.Method))
            using (Logger.AddScopeData("Uri", request.RequestUri))
            using (Logger.AddScopeData("Content", content, LogLevel.Trace))
            {
                var count = 0;
                var delayTimeInMilliseconds = _initialDelayTimeInMilliseconds;
                // The key is 32 hex digits of a new GUID followed by the UTC time to the second.
                // It is made once, so every retry sends the same key.
                var requestUuid = $"{Guid.NewGuid():N}{DateTime.UtcNow:yyyyMMddHHmmss}";
                if (IdempotencySupported)
                {
                    request.Headers.Add("IdempotencyKey", requestUuid);
                }

                //Retry when an exception is thrown on GET or idempotent requests. Max retry attempts is 3. Backoff time starts at 125 milliseconds and doubles with each retry.
                do
                {
                    if (count > 0)
                    {
                        // The delay applies only before attempts 2 to 4, and it grows after each
                        // wait.
                        await Task.Delay(delayTimeInMilliseconds).ConfigureAwait(false);
                        delayTimeInMilliseconds *= 2;
                        Logger.LogInformation("Retrying the request.");
                    }
                    try
                    {
                        using (Logger.AddScopeData("RequestUuid", requestUuid))
                        {
                            Logger.LogDebug($"Sending request to ShareBase API: {request.RequestUri}");
                            // ResponseHeadersRead returns as soon as headers arrive, leaving the
                            // body for the caller to read.
                            var response = await Http.SendAsync(request, HttpCompletionOption.ResponseHeadersRead, cancellationToken).ConfigureAwait(false);

                            using (Logger.AddScopeData("ResponseCode", (long)response.StatusCode))
                            using (Logger.AddScopeData("ResponseMessage", response.ReasonPhrase))
                            using (Logger.AddScopeData("Content Length", response.Content?.Headers.ContentLength ?? 0))
                            {
                                // A missing Content-Length counts as 0, so such bodies are read
                                // for logging whenever MaxLogLength is not negative.
                                long responseBodyLength = response.Content?.Headers.ContentLength ?? 0;
                                Logger.LogDebug($"Response received from ShareBase API: {(long)response.StatusCode}-{response.ReasonPhrase}-{responseBodyLength}");
                                if (response.Content != null && responseBodyLength <= MaxLogLength)
                                {
                                    // Reading here buffers the body in memory, so the caller can
                                    // still read it afterwards.
                                    var responseContent = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
                                    Logger.LogTrace("Response Content: " + responseContent);
                                }

                                // Every status code is returned from here; the calling CallAsync
                                // checks success.
                                return response;
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        Logger.LogError(e, "An exception occurred making the request to the ShareBase API.");
                        // Only GET or idempotent requests fall through to another attempt, and a
                        // cancelled token always stops the loop.
                        if (cancellationToken.IsCancellationRequested || (Method != HttpMethod.Get && !IdempotencySupported))
                        {
                            throw;
                        }
                    }

                    // A sent HttpRequestMessage cannot be sent again, so a new one is built from
                    // the same URI and content. The key header is re-added because the new message
                    // starts without it.
                    request = BuildApiRequest(request.RequestUri.ToString(), requestData);
                    if (IdempotencySupported)
                    {
                        request.Headers.Add("IdempotencyKey", requestUuid);
                    }

                    // count runs from 0 to 3, so at most four attempts are made.
                    count++;
                }
                while (count < 4);
                Logger.LogError("An exception occurred making the request to the ShareBase API and the amount of retries was exceeded.");
                // Reached only after four failed attempts of a retryable request.
                throw new ShareBaseException("An exception occurred making the request to the ShareBase API and the amount of retries was exceeded.");
            }
        }

        /// <summary>
        /// 2xx statuses pass; others go to the overridable handler, which throws unless the status
        /// is a 404 and ThrowIfNotFound is false.
        /// </summary>
        internal Task ValidateHttpResponseSuccessAsync(HttpResponseMessage response)
        {
            if (!response.IsSuccessStatusCode)
            {
                return HandleNonSuccessStatusAsync(response);
            }

            return Task.CompletedTask;
        }

        /// <summary>
        /// Maps 403 and 404 to their own exceptions and every other failing status to a
        /// ShareBaseException carrying the reason phrase. Subclasses override this to parse error
        /// bodies.
        /// </summary>
        internal virtual Task HandleNonSuccessStatusAsync(HttpResponseMessage response)
        {
            string errorMessage = $"Error making request to the ShareBase API: {response.ReasonPhrase}";

            switch (response.StatusCode)
            {
                case HttpStatusCode.Forbidden:
                    throw new ForbiddenAccessException(errorMessage);

                case HttpStatusCode.NotFound:
                    {
                        if (ThrowIfNotFound)
                        {
                            throw new NotFoundException(errorMessage);
                        }

                        // Lets the 404 through so the output endpoint can return a default value.
                        return Task.CompletedTask;
                    }
            }

            throw new ShareBaseException(errorMessage);
        }

        /// <summary>
        /// Streams the JSON body into OutputT, and wraps any read or parse failure in a
        /// ShareBaseException that names the target type.
        /// </summary>
        internal async Task<OutputT> DeserializeResponseToPayloadAsync<OutputT>(HttpResponseMessage response)
        {
            // Pairs with HandleNonSuccessStatusAsync: with ThrowIfNotFound off, a 404 reaches here
            // and the default value is returned without reading the body.
            if (!ThrowIfNotFound)
            {
                if (response.StatusCode == HttpStatusCode.NotFound)
                {
                    return default;
                }
            }

            try
            {
                using (Stream responseStream = await response.Content.ReadAsStreamAsync().ConfigureAwait(false))
                using (var sr = new StreamReader(responseStream))
                using (var jsonReader = new JsonTextReader(sr))
                {
                    return _jsonSerializer.Deserialize<OutputT>(jsonReader);
                }
            }
            catch (Exception e)
            {
                throw new ShareBaseException($"Failed to deserialize payload to defined type: {typeof(OutputT)}", e);
            }
        }

        #endregion Public Methods
    }

    /// <summary>
    /// Bodyless request that returns a payload; this is the base of the GET endpoints.
    /// </summary>
    internal abstract class ShareBaseOutputEndpoint<OutputT> : ShareBaseEndpoint
    {
        public async Task<OutputT> CallAsync(object[] uriParams, Dictionary<string, string> queryParams, CancellationToken cancellationToken)
        {
            try
            {
                string uri = BuildUri(UriTemplate, uriParams, queryParams);
                HttpRequestMessage request = BuildApiRequest(uri);
                HttpResponseMessage response = await ExecuteApiRequestAsync(request, cancellationToken).ConfigureAwait(false);
                await ValidateHttpResponseSuccessAsync(response).ConfigureAwait(false);
                return await ExtractPayloadAsync(response).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                Logger.LogError(e, e.Message);
                throw;
            }
        }

        /// <summary>
        /// Hook for subclasses that read the response differently from plain JSON deserialization.
        /// </summary>
        internal virtual async Task<OutputT> ExtractPayloadAsync(HttpResponseMessage response)
        {
            return await DeserializeResponseToPayloadAsync<OutputT>(response).ConfigureAwait(false);
        }
    }

    /// <summary>
    /// Sends a body and returns a payload; this is the base of the POST endpoints and of the
    /// document move.
    /// </summary>
    internal abstract class ShareBaseInputOutputEndpoint<InputT, OutputT> : ShareBaseOutputEndpoint<OutputT>
    {
        public virtual async Task<OutputT> CallAsync(InputT data, object[] uriParams, Dictionary<string, string> queryParams, CancellationToken cancellationToken)
        {
            try
            {
                string uri = BuildUri(UriTemplate, uriParams, queryParams);
                HttpContent content = BuildRequestPayload<InputT>(data);
                HttpRequestMessage request = BuildApiRequest(uri, content);
                // content is passed again so that retries can attach it to the rebuilt request.
                HttpResponseMessage response = await ExecuteApiRequestAsync(request, cancellationToken, content).ConfigureAwait(false);
                await ValidateHttpResponseSuccessAsync(response).ConfigureAwait(false);
                return await ExtractPayloadAsync(response).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                Logger.LogError(e, e.Message);
                throw;
            }
        }
    }

    /// <summary>
    /// Sends a body and returns nothing; this is the base of the PUT and PATCH endpoints.
    /// </summary>
    internal abstract class ShareBaseInputEndpoint<InputT> : ShareBaseEndpoint
    {
        public async Task CallAsync(InputT data, object[] uriParams, Dictionary<string, string> queryParams, CancellationToken cancellationToken)
        {
            try
            {
                string uri = BuildUri(UriTemplate, uriParams, queryParams);
                HttpContent content = BuildRequestPayload<InputT>(data);
                HttpRequestMessage request = BuildApiRequest(uri, content);
                // Same as above: the content is handed on for use in retry requests.
                HttpResponseMessage response = await ExecuteApiRequestAsync(request, cancellationToken, content).ConfigureAwait(false);
                await ValidateHttpResponseSuccessAsync(response).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                Logger.LogError(e, e.Message);
                throw;
            }
        }
    }
}
