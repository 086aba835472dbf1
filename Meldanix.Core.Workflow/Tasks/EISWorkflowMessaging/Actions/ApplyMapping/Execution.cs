/*
 * Applies a stored message mapping to the XML blob of a message work item. Execute checks the
 * configured message item type and mapping IDs, verifies that the work item carries a message item
 * of the mapping's type, loads the blob as XML and hands it to ProcessMapping.
 * GetMapperConfiguration supplies the mapping tree, which is built from the mapping's own XML blob
 * and cached per data source and task ID. ProcessMapping runs that tree against the message to set
 * property bag values. When the mapping has keyword or attribute maps, it then runs the tree
 * against each related document and WorkView object. Errors raised while loading or mapping become
 * a False result and can be written to a configured property bag entry.
 */
using Meldanix.Core.Audit;
using Meldanix.Core.Workflow.Tasks.Configuration.EISWorkflowMessaging.Actions.ApplyMapping;
using Meldanix.Core.Workflow.Tasks.WorkView;
using Meldanix.Integrations.EISWorkflowMessaging.Workflow;
using System;
using System.Linq;
using Meldanix.WorkView;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.PropertyBags;

namespace Meldanix.Core.Workflow.Tasks.EISWorkflowMessaging.Actions.ApplyMapping
{
    /// <summary>
    /// This workflow task will take an existing MessageItem of a specified Type and with a specified MessageItemMapping,
    /// then either load the message blob or get the XML data in a property bag, 
    /// and walks through the expressions in the message mapping, evaluating the field XPath expressions, assigning values, etc
    /// </summary>
    class Execution : ExecutionBase<Core.Workflow.Tasks.Configuration.EISWorkflowMessaging.Actions.ApplyMapping.Configuration, IWorkItem>
    {
        /// <summary>
        /// Gives access to property bags and related work item lookup, and is passed on to the
        /// execution handlers and to every ProcessMappings call.
        /// </summary>
        private readonly ITaskExecutionUtils _taskExecutionUtils;
        private readonly Meldanix.Workflow.Services.IPropertyBagService _propertyBagService;
        private readonly Meldanix.WorkView.Providers.IObjectProvider _objectProvider;

        /// <summary>
        /// All three dependencies are required, and the guards reject a null argument before any
        /// field is assigned.
        /// </summary>
        public Execution(ITaskExecutionUtils taskExecutionUtils, Meldanix.Workflow.Services.IPropertyBagService propertyBagService,
            Meldanix.WorkView.Providers.IObjectProvider objectProvider)
        {
            Meldanix.Common.Guard.VerifyArgumentNotNull(taskExecutionUtils, nameof(taskExecutionUtils));
            Meldanix.Common.Guard.VerifyArgumentNotNull(propertyBagService, nameof(propertyBagService));
            Meldanix.Common.Guard.VerifyArgumentNotNull(objectProvider, nameof(objectProvider));

            this._taskExecutionUtils = taskExecutionUtils;
            _propertyBagService = propertyBagService;
            _objectProvider = objectProvider;
        }

