using System;
using System.Collections.Generic;
using System.Reflection;
using System.ServiceModel.Description;
using System.Xml;
using DocumentFormat.OpenXml.VariantTypes;
using Meldanix.Common.Core.WorkView;
using Meldanix.WorkView.XmlDataMapping;
using Meldanix.Core;
using System.Net;
using Meldanix.Workflow.Internal.CallWCFService;
using Meldanix.WorkView.Fake;
using Meldanix.Workflow.Tasks.Actions.CallWCFService;
using Meldanix.WorkView.Services;
using Meldanix.WorkView.Providers;
using Meldanix.WorkView.Extensions;
using Meldanix.Workflow.Providers;

namespace Meldanix.WorkView.Core
{
    /// <summary>
    /// Data manager for XML Maps with an external link
    /// </summary>
    internal class WcfDataManager : XmlDataManagerBase, IWcfDataManager
    {
        #region Private Instance Members

        private readonly object _lock = new object();
        private readonly IWsdlInfoProvider _wsdlInfoProvider;
        private readonly ILegacyWorkView _legacyWorkView;
        private readonly ISessionDiagnosticsHelper _loggingHelper;
        private readonly IWebServiceInfoProvider _webServiceInfoProvider;
        #endregion

        /// <summary>
        /// The constructor
        /// </summary>
        /// <param name="session">The session</param>
        /// <param name="wvClass">The class</param>
        /// <param name="wsdlInfoProvider">Provider for wsdlInfo</param>
        /// <param name="dataObjectHelper">Helper for data objects</param>
        /// <param name="compositeKeyService">Service for working with composite keys</param>
        /// <param name="legacyWorkView">Access to legacy WorkView</param>
        /// <param name="webServiceInfoProvider">Provider for loading webService</param>
        public WcfDataManager(ISession session, IClass wvClass, IWsdlInfoProvider wsdlInfoProvider, IDataObjectHelper dataObjectHelper, ICompositeKeyService compositeKeyService, ILegacyWorkView legacyWorkView, IWebServiceInfoProvider webServiceInfoProvider)
            : base(session, wvClass, dataObjectHelper, compositeKeyService)
        {
            _wsdlInfoProvider = wsdlInfoProvider;
            _legacyWorkView = legacyWorkView;
            _loggingHelper = _legacyWorkView.GetSessionDiagnosticsHelper(session, SessionLoggingType.WorkviewSessionLogging_CallWCF);
            _webServiceInfoProvider = webServiceInfoProvider;
        }

        #region IXmlDataManagerBase Overrides
        /// <summary>
        /// Property that returns the Logging helper.
        /// </summary>
        protected override ISessionDiagnosticsHelper LoggingHelper => _loggingHelper;

        /// <summary>
        /// Gets the WSTypeInfo object that represents the return type of the passed-in XML method doc.
        /// </summary>
        /// <param name="methodDoc">The XML method document to retrieve the return type information of.</param>
        /// <param name="assembly">The proxy assembly containing the given method.</param>
        /// <returns>A <see cref="WSTypeInfo"/> object that represents the given method's return type;
        /// Returns <c>null</c> if the method does not have a return type (<c>void</c>).</returns>
        private WSTypeInfo GetReturnTypeInfo(XmlDocument methodDoc, Assembly assembly)
        {
            XmlNode node = methodDoc.SelectSingleNode("//Method/ReturnValue");

            if (node == null)
            {
                // Method does not have a return value.
                return null;
            }

            // Return values are resolved with the "out" direction, the same as output parameters.
            return XmlMappingUtility.GetTypeInfo(assembly, node, "out");
        }

        /// <summary>
        /// Sets the default WVRoot of the given type to <c>true</c>.
        /// </summary>
        /// <param name="typeToProcess">The type to set other root to.</param>
        protected override void SetDefaultWVRoot(WSTypeInfo typeToProcess)
        {
            LoggingHelper?.WriteToLog(
                3,
                () => "Setting the root to the top level item.");
            // The top-level type becomes the root when no other root has been chosen.
            typeToProcess.IsWVRoot = true;
        }

        /// <summary>
        /// Retrieves the XmlDocument representation of the class method to call.
        /// </summary>
        /// <returns>An XmlDocument that represents the method call to make for a call to retrieve objects for this object's class.</returns>
        protected override XmlDocument GetObjectMethodXml()
        {
            IWsdlInfo info = _wsdlInfoProvider.FromObjectTypeAndObjectID(_session.DataSourceName, ObjectType.Class, _class.ID);
            if (info == null)
            {
                // Class lookups and filter lookups use different ObjectType keys, so a filter ID
                // is never resolved as a class configuration.
                throw new Exception(string.Format("Could not find WSDL information for class {0}.  ID {1}.", _class.DisplayNameLocalized, _class.ID));
            }
            return GetMethodXmlForWsdlInfo(info);
        }

