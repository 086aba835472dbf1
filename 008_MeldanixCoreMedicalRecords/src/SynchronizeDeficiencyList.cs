using Meldanix.Data.Legacy;

namespace Meldanix.Core.MedicalRecords
{
    /// <summary>
    /// Typed list of external deficiencies for one provider.
    /// </summary>
    public class SynchronizeDeficiencyList : DataObjectList<SynchronizeDeficiency>
    {
    }
}
