namespace Meldanix.Common.Core.MedicalRecords.IHE.EbRIMObjectModels.Interfaces
{
    /// <summary>One error of an ebRIM registry response.</summary>
    public interface IRegistryError
    {
        string CodeContext { get; }
    }
}
