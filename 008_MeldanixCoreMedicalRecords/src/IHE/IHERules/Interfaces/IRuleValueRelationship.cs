namespace Meldanix.Core.MedicalRecords.IHE.IHERules.Interfaces
{
    public interface IRuleValueRelationship
    {
    }
}
