/*
 * Relates a document to an existing document entry through an association type, with a flag that
 * says whether metadata must be checked. IPendingItem.GetDocumentRelationship returns this type,
 * and GetTransactionData takes it.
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
using Meldanix.Common.Core.MedicalRecords.IHE;
using Meldanix.Core.MedicalRecords.IHE.Interfaces;

namespace Meldanix.Core.MedicalRecords.IHE.Processing.Interfaces
{
    public interface IDocumentRelationship
    {
        IDocumentEntry DocumentEntry { get; }
        AssociationType AssociationType { get; }
        bool MustCheckMetadata { get; }
    }
}
