/*
 * Models a link between two registry entries by source and target UUID, and carries its own
 * EntryUUID and ID from IEntryUUIDContainer. The association type is exposed both as an enum and
 * as two boolean shortcuts.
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
    public interface IAssociation : IEntryUUIDContainer, IMetadataRelationship
    {
        /// <summary>
        /// Both UUIDs have setters, so a holder can re-point either end of the association.
        /// </summary>
        string TargetUUID { get; set; }
        string SourceUUID { get; set; }
        bool IsDocumentRelationshipAssociationType { get; }
        bool IsHasMemberAssociationType { get; }
        AssociationType AssociationType { get; }
    }
}
