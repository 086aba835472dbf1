namespace Meldanix.Common.Core.MedicalRecords.IHE.EbRIMObjectModels.Interfaces
{
    public interface IExternalIdentifier
    {
    }
}
