using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Meldanix.Core;

namespace Meldanix.Integrations.Server
{
    /// <summary>
    /// Options for a single serialization. When no options are passed, defaults are used, with
    /// every flag false and no related documents.
    /// </summary>
    public class SerializerOptions
    {
        // Workflow Properties to include and their values
        public IDictionary<string, object> WorkflowProperties
        {get;set;}

        // Whether or not to Include Current Document's Document Popup Urls
        public bool IncludeCurrentDocumentDocPop
        {get;set;}

        // Whether or not to Include the Current Document as byte string in the message
        public bool IncludeCurrentDocumentBytes
        {get;set;}

        // Whether or not to Include the Relative Document's properties in the message
        public bool IncludeRelatedDocument
        {get;set;}

        // Whether or not to Include the Relative Document's doc pop urls in the message
        public bool IncludeRelatedDocumentDocPopURL
        {get;set;}

        // Whether or not to Include the Related Document as byte string in the message
        public bool IncludeRelatedDocumentBytes
        { get; set; }

        // Do not throw an exception if there are keyword types missing from a document and
        // serialization needs it for the operation item.
        public bool IgnoreMissingKeywordTypesOnDocument
        { get; set; }

        // Collection of Related Documents
        public ReadOnlyCollection<Document> RelatedDocuments
        {
            // Returns a read-only view of the live list. Documents added later show up through
            // views that were taken earlier.
            get
            {
                return _relatedDocuments.AsReadOnly();
            }
        }

        private List<Document> _relatedDocuments = new List<Document>();

        /// <summary>
        /// Nothing is checked here, so null or duplicate documents are accepted and written out as
        /// they are.
        /// </summary>
        public void AddRelatedDocument(Document doc)
        {
            _relatedDocuments.Add(doc);
        }
    }
}
