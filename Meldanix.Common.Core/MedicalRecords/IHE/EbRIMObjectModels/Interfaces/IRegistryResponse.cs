using System.Collections.Generic;
using Meldanix.Common.Core.MedicalRecords.IHE;

namespace Meldanix.Common.Core.MedicalRecords.IHE.EbRIMObjectModels.Interfaces
{
    /// <summary>An ebRIM registry response: its status and the errors it reports.</summary>
    public interface IRegistryResponse
    {
        IHEStatusType StatusType { get; }

        IEnumerable<IRegistryError> RegistryErrors { get; }
    }
}
