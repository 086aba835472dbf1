using System;

using Meldanix.Types;
using Meldanix.Public;

namespace Meldanix.Unity
{
    /// <summary>
    /// Modifier to allow for editing the metadata of an unindexed document.
    /// </summary>
    public sealed class UnindexedDocumentModifier : EditableKeywordModifier, IUnityModifier
    {
        /// <summary>
        /// Stored as epoch time; the DateTime property converts in both directions, so precision is
        /// limited to what the epoch conversion keeps.
        /// </summary>
        private long _documentDate;
        private bool _expandKeywords;
        private bool _indexingComplete;



        /// <summary>
        /// The date of the document.
        /// </summary>
        public DateTime DocumentDate
        {
            get
            {
                return Meldanix.Public.Utility.EpochToDateTime(_documentDate);
            }
            set
            {
                _documentDate = Meldanix.Public.Utility.DateTimeToEpoch(value);
            }
        }



        /// <summary>
        /// The document type of the document.
        /// </summary>
        public DocumentType DocumentType
        {
            get { return base.DocumentType; }
        }



        /// <summary>
        /// Determines whether the keywords in this document can be expanded.
        /// Cannot set the property unless the DocumentType is set.
        /// </summary>
        /// <exception cref="InvalidOperationException">
        /// Document Type not yet set on the object.
        /// </exception>
        public bool ExpandKeysets
        {
            get { return _expandKeywords; }
            set
            {
                // Throws when no document type is set.
                VerifyDocumentType();

                _expandKeywords = value;
            }
        }



        /// <summary>
        /// True if this document is fully indexed and ready for a commit operation to the system. 
        /// Cannot set the property unless the DocumentType is set.
        /// </summary>
        /// <exception cref="InvalidOperationException">
        /// Document Type not yet set on the object.
        /// </exception>
        public bool IndexingComplete
        {
            get
            {
                return _indexingComplete;
            }
            set
            {
                // Cannot set indexing complete without a document type.
                if (DocumentType == null)
                    throw new InvalidOperationException("DocumentType has not been set. Operation is invalid.");

                _indexingComplete = value;
            }
        }



        internal UnindexedDocument UnindexedDocument { get; }



        internal UnindexedDocumentModifier(Application app, UnindexedDocument unindexedDocument)
            : base(app, unindexedDocument, unindexedDocument.DocumentType)
        {
            UnindexedDocument = unindexedDocument;
            // Starts from the document's own date, so the date is unchanged unless the caller sets
            // it.
            DocumentDate = unindexedDocument.DocumentDate;
        }
        internal UnindexedDocumentModifier(Application app, UnindexedDocument unindexedDocument, DocumentType documentType)
            : base(app, unindexedDocument, documentType)
        {
            UnindexedDocument = unindexedDocument;
            DocumentDate = unindexedDocument.DocumentDate;
        }



        /// <summary>
        /// Applies the changes to the unindexed document.
        /// </summary>
        /// <exception cref="InvalidValueException">
        /// Thrown when you attempt to changes after you have already called <see cref="ApplyChanges"/>.
        /// Once applied you cannot apply again.
        /// </exception>
        public void ApplyChanges()
        {
            // Throws when the changes were already applied, so each modifier applies once.
            VerifyNotApplied();

            Application.CoreContext.IndexingServiceAccess
               .ApplyUnindexedDocumentChanges(this);

            // Marks the modifier as applied only after the server call returns, so a failed call
            // can be retried.
            ChangesApplied();
        }
    }
}
