/*
 * Takes a message that an earlier step queued, sends its payload through a LOB broker operation,
 * and records the outcome on the message. Execute first validates the task configuration, then
 * reads the message ID from the workflow property named by the "eismsgnum_holder" setting,
 * dequeues that message, and picks a remote or local broker through GetLobbUriString.
 * IsResponseSuccess applies an optional XPath error test to the broker response, which decides
 * between the StopLoop and DataError statuses. Any exception raised while sending is stored on the
 * message as WFTaskCallFailed. The project's retry limit then decides whether the document only
 * breaks or the task returns False.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.XPath;

using Meldanix;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Workflow;
using Meldanix.Integrations;
using Meldanix.Integrations.Messaging.LOBBroker;
using Meldanix.Integrations.MessageBroker;
using Meldanix.Localization;
using Meldanix.Workflow;
using Meldanix.Workflow.PropertyBags;
using Meldanix.Workflow.Tasks;
using Meldanix.Logging;
using Meldanix.Workflow.Providers;

namespace Meldanix.Core.Workflow.Tasks.EISMessageBroker.Actions.DeQueueAndSendMessageToLOBBroker
{
	using Meldanix.Core.Workflow.Tasks.Configuration.EISMessageBroker.Actions.DeQueueAndSendMessageToLOBBroker;
	/// <summary>
	/// Workflow task body for the dequeue-and-send action, created with the shared task utilities
	/// that supply the property bag.
	/// </summary>
	internal class Execution :
        ExecutionBase<Configuration, IWorkItem>
    {

        /// <summary>
        /// Passed as the short error text stored with a WFTaskCallFailed status.
        /// </summary>
        private const string ShortErrorString = "Exception during Message Broker send using LOB Broker";
        /// <summary>
        /// Formatted with the status and the message row ID when the status write itself reports
        /// failure.
        /// </summary>
        private const string DBUpdateErrorString = "Fatal issue detected, could not update DB with new Message Broker status {0} for row {1}.";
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

            string messageIdPropName = null;
            // The name of the property that holds the message ID is required; a missing or blank
            // value stops the task before any message is touched.
            if (!configuration.TaskConfiguration.TryGetValue("eismsgnum_holder", out messageIdPropName) || String.IsNullOrWhiteSpace(messageIdPropName))
                throw new TaskTypeConfigurationException(Strings.GetString("STR_OS_MSGID_PROP_NOT_CONFIGURED"));

            string xPathString = null;
            // Optional setting: when it is absent or blank, IsResponseSuccess counts every
            // response as a success.
            configuration.TaskConfiguration.TryGetValue("dataerr_extract_xpath", out xPathString);

            ItemID lobbServiceID = null;
            // With no server key, ItemID.None makes GetLobbUriString return an empty string, so
            // the local broker is used.
            if (!configuration.TaskConfiguration.ContainsKey("lobbroker_server_uri"))
            {
                args.WorkflowTrace.Write("LOB Cache Server was not set, setting it to current AppServer.");
                lobbServiceID = ItemID.None;
            }
            else
            {
                // A key that is present but holds a null ID is treated as a configuration error,
                // not as a request for the local broker.
                if (!configuration.TaskConfiguration.TryGetValue("lobbroker_server_uri", out lobbServiceID) || lobbServiceID == null)
                    throw new TaskTypeConfigurationException(Strings.GetString("STR_RC_SELECT_LOB_BROKER_SERVER"));
            }

            string datasource = null;            
            if (!configuration.TaskConfiguration.TryGetValue("lobbroker_datasourcename", out datasource) || String.IsNullOrWhiteSpace( datasource ))
                throw new TaskTypeConfigurationException(Strings.GetString("STR_RC_INVALIDDATASOURCE"));            

            string operationName = null;
            if (!configuration.TaskConfiguration.TryGetValue("lobbroker_operationname", out operationName) || String.IsNullOrWhiteSpace( operationName ))
                throw new TaskTypeConfigurationException(Strings.GetString("STR_LOBBR_ERROR_INVALID_OPERATION"));

            IPropertyBag wfProperties = _taskExecutionUtils.PropertyBags.GetPropertyBag(args.Session, configuration.PropertyBagType, item, args);
            long incomingMsgID = 0L;
            // A stored ID of 0 counts the same as a missing property.
            if (!wfProperties.TryGetValue(messageIdPropName, out incomingMsgID) || incomingMsgID == 0)
            {
                throw new TaskTypeConfigurationException(Strings.GetString("STR_OS_MSGID_NOT_FOUND_IN_PROP"));
            }

            MessageBroker messageBroker = MessageBroker.GetMessageBroker(wfSession);

            // Grab message to process.
            MessageBroker.DequeueMessageResult dRes = new MessageBroker.DequeueMessageResult();
            MessageInstance message = null;
            string payload = "";
            // On success the out values give the message record and the payload that is sent to
            // the broker.
            if (!messageBroker.TryDequeueMessageByID(wfSession, incomingMsgID, out dRes, out message, out payload ) )
            {
                switch (dRes)
                {
                    // The only failure that does not throw: the document is broken off and the
                    // step is marked Failed.
                    case MessageBroker.DequeueMessageResult.NoMessagesLeft:
                        result = ExecutionResult.BreakCurrentDocument;
                        args.LastExecutionStatus = LastExecutionStatus.Failed;
                        return result;
                    case MessageBroker.DequeueMessageResult.DequeueFailure:
                        throw new Exception("Database contention issue encounted.  TryDequeueMessageByID returned DequeueFailure.");
                    case MessageBroker.DequeueMessageResult.SendFailure:
                        throw new Exception("Improperly structured WF task list attempted to TryDequeueMessageByID after a SendFailure.");
                    default:
                        throw new Exception(String.Format("TryDequeueMessageByID returned unknown failed result code. '{0}'", dRes.ToString()));
                }
            }

            // These lookups run outside the try block, so a failure here propagates without any
            // status being written to the message.
            MessageType messageTypeInfo = messageBroker.MessageTypeFromID(message.MessageTypeID);
            MessageProject projectInfo = messageBroker.MessageProjectFromID(messageTypeInfo.ProjectID);

            try
            {
                ILOBBrokerAPI lobRbroker = null;
                string lobbServiceUriString = GetLobbUriString(wfSession, lobbServiceID);
                if (!String.IsNullOrWhiteSpace(lobbServiceUriString))
                {
                    lobRbroker = LOBBrokerAPIFactory.GetRemoteLOBBrokerWithExistingSession(lobbServiceUriString, wfSession);
                }
                else
                {
                    lobRbroker = LOBBrokerAPIFactory.GetLocalLOBBroker();
                }

                // Because this check sits inside the try block, a null broker is handled like any
                // failed call and is recorded as WFTaskCallFailed.
                Meldanix.Common.Guard.VerifyArgumentNotNull(lobRbroker, "LOBBroker");

                string response = lobRbroker.PerformOperation(datasource, operationName, payload);

                // The response is stored with the message either way; only the status differs
                // between success and data error.
                if (IsResponseSuccess(xPathString, response))
                    messageBroker.SetMessageStatusWithResponse(wfSession, incomingMsgID, MessageInstance.MessageStatus.StopLoop, response, String.Empty);
                else
                    messageBroker.SetMessageStatusWithResponse(wfSession, incomingMsgID, MessageInstance.MessageStatus.DataError, response, String.Empty);
                
                // A data error still returns True, because the call itself completed.
                result = ExecutionResult.True;
                args.LastExecutionStatus = LastExecutionStatus.Success;
            }
            catch (Exception ex)
            {
                string errorMsg = String.Format(ShortErrorString);
                string extraErrorDetail = String.Format("{0}\r\n\r\n{1}", ex.Message, ex.StackTrace);

                // Example: with RetryCountLimit 3 and NumberOfRetries 1 the document breaks; with
                // NumberOfRetries 3, or with a limit of 0, the task returns False.
                if (projectInfo.RetryCountLimit > 0 && message.NumberOfRetries < projectInfo.RetryCountLimit)
                {
                    if (!messageBroker.SetMessageStatusWithResponse(wfSession, incomingMsgID, MessageInstance.MessageStatus.WFTaskCallFailed, extraErrorDetail, errorMsg))
                        throw new Exception(String.Format(DBUpdateErrorString, MessageInstance.MessageStatus.ResendCued, incomingMsgID));

                    // Breaking the current document leaves further handling to the workflow after
                    // the failure has been recorded.
                    result = ExecutionResult.BreakCurrentDocument;
                }
                else
                {
                    if (!messageBroker.SetMessageStatusWithResponse(wfSession, incomingMsgID, MessageInstance.MessageStatus.WFTaskCallFailed, extraErrorDetail, errorMsg))
                        throw new Exception(String.Format(DBUpdateErrorString, MessageInstance.MessageStatus.WFTaskCallFailed, incomingMsgID));

                    // The retry limit has been reached or is not set, so the step ends as False.
                    result = ExecutionResult.False;
                }

                args.LastExecutionStatus = LastExecutionStatus.Failed;
            }            
            return result;
		}

        /// <summary>
        /// Gives the WSDL location of the configured web service, or an empty string for
        /// ItemID.None, which makes the caller use the local broker.
        /// </summary>
        private static String GetLobbUriString(Session session, ItemID lobbServiceItemID)
        {
            String lobbServiceUriString = String.Empty;
            if (lobbServiceItemID != ItemID.None)
            {
                lobbServiceUriString = Meldanix.Common.Core.ServiceProvider.GetRequiredService<IWebServiceInfoProvider>().
                    GetWebServiceInfo(session.DataSourceName, lobbServiceItemID.DatabaseID).WsdlLocation;
            }
            return lobbServiceUriString;
        }

        /// <summary>
        /// The XPath describes an error condition, so the method returns false only when that
        /// expression finds something in the response; an empty XPath, an empty response or a parse
        /// or evaluation exception all leave the result true.
        /// </summary>
        private bool IsResponseSuccess(string xpath, string responseMsg)
        {
            bool result = true;

            if (!String.IsNullOrWhiteSpace(xpath) && !String.IsNullOrWhiteSpace(responseMsg))
            {                
                try
                {
                    XmlReaderSettings xmlReaderSettings = new XmlReaderSettings();
                    // DTD declarations in the response are skipped rather than rejected.
                    xmlReaderSettings.DtdProcessing = DtdProcessing.Ignore;

                    using (var stringReader = new StringReader(responseMsg))
                    using (var xmlReader = XmlReader.Create(stringReader, xmlReaderSettings))
                    {
                        XPathDocument xd = new XPathDocument(xmlReader);
                        XPathNavigator xn = xd.CreateNavigator();
                        if (xn != null)
                        {
                            var xPathEval = xn.Evaluate(xpath);
                            if (xPathEval != null)
                            {
                                bool exist = false;
                                // Example: "boolean(//Error)" uses its own value, while
                                // "count(//Error)" gives 2.0, which counts as found because it is
                                // above zero.
                                if (xPathEval.GetType() == typeof(Boolean))
                                {
                                    exist = (bool)xPathEval;
                                }
                                else if (xPathEval.GetType() == typeof(double))
                                {
                                    exist = (double)xPathEval > 0;
                                }
                                else
                                {
                                    // Any other result type is evaluated again as a node
                                    // selection, and at least one node means the error is present.
                                    XPathNodeIterator i = xn.Select(xpath);
                                    exist = i != null && i.Count > 0;
                                }
                                // Finding the error expression means the call failed.
                                result = !exist;
                            }
                        }
                    }
                }
                catch (Exception ex)
                {                    
                    // The error is only logged; the response is still treated as a success.
                    Meldanix.Logging.ErrorViewerWriter.Write(ex, null, Microsoft.Extensions.Logging.LogLevel.Error);
                }
            }
            return result;
        }
    }
}
