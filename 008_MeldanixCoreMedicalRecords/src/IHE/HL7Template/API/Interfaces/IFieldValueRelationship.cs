namespace Meldanix.Core.MedicalRecords.IHE.HL7Template.API.Interfaces
{
    public interface IFieldValueRelationship
    {
    }
}
