/*
 * Runs one workflow action that sends an EIS message item to a SOAP endpoint and records the
 * outcome on the item, the work item's container and the property bag. Execute checks the work
 * item, the configured request and response message types and the item's status. It then resolves
 * the endpoint, SOAP action and credentials from the off-ramp's WSDL configuration and sends the
 * message body through SoapMessageTransport. A normal reply becomes a new response message item
 * and the request is marked Sent. A fault or exception moves the request to Retry or Failed
 * according to its retry count. The helper methods resolve configuration and persist the response
 * and status changes.
 */
using Meldanix.Common;
using Meldanix.Common.Core.Integrations;
using Meldanix.Integrations.EISWorkflowMessaging;
using Meldanix.Integrations.EISWorkflowMessaging.Workflow;
using Meldanix.Integrations.Messaging.OffRamp;
using Meldanix.Integrations.Messaging.Transport;
using Meldanix.Integrations.Server;
using Meldanix.Workflow.PropertyBags;
using Meldanix.Workflow.Tasks;
using System;
using System.Linq;
using System.ServiceModel.Channels;
using MessagingUtilities = Meldanix.Integrations.MessagingUtilities;

namespace Meldanix.Core.Workflow.Tasks.EISWorkflowMessaging.Actions.CallSoapService
{
    using Configuration = global::Meldanix.Core.Workflow.Tasks.Configuration.EISWorkflowMessaging.Actions.CallSoapService.Configuration;

    internal class Execution : ExecutionBase<Configuration, global::Meldanix.Workflow.IWorkItem>
    {
        /// <summary>
        /// Formatted by updateMessageItemStatus with the item's Status property and its ID when the
        /// handler reports that a status write did not succeed.
        /// </summary>
        private const string MSGITEM_STATUS_UPDATE_ERROR = "Fatal issue detected, could not update DB with new MessageItem status {0} for row {1}.";
        private const string MSGITEM_RETRYCOUNT_INCREMENT_ERROR = "Fatal issue detected, could not increment the retry count for MessageItem {0}.";

        /// <summary>
        /// Supplies the property bag lookup used by Execute; set once in the constructor and
        /// required to be non-null.
        /// </summary>
        private readonly ITaskExecutionUtils _taskExecutionUtils;

        public Execution(ITaskExecutionUtils taskExecutionUtils)
        {
            Guard.VerifyArgumentNotNull(taskExecutionUtils, nameof(taskExecutionUtils));
            _taskExecutionUtils = taskExecutionUtils;
        }

