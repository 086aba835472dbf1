using Meldanix.Data.Legacy;

namespace Meldanix.Core.MedicalRecords
{
    /// <summary>
    /// Plain list of chart history rows with no added rules.
    /// </summary>
    public class ChartHistoryList : DataObjectList<ChartHistory>
    { }
}
