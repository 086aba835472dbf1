using Meldanix.Data.Legacy;
using FenteLor;
using Meldanix.Common;

namespace Meldanix.Core.MedicalRecords.ROI
{
    /// <summary>
    /// Class Description
    /// </summary>
    public class ROIMetaDataList : DataObjectList<ROIMetaData>
    {
    }
}
