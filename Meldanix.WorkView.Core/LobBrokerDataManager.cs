/*
 * Runs WorkView class and filter queries through a LOB broker, on top of XmlDataManagerBase. For a
 * class or filter it looks up the ILobInfo and gets a LOBExecutionInfo from the data source's
 * server cache. That object holds the parsed method XML, the operation and LOB data source names,
 * the broker location, and the request and response assemblies built from the broker's XSDs. The
 * base receives deep copies of the method XML. Execution builds the single input parameter,
 * serializes it, calls PerformOperation on a local or remote broker, and deserializes the reply
 * into the ReturnValue type. Because the cached info is shared across sessions, callers only ever
 * edit clones of its XML.
 */
using Meldanix.WorkView.Providers;
using Meldanix.WorkView.Services;
using Meldanix.WorkView.XmlDataMapping;
using Meldanix.Workflow.Providers;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Xml;
using Meldanix.Common.Core.WorkView;
using Meldanix.Core;
using Meldanix.WorkView.Fake;
using static Meldanix.Workflow.Tasks.Actions.CallWCFService.TaskConfiguration;
using Constants = Meldanix.Configuration.Repository.RepositoryConstants;

namespace Meldanix.WorkView.Core
{
    /// <summary>
    /// Lob broker implementation for a lob data manager.
    /// </summary>
    internal class LobBrokerDataManager : XmlDataManagerBase, ILobDataManager
    {
        private readonly ILegacyWorkView _legacyWorkView;
        private readonly ILobInfoProvider _lobInfoProvider;
        private readonly ISessionDiagnosticsHelper _loggingHelper;
        /// <summary>
        /// Passed into LOBExecutionInfo, which uses it to turn a service location ID into a broker
        /// address.
        /// </summary>
        private IWebServiceInfoProvider _webServiceInfoProvider;

        public LobBrokerDataManager(Meldanix.ISession session, IClass wvClass, ILobInfoProvider lobInfoProvider, IDataObjectHelper dataObjectHelper, ICompositeKeyService compositeKeyService, ILegacyWorkView legacyWorkView, IWebServiceInfoProvider webServiceInfoProvider) : base(session, wvClass, dataObjectHelper, compositeKeyService)
        {
            _legacyWorkView = legacyWorkView;
            _lobInfoProvider = lobInfoProvider;
            // Every use goes through ?. or a null check, so a null helper only silences logging.
            _loggingHelper = legacyWorkView.GetSessionDiagnosticsHelper(session, SessionLoggingType.LOB);
            _webServiceInfoProvider = webServiceInfoProvider;
        }

        protected override ISessionDiagnosticsHelper LoggingHelper
        {
            get { return _loggingHelper; }
        }

