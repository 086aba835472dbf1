/*
 * Turns a REST call task's configuration into an HTTP request and maps the HTTP response back onto
 * workflow keywords and properties. TryBuildUrl resolves the base URL and path parameters through
 * the value provider and collects validation issues instead of throwing. GetHttpMethod,
 * AddRequestContent, AddRequestHeaders and AddAuthentication then fill in the request. Content
 * must be attached before headers so that content headers can land on it, and authentication needs
 * the request URI already set. The body is written by walking the request schema tree with a JSON
 * writer. ProcessResponseAsync picks a schema response by status code and walks the JSON body with
 * a stack, collecting a list of values per field. The API key name stored on the request and the
 * caller's cookie container link authentication to the masked trace output of
 * RequestMessageToStringAsync and to RemoveCookieAuthentication.
 */
using Meldanix.Workflow.Tasks.Actions.CallRestAPI.ValidationIssues;
using Meldanix.Workflow.Shared;
using Meldanix.Workflow.Tasks.Actions.CallRestAPI.Xml;

using Meldanix.Workflow.Tasks.Actions.CallRestAPI;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using IdentityModel.Client;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Microsoft.Extensions.DependencyInjection;

namespace Meldanix.Workflow.Core.Tasks.Actions.CallRestAPI
{
    /// <summary>
    /// Builds a standard request message for calling an API
    /// </summary>
    [DependencyInjected(ServiceLifetime.Singleton, typeof(Workflow.Tasks.Actions.CallRestAPI.ICallRestApiHttpRequestMessageBuilder))]
    internal class CallRestApiHttpRequestMessageBuilder : Meldanix.Workflow.Tasks.Actions.CallRestAPI.ICallRestApiHttpRequestMessageBuilder
    {
        /// <summary>
        /// Compared ordinally against the response media type in ProcessResponseAsync, so only this
        /// exact lower-case spelling is parsed as JSON; it is also the media type of every request
        /// body built here.
        /// </summary>
        private const string MediaType_Application_Json = "application/json";
        /// <summary>
        /// Problem-details responses are parsed and mapped exactly like plain JSON bodies,
        /// including status-code based response selection.
        /// </summary>
        private const string MediaType_Application_ProblemJson = "application/problem+json";
        /// <summary>
        /// Key in HttpRequestMessage.Properties under which AddApiKeyAuthentication stores the API
        /// key name, which RequestMessageToStringAsync later reads to mask that key in trace
        /// output.
        /// </summary>
        private const string ApiKeyAuthNameProperty = "ApiKeyAuthName";

        /// <summary>
        /// One shared PATCH method instance, returned by GetHttpMethod for every PATCH task.
        /// </summary>
        private static readonly HttpMethod PatchMethod = new HttpMethod("PATCH");


        /// <inherit />
        public bool RequestContentIndentFormatted { get; } = true;

        /// <inherit />
        public bool TryBuildUrl(ICallRestApiTaskConfiguration configuration, ICallRestApiValueProvider valueProvider, IWorkflowTrace trace, out Uri uri, 
            out IReadOnlyList<RestApiValidationIssue> validationIssues)
        {
            // The list is handed to the out parameter at once, so issues added later, including
            // those added inside the path replacement callback, are visible to the caller through
            // the same instance.
            var issues = new List<RestApiValidationIssue>();
            validationIssues = issues;
            // uri stays null whenever URL construction fails, while the method keeps going to
            // collect further issues.
            uri = null;

            var baseUrl = string.Empty;
            // The base URL comes either from the first localized string of a named property or
            // from the configured literal; a missing value in either case records the same
            // not-configured issue but does not stop processing, so path parameter issues are
            // still gathered.
            if (configuration.IsBaseUrlFromProperty)
            {
                if (!valueProvider.GetPropertyValue(configuration.BaseUrlPropertyName).TryGetFirstLocalizedStringValue(out baseUrl))
                {
                    trace?.Write($"Base URL property {configuration.BaseUrlPropertyName} does not have a value");
                    issues.Add(new RestApiBaseUrlNotConfiguredValidationIssue());
                }
            }
            else
            {
                baseUrl = configuration.BaseUrl;
                if (string.IsNullOrWhiteSpace(baseUrl))
                {
                    trace?.Write("Base URL is not configured");
                    issues.Add(new RestApiBaseUrlNotConfiguredValidationIssue());
                }
            }

            // The property lookup or the configuration can leave baseUrl null; coercing it to
            // empty keeps EndsWith and the Uri constructor below from seeing null, so an empty
            // base simply fails as a format issue as well.
            baseUrl = baseUrl ?? string.Empty;

            // With no path, the base URL alone must parse as an absolute URI, and the method
            // returns early so the joining logic below is skipped.
            if (string.IsNullOrWhiteSpace(configuration.Path))
            {
                try
                {
                    uri = new Uri(baseUrl, UriKind.Absolute);
                }
                catch (UriFormatException)
                {
                    trace?.Write("Unable to determine format of URL: " + baseUrl);

                    issues.Add(new RestApiUrlFormatCouldNotBeDeterminedIssue(baseUrl));
                }
                
                // Returns false if any issue was recorded, not only when the Uri constructor
                // threw.
                return !issues.Any();
            }

            // Each regex match in the path is replaced by the string value of its mapped
            // parameter; unmapped or empty parameters become empty strings and add an issue, so
            // the join still runs and all problems are reported together.
            var path = TaskConfiguration.PathParameterRegex.Replace(configuration.Path, m =>
            {
                // Drops the first and last character of the match, so a match such as {id} yields
                // the name id, which is then compared ordinally and case-sensitively with the
                // configured parameter names.
                var parameterName = m.Value.Substring(1, m.Value.Length - 2);
                var pathParameter = configuration.PathParameters.FirstOrDefault(o => string.Equals(o.Name, parameterName));
                if (pathParameter == null)
                {
                    trace?.Write($"Path contains parameter {parameterName} which is not been mapped to a value");
                    issues.Add(new RestApiUnmappedPathParameterValidationIssue(parameterName));
                    return string.Empty;
                }

                // A mapping type other than Keyword or Property leaves value null, which is
                // reported the same way as a parameter with no value.
                CallRestApiValue value = null;
                if (pathParameter.MappingType == MappingType.Keyword)
                {
                    value = valueProvider.GetKeywordValue(pathParameter.KeywordTypeID);
                }
                else if (pathParameter.MappingType == MappingType.Property)
                {
                    value = valueProvider.GetPropertyValue(pathParameter.PropertyName);
                }
                
                if (value == null || !value.TryGetFirstLocalizedStringValue(out var parameterStringValue))
                {
                    trace?.Write(
                        $"Path contains parameter {pathParameter.Name} which is mapped to a keyword or property that does not have a value");

                    issues.Add(new RestApiPathParameterWithNoValueValidationIssue(pathParameter));
                    return string.Empty;
                }

                // The value is inserted as it stands; for a parameter id whose property holds 42,
                // a path orders/{id} becomes orders/42.
                return parameterStringValue;
            });

            var uriString = new StringBuilder();
            uriString.Append(baseUrl);
            // A separator is added only when neither side supplies one and the path does not start
            // a query: a base ending in api with path items gives api/items, while path ?q=1 is
            // appended directly as api?q=1.
            if (!baseUrl.EndsWith("/") && !path.StartsWith("/") && !path.StartsWith("?"))
            {
                uriString.Append("/");
            }

            uriString.Append(path);

            // The combined string must parse as an absolute URI; a base without a scheme fails
            // here and is recorded as a format issue carrying the combined text.
            try
            {
                uri = new Uri(uriString.ToString(), UriKind.Absolute);
            }
            catch (UriFormatException)
            {
                trace?.Write("Unable to determine format of URL: " + baseUrl);
                issues.Add(new RestApiUrlFormatCouldNotBeDeterminedIssue(uriString.ToString()));
            }

            return !issues.Any();
        }