        public override ExecutionResult Execute(ISession sessionIn, IWorkItem item, IQueue queue,
            Core.Workflow.Tasks.Configuration.EISWorkflowMessaging.Actions.ApplyMapping.Configuration configuration, ITaskExecutionArgs args)
        {
            Meldanix.Common.Guard.VerifyArgumentNotNull(sessionIn, "sessionIn");
            Meldanix.Common.Guard.VerifyArgumentNotNull(item, "item");
            Meldanix.Common.Guard.VerifyArgumentNotNull(configuration, "configuration");
            Meldanix.Common.Guard.VerifyArgumentNotNull(args, "args");
            // Starts as Failed. Only ProcessMapping sets it to Successful, and only after it
            // stores a related document whose keywords changed.
            args.LastExecutionStatus = LastExecutionStatus.Failed;
            // The cast requires the concrete Session type, so any other ISession implementation
            // throws here, outside the try block.
            Session session = (Session)sessionIn;
            string errorMessage = String.Empty;
            // Stays False unless ProcessMapping finishes without throwing, in which case it takes
            // ProcessMapping's result.
            ExecutionResult exeResult = ExecutionResult.False;

            long eisItemTypeId = configuration.EISMessageItemTypeID;
            // An ID of zero or below means the task was not configured. These checks and the
            // lookups below run outside the try block, so their exceptions leave the task instead
            // of becoming a False result.
            if (eisItemTypeId <= 0)
            {
                throw new TaskTypeConfigurationException(Meldanix.Localization.Strings.GetString("STR_WF_MSGITEMTYPE_NOT_CONFIGURED"));
            }

            long eisItemTypeMappingId = configuration.MappingItemID;
            if (eisItemTypeMappingId <= 0)
            {
                throw new TaskTypeConfigurationException(Meldanix.Localization.Strings.GetString("STR_WF_MAPPING_NOT_CONFIGURED"));
            }

            Integrations.EISWorkflowMessaging.EISMessageItemType itemType 
                = Integrations.EISWorkflowMessaging.EISMessageItemType.FromID(session.DataSourceName, eisItemTypeId);
            // A lookup that finds no type fails this check, which reports the requested ID.
            Meldanix.Integrations.MessagingUtilities.VerifyArgumentNotNull(itemType, "EISMessageItemType", eisItemTypeId);

            Integrations.EISWorkflowMessaging.EISMessageItemMapping mapping = itemType.GetMapping(eisItemTypeMappingId);
            Meldanix.Integrations.MessagingUtilities.VerifyArgumentNotNull(mapping, "EISMessageItemMapping", eisItemTypeMappingId);

            // The work item must be a MessageItemWorkItem that wraps a message item, and any other
            // kind of work item fails here.
            Meldanix.Integrations.MessagingUtilities.VerifyArgumentNotNull(item as Integrations.EISWorkflowMessaging.Workflow.MessageItemWorkItem, "MessageItemWorkItem");
            Integrations.EISWorkflowMessaging.EISMessageItem sourceMessageItem = (item as Integrations.EISWorkflowMessaging.Workflow.MessageItemWorkItem).MessageItem;
            Meldanix.Integrations.MessagingUtilities.VerifyArgumentNotNull(sourceMessageItem, "EISMessageItem");

            // A mapping belongs to one message item type, so applying it to a message of another
            // type is treated as a configuration error; for example, a mapping for type 7 applied
            // to a message of type 9 throws.
            if (sourceMessageItem.MessageItemTypeId != mapping.MessageItemTypeId)
            {
                throw new TaskTypeConfigurationException(Meldanix.Localization.Strings.GetString("STR_WF_APPLYMAPPING_TYPEMISMATCH"));
            }

            // Grab the blob from the EIS message item
            System.IO.Stream stream = sourceMessageItem.GetMessageBlob(session);
            // A message item without a retrievable blob is rejected, and the error reports its
            // DataBlobNum.
            Meldanix.Integrations.MessagingUtilities.VerifyArgumentNotNull(stream, "EISMessageItem.DataBlobNum", sourceMessageItem.DataBlobNum);

            // let's load the mapping into a mapper tool to build out the mapping tree
            IPropertyBag propertyBag;
            try
            {
                System.Xml.XmlDocument xmlDocument = new System.Xml.XmlDocument();
                // With no resolver set, the document does not fetch external resources that the
                // XML references.
                xmlDocument.XmlResolver = null;
                // Disposing the reader also closes the blob stream it wraps.
                using (var streamReader = new System.IO.StreamReader(stream))
                {
                    Meldanix.SecureXmlDocument.SecureLoad(xmlDocument, streamReader);
                    // The mapper is fetched only after the message has parsed, so a malformed
                    // message never triggers mapper construction.
                    XmlToOnBaseMapper mapperTool = GetMapperConfiguration(session, mapping, args);
                    Meldanix.Integrations.MessagingUtilities.VerifyArgumentNotNull(mapperTool, "EISMessageItemMapping.BlobId", mapping.BlobId);
                    exeResult = ProcessMapping(session, item, configuration, args, xmlDocument, mapperTool, mapping);
                }
            }
            catch (Exception ex)
            {
                // Any failure in parsing, mapper lookup or mapping lands here. The message is kept
                // for the property bag step below and written to the trace, and the task returns
                // False.
                errorMessage = ex.Message;
                exeResult = ExecutionResult.False;
                args.WorkflowTrace.Write(errorMessage);
            }

            // The property bag is fetched even on success, but it is only written when there is an
            // error message and a non-blank target property name.
            propertyBag = _taskExecutionUtils.PropertyBags.GetPropertyBag(args.Session, configuration.PropertyBagType, item, args);
            // save any errors to the propertybag
            if (!String.IsNullOrEmpty(errorMessage) && !String.IsNullOrWhiteSpace(configuration.ErrorMessageProperty))
            {
                propertyBag.Set(configuration.ErrorMessageProperty, errorMessage);
                // truncate a long message to avoid a long trace
                string traceErrorMessage = errorMessage;
                // The check counts characters while SubstringOfByteSize makes the cut. A
                // 250-character message is traced as its shortened start plus "...", while one of
                // exactly 100 characters is traced whole. The property itself receives the full
                // message.
                if (traceErrorMessage.Length > 100)
                {
                    traceErrorMessage = traceErrorMessage.SubstringOfByteSize(100) + "...";
                }
                args.WorkflowTrace.Write("Setting property " + configuration.ErrorMessageProperty +
                                                " to '" + traceErrorMessage + "'.");
            }


            return exeResult;
        }

