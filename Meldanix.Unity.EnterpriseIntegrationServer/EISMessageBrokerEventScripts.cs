using System;
using System.Collections.Generic;
using Meldanix.Unity;
using Meldanix.Unity.EnterpriseIntegrationServer;

namespace Meldanix.Unity.EnterpriseIntegrationServer
{
    //*** BEGIN GENERATED CODE - INTERFACES ***

    /// <summary>
    /// This interface contains the methods to handle the EIS Message Broker Response Handler Script Event.
    /// </summary>
    /// <remarks>
    /// <para><b>Scripting Guide:</b></para>
    /// <para>EIS Event: This EIS Message Processor event allows you to customize the handling
    /// of the response message for the message from the web service sent from the EIS Web
    /// Service Delivery Module or a custom WCF Message Broker service consumer module.</para>
    /// <para>Unity Event: This server event is triggered when the response message is
    /// available from the web service call. Note that this event fires in the following
    /// cases: If the payload of the response is not empty, if there is a fault in the SOAP
    /// response, and if the service could not be reached (for example, connection refused).
    /// There is a SOAP fault when the code of the Body of the SOAP Envelope is Fault. You
    /// can test for this in your code. To identify the message, use
    /// args.EISMessageToProcess.MessageIdentifierString because there is no message item
    /// associated with the web service call and therefore message item information is not
    /// available.</para>
    /// <para>Scripting Considerations: This script does not have a return value. This
    /// script does not make any changes to the message items or the queue. You cannot query
    /// the message item or its channels and you cannot update the message item.</para>
    /// <para>This event resides in the OBAdminAssembly and can be called by server
    /// modules.</para>
    /// <example>
    ///     <para>This is an example of C# script that may be used to customize the handling
    ///     of the response message.</para>
    ///     <code>public void HandleEISMessageResponse(Application app, EISMessageMessageBrokerResponseHandlerArgs args)
    ///{
    ///	EISMessage message = args.EISMessageToProcess;
    ///	if (message == null)
    ///		return;
    ///
    ///	string srcMsgReceived = (string) message.SourceMessageProperty;
    ///	string responseMessage = (string) message.ResponseProperty;
    ///
    ///	if (String.IsNullOrEmpty(responseMessage))
    ///		return;
    ///
    ///	// Log the message that was sent and the response to a text file.
    ///	File.AppendAllText(
    ///	"C:\\Temp\\MessageBrokerResponseLog.txt",
    ///	"SendMessage() - " + srcMsgReceived + "\\r\\nResponse - " + responseMessage);
    ///}</code>
    /// </example>
    /// </remarks>
    public interface IEISMessageBrokerResponseHandlerScript : IUnityEvent
    {
        /// <summary>
        /// This method is called when EIS Message Broker Response Handler Script Event occurs.
        /// </summary>
        void HandleMessageResponse(Application unityApplication, EISMessageMessageBrokerResponseHandlerArgs args);
    }

