using System.Collections.Generic;

namespace Meldanix.ShareBaseClient.ShareBaseClasses
{
    /// <summary>
    /// This class is used to encapsulate all of the ShareBase indexing information.
    /// </summary>
    public class ShareBaseIndexingInformation
    {
        /// <summary>
        /// Gets or sets the keywords to be indexed into OnBase upon import.
        /// </summary>
        /// <value>
        /// The keywords.
        /// </value>
        public IList<ShareBaseImportKeyword> Keywords
        {
            // Null unless assigned; the default constructor leaves it unset.
            get; set;
        }

        /// <summary>
        /// Gets or sets the type of the document.
        /// </summary>
        /// <value>
        /// The type of the document.
        /// </value>
        public long DocumentType
        {
            get; set;
        }

        /// <summary>
        /// Gets or sets the scan queue id.
        /// </summary>
        /// <value>
        /// The scan queue id.
        /// </value>
        public long ScanQueue
        {
            get; set;
        }

        /// <summary>
        /// Gets or sets a value indicating whether documents should be added to workflow.
        /// </summary>
        /// <value>
        ///   <c>true</c> if documents should be added to workflow; otherwise, <c>false</c>.
        /// </value>
        public bool AddToWorkflow
        {
            get; set;
        }

        /// <summary>
        /// Gets or sets a value indicating whether documents should be imported as a revision.
        /// </summary>
        /// <value>
        ///   <c>true</c> if documents should be imported as a revision; otherwise, <c>false</c>.
        /// </value>
        public bool CreateRevision
        {
            get; set;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ShareBaseIndexingInformation"/> class.
        /// </summary>
        public ShareBaseIndexingInformation()
        {

        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ShareBaseIndexingInformation"/> class.
        /// </summary>
        /// <param name="keywords">The keywords.</param>
        /// <param name="docType">Type of the document.</param>
        /// <param name="scanQueue">The scan queue.</param>
        /// <param name="addToWorkflow">Whether documents should be added to workflow.</param>
        /// <param name="createRevision">Whether documents should create revisions.</param>
        public ShareBaseIndexingInformation(ShareBaseImportKeywordList keywords, long docType, long scanQueue, bool addToWorkflow, bool createRevision)
        {
            // The keyword list is stored by reference, so later changes to it show up here.
            this.Keywords = keywords;
            this.DocumentType = docType;
            this.ScanQueue = scanQueue;
            this.AddToWorkflow = addToWorkflow;
            this.CreateRevision = createRevision;
        }
    }
}
