/*
 * Runs a workflow action that calls a WCF service for a work item and maps data between the item
 * and the call in both directions. GetProxyAssembly first supplies a proxy assembly, a service
 * client type name, an endpoint and a method XML document, all taken from one entry that the data
 * source cache keeps per data source and task ID and that every run and thread shares. Execute
 * then copies that method document, and ProcessInputAndRefMappings adds Value elements to the copy
 * from keywords, property bag entries or expanded literal text. The copy goes to an invoker, and
 * the method document it returns feeds either the output and ref mappings or the mappings of a
 * declared fault. The order is fixed: cached configuration, then input mapping, then invoke, then
 * write-back, then a store only when keywords changed.
 */
namespace Meldanix.Workflow.Core.Tasks.Actions.CallWCFService
{ 
    using System;
    using Meldanix.Core;
    using Meldanix.Keywords;
    using Meldanix.Logging.Audit;
    using Meldanix.Types;
    using System.Collections.Generic;
    using Meldanix.Workflow.PropertyBags;
    using Meldanix.Workflow.Internal;
    using System.Xml;
    using System.ServiceModel;
    using Meldanix.Workflow.Shared;
    using Meldanix.Workflow.Tasks;
    using System.Linq;
    using Meldanix.Workflow.Internal.CallWCFService;
    using System.Net;
    using System.Reflection;
    using Meldanix.Workflow.Tasks.Actions.CallWCFService;
    using Meldanix.Workflow.Services;
    using Meldanix.Workflow.Providers;
    using System.ServiceModel.Description;
    using Meldanix.Workflow.Attributes;

    /// <summary>Task class for Call WCF Service</summary>
    [ExcludeFromUnitTestCodeCoverage(
    "It\'s hard to abstract Assembly which is widely used in the methods of this action. The " +
    "action can only use integration test to test its logic.")]
    internal class Execution : Meldanix.Workflow.Core.Tasks.ExecutionBase<Meldanix.Workflow.Tasks.Actions.CallWCFService.TaskConfiguration, Meldanix.Workflow.IWorkItem>
    {
        
        /// <summary>
        /// Gives access to property bags, work item helpers for system keywords and type casting,
        /// and keyword adding, all used by both mapping directions.
        /// </summary>
        private readonly Meldanix.Workflow.Tasks.ITaskExecutionUtils _taskExecutionUtils;

        /// <summary>
        /// Reads property arrays for input mappings and writes typed values or arrays for output
        /// mappings.
        /// </summary>
        private readonly Meldanix.Workflow.Services.IPropertyBagService _propertyBagService;

        /// <summary>
        /// Turns a configured web service information ID into the WSDL location used to build the
        /// proxy.
        /// </summary>
        private readonly Meldanix.Workflow.Providers.IWebServiceInfoProvider _webServiceInfoProvider;

        /// <summary>
        /// Creates the invoker, builds network credentials from the configuration, and applies
        /// token and array handling to literal Value nodes.
        /// </summary>
        private readonly Meldanix.Workflow.Providers.IWCFServiceInvokerProvider _serviceInvokerProvider;

        /// <summary>
        /// Holds the per-task cached configuration, the lock object returned with each lookup, and
        /// the per data source WCF proxy cache.
        /// </summary>
        private readonly Meldanix.Workflow.Internal.IDataSourceCache _dataSourceCache;

        /// <summary>
        /// Creates the text formatter that expands tokens in literal input values.
        /// </summary>
        private readonly Meldanix.Workflow.Providers.ITextFormatterProvider _textFormatterProvider;

        /// <summary>Constructor</summary>
        public Execution(
                    Meldanix.Workflow.Tasks.ITaskExecutionUtils taskExecutionUtils, 
                    Meldanix.Workflow.Services.IPropertyBagService propertyBagService, 
                    Meldanix.Workflow.Providers.IWebServiceInfoProvider webServiceInfoProvider, 
                    Meldanix.Workflow.Providers.IWCFServiceInvokerProvider serviceInvokerProvider, 
                    Meldanix.Workflow.Internal.IDataSourceCache dataSourceCache, 
                    Meldanix.Workflow.Providers.ITextFormatterProvider textFormatterProvider)
        {
            // Each dependency is checked here, so the methods below use the fields without
            // checking them again.
            Meldanix.Workflow.Shared.Guard.VerifyArgumentNotNull(taskExecutionUtils, "taskExecutionUtils");
            Meldanix.Workflow.Shared.Guard.VerifyArgumentNotNull(propertyBagService, "propertyBagService");
            Meldanix.Workflow.Shared.Guard.VerifyArgumentNotNull(webServiceInfoProvider, "webServiceInfoProvider");
            Meldanix.Workflow.Shared.Guard.VerifyArgumentNotNull(serviceInvokerProvider, "serviceInvokerProvider");
            Meldanix.Workflow.Shared.Guard.VerifyArgumentNotNull(dataSourceCache, "dataSourceCache");
            Meldanix.Workflow.Shared.Guard.VerifyArgumentNotNull(textFormatterProvider, "textFormatterProvider");
            this._taskExecutionUtils = taskExecutionUtils;
            this._propertyBagService = propertyBagService;
            this._webServiceInfoProvider = webServiceInfoProvider;
            this._serviceInvokerProvider = serviceInvokerProvider;
            this._dataSourceCache = dataSourceCache;
            this._textFormatterProvider = textFormatterProvider;
        }
        
