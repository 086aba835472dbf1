/*
 * Runs a Message Broker response handler script for one work item. The base SetParameters reads
 * the queue, the session, scoped and persistent property bags, and an optional XML payload; each
 * subclass's SetParameters calls it first and then deserializes its own item, a document or a
 * WorkView object. BeforeExecuteEvent requires the session and scoped bags, then asks the
 * subclass's CreateEventArgs to check its item and build the arguments. ExecuteEvent hands these
 * to the script, AfterExecuteEvent copies the script's boolean result back, and GetResults returns
 * it to the host.
 */
using System.Collections.Generic;
using System.Xml;
using Meldanix.Unity.EnterpriseIntegrationServer;
using Meldanix.Unity.Scripts.Utilities;
using Meldanix.Unity.Workflow;
using Element = Meldanix.Types.Element;

namespace Meldanix.Unity.Scripts.Runtime.EventExecutors.EnterpriseIntegrationServer
{
    /// <summary>
    /// Base of the Message Broker response handler executors: the queue, the three property bags
    /// and the response payload. Subclasses supply the work item the response is about; the
    /// script's result decides whether the item leaves the queue.
    /// </summary>
    internal abstract class EISMessageBrokerResponseHandlerEventExecutor : EventExecutor<IEISMessageBrokerResponseHandlerScript>
    {
        public Queue Queue { get; set; }

        public PropertyBag SessionPropertyBag { get; set; }

        public PropertyBag ScopedPropertyBag { get; set; }

        public PropertyBag PersistentPropertyBag { get; set; }

        /// <summary>Null when no payload was passed.</summary>
        public XmlDocument ResponsePayload { get; set; }

        /// <summary>
        /// Stays false unless AfterExecuteEvent copies a value from EventArgs; GetResults reports
        /// it either way.
        /// </summary>
        public bool ScriptResult { get; set; }

        protected EISMessageMessageBrokerResponseHandlerArgs EventArgs { get; set; }

        /// <summary>Builds the arguments for the subclass's work item, once the parameters are checked.</summary>
        protected abstract EISMessageMessageBrokerResponseHandlerArgs CreateEventArgs();

        public override void SetParameters(EventExecutor.ISetParametersCollection parameters)
        {
            base.SetParameters(parameters);

            DefaultSetParametersCollection collection = new DefaultSetParametersCollection(parameters);

            // A missing queue id reads as 0 and, like any non-positive id, leaves Queue null; no
            // later step rejects a null queue, so it passes into the arguments as it is.
            long queueID = collection.GetParameter(ParameterNames.IEISMessageBrokerResponseHandlerScript.QueueID, 0L);
            this.Queue = queueID > 0 ? this.Application.Workflow.Queues.Find(queueID) : null;

            IDictionary<string, object> sessionPropertyBag = collection.GetParameter<IDictionary<string, object>>(ParameterNames.IEISMessageBrokerResponseHandlerScript.SessionPropertyBag);
            // Each bag is wrapped only when the host sent a dictionary; a null dictionary gives a
            // null bag, which BeforeExecuteEvent rejects for the session and scoped bags but not
            // for the persistent one.
            this.SessionPropertyBag = (sessionPropertyBag != null) ? new PropertyBag(sessionPropertyBag) : null;

            IDictionary<string, object> scopedPropertyBag = collection.GetParameter<IDictionary<string, object>>(ParameterNames.IEISMessageBrokerResponseHandlerScript.ScopedPropertyBag);
            this.ScopedPropertyBag = (scopedPropertyBag != null) ? new PropertyBag(scopedPropertyBag) : null;

            IDictionary<string, object> persistentPropertyBag = collection.GetParameter<IDictionary<string, object>>(ParameterNames.IEISMessageBrokerResponseHandlerScript.PersistentPropertyBag);
            this.PersistentPropertyBag = (persistentPropertyBag != null) ? new PropertyBag(persistentPropertyBag) : null;

            string payload = collection.GetParameter(ParameterNames.IEISMessageBrokerResponseHandlerScript.ResponsePayload, (string)null);
            // A null or empty payload string skips parsing and leaves ResponsePayload as it was.
            if (!string.IsNullOrEmpty(payload))
            {
                // With XmlResolver set to null, the XmlDocument resolves no external resources
                // while SecureXmlUtility loads the text.
                XmlDocument document = new XmlDocument { XmlResolver = null };
                SecureXmlUtility.LoadXmlWithoutDtd(document, payload);
                this.ResponsePayload = document;
            }
        }

        public override void GetResults(EventExecutor.IGetResultsCollection results)
        {
            base.GetResults(results);

            // Written on every call, including when the script never ran; ScriptResult then still
            // holds its earlier value, false by default.
            results.SetResult<bool>(ResultNames.IEISMessageBrokerResponseHandlerScript.ScriptResult, this.ScriptResult);
        }

