using System;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using FenteLor;
using Meldanix.Common;
using Meldanix.Common.Core.MedicalRecords.IHE;
using Meldanix.Common.Core.MedicalRecords.IHE.Model.Interfaces;
using Meldanix.Common.MedicalRecords.IHE;
using Meldanix.Core.MedicalRecords.IHE.Interfaces;
using Meldanix.Core.MedicalRecords.IHE.Processing.Interfaces;
using System.Collections.Generic;
using System.Linq;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core.MedicalRecords.IHE.Processing
{
    /// <summary>
    /// Determines relationship to previously register documents
    /// </summary>
    internal sealed class DocumentRelationshipProcessor : IDocumentRelationshipProcessor
    {
        private readonly IHashSize _hashSize;
        private readonly IPendingItemData _pendingItem;
        private readonly IEnumerable<IRepositoryDocument> _repositoryDocuments;

        /// <summary>
        /// Initializes a new instance of the <see cref="DocumentRelationshipProcessor"/> class.
        /// </summary>
        /// <param name="pendingItem"></param>
        /// <param name="repositoryDocuments"></param>
        /// <param name="hashSize"></param>
        public DocumentRelationshipProcessor(IPendingItemData pendingItem, IEnumerable<IRepositoryDocument> repositoryDocuments, IHashSize hashSize)
        {
            Guard.VerifyArgumentNotNull(pendingItem, nameof(pendingItem));
            Guard.VerifyArgumentNotNull(repositoryDocuments, nameof(repositoryDocuments));
            Guard.VerifyArgumentNotNull(hashSize, nameof(hashSize));

            _hashSize = hashSize;
            // Only entries with the same DocumentID as the pending item are kept, copied once with
            // ToList so later Any and FirstOrDefault calls don't re-run the filter. An empty
            // source list leaves no related document.
            _repositoryDocuments = repositoryDocuments.Where(r => r.DocumentID == pendingItem.DocumentID).ToList();

            _pendingItem = pendingItem;
        }

        /// <inheritdoc/>
        public IRepositoryDocument GetRelatedDocument()
        {
            return findRelatedDocument(_pendingItem, _repositoryDocuments);
        }

        /// <inheritdoc/>
        public IAssociationTypeResult FindAssociationType(IRepositoryDocument relatedDocument)
        {
            Guard.VerifyArgumentNotNull(relatedDocument, nameof(relatedDocument));

            var result = new AssociationTypeResult();

            // A pending revision older than the matched entry means a newer version is already
            // registered, so no association type is chosen. GetRelationshipBuilder rejects a
            // result flagged this way.
            if (_pendingItem.RevisionID < relatedDocument.RevisionID)
            {
                result.AlreadyRegistered = true;
                return result;
            }

            var type = AssociationType.NoAssociation;

            // The revision check comes first. If revisions differ, the file type only decides
            // between Replace and TransformAndReplace. If they match, the file type decides
            // between Replace and Transform.
            if (!RevisionsMatch(_pendingItem, relatedDocument))
            {
                if (FileTypesMatch(_pendingItem, relatedDocument))
                {
                    type = AssociationType.Replace;
                }
                else
                {
                    type = AssociationType.TransformAndReplace;
                }
            }
            else if (FileTypesMatch(_pendingItem, relatedDocument))
            {
                type = AssociationType.Replace;
            }
            else
            {
                type = AssociationType.Transform;
            }

            LogAssociationTypeInfo(type, relatedDocument);

            result.AssociationType = type;

            return result;
        }

        /// <inheritdoc/>
        public IRelationshipBuilder GetRelationshipBuilder(TransactionRoot root,
            IRepositoryDocument relatedDocument, IDocumentEntry documentEntry, IAssociationTypeResult type)
        {
            Guard.VerifyArgumentNotNull(root, nameof(root));
            Guard.VerifyArgumentNotNull(documentEntry, nameof(documentEntry));
            Guard.VerifyArgumentNotNull(relatedDocument, nameof(relatedDocument));
            Guard.VerifyArgumentNotNull(type, nameof(type));
            // An AlreadyRegistered result carries no usable association type, so building a
            // relationship from it is refused here.
            Guard.VerifyArgumentNotTrue(type.AlreadyRegistered, nameof(type.AlreadyRegistered),
              $"Should not attempt to register documents that have already been registered");

            // This has to run before the builder is created so the document entry already carries
            // the modified-bytes flag for this root.
            if (IsByteDataModified(documentEntry, relatedDocument))
            {
                documentEntry.SetModifyByteData(root);
            }

            return new RelationshipBuilder(_pendingItem, relatedDocument, documentEntry, type.AssociationType);
        }

        private bool IsByteDataModified(IDocumentEntry documentEntry, IRepositoryDocument relatedDocument)
        {
            // With a different file type the content is expected to differ, so a hash and size
            // mismatch is not treated as a modification.
            if (!FileTypesMatch(_pendingItem, relatedDocument))
            {
                return false;
            }

            var docHashSize = documentEntry.GenerateHashSize();

            // The entry's freshly generated hash and size are compared with those supplied at
            // construction. Any difference means the bytes changed since then.
            return !docHashSize.Equals(_hashSize);
        }

        private void LogAssociationTypeInfo(AssociationType type, IRepositoryDocument relatedDocument)
        {
            IHEWriter.WriteInfo($"Relationship to existing Document with ID: [{relatedDocument.DocumentID}] and RevisionID: [{relatedDocument.RevisionID}] in Community: [{_pendingItem.CommunityID}] was set to: [{type}]");
        }

        // This mapping is not perfect. Requiring 100% match on document ID, revision ID, file type ID and
        // document entry ID could lead to permanent split-brains in multi-site mode. Any mismatch there causing
        // an Associate instead of Association.
        //   Document ID mismatch should not be a factor in reality considering the replacement cannot occur in
        //      multiple systems at once - preceding documents should still be associated together.
        //   Revision ID mismatch means there was a revision and there is no need evaluate the association any closer.
        //   File Type ID mismatch indicates the file type changed between syncs. In this case the conversion should
        //      still be able to associate to the original document.
        //   Document entry ID mismatch means the check is getting to subtle and is more likely to lead to
        //      problematic associations.
        //
        // Since a revision cannot be split brained, we choose to first check the revision ID, then the file type ID
        // as the next highest priority, then document entry ID as the one causing the most trouble.
        /// <summary>
        /// Finds the associated document ID. The order searching occurs in is revision id, then file type, then document entry id.
        /// </summary>
        /// <param name="pendingItem">Pending item to match to</param>
        /// <param name="repositoryDocuments">List of existing documents</param>
        /// <returns>An IRepositoryDocument if a partial match was found. Otherwise null.</returns>
        private static IRepositoryDocument findRelatedDocument(IPendingItemData pendingItem, IEnumerable<IRepositoryDocument> repositoryDocuments)
        {
            // With nothing stored for this DocumentID there is nothing to relate to. Callers get
            // null.
            if (!repositoryDocuments.Any())
            {
                return null;
            }

            // An exact match on revision and file type wins. If several match, the first in list
            // order is taken.
            var result = repositoryDocuments.FirstOrDefault(r => r.RevisionID == pendingItem.RevisionID && r.FileTypeID == pendingItem.FileTypeID);

            if (result == null)
            {
                // Otherwise the highest revision is used, with ties broken by the highest
                // DocumentEntryID. For example, among revisions 2 and 3 with entry IDs 5 and 9 on
                // revision 3, the revision 3 entry with ID 9 is chosen. This fallback can return a
                // revision newer than the pending one, which FindAssociationType then reports as
                // already registered.
                result = repositoryDocuments.OrderByDescending(r => r.RevisionID).ThenByDescending(r => r.DocumentEntryID).FirstOrDefault();
            }

            return result;
        }

        private static bool FileTypesMatch(IPendingItemData pendingItem, IRepositoryDocument repositoryDocument)
        {
            return pendingItem.FileTypeID == repositoryDocument.FileTypeID;
        }

        private static bool RevisionsMatch(IPendingItemData pendingItem, IRepositoryDocument repositoryDocument)
        {
            return pendingItem.RevisionID == repositoryDocument.RevisionID;
        }

        /// <summary>
        /// Result of a type of association within an IHE document transaction
        /// </summary>
        private class AssociationTypeResult : IAssociationTypeResult
        {
            /// <inheritdoc />
            public bool AlreadyRegistered { get; set; }

            /// <inheritdoc />
            public AssociationType AssociationType { get; set; }
        }

        /// <summary>
        /// Class for building relationship metadata for IHE Document
        /// </summary>
        private class RelationshipBuilder : IRelationshipBuilder
        {
            private readonly IPendingItemData _pendingItem;
            private readonly IRepositoryDocument _relatedDocument;
            private readonly IDocumentEntry _docEntry;
            private readonly AssociationType _associationType;

            public RelationshipBuilder(IPendingItemData pendingItem, IRepositoryDocument relatedDocument, IDocumentEntry docEntry, AssociationType associationType)
            {
                _pendingItem = pendingItem;
                _docEntry = docEntry;
                _relatedDocument = relatedDocument;
                _associationType = associationType;
            }

            /// <inheritdoc />
            public IDocumentRelationship Build()
            {
                // Computed once so the log line and the returned flag always agree.
                var checkMetadata = mustCheckMetadata();

                if (checkMetadata)
                {
                    IHEWriter.WriteInfo(
                        $"Document with ID: [{_pendingItem.DocumentID}], RevisionID: [{_pendingItem.RevisionID}] and FileTypeID: [{_pendingItem.FileTypeID}] may have already been registered. The metadata will be compared to check for updates.");
                }

                return new DocumentRelationshipProperties
                {
                    AssociationType = _associationType,
                    DocumentEntry = _docEntry,
                    MustCheckMetadata = checkMetadata
                };
            }

            private bool mustCheckMetadata()
            {
                // Metadata is compared only when revision and file type both match. In that case
                // the same content may already be registered, and only its metadata could have
                // changed.
                return FileTypesMatch(_pendingItem, _relatedDocument) && RevisionsMatch(_pendingItem, _relatedDocument);
            }
        }
    }
}
