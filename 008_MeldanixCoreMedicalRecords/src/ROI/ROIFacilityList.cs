using Meldanix.Data.Legacy;
using Meldanix.Common.MedicalRecords.ROI;
using FenteLor;
using Meldanix.Common;

namespace Meldanix.Core.MedicalRecords.ROI
{
    /// <summary>
    /// Class Description
    /// </summary>
    public class ROIFacilityList : DataObjectList<ROIFacility>
    {
    }
}
