using System.Collections.Generic;
using Meldanix.Data.Legacy;

namespace Meldanix.Core.MedicalRecords.ROI
{
    /// <summary>
    /// List class for ROIRequestComments.
    /// </summary>
    public class ROIRequestCommentList : DataObjectList<ROIRequestComment> { }
}
