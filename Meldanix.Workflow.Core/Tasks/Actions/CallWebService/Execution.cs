/*
 * Runs a workflow action that calls a web service method through a proxy assembly built from WSDL,
 * moving item keywords and property-bag values into the call and its results back out. Execute
 * first gets a proxy assembly and a WebServiceCall XML template for the data source and task,
 * building them once from the action configuration and caching them. It then copies the template,
 * adds Value elements for inbound and ref mappings, invokes the service, and on success writes
 * outbound and ref values back to keywords and the property bag. Each mapping takes its direction,
 * data type, array flag and nullable flag from attributes on its nearest ancestors. A failed call
 * can stop the whole task list, depending on the BreakOnFailure setting.
 */
using System;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Web.Services.Configuration;
using System.Xml;
using Meldanix.Core;
using Meldanix.Keywords;
using Meldanix.Workflow.Attributes;
using Meldanix.Workflow.PropertyBags;
using Meldanix.Workflow.Internal;
using Meldanix.Workflow.Internal.CallWebService;
using Meldanix.Workflow.Shared;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Actions.CallWebService;
using KeywordType = Meldanix.Common.Core.Keywords.KeywordType;

namespace Meldanix.Workflow.Core.Tasks.Actions.CallWebService
{
    /// <summary>
    /// Executes the call-web-service action for one work item; all collaborators come in through
    /// the constructor, and parsed per-task configuration is kept in the data source cache rather
    /// than on this instance.
    /// </summary>
    [ExcludeFromUnitTestCodeCoverage("It's hard to abstract Assembly which is widely used in the methods of this action. The action can only use integration test to test its logic.")]
    internal class Execution : ExecutionBase<TaskConfiguration, IWorkItem>
    {
        /// <summary>
        /// Every dependency is required, so a null one fails here through Guard instead of at first
        /// use during an execution.
        /// </summary>
        public Execution(
            ITaskExecutionUtils taskExecutionUtils,
            Meldanix.Workflow.Services.IPropertyBagService propertyBagService,
            Meldanix.Workflow.Providers.IWebServiceInfoProvider webServiceInfoProvider,
            Meldanix.Workflow.Providers.IWebServiceInvokerProvider serviceInvokerProvider,
            IDataSourceCache dataSourceCache,
            ISessionCache sessionCache,
            Meldanix.Workflow.Providers.ITextFormatterProvider textFormatterProvider)
        {
            Guard.VerifyArgumentNotNull(taskExecutionUtils, nameof(taskExecutionUtils));
            Guard.VerifyArgumentNotNull(propertyBagService, nameof(propertyBagService));
            Guard.VerifyArgumentNotNull(webServiceInfoProvider, nameof(webServiceInfoProvider));
            Guard.VerifyArgumentNotNull(serviceInvokerProvider, nameof(serviceInvokerProvider));
            Guard.VerifyArgumentNotNull(dataSourceCache, nameof(dataSourceCache));
            Guard.VerifyArgumentNotNull(sessionCache, nameof(sessionCache));
            Guard.VerifyArgumentNotNull(textFormatterProvider, nameof(textFormatterProvider));

            _taskExecutionUtils = taskExecutionUtils;
            _propertyBagService = propertyBagService;
            _webServiceInfoProvider = webServiceInfoProvider;
            _serviceInvokerProvider = serviceInvokerProvider;
            _dataSourceCache = dataSourceCache;
            _sessionCache = sessionCache;
            _textFormatterProvider = textFormatterProvider;
        }


        /// <summary>
        /// Returns ExecutionResult.BreakAll only when the invoke throws InvokeException and
        /// BreakOnFailure is absent or true. Otherwise it returns None, including a failed call
        /// with BreakOnFailure false; in that case outbound mappings are skipped and the document
        /// is not stored. queue is accepted unchecked and not used here.
        /// </summary>
        public override ExecutionResult Execute(Meldanix.ISession session, IWorkItem item, IQueue queue, TaskConfiguration configuration, ITaskExecutionArgs args)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(item, nameof(item));
            Guard.DoNotVerify(queue);
            Guard.VerifyArgumentNotNull(configuration, nameof(configuration));
            Guard.VerifyArgumentNotNull(args, nameof(args));

            ExecutionResult result = ExecutionResult.None;

            // A null WebServiceInformationID is treated as 0, which makes GetProxyAssembly use the
            // configured WSDL location or the inline WSDL content instead of stored web service
            // information.
            var proxyAssembly = GetProxyAssembly(session, configuration.WebServiceInformationID ?? 0L, configuration.ConfigurationXML, args, out var xmlProxyDoc, out bool allowCookies);

            // The cached template is copied into a fresh document for each execution.
            // ProcessInputAndRefMappings appends Value elements to it, so working on the cached
            // instance would carry values into later executions that reuse the same cache entry. A
            // null XmlResolver keeps external resources in the XML from being resolved.
            var xmlConfigDoc = new XmlDocument() { XmlResolver = null };
            xmlConfigDoc.SecureLoadXml(xmlProxyDoc.InnerXml);

            // Process all the inbound keyword and variable mappings
            ProcessInputAndRefMappings(session, item, configuration, args, xmlConfigDoc);

