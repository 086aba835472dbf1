/*
 * Applies a configured transformation to the work item's current message item and keeps the result
 * in the work item's container. Execute checks the configuration, resolves the message item type
 * and its transformation by ID, and confirms that the work item's message item has the same type.
 * It then optionally gathers workflow properties and asks the message item handler for the
 * transformed item. Finally it adds that item to the container, selects it by ID and saves the
 * container.
 */
using Meldanix.Integrations;
using static Meldanix.Integrations.MessagingUtilities;
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix;
using Meldanix.Core.Workflow.Tasks.Configuration.EISWorkflowMessaging.Actions.ApplyTransformation;
using Meldanix.Integrations.EISWorkflowMessaging.Workflow;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.PropertyBags;
using Meldanix.Integrations.EISWorkflowMessaging;
using Meldanix.Localization;
using Meldanix.Workflow;

namespace Meldanix.Core.Workflow.Tasks.EISWorkflowMessaging.Actions.ApplyTransformation
{
    using Configuration = Meldanix.Core.Workflow.Tasks.Configuration.EISWorkflowMessaging.Actions.ApplyTransformation.Configuration;

    /// <summary>
    /// Built with ITaskExecutionUtils, which is used only to fetch the workflow property bag when
    /// the configuration asks to include workflow properties.
    /// </summary>
    class Execution : ExecutionBase<Configuration, IWorkItem>
    {
        private readonly ITaskExecutionUtils _taskExecutionUtils;

        public Execution(ITaskExecutionUtils taskExecutionUtils)
        {
            Guard.VerifyArgumentNotNull(taskExecutionUtils, "taskExecutionUtils");
            _taskExecutionUtils = taskExecutionUtils;
        }

		public override ExecutionResult Execute(ISession sessionIn, IWorkItem item, IQueue queue, Configuration configuration, ITaskExecutionArgs args)
		{
            Guard.VerifyArgumentNotNull(sessionIn, "sessionIn");
            Guard.VerifyArgumentNotNull(item, "item");
            Guard.VerifyArgumentNotNull(configuration, "configuration");
            Guard.VerifyArgumentNotNull(args, "args");

            // Status starts as Error so that any exception thrown by the checks or calls below
            // leaves the action marked as failed; it turns to Success only after the container has
            // been stored.
            args.LastExecutionStatus = LastExecutionStatus.Error;

            var session = (Session)sessionIn;

			// A configured ID of zero or less counts as not set, so each missing setting stops the
			// action with a TaskTypeConfigurationException before any data is read.
			if (configuration.MessageItemTypeNum <= 0)
			{
				throw new TaskTypeConfigurationException(Strings.GetString("STR_WF_MSGITEMTYPE_NOT_CONFIGURED"));
			}
			var msgItemTypeID = configuration.MessageItemTypeNum;

			if (configuration.MessageItemTypeXsltNum <= 0)
			{
				throw new TaskTypeConfigurationException(Strings.GetString("STR_WF_TRANSFORM_NOT_CONFIGURED"));
			}
			var transformID = configuration.MessageItemTypeXsltNum;

			if (string.IsNullOrWhiteSpace(configuration.ContainerItemName))
			{
				throw new TaskTypeConfigurationException(Strings.GetString("STR_OS_MSGID_PROP_NOT_CONFIGURED"));
			}
			string containerItemName = configuration.ContainerItemName;
            var includeWfProps = configuration.IncludeWFproperties;

			//First make sure the message item type is valid, and if so save off the transform.
			var msgItemType = EISMessageItemType.FromID(session.DataSourceName, msgItemTypeID);
			VerifyArgumentNotNull(msgItemType, "EISMessageItemType", msgItemTypeID);

			var transform = msgItemType.GetTransformation(transformID);
			VerifyArgumentNotNull(transform, "EISMessageItemTransformation", transformID);

			//Now get a handle to the original message item so that we can get the blob.
			var currentWorkItem = item as MessageItemWorkItem;
			VerifyArgumentNotNull(currentWorkItem, "MessageItemWorkItem");
			var messageItem = currentWorkItem.MessageItem;
			VerifyArgumentNotNull(messageItem, "EISMessageItem");

			//Make sure the transformation relates to the message item type of the workflow message item.
			if (messageItem.MessageItemTypeId != transform.MessageItemTypeId)
			{
				// A transformation defined for a different message item type is treated as a
				// configuration error rather than applied.
				throw new TaskTypeConfigurationException(Strings.GetString("STR_WF_APPLYTRANSFORMATION_TYPEMISMATCH"));
			}

            //In order to save resources, don't get the the property bag unles they selected the setting to include them.
            IPropertyBag props = null;
            // When workflow properties are not included, props stays null and the handler is
            // called with no property bag.
            if (includeWfProps)
            {
                props = _taskExecutionUtils.PropertyBags.GetPropertyBag(args.Session, configuration.PropertyBagType, item, args);
            }

            //Now we can apply the transform.
			var messageItemHandler = EISMessageItemHandler.GetMessageItemHandler(session.DataSourceName);
            var messageItemResult = messageItemHandler.ApplyTransformationToMessageItem(session, messageItem, transform, props);
			VerifyArgumentNotNull(messageItemResult, "EISMessageItem");

			// The transformed item is added under the configured container name as a sub work item
			// with source Transform, then selected as the container's message item by its ID;
			// StoreContainer saves both changes.
			currentWorkItem.Container.AddWorkItemMsgItem(session, messageItemResult, containerItemName, WorkItemType.SubWorkItem, ContainerItemSource.Transform);
			currentWorkItem.Container.SetMessageItemByID(session, messageItemResult.ID);
			currentWorkItem.Container.StoreContainer(session);

            args.LastExecutionStatus = LastExecutionStatus.Success;

            return ExecutionResult.None;
		}
	}
}
