/*
 * Carries an IHEMetadataType that can be both read and set. IDocumentEntry extends this interface,
 * so an entry's limited metadata type can be changed through the entry.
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

namespace Meldanix.Core.MedicalRecords.IHE.Interfaces
{
    public interface ILimitedMetadata
    {
        IHEMetadataType LimitedMetadataType { get; set; }
    }
}