        /// <summary>
        /// Retrieves the XmlDocument representation of the filter method to call.
        /// </summary>
        /// <returns>An XmlDocument that represents the method call to make for a call to retrieve objects for the given filter.</returns>
        protected override XmlDocument GetFilterMethodXml(IFilter filter)
        {
            IWsdlInfo info = _wsdlInfoProvider.FromObjectTypeAndObjectID(_session.DataSourceName, ObjectType.Filter, filter.ID);
            if (info == null)
            {
                throw new Exception(string.Format("Could not find WSDL information for filter {0}.  ID {1}.", filter.NameLocalized, filter.ID));
            }
            return GetMethodXmlForWsdlInfo(info);
        }

        /// <summary>
        /// Returns null, called but not used in a web service data manager
        /// </summary>
        /// <returns>null</returns>
        protected override IXmlFormatProvider GetXmlFormatProvider()
        {
            // A null here makes PostProcessedXmlObject fall back to its dummy format provider.
            return null;
        }
        /// <summary>
        /// Executes method provided for class retrieval and returns the execution results.
        /// </summary>
        /// <param name="objectMethodXml">The XmlDocument built by this object that specifies the method to call.</param>
        /// <returns>An ExecutionResults object that contains the results of the Webservice call.</returns>
        protected override ExecutionResults GetObjectExecutionResults(XmlDocument objectMethodXml)
        {
            IWsdlInfo info = _wsdlInfoProvider.FromObjectTypeAndObjectID(_session.DataSourceName, ObjectType.Class, _class.ID);
            if (info == null)
            {
                throw new Exception(string.Format("Could not find WSDL information for class {0}.  ID {1}.", _class.DisplayNameLocalized, _class.ID));
            }
            WcfServiceProperties serviceProperties = new WcfServiceProperties(_session, info, _wsdlInfoProvider, _legacyWorkView, _webServiceInfoProvider);
            // The service client name comes from the contract's "serviceClient" attribute in the
            // stored configuration XML.
            string serviceClient = GetServiceClientName(serviceProperties);
            return ExecuteWCFMethod(objectMethodXml, serviceClient, serviceProperties);
        }

        /// <summary>
        /// Executes method provided for filter retrieval and returns the execution results.
        /// </summary>
        /// <param name="filter">The filter to retrieve objects for.</param>
        /// <param name="filterMethodXml">The XmlDocument built by this object that specifies the method to call.</param>
        /// <returns>An ExecutionResults object that contains the results of the Webservice call.</returns>
        protected override ExecutionResults GetFilterExecutionResults(IFilter filter, XmlDocument filterMethodXml)
        {
            IWsdlInfo info = _wsdlInfoProvider.FromObjectTypeAndObjectID(_session.DataSourceName, ObjectType.Filter, filter.ID);
            if (info == null)
            {
                throw new Exception(string.Format("Could not find WSDL information for filter {0}.  ID {1}.", filter.NameLocalized, filter.ID));
            }
            WcfServiceProperties serviceProperties = new WcfServiceProperties(_session, info, _wsdlInfoProvider, _legacyWorkView, _webServiceInfoProvider);
            string serviceClient = GetServiceClientName(serviceProperties);
            return ExecuteWCFMethod(filterMethodXml, serviceClient, serviceProperties);
        }

        #endregion

        #region Private Instance Methods