        /// <summary>Executes the task</summary>
        public override Meldanix.Workflow.Tasks.ExecutionResult Execute(
                    Meldanix.ISession session, 
                    Meldanix.Workflow.IWorkItem item, 
                    Meldanix.Workflow.IQueue queue, 
                    Meldanix.Workflow.Tasks.Actions.CallWCFService.TaskConfiguration configuration, 
                    Meldanix.Workflow.Tasks.ITaskExecutionArgs args)
        {
            Meldanix.Workflow.Shared.Guard.VerifyArgumentNotNull(session, "session");
            Meldanix.Workflow.Shared.Guard.VerifyArgumentNotNull(item, "item");
            // The queue parameter is not used again in this method; the text formatter for literal
            // values takes args.Queue instead.
            Meldanix.Workflow.Shared.Guard.DoNotVerify(queue); // can be null
            Meldanix.Workflow.Shared.Guard.VerifyArgumentNotNull(configuration, "configuration");
            Meldanix.Workflow.Shared.Guard.VerifyArgumentNotNull(args, "args");
            // Stays None unless a failed call meets a set break flag, which turns it into
            // BreakAll.
            ExecutionResult result = ExecutionResult.None;
            string serviceClientTypeName;
            XmlDocument xmlMethodDoc;
            ServiceEndpoint endPoint;
            // Resolves the proxy before any mapping is done, so a configuration error such as a
            // missing endpoint name throws before the item is read or changed.
            Assembly assembly = GetProxyAssembly(session, configuration, args, out serviceClientTypeName, out xmlMethodDoc, out endPoint);
            // The cached method document is shared by every run of this task, so each run works on
            // a private copy; mapping values appended below would otherwise pile up in the cache.
            XmlDocument xmlConfigDoc = new XmlDocument() { XmlResolver = null };
            // ImportNode with deep set to true copies the whole Method tree under its
            // WebServiceCall root, so the absolute XPath used later for faults also works on the
            // copy and on the document the invoker returns.
            xmlConfigDoc.AppendChild(xmlConfigDoc.ImportNode(xmlMethodDoc.DocumentElement, true));
            // Input mapping has to run before Invoke, because it appends the Value elements that
            // the copy carries into the call.
            this.ProcessInputAndRefMappings(session, item, configuration, args, xmlConfigDoc);
            // The invoker is built from the cached assembly, client type name and endpoint.
            // Timeout, credentials and address overrides are then set on it for this run only, so
            // the cached entry is not changed.
            IWCFServiceInvoker wcfInvoker = this._serviceInvokerProvider.CreateWCFServiceInvoker(session, assembly, serviceClientTypeName, endPoint);
            wcfInvoker.RequestTimeOut = configuration.RequestTimeOut;
            if (configuration.UseAuthentication)
            {
                // Credentials are built again on every run from the current configuration, even
                // though the cached proxy was built with the credentials in force when it was
                // first created.
                NetworkCredential networkCredentials = configuration.GetNetworkCredentials(this._serviceInvokerProvider);
                wcfInvoker.AuthenticationCredentials = networkCredentials;
            }
            if (configuration.UseCustomEndPoint)
            {
                // The flag and the address are set together, and only when the configuration asks
                // for a custom endpoint; otherwise the cached endpoint's address is used.
                wcfInvoker.UseCustomEndPointAdress = true;
                wcfInvoker.CustomEndPointAddress = configuration.CustomEndPoint;
            }
            // The status is set before the call and overwritten only when the call fails, so every
            // successful invoke reports Successful.
            args.LastExecutionStatus = LastExecutionStatus.Successful;
            // The returned result carries its own XmlMethod document, and every write-back below
            // reads its Value elements from it rather than from xmlConfigDoc.
            InvokeResult wcfResult = wcfInvoker.Invoke(xmlConfigDoc);
            // Only keyword additions or updates set this flag; the property bag and system keyword
            // branches leave it as it is.
            bool isDocumentChanged = false;
            if (!wcfResult.Success)
            {
                args.LastExecutionStatus = LastExecutionStatus.Failed;
                // A declared service fault writes its own mappings back and is governed by
                // BreakProcessingOnSvcFault; any other failure is governed only by
                // BreakProcessingOnFailure and writes nothing back.
                if (wcfResult.FaultException != null && !(string.IsNullOrWhiteSpace(wcfResult.FaultExceptionDetailTypeName)))
                {
                    // The fault's detail type name picks which Fault element in the returned
                    // method document supplies the mappings; with no matching Fault, nothing is
                    // written back and this stays false.
                    isDocumentChanged = this.ProcessServiceFaultMappings(session, item, configuration, args, wcfResult.XmlMethod, assembly, wcfResult.FaultExceptionDetailTypeName);
                    if (configuration.BreakProcessingOnSvcFault)
                    {
                        // A declared fault breaks the task list only when
                        // BreakProcessingOnSvcFault is set, whatever BreakProcessingOnFailure
                        // says.
                        args.WorkflowTrace.Write("Breaking task list execution due to failed service call (method declared service fault)");
                        result = ExecutionResult.BreakAll;
                    }
                }
                else if (configuration.BreakProcessingOnFailure)
                {
                    // Reached for failures with no fault exception or no detail type name, such as
                    // a call that never reached a declared fault contract.
                    args.WorkflowTrace.Write("Breaking task list execution due to failed service call");
                    result = ExecutionResult.BreakAll;
                }
            }
            else
            {
                // Only a successful call writes output and ref mappings back, taking values from
                // the returned document.
                isDocumentChanged = this.ProcessOutputAndRefMappings(session, item, configuration, args, wcfResult.XmlMethod, assembly);
            }
            // The document is stored only when a keyword was added or changed; property bag
            // updates on their own do not cause a store.
            if (isDocumentChanged)
            {
                // A single store per run, made after every mapping has been applied, so many
                // keyword changes lead to one write of the item.
                Meldanix.Core.WorkflowServerUtils.StoreDocument(
                                    session, item, Meldanix.Core.StorageType.Direct, Meldanix.Core.StorageOptions.None, true);
            }
            // Returns None or BreakAll; a failed call alone does not break processing unless a
            // flag asks for it.
            return result;
        }
        /// <summary>
        /// Walks every Keyword, Property and Value node under a Mapping in the per-run copy and
        /// adds one Value sibling per input value under the same Mapping, except for literal Value
        /// nodes, which are expanded where they stand. Nothing on the work item or in the property
        /// bag is changed here.
        /// </summary>
        private void ProcessInputAndRefMappings(
                    Meldanix.ISession session, 
                    Meldanix.Workflow.IWorkItem item, 
                    Meldanix.Workflow.Tasks.Actions.CallWCFService.TaskConfiguration configuration, 
                    Meldanix.Workflow.Tasks.ITaskExecutionArgs args, 
                    XmlDocument xmlConfigDoc)
        {
            Meldanix.Workflow.Shared.Guard.VerifyArgumentNotNull(session, "session");
            Meldanix.Workflow.Shared.Guard.VerifyArgumentNotNull(item, "item");
            Meldanix.Workflow.Shared.Guard.VerifyArgumentNotNull(configuration, "configuration");
            Meldanix.Workflow.Shared.Guard.VerifyArgumentNotNull(args, "args");
            Meldanix.Workflow.Shared.Guard.VerifyArgumentNotNull(xmlConfigDoc, "xmlConfigDoc");
            args.WorkflowTrace.Write("Processing input and by ref mappings...");
            // The property bag is fetched once and used for every Property mapping and for the
            // formatter of each literal value.
            IPropertyBag propertyBag = this._taskExecutionUtils.PropertyBags.GetPropertyBag(session, configuration.PropertyBagType, item, args);
            // ToList takes a snapshot of the selection first; otherwise the Value elements
            // appended in this loop would match Mapping/Value and be visited and expanded as
            // literal values.
            foreach (XmlNode xmlMappingValueNode in xmlConfigDoc.SelectNodes("child::*//Mapping/Keyword|child::*//Mapping/Property|child::*//Mapping/Value").Cast<XmlNode>().ToList())
            {
                bool isIn;
                bool isOut;
                // The direction comes from the nearest ancestor that has a ReturnValue name or a
                // direction attribute, never from the mapping node itself.
                this.GetMappingDirection(xmlMappingValueNode, out isIn, out isOut);
                // Nodes with neither flag set still take part as input, so only pure outputs are
                // skipped here.
                if ((isIn || !isOut))
                {
                    // Both names are compared case-sensitively; any other node in the selection is
                    // a literal Value node and falls to the last branch.
                    bool isKeyword = (string.Compare(xmlMappingValueNode.LocalName, "Keyword") == 0);
                    bool isProperty = (string.Compare(xmlMappingValueNode.LocalName, "Property") == 0);
                    if (isKeyword)
                    {
                        // The node text must be a number; Convert.ToInt64 throws FormatException
                        // for other text, which stops the whole task.
                        long keywordTypeID = Convert.ToInt64(xmlMappingValueNode.InnerText);
                        // Negative keyword type IDs are handled as system keywords and yield a
                        // single value; non-negative IDs add one Value element for each keyword of
                        // that type on the item.
                        if ((keywordTypeID < 0))
                        {
                            // Exactly one Value is appended for a system keyword, even when the
                            // returned value is null, in which case Convert.ToString gives an
                            // empty string.
                            object systemKeywordValue = this._taskExecutionUtils.WorkItems.GetSystemKeywordValue(session, item, keywordTypeID, true, args.LifeCycleID, true);
                            XmlElement xmlValueNode = xmlConfigDoc.CreateElement("Value");
                            xmlValueNode.InnerText = Convert.ToString(systemKeywordValue);
                            // The new Value goes under the Keyword node's parent Mapping element,
                            // next to the Keyword node, which is where output mapping later looks
                            // for values too.
                            xmlMappingValueNode.ParentNode.AppendChild(xmlValueNode);
                        }
                        else
                        {
                            // The work item is read as an item with keywords, so it can be asked
                            // for keywords of a given type.
                            IWorkItemWithKeywords documentOrFolder = this._taskExecutionUtils.WorkItems.GetWorkItemAs<IWorkItemWithKeywords>(item);
                            // The keyword type is resolved in the session's data source from the
                            // ID in the mapping text.
                            IKeywordType keywordType = Meldanix.Common.Core.Keywords.KeywordType.FromID(session.DataSourceName, keywordTypeID);
                            // When the item has no keywords of this type, no Value is appended and
                            // the mapping goes into the call with no values.
                            var keywordList = documentOrFolder.GetKeywordsOfType(keywordType);
                            foreach (IKeyword keyword in keywordList)
                            {
                                XmlElement xmlValueNode = xmlConfigDoc.CreateElement("Value");
                                // Each keyword becomes its own Value element, so three keywords of
                                // the type give three Value siblings, in the order the item
                                // returns them.
                                xmlValueNode.InnerText = Convert.ToString(keyword.GetLocalizedString(ForceSecurityMask.Value));
                                xmlMappingValueNode.ParentNode.AppendChild(xmlValueNode);
                            }
                        }
                    }
                    else if (isProperty)
                    {
                        string propertyName = xmlMappingValueNode.InnerText;
                        string[] array;
                        // When the property cannot be read as an array, nothing is appended and
                        // the mapping goes into the call without values.
                        if (this._propertyBagService.TryGetPropertyArray(propertyBag, args.WorkflowTrace, propertyName, out array))
                        {
                            // Each array element becomes one Value; for example a property holding
                            // "a" and "b" adds two Value elements under the mapping.
                            foreach (string value in array)
                            {
                                XmlElement xmlValueNode = xmlConfigDoc.CreateElement("Value");
                                xmlValueNode.InnerText = Convert.ToString(value);
                                xmlMappingValueNode.ParentNode.AppendChild(xmlValueNode);
                            }
                        }
                    }
                    else
                    {
                        // Literal Value nodes go through text expansion, so tokens in the
                        // configured text are replaced from the item, life cycle, queue and
                        // property bag before the call.
                        Meldanix.Workflow.ITextFormatter formatter = this._textFormatterProvider.Create(session, item, args.LifeCycle, args.Queue, propertyBag, false);
                        // The lambda captures this run's formatter, so tokens are expanded against
                        // this item and property bag only.
                        Func<string, string> expandTextFunction = ((string val) => formatter.ExpandText(val));
                        // The provider gets the node and the expansion function; which attributes
                        // it reads and how it rewrites the node are decided inside the provider.
                        this._serviceInvokerProvider.HandleParseTokensAndIsArrayAttribute(xmlMappingValueNode, expandTextFunction);
                    }
                }
            }
        }
        