        /// <inherit />
        public void AddAuthentication(ICallRestApiTaskConfiguration configuration, ICallRestApiValueProvider valueProvider, 
            IWorkflowTrace trace, HttpRequestMessage request, CookieContainer cookieContainer)
        {
            // Only the four listed types add credentials; any other authentication type leaves the
            // request untouched. The API key and cookie variants read request.RequestUri, so it
            // must be set before this call.
            switch (configuration.AuthenticationType)
            {
                case Workflow.Tasks.Actions.CallRestAPI.AuthenticationType.BasicHttp:
                    AddBasicAuthentication(request, configuration, valueProvider, trace);
                    break;
                case Workflow.Tasks.Actions.CallRestAPI.AuthenticationType.ApiKey:
                    AddApiKeyAuthentication(request, cookieContainer, configuration, trace);
                    break;
                case Workflow.Tasks.Actions.CallRestAPI.AuthenticationType.BearerToken:
                    AddBearerAuthentication(request, configuration, valueProvider, trace);
                    break;
                case Workflow.Tasks.Actions.CallRestAPI.AuthenticationType.Cookie:
                    AddCookieAuthentication(request, cookieContainer, configuration, valueProvider, trace);
                    break;
            }
        }

        /// <inherit />
        public void AddRequestHeaders(ICallRestApiTaskConfiguration configuration, ICallRestApiValueProvider valueProvider, 
            IWorkflowTrace trace, HttpRequestMessage request)
        {
            // Headers are processed in configuration order, each value coming from a keyword, a
            // property or the header's constant text.
            foreach (var requestHeader in configuration.RequestHeaders)
            {
                CallRestApiValue value = null;
                switch (requestHeader.MappingType)
                {
                    case MappingType.Keyword:
                        value = valueProvider.GetKeywordValue(requestHeader.KeywordTypeID);
                        break;
                    case MappingType.Property:
                        value = valueProvider.GetPropertyValue(requestHeader.PropertyName);
                        break;
                    case MappingType.Constant:
                        // A constant is wrapped as a single-element value whose string and object
                        // arrays both hold the constant text.
                        value = new CallRestApiValue(new[] {requestHeader.ConstantValue}, new string[] { requestHeader.ConstantValue });
                        break;
                }

                // Null localized strings are dropped, so a header whose source holds only nulls is
                // skipped with a trace rather than added empty.
                var stringValues = value.GetNonNullLocalizedStringValues();

                if (!stringValues.Any())
                {
                    if (trace != null)
                        trace.Write($"Header {requestHeader.Name} will not be added to request as it does not have a value");
                    continue;
                }

                // HttpRequestHeaders throws when given a content header such as Content-Type, so a
                // failure here falls back to the content headers. That fallback works only when
                // AddRequestContent has already attached content; otherwise the header is traced
                // and skipped.
                try
                {
                    AddRequestHeader(request.Headers, requestHeader.Name, stringValues);
                }
                catch
                {
                    // A header that fits neither collection is traced with the exception message
                    // and skipped, so one bad header never stops the remaining headers from being
                    // added.
                    if (request.Content != null)
                    {
                        try
                        {
                            AddRequestHeader(request.Content.Headers, requestHeader.Name, stringValues);
                        }
                        catch (Exception e)
                        {
                            if (trace != null)
                                trace.Write($"Unable to add request header: {requestHeader.Name}: {e.Message}");
                        }
                    }
                    else
                    {
                        if (trace != null)
                            trace.Write($"Unable to add request header: {requestHeader.Name}");
                    }
                }
            }
        }

        /// <summary>
        /// Attempts to add a request header to the specified HTTP headers
        /// </summary>
        /// <param name="headers">The HTTP headers to add to</param>
        /// <param name="name">The name of the header</param>
        /// <param name="values">The values for the header</param>
        private static void AddRequestHeader(HttpHeaders headers, string name, IEnumerable<string> values)
        {
            // Tries the whole value collection first; any exception that escapes reaches
            // AddRequestHeaders, which uses it to decide whether to try the content headers
            // instead.
            try
            {
                headers.Add(name, values);
            }
            catch
            {
                // Changes in the depth of the property affects when it can be added to the HttpHeaders - we will attempt to add
                // the single value if the multiple value collection cannot be added
                if (values.Count() == 1)
                {
                    // With exactly one value the single-string overload is retried; with zero or
                    // several values the original exception is rethrown unchanged.
                    headers.Add(name, values.ElementAt(0));
                }
                else
                {
                    throw;
                }
            }
        }

        /// <inherit />
        public void AddRequestContent(ICallRestApiTaskConfiguration configuration, ICallRestApiValueProvider valueProvider,
            IWorkflowTrace trace, HttpRequestMessage request)
        {
            // GET requests never get a body; every other verb, DELETE included, gets a JSON body
            // built from the root request schema object even when no field is mapped.
            if (configuration.Verb == HttpVerbs.GET)
                return;

            var sb = new StringBuilder();

            // The writer must be disposed before sb is read, because disposing closes and flushes
            // the JSON writer so the text used below is complete.
            using (var textWriter = new StringWriter(sb))
            using (var writer = new JsonTextWriter(textWriter))
            {
                // RequestContentIndentFormatted is fixed to true, so request bodies are always
                // written indented.
                if (RequestContentIndentFormatted)
                    writer.Formatting = Formatting.Indented;

                BuildRequestContent(configuration, writer, configuration.RootRequestObject, valueProvider, trace);
            }

            // Setting request.Content here is what lets AddRequestHeaders place content headers
            // such as Content-Type when it runs afterwards.
            request.Content = new System.Net.Http.StringContent(sb.ToString(), Encoding.UTF8, MediaType_Application_Json);
        }