        /// <summary>
        /// Returns the method xml for the class specified by the wsdl info object.
        /// </summary>
        /// <param name="info">The wsdl info object</param>
        /// <returns>The method call document</returns>
        private XmlDocument GetMethodXmlForWsdlInfo(IWsdlInfo info)
        {
            WcfServiceProperties serviceProperties = new WcfServiceProperties(_session, info, _wsdlInfoProvider, _legacyWorkView, _webServiceInfoProvider);

            #region Parameter Checking

            // These checks run before the XML is parsed so a missing contract or method gives a
            // clear message rather than a null dereference later.
            if (string.IsNullOrEmpty(serviceProperties.ContractName))
            {
                string errorMessage = "Service contract not set.";
                LoggingHelper?.WriteToLog(
                    1,
                    () => errorMessage);
                throw new Exception(errorMessage);
            }

            if (string.IsNullOrEmpty(serviceProperties.MethodName))
            {
                string errorMessage = "Method not set.";
                LoggingHelper?.WriteToLog(
                    1,
                    () => errorMessage);
                throw new Exception(errorMessage);
            }
            #endregion
            // Clearing the resolver blocks external entity and DTD resolution while the stored
            // configuration is loaded.
            XmlDocument serviceXmlDoc = new XmlDocument { XmlResolver = null };
            SecureXmlDocument.SecureLoadXml(serviceXmlDoc, serviceProperties.XmlConfigurationString);
            // The contract and method names are placed inside double quotes in the XPath, so a
            // name that contains a quote breaks the query.
            XmlNode methodNode =
                serviceXmlDoc.SelectSingleNode(String.Format(
                    "/WebServiceInformation/Contracts/Contract[@name = \"{0}\"]",
                    serviceProperties.ContractName))
                    .SelectSingleNode(String.Format("Methods/Method[@name = \"{0}\"]", serviceProperties.MethodName));

            XmlDocument returnXmlDoc = new XmlDocument();
            returnXmlDoc.XmlResolver = null;
            XmlElement webServiceCallElement = returnXmlDoc.CreateElement("WebServiceCall");
            returnXmlDoc.AppendChild(webServiceCallElement);
            // The method node is deep-cloned and imported into a new document so the returned
            // document does not share nodes with the configuration document.
            webServiceCallElement.AppendChild(returnXmlDoc.ImportNode(methodNode.CloneNode(true),true));
            return returnXmlDoc;
        }

        private string GetServiceClientName(WcfServiceProperties properties)
        {
            XmlDocument serviceXmlDoc = new XmlDocument { XmlResolver = null };
            SecureXmlDocument.SecureLoadXml(serviceXmlDoc, properties.XmlConfigurationString);
            return serviceXmlDoc.SelectSingleNode(String.Format("/WebServiceInformation/Contracts/Contract[@name = \"{0}\"]", properties.ContractName)).Attributes["serviceClient"].Value;
        }

        /// <summary>
        /// Executes a method over wcf
        /// </summary>
        /// <param name="methodXMLDoc">The method call that should be made</param>
        /// <param name="serviceProperties">The properties of the service to call</param>
        /// <param name="serviceClient">the service client (class/namespace) to use</param>
        /// <returns>the return value of the method</returns>
        private ExecutionResults ExecuteWCFMethod(
            XmlDocument methodXMLDoc,
            String serviceClient,
            WcfServiceProperties serviceProperties)
        {

            ServiceEndpoint endPoint;
            Assembly assembly;
            //Be sure to always use the same assembly and endpoint instance.  If it generates a new one 
            //each time you call, you will run into all sorts of issues trying to access the right assembly.
            GetProxyAssemblyAndEndpoint(serviceProperties, out assembly, out endPoint);

            // Assembly and endpoint have to be the cached instances, because the type information
            // read later is resolved against this same assembly.
            Meldanix.Common.Core.OnDemandDiagnostics.WVInvokeResult invokeResult = _legacyWorkView.Wcf_Execute(methodXMLDoc, endPoint, assembly, serviceClient, serviceProperties);
            if (invokeResult.Success)
            {
                //Method Call Success, build results
                TypeInfoAndValue methodResult = new TypeInfoAndValue(GetReturnTypeInfo(methodXMLDoc, assembly), invokeResult.MethodResult);
                List<TypeInfoAndValue> paramList = new List<TypeInfoAndValue>();
                List<WSTypeInfo> paramInfos = XmlMappingUtility.GetParameterInfoList(methodXMLDoc, assembly);
                for (int i = 0; i < paramInfos.Count; i++)
                {
                    // Parameter values are matched to their type infos by position, so the invoke
                    // result must list parameters in the same order as the method XML.
                    TypeInfoAndValue paramResult = new TypeInfoAndValue(paramInfos[i], ((object[])invokeResult.ParameterList)[i]);
                    paramList.Add(paramResult);
                }

                ExecutionResults results = new ExecutionResults
                {
                    ParameterInfo = paramList,               
                    MethodResults = methodResult
                };

                return results;
            }
            else
            {
                // A failure carrying a fault is rethrown; any other failure returns null, and
                // callers must handle that.
                if (invokeResult.FaultException != null)
                {
                    throw invokeResult.FaultException;
                }
                return null;
            }
        }

