using Meldanix.Data.Legacy;
using FenteLor;
using Meldanix.Common.MedicalRecords.ROI;
using Meldanix.Common;

namespace Meldanix.Core.MedicalRecords.ROI
{
    /// <summary> 
    /// Class Description
    /// </summary>
    public class ROIPacketBatchList : DataObjectList<ROIPacketBatch>
    {
    }
}
