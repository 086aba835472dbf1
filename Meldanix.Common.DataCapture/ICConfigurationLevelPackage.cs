namespace Meldanix.Common.DataCapture
{
    /// <summary>
    /// Where a capture configuration option applies: its level and the scan queue, vendor,
    /// document type, keyword type, keyword type group and capture type it is bound to (zero for
    /// none).
    /// </summary>
    public class ICConfigurationLevelPackage
    {
        public ConfigurationLevel Level { get; set; }

        public long ScanQueueID { get; set; }

        public long VendorID { get; set; }

        public long DocumentTypeID { get; set; }

        public long KeywordTypeID { get; set; }

        public long KeywordTypeGroupID { get; set; }

        public long CaptureTypeID { get; set; }
    }
}
