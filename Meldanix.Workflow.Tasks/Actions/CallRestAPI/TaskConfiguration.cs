using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;

using Meldanix.Types;
using Meldanix.Workflow.Configuration;

namespace Meldanix.Workflow.Tasks.Actions.CallRestAPI
{
    /// <summary>
    /// TaskConfiguration of Call REST API task.
    /// </summary>
    public class TaskConfiguration : TaskConfigurationBase
    {
        /// <summary>
        /// Built on first use. PublicationOnly lets racing threads each build a Regex, but every
        /// caller then gets the single published instance.
        /// </summary>
        private static readonly Lazy<Regex> _pathParameterRegex = new Lazy<Regex>(
            () => new Regex(
                @"{[^{|}]*}",
                RegexOptions.Compiled | RegexOptions.Singleline,
                TimeSpan.FromSeconds(5)),
            LazyThreadSafetyMode.PublicationOnly);

        private HttpVerbs _verb;
        private string _baseUrl;
        private bool _isBaseUrlFromProperty;
        private string _baseUrlPropertyName;
        private string _path;
        /// <summary>
        /// The three path-parameter lists are parallel, so index i in each describes the same
        /// parameter. Every method that adds an entry adds one to all three, which keeps their
        /// lengths equal.
        /// </summary>
        private List<string> _pathParameterNames = new List<string>();
        private List<MappingType> _pathParameterMappingTypes = new List<MappingType>();
        private List<string> _pathParameterMappedTos = new List<string>();
        private AuthenticationType _authenticationType;
        private string _basicAuthUserPropertyName;
        private string _basicAuthPassPropertyName;
        private ApiKeyAuthFormat _apiKeyFormat = ApiKeyAuthFormat.Header;
        private string _apiKeyAuthKey;
        private string _apiKeyAuthValue;
        private string _bearerAuthTokenPropertyName;
        private string _cookieAuthName;
        private string _cookieAuthValuePropertyName;
        /// <summary>
        /// The request-header lists are parallel, in the same way as the path-parameter lists.
        /// </summary>
        private List<string> _requestHeaderNames = new List<string>();
        private List<MappingType> _requestHeaderMappingTypes = new List<MappingType>();
        private List<string> _requestHeaderMappedTos = new List<string>();
        /// <summary>
        /// The response-header lists are parallel, in the same way as the path-parameter lists.
        /// </summary>
        private List<string> _responseHeaderNames = new List<string>();
        private List<MappingType> _responseHeaderMappingTypes = new List<MappingType>();
        private List<string> _responseHeaderMappedTos = new List<string>();
        private bool _setPropertyToStatusCode;
        /// <summary>
        /// Starts as empty rather than null, so the unconditional writes of this value never pass
        /// null.
        /// </summary>
        private string _statusCodePropertyName = string.Empty;
        private bool _breakProcessingOnFailure;
        private bool _allowCookies;
        private bool _overrideRequestTimeOut;
        /// <summary>
        /// Held as a long so it matches the long value that is read and written. The public
        /// property narrows it to int.
        /// </summary>
        private long _requestTimeOut;
        /// <summary>
        /// Holds compressed bytes. ConfigurationXml compresses on every set and uncompresses on
        /// every get.
        /// </summary>
        private byte[] _configXml;

        /// <summary>
        /// Constructor for <see cref="TaskConfiguration"/>
        /// </summary>
        public TaskConfiguration()
        {
        }

        /// <summary>
        /// Pattern to match path parameters
        /// </summary>
        public static Regex PathParameterRegex => _pathParameterRegex.Value;

        /// <summary>
        /// HTTP verb
        /// </summary>
        public HttpVerbs Verb
        {
            get
            {
                return _verb;
            }

            set
            {
                SetField(ref _verb, value);
            }
        }

        /// <summary>
        /// Base URL
        /// </summary>
        public string BaseUrl
        {
            get
            {
                return _baseUrl;
            }

            set
            {
                SetField(ref _baseUrl, value);
            }
        }

        /// <summary>
        /// Defines whether the base URL is taken from a property
        /// </summary>
        public bool IsBaseUrlFromProperty
        {
            get
            {
                return _isBaseUrlFromProperty;
            }

            set
            {
                SetField(ref _isBaseUrlFromProperty, value);
            }
        }

        /// <summary>
        /// Name of the property holding the base URL
        /// </summary>
        public string BaseUrlPropertyName
        {
            get
            {
                return _baseUrlPropertyName;
            }

            set
            {
                SetField(ref _baseUrlPropertyName, value);
            }
        }

        /// <summary>
        /// Relative path
        /// </summary>
        public string Path
        {
            get
            {
                return _path;
            }

            set
            {
                SetField(ref _path, value);
            }
        }

        /// <summary>
        /// Read-only list of path parameter names.
        /// </summary>
        public IReadOnlyList<string> PathParameterNames => _pathParameterNames;

        /// <summary>
        /// Read-only list of path parameter mapping types.
        /// </summary>
        public IReadOnlyList<MappingType> PathParameterMappingTypes => _pathParameterMappingTypes;

        /// <summary>
        /// Read-only list of path parameter mapped tos.
        /// </summary>
        public IReadOnlyList<string> PathParameterMappedTos => _pathParameterMappedTos;

        /// <summary>
        /// Authentication type
        /// </summary>
        public AuthenticationType AuthenticationType
        {
            get
            {
                return _authenticationType;
            }

            set
            {
                SetField(ref _authenticationType, value);
            }
        }

