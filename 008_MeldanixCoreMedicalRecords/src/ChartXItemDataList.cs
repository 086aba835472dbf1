using Meldanix.Data.Legacy;

namespace Meldanix.Core.MedicalRecords
{
    /// <summary>
    /// Represent a list of <see cref="ChartXItemData"/>
    /// </summary>
    public class ChartXItemDataList : DataObjectList<ChartXItemData> {
    }
}
