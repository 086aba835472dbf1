namespace Meldanix
{
    using System;
    
    /// <summary>
    /// Describes what is removed when a purge is performed.
    /// </summary>
    [Flags]
    public enum PurgeFlags : long
    {
        /// <summary>
        /// EverythingButLogs is 15 = Document 1 | Keywords 2 | Pages 4 | PageFiles 8, so it leaves
        /// out the TransactionLog bit 16.
        /// </summary>
        EverythingButLogs = 15L,
        /// <summary>
        /// None is 0, which is also the default of an unset field, so a purge with no flags set
        /// removes nothing.
        /// </summary>
        None = 0L,
        Document = 1L,
        Keywords = 2L,
        Pages = 4L,
        PageFiles = 8L,
        TransactionLog = 16L,
        /// <summary>
        /// SecurePurge is 40 = 32 | 8, so setting it also sets the PageFiles bit, and testing for
        /// PageFiles on a SecurePurge value is true.
        /// </summary>
        SecurePurge = 40L,
        All = 64,
        AllTypesInSG = 128,
        AppendToTransactionLog = 256,
        AuxillaryPages = 512,
        CompleteFromAllQueues = 1024,
        DeleteDatabaseRow = 2048,
        DeleteFile = 4096,
        DeleteFileSystemFiles = 8192,
        DeleteFromDisk = 16384,
        ForceDeletePhysicalFile = 32768,
        FromAllAutoDocumentTypes = 65536,
        FromSecurityTrustees = 131072,
        FromStorageDevice = 262144,
        IgnoreAssociatedObjects = 524288,
        IndexValues = 1048576,
        IntermediateOnly = 2097152,
        OverrideHolds = 4194304,
        OverrideLegalHolds = 8388608,
        OverrideTypePrivilege = 16777216,
        PurgeLogsForRecordsMangement = 33554432,
        PurgeTransfers = 67108864,
        SuppressLogging = 134217728,
    }
}
