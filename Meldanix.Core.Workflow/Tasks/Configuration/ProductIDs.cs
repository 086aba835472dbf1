namespace Meldanix.Core.Workflow.Tasks.Configuration
{
    /// <summary>
    /// The products that license the report capture, FHIR and foldering task types. Foldering has
    /// no ProductType member and no caller or data gives its code, so it takes the next code after
    /// the designer products (LicenseProductID).
    /// </summary>
    internal static class ProductIDs
    {
        public const Meldanix.ProductType REPORTCAPTURE = Meldanix.ProductType.ReportCapture;
        public const Meldanix.ProductType OS_FHIR = Meldanix.ProductType.FHIR;
        public const Meldanix.ProductType FOLDERING = (Meldanix.ProductType)1316;
    }
}
