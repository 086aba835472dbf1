using System;
using System.Linq;
using System.Xml;
using Meldanix.Unity.EnterpriseIntegrationServer;
using Meldanix.Unity.Scripts.Utilities;

namespace Meldanix.Unity.Scripts.Runtime.EventExecutors.EnterpriseIntegrationServer
{
    /// <summary>
    /// Canvas "Message Broker message enrichment" event executor
    /// </summary>
    internal class EISMessageBrokerEnrichmentEventExecutor : EventExecutor<IEISMessageBrokerEnrichmentScript>
    {
        /// <summary>
        /// Stays null if the payload is null or fails to parse.
        /// </summary>
        private EISMessageBrokerEnrichmentScriptEventArgs EventArgs { get; set; }

        /// <summary>
        /// Gets or sets the message payload string
        /// </summary>
        public string MessagePayload { get; set; }

        /// <summary>
        /// Gets the script result
        /// </summary>
        public string ScriptResult { get; internal set; }

        /// <summary>
        /// Sets event parameters from a collection
        /// </summary>
        /// <param name="parameters">The parameters collection</param>
        public override void SetParameters(EventExecutor.ISetParametersCollection parameters)
        {
            base.SetParameters(parameters);

            DefaultSetParametersCollection paramCollection = new DefaultSetParametersCollection(parameters);
            this.MessagePayload = paramCollection.GetStringParameter("MessagePayload");
        }

        /// <summary>
        /// Gets the results
        /// </summary>
        /// <param name="results">The results collection</param>
        public override void GetResults(EventExecutor.IGetResultsCollection results)
        {
            base.GetResults(results);

            // Written even when the script never ran, in which case the value is null.
            results.SetResult("ScriptResult", this.ScriptResult);
        }

        /// <summary>
        /// Called before event execution.
        /// </summary>
        protected override void BeforeExecuteEvent()
        {
            base.BeforeExecuteEvent();

            // Only null is rejected here; an empty or malformed payload fails in the XML load
            // below.
            if (MessagePayload == null)
            {
                throw new InvalidParameterException("MessagePayload");
            }

            var sxFile = new XmlDocument();
            // The payload is loaded without DTD processing, so DTDs and external entities in the
            // message are not used. A parse failure throws before EventArgs is set.
            SecureXmlUtility.LoadXmlWithoutDtd(sxFile, MessagePayload);
            this.EventArgs = new EISMessageBrokerEnrichmentScriptEventArgs(sxFile);
        }

        /// <summary>
        /// Executes the specific EIS event.
        /// </summary>
        protected override void ExecuteEvent()
        {
            base.ExecuteEvent();
            TypedEvent.OnEISMessageEnrichment(this.Application, this.EventArgs);
        }

        /// <summary>
        /// Called after event execution.
        /// </summary>
        protected override void AfterExecuteEvent()
        {
            base.AfterExecuteEvent();

            // Guards the case where validation or parsing threw before EventArgs was built.
            if (this.EventArgs == null)
            {
                return;
            }

            // Convert.ToString turns a null result into an empty string and formats other values
            // as text.
            this.ScriptResult = Convert.ToString(this.EventArgs.ScriptResult);
        }
    }
}
