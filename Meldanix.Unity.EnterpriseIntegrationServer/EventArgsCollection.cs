using System.Xml;
namespace Meldanix.Unity.EnterpriseIntegrationServer
{
    /// <summary> Information about an invocation of a message broker on message fault script. </summary>
    public sealed class EISMessageBrokerOnMessageFaultScriptEventArgs : System.EventArgs
    {
        /// <summary> The current message fault from which this script is being called. </summary>
        public MessageFault MessageFault { get; }
        /// <summary>
        /// Carries the fault unchanged. A null fault is not rejected here.
        /// </summary>
        internal EISMessageBrokerOnMessageFaultScriptEventArgs(MessageFault fault)
        {
            MessageFault = fault;
        }
    }
    /// <summary> Information about an invocation of a message normalize script. </summary>
    public sealed class EISMessageItemNormalizationEventArgs : System.EventArgs
    {
        /// <summary> The raw XML document payload of the message that needs to be normalized. </summary>
        public string InputMessagePayload { get; }
        /// <summary> The <see cref="EISMessageItemNormalizationEventResults"/> object, in which there are methods to set the normalized message(s) and error message. </summary>
        public EISMessageItemNormalizationEventResults Results { get; }
        /// <summary> The script result. </summary>
        /// <value>A flag stating success or failure.</value>
        /// <remarks>If the script result flag is marked as failure, the system will assume the normalization event failed and process the message payload accordingly.</remarks>
        public EISMessageItemNormalizationScriptResult ScriptResult
        {
            get { return _scriptResult; }
            set
            {
                // Null is rejected so that ExecutionStatus can always be read. Scripts must assign
                // Success or Failure explicitly.
                if (value == null)
                {
                    throw ArgumentExceptions.ObjectNull("value");
                }
                _scriptResult = value;
            }
        }
        /// <summary>
        /// Starts as Uninitialized, which scripts cannot set, so a script that never assigns a
        /// result can be told apart from Success and Failure.
        /// </summary>
        private EISMessageItemNormalizationScriptResult _scriptResult = EISMessageItemNormalizationScriptResult.Uninitialized;
        internal EISMessageItemNormalizationEventArgs(string payload)
        {
            InputMessagePayload = payload;
            // Each event gets a fresh results holder, so normalized messages never carry over
            // between invocations.
            Results = new EISMessageItemNormalizationEventResults();
        }
    }
    /// <summary> Holds the results of the message normalize script, such as normalized messages. </summary>
    public class EISMessageItemNormalizationEventResults
    {
        /// <summary> An error message to be used if message normalization fails. </summary>
        public string ErrorMessage { get; set; }
        /// <summary>
        /// Messages are kept in the order they are added, and duplicates are allowed.
        /// </summary>
        internal System.Collections.Generic.List<string> NormalizedMessages { get; } = new System.Collections.Generic.List<string>();

        internal EISMessageItemNormalizationEventResults()
        {
        }
        /// <summary> Adds a normalized message to the list of Normalized Messages. </summary>
        public void AddNormalizedMessage(XmlDocument document)
        {
            // The document is serialized at the moment of adding, so later changes to it are not
            // captured. A null document throws NullReferenceException.
            NormalizedMessages.Add(document.OuterXml);
        }
    }
    /// <summary> The execution status of the normalization request. </summary>
    public class EISMessageItemNormalizationScriptResult
    {
        private readonly Meldanix.Integrations.EISWorkflowMessaging.MessageItemNormalizationStatus _status;
        /// <summary>Flag to signal failed process of normalizing the message payload. </summary>
        public static EISMessageItemNormalizationScriptResult Failure => new EISMessageItemNormalizationScriptResult(Meldanix.Integrations.EISWorkflowMessaging.MessageItemNormalizationStatus.Failure);
        /// <summary>Flag to signal successful process of normalizing the message payload. </summary>
        public static EISMessageItemNormalizationScriptResult Success => new EISMessageItemNormalizationScriptResult(Meldanix.Integrations.EISWorkflowMessaging.MessageItemNormalizationStatus.Success);
        internal static EISMessageItemNormalizationScriptResult Uninitialized => new EISMessageItemNormalizationScriptResult(Meldanix.Integrations.EISWorkflowMessaging.MessageItemNormalizationStatus.Uninitialized);
        /// <summary>
        /// The status enum is widened to long here.
        /// </summary>
        internal long ExecutionStatus { get { return (long)_status; } }

        private EISMessageItemNormalizationScriptResult(Meldanix.Integrations.EISWorkflowMessaging.MessageItemNormalizationStatus status)
        {
            _status = status;
        }
    }
    /// <summary> Information about an invocation of a message broker enrichment script. </summary>
    public sealed class EISMessageBrokerEnrichmentScriptEventArgs : System.EventArgs
    {
        /// <summary> The XML message document loaded the provided message. </summary>
        public XmlDocument InputMessageDocument { get; }
        /// <summary> The script result </summary>
        /// <value>A string containing the new message(s) in raw format. If no change desired, return null or empty.</value>
        public string ScriptResult { get; set; }
        /// <summary>
        /// The document is stored as given and is not copied, so changes the script makes to it are
        /// visible to the caller.
        /// </summary>
        internal EISMessageBrokerEnrichmentScriptEventArgs(XmlDocument msgXmlDocument)
        {
            InputMessageDocument = msgXmlDocument;
        }
    }
    /// <summary> Information about an EIS Event. </summary>
    public sealed class EISScriptEventArgs : System.EventArgs
    {
        /// <summary> The XML message document loaded the provided message. </summary>
        public XmlDocument InputMessageDocument { get; }
        /// <summary> The output. </summary>
        /// <value>The output.</value>
        /// <remarks><para>For ConnectorActiveMessage and MessageArchiver scripts, the connector exits gracefully if null is returned from the script.
        /// For normalization and enrichment scripts, this script result string becomes the new active message.
        /// If no changes are made, set this object to null.</para></remarks>
        public string ScriptResult { get; set; }
        /// <summary>
        /// The payload is parsed eagerly without DTD processing. Malformed XML throws from this
        /// constructor, and a null or empty payload is passed straight to the loader.
        /// </summary>
        internal EISScriptEventArgs(string messagepayload)
        {
            InputMessageDocument = new XmlDocument { XmlResolver = null };
            SecureXmlUtility.LoadXmlWithoutDtd(InputMessageDocument, messagepayload);
        }
    }
}
