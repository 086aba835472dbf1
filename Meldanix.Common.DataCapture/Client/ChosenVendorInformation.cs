namespace Meldanix.Common.DataCapture.Client
{
    /// <summary>
    /// A vendor matched to an AP document.
    /// </summary>
    public class ChosenVendorInformation
    {
        public string VendorName { get; set; }

        public string VendorIdentifier { get; set; }

        public string VendorCompanyID { get; set; }
    }
}