            // The session's cookie container is used only when the configuration's AllowCookies
            // setting is true; otherwise the invoker receives null.
            CookieContainer cookieContainer = null;
            if (allowCookies)
            {
                cookieContainer = _sessionCache.GetCookieContainer(session);
            }

            // Call the web service
            using (var webServiceInvoker = _serviceInvokerProvider.CreateWebServiceInvoker(session, cookieContainer))
            {
                var invokedSuccesslly = false;
                try
                {
                    // Status is set to Success before the call and changed only when
                    // InvokeException is caught below; any other exception from Invoke propagates
                    // with the status still Success.
                    args.LastExecutionStatus = LastExecutionStatus.Success;
                    // The returned document replaces xmlConfigDoc, and the outbound mappings read
                    // it.
                    xmlConfigDoc = webServiceInvoker.Invoke(proxyAssembly, xmlConfigDoc);
                    invokedSuccesslly = true;
                }
                catch (InvokeException)
                {
                    //error logged within invoke
                    args.LastExecutionStatus = LastExecutionStatus.Failed;

                    // we don't need to wrap this call in a try catch because we already know that an error has occured
                    // from the catch statement of the invoke method call.
                    XmlNode killTask = xmlConfigDoc.SelectSingleNode("/WebServiceCall/Settings/BreakOnFailure");
                    // A missing BreakOnFailure setting means break. The text goes through
                    // Convert.ToBoolean, so "true" or "False" in any case parses, and any other
                    // text throws FormatException. The node is read from the filled copy, because
                    // the failed call never reassigned xmlConfigDoc.
                    bool shouldKillTask = killTask != null ? Convert.ToBoolean(killTask.InnerText) : true;
                    if (shouldKillTask)
                    {
                        args.WorkflowTrace.Write(WorkflowTraceLevel.Warning, "Breaking task list execution due to failed web service call");
                        result = ExecutionResult.BreakAll;
                    }
                }

                // Outbound mappings run only after a successful invoke.
                if (invokedSuccesslly && result != ExecutionResult.BreakAll)
                {
                    // Process return/outbound keyword and variable mappings
                    if (ProcessOutputAndRefMappings(session, item, configuration, args, xmlConfigDoc, proxyAssembly))
                    {
                        // The document is stored only when a keyword was added, changed or
                        // blanked; property-bag updates alone set no save flag.
                        WorkflowServerUtils.StoreDocument(
                            session,
                            item,
                            StorageType.Native,
                            StorageOptions.None,
                            true);
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Fills the call template before the invoke. Each Keyword or Property mapping whose
        /// direction is in, ref or unrecognised gets one Value element next to it for each source
        /// value, so a mapping with no values gets none. Raw Value mappings go to the invoker
        /// provider with a text expander. Example: keyword type 12 with keywords "A" and "B" on the
        /// item yields two Value siblings, "A" and "B".
        /// </summary>
        private void ProcessInputAndRefMappings(Meldanix.ISession session, IWorkItem item, TaskConfiguration configuration,
            ITaskExecutionArgs args, XmlDocument xmlConfigDoc)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(item, nameof(item));
            Guard.VerifyArgumentNotNull(configuration, nameof(configuration));
            Guard.VerifyArgumentNotNull(args, nameof(args));
            Guard.VerifyArgumentNotNull(xmlConfigDoc, nameof(xmlConfigDoc));

            // The bag is resolved once for the whole loop, using args.Session rather than the
            // session parameter.
            IPropertyBag propertyBag = _taskExecutionUtils.PropertyBags.GetPropertyBag(args.Session, configuration.PropertyBagType, item, args);

            // Process keywords and inbound variable mappings
            foreach (XmlNode xmlMappingField in xmlConfigDoc.SelectNodes("child::*//Mapping/Keyword|child::*//Mapping/Property|child::*//Mapping/Value").Cast<XmlNode>().ToList())
            {
                GetMappingDirection(xmlMappingField, out bool isDirectionIn, out bool isDirectionOut);

                // Only set values into the web service call parameters if the direction is "in"
                if (isDirectionIn || !isDirectionOut)
                {
                    // Process keyword
                    bool isKeyword = string.Compare(xmlMappingField.LocalName, "Keyword") == 0;
                    // Process variable
                    bool isProperty = string.Compare(xmlMappingField.LocalName, "Property") == 0;
                    if (isKeyword)
                    {
                        // The element text is the keyword type ID, and non-numeric text throws
                        // here. A negative ID takes the system keyword path and produces exactly
                        // one Value.
                        long keywordTypeId = Convert.ToInt64(xmlMappingField.InnerText);
                        if (keywordTypeId < 0)
                        {
                            // System keywords need to be handled differently
                            object sysKeywordValue = _taskExecutionUtils.WorkItems.GetSystemKeywordValue(
                                session, item, keywordTypeId, true, args.LifeCycleID, true);
                            XmlElement valueElement = xmlConfigDoc.CreateElement("Value");
                            valueElement.InnerText = Convert.ToString(sysKeywordValue);
                            xmlMappingField.ParentNode.AppendChild(valueElement);
                        }
                        else
                        {
                            // Each keyword of the type on the item becomes its own Value, in the
                            // order GetKeywordsOfType returns, as the localized string with
                            // security masking disabled.
                            var workItemWithKeywords = _taskExecutionUtils.WorkItems.GetWorkItemAs<IWorkItemWithKeywords>(item);
                            // Get all keywords of keywordType
                            var keywordType = KeywordType.FromID(session.DataSourceName, keywordTypeId);
                            foreach (var keyword in workItemWithKeywords.GetKeywordsOfType(keywordType))
                            {
                                XmlElement valueElement = xmlConfigDoc.CreateElement("Value");
                                valueElement.InnerText = Convert.ToString(keyword.GetLocalizedString(ForceSecurityMask.Disable));
                                xmlMappingField.ParentNode.AppendChild(valueElement);
                            }
                        }
                    }
                    // Handle Property Mapping
                    else if (isProperty)
                    {
                        // The element text names the property. When TryGetPropertyArray fails,
                        // nothing is appended; otherwise each array element becomes its own Value.
                        string propertyName = xmlMappingField.InnerText;
                        if (_propertyBagService.TryGetPropertyArray(propertyBag, args.WorkflowTrace, propertyName, out string?[] arrValues))
                        {
                            foreach (string? strValue in arrValues)
                            {
                                XmlElement valueElement = xmlConfigDoc.CreateElement("Value");
                                valueElement.InnerText = Convert.ToString(strValue);
                                xmlMappingField.ParentNode.AppendChild(valueElement);
                            }
                        }
                    }
                    else
                    {
                        // Handle Raw location rules
                        var formatter = _textFormatterProvider.Create(session, item, args.LifeCycle, args.Queue, propertyBag, false);
                        Func<string?, string> parseFunc = val => formatter.ExpandText(val);
                        _serviceInvokerProvider.HandleParseTokensAndIsArrayAttribute(xmlMappingField, parseFunc);
                    }
                }
            }
        }

        /// <summary>
        /// Writes results back after a successful invoke and reports whether the document needs
        /// storing. It visits Keyword and Property mappings, not raw Values, whose direction is
        /// out, ref or unrecognised, and takes the Value elements under each mapping's parent as
        /// the data. It returns true once a regular out keyword mapping adds a keyword, and for
        /// every ref keyword mapping that is reached, even with no values.
        /// </summary>
        private bool ProcessOutputAndRefMappings(Meldanix.ISession session, IWorkItem item, TaskConfiguration configuration,
            ITaskExecutionArgs args, XmlDocument xmlConfigDoc, Assembly assembly)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(item, nameof(item));
            Guard.VerifyArgumentNotNull(configuration, nameof(configuration));
            Guard.VerifyArgumentNotNull(args, nameof(args));
            Guard.VerifyArgumentNotNull(xmlConfigDoc, nameof(xmlConfigDoc));
            Guard.VerifyArgumentNotNull(assembly, nameof(assembly));

            var saveRequired = false;

            IPropertyBag propertyBag = _taskExecutionUtils.PropertyBags.GetPropertyBag(args.Session, configuration.PropertyBagType, item, args);
            
            // Process keywords and outbound variable mappings
            foreach (XmlNode xmlMappingField in xmlConfigDoc.SelectNodes("child::*//Mapping/Keyword|child::*//Mapping/Property"))
            {
                GetMappingDirection(xmlMappingField, out bool isDirectionIn, out bool isDirectionOut);

                // True only for ref, where both flags are set; it selects the update-in-place path
                // below instead of plain appending.
                var isDirectionOnlyOut = isDirectionIn && isDirectionOut; // = ref mapping

                // Only process return values
                if (!isDirectionIn || isDirectionOut)
                {
                    XmlNodeList xmlMappingData = xmlMappingField.ParentNode.SelectNodes("Value");
                    // Process keyword mapping
                    if (string.Compare(xmlMappingField.LocalName, "Keyword") == 0)
                    {
                        var workItemWithKeywords = _taskExecutionUtils.WorkItems.GetWorkItemAs<IWorkItemWithKeywords>(item);
                        ICoreObjectList<IKeywordType> keywordTypes = workItemWithKeywords.KeywordTypes;
                        long keywordTypeId = Convert.ToInt64(xmlMappingField.InnerText);
                        // When keywords are locked, the mapping is skipped with a warning before
                        // any keyword, system ones included, is touched.
                        if (args.IsKeywordsReadOnly)
                        {
                            args.WorkflowTrace.Write(WorkflowTraceLevel.Warning, $"Keyword type {keywordTypeId} was not added/changed on document " +
                                $"{item.ID} '{item.Name}' as it is locked by records management");
                            continue;
                        }
                        // Process system keyword
                        if (keywordTypeId < 0)
                        {
                            // Only the first Value is used for a system keyword, and no Values
                            // leaves it unchanged; this path never sets saveRequired.
                            if (xmlMappingData.Count > 0)
                            {
                                _taskExecutionUtils.WorkItems.SetSystemKeywordValue(session, args.WorkflowTrace, workItemWithKeywords, keywordTypeId,
                                    xmlMappingData[0].InnerText, args.LifeCycleID, false);
                            }
                        }
                        else
                        {
                            // A keyword type not assigned to the item's type is skipped with a
                            // warning instead of failing the action.
                            IKeywordType? keyWordType = keywordTypes.Find(keywordTypeId);
                            if (keyWordType == null)
                            {
                                args.WorkflowTrace.Write(WorkflowTraceLevel.Warning, $"Keyword type ID {keywordTypeId} is not on content " +
                                    $"{item.IdentificationStringShort} item type {item.ItemTypeID}");
                                continue;
                            }

                            if (!isDirectionOnlyOut)
                            {
                                // Out mappings append: every Value becomes a new keyword added
                                // through TryAddKeywordToDocument, and existing keywords of the
                                // type are left in place.
                                foreach (XmlNode xmlMapping in xmlMappingData)
                                {
                                    IKeyword keyword = keyWordType.CreateKeyword(session);
                                    keyword.SetLocalizedString(xmlMapping.InnerText);
                                    _taskExecutionUtils.Keywords.TryAddKeywordToDocument(session, args.WorkflowTrace, workItemWithKeywords, keyword);
                                    saveRequired = true;
                                }
                            }
                            else
                            {
                                // Ref mappings update existing keywords by position. Three
                                // keywords and two Values overwrite the first two and blank the
                                // third. One keyword and three Values overwrite it and add two new
                                // keywords. Equal counts only overwrite.
                                var keywordList = new Common.Core.CoreObjectList<IKeyword>();
                                keywordList.AddRange(workItemWithKeywords.GetKeywordsOfType(keyWordType));
                                for (int i = 0; i < xmlMappingData.Count; i++)
                                {
                                    var xmlMapping = xmlMappingData[i];
                                    if (i >= keywordList.Count)
                                    {
                                        // Values beyond the existing keywords are left to the add
                                        // loop below.
                                        break;
                                    }

                                    keywordList[i].SetLocalizedString(xmlMapping.InnerText);
                                }

                                // If we have more keywords than data, blank out the remaining keywords
                                if (keywordList.Count > xmlMappingData.Count)
                                {
                                    for (int i = xmlMappingData.Count; i < keywordList.Count; i++)
                                    {
                                        keywordList[i].SetBlank();
                                    }
                                }
                                else if (keywordList.Count < xmlMappingData.Count)
                                {
                                    for (int i = keywordList.Count; i < xmlMappingData.Count; i++)
                                    {
                                        IKeyword keyword = keyWordType.CreateKeyword(session);
                                        keyword.SetLocalizedString(xmlMappingData[i].InnerText);
                                        _taskExecutionUtils.Keywords.TryAddKeywordToDocument(session, args.WorkflowTrace, workItemWithKeywords, keyword);
                                    }
                                }

                                saveRequired = true;
                            }
                        }
                    }
                    // Process variable mapping
                    else
                    {
                        // No returned Values removes the property from the bag, so an empty result
                        // clears an out or ref property.
                        string propertyName = xmlMappingField.InnerText;

                        if (xmlMappingData.Count == 0)
                        {
                            //Remove the property
                            propertyBag.Remove(propertyName);
                        }
                        else
                        {
                            // If the named type is found neither in the proxy assembly nor by
                            // Type.GetType, nothing is written and the property keeps its earlier
                            // value.
                            Type mappingType = GetMappingType(xmlMappingField, assembly);
                            if (mappingType != null)
                            {
                                // An isArray flag on any ancestor stores all Values as an array;
                                // otherwise only the first Value is stored and any others are
                                // ignored.
                                if (IsMappingAnArray(xmlMappingField))
                                {
                                    Type type = mappingType;
                                    if (mappingType.IsEnum)
                                    {
                                        // if the type is enum, still save the string value into the array to
                                        // keep the data as it is
                                        type = typeof(string);
                                    }
                                    // The array length equals the number of Values, and each
                                    // Value's text is converted with ChangeDataType against the
                                    // mapping type, even when the element type was switched to
                                    // string.
                                    Array arrData = Array.CreateInstance(type, xmlMappingData.Count);
                                    for (int i = 0; i < xmlMappingData.Count; i++)
                                    {
                                        arrData.SetValue(xmlMappingData[i].InnerText.ChangeDataType(mappingType), i);
                                    }
                                    _propertyBagService.SetProperty(propertyBag, args.WorkflowTrace, propertyName, arrData);
                                }
                                else
                                {
                                    _propertyBagService.SetProperty(propertyBag, args.WorkflowTrace, propertyName,
                                        xmlMappingData[0].InnerText.ChangeDataType(mappingType));
                                }
                            }
                        }
                    }
                }
            }
            return saveRequired;
        }

        private void GetMappingDirection(XmlNode xmlMappingNode, out bool isIn, out bool isOut)
        {
            Guard.VerifyArgumentNotNull(xmlMappingNode, nameof(xmlMappingNode));

            isIn = true;
            isOut = false;

            // Find the correct direction for this mapping, since its not specified on this node, we have
            // to search up the chain of parents until we find it specified.
            for (XmlNode xmlDirctionNode = xmlMappingNode.ParentNode; xmlDirctionNode != null; xmlDirctionNode = xmlDirctionNode.ParentNode)
            {
                // This is checked before @direction on the same node, so a ReturnValue element
                // that carries a direction attribute is still out.
                if (string.Compare(xmlDirctionNode.LocalName, "ReturnValue") == 0)
                {
                    isIn = false;
                    isOut = true;
                    break;
                }
                XmlNode xmlDirction = xmlDirctionNode.SelectSingleNode("@direction");
                if (xmlDirction != null)
                {
                    isIn = string.Compare(xmlDirction.InnerText, "in") == 0 || string.Compare(xmlDirction.InnerText, "ref") == 0;
                    isOut = string.Compare(xmlDirction.InnerText, "out") == 0 || string.Compare(xmlDirction.InnerText, "ref") == 0;
                    break;
                }
            }
        }

        private Type GetMappingType(XmlNode xmlMappingNode, Assembly assembly)
        {
            Guard.VerifyArgumentNotNull(xmlMappingNode, nameof(xmlMappingNode));
            Guard.VerifyArgumentNotNull(assembly, nameof(assembly));

            // Nullability has its own ancestor walk, so an isNullable attribute on any ancestor
            // counts, even one above the node that carries @type.
            bool isNullable = IsMappingNullable(xmlMappingNode);
            // Find the type for this mapping, since its not specified on this node, we have
            // to search up the chain of parents until we find it specified.
            for (XmlNode xmlDirctionNode = xmlMappingNode.ParentNode; xmlDirctionNode != null; xmlDirctionNode = xmlDirctionNode.ParentNode)
            {
                XmlNode xmlDirction = xmlDirctionNode.SelectSingleNode("@type");
                if (xmlDirction != null)
                {
                    Type type = assembly.GetType(xmlDirction.InnerText);
                    if (type == null)
                    {
                        type = Type.GetType(xmlDirction.InnerText);
                        if (isNullable && type != null)
                            type = Type.GetTypeCode(type).GetNullableType();
                    }
                    return type;
                }
            }
            throw new Exception("Failed to determine data type of mapping node");
        }

        /// <summary>
        /// True when any ancestor has isArray set to true. A false value does not stop the walk, so
        /// an outer true overrides an inner false. Non-boolean text throws FormatException.
        /// </summary>
        private bool IsMappingAnArray(XmlNode xmlMappingNode)
        {
            Guard.VerifyArgumentNotNull(xmlMappingNode, nameof(xmlMappingNode));

            // Search up the chain of parents for an isArray setting that is true.
            for (XmlNode xmlDirctionNode = xmlMappingNode.ParentNode; xmlDirctionNode != null; xmlDirctionNode = xmlDirctionNode.ParentNode)
            {
                XmlNode? xmlDirction = xmlDirctionNode.SelectSingleNode("@isArray");
                if (xmlDirction != null && Convert.ToBoolean(xmlDirction.InnerText))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Follows the same rule as IsMappingAnArray, applied to isNullable.
        /// </summary>
        private bool IsMappingNullable(XmlNode xmlMappingNode)
        {
            Guard.VerifyArgumentNotNull(xmlMappingNode, nameof(xmlMappingNode));

            // Search up the chain of parents for an isNullable setting that is true.
            for (XmlNode xmlDirctionNode = xmlMappingNode.ParentNode; xmlDirctionNode != null; xmlDirctionNode = xmlDirctionNode.ParentNode)
            {
                XmlNode? xmlDirction = xmlDirctionNode.SelectSingleNode("@isNullable");
                if (xmlDirction != null && Convert.ToBoolean(xmlDirction.InnerText))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Parses the stored action configuration and builds the WebServiceCall template. The root
        /// carries protocol and serviceTypeName, a Settings element gets copies of the elements
        /// under /Config/Settings, and the matching Method element follows it. The WSDL text and
        /// its location, protocol, methodName, the protocol's serviceTypeName and the method entry
        /// are required, and a missing one throws TaskTypeConfigurationException.
        /// retrievewsdlatexec and AllowCookies are optional and default to false.
        /// </summary>
        private void GetWsdlAndXmlConfig(string actionConfigXml, out string wsdlLocation,
            out bool retrieveWSDLAtExec, out string wsdl, out XmlDocument xmlConfigDoc,
            out bool allowCookies)
        {
            Guard.VerifyArgumentNotNull(actionConfigXml, nameof(actionConfigXml));

            var xmlActionConfigDoc = new XmlDocument() { XmlResolver = null };
            xmlActionConfigDoc.SecureLoadXml(actionConfigXml);

            XmlNode configNode = xmlActionConfigDoc.SelectSingleNode("/Config/WSDL");
            if (configNode == null)
            {
                throw new TaskTypeConfigurationException("No WSDL information found");
            }
            wsdl = configNode.InnerText;

            configNode = xmlActionConfigDoc.SelectSingleNode("/Config/WSDL/@location");
            if (configNode == null)
            {
                throw new TaskTypeConfigurationException("No WSDL Location is configured");
            }
            wsdlLocation = configNode.InnerText;

            retrieveWSDLAtExec = false;
            configNode = xmlActionConfigDoc.SelectSingleNode("/Config/Settings/@retrievewsdlatexec");
            if (configNode != null)
            {
                // TryParse leaves false for non-boolean text, so an invalid value acts like an
                // absent one.
                bool.TryParse(configNode.InnerText, out retrieveWSDLAtExec);
            }
            configNode = xmlActionConfigDoc.SelectSingleNode("/Config/Settings/@protocol");
            if (configNode == null)
            {
                throw new TaskTypeConfigurationException("No protocol is configured");
            }
            string strProtocol = configNode.InnerText;

            configNode = xmlActionConfigDoc.SelectSingleNode("/Config/Settings/@methodName");
            if (configNode == null)
            {
                throw new TaskTypeConfigurationException("No method name is configured");
            }
            string strMethodName = configNode.InnerText;

            XmlNode cookieNode = xmlActionConfigDoc.SelectSingleNode("/Config/Settings/AllowCookies");
            // Unlike retrievewsdlatexec, an AllowCookies element present with non-boolean text
            // throws here.
            allowCookies = cookieNode != null ? Convert.ToBoolean(cookieNode.InnerText) : false;

            // The configured protocol and method names are placed inside single quotes in the
            // XPath, so the lookup needs an exact text match.
            configNode = xmlActionConfigDoc.SelectSingleNode(
                $"/Config/ProtocolList/Protocol[@name='{strProtocol}']/@serviceTypeName");
            if (configNode == null)
            {
                throw new TaskTypeConfigurationException("Failed to find type name of service class for protocol {0}", strProtocol);
            }
            string strTypeName = configNode.InnerText;

            XmlNode methodNode = xmlActionConfigDoc.SelectSingleNode(
                $"/Config/ProtocolList/Protocol[@name='{strProtocol}']/MethodList/Method[@name='{strMethodName}']");
            if (methodNode == null)
            {
                throw new TaskTypeConfigurationException("Failed to find method configuration for protocol {0}, method {1}",
                    strProtocol, strMethodName);
            }

            var invokeDoc = new XmlDocument() { XmlResolver = null };
            XmlElement xmlActionCallElement = invokeDoc.CreateElement("WebServiceCall");
            xmlActionCallElement.SetAttribute("protocol", strProtocol);
            xmlActionCallElement.SetAttribute("serviceTypeName", strTypeName);
            invokeDoc.AppendChild(xmlActionCallElement);

            XmlElement? xmlSettingsElement = invokeDoc.CreateElement("Settings");
            xmlActionCallElement.AppendChild(xmlSettingsElement);

            // Copy configured settings over from actionConfigXml document to 
            // configDoc settings element
            foreach (var node in xmlActionConfigDoc.SelectNodes("/Config/Settings/*"))
            {
                XmlNode xmlSettingNode = ((XmlNode)node).CloneNode(true);
                xmlSettingNode = invokeDoc.ImportNode(xmlSettingNode, true);
                xmlSettingsElement.AppendChild(xmlSettingNode);
            }

            XmlNode xmlSoapProtocolNode = methodNode.CloneNode(true);
            xmlSoapProtocolNode = invokeDoc.ImportNode(xmlSoapProtocolNode, true);
            xmlActionCallElement.AppendChild(xmlSoapProtocolNode);
            xmlConfigDoc = invokeDoc;
        }

        /// <summary>
        /// Reads /WebServiceCall/Settings/Proxy; the server is empty when absent. Credentials are
        /// created only when userName is not blank, with a missing password or domain taken as
        /// empty; otherwise they stay null.
        /// </summary>
        private void GetWebProxyInfo(XmlDocument xmlConfigDoc, out string proxyServer, out ICredentials? proxyCredentials)
        {
            Guard.VerifyArgumentNotNull(xmlConfigDoc, nameof(xmlConfigDoc));

            proxyServer = string.Empty;
            proxyCredentials = null;

            XmlNode xmlProxySettingNode = xmlConfigDoc.SelectSingleNode("/WebServiceCall/Settings/Proxy");
            string strProxyUserName = string.Empty;
            string strProxyPassword = string.Empty;
            string strProxyDomain = string.Empty;

            if (xmlProxySettingNode != null)
            {
                XmlNode xmlSetting = xmlProxySettingNode.SelectSingleNode("@server");
                if (xmlSetting != null)
                {
                    proxyServer = xmlSetting.Value;
                }
                xmlSetting = xmlProxySettingNode.SelectSingleNode("@userName");
                if (xmlSetting != null)
                {
                    strProxyUserName = xmlSetting.Value;
                }
                xmlSetting = xmlProxySettingNode.SelectSingleNode("@password");
                if (xmlSetting != null)
                {
                    strProxyPassword = xmlSetting.Value;
                }
                xmlSetting = xmlProxySettingNode.SelectSingleNode("@domain");
                if (xmlSetting != null)
                {
                    strProxyDomain = xmlSetting.Value;
                }
            }
            if (!string.IsNullOrWhiteSpace(strProxyUserName))
            {
                proxyCredentials = new NetworkCredential(strProxyUserName, strProxyPassword, strProxyDomain);
            }
        }

        /// <summary>
        /// Unlike the proxy settings, the values always reach CreateNetworkCredential, as empty
        /// strings when the Authentication element or its attributes are missing.
        /// </summary>
        private ICredentials? GetAuthenticationCredentials(XmlDocument xmlConfigDoc)
        {
            Guard.VerifyArgumentNotNull(xmlConfigDoc, nameof(xmlConfigDoc));

            XmlNode xmlAuthenticationNode = xmlConfigDoc.SelectSingleNode("/WebServiceCall/Settings/Authentication");

            string strUserName = string.Empty;
            string strPassword = string.Empty;
            string strDomain = string.Empty;
            if (xmlAuthenticationNode != null)
            {
                XmlNode xmlSetting = xmlAuthenticationNode.SelectSingleNode("@userName");
                if (xmlSetting != null)
                {
                    strUserName = xmlSetting.Value;
                }
                xmlSetting = xmlAuthenticationNode.SelectSingleNode("@password");
                if (xmlSetting != null)
                {
                    strPassword = xmlSetting.Value;
                }
                xmlSetting = xmlAuthenticationNode.SelectSingleNode("@domain");
                if (xmlSetting != null)
                {
                    strDomain = xmlSetting.Value;
                }
            }

            return _serviceInvokerProvider.CreateNetworkCredential(strUserName, strPassword, strDomain);
        }

        /// <summary>
        /// Used when a stored web service information ID is configured; its WsdlLocation is used,
        /// not the location in the action XML. The Uri constructor throws for a relative or
        /// malformed location.
        /// </summary>
        private Assembly? GetProxyAssemblyFromWebServiceInfo(Meldanix.ISession session, XmlDocument xmlConfigDoc,
            WebServiceProtocols protocol, long wsdlLocationID)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(xmlConfigDoc, nameof(xmlConfigDoc));
            Guard.DoNotVerify(wsdlLocationID);

            // GetWebServiceInfo throws exceptions if the configuration is not found or if
            // the SS information is broken
            IWebServiceInfo webServiceInfo = _webServiceInfoProvider.GetWebServiceInfo(session.DataSourceName, wsdlLocationID);
            // if this is null hopefully GetWebServiceInfo should have thrown, but just in case
            if (webServiceInfo is null)
            {
                throw new TaskTypeConfigurationException("The action has not been configured : The Web service information does not exist");
            }

            // The assembly is requested from the data source's proxy cache for this URI and
            // protocol, with the proxy server and both credentials.
            IWebServiceClientProxyCache cache = _dataSourceCache.GetWebServiceClientProxyCache(session.DataSourceName);
            GetWebProxyInfo(xmlConfigDoc, out string strProxyServer, out ICredentials? proxyCredentials);
            ICredentials? authenticationCredentials = GetAuthenticationCredentials(xmlConfigDoc);
            Assembly assemblyProxy = cache.GetProxyAssembly(session, protocol, new Uri(webServiceInfo.WsdlLocation), strProxyServer, proxyCredentials, authenticationCredentials);
            return assemblyProxy;
        }

        /// <summary>
        /// Used when no information ID is set and retrievewsdlatexec is true; the assembly is
        /// requested for the location written in the action configuration.
        /// </summary>
        private Assembly? GetProxyAssemblyFromWSDLLocation(Meldanix.ISession session, XmlDocument xmlConfigDoc,
            string wsdlLocation, WebServiceProtocols protocol)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(xmlConfigDoc, nameof(xmlConfigDoc));
            Guard.StringIsNotNullOrWhitespace(wsdlLocation, nameof(wsdlLocation));

            IWebServiceClientProxyCache cache = _dataSourceCache.GetWebServiceClientProxyCache(session.DataSourceName);
            GetWebProxyInfo(xmlConfigDoc, out string strProxyServer, out ICredentials? proxyCredentials);
            ICredentials? authenticationCredentials = GetAuthenticationCredentials(xmlConfigDoc);
            Assembly assemblyProxy = cache.GetProxyAssembly(session, protocol, new Uri(wsdlLocation), strProxyServer, proxyCredentials, authenticationCredentials);
            return assemblyProxy;
        }

        /// <summary>
        /// Used when neither an ID nor retrieval is configured; the inline WSDL text goes to the
        /// cache, and no proxy or credential settings are involved.
        /// </summary>
        private Assembly? GetProxyAssemblyFromWSDLContents(Meldanix.ISession session, string wsdlContent, WebServiceProtocols protocol)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.StringIsNotNullOrWhitespace(wsdlContent, nameof(wsdlContent));

            IWebServiceClientProxyCache cache = _dataSourceCache.GetWebServiceClientProxyCache(session.DataSourceName);
            Assembly assemblyProxy = cache.GetProxyAssembly(session, protocol, wsdlContent);
            return assemblyProxy;
        }

        /// <summary>
        /// Returns the cached proxy assembly, template and cookie flag for this data source and
        /// task ID, building them on a miss. The cache is read without a lock first. On a miss, the
        /// lock target it supplies is taken and the cache is read again, so callers sharing that
        /// target don't build the entry twice. Source order: a positive wsdlLocationID, else
        /// retrievewsdlatexec, else the inline WSDL. Example: ID 0 with retrievewsdlatexec "true"
        /// uses the configured location.
        /// </summary>
        private Assembly? GetProxyAssembly(Meldanix.ISession session, long wsdlLocationID,
            string configXML, ITaskExecutionArgs args, out XmlDocument xmlProxyDoc, out bool allowCookies)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.DoNotVerify(wsdlLocationID);
            Guard.VerifyArgumentNotNull(configXML, nameof(configXML));
            Guard.VerifyArgumentNotNull(args, nameof(args));

            if(!_dataSourceCache.TryGetCachedActionConfiguration(session.DataSourceName, args.TaskID, out CachedConfig? cachedConfig, out object lockTarget))
            {
                lock(lockTarget)
                {
                    if (!_dataSourceCache.TryGetCachedActionConfiguration(session.DataSourceName, args.TaskID, out cachedConfig, out _))
                    {
                        // Parse the xml for the protocol so we can send the proper protocol to GetProxyAssembly
                        GetWsdlAndXmlConfig(configXML, out string strWSDLLocation,
                            out bool retrieveWSDLAtExec, out string wsdlContent, out XmlDocument xmlProxyDocument, out bool tempAllowCookieContainer);
                        WebServiceProtocols protocol = GetProtocol(xmlProxyDocument);

                        Assembly? proxyAssembly = null;
                        if (wsdlLocationID > 0)
                        {
                            proxyAssembly = GetProxyAssemblyFromWebServiceInfo(session, xmlProxyDocument, protocol, wsdlLocationID);
                        }
                        else if (retrieveWSDLAtExec)
                        {
                            proxyAssembly = GetProxyAssemblyFromWSDLLocation(session, xmlProxyDocument, strWSDLLocation, protocol);
                        }
                        else
                        {
                            proxyAssembly = GetProxyAssemblyFromWSDLContents(session, wsdlContent, protocol);
                        }

                        // The entry is stored even when the proxy assembly is null.
                        cachedConfig = new CachedConfig();
                        cachedConfig.AllowCookies = tempAllowCookieContainer;
                        cachedConfig.Assembly = proxyAssembly;
                        cachedConfig.XmlConfigDoc = xmlProxyDocument;

                        _dataSourceCache.SetCachedActionConfiguration(session.DataSourceName, args.TaskID, cachedConfig);
                    }
                }
            }

            // configXML and wsdlLocationID are read only on a miss; after that the cached entry is
            // returned whatever they hold.
            allowCookies = cachedConfig.AllowCookies;
            xmlProxyDoc = cachedConfig.XmlConfigDoc;
            return cachedConfig.Assembly;
        }

        /// <summary>
        /// Reads the root protocol attribute written by GetWsdlAndXmlConfig and parses it as a
        /// WebServiceProtocols name. Enum.Parse is case-sensitive and throws ArgumentException for
        /// an unknown name. A protocol that parses but is disabled throws before any proxy is
        /// requested.
        /// </summary>
        private WebServiceProtocols GetProtocol(XmlDocument xmlConfigDoc)
        {
            Guard.VerifyArgumentNotNull(xmlConfigDoc, nameof(xmlConfigDoc));

            XmlNode xmlProtocolNode = xmlConfigDoc.SelectSingleNode("/WebServiceCall/@protocol");
            if (xmlProtocolNode is null)
            {
                throw new Exception("Failed to get the protocol to use");
            }
            string strProtocol = xmlProtocolNode.InnerText;
            WebServiceProtocols protocol = (WebServiceProtocols)Enum.Parse(typeof(WebServiceProtocols), strProtocol);
            if (!IsProtocolEnabled(protocol))
            {
                throw new Exception($"Unable to call web service method, protcol {strProtocol} is not enabled");
            }
            return protocol;
        }

        /// <summary>
        /// WebServiceProtocols is a flags enum; the AND with the enabled set from the webServices
        /// configuration section is nonzero when any bit of the protocol is enabled.
        /// </summary>
        private bool IsProtocolEnabled(WebServiceProtocols protocol)
        {
            return (WebServicesSection.Current.EnabledProtocols & protocol) != 0;
        }

        /// <summary>
        /// Set once in the constructor and never reassigned.
        /// </summary>
        private readonly ITaskExecutionUtils _taskExecutionUtils;
        private readonly Meldanix.Workflow.Services.IPropertyBagService _propertyBagService;
        private readonly Meldanix.Workflow.Providers.IWebServiceInfoProvider _webServiceInfoProvider;
        private readonly Meldanix.Workflow.Providers.IWebServiceInvokerProvider _serviceInvokerProvider;
        private readonly IDataSourceCache _dataSourceCache;
        private readonly ISessionCache _sessionCache;
        private readonly Meldanix.Workflow.Providers.ITextFormatterProvider _textFormatterProvider;

        /// <summary>
        /// The per-task cache entry. XmlConfigDoc is a template that Execute copies before filling
        /// it, and Assembly may be null.
        /// </summary>
        private class CachedConfig
        {
            public bool AllowCookies { get; set; }
            public Assembly? Assembly { get; set; }
            public XmlDocument XmlConfigDoc { get; set; }
        }
    }
}