        /// <summary>
        /// method to handle all the field processing for a given mapping on a given selection item (Document or WorkView Object).
        /// </summary>
        /// <param name="session">Database Session</param>
        /// <param name="content">Loaded selection item Document or WorkView Object.  Used for saved PropertyBag values.</param>
        /// <param name="args">the task execution arguments </param>
        /// <param name="messageXmlDoc">The response xml from the workflow messaging provider.</param>
        /// <param name="mapperTool">Mapping XML Document walker</param>
        private ExecutionResult ProcessMapping(Session session, IWorkItem content, Core.Workflow.Tasks.Configuration.EISWorkflowMessaging.Actions.ApplyMapping.Configuration configuration, ITaskExecutionArgs args, System.Xml.XmlDocument messageXmlDoc, XmlToOnBaseMapper mapperTool, Integrations.EISWorkflowMessaging.EISMessageItemMapping mapping)
        {
            // create an expression evaluator context for the trace handler and a property bag
            Integrations.EISWorkflowMessaging.EISMessageItemHandler handler = Integrations.EISWorkflowMessaging.EISMessageItemHandler.GetMessageItemHandler(session.DataSourceName);
            // The evaluator sends expression trace output into the workflow trace, and once it has
            // the property bag context, mapping expressions can read that item's property bag
            // values.
            Integrations.EISWorkflowMessaging.EISMessageItemHandler.MessageItemExpressionEvaluator mapperExpressionEvaluator = new Integrations.EISWorkflowMessaging.EISMessageItemHandler.MessageItemExpressionEvaluator(session, handler.GetExpressionLanguage(),
                new Integrations.EISWorkflowMessaging.EISMessageItemHandler.CallerTrace((s, m, a) => args.WorkflowTrace.Write(m, a)));
            IPropertyBag propertyBag = _taskExecutionUtils.PropertyBags.GetPropertyBag(args.Session, configuration.PropertyBagType, content, args);

            mapperExpressionEvaluator.AddPropertyBagContext(propertyBag);

            //handlers for when we find the respective content when processing the current mapping
            MessageBrokerPropertyExecutionHandler propertyHandler 
                = new MessageBrokerPropertyExecutionHandler(session, _taskExecutionUtils, _propertyBagService, content, args, configuration.PropertyBagType);
            // This first pass applies the mapping tree to the message with a handler that writes
            // to the property bag of the item being processed, and its return value is not used.
            mapperTool.ProcessMappings(_taskExecutionUtils, propertyHandler, messageXmlDoc, mapperExpressionEvaluator);

            //if this mapping has keyword or attribute maps, go find related content, descend and apply them
            if (mapping.HasKeywordMappings || mapping.HasWVAttributeMappings)
            {
                // look for related documents
                using (var relatedResults = _taskExecutionUtils.WorkItems.GetRelatedItems(session, content, false, args, configuration.RelatedConfiguration))
                {
                    // Each related item is visited in turn, and items that are neither documents
                    // nor WorkView objects are skipped.
                    while (relatedResults.MoveNext())
                    {
                        if (relatedResults.Current.WorkItemType == WorkItemType.Document)
                        {
                            // Only the keyword pass can mark a document for storing, so a document
                            // with read-only keywords is never stored.
                            bool storeDocumentChanged = false;

                            // When keywords are read-only, no keyword pass runs and only a
                            // detailed trace line is written.
                            if (args.IsKeywordsReadOnly == false)
                            {
                                MessageBrokerDocumentExecutionHandler keywordsHandler
                                    = new MessageBrokerDocumentExecutionHandler(session, _taskExecutionUtils, relatedResults.Current, args);
                                // Process the mapping tree for the keywords mappings.
                                storeDocumentChanged = mapperTool.ProcessMappings(_taskExecutionUtils, keywordsHandler, messageXmlDoc, mapperExpressionEvaluator);
                            }
                            else
                            {
                                args.WorkflowTrace.Write(WorkflowTraceLevel.Detailed,
                                    "Document keywords were not added/changed on document [{1}] {2} as" +
                                    " it is locked by records management or has the external clinical document lock",
                                    relatedResults.Current.ID, relatedResults.Current.Name);
                            }

                            // store the document if a keyword changed
                            if (storeDocumentChanged)
                            {
                                // ProcessMappings reports whether the keywords handler changed
                                // anything. The document is stored only then, and that store is
                                // what marks the execution Successful.
                                WorkflowServerUtils.StoreDocument(session, relatedResults.Current);
                                args.LastExecutionStatus = LastExecutionStatus.Successful;
                            }
                        }
                        else if (relatedResults.Current.WorkItemType == WorkItemType.WorkViewObject)
                        {
                            // A WorkView related item is resolved to its object. If the object
                            // cannot be loaded, the item is traced and skipped rather than treated
                            // as a failure.
                            IObject obj = WorkViewExecutionServiceBaseUtils.GetWorkviewObject(session, _objectProvider, relatedResults.Current);
                            if (obj != null)
                            {
                                MessageBrokerWorkViewExecutionHandler attributeHandler 
                                    = new MessageBrokerWorkViewExecutionHandler(session, relatedResults.Current, args, obj, mapperTool);
                                // The attribute pass ignores the mapper's return value, so
                                // attribute changes do not affect the execution status.
                                mapperTool.ProcessMappings(_taskExecutionUtils, attributeHandler, messageXmlDoc, mapperExpressionEvaluator);
                            }
                            else
                            {
                                args.WorkflowTrace.Write(WorkflowTraceLevel.Detailed, "The WorkView object could not be retrieved from the database [{1}] {2}",
                                    relatedResults.Current.ID, relatedResults.Current.Name);
                            }
                        }
                    }
                }
            }

            // Logged for the source item after all passes, whether or not any related item
            // changed.
            EISWorkflowMessagingLogger.LogMessageItemMappingApplied(session, content.ID, mapping.ID);


            // Always None, because a failure reaches the caller only as an exception, which
            // Execute turns into False.
            return ExecutionResult.None;
        }

