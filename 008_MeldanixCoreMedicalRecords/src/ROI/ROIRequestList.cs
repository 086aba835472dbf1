using System.Collections.Generic;
using Meldanix.Data.Legacy;

namespace Meldanix.Core.MedicalRecords.ROI
{
    /// <summary>
    /// List class for ROIRequests.
    /// </summary>
    public class ROIRequestList : DataObjectList<ROIRequest> { }
}