        /// <summary>
        /// Takes only Keyword and Property mapping nodes from the returned document, leaving out
        /// literal Value nodes, and passes them to ProcessMappingList in non-fault mode, so the
        /// direction check applies. Returns whether keywords changed.
        /// </summary>
        private bool ProcessOutputAndRefMappings(
                    Meldanix.ISession session, 
                    Meldanix.Workflow.IWorkItem item, 
                    Meldanix.Workflow.Tasks.Actions.CallWCFService.TaskConfiguration configuration, 
                    Meldanix.Workflow.Tasks.ITaskExecutionArgs args, 
                    XmlDocument xmlConfigDoc, 
                    Assembly assembly)
        {
            Meldanix.Workflow.Shared.Guard.VerifyArgumentNotNull(session, "session");
            Meldanix.Workflow.Shared.Guard.VerifyArgumentNotNull(item, "item");
            Meldanix.Workflow.Shared.Guard.VerifyArgumentNotNull(configuration, "configuration");
            Meldanix.Workflow.Shared.Guard.VerifyArgumentNotNull(args, "args");
            Meldanix.Workflow.Shared.Guard.VerifyArgumentNotNull(xmlConfigDoc, "xmlConfigDoc");
            Meldanix.Workflow.Shared.Guard.VerifyArgumentNotNull(assembly, "assembly");
            // The descendant axis selects matching mappings anywhere below the root element.
            XmlNodeList xmlMappings = xmlConfigDoc.SelectNodes("child::*//Mapping/Keyword|child::*//Mapping/Property");
            return this.ProcessMappingList(session, item, configuration, args, xmlConfigDoc, assembly, false, xmlMappings);
        }
        
