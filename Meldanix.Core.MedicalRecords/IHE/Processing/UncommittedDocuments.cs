using System.Linq;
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
using Meldanix.Common.MedicalRecords.IHE;
namespace Meldanix.Core.MedicalRecords.IHE.Processing
{
    using System;
    using System.Collections.Generic;
    using Common;
    using Common.Core.MedicalRecords.IHE;
    using CoreWrappers.Interfaces;
    using Data.Interfaces;
    using IHE.Interfaces;
    using Interfaces;

    using static Common.MedicalRecords.IHE.IHEWriter;

    /// <summary>
    /// This is the <see cref="UncommittedDocuments"/> implementation of the <see cref="IUncommittedDocuments"/> interface. This
    /// implementation maintains a collection of all <see cref="IRepositoryDocument"/> that are not part of a transaction. This
    /// implementation will be used by providers who support retrieval of document sets. Sometimes, those documents are not part
    /// of a transaction which will turn out to be committed and thus will have to be purged.
    /// </summary>
    internal sealed class UncommittedDocuments : IUncommittedDocuments, IPurgeUncommittedDocuments
    {
        /// <summary>
        /// Kept in step with the repository document list: both get one item per acquisition and
        /// both are cleared together.
        /// </summary>
        private readonly ICollection<IDocumentAssociation> _documents = new System.Collections.ObjectModel.Collection<IDocumentAssociation>();
        private readonly IDataAccessRoot _dataAccessRoot;

        private readonly ICollection<IRepositoryDocument> _repositoryDocuments =
            new System.Collections.ObjectModel.Collection<IRepositoryDocument>();

        /// <summary>
        /// Initializes a new instance of the <see cref="UncommittedDocuments" /> class.
        /// </summary>
        /// <param name="root">The <see cref="IDataAccessRoot"/> used.</param>
        public UncommittedDocuments(IDataAccessRoot root)
        {
            Guard.VerifyArgumentNotNull(root, nameof(root));
            _dataAccessRoot = root;
        }

        /// <summary>
        /// Gets the collection of <see cref="IRepositoryDocument"/> that are considered uncommitted.
        /// </summary>
        /// <value>The <see cref="IRepositoryDocument"/> collection.</value>
        public IEnumerable<IRepositoryDocument> RepositoryDocuments
        {
            get { return _repositoryDocuments; }
        }

        /// <summary>
        /// Called when a document is acquired by the provider.
        /// </summary>
        /// <param name="repoDoc">The <see cref="IRepositoryDocument"/> acquired.</param>
        /// <param name="documentAssociation">The <see cref="IDocumentAssociation"/> acquired.</param>
        /// <remarks>
        /// This method should be cleared out after the transaction is committed. The documents that are still uncomitted will
        /// have to be purged or rollback from the system.
        /// </remarks>
        public void OnDocumentAcquired(IRepositoryDocument repoDoc, IDocumentAssociation documentAssociation)
        {
            Guard.VerifyArgumentNotNull(repoDoc, nameof(repoDoc));
            Guard.VerifyArgumentNotNull(documentAssociation, nameof(documentAssociation));
            // The two collections are filled together, after both guards, so a null argument adds
            // to neither.
            _repositoryDocuments.Add(repoDoc);
            _documents.Add(documentAssociation);
        }

        /// <summary>
        /// Used to Purge all of the documents off the system.
        /// </summary>
        public void PurgeAndClearAllDocuments()
        {
            // Only the associations are walked; the repository documents list is just cleared
            // afterwards.
            foreach (IDocumentAssociation document in _documents)
            {
                try
                {
                    AssociationType type = document.Association.AssociationType;
                    // Append and transform-replace associations are left alone; every other type
                    // has its document purged.
                    if (type != AssociationType.APND && type != AssociationType.XFRM_RPLC)
                    {
                        document.Document.Purge(_dataAccessRoot);
                    }
                }
                catch (Exception e)
                {
                    // The error is rethrown, so one failed purge stops the loop and the clears
                    // below never run, leaving both lists filled.
                    IHEWriter.WriteError(e);
                    throw;
                }
            }

            // Clearing after the loop means a second call does not purge the same documents again.
            _documents.Clear();
            _repositoryDocuments.Clear();
        }
    }
}
