namespace Meldanix.Core.MedicalRecords.ROI
{
    using System.Collections.Generic;

    /// <summary>
    /// Maps an item ID to the set of confidentiality code IDs.
    /// </summary>
    public class ROIConfidentialityCodesByID : Dictionary<long, HashSet<long>>
    {
        public ROIConfidentialityCodesByID() : base()
        { }
    }
}
