/*
 * Wraps a TaskConfiguration as a read-only ICallRestApiTaskConfiguration. Scalar settings are
 * forwarded to the wrapped configuration on every read, so later changes to it show through. Path
 * parameters and request and response headers are built once in the constructor by zipping the
 * configuration's parallel name, mapping-type and mapped-to lists, and are not rebuilt afterwards.
 * The request object and responses come from a ReadOnlyXmlConfiguration created once from
 * ConfigurationXml, so the XML is parsed only once per wrapper.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Meldanix.Workflow.Tasks.Actions.CallRestAPI.Xml;

namespace Meldanix.Workflow.Tasks.Actions.CallRestAPI {
    public class ReadOnlyTaskConfiguration : ICallRestApiTaskConfiguration {
        private readonly TaskConfiguration _configuration;
        private readonly List<PathParameter> _pathParameters;
        private readonly List<Header> _requestHeaders;
        private readonly List<Header> _responseHeaders;
        private readonly ReadOnlyXmlConfiguration _xmlConfiguration;

        /// <summary>
        /// All parsing happens here: a null configuration fails on its first member access, and a
        /// Keyword entry whose mapped-to text is not a valid Int64 makes Convert.ToInt64 throw, so
        /// construction fails rather than yielding a partial wrapper.
        /// </summary>
        public ReadOnlyTaskConfiguration(TaskConfiguration configuration) {
            _configuration = configuration;
            _pathParameters = GetPathParameters(configuration);
            _requestHeaders = GetRequestHeaders(configuration);
            _responseHeaders = GetResponseHeaders(configuration);
            _xmlConfiguration = new ReadOnlyXmlConfiguration(configuration.ConfigurationXml);
        }

        #region HTTP Verb
        public HttpVerbs Verb => _configuration.Verb;
        #endregion

        #region Base URL/Path
        public string BaseUrl => _configuration.BaseUrl;
        public bool IsBaseUrlFromProperty => _configuration.IsBaseUrlFromProperty;
        public string BaseUrlPropertyName => _configuration.BaseUrlPropertyName;

        public string Path => _configuration.Path;
        public IReadOnlyList<PathParameter> PathParameters => _pathParameters;
        #endregion

        #region Authentication
        public AuthenticationType AuthenticationType => _configuration.AuthenticationType;
        public string BasicAuthUserNamePropertyName => _configuration.BasicAuthUserNamePropertyName;
        public string BasicAuthPasswordPropertyName => _configuration.BasicAuthPasswordPropertyName;
        public ApiKeyAuthFormat ApiKeyAuthFormat => _configuration.ApiKeyAuthFormat;
        /// <summary>
        /// ApiKeyAuthName exposes the configuration's ApiKeyAuthKey value under a different name.
        /// </summary>
        public string ApiKeyAuthName => _configuration.ApiKeyAuthKey;
        public string ApiKeyAuthValue => _configuration.ApiKeyAuthValue;
        public string BearerAuthTokenPropertyName => _configuration.BearerAuthTokenPropertyName;
        public string CookieAuthName => _configuration.CookieAuthName;
        public string CookieAuthValuePropertyName => _configuration.CookieAuthValuePropertyName;
        #endregion

        #region Headers
        public IReadOnlyList<Header> RequestHeaders => _requestHeaders;
        public IReadOnlyList<Header> ResponseHeaders => _responseHeaders;
        #endregion

        #region Status Codes
        public bool SetPropertyToStatusCode => _configuration.SetPropertyToStatusCode;
        public string StatusCodePropertyName => _configuration.StatusCodePropertyName;
        #endregion

        #region Other
        public bool BreakProcessingOnFailure => _configuration.BreakProcessingOnFailure;
        public bool AllowCookies => _configuration.AllowCookies;
        public bool OverrideRequestTimeOut => _configuration.OverrideRequestTimeout;
        public int RequestTimeOut => _configuration.RequestTimeOut;
        #endregion

        #region XML
        public ISchemaObject RootRequestObject => _xmlConfiguration.RootRequestObject;
        public IReadOnlyList<ISchemaResponse> Responses => _xmlConfiguration.Responses;
        public ISchemaResponse DefaultResponse => _xmlConfiguration.DefaultResponse;
        #endregion

        /// <summary>
        /// Pairs the three lists by index. If any count differs, an empty list is returned rather
        /// than a partial set. For example, names [a, b], types [Keyword, Property] and mapped-tos
        /// ["12", "Id"] give (a, Keyword, 12, "") and (b, Property, 0, "Id").
        /// </summary>
        private static List<PathParameter> GetPathParameters(TaskConfiguration configuration) {
            var generatedParameters = new List<PathParameter>();
            if (configuration.PathParameterNames.Count != configuration.PathParameterMappingTypes.Count ||
                configuration.PathParameterNames.Count != configuration.PathParameterMappedTos.Count) {
                    return generatedParameters;
            }

            for(var i = 0; i < configuration.PathParameterNames.Count; i++) {
                PathParameter generatedParameter = null;

                var name = configuration.PathParameterNames[i];
                var mapType = configuration.PathParameterMappingTypes[i];
                // Only Keyword and Property are handled here; any other mapping type, Constant
                // included, leaves generatedParameter null and that entry is dropped.
                switch (mapType) {
                    case MappingType.Keyword:
                        // The invariant culture makes the ID text parse the same on every server
                        // locale; non-numeric text throws FormatException and too large a number
                        // throws OverflowException.
                        var keyId = Convert.ToInt64(configuration.PathParameterMappedTos[i], CultureInfo.InvariantCulture);
                        generatedParameter = new PathParameter(name, mapType, keyId, string.Empty);
                        break;
                    case MappingType.Property:
                        generatedParameter = new PathParameter(name, mapType, 0, configuration.PathParameterMappedTos[i]);
                        break;
                }

                if (generatedParameter != null)
                    generatedParameters.Add(generatedParameter);
            }

            return generatedParameters;
        }
        /// <summary>
        /// Request and response headers share the parsing in GetHeaders, each fed from its own trio
        /// of parallel lists.
        /// </summary>
        private static List<Header> GetRequestHeaders(TaskConfiguration configuration) {
            return GetHeaders(
                configuration.RequestHeaderNames,
                configuration.RequestHeaderMappingTypes,
                configuration.RequestHeaderMappedTos);
        }
        private static List<Header> GetResponseHeaders(TaskConfiguration configuration) {
            return GetHeaders(
                configuration.ResponseHeaderNames,
                configuration.ResponseHeaderMappingTypes,
                configuration.ResponseHeaderMappedTos);
        }
        /// <summary>
        /// Same index-wise pairing as GetPathParameters, and mismatched counts likewise give an
        /// empty list, but Constant is also accepted: its mapped-to text becomes ConstantValue
        /// instead of being parsed or treated as a property name.
        /// </summary>
        private static List<Header> GetHeaders(IReadOnlyList<string> headerNames, IReadOnlyList<MappingType> headerMappingTypes, IReadOnlyList<string> headerMappingTos) {
            var generatedHeaders = new List<Header>();
            if (headerNames.Count != headerMappingTypes.Count ||
                headerNames.Count != headerMappingTos.Count) {
                return generatedHeaders;
            }

            for (var i = 0; i < headerNames.Count; i++) {
                Header generatedHeader = null;
                var name = headerNames[i];
                var mapType = headerMappingTypes[i];
                // Each Header fills the fields its mapping type does not use with 0 or
                // string.Empty; mapping types other than the three below are dropped.
                switch (mapType) {
                    case MappingType.Keyword:
                        var keyId = Convert.ToInt64(headerMappingTos[i], CultureInfo.InvariantCulture);
                        generatedHeader = new Header(name, mapType, keyId, string.Empty, string.Empty);
                        break;
                    case MappingType.Property:
                        generatedHeader = new Header(name, mapType, 0, headerMappingTos[i], string.Empty);
                        break;
                    case MappingType.Constant:
                        generatedHeader = new Header(name, mapType, 0, string.Empty, headerMappingTos[i]);
                        break;
                }

                if (generatedHeader != null)
                    generatedHeaders.Add(generatedHeader);
            }

            return generatedHeaders;
        }
    }
}
