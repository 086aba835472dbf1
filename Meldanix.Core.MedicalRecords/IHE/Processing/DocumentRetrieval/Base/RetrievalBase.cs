/*
 * Runs a three-step document lookup in a fixed order: document entry, then repository document,
 * then document. After each step the subclass callback receives that step's result. The base class
 * owns a RetrievalService and passes itself in as the retrieval, so the service writes into
 * Results and calls back into the subclass. A callback can stop the remaining steps with
 * TerminateRetrieval. StartRetrieval always terminates at the end, so calling it a second time
 * does nothing.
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

using Meldanix.Core.MedicalRecords.IHE.CoreWrappers.Interfaces;
using Meldanix.Core.MedicalRecords.IHE.Data.Interfaces;
using Meldanix.Core.MedicalRecords.IHE.Interfaces;
using Meldanix.Core.MedicalRecords.IHE.Processing.DocumentRetrieval.Interfaces;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core.MedicalRecords.IHE.Processing.DocumentRetrieval.Base
{
    /// <summary>
    /// Acts both as the callback target for the service and as the results view handed back to
    /// callers.
    /// </summary>
    internal abstract class RetrievalBase<T> : IDocumentRetrieval<T>, IDocumentResults<T>
    {
        #region Constructors
        /// <summary>
        /// The service receives this before the subclass constructor body runs, so subclass fields
        /// are not yet set at that point; the service only stores the reference.
        /// </summary>
        protected RetrievalBase(IDataAccessRoot root, IDocumentEntryLoader loader)
        {
            Guard.VerifyArgumentNotNull(root, nameof(root));
            Guard.VerifyArgumentNotNull(loader, nameof(loader));
            Results = new DocumentRetrievalResults();
            _service = new RetrievalService<T>(root, this, loader);
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Each service step skips itself once the flag is cleared or the previous step's result is
        /// null.
        /// </summary>
        public void StartRetrieval()
        {
            _service.GetDocumentEntry();
            _service.GetRepositoryDocument();
            _service.GetDocument();
            TerminateRetrieval();
        }
        #endregion

        #region Protected Methods
        /// <summary>
        /// Subclasses call this from a callback to skip every later step.
        /// </summary>
        protected void TerminateRetrieval()
        {
            _service.TerminateRetrieval();
        }
        #endregion
        #region IDocumentRetrieval Members

        #region Properties
        #region Public Properties
        public IDocumentRetrievalResults Results { get; } 
        #endregion

        #region Abstract Properties
        /// <summary>
        /// The outcome each subclass derives from its callbacks.
        /// </summary>
        public abstract T ResultItem { get; protected set; }
        #endregion
        #endregion
        #region Methods
        #region Public Methods
        /// <summary>
        /// These callbacks can receive null, because the service passes on whatever it loaded.
        /// </summary>
        public abstract void OnDocumentEntryRetrieved(IDocumentEntry documentEntry);

        public abstract void OnDocumentRetrieved(ICoreDocumentWrapper document);

        public abstract void OnRepositoryDocumentRetrieved(IRepositoryDocument repositoryDocument);
        #endregion
        #endregion
        #endregion
        #region Private Variables
        private readonly RetrievalService<T> _service;
        #endregion
    }
}