        /// <summary>
        /// Converts an HTTP request message to a string
        /// </summary>
        /// <param name="request">The HTTP request</param>
        /// <returns>The string representation of the HTTP request message</returns>
        /// <remarks>
        /// This is used for debugging only, the string representation of the request message is included in tracing information
        /// </remarks>
        public async Task<string> RequestMessageToStringAsync(HttpRequestMessage request, CookieContainer cookieContainer)
        {
            // A null request yields an empty string; cookieContainer must be non-null because
            // GetCookies is called on it unconditionally below.
            if (request == null)
                return string.Empty;

            var sb = new StringBuilder();

            // An API key added as a query parameter or header is masked like the Authorization
            // value below.
            var apiKeyName = request.Properties.TryGetValue(ApiKeyAuthNameProperty, out var name) ? (string)name : null;
            // Masks only the value of a query parameter whose name equals the stored key name:
            // with name key, /v1/items?a=1&key=abc&b=2 becomes /v1/items?a=1&key=***&b=2. Without
            // a stored name the path and query are printed unchanged.
            var pathAndQuery = apiKeyName == null ? request.RequestUri.PathAndQuery
                : Regex.Replace(request.RequestUri.PathAndQuery, "([?&]" + Regex.Escape(apiKeyName) + "=)[^&]*", "$1***");
            // The first line mimics an HTTP request line, followed by a blank line before the
            // headers.
            sb.AppendLine($"{request.Method} {pathAndQuery} HTTP/{request.Version}");
            sb.AppendLine();

            // Records whether any header or cookie line was written, so the blank separator before
            // the body appears only when something precedes it.
            var anyHeaderAdded = false;
            foreach (var header in request.Headers)
            {
                anyHeaderAdded = true;
                // Each value of a multi-valued header gets its own line; when no API key was
                // added, apiKeyName is null and never equals a header key, so only Authorization
                // is masked.
                foreach (var value in header.Value)
                {
                    // Authorization and API key values are masked so that credentials do not appear
                    // in trace output. Cookie values are masked below for the same reason.
                    sb.AppendLine($"{header.Key}: {(string.Equals(header.Key, "Authorization", StringComparison.OrdinalIgnoreCase) || string.Equals(header.Key, apiKeyName, StringComparison.OrdinalIgnoreCase) ? "***" : value)}");
                }
            }

            // Cookies are read from the container for the request URI, so those added by API key
            // or cookie authentication show up here with only their names.
            foreach (Cookie cookie in cookieContainer.GetCookies(request.RequestUri))
            {
                anyHeaderAdded = true;
                sb.AppendLine($"Cookie: {cookie.Name}=***");
            }

            // Content headers and the body are written only when content exists, so a GET trace
            // ends after the request headers and cookies.
            if (request.Content != null)
            {
                foreach (var header in request.Content.Headers)
                {
                    anyHeaderAdded = true;
                    foreach (var value in header.Value) 
                    {
                        sb.AppendLine($"{header.Key}: {value}"); 
                    }
                }

                if (anyHeaderAdded)
                    sb.AppendLine();

                // The body is printed as it stands, without masking, so any value written into the
                // JSON body appears verbatim in the trace.
                var requestContentString = await request.Content.ReadAsStringAsync();

                sb.AppendLine(requestContentString);
            }

            return sb.ToString();
        }

        /// <inherit />
        public HttpMethod GetHttpMethod(ICallRestApiTaskConfiguration configuration)
        {
            // Any verb without its own case, GET included, maps to the GET method.
            switch (configuration.Verb)
            {
                case HttpVerbs.POST:
                    return HttpMethod.Post;
                case HttpVerbs.PUT:
                    return HttpMethod.Put;
                case HttpVerbs.PATCH:
                    return PatchMethod;
                case HttpVerbs.DELETE:
                    return HttpMethod.Delete;
                default:
                    return HttpMethod.Get;
            }
        }

        private static void AddBasicAuthentication(HttpRequestMessage request, ICallRestApiTaskConfiguration configuration, 
            ICallRestApiValueProvider valueProvider, IWorkflowTrace trace)
        {
            // Both credentials come from properties; only the user name is required, and a missing
            // password is sent as an empty string.
            if (valueProvider.GetPropertyValue(configuration.BasicAuthUserNamePropertyName).TryGetFirstLocalizedStringValue(out var username))
            {
                if (!valueProvider.GetPropertyValue(configuration.BasicAuthPasswordPropertyName).TryGetFirstLocalizedStringValue(out var password))
                {
                    password = string.Empty;
                }

                // SetBasicAuthentication from IdentityModel writes a Basic Authorization header
                // built from the user name and password.
                request.SetBasicAuthentication(username, password);
            }
            else
            {
                if (trace != null)
                    trace.Write("Authorization header will not be added as there is no user name");
            }
        }

        private static void AddApiKeyAuthentication(HttpRequestMessage request, CookieContainer cookieContainer, ICallRestApiTaskConfiguration configuration, IWorkflowTrace trace)
        {
            // The key name and value come straight from configuration, not from the value
            // provider; if either is blank nothing is added and no name is stored for masking.
            if (string.IsNullOrWhiteSpace(configuration.ApiKeyAuthName) || string.IsNullOrWhiteSpace(configuration.ApiKeyAuthValue))
            {
                if (trace != null)
                    trace.Write("Authorization header will not be added as there is no API key or value");

                return;
            }

            // Kept on the request so that RequestMessageToStringAsync masks the key in trace output.
            request.Properties[ApiKeyAuthNameProperty] = configuration.ApiKeyAuthName;
            switch (configuration.ApiKeyAuthFormat)
            {
                case ApiKeyAuthFormat.QueryParameter:
                {
                    // The builder starts from the current URI so that only its query is replaced.
                    var uriBuilder = new UriBuilder(request.RequestUri);

                    var queryStringBuilder = new StringBuilder();
                    // Rebuilds the existing query without its leading ?, then appends name=value,
                    // so ?a=1 with key k and value v becomes a=1&k=v, and an empty query becomes
                    // just k=v. Name and value are appended as given.
                    if (request.RequestUri.Query != null)
                    {
                        if (request.RequestUri.Query.StartsWith("?"))
                        {
                            queryStringBuilder.Append(request.RequestUri.Query.Substring(1));
                        }
                        else
                        {
                            queryStringBuilder.Append(request.RequestUri.Query);
                        }
                    }

                    // uriBuilder.Query still holds the original query at this point, so the & is
                    // added only when there is an existing query to join.
                    if (!string.IsNullOrWhiteSpace(uriBuilder.Query))
                        queryStringBuilder.Append("&");

                    queryStringBuilder.Append(configuration.ApiKeyAuthName + "=" + configuration.ApiKeyAuthValue);

                    uriBuilder.Query = queryStringBuilder.ToString();
                    // The request URI is replaced, so this must run after the URI from TryBuildUrl
                    // is on the request and before the request is traced or sent.
                    request.RequestUri = uriBuilder.Uri;
                    break;
                }
                case ApiKeyAuthFormat.HttpHeader:
                    // The header name is taken as configured; Add throws if the name is one that
                    // HttpRequestHeaders reserves for content.
                    request.Headers.Add(configuration.ApiKeyAuthName, configuration.ApiKeyAuthValue);
                    break;
                case ApiKeyAuthFormat.Cookie:
                    // The cookie is added to the caller's container against the request URI;
                    // nothing is set on the request itself.
                    cookieContainer.Add(request.RequestUri, new System.Net.Cookie(configuration.ApiKeyAuthName, configuration.ApiKeyAuthValue));
                    break;
            }
        }

