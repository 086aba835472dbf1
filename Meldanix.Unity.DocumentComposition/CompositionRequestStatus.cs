using System;
namespace Meldanix.Unity.DocumentComposition
{
    /// <summary>
    /// The CompositionRequestStatus object contains properties and methods for performing actions on individual composition request status entries from the database.
    /// </summary>
    public sealed class CompositionRequestStatus : UnityObject, IIndexedByID
    {
        /// <summary>
        /// The unique identifier for the composition request status entry.
        /// </summary>
        public long ID { get; internal set; }
        /// <summary>
        /// The Document that was composed or revised as a result of the failed request.
        /// </summary>
        public Document Document
        {
            // Resolved from DocumentID on every read and never cached. An unset ID of 0 is still
            // passed to the lookup.
            get { return Application.Core.GetDocumentByID(DocumentID); }
        }
        /// <summary>
        /// The error message added to the composition statues entry
        /// </summary>
        public string ErrorMessage { get; internal set; } = string.Empty;
        /// <summary>
        /// The composition error from the request.
        /// </summary>
        public DocumentCompositionError DocumentCompositionError { get; internal set; }

        /// <summary>
        /// The Document Composition Template that was used/attempted during the composition request.
        /// </summary>
        public DocumentTemplate DocumentTemplate
        {
            // Each read makes a template lookup through the service.
            get { return Application.DocumentComposition.GetDocumentTemplateByID(DocumentTemplateID); }
        }
        /// <summary>
        /// The Document Type of the Document that was composed/attempted to be composed or revised.
        /// </summary>
        public DocumentType DocumentType
        {
            // Looked up in the global document type list on every read.
            get { return Application.Core.GlobalDocumentTypes.Find(DocTypeID); }
        }
        /// <summary>
        /// The number of times the composition request has failed.
        /// </summary>
        public long ErrorCount { get; internal set; }
        /// <summary>
        /// The source object supplied for the Document Composition Request.
        /// </summary>
        public WorkView.Object Object
        {
            // Fetched by ObjectID on every access.
            get { return Application.WorkView.GetObjectByID(ObjectID); }
        }
        /// <summary>
        /// The date/time last execution attempt of the Document Composition request.
        /// </summary>
        public DateTime RequestTime { get; internal set; }
        /// <summary>
        /// The Xml supplied for the Document Composition Request.
        /// </summary>
        public string Xml { get; internal set; } = string.Empty;

        /// <summary>
        /// These raw IDs are set by the deserializer and back the lazy lookups above.
        /// </summary>
        internal long DocTypeID { get; set; }
        internal long DocumentID { get; set; }
        internal long DocumentTemplateID { get; set; }
        internal long ObjectID { get; set; }

        internal CompositionRequestStatus(Application app)
            : base(app)
        {
        }
    }
    /// <summary>
    /// A list of CompositionRequestStatus objects.
    /// </summary>
    public sealed class CompositionRequestStatusList : SearchableIndexedList<CompositionRequestStatus>
    {
        /// <summary>
        /// Built only internally, by the deserializer.
        /// </summary>
        internal CompositionRequestStatusList() { }
    }
}
