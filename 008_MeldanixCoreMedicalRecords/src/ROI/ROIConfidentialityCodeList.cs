namespace Meldanix.Core.MedicalRecords.ROI
{
    using System.Collections.Generic;

    /// <summary>
    /// Holds the confidentiality codes that belong to a user.
    /// </summary>
    public class ROIConfidentialityCodeList : List<ROIConfidentialityCode>
    {
        public ROIConfidentialityCodeList()
            : base()
        {
        }
    }
}
