/*
 * Decides how to store an incoming document whose target entryUUID may already exist. If no entry
 * or no repository document is found, the result is NewDocument and the lookup stops. If both are
 * found but the document itself is missing, the result is Error. If all three are found, the
 * result is Revision. Every path through StartRetrieval that does not throw sets ResultItem.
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
using Meldanix.Common.Core.MedicalRecords.IHE;
using Meldanix.Common.MedicalRecords.IHE;

using Meldanix.Core.MedicalRecords.IHE.CoreWrappers.Interfaces;
using Meldanix.Core.MedicalRecords.IHE.Data.Interfaces;
using Meldanix.Core.MedicalRecords.IHE.Interfaces;
using Meldanix.Core.MedicalRecords.IHE.Processing.DocumentRetrieval.Base;
using Meldanix.Core.MedicalRecords.IHE.Processing.DocumentRetrieval.Interfaces;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core.MedicalRecords.IHE.Processing.DocumentRetrieval
{
    internal sealed class TargetDocumentRetrieval : RetrievalBase<StorageAction>
    {
        private readonly string _targetUUID;

        /// <summary>
        /// The base constructor runs first and already guards root and loader; targetUUID is used
        /// only in the log message.
        /// </summary>
        public TargetDocumentRetrieval(IDataAccessRoot root, IDocumentEntryLoader loader, string targetUUID) : base(root, loader)
        {
            Guard.VerifyArgumentNotNull(root, nameof(root));
            Guard.VerifyArgumentNotNull(loader, nameof(loader));
            Guard.VerifyArgumentNotNull(targetUUID, nameof(targetUUID));
            _targetUUID = targetUUID;
        }
        public override StorageAction ResultItem { get; protected set; }

        /// <summary>
        /// A found entry needs no action, so the service goes on to the repository document.
        /// </summary>
        public override void OnDocumentEntryRetrieved(IDocumentEntry documentEntry)
        {
            if (documentEntry == null)
            {
                IHEWriter.WriteInfo($"Unable to find documentEntry with entryUUID: {_targetUUID} and will attempt to store a new document.");
                ResultItem = StorageAction.NewDocument;
                TerminateRetrieval();
            }
        }

        /// <summary>
        /// RepositoryDocument is non-null here, because the service calls this only after finding
        /// one. So the error message can read its DocumentID safely.
        /// </summary>
        public override void OnDocumentRetrieved(ICoreDocumentWrapper document)
        {
            if (document == null)
            {
                IHEWriter.WriteError($"Unable to find document with ID: {Results.RepositoryDocument.DocumentID}. Cannot revise document.");
                ResultItem = StorageAction.Error;
                TerminateRetrieval();
                // The return keeps Revision below from overwriting Error.
                return;
            }
            IHEWriter.WriteInfo($"Found existing document with unique id: {Results.DocumentEntry.UniqueId} and ID: {Results.RepositoryDocument.DocumentID}. Will attempt to store a revision.");
            ResultItem = StorageAction.Revision;
        }

        /// <summary>
        /// DocumentEntry is non-null here, because the service skips this step when no entry was
        /// found.
        /// </summary>
        public override void OnRepositoryDocumentRetrieved(IRepositoryDocument repositoryDocument)
        {
            if (repositoryDocument == null)
            {
                IHEWriter.WriteInfo($"Unable to find repository document with ID: {Results.DocumentEntry.ID}. Will attempt to store a new document.");
                ResultItem = StorageAction.NewDocument;
                TerminateRetrieval();
            }
        }
    }
}
