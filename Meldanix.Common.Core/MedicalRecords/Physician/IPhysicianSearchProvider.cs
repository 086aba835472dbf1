using System.Collections.Generic;

namespace Meldanix.Common.Core.MedicalRecords.Physician
{
    /// <summary>Searches a list of physicians for those matching the user's criteria and a specialty.</summary>
    public interface IPhysicianSearchProvider
    {
        IPhysicianSearchResults Search(IEnumerable<IPhysician> physicians, string criteria, string specialty);
    }
}