        private static void AddBearerAuthentication(HttpRequestMessage request, ICallRestApiTaskConfiguration configuration,
            ICallRestApiValueProvider valueProvider, IWorkflowTrace trace)
        {
            // The token is the first localized string of a property; SetBearerToken from
            // IdentityModel sets an Authorization header with the Bearer scheme.
            if (valueProvider.GetPropertyValue(configuration.BearerAuthTokenPropertyName).TryGetFirstLocalizedStringValue(out var token))
            {
                request.SetBearerToken(token);
            }
            else
            {
                if (trace != null)
                    trace.Write("Authorization header will not be added as there is no bearer token");
            }
        }

        private static void AddCookieAuthentication(HttpRequestMessage request, CookieContainer cookieContainer,
            ICallRestApiTaskConfiguration configuration, ICallRestApiValueProvider valueProvider, IWorkflowTrace trace)
        {
            // Only the cookie value comes from a property; the cookie name is taken directly from
            // configuration, and the cookie is stored in the container for the request URI rather
            // than on the request.
            if (valueProvider.GetPropertyValue(configuration.CookieAuthValuePropertyName).TryGetFirstLocalizedStringValue(out var value))
            {
                cookieContainer.Add(request.RequestUri, new System.Net.Cookie(configuration.CookieAuthName, value));
            }
            else
            {
                if (trace != null)
                    trace.Write("Authorization header will not be added as there is no cookie value");
            }
        }

        /// <inherit />
        public void RemoveCookieAuthentication(HttpRequestMessage request, CookieContainer cookieContainer, ICallRestApiTaskConfiguration configuration)
        {
            // Undoes only AddCookieAuthentication; API key cookies added to the same container are
            // left in place.
            if (configuration.AuthenticationType != Workflow.Tasks.Actions.CallRestAPI.AuthenticationType.Cookie)
                return;

            // Marks the first cookie whose name matches under invariant-culture comparison as
            // expired, so the container stops returning it; further cookies with the same name are
            // left alone.
            var cookies = cookieContainer.GetCookies(request.RequestUri);
            foreach (Cookie cookie in cookies)
            {
                if (string.Equals(cookie.Name, configuration.CookieAuthName, StringComparison.InvariantCulture))
                {
                    cookie.Expired = true;
                    break;
                }
            }

        }

        #region Build Request Content

        private static void BuildRequestContent(ICallRestApiTaskConfiguration configuration, JsonTextWriter writer, 
            ISchemaItemBase item, ICallRestApiValueProvider valueProvider, IWorkflowTrace trace)
        {
           // Entry point for the body, starting at array index 0; plain nested objects also
           // restart at index 0 through this overload.
           BuildRequestContent(configuration, writer, item, 0, valueProvider, trace);
        }

        private static void BuildRequestContent(ICallRestApiTaskConfiguration configuration, JsonTextWriter writer, 
            ISchemaItemBase item, int arrayIndex, ICallRestApiValueProvider valueProvider, IWorkflowTrace trace)
        {
            // Objects and fields are handled separately; an item of any other schema type writes
            // nothing.
            if (item is ISchemaObject schemaObject)
            {
                // The root object is written as the bare JSON value without a property name, and
                // is never replaced by null even if nothing under it is mapped.
                var isRootRequest = schemaObject == configuration.RootRequestObject;

                if (schemaObject.IsArray)
                {
                    // An array of objects has as many elements as the longest value list among its
                    // direct child fields: if one field maps to 2 values and another to 3, three
                    // objects are written and the first field gets its default in the third.
                    // Nested child objects do not affect the count.
                    var arrayCount = 0;
                    foreach (var schemaField in schemaObject.Children.OfType<ISchemaField>())
                    {
                        var value = GetFieldMappingValue(schemaField, valueProvider);
                        arrayCount = Math.Max(arrayCount, value.Count);
                    }

                    if (!isRootRequest)
                        writer.WritePropertyName(schemaObject.Name);

                    // A nullable non-root array whose fields carry no mapped values is written as
                    // null; otherwise arrayCount objects are written, which is none when every
                    // child field's value list is empty.
                    if (!SchemaObjectContainsMappedValues(schemaObject, valueProvider) && schemaObject.IsNullable && !isRootRequest)
                    {
                        writer.WriteNull();
                        return;
                    }

                    writer.WriteStartArray();

                    for (int i = 0; i < arrayCount; i++)
                    {
                        writer.WriteStartObject();

                        foreach (var child in schemaObject.Children)
                        {
                            // Passing i makes each scalar child field take its i-th value, so
                            // fields line up element by element across the array.
                            BuildRequestContent(configuration, writer, child, i, valueProvider, trace);
                        }

                        writer.WriteEndObject();
                    }

                    writer.WriteEndArray();
                }
                else
                {
                    if (!isRootRequest)
                        writer.WritePropertyName(schemaObject.Name);

                    // Same null rule as for arrays: a nullable non-root object with nothing mapped
                    // under it becomes null instead of an object full of default values.
                    if (!SchemaObjectContainsMappedValues(schemaObject, valueProvider) && schemaObject.IsNullable && !isRootRequest)
                    {
                        writer.WriteNull();
                        return;
                    }

                    writer.WriteStartObject();

                    foreach (var child in schemaObject.Children)
                    {
                        // The overload without an index restarts at 0, so scalar fields of a plain
                        // object nested inside an array element take their first value, not the
                        // element's index.
                        BuildRequestContent(configuration, writer, child, valueProvider, trace);
                    }

                    writer.WriteEndObject();
                }
            }
            else if (item is ISchemaField schemaField)
            {
                var value = GetFieldMappingValue(schemaField, valueProvider);

                // An array field writes its whole value list; an empty list becomes null when the
                // field is nullable and an empty array otherwise.
                if (schemaField.IsArray)
                {
                    writer.WritePropertyName(schemaField.Name);

                    if (value.Count == 0 && schemaField.IsNullable)
                    {
                        writer.WriteNull();
                        return;
                    }

                    writer.WriteStartArray();
                    for (int i = 0; i < value.Count; i++)
                    {
                        writer.WriteValue(GetValueForField(schemaField, value, i, trace));
                    }
                    writer.WriteEndArray();
                }
                else
                {
                    // A scalar field takes the value at the current array index, which is 0
                    // outside arrays; when the list is shorter, the field's default is written
                    // instead, so the property is always present.
                    if (value.Count > arrayIndex)
                    {
                        writer.WritePropertyName(schemaField.Name);
                        writer.WriteValue(GetValueForField(schemaField, value, arrayIndex, trace));
                    }
                    else
                    {
                        writer.WritePropertyName(schemaField.Name);
                        writer.WriteValue(GetDefaultValueForField(schemaField));
                    }
                }
            }
        }