    /// <summary>
    /// This interface contains the methods to handle the EIS Message Broker Custom Inbound Message
    /// Enrichment Script Event.
    /// </summary>
    /// <remarks>
    /// <para><b>Scripting Guide: </b></para>
    /// <para>EIS Event: This EIS Message Processor event allows you to customize the
    /// enrichment of a message.</para>
    /// <para>Unity Event: This server event is triggered during the message import process
    /// in the Inbound Message Service. This event is triggered after the standard inbound
    /// message enrichment is performed and attaches a reference to the EIS message. The
    /// message is at the stage of messageState = 'Received' and anytime before
    /// messageState = 'Complete'. Find more information about message enrichment in the
    /// Integration Web Service and Message Broker WCF Service Guide located in the OnBase
    /// Manual (v13.01 Ad- ministration, Integrations, Integration Web Service and Message
    /// Broker WCF Service).</para>
    /// <para>Scripting Considerations: You can use this event to query message item
    /// properties and update message item properties, NVPs, and channels. Use the EIS
    /// Message Browser to view message item properties, NVPs, and channels. Use the
    /// messageItemId of the inbound message (the message to be enriched by the script) to
    /// perform a message activity lookup to match with the originating outbound message.
    /// Note: You want to perform message activity lookup on the message with the
    /// messageState = 'Complete'. You can get the ID of the matching original message in
    /// the EIS source message ID of the current inbound message. At the stage of
    /// messageState = 'Received', the source message activity level is not linked to EIS
    /// lifecycle and therefore, does not provide the ID of the matching original message.
    /// You can further return data elements available only in the message ransmission
    /// package during EIS lifecycle. See the example below.</para>
    /// <para><example>
    /// <para>This is an example of C# script that may be used to customize enrichment of the message.</para>
    /// <code>public void EnrichMessage(Application app, EISMessageBrokerEnrichmentScriptEventArgs args)
    ///{
    ///	//Perform message activity lookup using the original outbound message that can be matched using any
    ///	//unique NVP the original transmission data package. Let us say we did not have the event ID of the
    ///	//original transaction in our message and instead have the CAPTURE_ID set NVP on the inbound message:
    ///	long eisMessageItemId;
    ///	if (Int64.TryParse(args.EISMessageToProcess.MessageItemId, out eisMessageItemId))
    ///	{
    ///		EISSearchCriteria criteria = new EISSearchCriteria();
    ///		criteria.ItemIDFilter = eisMessageItemId;
    ///		EISMessageItemQueryResult messageLookup = app.Core.Query.PerformEISMessageQuery(criteria);
    ///		if (messageLookup.Count > 0)
    ///		{
    ///			String aCaptureId = String.Empty;
    ///			foreach (KeyValuePair<string, string> pair in messageLookup[0].MessageNVPs)
    ///			{
    ///				if (String.IsNullOrEmpty(aCaptureId))
    ///				{
    ///					if (pair.Key.Equals("CAPTURE_ID",
    ///							StringComparison.OrdinalIgnoreCase))
    ///						continue;
    ///					aCaptureId = pair.Value;
    ///					continue;
    ///				}
    ///				Object theData;
    ///				if (!(String.IsNullOrEmpty(aCaptureId)) &&
    ///					hyperForms.HyperDataCaptureEventID.TryParse(
    ///							aCaptureId, out theData))
    ///				{
    ///					if (theData is hyperForms.HyperDataCaptureEventID)
    ///					{
    ///						hyperForms.HyperForm theform = ((hyperForms.HyperDataCaptureEventID)theData).Captured;
    ///						long newLoanId = ((hyperForms.HyperDataCaptureEventID)theData).TableID;
    ///						long newAeId = ((hyperForms.HyperDataCaptureEventID)theData).EventID;
    ///
    ///						args.EISMessageToProcess.WorkFlowDocument = (WorkFlowDocument)
    ///						app.Core.Factories.Document.GetWorkFlowDocument(newLoanId, 2);
    ///						//Demonstrates how to update the message item properties, NVPs and channels of the current inbound
    ///						//message using the args.EISMessageToProcess object.
    ///						args.EISMessageToProcess.SetNVP(MessageNVPNames.WorkFlowDocumentID, newLoanId.ToString());
    ///						args.EISMessageToProcess.SetNVP(MessageNVPNames.RecordTypeID, "2"); // 2 = WorkFlow
    ///						args.EISMessageToProcess.SetNVP(MessageNVPNames.ApplicationID, "1034");// 1034 = Unknown (Loan Origination)
    ///						args.EISMessageToProcess.SetNVP(MessageNVPNames.WorkflowProcessID,
    ///							args.EISMessageToProcess.WorkFlowDocument.Properties.ActiveWorkflowProcess.ID.ToString());
    ///						args.EISMessageToProcess.SetNVP("CAPTURE_ID", newAeId.ToString());
    ///						args.EISMessageToProcess.SetNVP("TEMPLATE_NAME",
    ///							((hyperForms.HyperDataCaptureEventID)theData).Captured.Template.Name);
    ///						args.EISMessageToProcess.SetNVP("KEYWORD_MCO", theform.GetFormField("kwd_mco").GetValue().ToString());
    ///
    ///						args.EISMessageToProcess.MessageItemChannel.Source = "OBMainOutboundWorkFlowDocument";
    ///					}
    ///				}
    ///				return;
    ///			}
    ///		}
    ///	}
    ///}</code>
    /// </example></para>
    /// </remarks>
    public interface IEISMessageBrokerEnrichmentScript : IUnityEvent
    {
        /// <summary>
        /// This method is called when EIS Message Broker Custom Inbound Message Enrichment Script Event occurs.
        /// </summary>
        void OnEISMessageEnrichment(Application unityApplication, EISMessageBrokerEnrichmentScriptEventArgs args);
    }