        /// <summary>
        /// Name of the processdata property holding the basic auth username
        /// </summary>
        public string BasicAuthUserNamePropertyName
        {
            get
            {
                return _basicAuthUserPropertyName;
            }

            set
            {
                SetField(ref _basicAuthUserPropertyName, value);
            }
        }

        /// <summary>
        /// Name of the processdata property holding the basic auth user password
        /// </summary>
        public string BasicAuthPasswordPropertyName
        {
            get
            {
                return _basicAuthPassPropertyName;
            }

            set
            {
                SetField(ref _basicAuthPassPropertyName, value);
            }
        }

        /// <summary>
        /// Api key format
        /// </summary>
        public ApiKeyAuthFormat ApiKeyAuthFormat
        {
            get
            {
                return _apiKeyFormat;
            }

            set
            {
                SetField(ref _apiKeyFormat, value);
            }
        }

        /// <summary>
        /// API key with 'Header' format use key for header name, 'QueryString' use key for name.
        /// </summary>
        public string ApiKeyAuthKey
        {
            get
            {
                return _apiKeyAuthKey;
            }

            set
            {
                SetField(ref _apiKeyAuthKey, value);
            }
        }

        /// <summary>
        /// API key value
        /// </summary>
        public string ApiKeyAuthValue
        {
            get
            {
                return _apiKeyAuthValue;
            }

            set
            {
                SetField(ref _apiKeyAuthValue, value);
            }
        }

        /// <summary>
        /// Name of the processdata property holding the bearer auth token
        /// </summary>
        public string BearerAuthTokenPropertyName
        {
            get
            {
                return _bearerAuthTokenPropertyName;
            }

            set
            {
                SetField(ref _bearerAuthTokenPropertyName, value);
            }
        }

        /// <summary>
        /// Cookie auth cookie name
        /// </summary>
        public string CookieAuthName
        {
            get
            {
                return _cookieAuthName;
            }

            set
            {
                SetField(ref _cookieAuthName, value);
            }
        }

        /// <summary>
        /// Cookie auth processdata property name.
        /// </summary>
        public string CookieAuthValuePropertyName
        {
            get
            {
                return _cookieAuthValuePropertyName;
            }

            set
            {
                SetField(ref _cookieAuthValuePropertyName, value);
            }
        }

        /// <summary>
        /// Read-only list of request header names
        /// </summary>
        public IReadOnlyList<string> RequestHeaderNames => _requestHeaderNames;

        /// <summary>
        /// Read-only list of request header mapping types
        /// </summary>
        public IReadOnlyList<MappingType> RequestHeaderMappingTypes => _requestHeaderMappingTypes;

        /// <summary>
        /// Read-only list of values that request header will be mapped to (constant text or property name)
        /// </summary>
        public IReadOnlyList<string> RequestHeaderMappedTos => _requestHeaderMappedTos;

        /// <summary>
        /// Read-only list of response header names
        /// </summary>
        public IReadOnlyList<string> ResponseHeaderNames => _responseHeaderNames;

        /// <summary>
        /// Read-only list of response header mapping types
        /// </summary>
        public IReadOnlyList<MappingType> ResponseHeaderMappingTypes => _responseHeaderMappingTypes;

        /// <summary>
        /// Read-only list of values that response header will be mapped to (constant text or property name)
        /// </summary>
        public IReadOnlyList<string> ResponseHeaderMappedTos => _responseHeaderMappedTos;

        /// <summary>
        /// Defines whether the HTTP response status code will be saved to a ProcessData property.
        /// </summary>
        public bool SetPropertyToStatusCode
        {
            get
            {
                return _setPropertyToStatusCode;
            }

            set
            {
                SetField(ref _setPropertyToStatusCode, value);
            }
        }

        /// <summary>
        /// Name of the processdata property holding the status code.
        /// </summary>
        public string StatusCodePropertyName
        {
            get
            {
                return _statusCodePropertyName;
            }

            set
            {
                SetField(ref _statusCodePropertyName, value);
            }
        }

        /// <summary>
        /// Defines whether to break further processing if response status code implies failure
        /// </summary>
        public bool BreakProcessingOnFailure
        {
            get
            {
                return _breakProcessingOnFailure;
            }

            set
            {
                SetField(ref _breakProcessingOnFailure, value);
            }
        }

        /// <summary>
        /// Defined whether to allow cookies
        /// </summary>
        public bool AllowCookies
        {
            get
            {
                return _allowCookies;
            }

            set
            {
                SetField(ref _allowCookies, value);
            }
        }

        /// <summary>
        /// Gets or sets whether the RequestTimeout value should be overridden.
        /// </summary>
        public bool OverrideRequestTimeout
        {
            get
            {
                return _overrideRequestTimeOut;
            }
            set
            {
                SetField(ref _overrideRequestTimeOut, value);
            }
        }

        /// <summary>
        /// Gets or sets the timeout for the request (in seconds)
        /// </summary>
        public int RequestTimeOut
        {
            get
            {
                // Narrows the stored long to int. Values within int range, such as 120, come back
                // unchanged.
                return (int)_requestTimeOut;
            }
            set
            {
                SetField(ref _requestTimeOut, value);
            }
        }