        /// <summary>
        /// Throws only when CanExecute fails. A missing ReturnValue node, or any exception inside
        /// the try, is logged and makes the method return null, so callers must handle null.
        /// </summary>
        private ExecutionResults ExecuteOperation(LOBExecutionInfo executionInfo, XmlDocument methodXml)
        {
            ExecutionResults results = null;
            TypeInfoAndValue methodOutputInfo = null;
            TypeInfoAndValue lobRequestInfo = null;
            executionInfo.LogIssues(LoggingHelper);

            if (!executionInfo.CanExecute())
            {
                LoggingHelper?.WriteToLog(1, () => "Critical execution settings missing.");
                throw new Exception(String.Format("Could not execute.  Execution settings missing."));
            }

            try
            {
                // Get the return value node.  All functionality is based on the return value node.
                XmlNode returnXml = methodXml.SelectSingleNode("/Method/ReturnValue");
                // Without /Method/ReturnValue there is no output type to deserialize into, so
                // nothing is sent to the broker.
                if (returnXml != null)
                {
                    WSTypeInfo outputTypeInfo = null;

                    // Grab any request parameter info.  We are going to assume that only one is possible since we aren't giving
                    // users a way to specify otherwise.
                    lobRequestInfo = GetRequestInfo(methodXml, executionInfo.RequestAssembly);

                    if (lobRequestInfo.TypeInfo != null && lobRequestInfo.Value != null)
                    {
                        LoggingHelper?.WriteToLog(3, () => string.Format("Executing operation {0} with request of:\r\n{1}", executionInfo.OperationName, _legacyWorkView.Lob_ConvertObjectToXml(lobRequestInfo.Value, lobRequestInfo.TypeInfo.Type)));
                    }
                    else
                    {
                        LoggingHelper?.WriteToLog(3, () => string.Format("Executing operation {0} with a null request.", executionInfo.OperationName));
                    }
                    // Converts the request even when its value is null; a method without an input
                    // parameter sends a null request.
                    string lobRequestXml = lobRequestInfo.TypeInfo != null ? _legacyWorkView.Lob_ConvertObjectToXml(lobRequestInfo.Value, lobRequestInfo.TypeInfo.Type) : null;
                    // Sends the LOB data source name from the method XML, not the session's data
                    // source. GetBrokerApi picks a remote broker when a server location is set,
                    // and the local broker otherwise.
                    string lobResponse = executionInfo.GetBrokerApi(_session).PerformOperation(executionInfo.LOBDataSourceName, executionInfo.OperationName, lobRequestXml);
                  
                    if (!string.IsNullOrEmpty(lobResponse))
                    {
                        LoggingHelper?.WriteToLog(3, () => string.Format("Received response for operation {0} of:\r\n{1}", executionInfo.OperationName, lobResponse));
                    }
                    else
                    {
                        LoggingHelper?.WriteToLog(3, () => string.Format("Received a null response response for operation {0}.", executionInfo.OperationName));
                    }
                    // The output type is resolved from the ReturnValue node against the response
                    // assembly. A failure here or in the conversion below is caught, and the
                    // method returns null.
                    outputTypeInfo = XmlMappingUtility.GetTypeInfo(executionInfo.ResponseAssembly, returnXml, "out");
                    object result = _legacyWorkView.Lob_ConvertXmlToObject(lobResponse, outputTypeInfo.Type);
                    methodOutputInfo = new TypeInfoAndValue(outputTypeInfo, result);

                    results = new ExecutionResults();
                    // ParameterInfo always holds exactly one entry, the request info, even when
                    // its type info is null.
                    results.ParameterInfo = EnumerableUtils.AsEnumerable(lobRequestInfo);
                    results.MethodResults = methodOutputInfo;
                }
                else
                {
                    LoggingHelper?.WriteToLog(1, () => "Could not find return value node.  Exiting process.");
                }
            }
            catch (Exception e)
            {
                LoggingHelper?.WriteToLog(1, () => e.Message);
            }
            return results;
        }

        private class LOBExecutionInfo
        {
            /// <summary>
            /// Set once by InitializeConfig. When it is false, CanExecute returns false, and
            /// ExecuteOperation throws.
            /// </summary>
            private bool _assembliesLoaded;
            private XmlDocument _configuredMethod;
            private ISessionDiagnosticsHelper _loggingHelper;

            /// <summary>
            /// One static lock for all data sources. It only serializes the creation of entries
            /// that are missing from the cache.
            /// </summary>
            private static readonly object _lock = new object();
            private readonly IWebServiceInfoProvider _webServiceInfoProvider;

            /// <summary>
            /// Uses double-checked lookup: a lock-free cache read first, then a second read under
            /// the lock, so one thread builds each entry. For info ID 42 the key is
            /// "WVLOBConfig_42" in the WVRuntimeLOBCache map of that data source's cache. The
            /// cached instance keeps the logging helper and provider of the caller that created it.
            /// </summary>
            public static LOBExecutionInfo GetSettingsForInfo(ISession session, ILobInfo info,  ISessionDiagnosticsHelper loggingHelper, IWebServiceInfoProvider webServiceInfoProvider)
            {
                LOBExecutionInfo returnInfo;
                string datasourceName = session.DataSourceName;

                if (!TryGetCachedConfig(datasourceName, info.ID, out returnInfo))
                {
                    lock (_lock)
                    {
                        if (!TryGetCachedConfig(datasourceName, info.ID, out returnInfo))
                        {
                            returnInfo = new LOBExecutionInfo(datasourceName, info, loggingHelper, webServiceInfoProvider);
                            // Initialization runs before the entry is cached. A failed assembly
                            // load is cached too, so CanExecute stays false for that entry.
                            returnInfo.InitializeConfig(session);
                            SetCachedConfig(datasourceName, info.ID, returnInfo);
                        }
                    }
                }
                return returnInfo;
            }

