using System.Collections.Generic;

namespace Meldanix.Common.DataCapture.Client
{
    /// <summary>
    /// The vendors identified on an AP document.
    /// </summary>
    public class VendorIdentificationData
    {
        public VendorIdentificationData()
        {
            MatchedVendors = new List<ChosenVendorInformation>();
        }

        public List<ChosenVendorInformation> MatchedVendors { get; set; }
    }
}
