namespace Meldanix.Core.MedicalRecords.IHE.Interfaces
{
    /// <summary>
    /// Identifies a rule and the rule set, community and attribute it belongs to.
    /// </summary>
    public interface IRuleIdentity 
    {
        long ID { get; }
        long RuleSetID { get; }
        long CommunityID { get; }
        long AttributeID { get; }
    }
}
