namespace Meldanix.Core.MedicalRecords.IHE.Interfaces
{
    /// <summary>
    /// Maps a coded value to a community-specific value under one rule.
    /// </summary>
    public interface ICodedValueMap
    {
        long RuleID { get; }
        long CodedValueID { get; }
        long CommunityID { get; }
        string MappedValue { get; }
    }
}
