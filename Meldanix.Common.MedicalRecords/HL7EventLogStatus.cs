namespace Meldanix.Common.MedicalRecords
{
    /// <summary>
    /// The purge states of an HL7 event log row (hl7eventlog.status) that the purge steps set and skip.
    /// </summary>
    public enum HL7EventLogStatus
    {
        WaitingPurge = 100,
        Purging = 101,
        PurgeFailed = 102,
        DocumentDeleted = 103
    }
}
