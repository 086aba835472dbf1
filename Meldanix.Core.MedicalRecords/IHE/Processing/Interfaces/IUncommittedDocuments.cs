/*
 * Tracks the repository documents gathered while a transaction is still open. Each document is
 * reported once through OnDocumentAcquired together with its association. The collected set is
 * then read back through RepositoryDocuments.
 */
using System;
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
using System.Collections.Generic;
using Meldanix.Core.MedicalRecords.IHE.CoreWrappers.Interfaces;
using Meldanix.Core.MedicalRecords.IHE.Interfaces;

namespace Meldanix.Core.MedicalRecords.IHE.Processing.Interfaces
{
    /// <summary>
    ///     Keeps track of Documents, and their relationships, while the transaction is still in mid-progress
    /// </summary>
    internal interface IUncommittedDocuments
    {

        /// <summary>
        /// This is exposed as IEnumerable only, so callers can read the collected documents but
        /// cannot add to them except through OnDocumentAcquired.
        /// </summary>
        IEnumerable<IRepositoryDocument> RepositoryDocuments { get; }

        void OnDocumentAcquired(IRepositoryDocument repoDoc, IDocumentAssociation documentAssociation);

    }
}
