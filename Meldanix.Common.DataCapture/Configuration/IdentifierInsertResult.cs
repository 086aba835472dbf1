namespace Meldanix.Common.DataCapture.Configuration
{
    /// <summary>
    /// What inserting or updating one vendor identifier did, and the identifier's ID.
    /// </summary>
    public class IdentifierInsertResult
    {
        public long VendorIdentifierId { get; set; }

        public DataImportResult ImportResult { get; set; }
    }
}