        /// <summary>
        /// Finds the Fault element whose type attribute equals the fault detail type name and
        /// applies only the mappings below it, in fault mode. Returns false without changing
        /// anything when no Fault matches.
        /// </summary>
        private bool ProcessServiceFaultMappings(
                    Meldanix.ISession session, 
                    Meldanix.Workflow.IWorkItem item, 
                    Meldanix.Workflow.Tasks.Actions.CallWCFService.TaskConfiguration configuration, 
                    Meldanix.Workflow.Tasks.ITaskExecutionArgs args, 
                    XmlDocument xmlConfigDoc, 
                    Assembly assembly, 
                    string faultExceptionDetailTypeName)
        {
            Meldanix.Workflow.Shared.Guard.VerifyArgumentNotNull(session, "session");
            Meldanix.Workflow.Shared.Guard.VerifyArgumentNotNull(item, "item");
            Meldanix.Workflow.Shared.Guard.VerifyArgumentNotNull(configuration, "configuration");
            Meldanix.Workflow.Shared.Guard.VerifyArgumentNotNull(args, "args");
            Meldanix.Workflow.Shared.Guard.VerifyArgumentNotNull(xmlConfigDoc, "xmlConfigDoc");
            Meldanix.Workflow.Shared.Guard.VerifyArgumentNotNull(assembly, "assembly");
            Meldanix.Workflow.Shared.Guard.StringIsNotNullOrWhitespace(faultExceptionDetailTypeName, "faultExceptionDetailTypeName");
            // The type attribute must match the detail type name exactly, including case and
            // namespace qualification.
            XmlElement xmlConfigFault = xmlConfigDoc.SelectSingleNode(string.Format("/WebServiceCall/Method/FaultList/Fault[@type=\'{0}\']", faultExceptionDetailTypeName)) as XmlElement;
            // A missing Fault mapping is traced, not treated as an error, and the failure status
            // set by Execute stays in place.
            if ((xmlConfigFault == null))
            {
                args.WorkflowTrace.Write(("There is no mapping information for the fault exception type: " + faultExceptionDetailTypeName));
                return false;
            }
            // This selection is relative to the chosen Fault, so mappings of other faults or of
            // normal outputs are not touched.
            XmlNodeList xmlMappings = xmlConfigFault.SelectNodes("child::*//Mapping/Keyword|child::*//Mapping/Property");
            return this.ProcessMappingList(session, item, configuration, args, xmlConfigDoc, assembly, true, xmlMappings);
        }
        
