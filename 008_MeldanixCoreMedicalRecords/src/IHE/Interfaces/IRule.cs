using Meldanix.Common.Core.MedicalRecords.IHE;
using Meldanix.Core.MedicalRecords.IHE.IHERules.Interfaces;

namespace Meldanix.Core.MedicalRecords.IHE.Interfaces
{
    /// <summary>
    /// One IHE metadata rule of a community: which attribute it fills or reads, how the value is
    /// found, and the direction it applies to.
    /// </summary>
    public interface IRule : IRuleValueRelationship
    {
        long RuleSetID { get; }

        long CommunityID { get; }

        long Sequence { get; }

        MethodType MethodType { get; }

        long KeywordTypeID { get; }

        long CodedValueID { get; }

        long CodedValueSetID { get; }

        long TemplateID { get; }

        string StaticValue { get; }

        bool IsInboundRule { get; }

        bool IsOutboundRule { get; }

        bool IsSystemRule { get; }

        bool IsKeywordRule { get; }

        bool MustCodedValueExist { get; }

        bool IsStandaloneRule { get; }

        bool IsCodeRule { get; }

        bool IsCodingSchemeRule { get; }

        bool IsDisplayNameRule { get; }

        bool IsDefaultRule { get; }

        bool IsDocumentTypeCodedValueDefaultRule { get; }

        bool IsStaticCodedValueDefaultRule { get; }

        bool IsStaticAttributeRule { get; }

        bool IsCodedValueMapDefaultRule { get; }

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
