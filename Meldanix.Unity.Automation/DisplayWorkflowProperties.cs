using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Unity.Workflow;

namespace Meldanix.Unity.Automation
{
    /// <summary>
    /// Class that gets/sets the properties for the DisplayWorkflow method.
    /// </summary>
    /// <seealso cref="UnityClientAutomation.DisplayWorkflow(DisplayWorkflowProperties)"/>
    public sealed class DisplayWorkflowProperties : QueryDateRangeBase<DisplayWorkflowProperties>
    {
        #region Fields

        /// <summary>
        /// Owned here and reached only through AddDocumentType, so it holds no duplicate IDs.
        /// </summary>
        private readonly DocumentTypeList _documentTypes = new DocumentTypeList();

        #endregion

        #region Constructor

        /// <summary>
        /// Starts with no document types; the queue comes from the factory.
        /// </summary>
        internal DisplayWorkflowProperties() { }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the document types.
        /// </summary>
        public IEnumerable<DocumentType> DocumentTypes => _documentTypes;

        /// <summary>
        /// Gets the queue to search.
        /// </summary>
        public Queue Queue { get; internal set; }

        /// <summary>
        /// Gets or sets a value indicating whether query should only return the first document.
        /// </summary>
        public bool ShowOnlyTheFirstDocument { get; set; }

        /// <summary>
        /// Gets the Document Type ID's.
        /// </summary>
        internal IEnumerable<long> DocumentTypeIDs
        {
            // Empty if no type was added. The projection is read when the request is sent.
            get { return _documentTypes.Select(dt => dt.ID); }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Add document type to the list to search against.
        /// </summary>
        /// <param name="documentType">The document type.</param>
        /// <returns>The current <see cref="DisplayWorkflowProperties"/> object.</returns>
        public DisplayWorkflowProperties AddDocumentType(DocumentType documentType)
        {
            Types.Guard.VerifyArgumentNotNull(documentType, nameof(documentType));

            // Duplicates are matched by ID, not by reference. A second type with the same ID is
            // ignored, and the call still returns this for chaining.
            if (_documentTypes.Find(documentType.ID) == null)
            {
                _documentTypes.Add(documentType);
            }

            return this;
        }

        #endregion
    }
}