        /// <summary>
        /// Applies a list of returned mappings to the work item and property bag: keyword mappings
        /// add, update or blank keywords, and property mappings set, convert or remove properties.
        /// Returns true when a regular keyword type was added or updated.
        /// </summary>
        private bool ProcessMappingList(
                    Meldanix.ISession session, 
                    Meldanix.Workflow.IWorkItem item, 
                    Meldanix.Workflow.Tasks.Actions.CallWCFService.TaskConfiguration configuration, 
                    Meldanix.Workflow.Tasks.ITaskExecutionArgs args, 
                    XmlDocument xmlConfigDoc, 
                    Assembly assembly, 
                    bool isFaultException, 
                    XmlNodeList xmlMappingList)
        {
            Meldanix.Workflow.Shared.Guard.VerifyArgumentNotNull(session, "session");
            Meldanix.Workflow.Shared.Guard.VerifyArgumentNotNull(item, "item");
            Meldanix.Workflow.Shared.Guard.VerifyArgumentNotNull(configuration, "configuration");
            Meldanix.Workflow.Shared.Guard.VerifyArgumentNotNull(args, "args");
            Meldanix.Workflow.Shared.Guard.VerifyArgumentNotNull(xmlConfigDoc, "xmlConfigDoc");
            Meldanix.Workflow.Shared.Guard.VerifyArgumentNotNull(assembly, "assembly");
            Meldanix.Workflow.Shared.Guard.VerifyArgumentNotNull(xmlMappingList, "xmlMappingList");
            if (isFaultException)
            {
                args.WorkflowTrace.Write("Processing fault exception mappings...");
            }
            else
            {
                args.WorkflowTrace.Write("Processing output and by ref mappings...");
            }
            bool isDocumentChanged = false;
            // The same property bag type as on input is used, so ref properties are read and
            // written in the same bag.
            IPropertyBag propertyBag = this._taskExecutionUtils.PropertyBags.GetPropertyBag(session, configuration.PropertyBagType, item, args);
            // The list is only read in this loop; changes go to keywords and the property bag, not
            // to the XML.
            foreach (XmlNode xmlMappingValueNode in xmlMappingList)
            {
                // Fault mappings skip the direction check, so every keyword in a fault is added
                // and never updated in place.
                bool isIn = false;
                bool isOut;
                XmlNodeList xmlMappingNodeList;
                if ((isFaultException == false))
                {
                    bool isInTemp;
                    bool isOutTemp;
                    this.GetMappingDirection(xmlMappingValueNode, out isInTemp, out isOutTemp);
                    // On output, a "ref" mapping updates existing keywords in place, a pure output
                    // only adds new ones, and a pure input is skipped.
                    isIn = (isInTemp && isOutTemp);
                    if ((isInTemp && !isOutTemp))
                    {
                        continue;
                    }
                }
                // The values are the Value children of the same Mapping parent, that is, whatever
                // the invoker placed in the returned document.
                xmlMappingNodeList = xmlMappingValueNode.ParentNode.SelectNodes("Value");
                if ((string.Compare(xmlMappingValueNode.LocalName, "Keyword") == 0))
                {
                    IWorkItemWithKeywords documentOrFolder = this._taskExecutionUtils.WorkItems.GetWorkItemAs<IWorkItemWithKeywords>(item);
                    // The item type's keyword types are used below to check that a regular keyword
                    // type applies to this item.
                    Meldanix.ICoreObjectList<IKeywordType> keywordTypeList = documentOrFolder.KeywordTypes;
                    long keywordTypeID = Convert.ToInt64(xmlMappingValueNode.InnerText);
                    // Keywords locked by records management are only traced, never changed, and
                    // leave the document marked as unchanged.
                    if (args.IsKeywordsReadOnly)
                    {
                        args.WorkflowTrace.Write(string.Format("Keyword type {0} was not added/changed on document [{1}] {2} as it is locked b" +
                                            "y records management", keywordTypeID, item.ID, item.Name));
                    }
                    else if ((keywordTypeID < 0))
                    {
                        // A system keyword takes only the first returned value; any further values
                        // are ignored.
                        if ((xmlMappingNodeList.Count > 0))
                        {
                            // With no returned Value the system keyword is left unchanged; with
                            // several, only the first is written.
                            this._taskExecutionUtils.WorkItems.SetSystemKeywordValue(session, args.WorkflowTrace, documentOrFolder, keywordTypeID, xmlMappingNodeList[0].InnerText, args.LifeCycleID, false);
                        }
                    }
                    else
                    {
                        // Find returns null when the keyword type is not part of the item's type,
                        // which is traced and skipped without failing.
                        IKeywordType keywordType = keywordTypeList.Find(keywordTypeID);
                        if ((keywordType == null))
                        {
                            args.WorkflowTrace.Write(string.Format("Keyword type ID {0} is not on content {1} item type {2}", keywordTypeID, item.IdentificationStringShort, item.ItemTypeID));
                        }
                        else
                        {
                            // Pure outputs and every fault mapping add one new keyword per
                            // returned Value; for example two values add two keywords, next to any
                            // existing keywords of that type.
                            if ((isIn == false))
                            {
                                foreach (XmlNode xmlValueNode in xmlMappingNodeList)
                                {
                                    args.WorkflowTrace.Write(string.Format("Adding keyword [{0}] {1} with the value {2}", keywordType.ID, keywordType.Name, xmlValueNode.InnerText));
                                    IKeyword keyword = keywordType.CreateKeyword(session);
                                    keyword.SetLocalizedString(xmlValueNode.InnerText);
                                    // The result of the add attempt is not checked, so the
                                    // document counts as changed even if an add fails.
                                    this._taskExecutionUtils.Keywords.TryAddKeywordToDocument(session, args.WorkflowTrace, documentOrFolder, keyword);
                                    isDocumentChanged = true;
                                }
                            }
                            else
                            {
                                // The keywords are copied into a local list so they can be
                                // addressed by index while values are paired with them.
                                Meldanix.Common.Core.CoreObjectList<IKeyword> keywordList = new Meldanix.Common.Core.CoreObjectList<IKeyword>();
                                keywordList.AddRange(documentOrFolder.GetKeywordsOfType(keywordType));
                                // Existing keywords are paired with returned values by position.
                                // Surplus keywords are blanked and surplus values are added: for
                                // example 3 keywords and 1 value update the first and blank the
                                // other two.
                                for (int i = 0; (i < xmlMappingNodeList.Count); i = (i + 1))
                                {
                                    XmlNode xmlValueNode = xmlMappingNodeList[i];
                                    // Stops once the values outrun the existing keywords; the
                                    // remaining values are added in the branch below.
                                    if ((i >= keywordList.Count))
                                    {
                                        break;
                                    }
                                    args.WorkflowTrace.Write(string.Format("Updating keyword [{0}] {1} with the value {2}", keywordType.ID, keywordType.Name, xmlValueNode.InnerText));
                                    keywordList[i].SetLocalizedString(xmlValueNode.InnerText);
                                }
                                // For example, one keyword and three values update the keyword and
                                // add two more; equal counts only update.
                                if ((keywordList.Count > xmlMappingNodeList.Count))
                                {
                                    for (int i = xmlMappingNodeList.Count; (i < keywordList.Count); i = (i + 1))
                                    {
                                        keywordList[i].SetBlank();
                                    }
                                }
                                else if ((keywordList.Count < xmlMappingNodeList.Count))
                                {
                                    for (int i = keywordList.Count; (i < xmlMappingNodeList.Count); i = (i + 1))
                                    {
                                        XmlNode xmlValueNode = xmlMappingNodeList[i];
                                        args.WorkflowTrace.Write(string.Format("Adding keyword [{0}] {1} with the value {2}", keywordType.ID, keywordType.Name, xmlValueNode.InnerText));
                                        IKeyword keyword = keywordType.CreateKeyword(session);
                                        keyword.SetLocalizedString(xmlValueNode.InnerText);
                                        this._taskExecutionUtils.Keywords.TryAddKeywordToDocument(session, args.WorkflowTrace, documentOrFolder, keyword);
                                    }
                                }
                                // Set for every ref keyword mapping, even when the item had no
                                // keywords of the type and no values came back.
                                isDocumentChanged = true;
                            }
                        }
                    }
                }
                else
                {
                    // The mapping text is the property name, and it is used as it stands for both
                    // removal and setting.
                    string propertyName = xmlMappingValueNode.InnerText;
                    // When no Value is returned, the property is removed rather than set to an
                    // empty value.
                    if ((xmlMappingNodeList.Count == 0))
                    {
                        // Removal happens for every mapping direction that reaches here, ref
                        // properties included, whenever the returned mapping has no values.
                        propertyBag.Remove(propertyName);
                    }
                    else if ((this.GetMappingType(xmlMappingValueNode, assembly) != null))
                    {
                        // The type is looked up a second time here; a mapping whose type resolves
                        // to null is skipped without a trace, and one with no type attribute above
                        // it throws.
                        Type propertyType = this.GetMappingType(xmlMappingValueNode, assembly);
                        // Array mode depends only on an isArray attribute somewhere above the
                        // mapping, not on how many values came back.
                        bool isMappingArray = this.IsMappingAnArray(xmlMappingValueNode);
                        if (isMappingArray)
                        {
                            Type valueType = propertyType;
                            // Enum arrays are stored as strings, while each element is still
                            // converted through the enum type.
                            if (propertyType.IsEnum)
                            {
                                valueType = typeof(string);
                            }
                            // The array length equals the number of returned values, so one value
                            // in array mode still gives a one-element array.
                            Array array = Array.CreateInstance(valueType, xmlMappingNodeList.Count);
                            for (int i = 0; (i < xmlMappingNodeList.Count); i = (i + 1))
                            {
                                // Each element is converted with ChangeDataType to the mapping's
                                // type, even when the array itself holds strings because that type
                                // is an enum.
                                array.SetValue(xmlMappingNodeList[i].InnerText.ChangeDataType(propertyType), i);
                            }
                            args.WorkflowTrace.Write(("Setting property " 
                                            + (propertyName + (" to an array of " + valueType.FullName))));
                            this._propertyBagService.SetProperty(propertyBag, args.WorkflowTrace, propertyName, array);
                        }
                        else
                        {
                            args.WorkflowTrace.Write(("Setting property " 
                                            + (propertyName + (" to value " + xmlMappingNodeList[0].InnerText))));
                            // Only the first Value is used for a non-array property; further
                            // values are dropped.
                            this._propertyBagService.SetProperty(propertyBag, args.WorkflowTrace, propertyName, xmlMappingNodeList[0].InnerText.ChangeDataType(propertyType));
                        }
                    }
                }
            }
            // False when only property bag entries or system keywords changed, so Execute does not
            // store the item in that case.
            return isDocumentChanged;
        }
        
