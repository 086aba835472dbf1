/*
 * Carries out the three loading steps for one retrieval. Each step stores its result in
 * Retrieval.Results before invoking the matching callback, so a callback can read the results of
 * earlier steps. A step is skipped when the continue flag has been cleared or when the result it
 * depends on is null. The flag starts true and TerminateRetrieval clears it, with no way to set it
 * again.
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
using Meldanix.Core.MedicalRecords.IHE.CoreWrappers;
using Meldanix.Core.MedicalRecords.IHE.Data.Interfaces;
using Meldanix.Core.MedicalRecords.IHE.Interfaces;
using Meldanix.Core.MedicalRecords.IHE.Processing.DocumentRetrieval.Interfaces;
using Meldanix.Types;
using IDataAccessRoot = Meldanix.Core.MedicalRecords.IHE.Data.Interfaces.IDataAccessRoot;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core.MedicalRecords.IHE.Processing.DocumentRetrieval
{
    internal sealed class RetrievalService<T>
    {
        #region Constructors
        internal RetrievalService(IDataAccessRoot root, IDocumentRetrieval<T> retrieval, IDocumentEntryLoader loader)
        {
            Guard.VerifyArgumentNotNull(root, nameof(root));
            Guard.VerifyArgumentNotNull(retrieval, nameof(retrieval));
            Guard.VerifyArgumentNotNull(loader, nameof(loader));
            Retrieval = retrieval;
            _dataAccessRoot = root;
            _loader = loader;
            _canServiceContinue = true;
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Clearing the flag is permanent for this instance; every later Get call returns at once.
        /// </summary>
        public void TerminateRetrieval()
        {
            _canServiceContinue = false;
        }

        /// <summary>
        /// A null entry from the loader is still stored and passed to the callback, and it makes
        /// GetRepositoryDocument skip.
        /// </summary>
        public void GetDocumentEntry()
        {
            if (!_canServiceContinue)
            {
                return;
            }
            var entry = _loader.LoadDocumentEntry();
            Retrieval.Results.DocumentEntry = entry;
            Retrieval.OnDocumentEntryRetrieved(entry);
        }
        /// <summary>
        /// Looks up the repository document by the entry's ID. A null result is stored and
        /// reported, and it makes GetDocument skip.
        /// </summary>
        public void GetRepositoryDocument()
        {
            if (!_canServiceContinue || Retrieval.Results.DocumentEntry == null)
            {
                return;
            }
            var doc = IHERepositoryDocument.FromID(_dataAccessRoot, Retrieval.Results.DocumentEntry.ID);
            Retrieval.Results.RepositoryDocument = doc;
            Retrieval.OnRepositoryDocumentRetrieved(doc);
        }

        /// <summary>
        /// Loads the document through the core wrapper using the repository document's DocumentID.
        /// The callback fires even if the load returns null.
        /// </summary>
        public void GetDocument()
        {
            if (!_canServiceContinue || Retrieval.Results.RepositoryDocument == null)
            {
                return;
            }
            var document = _dataAccessRoot.CoreWrapper.LoadDocument(_dataAccessRoot, Retrieval.Results.RepositoryDocument.DocumentID);
            Retrieval.Results.Document = document;
            Retrieval.OnDocumentRetrieved(document);
        }
        #endregion
        #region Properties
        #region Public Properties
        public IDocumentRetrieval<T> Retrieval { get; } 
        #endregion
        #endregion
        #region Private Variables
        /// <summary>
        /// Read at the start of every step; cleared only by TerminateRetrieval.
        /// </summary>
        private bool _canServiceContinue;
        private readonly IDataAccessRoot _dataAccessRoot;
        private readonly IDocumentEntryLoader _loader;
        #endregion
    }
}
