/*
 * Serializes a document or folio work item into an XML message, stores the message as a new
 * message item work item, and adds that work item to a configured life cycle. Execute checks the
 * configured IDs, builds serializer options, serializes through the message item handler, then
 * creates and stores the message item work item before adding it to the life cycle. If the life
 * cycle step suspends, Execute returns the suspended task, and Resume later continues it. In
 * either method, LastExecutionStatus becomes Successful only when no suspended task remains.
 */
using Meldanix.Common;
using Meldanix.Common.Core.Integrations;
using Meldanix.Integrations.EISWorkflowMessaging;
using Meldanix.Integrations.EISWorkflowMessaging.Workflow;
using Meldanix.Integrations.Server;
using Meldanix.Localization;
using Meldanix.Logging;
using Meldanix.Workflow;
using Meldanix.Workflow.Internal;
using Meldanix.Workflow.PropertyBags;
using Meldanix.Workflow.Providers;
using Meldanix.Workflow.Services;
using Meldanix.Workflow.SuspendedTasks;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.WorkItemQuery.Results;
using System;
using System.IO;

namespace Meldanix.Core.Workflow.Tasks.EISWorkflowMessaging.Actions.SerializeObjectToXmlMessage
{
    using Meldanix.Core.Workflow.Tasks.Configuration.EISWorkflowMessaging.Actions.SerializeObjectToXmlMessage;
    using MessagingUtilities = Meldanix.Integrations.MessagingUtilities;
    /// <summary>
    /// The constructor sets the four injected services, and nothing changes them afterwards;
    /// everything specific to one run arrives through the method arguments.
    /// </summary>
    internal class Execution : ExecutionBase<Configuration, IWorkItem>
    {
        #region Private data fields

        private readonly ITaskExecutionUtils _taskExecutionUtils;
        private readonly ILegacyWorkflow _legacyWorkflow;
        private readonly ILifeCycleProvider _lifeCycleProvider;
        private readonly IWorkflowService _workflowService;

        #endregion  // Private data fields

        #region Constructors

        public Execution(
            ITaskExecutionUtils taskExecutionUtils,
            ILegacyWorkflow legacyWorkflow,
            ILifeCycleProvider lifeCycleProvider,
            IWorkflowService workflowService)
        {
            // Each dependency is null-checked here, so a missing service fails when the object is
            // built rather than part way through a workflow run.
            Guard.VerifyArgumentNotNull(taskExecutionUtils, "taskExecutionUtils");
            Guard.VerifyArgumentNotNull(legacyWorkflow, "legacyWorkflow");
            Guard.VerifyArgumentNotNull(lifeCycleProvider, "lifeCycleProvider");
            Guard.VerifyArgumentNotNull(workflowService, "workflowService");

            _taskExecutionUtils = taskExecutionUtils;
            _legacyWorkflow = legacyWorkflow;
            _lifeCycleProvider = lifeCycleProvider;
            _workflowService = workflowService;
        }

        #endregion // Constructors

        public override ExecutionResult Execute(
            ISession sessionIn,
            IWorkItem item,
            IQueue queue,
            Configuration configuration,
            ITaskExecutionArgs args)
        {
            Guard.VerifyArgumentNotNull(sessionIn, "sessionIn");
            Guard.VerifyArgumentNotNull(item, "item");
            Guard.VerifyArgumentNotNull(configuration, "configuration");
            Guard.VerifyArgumentNotNull(args, "args");

            // Status is set to Failed first, so any exception below leaves it Failed; only the
            // final path with no suspension sets it to Successful.
            args.LastExecutionStatus = LastExecutionStatus.Failed;

             // This cast requires the concrete Session type; any other ISession implementation
             // throws InvalidCastException here.
             var session = (Session)sessionIn;

            long messageItemTypeID = configuration.MessageItemTypeID;
            
            // An ID of zero means the setting was never configured, so the task stops before any
            // lookup or serialization runs.
            if (messageItemTypeID == 0)
            {
                throw new TaskTypeConfigurationException("EISMessageItemType has not been configured");
            }

            long lifeCycleID = configuration.LifeCycleID;
            if (lifeCycleID == 0)
            {
                throw new TaskTypeConfigurationException(Strings.GetString("Life Cycle has not been configured"));
            }

            EISMessageItemType eisMessageItemType = EISMessageItemType.FromID(session.DataSourceName, messageItemTypeID);
            // The item type is checked right after lookup, so an ID that resolves to nothing fails
            // before the message handler does any work.
            MessagingUtilities.VerifyArgumentNotNull(eisMessageItemType, nameof(EISMessageItemType), messageItemTypeID);

            ILifeCycle eisLifecycle = _lifeCycleProvider.GetLifeCycle(session.DataSourceName, lifeCycleID);
            MessagingUtilities.VerifyArgumentNotNull(eisLifecycle, "LifeCycle", lifeCycleID);

            // Only Document or Folio work items get past this call; any other type throws here,
            // before serialization.
            long workItemID = GetWorkItemID(item);

            SerializerOptions serializerOptions = createSerializerOptions(session, item, configuration, args);

            EISMessageItemHandler messageItemHandler = EISMessageItemHandler.GetMessageItemHandler(session.DataSourceName);
            
            // The serialized XML comes back as a stream, which is passed on unchanged inside
            // CreateMessageItemArgs to build the stored message item.
            Stream xmlMessageStream = messageItemHandler.SerializeMessageItemType(session, eisMessageItemType, workItemID, serializerOptions);
           
            var createMessageItemArgs = new CreateMessageItemArgs(
                eisMessageItemType, 
                xmlMessageStream);

            EISMessageItem createdMessageItem = messageItemHandler.CreateMessageItem(session, createMessageItemArgs);

            // The new work item is marked with ContainerItemSource.SerializedObject as its source.
            MessageItemWorkItem messageItemWorkItem = MessageItemWorkItem.CreateNewMessageItemWorkItem(session, createdMessageItem, ContainerItemSource.SerializedObject);

            MessagingUtilities.VerifyArgumentNotNull(messageItemWorkItem, "MessageItemWorkItem cannot be null.");

            // The container is stored before the work item is added to the life cycle on the next
            // step.
            messageItemWorkItem.Container.StoreContainer(session);

            // A non-null result means the life cycle processing suspended, within the task types
            // allowed by args.
            ISuspendedTask suspendedTask = _workflowService.AddWorkItemToLifeCycle(session, messageItemWorkItem, eisLifecycle, args.AllowedSuspendedTaskTypes);

            if (suspendedTask != null)
            {
                // LastExecutionStatus is still Failed on this path; Resume sets it to Successful
                // once the suspension clears.
                return new ExecutionResult(new SuspendedTaskContainer(suspendedTask));
            }

            args.LastExecutionStatus = LastExecutionStatus.Successful;
            return ExecutionResult.None;
        }