        /// <summary>
        /// Request configuration XML content in text format.
        /// </summary>
        public string ConfigurationXml
        {
            get
            {
                // Uncompresses on each read, so repeated reads repeat the work.
                return WFCompressUtils.Uncompress(_configXml);
            }

            set
            {
                // The compressed bytes are stored, so a later CompressedConfigurationXml read
                // returns them without uncompressing.
                var compressedXml = WFCompressUtils.Compress(value);
                SetField(ref _configXml, compressedXml);
            }
        }

        /// <summary>
        /// Request configuration XML content in compressed (byte[]) format.
        /// </summary>
        public byte[] CompressedConfigurationXml
        {
            get
            {
                return _configXml;
            }

            set
            {
                SetField(ref _configXml, value);
            }
        }

        /// <summary>
        /// Map a path parameter to a specific keyword.
        /// Not meant to be used in Studio workflows, only OnBase workflow.
        /// </summary>
        /// <param name="parameterName">Path parameter to map.</param>
        /// <param name="keywordTypeId">Keyword type ID to map to.</param>
        public void MapPathParameter(string parameterName, long keywordTypeId)
        {
            // The name lookup ignores case, so mapping "ID" when "id" exists updates the existing
            // entry and keeps the stored spelling "id".
            int i = _pathParameterNames.FindIndex(o => String.Equals(o, parameterName, StringComparison.InvariantCultureIgnoreCase));
            // An unknown name gets a new entry in all three lists at once. The lists stay parallel
            // and i points at the new last slot.
            if (i == -1)
            {
                _pathParameterNames.Add(parameterName);
                _pathParameterMappingTypes.Add(MappingType.None);
                _pathParameterMappedTos.Add(string.Empty);
                i = _pathParameterNames.Count - 1;
            }

            _pathParameterMappingTypes[i] = MappingType.Keyword;
            // The keyword type ID is stored as text in invariant culture, so 1024 is stored as
            // "1024" with no group separator. ConvertFromStudioTaskConfigurationOverride parses it
            // back with the same culture.
            _pathParameterMappedTos[i] = Convert.ToString(keywordTypeId, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Map a path parameter to a fixed value from a specified property.
        /// </summary>
        /// <param name="parameterName">Path parameter to map, e.g. "id".</param>
        /// <param name="propertyName">Property name holding the value, e.g. "myNumberedProperty".</param>
        public void MapPathParameter(string parameterName, string propertyName)
        {
            // Same case-insensitive lookup as the keyword overload. An existing name is remapped,
            // not duplicated.
            int i = _pathParameterNames.FindIndex(o => String.Equals(o, parameterName, StringComparison.InvariantCultureIgnoreCase));
            if (i == -1)
            {
                _pathParameterNames.Add(parameterName);
                _pathParameterMappingTypes.Add(MappingType.None);
                _pathParameterMappedTos.Add(string.Empty);
                i = _pathParameterNames.Count - 1;
            }

            _pathParameterMappingTypes[i] = MappingType.Property;
            // Replaces any earlier mapping for this name, keyword or property alike.
            _pathParameterMappedTos[i] = propertyName;
        }

        /// <summary>
        /// Add request header
        /// </summary>
        /// <param name="headerName">Name of the header</param>
        /// <param name="mappingType">How the header is mapped</param>
        /// <param name="mappedTo">What the mapping links to. If 'Property', it links to the property name. If 'Text', it links to a constant value. If empty, <see cref="MappingType.None"/></param>
        public void AddRequestHeader(string headerName, MappingType mappingType, string mappedTo)
        {
            // Appends without checking for an existing name, so the same header can be listed more
            // than once. The three lists grow together.
            _requestHeaderNames.Add(headerName);
            _requestHeaderMappingTypes.Add(mappingType);
            _requestHeaderMappedTos.Add(mappedTo);
        }

        /// <summary>
        /// Add response header
        /// </summary>
        /// <param name="headerName">Name of the header</param>
        /// <param name="mappingType">How the header is mapped</param>
        /// <param name="mappedTo">What the mapping links to. If 'Property', it links to the property name. If 'Text', it links to a constant value. If empty, <see cref="MappingType.None"/></param>
        public void AddResponseHeader(string headerName, MappingType mappingType, string mappedTo)
        {
            // Appends without checking for an existing name. The three lists grow together.
            _responseHeaderNames.Add(headerName);
            _responseHeaderMappingTypes.Add(mappingType);
            _responseHeaderMappedTos.Add(mappedTo);
        }

        /// <summary>
        /// Reads the configuration state from the provided task type configuration reader.
        /// </summary>
        /// <param name="ctx">The serialization context associated with the current execution operation.</param>
        /// <param name="reader">The reader containing the task type configuration state to read.</param>
        protected override void ReadOverride(
            ITaskConfigurationSerializationContext ctx,
            ITaskTypeConfigurationReader reader)
        {
            // Each key is optional. A missing key leaves the field at its current value, except
            // IsBaseUrlFromProperty.
            if (reader.TryGetValue("Verb", out long verb))
            {
                _verb = (HttpVerbs)verb;
            }
            if (reader.TryGetValue("BaseUrl", out string baseUrl))
            {
                _baseUrl = baseUrl;
            }
            // Reset first, so a stored configuration without the flag always reads as false and
            // never keeps an earlier true.
            _isBaseUrlFromProperty = false;
            if (reader.TryGetValue("IsBaseUrlFromProperty", out bool useBaseUrlProperty) && useBaseUrlProperty)
            {
                _isBaseUrlFromProperty = true;
                // The property name is read only when the flag is true. Otherwise the field keeps
                // whatever it held before.
                if (reader.TryGetValue("BaseUrlPropertyName", out string baseUrlPropertyName))
                {
                    _baseUrlPropertyName = baseUrlPropertyName;
                }
            }
            if (reader.TryGetValue("Path", out string path))
            {
                _path = path;
            }
            // Each of the three path arrays is read on its own. Their lengths are not compared
            // here, so the parallel lists are only as aligned as the stored data.
            if (reader.TryGetValue("PathParamNames", out string[] pathParamNames))
            {
                _pathParameterNames = new List<string>(pathParamNames);
            }
            if (reader.TryGetValue("PathParamMapTypes", out long[] pathParamMapTypes))
            {
                _pathParameterMappingTypes = new List<MappingType>(pathParamMapTypes.Select(o => (MappingType)o));
            }
            if (reader.TryGetValue("PathParamMappedTos", out string[] pathParamMappedTos))
            {
                _pathParameterMappedTos = new List<string>(pathParamMappedTos);
            }
            // Authentication
            if (reader.TryGetValue("AuthType", out long authType))
            {
                _authenticationType = (AuthenticationType)authType;
            }
            // Only the settings of the active authentication type are read. Fields of the other
            // types keep their current values.
            switch (_authenticationType)
            {
                case Meldanix.Workflow.Tasks.Actions.CallRestAPI.AuthenticationType.Basic:
                    if (reader.TryGetValue("BasicAuthUserPropertyName", out string basicAuthUserName))
                    {
                        _basicAuthUserPropertyName = basicAuthUserName;
                    }
                    if (reader.TryGetValue("BasicAuthPassPropertyName", out string basicAuthPassword))
                    {
                        _basicAuthPassPropertyName = basicAuthPassword;
                    }
                    break;
                case Meldanix.Workflow.Tasks.Actions.CallRestAPI.AuthenticationType.ApiKey:
                    if (reader.TryGetValue("ApiKeyAuthFormat", out long apiKeyAuthFormat))
                    {
                        _apiKeyFormat = (ApiKeyAuthFormat)apiKeyAuthFormat;
                    }
                    if (reader.TryGetValue("ApiKeyAuthKey", out string apiKeyAuthKey))
                    {
                        _apiKeyAuthKey = apiKeyAuthKey;
                    }
                    if (reader.TryGetValue("ApiKeyAuthValue", out string apiKeyAuthValue))
                    {
                        _apiKeyAuthValue = apiKeyAuthValue;
                    }
                    break;
                case Meldanix.Workflow.Tasks.Actions.CallRestAPI.AuthenticationType.Bearer:
                    if (reader.TryGetValue("BearerAuthTokenPropertyName", out string bearerAuthTokenPropertyName))
                    {
                        _bearerAuthTokenPropertyName = bearerAuthTokenPropertyName;
                    }
                    break;
                case Meldanix.Workflow.Tasks.Actions.CallRestAPI.AuthenticationType.Cookie:
                    if (reader.TryGetValue("CookieAuthName", out string cookieName))
                    {
                        _cookieAuthName = cookieName;
                    }
                    if (reader.TryGetValue("CookieAuthValuePropertyName", out string cookieValue))
                    {
                        _cookieAuthValuePropertyName = cookieValue;
                    }
                    break;
            }

            // The header arrays are read one by one, with no length check between them.
            if (reader.TryGetValue("ReqHeaderNames", out string[] requestHeaderNames))
            {
                _requestHeaderNames = new List<string>(requestHeaderNames);
            }
            if (reader.TryGetValue("ReqHeaderMapTypes", out long[] requestHeaderMapTypes))
            {
                _requestHeaderMappingTypes = new List<MappingType>(requestHeaderMapTypes.Select(o => (MappingType)o));
            }
            if (reader.TryGetValue("ReqHeaderMappedTos", out string[] requestHeaderMappedTos))
            {
                _requestHeaderMappedTos = new List<string>(requestHeaderMappedTos);
            }
            if (reader.TryGetValue("RespHeaderNames", out string[] responseHeaderNames))
            {
                _responseHeaderNames = new List<string>(responseHeaderNames);
            }
            if (reader.TryGetValue("RespHeaderMapTypes", out long[] responseHeaderMapTypes))
            {
                _responseHeaderMappingTypes = new List<MappingType>(responseHeaderMapTypes.Select(o => (MappingType)o));
            }
            if (reader.TryGetValue("RespHeaderMappedTos", out string[] responseHeaderMappedTos))
            {
                _responseHeaderMappedTos = new List<string>(responseHeaderMappedTos);
            }
            if (reader.TryGetValue("SetPropToStatusCode", out bool setPropertyToStatusCode))
            {
                _setPropertyToStatusCode = setPropertyToStatusCode;
            }
            if (reader.TryGetValue("StatusCodePropName", out string statusCodePropertyName))
            {
                _statusCodePropertyName = statusCodePropertyName;
            }
            if (reader.TryGetValue("BreakProcOnFail", out bool breakOnFail))
            {
                _breakProcessingOnFailure = breakOnFail;
            }
            if (reader.TryGetValue("AllowCookies", out bool allowCookies))
            {
                _allowCookies = allowCookies;
            }
            if (reader.TryGetValue("OverrideRequestTimeout", out bool overrideRequestTimeout))
            {
                _overrideRequestTimeOut = overrideRequestTimeout;
            }
            if (reader.TryGetValue("RequestTimeOut", out long requestTimeOut))
            {
                _requestTimeOut = requestTimeOut;
            }

            // Goes through the property setter, so the bytes pass through SetField like any other
            // change.
            CompressedConfigurationXml = reader.GetCompressedXml();
        }

        /// <summary>
        /// Writes the configuration state to the provided task type configuration writer.
        /// </summary>
        /// <param name="ctx">The serialization context associated with the current execution operation.</param>
        /// <param name="writer">The writer to which the task type configuration state will be written.</param>
        protected override void WriteOverride(
            ITaskConfigurationSerializationContext ctx,
            ITaskTypeConfigurationWriter writer)
        {
            // General
            writer.Set("Verb", (long)_verb);
            // Blank or whitespace-only strings are not written. Reading such a configuration
            // leaves the matching field unchanged instead of setting it to blank.
            if (!string.IsNullOrWhiteSpace(_baseUrl))
            {
                writer.Set("BaseUrl", _baseUrl);
            }
            // The flag is written only when true. ReadOverride treats a missing flag as false.
            if (_isBaseUrlFromProperty)
            {
                writer.Set("IsBaseUrlFromProperty", true);
                if (!string.IsNullOrWhiteSpace(_baseUrlPropertyName))
                {
                    writer.Set("BaseUrlPropertyName", _baseUrlPropertyName);
                }
            }
            if (!string.IsNullOrWhiteSpace(_path))
            {
                writer.Set("Path", _path);
            }
            // The arrays are always written, even when empty, so a read replaces the lists with
            // empty ones.
            writer.Set("PathParamNames", _pathParameterNames.ToArray());
            writer.Set("PathParamMapTypes", _pathParameterMappingTypes.Select(o => (long)o).ToArray());
            writer.Set("PathParamMappedTos", _pathParameterMappedTos.ToArray());

            // Authentication
            writer.Set("AuthType", (long)_authenticationType);
            // Only the active type's settings are saved. Settings of other types are dropped from
            // the stored configuration.
            switch (_authenticationType)
            {
                case Meldanix.Workflow.Tasks.Actions.CallRestAPI.AuthenticationType.Basic:
                    if (!string.IsNullOrWhiteSpace(_basicAuthUserPropertyName))
                    {
                        writer.Set("BasicAuthUserPropertyName", _basicAuthUserPropertyName);
                    }
                    if (!string.IsNullOrWhiteSpace(_basicAuthPassPropertyName))
                    {
                        writer.Set("BasicAuthPassPropertyName", _basicAuthPassPropertyName);
                    }
                    break;
                case Meldanix.Workflow.Tasks.Actions.CallRestAPI.AuthenticationType.ApiKey:
                    // The API key format is written even when no key is set, because it is an enum
                    // with a default of Header.
                    writer.Set("ApiKeyAuthFormat", (long)_apiKeyFormat);
                    if (!string.IsNullOrWhiteSpace(_apiKeyAuthKey))
                    {
                        writer.Set("ApiKeyAuthKey", _apiKeyAuthKey);
                    }
                    if (!string.IsNullOrWhiteSpace(_apiKeyAuthValue))
                    {
                        writer.Set("ApiKeyAuthValue", _apiKeyAuthValue);
                    }
                    break;
                case Meldanix.Workflow.Tasks.Actions.CallRestAPI.AuthenticationType.Bearer:
                    if (!string.IsNullOrWhiteSpace(_bearerAuthTokenPropertyName))
                    {
                        writer.Set("BearerAuthTokenPropertyName", _bearerAuthTokenPropertyName);
                    }
                    break;
                case Meldanix.Workflow.Tasks.Actions.CallRestAPI.AuthenticationType.Cookie:
                    if (!string.IsNullOrWhiteSpace(_cookieAuthName))
                    {
                        writer.Set("CookieAuthName", _cookieAuthName);
                    }
                    if (!string.IsNullOrWhiteSpace(_cookieAuthValuePropertyName))
                    {
                        writer.Set("CookieAuthValuePropertyName", _cookieAuthValuePropertyName);
                    }
                    break;
            }

            // Headers
            writer.Set("ReqHeaderNames", _requestHeaderNames.ToArray());
            writer.Set("ReqHeaderMapTypes", _requestHeaderMappingTypes.Select(o => (long)o).ToArray());
            writer.Set("ReqHeaderMappedTos", _requestHeaderMappedTos.ToArray());
            writer.Set("RespHeaderNames", _responseHeaderNames.ToArray());
            writer.Set("RespHeaderMapTypes", _responseHeaderMappingTypes.Select(o => (long)o).ToArray());
            writer.Set("RespHeaderMappedTos", _responseHeaderMappedTos.ToArray());

            // Post request
            writer.Set("SetPropToStatusCode", _setPropertyToStatusCode);
            // Written even when empty, since the field starts as empty rather than null.
            writer.Set("StatusCodePropName", _statusCodePropertyName);
            writer.Set("BreakProcOnFail", _breakProcessingOnFailure);

            writer.Set("AllowCookies", _allowCookies);
            writer.Set("OverrideRequestTimeout", _overrideRequestTimeOut);
            writer.Set("RequestTimeOut", _requestTimeOut);

            // Saves the already compressed bytes as they are, without recompressing.
            writer.SetCompressedXml(CompressedConfigurationXml);
        }

        /// <summary>
        /// Converts from OnBase TaskConfiguration to Studio TaskConfiguration.
        /// </summary>
        /// <param name="ctx">The serialization context associated with the current execution operation.</param>
        /// <param name="configuration">The configuration to which the parameter values will be written.</param>
        protected override void ConvertToStudioTaskConfigurationOverride(
            ITaskConfigurationSerializationContext ctx,
            ITaskConfiguration configuration)
        {
            configuration.Set("Verb", (long)Verb);
            // Null strings become empty here, so the Studio configuration never receives null for
            // these keys.
            configuration.Set("BaseUrl", BaseUrl ?? string.Empty);
            configuration.Set("IsBaseUrlFromProperty", IsBaseUrlFromProperty);
            configuration.Set("BaseUrlPropertyName", BaseUrlPropertyName ?? string.Empty);
            configuration.Set("Path", Path ?? string.Empty);
            // Arrays are copied with ToArray, so later changes to the lists do not reach the
            // Studio configuration.
            configuration.Set("PathParamNames", _pathParameterNames.ToArray());
            configuration.Set("PathParamMapTypes", _pathParameterMappingTypes.Select(o => (long)o).ToArray());
            configuration.Set("PathParamMappedTos", _pathParameterMappedTos.ToArray());
            configuration.Set("AuthType", (long)AuthenticationType);
            // As in WriteOverride, only the active authentication type's settings are passed on.
            switch (AuthenticationType)
            {
                case Meldanix.Workflow.Tasks.Actions.CallRestAPI.AuthenticationType.Basic:
                    configuration.Set("BasicAuthUserPropertyName", BasicAuthUserNamePropertyName ?? string.Empty);
                    configuration.Set("BasicAuthPassPropertyName", BasicAuthPasswordPropertyName ?? string.Empty);
                    break;
                case Meldanix.Workflow.Tasks.Actions.CallRestAPI.AuthenticationType.ApiKey:
                    configuration.Set("ApiKeyAuthFormat", (long)ApiKeyAuthFormat);
                    configuration.Set("ApiKeyAuthKey", ApiKeyAuthKey ?? string.Empty);
                    configuration.Set("ApiKeyAuthValue", ApiKeyAuthValue ?? string.Empty);
                    break;
                case Meldanix.Workflow.Tasks.Actions.CallRestAPI.AuthenticationType.Bearer:
                    configuration.Set("BearerAuthTokenPropertyName", BearerAuthTokenPropertyName ?? string.Empty);
                    break;
                case Meldanix.Workflow.Tasks.Actions.CallRestAPI.AuthenticationType.Cookie:
                    configuration.Set("CookieAuthName", CookieAuthName ?? string.Empty);
                    configuration.Set("CookieAuthValuePropertyName", CookieAuthValuePropertyName ?? string.Empty);
                    break;
            }
            configuration.Set("ReqHeaderNames", _requestHeaderNames.ToArray());
            configuration.Set("ReqHeaderMapTypes", _requestHeaderMappingTypes.Select(o => (long)o).ToArray());
            configuration.Set("ReqHeaderMappedTos", _requestHeaderMappedTos.ToArray());
            configuration.Set("RespHeaderNames", _responseHeaderNames.ToArray());
            configuration.Set("RespHeaderMapTypes", _responseHeaderMappingTypes.Select(o => (long)o).ToArray());
            configuration.Set("RespHeaderMappedTos", _responseHeaderMappedTos.ToArray());
            configuration.Set("SetPropToStatusCode", _setPropertyToStatusCode);
            configuration.Set("StatusCodePropName", _statusCodePropertyName);
            configuration.Set("BreakProcOnFail", _breakProcessingOnFailure);
            configuration.Set("AllowCookies", _allowCookies);
            configuration.Set("OverrideRequestTimeout", _overrideRequestTimeOut);
            configuration.Set("RequestTimeOut", _requestTimeOut);
            // Hands over the compressed bytes directly, so both configurations refer to the same
            // array.
            configuration.CompressedXml = _configXml;

        }

        /// <summary>
        /// Converts from Studio TaskConfiguration to OnBase TaskConfiguration.
        /// </summary>
        /// <param name="ctx">The serialization context associated with the current execution operation.</param>
        /// <param name="configuration">The configuration from which the parameter values will be read.</param>
        protected override void ConvertFromStudioTaskConfigurationOverride(
            ITaskConfigurationSerializationContext ctx,
            ITaskConfiguration configuration)
        {
            // Assigns through the public setters, so each change goes through SetField. Missing
            // keys leave values unchanged.
            if (configuration.TryGetValue("Verb", out long verb))
            {
                Verb = (HttpVerbs)verb;
            }
            if (configuration.TryGetValue("BaseUrl", out string baseUrl))
            {
                BaseUrl = baseUrl;
            }
            // The property name is taken only when the flag is present and true.
            if (configuration.TryGetValue("IsBaseUrlFromProperty", out bool isBaseUrlFromProperty))
            {
                IsBaseUrlFromProperty = isBaseUrlFromProperty;

                if (isBaseUrlFromProperty &&
                    configuration.TryGetValue("BaseUrlPropertyName", out string baseUrlPropertyName))
                {
                    BaseUrlPropertyName = baseUrlPropertyName;
                }
            }
            if (configuration.TryGetValue("Path", out string path))
            {
                Path = path;
            }

            // The path mappings are applied only when all three arrays exist and have equal
            // lengths. One missing array or a length mismatch skips them all.
            if (configuration.TryGetValue("PathParamNames", out string[] pathParamNames) &&
                configuration.TryGetValue("PathParamMapTypes", out long[] pathParamMapTypes) &&
                configuration.TryGetValue("PathParamMappedTos", out string[] pathParamMappedTos) &&
                pathParamNames.Length == pathParamMapTypes.Length &&
                pathParamNames.Length == pathParamMappedTos.Length)
            {
                for (int i = 0; i < pathParamNames.Length; i++)
                {
                    // Only Keyword and Property entries are applied. Entries of any other type,
                    // such as None, are skipped and not added.
                    switch ((MappingType)pathParamMapTypes[i])
                    {
                        case MappingType.Keyword:
                            // The stored text is parsed in invariant culture, matching how
                            // MapPathParameter wrote it. Non-numeric text throws FormatException.
                            MapPathParameter(pathParamNames[i], Convert.ToInt64(pathParamMappedTos[i], CultureInfo.InvariantCulture));
                            break;

                        case MappingType.Property:
                            // Through MapPathParameter, a name that differs only by case from an
                            // earlier one updates that entry instead of adding a new one.
                            MapPathParameter(pathParamNames[i], pathParamMappedTos[i]);
                            break;
                    }
                }
            }
            // Authentication
            if (configuration.TryGetValue("AuthType", out long authType))
            {
                AuthenticationType = (AuthenticationType)authType;
                switch (AuthenticationType)
                {
                    case Meldanix.Workflow.Tasks.Actions.CallRestAPI.AuthenticationType.Basic:
                        if (configuration.TryGetValue("BasicAuthUserPropertyName", out string basicAuthUserName))
                        {
                            BasicAuthUserNamePropertyName = basicAuthUserName;
                        }
                        if (configuration.TryGetValue("BasicAuthPassPropertyName", out string basicAuthPassword))
                        {
                            BasicAuthPasswordPropertyName = basicAuthPassword;
                        }
                        break;
                    case Meldanix.Workflow.Tasks.Actions.CallRestAPI.AuthenticationType.ApiKey:
                        if (configuration.TryGetValue("ApiKeyAuthFormat", out long apiKeyAuthFormat))
                        {
                            ApiKeyAuthFormat = (ApiKeyAuthFormat)apiKeyAuthFormat;
                        }
                        if (configuration.TryGetValue("ApiKeyAuthKey", out string apiKeyAuthKey))
                        {
                            ApiKeyAuthKey = apiKeyAuthKey;
                        }
                        if (configuration.TryGetValue("ApiKeyAuthValue", out string apiKeyAuthValue))
                        {
                            ApiKeyAuthValue = apiKeyAuthValue;
                        }
                        break;
                    case Meldanix.Workflow.Tasks.Actions.CallRestAPI.AuthenticationType.Bearer:
                        if (configuration.TryGetValue("BearerAuthTokenPropertyName", out string bearerAuthTokenPropertyName))
                        {
                            BearerAuthTokenPropertyName = bearerAuthTokenPropertyName;
                        }
                        break;
                    case Meldanix.Workflow.Tasks.Actions.CallRestAPI.AuthenticationType.Cookie:
                        if (configuration.TryGetValue("CookieAuthName", out string cookieName))
                        {
                            CookieAuthName = cookieName;
                        }
                        if (configuration.TryGetValue("CookieAuthValuePropertyName", out string cookieValue))
                        {
                            CookieAuthValuePropertyName = cookieValue;
                        }
                        break;
                }
            }
            // Headers are appended to the existing lists, not replacing them. Entries already
            // present stay in front of the converted ones.
            if (configuration.TryGetValue("ReqHeaderNames", out string[] reqHeaderNames) &&
                configuration.TryGetValue("ReqHeaderMapTypes", out long[] reqHeaderMapTypes) &&
                configuration.TryGetValue("ReqHeaderMappedTos", out string[] reqHeaderMappedTos) &&
                reqHeaderNames.Length == reqHeaderMapTypes.Length &&
                reqHeaderNames.Length == reqHeaderMappedTos.Length)
            {
                for (int i = 0; i < reqHeaderNames.Length; i++)
                {
                    AddRequestHeader(reqHeaderNames[i], (MappingType)reqHeaderMapTypes[i], reqHeaderMappedTos[i]);
                }
            }
            // Appended in the same way as request headers, with the same all-or-nothing length
            // check.
            if (configuration.TryGetValue("RespHeaderNames", out string[] respHeaderNames) &&
                configuration.TryGetValue("RespHeaderMapTypes", out long[] respHeaderMapTypes) &&
                configuration.TryGetValue("RespHeaderMappedTos", out string[] respHeaderMappedTos) &&
                respHeaderNames.Length == respHeaderMapTypes.Length &&
                respHeaderNames.Length == respHeaderMappedTos.Length)
            {
                for (int i = 0; i < respHeaderNames.Length; i++)
                {
                    AddResponseHeader(respHeaderNames[i], (MappingType)respHeaderMapTypes[i], respHeaderMappedTos[i]);
                }
            }
            if (configuration.TryGetValue("SetPropToStatusCode", out bool setPropertyToStatusCode))
            {
                SetPropertyToStatusCode = setPropertyToStatusCode;
            }
            if (configuration.TryGetValue("StatusCodePropName", out string statusCodePropertyName))
            {
                StatusCodePropertyName = statusCodePropertyName;
            }
            if (configuration.TryGetValue("BreakProcOnFail", out bool breakOnFail))
            {
                BreakProcessingOnFailure = breakOnFail;
            }
            if (configuration.TryGetValue("AllowCookies", out bool allowCookies))
            {
                AllowCookies = allowCookies;
            }
            if (configuration.TryGetValue("OverrideRequestTimeout", out bool overrideRequestTimeout))
            {
                OverrideRequestTimeout = overrideRequestTimeout;
            }
            if (configuration.TryGetValue("RequestTimeOut", out long requestTimeOut))
            {
                // The long from the configuration is narrowed to int before going through the
                // property setter.
                RequestTimeOut = (int)requestTimeOut;
            }
            // Assigned straight to the field, so this change does not go through SetField.
            _configXml = configuration.CompressedXml;
        }

        /// <summary>
        /// Get a <see cref="ReadOnlyTaskConfiguration"/> instance based on this <see cref="TaskConfiguration"/>.
        /// </summary>
        /// <returns></returns>
        public ReadOnlyTaskConfiguration AsReadOnlyTaskConfiguration()
        {
            // Wraps this instance in a ReadOnlyTaskConfiguration.
            return new ReadOnlyTaskConfiguration(this);
        }

        /// <summary>
        /// Defines constants used for getting and setting task type configuration values.
        /// </summary>
        public static class TaskConfigurationConstants
        {
            /// <summary>
            /// Enum for the HTTP request verb.
            /// </summary>
            public const string Verb = "Verb";
            /// <summary>
            /// String for the Base URL.
            /// </summary>
            public const string BaseUrl = "BaseUrl";
            /// <summary>
            /// Boolean for whether the base URL is taken from a property.
            /// </summary>
            public const string IsBaseUrlFromProperty = "IsBaseUrlFromProperty";
            /// <summary>
            /// String for base URL property name.
            /// </summary>
            public const string BaseUrlPropertyName = "BaseUrlPropertyName";
            /// <summary>
            /// String for the URL path.
            /// </summary>
            public const string Path = "Path";
            /// <summary>
            /// String array for the path parameter names.
            /// </summary>
            public const string PathParameterNames = "PathParamNames";
            /// <summary>
            /// Enum array for the path parameter types.
            /// </summary>
            public const string PathParameterMapTypes = "PathParamMapTypes";
            /// <summary>
            /// String array for the path parameter mappings.
            /// </summary>
            public const string PathParameterMappedTos = "PathParamMappedTos";
            /// <summary>
            /// Enum for the authentication type.
            /// </summary>
            public const string AuthenticationType = "AuthType";
            /// <summary>
            /// String for the basic authentication username.
            /// </summary>
            public const string BasicAuthUserNamePropertyName = "BasicAuthUserPropertyName";
            /// <summary>
            /// String for the basic authentication password.
            /// </summary>
            public const string BasicAuthPasswordPropertyName = "BasicAuthPassPropertyName";
            /// <summary>
            /// Enum for the API key authentication format.
            /// </summary>
            public const string ApiKeyAuthFormat = "ApiKeyAuthFormat";
            /// <summary>
            /// String for the API key authentication key.
            /// </summary>
            public const string ApiKeyAuthKey = "ApiKeyAuthKey";
            /// <summary>
            /// String for the value of the API key authorization.
            /// </summary>
            public const string ApiKeyAuthValue = "ApiKeyAuthValue";
            /// <summary>
            /// String for the bearer authentication token property name.
            /// </summary>
            public const string BearerAuthTokenPropertyName = "BearerAuthTokenPropertyName";
            /// <summary>
            /// String for the cookie authentication name.
            /// </summary>
            public const string CookieAuthName = "CookieAuthName";
            /// <summary>
            /// String for the cookie authentication property name.
            /// </summary>
            public const string CookieAuthValuePropertyName = "CookieAuthValuePropertyName";
            /// <summary>
            /// String array for the request header names.
            /// </summary>
            public const string RequestHeaderNames = "ReqHeaderNames";
            /// <summary>
            /// Enum array for the request header name types.
            /// </summary>
            public const string RequestHeaderMapTypes = "ReqHeaderMapTypes";
            /// <summary>
            /// String array for the request header mappings.
            /// </summary>
            public const string RequestHeaderMappedTos = "ReqHeaderMappedTos";
            /// <summary>
            /// String array for the response header names.
            /// </summary>
            public const string ResponseHeaderNames = "RespHeaderNames";
            /// <summary>
            /// Enum array for the response header map types.
            /// </summary>
            public const string ResponseHeaderMapTypes = "RespHeaderMapTypes";
            /// <summary>
            /// String array for the response header mappings.
            /// </summary>
            public const string ResponseHeaderMappedTos = "RespHeaderMappedTos";
            /// <summary>
            /// Boolean for whether to set the response status code to a property.
            /// </summary>
            public const string SetPropertyToStatusCode = "SetPropToStatusCode";
            /// <summary>
            /// String for the name of the property to set.
            /// </summary>
            public const string StatusCodePropertyName = "StatusCodePropName";
            /// <summary>
            /// Boolean for whether to break processing of the workflow on failure.
            /// </summary>
            public const string BreakProcessingOnFailure = "BreakProcOnFail";
            /// <summary>
            /// Boolean for whether to allow cookies on the HTTP request.
            /// </summary>
            public const string AllowCookies = "AllowCookies";
            /// <summary>
            /// Boolean for whether to override the request timeout.
            /// </summary>
            public const string OverrideRequestTimeOut = "OverrideRequestTimeout";
            /// <summary>
            /// String for the request timeout value.
            /// </summary>
            public const string RequestTimeOut = "RequestTimeOut";
        }
    }
}