        /// <summary>
        /// Walks up from the parent of the given node, so a direction attribute on the Keyword or
        /// Property node itself is never read. For example, a Parameter ancestor with
        /// direction="ref" gives isIn and isOut both true.
        /// </summary>
        private void GetMappingDirection(XmlNode xmlMappingNode, out bool isIn, out bool isOut)
        {
            Meldanix.Workflow.Shared.Guard.VerifyArgumentNotNull(xmlMappingNode, "xmlMappingNode");
            // Default when no ancestor carries a direction or a ReturnValue element: the value is
            // treated as input only.
            isIn = true;
            isOut = false;
            XmlNode xmlParentNode;
            // The nearest ancestor decides. A ReturnValue element means output only; a direction
            // attribute of "ref" sets both flags, "in" only input, "out" only output, and any
            // other value sets neither.
            for (xmlParentNode = xmlMappingNode.ParentNode; (xmlParentNode != null); xmlParentNode = xmlParentNode.ParentNode)
            {
                if ((string.Compare(xmlParentNode.LocalName, "ReturnValue") == 0))
                {
                    isIn = false;
                    isOut = true;
                    break;
                }
                // The attribute XPath returns null for the document node, so the walk ends quietly
                // at the root if no direction is found.
                XmlNode xmlDirectionAttributeNode = xmlParentNode.SelectSingleNode("@direction");
                if ((xmlDirectionAttributeNode != null))
                {
                    // string.Compare is case-sensitive here, so "In" or "REF" match neither test
                    // and leave both flags false.
                    isIn = ((string.Compare(xmlDirectionAttributeNode.InnerText, "in") == 0) 
                                || (string.Compare(xmlDirectionAttributeNode.InnerText, "ref") == 0));
                    isOut = ((string.Compare(xmlDirectionAttributeNode.InnerText, "out") == 0) 
                                || (string.Compare(xmlDirectionAttributeNode.InnerText, "ref") == 0));
                    break;
                }
            }
        }
        
