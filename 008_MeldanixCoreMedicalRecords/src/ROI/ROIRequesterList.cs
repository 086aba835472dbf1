using System.Collections.Generic;
using Meldanix.Data.Legacy;

namespace Meldanix.Core.MedicalRecords.ROI
{
    /// <summary>
    /// List class for ROIRequesters.
    /// </summary>
    public class ROIRequesterList : DataObjectList<ROIRequester> { }
}
