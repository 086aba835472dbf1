namespace Meldanix.Integrations.Fax
{
    /// <summary>
    /// The event IDs of the fax connector service's event log entries (the RightFax server's own
    /// entries use 19 to 23).
    /// </summary>
    public enum DiagnosticEventLogCodes
    {
        FAILED_START_WCF_HOST = 1,
        MISSING_INVALID_CONFIGURATION = 2,
        INVALID_CONFIGURATION_DMS_FAX_NOT_RUNNING = 3,
        FAILED_LOAD_CONFIGURATION = 4,
        FAILED_INITIALIZE_SERVER_OBJECTS = 5,
        FAILED_INITIALIZING_SERVICE = 6,
        CALL_FAILED = 7,
        SAVE_CONFIGURATION = 8,
        FAILED_SAVE_CONFIGURATION = 9,
        FAILED_READ_CONFIGURATION_FILE = 10,
        FAILED_PAUSE_SERVICE = 11,
        FAILED_MARK_FAXES = 12,
        FAILED_FAX_XML_RETRIEVAL = 13,
        FAILED_POLL = 14,
        FAILED_ARCHIVE_FAX = 15
    }
}
