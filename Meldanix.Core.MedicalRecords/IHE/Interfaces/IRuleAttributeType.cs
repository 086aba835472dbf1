/*
 * Classifies a rule through seventeen boolean flags. Sixteen of them are named for an attribute
 * kind, such as MIME type, hash, size, dates, association type, direct addresses or patient ID.
 * MustTranslateValue differs from the rest because it names an action rather than a kind.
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
    public interface IRuleAttributeType
    {
        bool IsMimeTypeRule { get; }
        bool IsHashRule { get; }
        bool IsSizeRule { get; }
        bool IsRepositoryUniqueIdRule { get; }
        bool IsDocumentDateRule { get; }
        bool IsAssociationTypeRule { get; }
        bool IsLimitedMetadataRule { get; }
        bool IsAvailabilityStatusRule { get; }
        bool IsDocumentAvailabilityRule { get; }
        bool IsObjectTypeRule { get; }
        bool IsLogicalIdRule { get; }
        bool IsHomeCommunityIdRule { get; }
        bool MustTranslateValue { get; }
        /// <summary>
        /// IsDirectAddressRule sits beside IsDirectToRule and IsDirectFromRule, and the interface
        /// does not require it to agree with them.
        /// </summary>
        bool IsDirectAddressRule { get; }
        bool IsDirectToRule { get; }
        bool IsDirectFromRule { get; }
        bool IsPatientIdRule { get; }
    }
}
