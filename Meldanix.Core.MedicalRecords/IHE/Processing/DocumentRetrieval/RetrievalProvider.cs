/*
 * Creates one retrieval object per request and runs it synchronously. It then returns that object
 * as the results view. One method fetches by document unique id, one fetches for logging by ID,
 * and one checks a target entryUUID to choose a storage action. All three share the transaction
 * root given at construction, and each call builds a fresh retrieval.
 */
using System;
using System.Collections.Generic;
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
using Meldanix.Common;
using Meldanix.Common.Core.MedicalRecords.IHE.EbRIMObjectModels.Interfaces;

using Meldanix.Core.MedicalRecords.IHE.Processing.DocumentRetrieval.Interfaces;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core.MedicalRecords.IHE.Processing.DocumentRetrieval
{
    internal sealed class RetrievalProvider : IRetrievalProvider
    {
        /// <summary>
        /// Shared by every retrieval this provider starts; the two ID-based methods pass on only
        /// its DataAccessRoot.
        /// </summary>
        private readonly TransactionRoot _transactionRoot;
        internal RetrievalProvider(TransactionRoot root)
        {
            Guard.VerifyArgumentNotNull(root, nameof(root));
            _transactionRoot = root;
        }


        #region IRetrievalProvider Members
        /// <summary>
        /// properties is not checked here; it goes straight to the retrieval's constructor.
        /// </summary>
        public IDocumentResults<IIHEDocumentResponse> RetrieveDocumentByUniqueId(IDocumentUIDRetrievalProperties properties)
        {
            var retrieval = new DocumentByUIDRetrieval(_transactionRoot, properties);
            retrieval.StartRetrieval();
            // The returned object already holds its final results, because StartRetrieval has run
            // to completion.
            return retrieval;
        }

        /// <summary>
        /// The ID is given to both the loader that finds the entry and the retrieval itself.
        /// </summary>
        public IDocumentResults<LogItem> RetrieveDocumentForLogging(long ID)
        {
            var retrieval = new DocumentLoggingRetrieval(_transactionRoot.DataAccessRoot, new DocumentEntryByIDLoader(_transactionRoot.DataAccessRoot, ID), ID);
            retrieval.StartRetrieval();
            return retrieval;
        }

        /// <summary>
        /// ResultItem on the returned object says whether to store a new document, store a
        /// revision, or stop with an error.
        /// </summary>
        public IDocumentResults<Common.Core.MedicalRecords.IHE.StorageAction> RetrieveTargetDocument(string targetUUID)
        {
            var retrieval = new TargetDocumentRetrieval(_transactionRoot.DataAccessRoot, new DocumentEntryByEntryUUIDLoader(_transactionRoot.DataAccessRoot, targetUUID), targetUUID);
            retrieval.StartRetrieval();
            return retrieval;
        }
        #endregion
    }
}