        private static bool SchemaObjectContainsMappedValues(ISchemaObject schemaObject, ICallRestApiValueProvider valueProvider)
        {
            // Fields with mapping None are skipped, since they never supply a value; only the
            // remaining fields returned by GetSchemaFields are checked.
            foreach (var field in schemaObject.GetSchemaFields())
            {
                if (field.MappingType == MappingType.None)
                    continue;

                var value = GetFieldMappingValue(field, valueProvider);
                // Returns true at the first field whose object values still contain an element
                // after Except with the null predicate.
                if (value.AsObjectArray.Except(o => o == null).Any())
                    return true;
            }

            return false;
        }

        private static object GetValueForField(ISchemaField field, CallRestApiValue value, int atIndex, IWorkflowTrace trace)
        {
            // AsObjectArray is cast to object[] and indexed directly; callers pass indexes they
            // have checked against value.Count. A null entry gives the field default.
            var objectValue = ((object[])value.AsObjectArray)[atIndex];
            if (objectValue == null)
                return GetDefaultValueForField(field);

            try
            {
                // Convert.ChangeType is called without a format provider here, so parsing of
                // string values depends on the current culture's number format.
                switch (field.DataType)
                {
                    case FieldDataType.Float:
                        objectValue = Convert.ChangeType(objectValue, typeof(float));
                        break;
                    case FieldDataType.Double:
                        objectValue = Convert.ChangeType(objectValue, typeof(double));
                        break;
                    case FieldDataType.Decimal:
                        objectValue = Convert.ChangeType(objectValue, typeof(decimal));
                        break;
                    case FieldDataType.Int32:
                        objectValue = Convert.ChangeType(objectValue, typeof(Int32));
                        break;
                    case FieldDataType.Int64:
                    case FieldDataType.LongInt:
                        objectValue = Convert.ChangeType(objectValue, typeof(Int64));
                        break;
                    case FieldDataType.Boolean:
                        objectValue = Convert.ChangeType(objectValue, typeof(bool));
                        break;
                    default:
                        // String and any other data type take the localized string at the same
                        // index instead of the raw object value.
                        objectValue = value.AsLocalizedStringArray[atIndex];
                        break;
                }
            }
            catch
            {
                // When conversion throws, objectValue still holds the unconverted value, kept only
                // for the trace message; for example text abc for an Int32 field writes 0, or null
                // if the field is nullable.
                var originalValue = objectValue;
                objectValue = GetDefaultValueForField(field);

                if (trace != null)
                    trace.Write($"Unable to coerce value '{originalValue}' to field data type {field.DataType} - using field default value instead");
            }

            return objectValue;
        }

        private static object GetDefaultValueForField(ISchemaField field)
        {
            // Nullable fields default to null whatever their type; otherwise each numeric type
            // gets its own typed zero, so the JSON writer and the response map receive a value of
            // the field's CLR type.
            if (field.IsNullable)
                return null;

            switch (field.DataType)
            {
                case FieldDataType.Int32:
                    return 0;
                case FieldDataType.Int64:
                case FieldDataType.LongInt:
                    return 0L;
                case FieldDataType.Decimal:
                    return 0M;
                case FieldDataType.Float:
                    return 0F;
                case FieldDataType.Double:
                    return 0D;
                case FieldDataType.Boolean:
                    return false;
                // String and unlisted data types default to an empty string, not null.
                default:
                    return string.Empty;
            }
        }
        
        /// <summary>
        /// Keyword and property values come from the provider; a mapping type without a case yields
        /// an empty value, so scalar fields end up with their default.
        /// </summary>
        private static CallRestApiValue GetFieldMappingValue(ISchemaField field, ICallRestApiValueProvider valueProvider)
        {
            switch (field.MappingType)
            {
                case MappingType.Keyword:
                    return valueProvider.GetKeywordValue(field.KeywordTypeID);
                case MappingType.Property:
                    return valueProvider.GetPropertyValue(field.PropertyName);
                case MappingType.Constant:
                    string[] strings;
                    if (field.IsArray)
                    {
                        // Constant text for an array field is split on commas and trimmed, so a, b
                        // ,c gives the three strings a, b and c; no item can contain a comma.
                        strings = field.ConstantValue.Split(',').Select(o => o.Trim()).ToArray();
                    }
                    else
                    {
                        strings = new[] {field.ConstantValue};
                    }

                    // The same string array serves as the object values, so constants reach
                    // GetValueForField as strings and are converted there to the field's data
                    // type.
                    var objs = strings;
                    return new CallRestApiValue(strings, objs);
                default:
                    var stringValues = new string[] {};
                    var objects = new string[] {};
                    return new CallRestApiValue(stringValues, objects);
            }
        }


        #endregion


        #region Process Response


