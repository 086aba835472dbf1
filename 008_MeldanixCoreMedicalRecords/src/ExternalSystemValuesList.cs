using Meldanix.Data.Legacy;

namespace Meldanix.Core.MedicalRecords
{
    /// <summary>
    /// Typed list of external system values.
    /// </summary>
    public class ExternalSystemValuesList : DataObjectList<ExternalSystemValues>
    {
    }
}
