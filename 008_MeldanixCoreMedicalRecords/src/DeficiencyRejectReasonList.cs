using Meldanix.Data.Legacy;

namespace Meldanix.Core.MedicalRecords
{
    /// <summary>
    /// List type for reject reasons, as returned by GetRejectReasons.
    /// </summary>
    public class DeficiencyRejectReasonList : DataObjectList<DeficiencyRejectReason>
    {
    }
}