        /// <inheritdoc />
        public override ExecutionResult Execute(
            global::Meldanix.ISession sessionIn,
            global::Meldanix.Workflow.IWorkItem item,
            global::Meldanix.Workflow.IQueue queue,
            Configuration configuration,
            ITaskExecutionArgs args)
        {
            Guard.VerifyArgumentNotNull(sessionIn, nameof(sessionIn));
            Guard.VerifyArgumentNotNull(item, nameof(item));
            Guard.VerifyArgumentNotNull(configuration, nameof(configuration));
            Guard.VerifyArgumentNotNull(args, nameof(args));
            // Error is set before any check so that every exception thrown below leaves the status
            // at Error; it changes to Success only after a reply that is not a fault has been
            // turned into a response item.
            args.LastExecutionStatus = LastExecutionStatus.Error;

            // A direct cast, so a session of any other type throws InvalidCastException here.
            Session session = (Session)sessionIn;
            var executionResult = ExecutionResult.None;

            // verify the workitem is a message item workitem
            var msgItemWorkItem = item as MessageItemWorkItem;
            // The as-cast yields null for any other work item type, so this check covers both a
            // null item and a wrong type.
            MessagingUtilities.VerifyArgumentNotNull(msgItemWorkItem, "MessageItemWorkItem");

            // verify the message item is the correct type
            EISMessageItem messageItem = msgItemWorkItem.MessageItem;
            MessagingUtilities.VerifyArgumentNotNull(messageItem, "EISMessageItem");
            // The type name is looked up only to build the error text; the thrown message names
            // the configured type, not the item's actual type.
            if (messageItem.MessageItemTypeId != configuration.RequestMessageItemTypeID)
            {
                EISMessageItemType issueMsgItemType = EISMessageItemType.FromID(session, configuration.RequestMessageItemTypeID);
                throw new Exception(string.Format("The message item does not belong to the configured Message Item Type '{0}'",
                    issueMsgItemType.Name));
            }
            // verify that response message type has been configured correctly
            var responseMsgItemType = EISMessageItemType.FromID(session, configuration.ResponseMessageItemTypeID);
            // The response type is checked before sending so that a bad configuration fails here
            // instead of after the remote call.
            MessagingUtilities.VerifyArgumentNotNull(responseMsgItemType, "Response Message Item Type", configuration.ResponseMessageItemTypeID);

            // ensure the statuses are correct to execute the action
            if (messageItem.Status != EISMessageItem.MessageItemStatus.Ready && messageItem.Status != EISMessageItem.MessageItemStatus.Retry)
            {
                throw new Exception(string.Format("The action cannot be executed on the message item with status '{0}'", messageItem.Status.ToString()));
            }
            // Grab off ramp given an off ramp ID
            EisOffRamp offRampInfo = EisOffRamp.FromID(session.DataSourceName, configuration.OffRampID);

            // Extract configuration needed to send the message
            var wsdlConfig = Meldanix.Common.XmlSerializerUtility.Deserialize<WsdlOffRampConfiguration>(offRampInfo.Configuration);
            var portConfig = RetrievePortConfiguration(wsdlConfig, configuration.ServiceName, configuration.PortName);

            // A non-empty OverrideLocation on the port replaces the WSDL default address; an empty
            // or null one keeps DefaultLocation.
            var requestUri = portConfig.DefaultLocation;
            if (!string.IsNullOrEmpty(portConfig.OverrideLocation))
            {
                requestUri = portConfig.OverrideLocation;
            }

            var operationConfig = RetrieveOperationConfiguration(portConfig, configuration.OperationName);
            // When the operation is missing from the port or has a blank SoapAction, the
            // configured operation name itself is sent as the SOAP action.
            var soapAction = !string.IsNullOrWhiteSpace(operationConfig?.SoapAction)
                ? operationConfig.SoapAction
                : configuration.OperationName;

            // Grab propertybag but don't slot it yet. Could throw error due to missing properties in the bag.
            // Going against other code that throws error before communicating with web service because retry
            // mechanism would overload server if the error is due to missing properties.
            IPropertyBag propertyBag = this._taskExecutionUtils.PropertyBags.GetPropertyBag(
                args.Session, configuration.PropertyBagType, item, args);

            // The whole stored blob is read into one string and sent as the message body.
            var msgData = MessagingUtilities.GenerateStringFromStream(messageItem.GetMessageBlob(session));
            // Next send message via SOAP
            var messageItemHandler = EISMessageItemHandler.GetMessageItemHandler(session.DataSourceName);

            // These three values are filled in by the try/catch below and read afterwards to
            // choose between Retry, Failed and BreakCurrentDocument.
            bool throwExceptionAfterRetrysExhausted = false;
            bool didOperationFail = false;
            string errMsg = null;
            var soapTransport = new SoapMessageTransport(
                ConvertSoapVersionToMessageVersion(portConfig.SoapVersion), requestUri, soapAction);

            // Credentials are looked up only when the WSDL declares an authentication style; an
            // ExternalAuthID of 0 is treated as no credentials being linked to the off-ramp.
            if (wsdlConfig.AuthenticationStyle != WsdlServiceAuthenticationStyle.None)
            {
                if (offRampInfo.ExternalAuthID == 0)
                {
                    throw new TaskTypeConfigurationException(
                        "No credentials found for Wsdl {0}", offRampInfo.Name);
                }

                string username;
                string password;
                var authenticator = OffRampExternalAuthenticator.GetExternalEisAuthenticator(session.DataSourceName);
                if (!authenticator.TryGetCredentials(offRampInfo.ExternalAuthID, out username, out password))
                {
                    throw new TaskTypeConfigurationException(
                        "Unable to decrypt credentials for Wsdl: {0}. Credential ID: {1}",
                        offRampInfo.Name, offRampInfo.ExternalAuthID);
                }

                // Only the Basic style turns on preemptive authentication; other styles keep the
                // transport's default behaviour.
                soapTransport.SetAuthentication(username, password, wsdlConfig.AuthenticationStyle);
                soapTransport.UsePreemptiveAuthentication =
                    wsdlConfig.AuthenticationStyle == WsdlServiceAuthenticationStyle.Basic;
            }

            // Without UseTimeout the transport keeps its own default timeout and
            // RequestTimeoutSeconds is ignored.
            if (configuration.UseTimeout)
            {
                soapTransport.TimeoutSeconds = configuration.RequestTimeoutSeconds;
            }

            // Anything thrown inside this block is caught, including failures in creating the
            // response item or in marking the item Sent. Such a failure is handled as a failed
            // send, even if the response item was already created.
            try
            {
                SoapMessageResponse response = soapTransport.SendMessage(msgData);
                // A SOAP fault counts as a failure whose break behaviour comes from BreakOnFault;
                // a thrown exception uses BreakOnException instead.
                if (response.IsFault)
                {
                    didOperationFail = true;
                    errMsg = response.FaultReason;
                    throwExceptionAfterRetrysExhausted = configuration.BreakOnFault;
                }
                else
                {
                    // process response
                    CreateResponseMessageItem(session, responseMsgItemType, msgItemWorkItem, response.Body,
                        configuration.ReceiveContainerName, configuration.SetResponseMessageActive);

                    // this task has not failed, so update execution status
                    args.LastExecutionStatus = LastExecutionStatus.Success;

                    // record successful operation
                    updateMessageItemStatus(messageItemHandler, messageItem, EISMessageItem.MessageItemStatus.Sent);
                }
            }
            catch (Exception ex)
            {
                // The exception message becomes the error text written to the configured error
                // property.
                didOperationFail = true;
                errMsg = ex.Message;
                throwExceptionAfterRetrysExhausted = configuration.BreakOnException;
            }
            finally
            {
                // increment retry count
                messageItemHandler.IncrementMessageItemRetryCount(messageItem);
            }

            // The item stays in Retry while the configured RetryCount exceeds the item's
            // RetryCount. For example, a configured 3 and an item count of 2 gives Retry, while a
            // count of 3 gives Failed. The retry count is incremented in the finally block after
            // every attempt, whether it succeeded or not.
            if (didOperationFail)
            {
                // check whether to change the message item status to failed or retry
                if (configuration.RetryCount > messageItem.RetryCount)
                {
                    updateMessageItemStatus(messageItemHandler, messageItem, EISMessageItem.MessageItemStatus.Retry);

                    if (throwExceptionAfterRetrysExhausted)
                    {
                        // BreakCurrentDocument is returned only when the item goes back to Retry;
                        // once it is Failed the result stays None even if the break flag was set.
                        executionResult = ExecutionResult.BreakCurrentDocument;
                    }
                }
                else
                {
                    updateMessageItemStatus(messageItemHandler, messageItem, EISMessageItem.MessageItemStatus.Failed);
                }

                // record the error in the property bag
                if (!string.IsNullOrEmpty(configuration.ErrorMessageProperty))
                {
                    // The property receives the full text, while the trace line written below is
                    // shortened.
                    propertyBag.Set(configuration.ErrorMessageProperty, errMsg);
                    string errMsgToWrite = errMsg;
                    if (errMsgToWrite.Length > 100)
                    {
                        // Messages longer than 100 characters are cut to at most 100 bytes by
                        // SubstringOfByteSize and then marked with a trailing ellipsis.
                        errMsgToWrite = Meldanix.StringUtils.SubstringOfByteSize(errMsgToWrite, 100) + "...";
                    }
                    args.WorkflowTrace.Write("Setting property " + configuration.ErrorMessageProperty + " to '" + errMsgToWrite + "'.");
                }
                // This resets the status to Error even when Success was set before a later step in
                // the try block threw.
                args.LastExecutionStatus = LastExecutionStatus.Error;
            }


            // set message status property
            if (!string.IsNullOrEmpty(configuration.MessageStatusProperty))
            {
                // retrieve updated Message Item
                messageItem = EISMessageItem.FromID(session, messageItem.ID);

                // The item was reloaded by ID just above, so the value written is the status
                // stored by the handler and not the in-memory copy.
                propertyBag.Set(configuration.MessageStatusProperty, messageItem.Status.ToString());
                args.WorkflowTrace.Write($"Setting property {configuration.MessageStatusProperty} to '{messageItem.Status}'.");
            }

            return executionResult;
        }

