namespace Meldanix.Core.MedicalRecords.IHE.Interfaces
{
    /// <summary>
    /// Numeric IDs of the two ends of a relationship.
    /// </summary>
    public interface IMetadataRelationship 
    {
        long TargetID { get; }
        long SourceID { get; }
    }
}
