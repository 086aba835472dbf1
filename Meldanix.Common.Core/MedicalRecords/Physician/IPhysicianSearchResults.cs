using System.Collections.Generic;

namespace Meldanix.Common.Core.MedicalRecords.Physician
{
    /// <summary>The physicians a physician search found.</summary>
    public interface IPhysicianSearchResults : IEnumerable<IPhysician>
    {
    }
}
