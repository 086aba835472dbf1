using Meldanix.Data.Legacy;

namespace Meldanix.Core.MedicalRecords
{
    /// <summary>
    /// List type for exception log entries.
    /// </summary>
    public class DeficiencyExceptionLogList : DataObjectList<DeficiencyExceptionLog>
    {
    }
}
