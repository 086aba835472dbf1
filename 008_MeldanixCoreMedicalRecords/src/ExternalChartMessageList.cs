using Meldanix.Data;
using Meldanix.Data.Legacy;

namespace Meldanix.Core.MedicalRecords
{
    /// <summary>
    /// Typed list of external messages.
    /// </summary>
    public class ExternalChartMessageList : DataObjectList<ExternalChartMessage>
    {
    }
}
