/*
 * Builds a DocumentRelationshipProcessor for a pending item. It loads the repository documents for
 * the item's DocumentID through the root's data access root, then hands the item, those documents
 * and the hash size to the processor.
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
using Meldanix.Common.Core.MedicalRecords.IHE.Model.Interfaces;
using Meldanix.Core.MedicalRecords.IHE.Interfaces;
using Meldanix.Core.MedicalRecords.IHE.Processing.Interfaces;
using System.Collections.Generic;

namespace Meldanix.Core.MedicalRecords.IHE.Processing
{
    internal sealed class ProcessorProvider : IProcessorProvider
    {
        public IDocumentRelationshipProcessor CreateDocRelationshipProcessor(TransactionRoot root, IPendingItem pendingItem, IHashSize hashSize)
        {
            // The documents are looked up again on every call, because the provider keeps no state
            // between calls.
            IEnumerable<IRepositoryDocument> repositoryDocuments = IHERepositoryDocument.FromDocumentID(root.DataAccessRoot, pendingItem.DocumentID);
            return new DocumentRelationshipProcessor(pendingItem, repositoryDocuments, hashSize);
        }
    }
}
