using Meldanix.Core.MedicalRecords.IHE.Interfaces;

namespace Meldanix.Core.MedicalRecords.IHE.IHERules.Interfaces
{
    /// <summary>
    /// A configured rule as rule value validation sees it: its ID, the attribute it applies to and
    /// how many values it allows.
    /// </summary>
    public interface IRuleValueRelationship : ICardinality, IRuleIdentity
    {
    }
}
