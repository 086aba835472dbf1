using Meldanix.Common.Core.MedicalRecords.IHE;
using Meldanix.Core.MedicalRecords.IHE.IHERules.Interfaces;

namespace Meldanix.Core.MedicalRecords.IHE.Interfaces
{
    /// <summary>
    /// One IHE metadata rule of a community: which attribute it fills or reads, how the value is
    /// found, and the direction it applies to.
    /// </summary>
    public interface IRule : IRuleValueRelationship, IRuleData, IMethodType
    {
        // ICardinality and IRuleData each declare Cardinality; one name for both.
        new CardinalityType Cardinality { get; }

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

        bool IsDirectToRule { get; }

        bool IsDirectFromRule { get; }

        bool IsPatientIdRule { get; }
    }
}