        /// <summary>
        /// Returns the type named by the nearest ancestor's type attribute, looked up first in the
        /// proxy assembly and then with Type.GetType; returns null if neither finds it. Throws if
        /// no ancestor has a type attribute.
        /// </summary>
        private Type GetMappingType(XmlNode xmlMappingNode, Assembly assembly)
        {
            Meldanix.Workflow.Shared.Guard.VerifyArgumentNotNull(xmlMappingNode, "xmlMappingNode");
            Meldanix.Workflow.Shared.Guard.VerifyArgumentNotNull(assembly, "assembly");
            // Nullability is decided by looking at all ancestors, separately from the nearest type
            // attribute, before the type lookup starts.
            bool isMappingNullable = this.IsMappingNullable(xmlMappingNode);
            for (XmlNode xmlParentNode = xmlMappingNode.ParentNode; (xmlParentNode != null); xmlParentNode = xmlParentNode.ParentNode)
            {
                XmlNode xmlTypeAttributeNode = xmlParentNode.SelectSingleNode("@type");
                if ((xmlTypeAttributeNode != null))
                {
                    // The proxy assembly is searched first. Only framework types found with
                    // Type.GetType are widened to their nullable form; proxy types are returned as
                    // they are.
                    Type type = assembly.GetType(xmlTypeAttributeNode.InnerText);
                    if ((type == null))
                    {
                        // Type.GetType finds framework types by names such as "System.Int32"
                        // without an assembly name; other names not in the proxy assembly give
                        // null.
                        type = Type.GetType(xmlTypeAttributeNode.InnerText);
                        if ((isMappingNullable && (type != null)))
                        {
                            // The nullable form is chosen from the type code, so only types with a
                            // type code that GetNullableType handles are widened.
                            type = ExtensionMethods.GetNullableType(Type.GetTypeCode(type));
                        }
                    }
                    // The first type attribute found decides, even when it resolves to null;
                    // attributes further up are not tried.
                    return type;
                }
            }
            // Reached when no ancestor declares a type attribute.
            throw new Exception("Failed to determine data type of mapping node");
        }
        
        /// <summary>
        /// Reports whether any ancestor of the mapping node has an isArray attribute set to true;
        /// ProcessMappingList uses it to choose between setting an array and setting a single
        /// value.
        /// </summary>
        private bool IsMappingAnArray(XmlNode xmlMappingNode)
        {
            Meldanix.Workflow.Shared.Guard.VerifyArgumentNotNull(xmlMappingNode, "xmlMappingNode");
            for (XmlNode xmlParentNode = xmlMappingNode.ParentNode; (xmlParentNode != null); xmlParentNode = xmlParentNode.ParentNode)
            {
                XmlNode xmlIsArrayAttributeNode = xmlParentNode.SelectSingleNode("@isArray");
                // Any ancestor with a true flag makes the mapping an array, regardless of how
                // close it is; a value that is not a valid boolean throws.
                if (((xmlIsArrayAttributeNode != null) 
                            && Convert.ToBoolean(xmlIsArrayAttributeNode.InnerText)))
                {
                    return true;
                }
            }
            // Also reached when every isArray attribute found is false.
            return false;
        }
        
        /// <summary>
        /// Same ancestor walk as IsMappingAnArray, but for isNullable; one true attribute anywhere
        /// above the mapping is enough, and Convert.ToBoolean throws FormatException for text other
        /// than true or false in any case.
        /// </summary>
        private bool IsMappingNullable(XmlNode xmlMappingNode)
        {
            Meldanix.Workflow.Shared.Guard.VerifyArgumentNotNull(xmlMappingNode, "xmlMappingNode");
            for (XmlNode xmlParentNode = xmlMappingNode.ParentNode; (xmlParentNode != null); xmlParentNode = xmlParentNode.ParentNode)
            {
                XmlNode xmlIsNullableAttributeNode = xmlParentNode.SelectSingleNode("@isNullable");
                if (((xmlIsNullableAttributeNode != null) 
                            && Convert.ToBoolean(xmlIsNullableAttributeNode.InnerText)))
                {
                    return true;
                }
            }
            return false;
        }
        
        /// <summary>
        /// Parses the full configuration XML and builds a new document whose WebServiceCall root
        /// holds a deep copy of the configured contract's method element. It also returns the
        /// contract's serviceClient attribute. That root and Method layout is what the fault XPath
        /// in ProcessServiceFaultMappings expects.
        /// </summary>
        private void GetXmlMethodConfig(TaskConfiguration config, out XmlDocument xmlConfigDoc, out string serviceClientTypeName)
        {
            Meldanix.Workflow.Shared.Guard.VerifyArgumentNotNull(config, "config");
            
            XmlDocument xfComplete = new XmlDocument() { XmlResolver = null };

            // The configuration XML is parsed through the SecureLoadXml extension on a document
            // whose resolver is null.
            xfComplete.SecureLoadXml(config.ConfigurationXML);
            
            XmlDocument xfWCFXML = new XmlDocument() { XmlResolver = null };
            // WebServiceCall is created as the root element of the new document, so the method
            // copy appended below sits under it.
            XmlNode wcf = xfWCFXML.CreateElement("WebServiceCall");
            xfWCFXML.AppendChild(wcf);

            // The contract and method names are put into the XPath as they are, so a quote in
            // either would break the query.
            string query = string.Format("/WebServiceInformation/Contracts/Contract[@name='{0}']/Methods/Method[@name='{1}']",
                 config.ContractName, config.MethodName);
            
            // When the contract or method is missing from the configuration, SelectSingleNode
            // returns null and this line throws a NullReferenceException.
            XmlNode xmlNode = ((XmlElement)xfComplete.SelectSingleNode(query)).CloneNode(true);
            // The cloned node still belongs to the full configuration document, so it must be
            // imported before it can be appended to the new one.
            xmlNode = xfWCFXML.ImportNode(xmlNode, true);
            wcf.AppendChild(xmlNode);

            // The contract is selected again only to read its serviceClient attribute; the method
            // lookup above already proved the contract exists.
            string methodClientQuery = string.Format("/WebServiceInformation/Contracts/Contract[@name='{0}']", config.ContractName);
            XmlElement contractNode = xfComplete.SelectSingleNode(methodClientQuery) as XmlElement;
            // XmlElement.GetAttribute gives an empty string when the attribute is absent, so a
            // missing serviceClient reaches the invoker as an empty type name.
            serviceClientTypeName = contractNode.GetAttribute("serviceClient");
            
            xmlConfigDoc = xfWCFXML;
        }
        