    /// <summary>
    /// This interface contains the methods to handle the EIS Message Broker On Message Fault Script
    /// Event.
    /// </summary>
    /// <remarks>
    /// <para><b>Scripting Guide:</b></para>
    /// <para>EIS Event: This EIS Message Processor event allows you to change the event
    /// log level for certain system-level faults.</para>
    /// <para>Unity Event: This server event is triggered in the Message Broker service when
    /// a fault occurs during the processing of a message. The service delivery module can be
    /// EIS Message Broker Module (for native brokering) or a custom WCF Message Broker
    /// service. Where there is no matching message activity (applicable to the native broker
    /// service), faults are logged as OBMessageBrokerConsumerModuleRejectingDueToNoMatchingEventFoundErrorEvent
    /// and use this event to handle the faults. Known faults logged as Error Event Types -
    /// OBInboundMessageStoreModuleInProcessMessageErrorEvent, OBInboundMessageStoreModuleSystemErrorEvent,
    /// OBInboundMessageStoreModuleMessageProcessingFailedErrorEvent and
    /// OBInboundMessageStoreModuleMessageProcessingConcluded.
    /// Where matching message activity exists (e.g., sending a message to DeadLetterQueue)
    /// faults are logged as OBMessageBrokerConsumerModuleSendingMessageToDeadLetterQueue
    /// WithAdditionalInfoErrorEvent. Use this event to handle the faults. There is a log for
    /// each message that hits this event, so you can get a trace of messages and their
    /// associated faults. The OBInboundMessageStoreModuleSystemErrorEvent is one such
    /// message.</para>
    /// <para>Scripting Considerations: Use args.EISInternalMessage.EventType and
    /// EventDescription in the If... then... statement to find messages that have
    /// resulted in a fault, and then use args.EISInternalMessage.EventLogLevelHint to adjust
    /// the LogLevelHint accordingly (all faults will be logged if this hint is set to 0 and
    /// no faults will be logged is this hint is set to 8). You can also use
    /// args.EISInternalMessage.UnhandledException to trace the fault's stack trace. The big
    /// faults are defined in the manual (Search for "EIS message broker event types").</para></remarks>
    public interface IEISMessageBrokerOnMessageFaultScript : IUnityEvent
    {
        /// <summary>
        /// This method is called when EIS Message Broker On Message Fault Script Event occurs.
        /// </summary>
        void OnEISMessageFault(Application unityApplication, EISMessageBrokerOnMessageFaultScriptEventArgs args);
    }