        /// <summary>
        /// Double-checked cache lookup keyed by data source and task ID. A hit returns at once. A
        /// miss locks on the token returned by the first lookup and re-checks, so a mapper another
        /// thread cached meanwhile is reused, and only then is the mapping blob parsed.
        /// </summary>
        private XmlToOnBaseMapper GetMapperConfiguration(Session session, Integrations.EISWorkflowMessaging.EISMessageItemMapping mapping, ITaskExecutionArgs args)
        {
            var dataSourceCache = Meldanix.Common.Core.ServiceProvider.GetRequiredService<Meldanix.Workflow.Internal.IDataSourceCache>();
            XmlToOnBaseMapper xmlMapper = null;
            object cachePolicyLockToken;
            if (!dataSourceCache.TryGetCachedRuleConfiguration(session.DataSourceName, args.TaskID, out xmlMapper, out cachePolicyLockToken))
            {
                lock (cachePolicyLockToken)
                {
                    if (!dataSourceCache.TryGetCachedRuleConfiguration(session.DataSourceName, args.TaskID, out xmlMapper, out cachePolicyLockToken))
                    {
                        // If the mapping has no blob, xmlMapper stays null, and that null is
                        // cached and returned; Execute's verify check then rejects it.
                        System.IO.Stream bs = mapping.BlobAsStream;
                        if (bs != null)
                        {
                            System.Xml.XmlDocument xmlDocument = new System.Xml.XmlDocument();
                            xmlDocument.XmlResolver = null;
                            using (var streamReader = new System.IO.StreamReader(bs))
                            {
                                Meldanix.SecureXmlDocument.SecureLoad(xmlDocument, streamReader);
                                xmlMapper = new XmlToOnBaseMapper(session.DataSourceName, xmlDocument);
                            }
                        }

                        //cache the mapper tree, either to overwrite an existing invalid cache object or to set it for the first time
                        dataSourceCache.SetCachedRuleConfiguration(session.DataSourceName, args.TaskID, xmlMapper);
                    }
                }
            }
            return xmlMapper;
        }
    }
}