        public override ExecutionResult Resume(
            ISession session,
            IWorkItem item,
            IQueue queue,
            Configuration configuration,
            ITaskExecutionArgs args,
            ISuspendedTask resumedTask)
        {
            Guard.VerifyArgumentNotNull(session, "session");
            Guard.VerifyArgumentNotNull(item, "item");
            Guard.VerifyArgumentNotNull(configuration, "configuration");
            Guard.VerifyArgumentNotNull(args, "args");
            Guard.VerifyArgumentNotNull(resumedTask, "resumedTask");

            ExecutionResult result = ExecutionResult.None;
            // resumedTask must be the SuspendedTaskContainer returned by Execute or an earlier
            // Resume, otherwise the cast throws. Resuming either returns a further suspended task
            // or null once finished.
            ISuspendedTask suspendedTask = ((SuspendedTaskContainer)resumedTask).Resume(_legacyWorkflow);

            if (suspendedTask != null)
            {
                result = new ExecutionResult(new SuspendedTaskContainer(suspendedTask));
            }
            else
            {
                args.LastExecutionStatus = LastExecutionStatus.Successful;
            }

            return result;
        }

        /// <summary>
        /// Gets the work item ID.
        /// </summary>
        /// <param name="workItem">The work item.</param>
        /// <returns>
        /// Returns the work item ID.
        /// </returns>

        private static long GetWorkItemID(IWorkItem workItem)
        {
            // For example, a Document with ID 42 returns 42, while any other work item type throws
            // a general Exception that names the type.
            var contentID = 0L;
            if (workItem.WorkItemType == WorkItemType.Document || workItem.WorkItemType == WorkItemType.Folio)
            {
                contentID = workItem.ID;
            }
            else
            {
                throw new Exception(string.Format("Content Type '{0}' not supported.", workItem.WorkItemType.ToString()));
            }
            return contentID;
        }

        private SerializerOptions createSerializerOptions(Session session, IWorkItem content, Configuration configuration, ITaskExecutionArgs args)
        {
            var result = new SerializerOptions();

            // Set to true for every message, so keyword types missing on a document are ignored
            // during serialization.
            result.IgnoreMissingKeywordTypesOnDocument = true;

            // The property bag is fetched only when workflow properties are requested; otherwise
            // WorkflowProperties keeps whatever default SerializerOptions gives it.
            if (configuration.IncludeWFProperties)
            {
                IPropertyBag propertyBag = _taskExecutionUtils.PropertyBags.GetPropertyBag(session, configuration.PropertyBagType, content, args);
                result.WorkflowProperties = propertyBag;
            }

            result.IncludeCurrentDocumentDocPop = configuration.IncludeCurrentDocpop;
            result.IncludeCurrentDocumentBytes = configuration.IncludeCurrentDocBytes;

            result.IncludeRelatedDocument = configuration.IncludeRelatedDocuments;
            result.IncludeRelatedDocumentDocPopURL = configuration.IncludeRelatedDocpop;
            result.IncludeRelatedDocumentBytes = configuration.IncludeRelatedDocBytes;


            // The related-item query runs only when related documents are enabled; the DocPop URL
            // and bytes flags copied above are set either way.
            if (result.IncludeRelatedDocument)
            {
                // The using block disposes the related-item results even if adding a document
                // throws.
                using (IRelatedWorkItemResults relatedItems = _taskExecutionUtils.WorkItems
                    .GetRelatedItems(
                        session,
                        content,
                        false,
                        args,
                        configuration.RelatedConfiguration))
                {
                    while (relatedItems.MoveNext())
                    {
                        // Only related items of type Document are added; folios and other types
                        // among the results are skipped.
                        if (relatedItems.Current.WorkItemType == WorkItemType.Document)
                        {
                            result.AddRelatedDocument(relatedItems.Current as Document);
                        }
                    }
                }
            }
            return result;
        }
    }
}