            private static bool TryGetCachedConfig(string datasourceName, long configID,
                out LOBExecutionInfo cachedSettings)
            {
                string memberKey = String.Format("WVLOBConfig_{0}", configID);
                ServerCache cache = Globals.GetCache(datasourceName);
                CacheMap cacheMap = null;

                // Returns false when the map does not exist yet, or when it has no entry for the
                // key.
                if (cache.TryGetItem<CacheMap>(CacheKey.WVRuntimeLOBCache, out cacheMap))
                {
                     cacheMap.TryGetValue(memberKey, out cachedSettings);
                    return cachedSettings != null;
                }
                cachedSettings = null;
                return false;
            }


            private static void SetCachedConfig(string datasourceName, long configID, LOBExecutionInfo settingsToCache)
            {
                string memberKey = String.Format("WVLOBConfig_{0}", configID);
                ServerCache cache = Globals.GetCache(datasourceName);
                CacheMap cacheMap = null;

                // Creates the map with its first entry when it is missing. Otherwise TryAdd leaves
                // an existing entry for the key untouched.
                if (!cache.TryGetItem<CacheMap>(CacheKey.WVRuntimeLOBCache, out cacheMap))
                {
                    cacheMap = new CacheMap();
                    cacheMap.Add(memberKey, settingsToCache);
                    cache.AddItem(CacheKey.WVRuntimeLOBCache, cacheMap);
                    return;
                }
                cacheMap.TryAdd(memberKey, settingsToCache);
            }

            private LOBExecutionInfo(string dataSourceName, ILobInfo lobInfo,   ISessionDiagnosticsHelper loggingHelper,
                IWebServiceInfoProvider webServiceInfoProvider)
            {
                _configuredMethod = new XmlDocument();
                _configuredMethod.XmlResolver = null;
                // Parses the stored configuration with the XmlResolver disabled.
                Meldanix.SecureXmlDocument.SecureLoadXml(_configuredMethod, lobInfo.GetConfigurationXMLString());
                _loggingHelper = loggingHelper;
                _webServiceInfoProvider = webServiceInfoProvider;
                // Must run after _webServiceInfoProvider is assigned, because resolving a service
                // location ID uses it.
                LOBServerLocation = ResolveServiceLocationString(dataSourceName, _configuredMethod);

                XmlNode opName = _configuredMethod.SelectSingleNode("/Method/@name");
                if (opName != null)
                    OperationName = opName.InnerText;

                // Missing name or datasourceName attributes leave the properties null. LogIssues
                // reports them and CanExecute rejects them.
                opName = _configuredMethod.SelectSingleNode("/Method/@datasourceName");
                if (opName != null)
                    LOBDataSourceName = opName.Value;
            }

            public void InitializeConfig(ISession session)
            {
                // Fetches the XSDs from the same broker that later executes the operation.
                _assembliesLoaded = TryGetAssemblyForSettings(GetBrokerApi(session));
                if (_assembliesLoaded)
                {
                    // Rewrites type names in the cached document, so every clone from
                    // GetUpdatedMethodDoc carries the full type names.
                    UpdateTypeNamespaces(_configuredMethod, RequestAssembly);
                }
                else
                {
                    _loggingHelper?.WriteToLog(1, () => string.Format("Failed to load assemblies for Datasource: {0} Operation {1}", LOBDataSourceName, OperationName));
                }
            }

            public Integrations.ILOBBrokerAPI GetBrokerApi(ISession session)
            {
                // An empty location, which ResolveServiceLocationString returns when nothing
                // resolves, selects the local broker.
                if (!string.IsNullOrWhiteSpace(LOBServerLocation))
                    return Integrations.Messaging.LOBBroker.LOBBrokerAPIFactory.GetRemoteLOBBrokerWithExistingSession(LOBServerLocation, session);

                return Integrations.Messaging.LOBBroker.LOBBrokerAPIFactory.GetLocalLOBBroker();
            }

            public XmlDocument GetUpdatedMethodDoc()
            {
                // Hands out a deep copy, so changes callers make to the method XML never reach the
                // shared cached document.
                return (XmlDocument)_configuredMethod.CloneNode(true);
            }

