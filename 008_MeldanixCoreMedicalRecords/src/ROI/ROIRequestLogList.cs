using System.Collections.Generic;
using Meldanix.Data.Legacy;

namespace Meldanix.Core.MedicalRecords.ROI
{
    /// <summary>
    /// List class for ROIRequestLogs.
    /// </summary>
    public class ROIRequestLogList : DataObjectList<ROIRequestAudit> { }
}