        /// <inherit />
        public async Task<ProcessResponseResult> ProcessResponseAsync(ICallRestApiTaskConfiguration configuration,
            HttpResponseMessage response, ICallRestApiResponseHeaderMappingCallback headerMappingCallback, IWorkflowTrace trace)
        {
            // Starts as Success with an empty map; only a JSON body that is not an object, or a
            // non-empty body of another media type, changes the result type.
            var result = new ProcessResponseResult();
            result.Type = ProcessResponseResultType.Success;
            result.MappedFields = new Dictionary<ISchemaField, object>();

            // Response headers are mapped before the body is read, whatever the status code or
            // content type.
            ProcessResponseHeaders(configuration, response, headerMappingCallback);

            if (response.Content != null)
            {
                var responseBody = await response.Content.ReadAsStringAsync();
                // MediaType excludes parameters such as charset, so application/json;
                // charset=utf-8 still matches, while the ordinal comparison makes the match
                // case-sensitive.
                var mediaType = response.Content.Headers?.ContentType?.MediaType;

                if (string.Equals(mediaType, MediaType_Application_Json, StringComparison.Ordinal) || 
                    string.Equals(mediaType, MediaType_Application_ProblemJson, StringComparison.Ordinal))
                {
                    object obj;
                    // DateParseHandling.None keeps date-like strings as JSON strings, so they
                    // reach field conversion as text rather than as DateTime values.
                    var settings = new JsonSerializerSettings {DateParseHandling = DateParseHandling.None};
                    // A JSON array, primitive or null body is not a JObject and yields
                    // NotJsonObject with no fields mapped; text that is not valid JSON makes
                    // DeserializeObject throw out of this method.
                    if ((obj = JsonConvert.DeserializeObject(responseBody, settings)) is JObject jsonObject)
                    {
                        ISchemaResponse responseToProcess = null;

                        // Find the closest status code ISchemaResponse
                        var responsesWithSpecificStatusCodes = configuration.Responses.Where(o => !o.StatusCode.EndsWith("xx"));
                        foreach (var schemaResponse in responsesWithSpecificStatusCodes)
                        {
                            // Default responses are skipped before int.Parse, so only non-default
                            // entries with exact codes are parsed as numbers; an exact 404 entry
                            // wins over a 4xx entry and over the default.
                            if (schemaResponse.IsDefaultResponse) continue;

                            if (int.Parse(schemaResponse.StatusCode) == (int)response.StatusCode)
                            {
                                responseToProcess = schemaResponse;
                                break;
                            }
                        }

                        // If we didn't locate a specific status code response, look for one that specifies the status code 
                        // class (e.g. 4xx response for a 4-series status code response)
                        if (responseToProcess == null)
                        {
                            // We only attempt a find for a non-default response if the status code is valid
                            if ((int) response.StatusCode <= 999)
                            {
                                // The class key is the first digit of the code followed by xx, so
                                // status 503 looks for 5xx; the comparison is ordinal, so only the
                                // lower-case xx form matches.
                                var statusCodeToLookFor = ((int) response.StatusCode).ToString()[0] + "xx";
                                var responsesWithSpecificStatusCodeClasses = configuration.Responses.Where(o => o.StatusCode.EndsWith("xx"));
                                foreach (var schemaResponse in responsesWithSpecificStatusCodeClasses)
                                {
                                    if (schemaResponse.IsDefaultResponse) continue;

                                    if (string.Equals(schemaResponse.StatusCode, statusCodeToLookFor, StringComparison.Ordinal))
                                    {
                                        responseToProcess = schemaResponse;
                                        break;
                                    }

                                }
                            }
                        }
                        
                        // No specific matched response was found, see if there is a default response
                        if (responseToProcess == null)
                        {
                            // When neither an exact code nor a class matches, the configured
                            // default response is used and its fields are mapped from the whole
                            // body.
                            responseToProcess = configuration.DefaultResponse;
                        }

                        // MappedFields replaces the empty map; every value in the result is a
                        // List<object> built by AddField2ValueMapToMainMap.
                        result.MappedFields = ProcessMappingList(responseToProcess, jsonObject, trace);
                    }
                    else
                    {
                        result.Type = ProcessResponseResultType.NotJsonObject;
                    }
                }
                else if (string.IsNullOrEmpty(responseBody))
                {
                    // An empty body with any other media type still counts as success, with no
                    // fields mapped.
                    result.Type = ProcessResponseResultType.Success;
                }
                else
                {
                    result.Type = ProcessResponseResultType.NonJsonResponse;
                }
            }  

            return result;
        }

        /// <summary>
        /// Builds a mapping of field objects and the values used to apply to an API response 
        /// </summary>
        /// <param name="schemaObjectOrResponse">The object of fields to find values for</param>
        /// <param name="jsonToken">The current position in the body of the API response</param>
        /// <param name="trace">The task tracing mechanism</param>
        /// <returns>A mapping of field objects and the values used to apply to an API response</returns>
        private static Dictionary<ISchemaField, object> ProcessMappingList(ISchemaResponseAndObjectBase schemaObjectOrResponse, JToken jsonToken, IWorkflowTrace trace)
        {
            // A stack replaces recursion: each entry pairs a schema node with the JSON token it
            // describes, and since children are pushed after their parent is handled, the last
            // child pushed is processed first.
            var objectsToProcess = new Stack<Tuple<ISchemaResponseAndObjectBase, JToken>>(); 
            objectsToProcess.Push(new Tuple<ISchemaResponseAndObjectBase, JToken>(schemaObjectOrResponse, jsonToken));

            var map = new Dictionary<ISchemaField, object>();
            while (objectsToProcess.Any())
            {
                (schemaObjectOrResponse, jsonToken) = objectsToProcess.Pop();

                var schemaFields = schemaObjectOrResponse.Children.OfType<ISchemaField>().ToArray();
                
                // An array schema node needs a JSON array; the node's direct fields are read from
                // each element and appended to the shared map, so a field under an array of three
                // objects ends with three values.
                if (schemaObjectOrResponse is ISchemaObject {IsArray: true})
                {
                    if (jsonToken is JArray jsonArray)
                    {
                        foreach (var mapping in jsonArray.Children())
                        {
                            var field2ValueMap = ProcessResponseObjectFields(schemaFields, mapping, trace);
                            AddField2ValueMapToMainMap(map, field2ValueMap);
                        }
                    }
                    else
                    {
                        if (schemaObjectOrResponse is ISchemaObject schemaObject)
                        {
                            if (trace != null)
                                trace.Write($"Schema object '{GetObjectPathAsString(schemaObject)}' does not match the array type in the response");
                        }
                        else if (schemaObjectOrResponse is ISchemaResponse schemaResponse)
                        {
                            if (trace != null)
                                trace.Write($"Schema response '{schemaResponse.StatusCode}' does not match the array type in the response");
                        }

                        // On a mismatch the node's child objects are skipped as well, since
                        // continue jumps past the child loop below.
                        continue;
                    }
                }
                else
                {
                    var field2ValueMap = ProcessResponseObjectFields(schemaFields, jsonToken, trace);
                    AddField2ValueMapToMainMap(map, field2ValueMap);
                }
                
                // Child objects are looked up under every element when the current token is an
                // array, so a nested object inside each of two array elements is pushed twice,
                // once per element.
                foreach (var child in schemaObjectOrResponse.Children.OfType<ISchemaObject>())
                {
                    var list = new List<JToken>();
                    if (jsonToken.Type == JTokenType.Array)
                    {
                        list.AddRange(jsonToken.Children());
                    }
                    else
                    {
                        list.Add(jsonToken);
                    }

                    foreach (var child2 in list)
                    {
                        // A child object that has no matching key in the response is traced and skipped
                        var schemaToken = child2.SelectToken("$." + child.Name);
                        if (schemaToken == null)
                        {
                            if (trace != null)
                                trace.Write($"Unable to process children for object {child.Name}");
                        }
                        else
                        {
                            // Only push the children if Schema and JSon types are the same object/array
                            if ((child.IsArray && schemaToken.Type == JTokenType.Array) ||
                                (!child.IsArray && schemaToken.Type == JTokenType.Object))
                            {
                                // A child whose JSON kind does not match the schema kind is
                                // dropped without a trace, unlike a missing key.
                                objectsToProcess.Push(new Tuple<ISchemaResponseAndObjectBase, JToken>(child, schemaToken));
                            }
                        }
                    }
                }
            }

            return map;
        }