            /// <summary>
            /// Attempt to resolve service location from server configuration (if service location id exists).  Otherwise, attempt to resolve
            /// from a service location string on the wsdl config itself.  If all else fails, default to last saved service location.
            /// </summary>
            /// <param name="dataSourceName">Server connection.</param>
            /// <param name="configuredMethod">WSDL xml config.</param>
            private string ResolveServiceLocationString(string dataSourceName, XmlDocument configuredMethod)
            {
                // Resolution order: the server's WSDL location for the service location ID, then
                // the Method's own service location attribute, then empty.
                string retVal = string.Empty;
                XmlNode serviceLocationIdNode = configuredMethod.SelectSingleNode("Method/@" + Constants.SERVICE_LOCATION_ID);

                if (serviceLocationIdNode != null)
                {
                    long serviceLocationID;
                    // An unparsable ID leaves 0, which skips the server lookup. "17" looks up
                    // location 17, while "abc" goes straight to the attribute fallback.
                    Int64.TryParse(serviceLocationIdNode.Value, out serviceLocationID);
                    if (serviceLocationID != 0)
                    {
                        // Ok, we have a location id, let's take a look at what the server config has to say.
                        retVal = (_webServiceInfoProvider.GetWebServiceInfo(dataSourceName, serviceLocationID))?.WsdlLocation;
                    }
                }

                if (string.IsNullOrEmpty(retVal))
                {
                    XmlNode serviceLocationNode = configuredMethod.SelectSingleNode("Method/@" + Constants.SERVICE_LOCATION);
                    if (serviceLocationNode != null)
                    {
                        retVal = serviceLocationNode.Value;
                    }
                }

                if (string.IsNullOrEmpty(retVal))
                {
                    _loggingHelper?.WriteToLog(1, () => "Failed to determine the LOB server address.  Defaulting to this server.");
                }

                // Never returns null, so GetBrokerApi can test it with IsNullOrWhiteSpace.
                return retVal ?? string.Empty;
            }

            /// <summary>
            /// iWP wants us to defer to the assembly's version of the XSD root node type.  Function will loop through types in
            /// the LOB assembly, find them in the method XML, and update their namespaces.
            /// </summary>
            private void UpdateTypeNamespaces(XmlDocument methodDoc, Assembly lobAssembly)
            {
                foreach (Type lobType in lobAssembly.GetTypes())
                {
                    // Every element whose type attribute equals the short name gets the full name,
                    // so type='Order' becomes 'X.Y.Order'. If two types share a short name, the
                    // first one in GetTypes order wins, because the rewritten value no longer
                    // matches.
                    string xPath = string.Format("//*[@type='{0}']", lobType.Name);
                    XmlNodeList typeConfigNodes = methodDoc.SelectNodes(xPath);
                    foreach (XmlNode typeConfigNode in typeConfigNodes)
                    {
                        typeConfigNode.Attributes["type"].Value = lobType.FullName;
                    }
                }
            }

            private bool TryGetAssemblyForSettings(Integrations.ILOBBrokerAPI brokerApi)
            {
                if (brokerApi != null &&
                     !string.IsNullOrWhiteSpace(LOBDataSourceName) &&
                     !string.IsNullOrWhiteSpace(OperationName))
                {
                    // Only Item1 of each result is used, the generated assembly. The method
                    // returns true once both XSDs are processed.
                    string request = brokerApi.GetRequestXsdForOperation(LOBDataSourceName, OperationName);
                    string reponse = brokerApi.GetResponseXsdForOperation(LOBDataSourceName, OperationName);
                    RequestAssembly = XmlMappingUtility.GetXsdAssemblyAndRoot(request).Item1;
                    ResponseAssembly = XmlMappingUtility.GetXsdAssemblyAndRoot(reponse).Item1;
                    return true;
                }
                return false;
            }

            /// <summary>
            /// Only logs problems. Blocking execution is left to CanExecute.
            /// </summary>
            public void LogIssues(ISessionDiagnosticsHelper loggingHelper)
            {
                if (String.IsNullOrEmpty(OperationName))
                {
                    if (loggingHelper != null)
                        loggingHelper.WriteToLog(1, () => "LOB operation name not set.");
                }
                if (String.IsNullOrEmpty(LOBDataSourceName))
                {
                    if (loggingHelper != null)
                        loggingHelper.WriteToLog(1, () => "LOB data source not set.");
                }
            }

            public bool CanExecute()
            {
                return _assembliesLoaded && !String.IsNullOrEmpty(LOBDataSourceName) && !String.IsNullOrEmpty(OperationName) && _configuredMethod != null;
            }

            public string OperationName { get; private set; }
            public string LOBDataSourceName { get; private set; }
            public Assembly RequestAssembly { get; private set; }
            public Assembly ResponseAssembly { get; private set; }
            public string LOBServerLocation { get; private set; }
        }


