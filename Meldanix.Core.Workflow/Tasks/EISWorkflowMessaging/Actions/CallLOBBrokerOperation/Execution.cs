/*
 * Sends the work item's current message item as a request to a LOB Broker operation and records
 * the outcome on the message item and in workflow properties. Execute validates the configuration
 * and the item's type and status, reads the message blob as a string, picks a remote broker from a
 * configured web service entry or else the local one, and calls the operation. On success the item
 * is marked Sent and, when a response type is configured, createResponseMessageItem stores the
 * reply as a new message item in the container. On failure the item moves to Retry or Error
 * according to the retry budget; either way its retry count is then incremented.
 */
using System;
using System.ServiceModel;
using Meldanix;
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Configuration;
using Meldanix.Core.Workflow.Tasks.Configuration.EISWorkflowMessaging.Actions.CallLOBBrokerOperation;
using Meldanix.Integrations;
using Meldanix.Integrations.EISWorkflowMessaging;
using Meldanix.Integrations.EISWorkflowMessaging.Workflow;
using Meldanix.Integrations.Messaging;
using Meldanix.Integrations.Messaging.LOBBroker;
using Meldanix.Localization;
using Meldanix.Workflow;
using Meldanix.Workflow.Providers;
using Meldanix.Workflow.PropertyBags;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.EISWorkflowMessaging.Actions.CallLOBBrokerOperation
{
    using Configuration = Meldanix.Core.Workflow.Tasks.Configuration.EISWorkflowMessaging.Actions.CallLOBBrokerOperation.Configuration;

    class Execution : ExecutionBase<Configuration, IWorkItem>
    {
        /// <summary>
        /// Format strings for the exceptions thrown when the handler reports that it could not
        /// change a status or the retry count.
        /// </summary>
        private const string MSGITEM_STATUS_UPDATE_ERROR = "Fatal issue detected, could not update DB with new MessageItem status {0} for row {1}.";
        private const string MSGITEM_RETRYCOUNT_INCREMENT_ERROR = "Fatal issue detected, could not increment the retry count for MessageItem {0}.";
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

            // Status starts at Error so that validation exceptions leave the action failed; the
            // try and catch blocks below set the final value.
            args.LastExecutionStatus = LastExecutionStatus.Error;
            var session = (Session)sessionIn;
            // Stays None unless the call fails with retries left, in which case
            // BreakCurrentDocument is returned.
            var retVal = ExecutionResult.None;

            if (configuration.MessageItemTypeIDRequest <= 0)
            {
                throw new TaskTypeConfigurationException("EISMessageItemType for the LOB Broker Request has not been configured");
            }

            long messageItemTypeIdRequest = configuration.MessageItemTypeIDRequest;

            // A non-positive server ID passes only when it equals ItemID.None.DatabaseID; such an
            // ID makes GetLobbUriString return an empty string, which selects the local broker.
            if (configuration.LOBBrokerServerUriPropName <= 0 &&
                !(configuration.LOBBrokerServerUriPropName == ItemID.None.DatabaseID))
            {
                throw new TaskTypeConfigurationException(Strings.GetString("STR_RC_SELECT_LOB_BROKER_SERVER"));
            }

            long lobbServiceItemID = configuration.LOBBrokerServerUriPropName;

            if (string.IsNullOrEmpty(configuration.LOBBrokerDataSourceNamePropName))
            {
                throw new TaskTypeConfigurationException("LOB Broker datasource name has not been configured");
            }

            string lobbDataSourceName = configuration.LOBBrokerDataSourceNamePropName;

            if (string.IsNullOrEmpty(configuration.LOBBrokerOperationNamePropName))
            {
                throw new TaskTypeConfigurationException("LOB Broker operation name has not been configured");
            }

            string lobbOperationName = configuration.LOBBrokerOperationNamePropName;

            string errorMessageProperty = null;
            errorMessageProperty = configuration.ErrorMessagePropName;

            string statusProperty = null;
            statusProperty = configuration.StatusPropName;

            // The configured retry budget, compared with the message item's RetryCount in the
            // catch block below.
            long retryCount = 0;
            retryCount = configuration.RetryCount;

            long responseMessageItemTypeID = 0;
            // A response type of zero or less means no response message item is created.
            if (configuration.MessageItemTypeIDResponse > 0)
            {
                responseMessageItemTypeID = configuration.MessageItemTypeIDResponse;
            }

            var currentWorkItem = item as MessageItemWorkItem;
            MessagingUtilities.VerifyArgumentNotNull(currentWorkItem, "MessageItemWorkItem");

            var messageItem = currentWorkItem.MessageItem;
            MessagingUtilities.VerifyArgumentNotNull(messageItem, "EISMessageItem");

            // The type check and the status check both throw before the property bag is loaded or
            // the broker is called, so a rejected item keeps its status and retry count.
            if (messageItem.MessageItemTypeId != messageItemTypeIdRequest)
            {
                var msgItemType = EISMessageItemType.FromID(session, messageItemTypeIdRequest);
                throw new Exception($"The message item does not belong to the configured Message Item Type '{msgItemType.Name}'");
            }

            // Only Ready or Retry items are sent; an item already Sent or in Error is refused.
            if (messageItem.Status != EISMessageItem.MessageItemStatus.Ready &&
                messageItem.Status != EISMessageItem.MessageItemStatus.Retry)
            {
                throw new Exception($"The action cannot be executed on the message item with status '{messageItem.Status.ToString()}'");
            }

            var props = _taskExecutionUtils.PropertyBags.GetPropertyBag(args.Session, configuration.PropertyBagType, item, args);

            // The whole request blob is read into one string before the broker is chosen.
            string requestMsg = messageItem.GetMessageBlob(session).GenerateStringFromStream();
            var messageItemHandler = EISMessageItemHandler.GetMessageItemHandler(session.DataSourceName);

            try
            {
                // Register the LOBB Broker reference
                ILOBBrokerAPI LOBBroker = null;
                string LOBBUriString = GetLobbUriString(session, lobbServiceItemID);

                // An empty or blank URI, including the case of no configured server, falls back to
                // GetLocalLOBBroker; otherwise a remote broker is built that reuses the current
                // session.
                if (!string.IsNullOrWhiteSpace(LOBBUriString))
                {
                    LOBBroker = LOBBrokerAPIFactory.GetRemoteLOBBrokerWithExistingSession(LOBBUriString, session);
                }
                else
                {
                    LOBBroker = LOBBrokerAPIFactory.GetLocalLOBBroker();
                }

                Guard.VerifyArgumentNotNull(LOBBroker, "LOBBroker");
                string response = LOBBroker.PerformOperation(lobbDataSourceName, lobbOperationName, requestMsg);

                // A failure to set Sent here, or to create the response item, is caught below and
                // handled like a failed broker call.
                updateMessageItemStatus(messageItemHandler, messageItem, EISMessageItem.MessageItemStatus.Sent);

                if (responseMessageItemTypeID > 0)
                {
                    createResponseMessageItem(session, configuration, responseMessageItemTypeID, currentWorkItem, response);
                }

                args.LastExecutionStatus = LastExecutionStatus.Success;
            }
            catch (Exception ex)
            {
                // Example: with RetryCount configured as 3, an item whose retry count is 0, 1 or 2
                // goes to Retry and the current document is broken off, while at 3 it goes to
                // Error; the count read here is the value before the finally block adds one.
                if (retryCount > messageItem.RetryCount)
                {
                    // increment retry count and updates status to retry
                    updateMessageItemStatus(messageItemHandler, messageItem, EISMessageItem.MessageItemStatus.Retry);
                    retVal = ExecutionResult.BreakCurrentDocument;
                }
                else
                {
                    // update retry count and updates status to error
                    updateMessageItemStatus(messageItemHandler, messageItem, EISMessageItem.MessageItemStatus.Error);
                }

                // The property keeps the full exception message; only the trace copy is shortened
                // to SubstringOfByteSize(100) plus "..." when it exceeds 100 characters.
                if (!string.IsNullOrEmpty(errorMessageProperty))
                {
                    props.Set(errorMessageProperty, ex.Message);
                    string value = ex.Message;
                    if (value.Length > 100)
                    {
                        value = value.SubstringOfByteSize(100) + "...";
                    }
                    args.WorkflowTrace.Write("Setting property " + errorMessageProperty + " to '" + value + "'.");
                }

                args.LastExecutionStatus = LastExecutionStatus.Error;
            }
            finally
            {
                // Runs after success and failure alike, so every send attempt raises the retry
                // count; if updateMessageItemStatus throws inside the catch block, this still runs
                // before that exception leaves Execute.
                messageItemHandler.IncrementMessageItemRetryCount(messageItem);
            }

            if (!string.IsNullOrEmpty(statusProperty))
            {
                // The item is read again by ID, so the property reflects the status as read back
                // after the updates above.
                messageItem = EISMessageItem.FromID(session, messageItem.ID);
                props.Set(statusProperty, messageItem.Status.ToString());
                args.WorkflowTrace.Write(String.Format("Setting property {0} to '{1}'.", statusProperty, messageItem.Status));
            }

            return retVal;
        }

        /// <summary>
        /// Resolves the broker address from the web service entry's WsdlLocation; an ID of zero or
        /// less returns an empty string without any lookup.
        /// </summary>
        private static string GetLobbUriString(Session session, long lobbServiceItemID)
        {
            string lobbUriString = string.Empty;
            if (lobbServiceItemID > 0)
            {
                IWebServiceInfoProvider service = ServiceProvider.GetRequiredService<IWebServiceInfoProvider>();
                var webServiceInfo = service.GetWebServiceInfo(session.DataSourceName, lobbServiceItemID);
                lobbUriString = webServiceInfo.WsdlLocation;
            }
            return lobbUriString;
        }

        /// <summary>
        /// Wraps the broker's response string in a stream, creates a new message item of the
        /// response type from it, and adds that item to the container under
        /// ReceiveContainerItemName as a sub work item with source FromTask. A missing container
        /// name throws, and because this runs inside Execute's try block, that exception is handled
        /// as a failed call.
        /// </summary>
        private static void createResponseMessageItem(Session session, Configuration configuration, long responseMessageItemTypeID, MessageItemWorkItem currentWorkItem, string responseMsg)
        {
            if (string.IsNullOrEmpty(configuration.ReceiveContainerItemName))
            {
                throw new TaskTypeConfigurationException("Container name for response message has not been configured");
            }

            string containerItemName = configuration.ReceiveContainerItemName;
            bool isActive = configuration.ReceivedContainerItemActive;

            var messageItemHandler = EISMessageItemHandler.GetMessageItemHandler(session.DataSourceName);
            var messageItemArgs = new CreateMessageItemArgs(
                EISMessageItemType.FromID(session, responseMessageItemTypeID),
                responseMsg.GenerateStreamFromString(),
                0);
            var messageItem = messageItemHandler.CreateMessageItem(session, messageItemArgs);

            currentWorkItem.Container.AddWorkItemMsgItem(session, messageItem, containerItemName, WorkItemType.SubWorkItem, ContainerItemSource.FromTask);
            // The new item becomes the container's current message item only when
            // ReceivedContainerItemActive is set; the container is stored either way.
            if (isActive)
            {
                currentWorkItem.Container.SetMessageItemByID(session, messageItem.ID);
            }
            currentWorkItem.Container.StoreContainer(session);
        }

        /// <summary>
        /// Does nothing when the item already has the requested status; otherwise a false result
        /// from SetMessageItemStatus is turned into an exception.
        /// </summary>
        private static void updateMessageItemStatus(EISMessageItemHandler msgItemHandler, EISMessageItem messageItem, EISMessageItem.MessageItemStatus status)
        {
            if (messageItem.Status != status && !msgItemHandler.SetMessageItemStatus(messageItem, status))
            {
                throw new Exception(string.Format(MSGITEM_STATUS_UPDATE_ERROR, messageItem.Status, messageItem.ID));
            }
        }

        private static void incrementMessageItemRetryCount(EISMessageItemHandler msgItemHandler, EISMessageItem messageItem)
        {
            if (!msgItemHandler.IncrementMessageItemRetryCount(messageItem))
            {
                throw new Exception(string.Format(MSGITEM_RETRYCOUNT_INCREMENT_ERROR, messageItem.ID));
            }
        }
    }
}