        /// <summary>
        /// Returns the proxy assembly, client type name, endpoint and method document for this
        /// task, building and caching them on the first run for a data source and task ID. Later
        /// runs read the cached entry without taking the lock.
        /// </summary>
        private Assembly GetProxyAssembly(
                    Meldanix.ISession session, 
                    TaskConfiguration configuration, 
                    Meldanix.Workflow.Tasks.ITaskExecutionArgs args, 
                    out string serviceClientTypeName, 
                    out XmlDocument xmlMethodDoc, 
                    out ServiceEndpoint endPoint)
        {
            Meldanix.Workflow.Shared.Guard.VerifyArgumentNotNull(session, "session");
            Meldanix.Workflow.Shared.Guard.VerifyArgumentNotNull(configuration, "configuration");
            Meldanix.Workflow.Shared.Guard.VerifyArgumentNotNull(args, "args");
            string serviceLocation = string.Empty;
            // The service information record is read on every run, even when the proxy is later
            // taken from the cache.
            if (configuration.WebServiceInformationID.HasValue)
            {
                IWebServiceInfo info = this._webServiceInfoProvider.GetWebServiceInfo(session.DataSourceName, configuration.WebServiceInformationID.Value);
                if ((info != null))
                {
                    serviceLocation = info.WsdlLocation;
                }
            }
            else
            {
                // A configured service information ID takes precedence over the direct location;
                // if that ID finds no record, the location stays an empty string.
                serviceLocation = configuration.ServiceLocation;
            }
            // Stays true on the fast path and when another thread built the entry while this one
            // waited for the lock.
            bool isCached = true;
            CachedConfig cachedValue;
            object cacheLock;
            // The lookup also returns the lock object to use when the entry is missing, so threads
            // building the same entry share it.
            if (!(this._dataSourceCache.TryGetCachedActionConfiguration(session.DataSourceName, args.TaskID, out cachedValue, out cacheLock)))
            {
                // Double-checked locking: the lookup is repeated inside the lock so only one
                // thread builds and stores the configuration for a task, and later threads reuse
                // it.
                lock (cacheLock)
                {
                    if (!(this._dataSourceCache.TryGetCachedActionConfiguration(session.DataSourceName, args.TaskID, out cachedValue, out cacheLock)))
                    {
                        // An unconfigured action throws before any proxy is requested, and nothing
                        // is cached, so each run throws again until it is configured.
                        if (string.IsNullOrWhiteSpace(configuration.ConfigurationXML))
                        {
                            throw new TaskTypeConfigurationException("The action has not been configured");
                        }
                        
                        // Only the thread that builds the entry clears this flag, so the "cached"
                        // trace line is written whenever the configuration came from the cache.
                        isCached = false;

                        XmlDocument xmlConfigDoc;
                        string clientTypeName;
                        // The method document and client type name come from the task's
                        // configuration XML, using the configured contract and method names.
                        this.GetXmlMethodConfig(configuration, out xmlConfigDoc, out clientTypeName);
                        
                        // The proxy cache is per data source, so tasks using the same service may
                        // share generated proxies through it.
                        IWCFServiceClientProxyCache proxyCache = this._dataSourceCache.GetWCFServiceClientProxyCache(session.DataSourceName);
                        NetworkCredential creds = configuration.GetNetworkCredentials(this._serviceInvokerProvider);
                        // The service location must form a valid absolute URI; an empty location,
                        // for example from an ID with no record, makes the Uri constructor throw.
                        Meldanix.Common.Core.AssemblyAndEndPoints proxyDll = proxyCache.GetProxyAssembly(session, configuration.MetaDataProtocol, new Uri(serviceLocation), creds, configuration.RequestTimeOut);

                        // The entry is filled completely before it is stored, so readers never see
                        // a partly built configuration.
                        cachedValue = new CachedConfig();
                        cachedValue.Assembly = proxyDll.Assembly;
                        cachedValue.XmlMethodDoc = xmlConfigDoc;
                        cachedValue.ServiceClientTypeName = clientTypeName;
                        ServiceEndpoint ep;
                        // The endpoint name must exist in the proxy's endpoint map; otherwise a
                        // configuration error is thrown and nothing is cached, so the next run
                        // tries the whole build again.
                        if (!(proxyDll.EndPointMap.TryGetValue(configuration.EndPointName, out ep)))
                        {
                            throw new TaskTypeConfigurationException(("Service does not contain an end point with the name \'" + (configuration.EndPointName + "\'")));
                        }
                        cachedValue.EndPoint = ep;
                        // Stored only after every step above has succeeded; any exception leaves
                        // the cache without an entry for this task.
                        this._dataSourceCache.SetCachedActionConfiguration(session.DataSourceName, args.TaskID, cachedValue);
                    }
                }
            }
            if (isCached)
            {
                args.WorkflowTrace.Write("Using action cached proxy assembly...");
            }
            // All four values come from the same cached entry, which is shared across runs; this
            // is why Execute copies the method document before changing it.
            serviceClientTypeName = cachedValue.ServiceClientTypeName;
            endPoint = cachedValue.EndPoint;
            xmlMethodDoc = cachedValue.XmlMethodDoc;
            return cachedValue.Assembly;
        }
        
        /// <summary>
        /// Everything a task needs to call the service, cached per data source and task ID so the
        /// proxy assembly and method configuration are built only once.
        /// </summary>
        internal class CachedConfig
        {
            
            /// <summary>
            /// The proxy assembly, used to create the service client and to resolve mapping types
            /// by name.
            /// </summary>
            public System.Reflection.Assembly Assembly
            {
                get;
                set;
            }
            
            /// <summary>
            /// Taken from the contract's serviceClient attribute and used by the invoker to pick
            /// the client type in the assembly.
            /// </summary>
            public string ServiceClientTypeName
            {
                get;
                set;
            }
            
            /// <summary>
            /// The endpoint found by the configured endpoint name in the proxy's endpoint map.
            /// </summary>
            public System.ServiceModel.Description.ServiceEndpoint EndPoint
            {
                get;
                set;
            }
            
            /// <summary>
            /// The WebServiceCall document holding one Method element. It is shared, and Execute
            /// only imports from it and never edits it.
            /// </summary>
            public System.Xml.XmlDocument XmlMethodDoc
            {
                get;
                set;
            }
        }
    }
}
