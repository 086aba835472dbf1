/*
 * Carries per-entry validation values. The entry UUID and ID have getters only, while size, hash,
 * repository unique ID and logical ID are settable. IDocumentEntryMetaDataValidation exposes one
 * of these through its Result property.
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
namespace Meldanix.Core.MedicalRecords.IHE.Processing
{
    public interface IValidationResult
    {
        string EntryUUID { get; }
        long ID { get; }
        long Size { get; set; }
        string Hash { get; set; }
        string RepositoryUniqueId { get; set; }
        string LogicalId { get; set; }
    }
}