        /// <summary>
        /// Maps the six configured SOAP variants one-to-one onto WCF MessageVersion values. Any
        /// other value throws a configuration exception, so the initial None is never returned.
        /// </summary>
        private static MessageVersion ConvertSoapVersionToMessageVersion(SoapVersion soapVersion)
        {
            MessageVersion messageVersion = MessageVersion.None;
            switch (soapVersion)
            {
                case SoapVersion.Soap11:
                    messageVersion = MessageVersion.Soap11;
                    break;
                case SoapVersion.Soap11WSAddressing10:
                    messageVersion = MessageVersion.Soap11WSAddressing10;
                    break;
                case SoapVersion.Soap11WSAddressingAugust2004:
                    messageVersion = MessageVersion.Soap11WSAddressingAugust2004;
                    break;
                case SoapVersion.Soap12:
                    messageVersion = MessageVersion.Soap12;
                    break;
                case SoapVersion.Soap12WSAddressing10:
                    messageVersion = MessageVersion.Soap12WSAddressing10;
                    break;
                case SoapVersion.Soap12WSAddressingAugust2004:
                    messageVersion = MessageVersion.Soap12WSAddressingAugust2004;
                    break;
                default:
                    throw new TaskTypeConfigurationException("Unhandled WebServiceType: {0}", soapVersion);
            }

            return messageVersion;
        }