        protected override XmlDocument GetObjectMethodXml()
        {
            // Class lookups use ObjectType.Class with the class ID. A missing LOB record throws
            // rather than returning null.
            ILobInfo lobInfo = _lobInfoProvider.FromObjectTypeAndObjectID(_session.DataSourceName, ObjectType.Class, _class.ID);

            if (lobInfo == null)
                throw new Exception(String.Format("Could not find LOB information for class {0}.  ID {1}.", _class.DisplayNameLocalized, _class.ID));

            LOBExecutionInfo lobExecutionInfo = LOBExecutionInfo.GetSettingsForInfo(_session, lobInfo, LoggingHelper, _webServiceInfoProvider);

            return lobExecutionInfo.GetUpdatedMethodDoc();
        }

        protected override XmlDocument GetFilterMethodXml(IFilter filter)
        {
            // Filter lookups use ObjectType.Filter with the filter's own ID, so each filter has
            // its own cached execution info.
            ILobInfo lobInfo = _lobInfoProvider.FromObjectTypeAndObjectID(_session.DataSourceName, ObjectType.Filter, filter.ID);

            if (lobInfo == null)
                throw new Exception(String.Format("Could not find LOB information for filter {0}.  ID {1}.", filter.NameLocalized, filter.ID));

            LOBExecutionInfo lobExecutionInfo = LOBExecutionInfo.GetSettingsForInfo(_session, lobInfo, LoggingHelper, _webServiceInfoProvider);
            return lobExecutionInfo.GetUpdatedMethodDoc();
        }

        private TypeInfoAndValue GetRequestInfo(XmlDocument methodDoc, Assembly lobAssembly)
        {
            // Only the first parameter marked IsIn is used. Without one the result holds null type
            // and value, and ExecuteOperation then sends a null request.
            WSTypeInfo requestInfo = XmlMappingUtility.GetParameterInfoList(methodDoc, lobAssembly).FirstOrDefault(o => o.IsIn);
            object requestValue = null;
            if (requestInfo != null)
            {
                requestValue = XmlMappingUtility.GetValue(requestInfo);
            }
            return new TypeInfoAndValue(requestInfo, requestValue);
        }

        protected override ExecutionResults GetObjectExecutionResults(XmlDocument objectMethodXml)
        {
            ILobInfo lobInfo = _lobInfoProvider.FromObjectTypeAndObjectID(_session.DataSourceName, ObjectType.Class, _class.ID);

            if (lobInfo == null)
                throw new Exception(String.Format("Could not find LOB information for class {0}.  ID {1}.", _class.DisplayNameLocalized, _class.ID));

            // For the same info ID, this returns the instance already cached when the method XML
            // was fetched.
            LOBExecutionInfo executionInfo = LOBExecutionInfo.GetSettingsForInfo(_session, lobInfo, LoggingHelper, _webServiceInfoProvider);
            return ExecuteOperation(executionInfo, objectMethodXml);
        }

        protected override ExecutionResults GetFilterExecutionResults(IFilter filter, XmlDocument filterMethodXml)
        {
            ILobInfo lobInfo = _lobInfoProvider.FromObjectTypeAndObjectID(_session.DataSourceName, ObjectType.Filter, filter.ID);

            if (lobInfo == null)
                throw new Exception(String.Format("Could not find LOB information for filter {0}.  ID {1}.", filter.NameLocalized, filter.ID));

            LOBExecutionInfo executionInfo = LOBExecutionInfo.GetSettingsForInfo(_session, lobInfo, LoggingHelper, _webServiceInfoProvider);
            return ExecuteOperation(executionInfo, filterMethodXml);
        }

        protected override IXmlFormatProvider GetXmlFormatProvider()
        {
            // Creates a new provider on each call, bound to this manager's legacy WorkView
            // service.
            return new LobXmlFormatProvider(_legacyWorkView);
        }

        protected override void SetDefaultWVRoot(WSTypeInfo typeToProcess)
        {
            _loggingHelper?.WriteToLog(3, () => "Setting the root to the top level item.");

            // Descends while the node is not an array, has exactly one member, and that member has
            // members of its own. A wrapper chain Response→Orders→(several fields) marks Orders.
            // The loop stops early at an array or at a single leaf member.
            while (typeToProcess != null && !typeToProcess.IsArray && typeToProcess.MemberList.Count == 1 && typeToProcess.MemberList[0].MemberList.Count > 0)
            {
                typeToProcess = typeToProcess.MemberList[0];
            }

            typeToProcess.IsWVRoot = true;
        }
    }
}
