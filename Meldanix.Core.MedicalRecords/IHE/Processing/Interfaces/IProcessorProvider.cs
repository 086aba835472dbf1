/*
 * Factory that builds an IDocumentRelationshipProcessor from the transaction root, the pending
 * item and its hash and size; the processor's first two methods then take no root, pending item or
 * hash.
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
using Meldanix.Common.Core.MedicalRecords.IHE.Model.Interfaces;
using Meldanix.Core.MedicalRecords.IHE.Interfaces;

namespace Meldanix.Core.MedicalRecords.IHE.Processing.Interfaces
{
    /// <summary>
    /// Creates the document relationship processor for a pending item.
    /// </summary>
    public interface IProcessorProvider 
    {
        IDocumentRelationshipProcessor CreateDocRelationshipProcessor(TransactionRoot root, IPendingItem pendingItem,  IHashSize hashSize);
    }
}
