using Meldanix.Data.Legacy;

namespace Meldanix.Core.MedicalRecords
{
    /// <summary>
    /// Typed list of link rows between chart deficiencies and external deficiencies.
    /// </summary>
    public class ExternalDeficiencyDataList : DataObjectList<ExternalDeficiencyData>
    {
    }
}
