/*
 * Ties a stored document, one of its revisions and a file type to a registry document entry,
 * holding these four numbers in a data row of type iherepositorydocument. Each constructor fills a
 * new row from a different source, except one that wraps an existing row as it is. The properties
 * read and write that row's columns directly. The static members pass lookups and deletes to the
 * repository document data access of the given root. FinishStore copies documents into fresh rows
 * and inserts them through a transaction data access.
 */
using System;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging.Audit;
using System.Collections.Generic;
using Meldanix.Core.MedicalRecords.IHE.Data.Interfaces;
using Meldanix.Core.MedicalRecords.IHE.Interfaces;
using Meldanix.Common.Core.MedicalRecords.IHE;
using Meldanix.Logging;
using Meldanix.Logging.Core;
using FenteLor;
using Meldanix.Data;
using Meldanix.Core.MedicalRecords.IHE.Data;
using System.Linq;
using Meldanix.Core.MedicalRecords.IHE.CoreWrappers.Interfaces;
using Meldanix.Common.Core.MedicalRecords.IHE.Model.Interfaces;
using Meldanix.Common;
using Meldanix.Types;

namespace Meldanix.Core.MedicalRecords.IHE
{
    public class IHERepositoryDocument : IRepositoryDocument
    {
        /// <summary>
        /// Wraps the given row without checks, so the properties read and write that same row
        /// object.
        /// </summary>
        public IHERepositoryDocument(iherepositorydocument doc)
        {
            RepositoryDocument = doc;
        }

        /// <summary>
        /// Copies the four values into a new row, so this wrapper does not share the source's row.
        /// Before copying, the file type and entry IDs are checked to be greater than zero.
        /// </summary>
        public IHERepositoryDocument(IRepositoryDocument repositoryDocument)
        {
            Meldanix.Types.Guard.VerifyArgumentNotNull(repositoryDocument, "repositoryDocument");
            Meldanix.Common.Guard.VerifyArgumentGreaterThanZero(repositoryDocument.FileTypeID, "FileTypeID");
            Meldanix.Common.Guard.VerifyArgumentGreaterThanZero(repositoryDocument.DocumentEntryID, "DocumentEntryID");

            RepositoryDocument = new iherepositorydocument();
            DocumentEntryID = repositoryDocument.DocumentEntryID;
            RevisionID = repositoryDocument.RevisionID;
            DocumentID = repositoryDocument.DocumentID;
            FileTypeID = repositoryDocument.FileTypeID;
        }

        /// <summary>
        /// The revision recorded is the core document's latest revision at construction time, not
        /// one the caller chooses.
        /// </summary>
        public IHERepositoryDocument(IEntryUUIDContainer documentEntry, ICoreDocumentWrapper coreDocument, long fileTypeID)
        {
            Meldanix.Types.Guard.VerifyArgumentNotNull(documentEntry, "documentEntry");
            Meldanix.Types.Guard.VerifyArgumentNotNull(coreDocument, "coreDocument");
            Meldanix.Common.Guard.VerifyArgumentGreaterThanZero(fileTypeID, "fileTypeID");

            RepositoryDocument = new iherepositorydocument();
            DocumentEntryID = documentEntry.ID;
            RevisionID = coreDocument.LatestRevisionID;
            DocumentID = coreDocument.ID;
            FileTypeID = fileTypeID;
        }

        /// <summary>
        /// Every value except the entry ID comes from the pending item.
        /// </summary>
        public IHERepositoryDocument(IEntryUUIDContainer documentEntry, IPendingItemData pendingItem)
        {
            Meldanix.Types.Guard.VerifyArgumentNotNull(documentEntry, "documentEntry");
            Meldanix.Types.Guard.VerifyArgumentNotNull(pendingItem, "pendingItem");

            RepositoryDocument = new iherepositorydocument();
            RevisionID = pendingItem.RevisionID;
            DocumentEntryID = documentEntry.ID;
            FileTypeID = pendingItem.FileTypeID;
            DocumentID = pendingItem.DocumentID;
        }

        /// <summary>
        /// Internal so that FinishStore can hand the raw row to Insert.
        /// </summary>
        internal iherepositorydocument RepositoryDocument { get; }

        /// <summary>
        /// The setters are private, so only the constructors set these values. For example, a
        /// DocumentEntryID of 42 is stored in the row's iheregistryobjnum column.
        /// </summary>
        public long DocumentEntryID
        {
            get => RepositoryDocument.iheregistryobjnum;
            private set => RepositoryDocument.iheregistryobjnum = value;
        }

        public long DocumentID
        {
            get => RepositoryDocument.itemnum;
            private set => RepositoryDocument.itemnum = value;
        }

        public long FileTypeID
        {
            get => RepositoryDocument.filetypenum;
            private set => RepositoryDocument.filetypenum = value;
        }

        public long RevisionID
        {
            get => RepositoryDocument.docrevnum;
            private set => RepositoryDocument.docrevnum = value;
        }

        public static IRepositoryDocument FromID(IDataAccessRoot root, long ID)
        {
            return root.RepositoryDocumentDataAccess.FromID(ID);
        }

        public static bool DocumentExists(IDataAccessRoot root, long documentID)
        {
            return root.RepositoryDocumentDataAccess.DocumentExists(documentID);
        }

        public static IEnumerable<IRepositoryDocument> FromDocumentID(IDataAccessRoot root, long documentID)
        {
            return root.RepositoryDocumentDataAccess.FromDocumentID(documentID);
        }

        public static void DeleteByDocumentID(IDataAccessRoot root, long documentID)
        {
            root.RepositoryDocumentDataAccess.DeleteByDocumentID(documentID);
        }

        /// <summary>
        /// ToList builds every copy before the first insert, so the constructor's checks run on
        /// each input first. Each input gets a new row, even one already of this class, and that
        /// new row is inserted rather than the input's own.
        /// </summary>
        public static void FinishStore(ITransactionDataAccess dataAccess, IEnumerable<IRepositoryDocument> repositoryDocuments)
        {
            foreach (IHERepositoryDocument repositoryDocument in repositoryDocuments.Select(r => new IHERepositoryDocument(r)).ToList())
            {
                dataAccess.Insert(repositoryDocument.RepositoryDocument);
            }
        }

        /// <summary>
        /// Loads the registry document entry whose ID is this object's DocumentEntryID.
        /// </summary>
        public IDocumentEntry LoadDocumentEntry(IDataAccessRoot root)
        {
            return IHEDocumentEntry.FromID(root, DocumentEntryID);
        }
    }
}
