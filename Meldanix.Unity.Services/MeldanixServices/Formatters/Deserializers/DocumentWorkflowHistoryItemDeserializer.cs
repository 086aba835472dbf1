using Meldanix.Types;
using Meldanix.Unity.Extensions;

namespace Meldanix.Unity.Services.MeldanixServices.Formatters.Deserializers
{
    /// <summary>
    /// Deserializes DocumentWorkflowHistoryItem objects.
    /// </summary>
    internal class DocumentWorkflowHistoryItemDeserializer : FullDeserializer<DocumentWorkflowHistoryItem, DocumentWorkflowHistory>
    {
        private readonly Application _application;

        #region Constructor
        /// <summary>
        /// Standard constructor.
        /// </summary>
        /// <param name="app">Application associated with the deserialized object.</param>
        public DocumentWorkflowHistoryItemDeserializer(Application app) : base(app)
        {
            _application = app;
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Creates a new, empty list of DocumentWorkflowHistoryItem objects.
        /// </summary>
        /// <returns>New, empty DocumentWorkflowHistory object.</returns>
        public override DocumentWorkflowHistory CreateItemList()
        {
            return new DocumentWorkflowHistory();
        }

        /// <summary>
        /// Deserializes the serialized form of an DocumentWorkflowHistoryItem object into
        /// an DocumentWorkflowHistoryItem object.
        /// </summary>
        /// <param name="element">ElementObject containing the serialized DocumentWorkflowHistoryItem object.</param>
        /// <returns>New DocumentWorkflowHistoryItem object.</returns>
        public override DocumentWorkflowHistoryItem Deserialize(Element element)
        {
            // The Application is kept in a separate field here, in addition to the one the base
            // class holds.
            var result = new DocumentWorkflowHistoryItem(_application);

            result.EntryUserID = element.GetID("entUID");
            result.ExitUserID = element.GetID("extUID");
            // The entry date is always read, but the exit date only when "extDT" is present. An
            // item still in the queue therefore keeps the ExitDate its constructor gives it.
            result.EntryDate = element.GetDateTime("entDT");
            if (element.ContainsProperty("extDT"))
            {
                result.ExitDate = element.GetDateTime("extDT");
            }
            result.QueueID = element.GetID("qID");

            return result;
        }
        #endregion
    }
}
