namespace LeaseLock
{
    /// <summary>
    /// What a lease lock protects. The value is the lock type stored with each lease and its
    /// configuration row (leaselockconfig.locktype).
    /// </summary>
    public enum LockType : long
    {
        DocType = 1,
        DocumentAttachmentLoad = 2,
        DocumentAttachmentProcess = 3,
        AttachmentProcessingBatch = 4,
        AssigningAuthorityInitializerLock = 5,
        // The medical records orphaned document processor's lock; no data gives its number.
        MedicalRecords = 6
    }
}
