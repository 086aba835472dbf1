namespace Meldanix.Common.Core.MedicalRecords.IHE.EbRIMObjectModels.Interfaces
{
    /// <summary>One value of an ebRIM slot.</summary>
    public interface ISlotValue
    {
        string Value { get; }
    }
}