        private static void AddField2ValueMapToMainMap(Dictionary<ISchemaField, object> mainMap, Dictionary<ISchemaField, object> field2ValueMap)
        {
            // Every value in the main map is a List<object>; a list value from an array field is
            // flattened into it, so [a, b] followed by [c] gives [a, b, c], while scalars 1 then 2
            // give [1, 2].
            foreach (var field2ValuePair in field2ValueMap)
            {
                var field = field2ValuePair.Key;

                if (!mainMap.TryGetValue(field, out var fieldValue))
                {
                    fieldValue = new List<object>();
                    mainMap.Add(field, fieldValue);
                }

                // The cast always succeeds because every main map entry is created above as a
                // List<object>.
                var fieldValueAsList = fieldValue as List<object>;
                var field2ValuePairValueAsList = field2ValuePair.Value as List<object>;

                // Some mapping types are themselves lists, so we detect that and add differently
                if (field2ValuePairValueAsList != null)
                {
                    fieldValueAsList.AddRange(field2ValuePairValueAsList);
                }
                else
                {
                    fieldValueAsList.Add(field2ValuePair.Value);
                }
            }
        }

        private static Dictionary<ISchemaField, object> ProcessResponseObjectFields(ISchemaField[] schemaFields, JToken objectToken, IWorkflowTrace trace)
        {
            var field2ValueMap = new Dictionary<ISchemaField, object>();

            foreach (var schemaField in schemaFields)
            {
                // Only keyword and property mappings are read from the response; constant and
                // unmapped fields are ignored.
                if (schemaField.MappingType == MappingType.Keyword || schemaField.MappingType == MappingType.Property)
                {
                    var fieldPath = GetFieldPathAsString(schemaField);

                    JToken selectToken = null;

                    try
                    {
                        // With errorWhenNoMatch set, a missing key throws JsonException instead of
                        // returning null; a nullable field then gets no entry at all, while a
                        // non-nullable one falls through with selectToken null and receives its
                        // default.
                        selectToken = objectToken.SelectToken("$." + schemaField.Name, true);
                    }
                    catch (JsonException)
                    {
                        if (trace != null)
                            trace.Write($"Field {schemaField.Name} defined in schema does not exist in response.");

                        // Field marked nullable which doesn't exist in response, assume that was the 
                        // expectation
                        if (schemaField.IsNullable)
                            continue;
                    }

                    object fieldValue;
                    if (selectToken == null)
                    {
                        fieldValue = GetDefaultValueForField(schemaField);
                        field2ValueMap.Add(schemaField, fieldValue);
                    }
                    else if (TryGetResponseFieldValue(schemaField, schemaField.DataType, schemaField.IsArray, schemaField.IsNullable, trace, selectToken, out fieldValue))
                    {
                        field2ValueMap.Add(schemaField, fieldValue);
                    }
                    else
                    {
                        // A failed conversion still puts the field in the map, holding its
                        // default, and the failure is traced with the field's path.
                        field2ValueMap.Add(schemaField, GetDefaultValueForField(schemaField));

                        if (trace != null)
                            trace.Write($"Unable to process mapping for field {fieldPath}");
                    }
                }
            }

            return field2ValueMap;
        }

        private static bool TryGetResponseFieldValue(ISchemaField schemaField, FieldDataType schemaFieldDataType, bool schemaFieldIsArray, bool schemaFieldIsNullable, IWorkflowTrace trace, JToken jsonToken,
            out object fieldValue)
        {
            // A JSON null yields the field's default, which is null for nullable fields and a
            // typed zero otherwise, and counts as success.
            if (jsonToken.Type == JTokenType.Null)
            {
                fieldValue = GetDefaultValueForField(schemaField);
                return true;
            }

            // Array to array: each element is converted as a scalar of the same data type, and
            // failed elements get the default; the list then passes through Except with the null
            // predicate before being returned.
            if (schemaFieldIsArray && jsonToken.Type == JTokenType.Array)
            {
                var fieldValueArray = new List<object>();
                foreach (var child2 in (JArray)jsonToken)
                {
                    if (TryGetResponseFieldValue(schemaField, schemaFieldDataType, false, schemaFieldIsNullable, trace, child2, out var value))
                    {
                        fieldValueArray.Add(value);
                    }
                    else
                    {
                        fieldValueArray.Add(GetDefaultValueForField(schemaField));
                    }
                }

                fieldValue = fieldValueArray.Except(o => o == null).ToList();
                return true;
            }
            else if (!schemaFieldIsArray && jsonToken.Type != JTokenType.Array)
            {
                // Reached only when both the field and the token are scalars; an array field given
                // a scalar token, or a scalar field given an array, falls to the false return
                // below, and the caller stores the default.
                fieldValue = null;
                switch (jsonToken.Type)
                {
                    case JTokenType.Integer:
                        // Integers are read as Int64 and floats as double, and are then converted
                        // to the schema type below.
                        fieldValue = jsonToken.Value<Int64>();
                        break;
                    case JTokenType.Float:
                        fieldValue = jsonToken.Value<double>();
                        break;
                    case JTokenType.String:
                        fieldValue = jsonToken.Value<string>();
                        break;
                    case JTokenType.Boolean:
                        fieldValue = jsonToken.Value<bool>();
                        break;
                    // Objects and other token kinds leave fieldValue null, which is traced below
                    // and makes the method return false.
                    default:
                        break;
                }

                Type fieldType = null;
                switch (schemaFieldDataType)
                {
                    case FieldDataType.String:
                        fieldType = typeof(string);
                        break;
                    case FieldDataType.Decimal:
                        fieldType = typeof(decimal);
                        break;
                    case FieldDataType.Float:
                        fieldType = typeof(float);
                        break;
                    case FieldDataType.Double:
                        fieldType = typeof(double);
                        break;
                    case FieldDataType.Int32:
                        fieldType = typeof(int);
                        break;
                    case FieldDataType.Int64:
                    case FieldDataType.LongInt:
                        fieldType = typeof(long);
                        break;
                    case FieldDataType.Boolean:
                        fieldType = typeof(bool);
                        break;
                }

                // FieldDataType values without a case leave fieldType null and also return false,
                // so such fields always receive their default.
                if (fieldValue == null || fieldType == null)
                {
                    if (trace != null)
                        trace.Write($"Unable to process the mapping for field '{GetFieldPathAsString(schemaField)}'.  Unable to retrieve the value or determine the type to convert it to'");
                }
                else
                {
                    try
                    {
                        // Invariant culture makes string parsing independent of server culture:
                        // text 1.5 becomes 1.5 for Decimal, a double 2.7 becomes 3 for Int32
                        // because Convert rounds to the nearest value, and a long beyond Int32
                        // range throws OverflowException, which is caught below.
                        fieldValue = Convert.ChangeType(fieldValue, fieldType, System.Globalization.CultureInfo.InvariantCulture);
                        return true;
                    }
                    catch
                    {
                        if (trace != null)
                            trace.Write($"Unable to process the mapping for field '{GetFieldPathAsString(schemaField)}'.  " + 
                                $"Unable to convert the value '{fieldValue}' from '{fieldValue?.GetType()}' to '{fieldType}'");
                    }
                }
            }

            fieldValue = null;
            return false;
        }

