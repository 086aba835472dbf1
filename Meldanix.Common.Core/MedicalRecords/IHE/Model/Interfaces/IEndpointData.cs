using Meldanix.Common.Core.MedicalRecords.IHE;

namespace Meldanix.Common.Core.MedicalRecords.IHE.Model.Interfaces
{
    /// <summary>The stored data of an IHE community endpoint.</summary>
    public interface IEndpointData
    {
        string DisplayName { get; }

        IHEEndPointType EndPointType { get; }

        long CommunityID { get; }
    }
}
