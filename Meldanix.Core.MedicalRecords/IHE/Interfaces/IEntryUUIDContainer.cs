/*
 * Gives an object a settable entry UUID string and a numeric ID with a getter only. IAssociation
 * and IDocumentEntry both extend this interface, so code can handle either through these two
 * members.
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
namespace Meldanix.Core.MedicalRecords.IHE.Interfaces
{
    public interface IEntryUUIDContainer
    {
        string EntryUUID { get; set; }
        long ID { get; }
    }
}