        /// <summary>
        /// Maps a FieldDataType to its CLR type exactly as the switch in TryGetResponseFieldValue
        /// does, returning false with a null type for any other value.
        /// </summary>
        private static bool TryGetTypeForFieldDataType(FieldDataType dataType, out Type type)
        {
            switch (dataType)
            {
                case FieldDataType.String:
                    type = typeof(string);
                    break;
                case FieldDataType.Decimal:
                    type = typeof(decimal);
                    break;
                case FieldDataType.Float:
                    type = typeof(float);
                    break;
                case FieldDataType.Double:
                    type = typeof(double);
                    break;
                case FieldDataType.Int32:
                    type = typeof(int);
                    break;
                case FieldDataType.Int64:
                case FieldDataType.LongInt:
                    type = typeof(long);
                    break;
                case FieldDataType.Boolean:
                    type = typeof(bool);
                    break;
                default:
                    type = null;
                    return false;
            }

            return true;
        }

        private static string GetFieldPathAsString(ISchemaField schemaField)
        {
            // Builds a readable path by joining, with ->, the names of all parents and the field
            // itself, such as order->items->sku; parents that are not ISchemaObjectOrField are
            // left out.
            return string.Join("->", schemaField.GetAllParents().Concat(new[] { schemaField }).OfType<ISchemaObjectOrField>().Select(o => o.Name));
        }

        private static string GetObjectPathAsString(ISchemaObject schemaObject)
        {
            // Same path format for an object, used when an array schema object meets a token that
            // is not an array.
            return string.Join("->", schemaObject.GetAllParents().Concat(new[] { schemaObject }).OfType<ISchemaObjectOrField>().Select(o => o.Name));
        }

        private void ProcessResponseHeaders(ICallRestApiTaskConfiguration configuration, HttpResponseMessage response, 
            ICallRestApiResponseHeaderMappingCallback callback)
        {
            // Response headers are searched first, then content headers such as Content-Type; an
            // absent header still makes the keyword or property callback run with an empty
            // sequence. Mapping types other than Keyword and Property are ignored.
            foreach (var header in configuration.ResponseHeaders)
            {
                var found = response.Headers.TryGetValues(header.Name, out var values);
                if (!found && response.Content != null)
                    found = response.Content.Headers.TryGetValues(header.Name, out values);

                switch (header.MappingType)
                {
                    case MappingType.Keyword:
                        callback.AddKeyword(header.KeywordTypeID, found ? values : Enumerable.Empty<string>());
                        break;

                    case MappingType.Property:
                        callback.SetProperty(header.PropertyName, found ? values : Enumerable.Empty<string>());
                        break;
                }
            }
        }

        #endregion


        #region Log Response


        /// <summary>
        /// Converts an HTTP response message to a string
        /// </summary>
        /// <param name="response">The HTTP response</param>
        /// <returns>The string representation of the HTTP response message</returns>
        /// <remarks>
        /// This is used for debugging only, the string representation of the response message is included in tracing information
        /// </remarks>
        public async Task<string> ResponseMessageToStringAsync(HttpResponseMessage response)
        {
            // Unlike the request version, nothing is masked here; response headers and body appear
            // as received.
            if (response == null)
                return string.Empty;

            var sb = new StringBuilder();

            // The first line mimics an HTTP status line with the numeric code and reason phrase,
            // followed by a blank line.
            sb.AppendLine($"HTTP/{response.Version} {(int)response.StatusCode} {response.ReasonPhrase}");
            sb.AppendLine();

            var anyHeaderAdded = false;
            foreach (var header in response.Headers)
            {
                anyHeaderAdded = true;
                foreach (var value in header.Value)
                {
                    sb.AppendLine($"{header.Key}: {value}");
                }
            }

            if (response.Content != null)
            {
                foreach (var header in response.Content.Headers)
                {
                    anyHeaderAdded = true;
                    foreach (var value in header.Value)
                    {
                        sb.AppendLine($"{header.Key}: {value}");
                    }
                }

                if (anyHeaderAdded)
                    sb.AppendLine();

                var responseContentString = await response.Content.ReadAsStringAsync();

                // JSON bodies are re-indented for readability; anything that fails to parse is
                // printed as raw text.
                if (TryFormatJsonForDisplay(responseContentString, out var formattedJson))
                {
                    sb.AppendLine(formattedJson);
                }
                else
                {
                    sb.AppendLine(responseContentString);
                }
            }

            return sb.ToString();
        }

        private static bool TryFormatJsonForDisplay(string jsonIn, out string jsonOut)
        {
            // Any exception while parsing or serializing is caught, and the caller then falls back
            // to the original text.
            try
            {
                var parsedJson = Newtonsoft.Json.JsonConvert.DeserializeObject<object>(jsonIn);
                jsonOut = Newtonsoft.Json.JsonConvert.SerializeObject(parsedJson, Formatting.Indented);
                return true;
            }
            catch
            {
                jsonOut = string.Empty;
                return false;
            }
        }

        #endregion
    }
}
