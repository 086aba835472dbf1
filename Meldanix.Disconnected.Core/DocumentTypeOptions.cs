using System;
using Meldanix.Common;
using Meldanix.Common.Core.Enumerations;
using Meldanix.Common.Core.Utility;
using Meldanix.Disconnected.Core.Data.Obsolete;

namespace Meldanix.Disconnected.Core
{
    /// <summary>
    /// This is a wrapper around several options in a Document Type.  Each of these options should really be specified in IDocumentType.
    /// </summary>
    internal sealed class DocumentTypeOptions : IDocumentTypeOptions
    {
        /// <summary>
        /// The Document Type Data Object.
        /// </summary>
        private DocumentTypeDataObject _dataObject;

        /// <summary>
        /// Instantiates a DocumentTypeOptions Object over the given data object.
        /// </summary>
        /// <param name="dataObject">The Document Type Data Object.</param>
        public DocumentTypeOptions(DocumentTypeDataObject dataObject)
        {
            // dataObject must not be null. It is held by reference, so every flag property reads
            // the current RevisionFlags on each call.
            Guard.VerifyArgumentNotNull(dataObject, "dataObject");
            // AllowMarkups, AllowPersistentCheckout and AllowRedactBitmaps always return false,
            // and EnableScriptsOnDocumentType always returns true, whatever the data object holds.
            // Every other property tests one RevisionFlags bit on its own. DisableComments and
            // ForceComment can therefore both be true when both bits are set.
            _dataObject = dataObject;
        }

        /// <summary>
        /// Whether markups are allowed.
        /// </summary>
        public bool AllowMarkups => false;

        /// <summary>
        /// Whether to allow persistent checkout.
        /// </summary>
        public bool AllowPersistentCheckout => false;

        /// <summary>
        /// Whether redact bitmaps are allowed.
        /// </summary>
        public bool AllowRedactBitmaps => false;

        /// <summary>
        /// Whether the revision flags state, a new revision should always be created when saving this document type.
        /// </summary>
        public bool AssumeNewRevision => FlagUtility.IsFlagSet(_dataObject.RevisionFlags,
            RevisionFlags.AlwaysAssumeNewRevision);

        /// <summary>
        /// Whether the revision flags state, that when saving a document, a brand new document should always be created.
        /// </summary>
        public bool CreateNewDocument => FlagUtility.IsFlagSet(_dataObject.RevisionFlags,
            RevisionFlags.CreateNewDocument);

        /// <summary>
        /// Whether to enable scripts on documents of this type.
        /// </summary>
        public bool EnableScriptsOnDocumentType => true;

        /// <summary>
        /// Whether the revision flags state that this document is revisable.
        /// </summary>
        public bool Revisable => FlagUtility.IsFlagSet(_dataObject.RevisionFlags,
            RevisionFlags.IsDocRevisable);

        /// <summary>
        /// Whether the revision flags state that this document is read-only.
        /// </summary>
        public bool ReadOnly => FlagUtility.IsFlagSet(_dataObject.RevisionFlags,
            RevisionFlags.ReadOnly);

        /// <summary>
        /// Whether the OnBase Unity Client displays a message when a document cannot be imported or exported due to a lock in the Document table.
        /// </summary>
        public bool DisplayDocumentLockMessage => FlagUtility.IsFlagSet(_dataObject.RevisionFlags,
            RevisionFlags.DisplayDocumentLockMessage);

        /// <summary>
        /// Disables comments when saving using this document type.
        /// </summary>
        public bool DisableComments => FlagUtility.IsFlagSet(_dataObject.RevisionFlags,
            RevisionFlags.SaveNoComments);

        /// <summary>
        /// Forces comments when saving using this document type.
        /// </summary>
        public bool ForceComment => FlagUtility.IsFlagSet(_dataObject.RevisionFlags,
            RevisionFlags.ForceComments);

        /// <summary>
        /// Forces no comments when the document type is saved the first time.
        /// </summary>
        public bool SaveFirstRevisionNoComment => FlagUtility.IsFlagSet(_dataObject.RevisionFlags,
            RevisionFlags.SaveFirstRevisionNoComments);

        /// <summary>
        /// Controls whether or not any versioning should occur when a document of this document type is checked out and checked back in,
        /// regardless of the Retrieve Versions flag.
        /// </summary>
        public bool AllowVersioning => FlagUtility.IsFlagSet(_dataObject.RevisionFlags,
            RevisionFlags.AllowVersioning);

        /// <summary>
        /// If enabled, allows the OnBase Unity Client return to Select mode after appending to a document of this document
        /// type, without panning instead. If disabled, automatically returns to Pan mode after appending a document of
        /// this document type.
        /// </summary>
        public bool AllowAppendingPages => FlagUtility.IsFlagSet(_dataObject.RevisionFlags,
            RevisionFlags.AllowAppendingPages);
    }
}