        protected override void BeforeExecuteEvent()
        {
            base.BeforeExecuteEvent();

            if (this.SessionPropertyBag == null)
            {
                throw new InvalidParameterException(ParameterNames.IEISMessageBrokerResponseHandlerScript.SessionPropertyBag);
            }

            if (this.ScopedPropertyBag == null)
            {
                throw new InvalidParameterException(ParameterNames.IEISMessageBrokerResponseHandlerScript.ScopedPropertyBag);
            }

            // Called only after both bag checks pass, so a missing bag is reported before any
            // error about the subclass's work item.
            this.EventArgs = CreateEventArgs();
        }

        protected override void ExecuteEvent()
        {
            base.ExecuteEvent();
            TypedEvent.HandleMessageResponse(this.Application, this.EventArgs);
        }

        protected override void AfterExecuteEvent()
        {
            base.AfterExecuteEvent();

            // EventArgs is null when BeforeExecuteEvent did not get as far as building it, and
            // ScriptResult is then left unchanged.
            if (this.EventArgs == null)
            {
                return;
            }

            this.ScriptResult = this.EventArgs.ScriptResult;
        }
    }

    /// <summary>
    /// Response handler executor whose work item is a document deserialized from the "Document"
    /// element.
    /// </summary>
    internal class EISMessageBrokerResponseHandlerDocumentEventExecutor : EISMessageBrokerResponseHandlerEventExecutor
    {
        public Meldanix.Unity.Document Document { get; set; }

        public override void SetParameters(EventExecutor.ISetParametersCollection parameters)
        {
            // Calling the base first reads the queue, bags and payload before the document is
            // deserialized.
            base.SetParameters(parameters);

            DefaultSetParametersCollection collection = new DefaultSetParametersCollection(parameters);
            Element documentParm = collection.GetParameter<Element>(ParameterNames.IEISMessageBrokerResponseHandlerScript_Document.Document);
            // A missing Document element leaves Document null, which CreateEventArgs turns into an
            // InvalidParameterException.
            this.Document = (documentParm != null) ? new Services.MeldanixServices.Formatters.Deserializers.DocumentDeserializer(this.Application).Deserialize(documentParm) : null;
        }

        protected override EISMessageMessageBrokerResponseHandlerArgs CreateEventArgs()
        {
            if (this.Document == null)
            {
                throw new InvalidParameterException(ParameterNames.IEISMessageBrokerResponseHandlerScript_Document.Document);
            }

            return new EISMessageMessageBrokerResponseHandlerArgs(this.Document, this.Queue, this.SessionPropertyBag,
                this.ScopedPropertyBag, this.PersistentPropertyBag, this.ResponsePayload);
        }
    }

    /// <summary>
    /// Response handler executor whose work item is a WorkView object rebuilt from the
    /// "WorkViewObject" element.
    /// </summary>
    internal class EISMessageBrokerResponseHandlerWorkViewObjectEventExecutor : EISMessageBrokerResponseHandlerEventExecutor
    {
        public Meldanix.Unity.WorkView.Object WorkViewObject { get; set; }

        public override void SetParameters(EventExecutor.ISetParametersCollection parameters)
        {
            base.SetParameters(parameters);

            DefaultSetParametersCollection collection = new DefaultSetParametersCollection(parameters);
            Element objectParm = collection.GetParameter<Element>(ParameterNames.IEISMessageBrokerResponseHandlerScript_WorkViewObject.WorkViewObject);
            Meldanix.Unity.WorkView.Object wvObject = null;
            if (objectParm != null)
            {
                wvObject = new global::Meldanix.Unity.WorkView.Services.MeldanixServices.Formatters.Deserializers.ObjectDeserializer(this.Application).Deserialize(objectParm);
                // The attribute list is read from the same element as the object and defaults to
                // null when absent.
                Meldanix.Types.ElementList attributes = objectParm.GetRequestProperty("AttributeValues", (Meldanix.Types.ElementList)null);
                // The list replaces the object's AttributeValues only when both the object and the
                // list exist; otherwise the deserialized object is kept as it came.
                if (wvObject != null && attributes != null)
                {
                    wvObject.AttributeValues = new global::Meldanix.Unity.WorkView.Services.MeldanixServices.Formatters.Deserializers.AttributeValueDeserializer(this.Application).DeserializeList(attributes);
                }
            }
            // Null when the element is missing or the deserializer returned null, and
            // CreateEventArgs rejects both.
            this.WorkViewObject = wvObject;
        }

        protected override EISMessageMessageBrokerResponseHandlerArgs CreateEventArgs()
        {
            if (this.WorkViewObject == null)
            {
                throw new InvalidParameterException(ParameterNames.IEISMessageBrokerResponseHandlerScript_WorkViewObject.WorkViewObject);
            }

            return new EISMessageMessageBrokerResponseHandlerArgs(this.WorkViewObject, this.Queue, this.SessionPropertyBag,
                this.ScopedPropertyBag, this.PersistentPropertyBag, this.ResponsePayload);
        }
    }
}
