/*
 * Publishes a message for the current work item and saves the new message ID in a workflow
 * property for later steps. Execute reads the message type and the name of the holder property
 * from the configuration, works out which ID identifies the item, and calls PublishMessage with
 * serializer options built by createSerializerOptions. Those options come from boolean settings
 * and can carry the workflow properties and related documents. A positive returned ID is stored in
 * the property and the step succeeds; otherwise the property is set to 0 and the step reports
 * EventError. The holder property uses the same "eismsgnum_holder" key that the dequeue-and-send
 * task reads.
 */
using System;

using Meldanix;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Workflow;
using Meldanix.Integrations.MessageBroker;
using Meldanix.Integrations.Server;
using Meldanix.Localization;
using Meldanix.Workflow;
using Meldanix.Workflow.PropertyBags;
using Meldanix.Workflow.Tasks;
using Meldanix.Integrations.EISWorkflowMessaging;
using Meldanix.Integrations.EISWorkflowMessaging.Workflow;
using Meldanix.Common.Core.Integrations;
using Meldanix.Workflow.WorkItemQuery.Results;

namespace Meldanix.Core.Workflow.Tasks.EISMessageBroker.Actions.PublishMessage
{
	using Meldanix.Core.Workflow.Tasks.Configuration.EISMessageBroker.Actions.PublishMessage;
	using MessagingUtilities = Meldanix.Integrations.MessagingUtilities;
	internal class Execution :
        ExecutionBase<Configuration, IWorkItem>
    {

        /// <summary>
        /// Configuration key whose value names the workflow property that receives the published
        /// message ID.
        /// </summary>
        private const string MessageIDHolderPropName = "eismsgnum_holder";
        private const string MessageTypeIDPropName = "eismsgtypenum";
        /// <summary>
        /// Configuration key for a flag that adds the workflow property bag to the message.
        /// </summary>
        private const string INCLUDE_WF_PROPERTIES = "IncludeWorkflowProperties";
        private readonly ITaskExecutionUtils _taskExecutionUtils;
		public Execution(ITaskExecutionUtils taskExecutionUtils)
		{
			Meldanix.Common.Guard.VerifyArgumentNotNull(taskExecutionUtils, "taskExecutionUtils");
			_taskExecutionUtils = taskExecutionUtils;
		}

        public override ExecutionResult Execute(ISession sessionIn, IWorkItem item, IQueue queue, Configuration configuration, ITaskExecutionArgs args)
        {
            Meldanix.Common.Guard.VerifyArgumentNotNull(sessionIn, "sessionIn");
            Meldanix.Common.Guard.VerifyArgumentNotNull(item, "item");
            Meldanix.Common.Guard.VerifyArgumentNotNull(configuration, "configuration");
            Meldanix.Common.Guard.VerifyArgumentNotNull(args, "args");
            Session wfSession = (Session)sessionIn;

            ExecutionResult result = ExecutionResult.False;

            ItemID messageTypeIDHolder = null;
            // The message type setting is required; its database ID is the message type that gets
            // published.
            if (!configuration.TaskConfiguration.TryGetValue(MessageTypeIDPropName, out messageTypeIDHolder))
                throw new TaskTypeConfigurationException(Strings.GetString("STR_OS_MSG_TYPE_NOT_CONFIGURED"));

            long PubEISMsgtypenum = messageTypeIDHolder.DatabaseID;

            string messageIdPropName = null;
            if (!configuration.TaskConfiguration.TryGetValue(MessageIDHolderPropName, out messageIdPropName) || String.IsNullOrWhiteSpace( messageIdPropName ))
                throw new TaskTypeConfigurationException(Strings.GetString("STR_OS_MSGID_PROP_NOT_CONFIGURED"));

            long pubEISMsgnum = 0L;

            IPropertyBag wfProperties = _taskExecutionUtils.PropertyBags.GetPropertyBag(args.Session, configuration.PropertyBagType, item, args);

            // Document and assignment items pass their own ID. A message item passes the ID of the
            // EIS message item it wraps. Any other item type leaves the ID at 0.
            switch (item.WorkItemType)
            {
                case WorkItemType.Document:
                    pubEISMsgnum = item.ID;
                    break;

                case WorkItemType.AssignmentItem:
                    pubEISMsgnum = item.ID;
                    break;

                case WorkItemType.MessageItem:
                    // A message item must be a MessageItemWorkItem and must hold an EIS message
                    // item; otherwise these checks fail before publishing.
                    MessagingUtilities.VerifyArgumentNotNull(item as MessageItemWorkItem, "MessageItemWorkItem");
                    EISMessageItem messageItem = (item as MessageItemWorkItem).MessageItem;
                    MessagingUtilities.VerifyArgumentNotNull(messageItem, "EISMessageItem");

                    pubEISMsgnum = messageItem.ID;
                    break;
            }

            // The property bag is passed in so that, when the flag is set, it can be included in
            // the message.
            SerializerOptions options = createSerializerOptions(wfSession, item, configuration, args, wfProperties);

            long msgIDHolder = MessageBroker.GetMessageBroker(wfSession).PublishMessage(wfSession, PubEISMsgtypenum, pubEISMsgnum, options);

            // Only a positive ID counts as a published message.
            if (msgIDHolder > 0)
            {
                wfProperties.Set(messageIdPropName, msgIDHolder);
                args.WorkflowTrace.Write(String.Format("Setting property {0} to {1}", messageIdPropName, msgIDHolder));
                result = ExecutionResult.True;
                args.LastExecutionStatus = LastExecutionStatus.Success;
            }
            else
            {
                // Writing 0 means the property never keeps an ID from an earlier run after a
                // failed publish.
                wfProperties.Set(messageIdPropName, 0);
                args.WorkflowTrace.Write("Action failed, setting property {0} to {1}", messageIdPropName, 0);
                result = ExecutionResult.EventError;
                args.LastExecutionStatus = LastExecutionStatus.Failed;
            }

            return result;
		}


        /// <summary>
        /// Builds the serializer options from the task configuration. Each boolean setting defaults
        /// to false when it is absent, and related documents are queried only when related
        /// documents are requested.
        /// </summary>
        private SerializerOptions createSerializerOptions(Session session, IWorkItem content,
            Configuration configuration, ITaskExecutionArgs args, IPropertyBag props )
        {
            SerializerOptions options = new SerializerOptions();

            bool addWorkflowProperties = false;
            configuration.TaskConfiguration.TryGetValue(INCLUDE_WF_PROPERTIES, out addWorkflowProperties);
            if (addWorkflowProperties)
            {
                // The options take the live property bag used by this step.
                options.WorkflowProperties = props;
            }

            bool IgnoreMissingKeywordTypesOnDocument = false;
            configuration.TaskConfiguration.TryGetValue("IgnoreMissingKeywordTypesOnDocument", out IgnoreMissingKeywordTypesOnDocument);
            options.IgnoreMissingKeywordTypesOnDocument = IgnoreMissingKeywordTypesOnDocument;

            bool IncludeCurrentDocPop = false;
            configuration.TaskConfiguration.TryGetValue("IncludeCurrentDocPop", out IncludeCurrentDocPop);
            options.IncludeCurrentDocumentDocPop = IncludeCurrentDocPop;

            bool IncludeCurrentBase64 = false;
            configuration.TaskConfiguration.TryGetValue("IncludeCurrentBase64", out IncludeCurrentBase64);
            options.IncludeCurrentDocumentBytes = IncludeCurrentBase64;

            bool IncludeRelatedOptions = false;
            configuration.TaskConfiguration.TryGetValue("IncludeRelatedDocuments", out IncludeRelatedOptions);
            options.IncludeRelatedDocument = IncludeRelatedOptions;

            bool IncludeRelatedDocPop = false;
            configuration.TaskConfiguration.TryGetValue("IncludeRelatedDocPop", out IncludeRelatedDocPop);
            options.IncludeRelatedDocumentDocPopURL = IncludeRelatedDocPop;

            bool IncludeRelatedBase64 = false;
            configuration.TaskConfiguration.TryGetValue("IncludeRelatedBase64", out IncludeRelatedBase64);
            options.IncludeRelatedDocumentBytes = IncludeRelatedBase64;

            // The related-item query runs only when related documents are requested; the related
            // DocPop and bytes flags apply only to documents added here.
            if (options.IncludeRelatedDocument)
            { // get relateds from content, they will be added to options
                using (IRelatedWorkItemResults queryResults = _taskExecutionUtils.WorkItems.GetRelatedItems(session, content, false, args, configuration.RelatedConfiguration))
                {
                    while (queryResults.MoveNext())
                    {
                        // Related items that are not documents are skipped.
                        if(queryResults.Current.WorkItemType == WorkItemType.Document )
                            options.AddRelatedDocument(queryResults.Current as Meldanix.Core.Document );
                    }
                }
            }

            return options;
        }
    }
}
