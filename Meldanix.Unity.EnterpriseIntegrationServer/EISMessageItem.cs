using System.Xml;
using Meldanix.Unity.Services.MeldanixServices.Formatters;
namespace Meldanix.Unity.EnterpriseIntegrationServer
{
    /// <summary>
    /// Encapsulates an EIS Message Item within the system. Used to facilitate the handling of a specific end-user message.
    /// </summary>
    public sealed class EISMessageItem : UnityObject, IIndexed, IIndexedByID, IIndexedByName
    {
        /// <summary>
        /// The unique identifier for the EIS Message Item.
        /// </summary>
        public long ID { get; internal set; }
        /// <summary>
        /// The descriptive name of the EIS Message Item.
        /// </summary>
        public string Name { get; internal set; }
        /// <summary>
        /// Instances are created by the deserializer, which fills in ID and Name after
        /// construction.
        /// </summary>
        internal EISMessageItem(Application application)
            : base(application) { }
        /// <summary>
        /// Returns an XMLDocument containing the full message payload for the EIS Message Item.
        /// </summary>
        /// <returns>XMLDocument with message payload for the EIS Message Item.</returns>
        public XmlDocument GetMessageData()
        {
            // The payload is fetched from the service on every call and is not cached, so repeated
            // calls make repeated round trips.
            string messageString = Application.CoreContext.EISWorkflowMessagingServiceAccess.GetMessageData(ID);
            // XmlResolver is cleared so that loading never resolves external entities.
            XmlDocument messageXml = new XmlDocument { XmlResolver = null };
            // A null or empty payload yields an empty XmlDocument with no root element rather than
            // an exception. Callers must therefore check DocumentElement before use.
            if (!string.IsNullOrEmpty(messageString))
            {
                SecureXmlUtility.LoadXmlWithoutDtd(messageXml, messageString);
            }
            return messageXml;
        }
    }
    /// <summary>
    /// Defines the event args for the message broker response event handler methods.
    /// </summary>
    public class EISMessageMessageBrokerResponseHandlerArgs : BaseContextualEventArgs
    {
        /// <summary>
        /// A <see cref="Meldanix.Unity.Workflow.PropertyBag"/> object that has the same lifespan as the workflow or document. Use this property bag to store information because the event args object only exists during the life of the event handler.
        /// </summary>
        public Meldanix.Unity.Workflow.PropertyBag PersistentPropertyBag { get; }
        /// <summary>
        /// A <see cref="Meldanix.Unity.Workflow.PropertyBag"/> object that only stores information for the lifespan of the specific workflow queue. Use this property bag to store information between steps in the workflow. Data stored in this property bag is not available outside the workflow because the event args object only exists during the life of the event handler.
        /// </summary>
        public Meldanix.Unity.Workflow.PropertyBag PropertyBag { get; }
        /// <summary>
        /// Points to the <see cref="Queue"/> where the EIS Message Broker workflow step is running.
        /// </summary>
        public Meldanix.Unity.Workflow.Queue Queue { get; }
        /// <summary>
        /// The XML payload of the message returned by the connector. This is the message that should be normalized when using a Connector.
        /// </summary>
        public XmlDocument ResponsePayload { get; }
        /// <summary>
        /// A Boolean value indicating the result of the event handler operation. Your code should set this value to indicate to the workflow how the workflow step should process. 
        /// <para>Set this value to true to indicate that the operation completed successfully, and to process the document using the onto-success link in the workflow for the specified queue.</para>
        /// <para>Set this value to false to indicate that the operation failed. The document will be processed using the onto-error link in the workflow for the specified queue, and the error message associated with the document is set to the error message set in the DocumentEventException of the workflow step.</para>
        /// </summary>
        public bool ScriptResult { get; set; }
        /// <summary>
        /// A <see cref="Meldanix.Unity.Workflow.PropertyBag"/> object that only stores information for the lifespan of the workflow. Use this property bag to pass information between queues. Data stored in this property bag is not available outside the workflow because the event args object only exists during the life of the event handler.
        /// </summary>
        public Meldanix.Unity.Workflow.PropertyBag SessionPropertyBag { get; }
        /// <summary>
        /// This overload ties the args to a document. The next overload ties them to a WorkView
        /// object, and both store the same property bags and response payload.
        /// </summary>
        internal EISMessageMessageBrokerResponseHandlerArgs(Document document,
            Meldanix.Unity.Workflow.Queue queue,
            Meldanix.Unity.Workflow.PropertyBag sessionPropertyBag,
            Meldanix.Unity.Workflow.PropertyBag scopedPropertyBag,
            Meldanix.Unity.Workflow.PropertyBag persistentPropertyBag,
            XmlDocument responsePayloadDocument)
            : base(document)
        {
            // The scoped bag passed in becomes PropertyBag, the queue-lifespan bag, while the
            // session and persistent bags keep their own roles.
            ResponsePayload = responsePayloadDocument;
            Queue = queue;
            SessionPropertyBag = sessionPropertyBag;
            PropertyBag = scopedPropertyBag;
            PersistentPropertyBag = persistentPropertyBag;
        }
        /// <summary>
        /// Matches the document overload in every field. Only the base context differs.
        /// </summary>
        internal EISMessageMessageBrokerResponseHandlerArgs(Meldanix.Unity.WorkView.Object wvObject,
            Meldanix.Unity.Workflow.Queue queue,
            Meldanix.Unity.Workflow.PropertyBag sessionPropertyBag,
            Meldanix.Unity.Workflow.PropertyBag scopedPropertyBag,
            Meldanix.Unity.Workflow.PropertyBag persistentPropertyBag,
            XmlDocument responsePayloadDocument)
            : base(wvObject)
        {
            ResponsePayload = responsePayloadDocument;
            Queue = queue;
            SessionPropertyBag = sessionPropertyBag;
            PropertyBag = scopedPropertyBag;
            PersistentPropertyBag = persistentPropertyBag;
        }
    }
}