        /// <summary>
        /// Using the offramp and configuration of this task item, grab out the port config.
        /// Lots of defensive code, throwing exceptions if retrieved values are null, as those should never be null.
        /// </summary>
        /// <param name="config"></param>
        /// <param name="serviceName"></param>
        /// <param name="portName"></param>
        private static PortConfiguration RetrievePortConfiguration(
            WsdlOffRampConfiguration config, string serviceName, string portName)
        {
            // Services and ports are matched by exact, case-sensitive name, and the first match
            // wins when names repeat. A missing service or port is reported through
            // VerifyArgumentNotNull together with the name that was searched for.
            var serviceConfig = System.Linq.Enumerable.FirstOrDefault(config.Services, s => s.Name == serviceName);
            MessagingUtilities.VerifyArgumentNotNull(serviceConfig, "Service", serviceName);

            var portConfig = System.Linq.Enumerable.FirstOrDefault(serviceConfig.Ports, p => p.Name == portName);
            MessagingUtilities.VerifyArgumentNotNull(portConfig, "Port", portName);

            return portConfig;
        }

        /// <summary>
        /// Using the offramp and configuration of this task item, grab out the operation configuration stored
        /// in the offramp. Will be a name, SOAP action, and the input/output messages. These will be the qualifed
        /// types as found in the WSDL documents XSDs.
        /// </summary>
        /// <param name="port"></param>
        /// <param name="operationName"></param>
        private static OperationConfiguration RetrieveOperationConfiguration(
            PortConfiguration port, string operationName)
        {
            // Returns null when the port has no operation list or no operation with that name;
            // Execute treats null as having no SOAP action.
            return port.Operations?.FirstOrDefault(o => o.Name == operationName);
        }


        /// <summary>
        /// Stores a successful reply as a new message item of the response type, links it into the
        /// current work item's container and saves the container.
        /// </summary>
        private static void CreateResponseMessageItem(Session session, EISMessageItemType responseType,
            MessageItemWorkItem currentWorkItem, string responseMsg, string responseContainerItemName, bool setResponseMessageToActive)
        {
            // The container name is checked before anything is created, so a missing name leaves
            // no orphan response item.
            if (string.IsNullOrEmpty(responseContainerItemName))
            {
                throw new TaskTypeConfigurationException("Container name for response message has not been configured");
            }

            // create the response message item
            EISMessageItemHandler messageItemHandler = EISMessageItemHandler.GetMessageItemHandler(session.DataSourceName);
            // The reply text is wrapped back into a stream, because message items are created from
            // stream content.
            var args = new CreateMessageItemArgs(responseType,
                MessagingUtilities.GenerateStreamFromString(responseMsg), 0);

            EISMessageItem responseMessageItem = messageItemHandler.CreateMessageItem(session, args);

            // assign the response message to the container
            currentWorkItem.Container.AddWorkItemMsgItem(session, responseMessageItem, responseContainerItemName,
                Meldanix.Workflow.WorkItemType.MsgItem, ContainerItemSource.ResponseMessage);

            // When this option is set, the new response item becomes the container's current
            // message item.
            if (setResponseMessageToActive)
            {
                currentWorkItem.Container.SetMessageItemByID(session, responseMessageItem.ID);
            }

            // store the container to disk
            currentWorkItem.Container.StoreContainer(session);
        }

        /// <summary>
        /// Writes a status through the handler only when it differs from the item's current status,
        /// so repeating a status costs nothing. A false return from SetMessageItemStatus becomes an
        /// exception; inside Execute's try block that exception is handled as a failed send.
        /// </summary>
        private static void updateMessageItemStatus(EISMessageItemHandler msgItemHandler,
            EISMessageItem messageItem, EISMessageItem.MessageItemStatus status)
        {
            if ((messageItem.Status != status) && (!msgItemHandler.SetMessageItemStatus(messageItem, status)))
            {
                throw new Exception(
                    string.Format(MSGITEM_STATUS_UPDATE_ERROR, messageItem.Status, messageItem.ID));
            }
        }
    }
}
