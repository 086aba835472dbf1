using System;

namespace Meldanix.Unity
{
    /// <summary>
    /// Defines the options you can use when re-indexing a <see cref="Document"/>
    /// when using <see cref="Storage.ReindexDocument"/>
    /// </summary>
    /// <example>
    /// The following illustrates how to re-index a <see cref="Document"/>.
    /// <code>
    /// app.Storage.ReindexDocument(app.Storage.CreateReindexProperties(myDoc, newDocType));
    /// </code>
    /// </example>
    public sealed class ReindexProperties : EditableKeywordModifier
    {
        private StoreDocumentOptions _options;

        /// <summary>
        /// Specifies the date for the system to use for starting a retention. If it is not 
        /// specified the revision date will be used.
        /// </summary>
        /// <example>
        /// The below code sample specifies the specific date for the system to use when 
        /// starting the retention on the <see cref="Document"/>.
        /// <code>
        /// ReindexProperties reindex;
        /// reindex = app.Storage.CreateReindexProperties(myDoc, newDocType);
        /// reindex.DocumentDate = new DateTime();
        /// app.Storage.ReindexDocument(reindex);
        /// </code>
        /// </example>
        /// <value>The date. Null if not specified.</value>
        public DateTime? DocumentDate { get; set; }

        /// <summary>
        /// Specifies whether or not to expand the keyword sets on this document. 
        /// Setting this to false indicates that you want to leave the keyword
        /// sets as keyword set references.  The default is <c>False</c>.  Please 
        /// note that if the keyword sets that are on the document are not still 
        /// consistent with the current keysets, you will have non-standard 
        /// keyword sets with the set options array having non-zero values.
        /// </summary>
        /// <example>
        /// The below code sample specifies not to expand the keyword sets in the 
        /// <see cref="Document"/>.
        /// <code>
        /// ReindexProperties reindex;
        /// reindex = app.Storage.CreateReindexProperties(myDoc, newDocType);
        /// reindex.ExpandKeysets = false;
        /// app.Storage.ReindexDocument(reindex);
        /// </code>
        /// </example>
        /// <value>if true, expand the keyword sets.</value>
        public bool ExpandKeysets { get; set; }

        /// <summary>
        /// Specifies the additional options to use when Reindexing a <see cref="Document"/>.
        /// Only SkipWorkflow and SkipAutoFoldering are permitted.
        /// </summary>
        /// <example>
        /// The below code sample specifies additional options to use when 
        /// re-indexing a stored <see cref="Document"/>.
        /// <code>
        /// ReindexProperties reindex;
        /// reindex = app.Storage.CreateReindexProperties(myDoc, newDocType);
        /// reindex.Options = StoreDocumentOptions.SkipAutoFoldering;
        /// app.Storage.ReindexDocument(reindex);
        /// </code>
        /// </example>
        /// <value>The options.</value>
        /// <exception cref="ArgumentException">Invalid options specified.</exception>
        public StoreDocumentOptions Options
        {
            get { return _options; }
            set
            {
                // only allow the options that have been approved to be set
                if ((value | (StoreDocumentOptions.SkipWorkflow | StoreDocumentOptions.SkipAutoFoldering))
                    != (StoreDocumentOptions.SkipWorkflow | StoreDocumentOptions.SkipAutoFoldering))
                {
                    throw ArgumentExceptions.Custom("value", "Invalid options specified.");
                }

                // The field is set only after the check passes, so a rejected value leaves the
                // earlier options unchanged.
                _options = value;
            }
        }

        #region Ctor

        internal ReindexProperties(Application application, Document document, DocumentType documentType)
            : base(application, document, documentType)
        {
        }

        #endregion
    }
}
