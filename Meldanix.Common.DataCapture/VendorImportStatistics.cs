namespace Meldanix.Common.DataCapture
{
    /// <summary>
    /// Counts of what a vendor import added, updated and removed.
    /// </summary>
    public class VendorImportStatistics
    {
        public int VendorsAdded { get; set; }

        public int VendorsUpdated { get; set; }

        public int VendorsRemoved { get; set; }

        public int IdentifiersAdded { get; set; }

        public int IdentifiersUpdated { get; set; }

        public int IdentifiersRemoved { get; set; }
    }
}