        /// <summary>
        /// Gets a proxy assembly for making the wcf call.
        /// </summary>
        /// <param name="serviceProperties">The service properties.</param>
        /// <param name="assembly">The assembly.</param>
        /// <param name="endPoint">The endpoint.</param>
        private void GetProxyAssemblyAndEndpoint(WcfServiceProperties serviceProperties, out Assembly assembly, out ServiceEndpoint endPoint)
        {
            CachedConfig cachedConfig;
            // Double-checked locking: a cache hit takes no lock, and a miss rechecks inside the
            // lock so only one thread builds the proxy for a configuration.
            if (!TryGetCachedConfig(_session.DataSourceName, serviceProperties.ConfigurationID, out cachedConfig))
            {
                // The lock belongs to this instance, and the factory makes a new manager for every
                // call, so threads using different managers are not serialized here.
                lock (_lock)
                {
                    // Double Locking Check
                    if (!TryGetCachedConfig(_session.DataSourceName, serviceProperties.ConfigurationID, out cachedConfig))
                    {
                        Meldanix.Common.Core.AssemblyAndEndPoints assemblyAndEndPoints = _legacyWorkView.Wcf_GetProxyAssembly(_session.DataSourceName, serviceProperties);
                        // A missing endpoint name throws before anything is cached, so the next
                        // call retries proxy generation.
                        if(!assemblyAndEndPoints.EndPointMap.TryGetValue(serviceProperties.EndPointName, out endPoint))
                        {
                            string errorMessage = string.Format("Service does not contain an end point with the name '{0}'", serviceProperties.EndPointName);
                            LoggingHelper?.WriteToLog(
                                2,
                                () => errorMessage);
                            throw new Meldanix.Server.Workflow.CallWCFServiceHelpers.InvalidEndPointNameException(serviceProperties.EndPointName);
                        }
                        cachedConfig = new CachedConfig();
                        cachedConfig.Assembly = assemblyAndEndPoints.Assembly;
                        cachedConfig.EndPoint = endPoint;
                        SetCachedConfig(_session.DataSourceName, serviceProperties.ConfigurationID, cachedConfig);
                    }
                }
            }
            assembly = cachedConfig.Assembly;
            endPoint = cachedConfig.EndPoint;
        }

        /// <summary>
        /// Attempts to get the cached config for the config ID
        /// </summary>
        /// <param name="datasourceName">The data source</param>
        /// <param name="configID">The config ID</param>
        /// <param name="cachedConfig">The cached config if possible</param>
        /// <returns>True if a cached config was found</returns>
        private bool TryGetCachedConfig(string datasourceName, long configID, out CachedConfig cachedConfig)
        {
            // The key contains only the configuration ID; the data source is chosen by which
            // server cache is used.
            string configSpecificKey = $"WVWsdlConfig_{configID}";

            ServerCache serverCache = Meldanix.Core.Globals.GetCache(datasourceName);
            CacheMap configCacheMap = null;
            bool exists = serverCache.TryGetItem<CacheMap>(CacheKey.WVWsdlConfig, out configCacheMap);
            if (exists)
            {
                object cachedConfigObj;
                configCacheMap.TryGetValue(configSpecificKey, out cachedConfigObj);
                // An entry that is missing, or of another type, counts as a cache miss.
                cachedConfig = cachedConfigObj as CachedConfig;
                return cachedConfig != null;
            }
            cachedConfig = null;
            return false;
        }

        /// <summary>
        /// Sets the cached config for the given config ID in the given datasource
        /// </summary>
        /// <param name="datasourceName">The datasource</param>
        /// <param name="configID">The config ID</param>
        /// <param name="configToCache">The config itself</param>
        private void SetCachedConfig(string datasourceName, long configID, CachedConfig configToCache)
        {
            string configSpecificKey = $"WVWsdlConfig_{configID}";

            ServerCache serverCache = Meldanix.Core.Globals.GetCache(datasourceName);
            CacheMap configCacheMap = null;
            bool exists = serverCache.TryGetItem<CacheMap>(CacheKey.WVWsdlConfig, out configCacheMap);
            if (exists)
            {
                // TryAdd keeps any entry another writer already stored for this key.
                configCacheMap.TryAdd(configSpecificKey, configToCache);
            }
            else
            {
                // Creating and adding the map here is not atomic, so two callers on different
                // managers may both create a map and one may replace the other's.
                configCacheMap = new CacheMap();
                configCacheMap.Add(configSpecificKey, configToCache);
                serverCache.AddItem(CacheKey.WVWsdlConfig, configCacheMap);
            }
        }
        #endregion

        #region Private Class

        /// <summary>
        /// Object to wrap configuration items that have been read before so it doesn't need reading from the db again
        /// </summary>
        class CachedConfig
        {
            public Assembly Assembly { get; set; }
            public ServiceEndpoint EndPoint { get; set; }
        }
        #endregion
    }
}
