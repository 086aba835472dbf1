/*
 * Presents a CallRestAPI task's settings as bindable properties backed by a key/value
 * ITaskConfiguration store. Each scalar property reads and writes its own key, substitutes a
 * default when the key is absent, and raises PropertyChanged. Path parameters, request headers and
 * response headers are held as observable collections of view models and persisted as three
 * index-aligned arrays each: names, mapping types as longs, and mapped-to strings. Setting Path
 * re-extracts parameter names from the path text and reuses earlier view models by name, so
 * mappings survive edits. The constructor rebuilds parameters from Path before applying stored
 * mappings, under a counter that blocks write-back meanwhile.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using System.Xml;
using Meldanix.Common.Core.Repository;
using Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.CallRestAPI.Xml;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Actions.CallRestAPI;
using Meldanix.Workflow.Tasks.Actions.CallRestAPI.Xml;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.CallRestAPI
{
    /// <summary>
    /// Two-way adapter: bindings use the public properties and observable collections, while code
    /// holding it as ICallRestApiTaskConfiguration sees the explicit members, which turn the view
    /// models into plain snapshot objects.
    /// </summary>
    public class ConfigurationViewModel : ICallRestApiTaskConfiguration, INotifyPropertyChanged
    {
        #region Fields

        /// <summary>
        /// Handed to every path-parameter and header view model created here and to each
        /// XmlConfigurationBuilder.
        /// </summary>
        private readonly IRepository _repository;
        /// <summary>
        /// Sole backing store for all scalar settings; getters read it on every call rather than
        /// keeping copies, so they reflect its current content.
        /// </summary>
        private readonly ITaskConfiguration _configuration;
        /// <summary>
        /// Nesting counter: while above zero, PathParametersVM2TaskConfiguration returns without
        /// writing. Changed only through SuppressPathParamTaskConfigChangesDisposable, using
        /// Interlocked.
        /// </summary>
        private int _suppressPathParamTaskConfigChanges;

        #endregion Fields

        #region Properties

        public string Verb
        {
            // Returns the enum member's name upper-cased, e.g. a stored GET gives "GET"; a stored
            // number matching no member comes back as its digits.
            get => Convert.ToString(RawVerb).ToUpperInvariant();
            set
            {
                // Parsing ignores case and also accepts numeric text, so "get" selects GET; a
                // string naming no member is dropped silently, leaving the stored verb unchanged
                // and raising no event.
                if (Enum.TryParse(value, /* ignoreCase: */ true, out HttpVerbs verbs))
                {
                    RawVerb = verbs;
                    // RawVerb's setter has already raised Verb, so listeners receive this
                    // notification a second time.
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Verb)));
                }
            }
        }

        /// <summary>
        /// Interface consumers get the enum itself rather than the upper-cased text.
        /// </summary>
        HttpVerbs ICallRestApiTaskConfiguration.Verb => RawVerb;

        public HttpVerbs RawVerb
        {
            get
            {
                var retVal = HttpVerbs.GET; // Default to GET.
                // The verb is stored as a long under "Verb"; when TryGetValue fails, GET is used.
                if (_configuration.TryGetValue<long>("Verb", out var iVal))
                {
                    // The cast is not checked against defined members, so any stored number passes
                    // through.
                    retVal = (HttpVerbs) iVal;
                }
                return retVal;
            }
            set
            {
                // Stored as long to match the type the getter asks TryGetValue for.
                _configuration["Verb"] = (long) value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(RawVerb)));
                // Both names are raised because Verb is derived from RawVerb.
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Verb)));
            }
        }

        public string BaseUrl
        {
            // A null entry reads as an empty string, never null; the other string properties
            // follow the same rule.
            get => _configuration["BaseUrl"]?.ToString() ?? string.Empty;
            set
            {
                _configuration["BaseUrl"] = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(BaseUrl)));
            }
        }

        /// <summary>
        /// When true and BaseUrlPropertyName is not blank, GetMappedKeywordsAndPropertyNames
        /// reports that name.
        /// </summary>
        public bool IsBaseUrlFromProperty
        {
            get
            {
                if (_configuration.TryGetValue<bool>("IsBaseUrlFromProperty", out var bVal))
                {
                    return bVal;
                }

                return false;
            }
            set
            {
                _configuration["IsBaseUrlFromProperty"] = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(IsBaseUrlFromProperty)));
            }
        }

        public string BaseUrlPropertyName
        {
            get => _configuration["BaseUrlPropertyName"]?.ToString() ?? string.Empty;
            set
            {
                _configuration["BaseUrlPropertyName"] = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(BaseUrlPropertyName)));
            }
        }

        public string Path
        {
            get => _configuration["Path"]?.ToString() ?? string.Empty;
            set
            {
                _configuration["Path"] = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Path)));
                // Runs after the event, rebuilding PathParameters and, unless suppressed,
                // rewriting the stored parameter arrays.
                UpdatePathParameters(value);
            }
        }

        /// <summary>
        /// Holds view models of parameters that dropped out of Path, keyed case-insensitively, so
        /// retyping the same name brings back the earlier view model and its mapping. Entries are
        /// added or overwritten but never removed.
        /// </summary>
        private readonly Dictionary<string, PathParameterViewModel> _name2CachedParameterMap =
            new Dictionary<string, PathParameterViewModel>(StringComparer.InvariantCultureIgnoreCase);

        private System.Collections.ObjectModel.ObservableCollection<PathParameterViewModel> _pathParameters =
            new System.Collections.ObjectModel.ObservableCollection<PathParameterViewModel>();

        public System.Collections.ObjectModel.ObservableCollection<PathParameterViewModel> PathParameters =>
            _pathParameters;

        /// <summary>
        /// Builds a new list on every access, so callers get a snapshot that later edits to the
        /// collection do not change.
        /// </summary>
        IReadOnlyList<PathParameter> ICallRestApiTaskConfiguration.PathParameters => new List<PathParameter>(
            _pathParameters.Select(
                o => new PathParameter(o.Name, (MappingType) o.MappingType, o.KeywordTypeID, o.PropertyName)));

        public AuthenticationType AuthenticationType
        {
            get
            {
                // Stored as long under "AuthType"; None when absent.
                if (_configuration.TryGetValue<long>("AuthType", out var iVal))
                {
                    return (AuthenticationType) iVal;
                }

                return AuthenticationType.None;
            }
            set
            {
                _configuration["AuthType"] = (long) value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(AuthenticationType)));
            }
        }

        public string BasicAuthUserNamePropertyName
        {
            get => _configuration["BasicAuthUserPropertyName"]?.ToString() ?? string.Empty;
            set
            {
                _configuration["BasicAuthUserPropertyName"] = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(BasicAuthUserNamePropertyName)));
                // Editing either Basic credential name switches the scheme to Basic, after this
                // property's own notification; each auth-specific setter below switches to its own
                // scheme the same way.
                AuthenticationType = AuthenticationType.Basic;
            }
        }

        public string BasicAuthPasswordPropertyName
        {
            get => _configuration["BasicAuthPassPropertyName"]?.ToString() ?? string.Empty;
            set
            {
                _configuration["BasicAuthPassPropertyName"] = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(BasicAuthPasswordPropertyName)));
                AuthenticationType = AuthenticationType.Basic;
            }
        }

        public ApiKeyAuthFormat ApiKeyAuthFormat
        {
            get
            {
                var enumVal = ApiKeyAuthFormat.Header;
                if (_configuration.TryGetValue<long>("ApiKeyAuthFormat", out var lVal))
                {
                    enumVal = (ApiKeyAuthFormat) lVal;
                }

                return enumVal;
            }
            set
            {
                // Unlike the other auth setters, an unchanged value returns here, so it neither
                // rewrites the store nor switches the scheme to ApiKey.
                if (ApiKeyAuthFormat == value)
                {
                    return;
                }
                _configuration["ApiKeyAuthFormat"] = (long) value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(ApiKeyAuthFormat)));
                AuthenticationType = AuthenticationType.ApiKey;
            }
        }

        public string ApiKeyAuthName
        {
            get => _configuration["ApiKeyAuthKey"]?.ToString() ?? string.Empty;
            set
            {
                _configuration["ApiKeyAuthKey"] = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(ApiKeyAuthName)));
                AuthenticationType = AuthenticationType.ApiKey;
            }
        }

        public string ApiKeyAuthValue
        {
            get => _configuration["ApiKeyAuthValue"]?.ToString() ?? string.Empty;
            set
            {
                _configuration["ApiKeyAuthValue"] = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(ApiKeyAuthValue)));
                // GetMappedKeywordsAndPropertyNames reports nothing for the ApiKey scheme, so
                // neither this value nor ApiKeyAuthName appears there.
                AuthenticationType = AuthenticationType.ApiKey;
            }
        }

        public string BearerAuthTokenPropertyName
        {
            get => _configuration["BearerAuthTokenPropertyName"]?.ToString() ?? string.Empty;
            set
            {
                _configuration["BearerAuthTokenPropertyName"] = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(BearerAuthTokenPropertyName)));
                AuthenticationType = AuthenticationType.Bearer;
            }
        }

        public string CookieAuthName
        {
            get => _configuration["CookieAuthName"]?.ToString() ?? string.Empty;
            set
            {
                _configuration["CookieAuthName"] = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(CookieAuthName)));
                AuthenticationType = AuthenticationType.Cookie;
            }
        }

        public string CookieAuthValuePropertyName
        {
            get => _configuration["CookieAuthValuePropertyName"]?.ToString() ?? string.Empty;
            set
            {
                _configuration["CookieAuthValuePropertyName"] = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(CookieAuthValuePropertyName)));
                // For the Cookie scheme only this property name, not CookieAuthName, is reported
                // by GetMappedKeywordsAndPropertyNames.
                AuthenticationType = AuthenticationType.Cookie;
            }
        }

        private System.Collections.ObjectModel.ObservableCollection<HeaderViewModel> _requestHeaders =
            new System.Collections.ObjectModel.ObservableCollection<HeaderViewModel>();

        /// <summary>
        /// Filled by the constructor from stored arrays; each view model is given
        /// RequestHeadersVM2TaskConfiguration as its update callback.
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<HeaderViewModel> RequestHeaders => _requestHeaders;

        /// <summary>
        /// Snapshot like PathParameters, carrying ConstantValue as well.
        /// </summary>
        IReadOnlyList<Header> ICallRestApiTaskConfiguration.RequestHeaders => new List<Header>(
            _requestHeaders.Select(o => new Header(o.Name, (MappingType) o.MappingType, o.KeywordTypeID, o.PropertyName,
                                                   o.ConstantValue)));

        private System.Collections.ObjectModel.ObservableCollection<HeaderViewModel> _responseHeaders =
            new System.Collections.ObjectModel.ObservableCollection<HeaderViewModel>();

        public System.Collections.ObjectModel.ObservableCollection<HeaderViewModel> ResponseHeaders =>
            _responseHeaders;

        /// <summary>
        /// Same snapshot conversion for response headers.
        /// </summary>
        IReadOnlyList<Header> ICallRestApiTaskConfiguration.ResponseHeaders => new List<Header>(
            _responseHeaders.Select(o => new Header(o.Name, (MappingType) o.MappingType, o.KeywordTypeID,
                                                    o.PropertyName, o.ConstantValue)));

        public bool SetPropertyToStatusCode
        {
            get
            {
                if (_configuration.TryGetValue<bool>("SetPropToStatusCode", out var bVal))
                {
                    return bVal;
                }

                return false;
            }
            set
            {
                _configuration["SetPropToStatusCode"] = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(SetPropertyToStatusCode)));
            }
        }

        public string StatusCodePropertyName
        {
            get => _configuration["StatusCodePropName"]?.ToString() ?? string.Empty;
            set
            {
                _configuration["StatusCodePropName"] = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(StatusCodePropertyName)));
            }
        }

        /// <summary>
        /// Passes XmlConfigurationBuilder.DefaultXml to GetXmlDocument; every schema property below
        /// goes through this.
        /// </summary>
        public XmlDocument Xml => _configuration.GetXmlDocument(XmlConfigurationBuilder.DefaultXml);

        public bool BreakProcessingOnFailure
        {
            get
            {
                if (_configuration.TryGetValue<bool>("BreakProcOnFail", out var bVal))
                {
                    return bVal;
                }

                return false;
            }
            set
            {
                _configuration["BreakProcOnFail"] = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(BreakProcessingOnFailure)));
            }
        }

        public bool AllowCookies
        {
            get
            {
                if (_configuration.TryGetValue<bool>("AllowCookies", out var bVal))
                {
                    return bVal;
                }

                return false;
            }
            set
            {
                _configuration["AllowCookies"] = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(AllowCookies)));
            }
        }

        public bool OverrideRequestTimeOut
        {
            get
            {
                if (_configuration.TryGetValue<bool>("OverrideRequestTimeout", out var bVal))
                {
                    return bVal;
                }

                return false;
            }
            set
            {
                _configuration["OverrideRequestTimeout"] = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(OverrideRequestTimeOut)));
            }
        }

        public int RequestTimeOut
        {
            get
            {
                if (_configuration.TryGetValue<long>("RequestTimeOut", out var iVal))
                {
                    // Stored as long; the narrowing cast is unchecked by default, so a value
                    // beyond int range wraps rather than throwing.
                    return (int) iVal;
                }

                // 30 is used when no timeout has been stored.
                return 30;
            }
            set
            {
                _configuration["RequestTimeOut"] = (long) value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(RequestTimeOut)));
            }
        }

        /// <summary>
        /// Each access constructs a new XmlConfigurationBuilder over Xml, so repeated reads re-read
        /// the stored document and share no builder between calls.
        /// </summary>
        public ISchemaObject RootRequestObject => GetXmlConfigurationBuilder().RootRequestObject;

        /// <summary>The request body schema: the root request object.</summary>
        public ISchemaObject RequestSchema => RootRequestObject;

        public IReadOnlyList<ISchemaResponse> Responses => GetXmlConfigurationBuilder().Responses;

        public ISchemaResponse DefaultResponse => GetXmlConfigurationBuilder().DefaultResponse;

        #endregion Properties

        #region Constructor

        public ConfigurationViewModel(IRepository repository, ITaskConfiguration configuration)
        {
            _repository = repository;
            _configuration = configuration;

            // Order matters: UpdatePathParameters first creates one view model per name found in
            // Path, and only then can TaskConfiguration2PathParametersVM apply stored mappings,
            // since it updates existing view models and never creates any. The scope keeps
            // PathParametersVM2TaskConfiguration from writing meanwhile; without it, the stored
            // arrays would be rewritten from the fresh view models before the saved mappings are
            // read.
            using (var _ = new SuppressPathParamTaskConfigChangesDisposable(this))
            {
                UpdatePathParameters(Path);
                TaskConfiguration2PathParametersVM();
            }

            // Headers load outside the scope because the counter affects only path parameters.
            TaskConfiguration2RequestHeadersVM();
            TaskConfiguration2ResponseHeadersVM();
        }

        #endregion Constructor

        #region Methods

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Reconciles PathParameters with the names in path: keeps existing view models, adds
        /// missing names (from the cache when possible), moves vanished ones into the cache, then
        /// persists.
        /// </summary>
        private void UpdatePathParameters(string path)
        {
            // Each regex match longer than two characters loses its first and last character, e.g.
            // a four-character match yields its middle two; blank results are dropped and the set
            // is case-insensitive, so names differing only in case count once.
            var paramNames = new HashSet<string>(
                TaskConfiguration.PathParameterRegex.Matches(path)
                                 .OfType<Match>()
                                 .Where(o => o.Length > 2)
                                 .Select(o => o.Value.Substring(1, o.Value.Length - 2))
                                 .Where(o => !string.IsNullOrWhiteSpace(o)),
                StringComparer.InvariantCultureIgnoreCase);
            // With no names the collection is emptied and the method returns before both the
            // caching step and the write-back, so those view models are not cached and the stored
            // arrays keep their previous content.
            if (paramNames.Count == 0)
            {
                _pathParameters.Clear();
                return;
            }

            // Index of the current view models by name; it also receives each added item, so its
            // keys end up covering old and new parameters.
            var cachedParametersByName = _pathParameters.ToDictionary(
                o => o.Name, o => o, StringComparer.InvariantCultureIgnoreCase);
            foreach (var paramName in paramNames)
            {
                // Already present: keep the existing view model and its mapping.
                if (cachedParametersByName.ContainsKey(paramName))
                {
                    continue;
                }

                // A name seen earlier reuses its cached view model and so its mapping; otherwise a
                // new view model is created.
                if (!_name2CachedParameterMap.TryGetValue(paramName, out var item))
                {
                    item = new PathParameterViewModel(this, _repository, paramName);
                }

                cachedParametersByName.Add(paramName, item);
                _pathParameters.Add(item);
            }

            // Keys not in the new name set belong to parameters no longer in Path.
            foreach (var name in cachedParametersByName.Keys.Except(paramNames)
                                                       .ToArray())
            {
                if (!cachedParametersByName.TryGetValue(name, out var parameterVM))
                {
                    continue;
                }

                // Cached before removal so its mapping can be restored if the name returns.
                _name2CachedParameterMap[name] = parameterVM; // Cache it.
                _pathParameters.Remove(parameterVM);
            }

            // Persists the reconciled list; returns early while the constructor's suppression
            // scope is open.
            PathParametersVM2TaskConfiguration();
        }

        /// <summary>
        /// Writes only mapped parameters as three arrays aligned by index. Example: "id" mapped to
        /// keyword 12 and unmapped "page" give names ["id"], mapping types [Keyword as long] and
        /// mapped-tos ["12"].
        /// </summary>
        internal void PathParametersVM2TaskConfiguration()
        {
            if (_suppressPathParamTaskConfigChanges > 0)
            {
                return;
            }

            var pathParameterVMs = PathParameters.Where(o => o.MappingType != MappingType.None)
                                                 .ToArray();
            var names = new string[pathParameterVMs.Length];
            var mappingTypes = new long[pathParameterVMs.Length];
            var mappedTos = new string[pathParameterVMs.Length];
            for (var i = 0; i < pathParameterVMs.Length; i++)
            {
                var parameterVM = pathParameterVMs[i];
                names[i] = parameterVM.Name;
                mappingTypes[i] = (long) parameterVM.MappingType;
                switch (parameterVM.MappingType)
                {
                    case MappingType.Keyword:
                        // Keyword IDs are stored as invariant-culture text so
                        // TaskConfiguration2PathParametersVM parses them back identically.
                        mappedTos[i] = Convert.ToString(parameterVM.KeywordTypeID,
                                                        System.Globalization.CultureInfo.InvariantCulture);
                        break;

                    case MappingType.Property:
                        mappedTos[i] = parameterVM.PropertyName;
                        break;

                    default:
                        // Any other mapping type stores an empty target.
                        mappedTos[i] = string.Empty;
                        break;
                }
            }

            _configuration.Set("PathParamNames", names);
            _configuration.Set("PathParamMapTypes", mappingTypes);
            _configuration.Set("PathParamMappedTos", mappedTos);
        }

        /// <summary>
        /// Applies stored mappings to the view models already in PathParameters; it never adds any,
        /// so UpdatePathParameters must run first.
        /// </summary>
        private void TaskConfiguration2PathParametersVM()
        {
            // Nothing changes unless all three arrays exist, are non-empty and have equal length,
            // so a partial or mismatched set is ignored as a whole.
            if (!_configuration.TryGetValue<string[]>("PathParamNames", out var names))
            {
                return;
            }

            if (names.Length == 0)
            {
                return;
            }

            if (!_configuration.TryGetValue<long[]>("PathParamMapTypes", out var mappingTypes))
            {
                return;
            }

            if (!_configuration.TryGetValue<string[]>("PathParamMappedTos", out var mappedTos))
            {
                return;
            }

            if (!(names.Length == mappingTypes.Length && names.Length == mappedTos.Length))
            {
                return;
            }

            for (var i = 0; i < names.Length; i++)
            {
                // Stored names match case-insensitively; a stored name no longer in Path finds no
                // view model and its mapping is skipped.
                var parameterVM = PathParameters.FirstOrDefault(
                    o => string.Equals(o.Name, names[i], StringComparison.InvariantCultureIgnoreCase));
                if (parameterVM != null)
                {
                    switch ((MappingType) mappingTypes[i])
                    {
                        case MappingType.Keyword:
                            // Parsed back with the invariant culture; text that is not a whole
                            // number makes Convert.ToInt64 throw.
                            parameterVM.MapToKeyword(
                                Convert.ToInt64(mappedTos[i], System.Globalization.CultureInfo.InvariantCulture));
                            break;

                        case MappingType.Property:
                            parameterVM.MapToProperty(mappedTos[i]);
                            break;

                        default:
                            // Any other stored type clears the view model's mapping.
                            parameterVM.ClearMapping();
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Passed as the update callback to every request header view model; rewrites the whole
        /// request header list.
        /// </summary>
        internal void RequestHeadersVM2TaskConfiguration()
        {
            HeadersVM2TaskConfiguration("ReqHeaderNames", "ReqHeaderMapTypes",
                                        "ReqHeaderMappedTos", RequestHeaders);
        }

        internal void ResponseHeadersVM2TaskConfiguration()
        {
            HeadersVM2TaskConfiguration("RespHeaderNames", "RespHeaderMapTypes",
                                        "RespHeaderMappedTos", ResponseHeaders);
        }

        /// <summary>
        /// Unlike the path-parameter writer, every header is written, mapped or not. A mapping type
        /// with no case here leaves its mapped-to slot null, and
        /// GetTaskConfigurationHeadersViewModels skips such entries on load.
        /// </summary>
        private void HeadersVM2TaskConfiguration(
            string propHeaderNames, string propHeaderMapTypes, string propHeaderMappedTos,
            IEnumerable<HeaderViewModel> headers)
        {
            var headerViewModels = headers.ToArray();
            var headerNames = new string[headerViewModels.Length];
            var headerMappingTypes = new long[headerViewModels.Length];
            var headerMappedTos = new string[headerViewModels.Length];
            for (var i = 0; i < headerViewModels.Length; i++)
            {
                var headerVM = headerViewModels[i];
                headerNames[i] = headerVM.Name;
                headerMappingTypes[i] = (long) headerVM.MappingType;
                switch (headerVM.MappingType)
                {
                    case MappingType.Keyword:
                        headerMappedTos[i] = Convert.ToString(headerVM.KeywordTypeID,
                                                              System.Globalization.CultureInfo.InvariantCulture);
                        break;

                    case MappingType.Property:
                        headerMappedTos[i] = headerVM.PropertyName;
                        break;

                    case MappingType.ConstantValue:
                        headerMappedTos[i] = headerVM.ConstantValue;
                        break;
                }
            }

            // Each call replaces all three arrays, so the store holds exactly the list passed in.
            _configuration.Set(propHeaderNames, headerNames);
            _configuration.Set(propHeaderMapTypes, headerMappingTypes);
            _configuration.Set(propHeaderMappedTos, headerMappedTos);
        }

        /// <summary>
        /// Runs once from the constructor and appends to RequestHeaders, which starts empty.
        /// </summary>
        private void TaskConfiguration2RequestHeadersVM()
        {
            var viewModels = GetTaskConfigurationHeadersViewModels(
                "ReqHeaderNames", "ReqHeaderMapTypes",
                "ReqHeaderMappedTos", () => RequestHeadersVM2TaskConfiguration());
            RequestHeaders.AddRange(viewModels);
        }

        private void TaskConfiguration2ResponseHeadersVM()
        {
            var viewModels = GetTaskConfigurationHeadersViewModels(
                "RespHeaderNames", "RespHeaderMapTypes",
                "RespHeaderMappedTos", () => ResponseHeadersVM2TaskConfiguration());
            ResponseHeaders.AddRange(viewModels);
        }

        /// <summary>
        /// Iterator: nothing is read from the store until the caller enumerates, and each
        /// enumeration rereads it and creates new view models. Yields nothing unless all three
        /// arrays exist, are non-empty and have equal length.
        /// </summary>
        private IEnumerable<HeaderViewModel> GetTaskConfigurationHeadersViewModels(
            string propHeaderNames, string propHeaderMapTypes, string propHeaderMappedTos,
            Action fnUpdateTaskConfiguration)
        {
            if (!_configuration.TryGetValue<string[]>(propHeaderNames, out var names))
            {
                yield break;
            }

            if (names.Length == 0)
            {
                yield break;
            }

            if (!_configuration.TryGetValue<long[]>(propHeaderMapTypes, out var mappingTypes))
            {
                yield break;
            }

            if (!_configuration.TryGetValue<string[]>(propHeaderMappedTos, out var mappedToList))
            {
                yield break;
            }

            if (!(names.Length == mappingTypes.Length && names.Length == mappedToList.Length))
            {
                yield break;
            }

            for (var i = 0; i < names.Length; i++)
            {
                // Each view model gets the callback that rewrites its own list, request or
                // response, in the store.
                var headerVM = new HeaderViewModel(this, _repository, fnUpdateTaskConfiguration)
                               {
                                   Name = names[i], MappingType = (MappingType) mappingTypes[i]
                               };
                var found = true;
                switch ((MappingType) mappingTypes[i])
                {
                    case MappingType.Keyword:
                        // Non-numeric keyword text throws when the sequence is enumerated.
                        headerVM.KeywordTypeID =
                            Convert.ToInt64(mappedToList[i], System.Globalization.CultureInfo.InvariantCulture);
                        break;

                    case MappingType.Property:
                        headerVM.PropertyName = mappedToList[i];
                        break;

                    case MappingType.ConstantValue:
                        headerVM.ConstantValue = mappedToList[i];
                        break;

                    default:
                        // Entries with any other mapping type are not yielded, so they are absent
                        // from the collection and from what the next header write stores.
                        found = false;
                        break;
                }

                if (found)
                {
                    yield return headerVM;
                }
            }
        }

        /// <summary>
        /// Collects every keyword type ID and property name the configuration refers to, across
        /// base URL, path parameters, authentication, both header lists and status code. Property
        /// names compare case-insensitively, so duplicates collapse.
        /// </summary>
        public void GetMappedKeywordsAndPropertyNames(
            out HashSet<long> keywordTypeIds, out HashSet<string> propertyNames)
        {
            keywordTypeIds = new HashSet<long>();
            propertyNames = new HashSet<string>(StringComparer.InvariantCultureIgnoreCase);
            // Base URL and status code names are added only when their flag is set and the name is
            // not blank; the authentication names below are added as stored, even when empty.
            if (IsBaseUrlFromProperty && !string.IsNullOrWhiteSpace(BaseUrlPropertyName))
            {
                propertyNames.Add(BaseUrlPropertyName);
            }

            foreach (var parameterVM in PathParameters)
            {
                switch (parameterVM.MappingType)
                {
                    case MappingType.Keyword:
                        keywordTypeIds.Add(parameterVM.KeywordTypeID);
                        break;

                    case MappingType.Property:
                        propertyNames.Add(parameterVM.PropertyName);
                        break;
                }
            }

            // Only the currently selected scheme contributes, so names left over from another
            // scheme are not reported; ApiKey and None add nothing.
            switch (AuthenticationType)
            {
                case AuthenticationType.Basic:
                    propertyNames.Add(BasicAuthUserNamePropertyName);
                    propertyNames.Add(BasicAuthPasswordPropertyName);
                    break;

                case AuthenticationType.Bearer:
                    propertyNames.Add(BearerAuthTokenPropertyName);
                    break;

                case AuthenticationType.Cookie:
                    propertyNames.Add(CookieAuthValuePropertyName);
                    break;
            }

            // Constant-value headers contribute nothing.
            foreach (var headerVM in RequestHeaders.Concat(ResponseHeaders))
            {
                switch (headerVM.MappingType)
                {
                    case MappingType.Keyword:
                        keywordTypeIds.Add(headerVM.KeywordTypeID);
                        break;

                    case MappingType.Property:
                        propertyNames.Add(headerVM.PropertyName);
                        break;
                }
            }

            if (SetPropertyToStatusCode && !string.IsNullOrWhiteSpace(StatusCodePropertyName))
            {
                propertyNames.Add(StatusCodePropertyName);
            }
        }

        /// <summary>
        /// The store's changed events stay suspended until the returned object is disposed or
        /// finalized.
        /// </summary>
        public IDisposable SuspendSchemaChangeNotifications()
        {
            return new SuppressSchemaChangeNotifications(_configuration);
        }

        #endregion Methods

        #region Property Help

        /// <summary>
        /// Increments the owner's counter on construction and decrements it once, from Dispose or,
        /// if Dispose is never called, from the finalizer; scopes may nest.
        /// </summary>
        private class SuppressPathParamTaskConfigChangesDisposable : IDisposable
        {
            public SuppressPathParamTaskConfigChangesDisposable(ConfigurationViewModel vm)
            {
                _vm = vm;
                Interlocked.Increment(ref vm._suppressPathParamTaskConfigChanges);
            }

            ~SuppressPathParamTaskConfigChangesDisposable()
            {
                Dispose(false);
            }

            public void Dispose()
            {
                Dispose(true);
                GC.SuppressFinalize(this);
            }

            private void Dispose(bool disposing)
            {
                // Keeps a repeated Dispose from decrementing twice and driving the counter below
                // the real nesting depth.
                if (_disposed)
                {
                    return;
                }

                _disposed = true;
                Interlocked.Decrement(ref _vm._suppressPathParamTaskConfigChanges);
            }

            private ConfigurationViewModel _vm;
            private bool _disposed;
        }

        /// <summary>
        /// Pairs SuspendChangedEventsFiring at construction with a single ResumeChangedEventsFiring
        /// on dispose or finalization.
        /// </summary>
        private class SuppressSchemaChangeNotifications : IDisposable
        {
            public SuppressSchemaChangeNotifications(ITaskConfiguration configuration)
            {
                _configuration = configuration;
                _configuration.SuspendChangedEventsFiring();
            }

            ~SuppressSchemaChangeNotifications()
            {
                Dispose(false);
            }

            public void Dispose()
            {
                Dispose(true);
                GC.SuppressFinalize(this);
            }

            private void Dispose(bool disposing)
            {
                if (_isDisposed)
                {
                    return;
                }

                // Resume runs before the flag is set, so if it throws the object stays undisposed
                // and a later Dispose tries again.
                _configuration.ResumeChangedEventsFiring();
                _isDisposed = true;
            }

            private readonly ITaskConfiguration _configuration;
            private bool _isDisposed = false;
        }

        #endregion Property Help

        #region CallRESTAPI XML Configuration support

        /// <summary>
        /// Returns the same shared array on every call.
        /// </summary>
        public static IEnumerable<Tuple<string, string>> GetStatusCodeAndDescriptions()
        {
            return _statusCodeAndDescriptions;
        }

        #endregion CallRESTAPI XML Configuration support

        #region Private methods

        /// <summary>
        /// GetString runs once per key, at type initialization, so descriptions are not fetched
        /// again afterward. The "2xx" and "4xx" entries carry an empty description.
        /// </summary>
        private static readonly IEnumerable<Tuple<string, string>> _statusCodeAndDescriptions =
            new[]
            {
                Tuple.Create("200", Localization.Strings.GetString("STR_OS_OK")),
                Tuple.Create("201", Localization.Strings.GetString("STR_OS_CREATED")),
                Tuple.Create("202", Localization.Strings.GetString("STR_OS_ACCEPTED")),
                Tuple.Create("204", Localization.Strings.GetString("STR_OS_NO_CONTENT")),
                Tuple.Create("2xx", String.Empty),
                Tuple.Create("400", Localization.Strings.GetString("STR_OS_BAD_REQUEST")),
                Tuple.Create("401", Localization.Strings.GetString("STR_OS_UNAUTHORIZED")),
                Tuple.Create("403", Localization.Strings.GetString("STR_OS_FORBIDDEN")),
                Tuple.Create("404", Localization.Strings.GetString("STR_OS_NOT_FOUND")),
                Tuple.Create("409", Localization.Strings.GetString("STR_OS_CONFLICT")),
                Tuple.Create("4xx", String.Empty),
            };

        /// <summary>
        /// A new builder per call over the Xml read at that moment; nothing is cached.
        /// </summary>
        private XmlConfigurationBuilder GetXmlConfigurationBuilder()
        {
            return new XmlConfigurationBuilder(Xml, _repository);
        }

        #endregion Private methods
    }
}