    /// <summary>
    /// This interface contains the methods to handle the EIS Message Item Normalization Script Event.
    /// </summary>
    /// <remarks>
    /// <para><b>Scripting Guide:</b></para>
    /// <para>EIS Event: The purpose of this EIS Script Event is to allow you to customize/correct
    /// CPC IDs received in the HTTP URI/query string for inbound mail before Unity extracts
    /// the values to the message item properties and channels.</para>
    /// <para>Unity Event: The event is triggered only for inbound email messages and only if
    /// you host OnBase Mail Web Service inside Unity Web Server. If email access through
    /// OnBase Mail Web Service is disabled, then the data is not in HTTP URI and the event
    /// does not occur.</para>
    /// <para>The event occurs after querying message for data, then checks the NVP (direction)
    /// and messageDataType (NVP name in HTTPRequestURI) and attaches the data to the message,
    /// then fires the event, and then extracts message item properties and message item
    /// channels from the URI data.</para>
    /// <para>Scripting Considerations: You work with inbound email message only, and two
    /// properties: messageData and NormalizationStatus. You can update these properties. To
    /// update messageData, set the MessageDataToSet property of the IMessageItemNormalizationS
    /// criptEventArgs object <example>
    /// <para>Below is an example of C# script that may be used to customize/correct CPC IDs received in the HTTP URI/query string
    /// for inbound mail before Unity extracts the values to the message item properties and channels. The NVP
    /// "LOCATION_RECEIVED" identified the location and the script below updates the message data with appropriate
    /// values for that location.</para>
    /// <code>public void OnEISMessageItemNormalization(Application app,
    ///EISMessageItemNormalizationEventArgs args)
    ///{
    ///	if (args.EISMessageToProcess.MessageDirection == MessageDirection.Inbound)
    ///	{
    ///		byte[] mdata = args.EISMessageToProcess.MessageData;
    ///
    ///		if (args.EISMessageToProcess.MessageNVPs["LOCATION_RECEIVED"] == "555 - ANY CITY")
    ///		{
    ///			System.Diagnostics.StackTrace st = new System.Diagnostics.StackTrace();
    ///			File.AppendAllText(@"C:\Temp\log.txt", " ==== EIS Debug 555 ANYCITY "
    ///				+ args.EISMessageToProcess.MessageDirection.ToString() +
    ///			args.EISMessageToProcess.MessageNVPs["LOCATION_RECEIVED"] +
    ///			Encoding.UTF8.GetString(mdata) +
    ///			" MDATATYPE " + args.EISMessageToProcess.MessageDataType +
    ///			" " + st.GetFrame(0).GetMethod().Name + " " + DateTime.Now.ToString());
    ///			Encoding encoding = Encoding.GetEncoding("Windows-1250");
    ///			Encoding utf8 = Encoding.UTF8;
    ///			string data = encoding.GetString(mdata);
    ///
    ///			byte[] utf8Bytes = Encoding.Convert(encoding, utf8, mdata);
    ///			data = utf8.GetString(utf8Bytes);
    ///			args.EISMessageToProcess.MessageDataToSet = utf8Bytes;
    ///		}
    ///	}
    ///}</code>
    /// </example></para>
    /// </remarks>
    public interface IEISMessageItemNormalizationScript : IUnityEvent
    {
        /// <summary>
        /// This method is called when EIS Message Item Normalization Script Event occurs.
        /// </summary>
        void OnEISMessageItemNormalization(Application unityApplication, EISMessageItemNormalizationEventArgs args);
    }

    /// <summary>
    /// This interface contains the methods to handle the EIS Script Event.
    /// </summary>
    /// <remarks>
    /// <para><b>Scripting Guide:</b></para>
    /// <para>EIS Event: This EIS Message Processor event allows you to customize the mapping
    /// of message item properties and channels from the subscriber mapping file.</para>
    /// <para>Unity Event: This server event is triggered only if there is an AfterMapping
    /// element in the subscriber mapping file. This event is triggered after the message item
    /// properties and channels are mapped from the subscriber mapping file. Therefore,
    /// message item properties and channels retrieved from the subscriber mapping file or the
    /// default ones are attached to the message before this event fires. The message data is
    /// also linked to the message.</para>
    /// <para>Scripting Considerations: You can query and update message item properties and
    /// channels. The text values must be exposed in the subscriber mapping file. Note: The AfterMapping element of the scriptParameters is optional. If scriptParameters is
    /// available, then at least one parameter must be present. Otherwise an XSD validation error will be reported in
    /// the EIS UI.</para></remarks>
    public interface IEISScript : IUnityEvent
    {
        /// <summary>
        /// This method is called when EIS Script Event occurs.
        /// </summary>
        void OnEISScriptExecute(Application unityApplication, EISScriptEventArgs args);
    }
    //*** END GENERATED CODE - INTERFACES ***
}
