namespace Meldanix.Common.Core.MedicalRecords.IHE.Model.Interfaces
{
    /// <summary>The stored data of an IHE community.</summary>
    public interface ICommunityData
    {
        long ID { get; }

        string CommunityName { get; }
    }
}
