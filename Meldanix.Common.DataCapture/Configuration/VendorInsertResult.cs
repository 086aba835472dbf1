namespace Meldanix.Common.DataCapture.Configuration
{
    /// <summary>
    /// What inserting or updating one vendor did, and the vendor's ID.
    /// </summary>
    public class VendorInsertResult
    {
        public long VendorId { get; set; }

        public DataImportResult ImportResult { get; set; }
    }
}
