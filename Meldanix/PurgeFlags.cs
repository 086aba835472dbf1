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
        AllTypesInSG = 64,
        AppendToTransactionLog = 128,
        AuxillaryPages = 256,
        CompleteFromAllQueues = 512,
        DeleteDatabaseRow = 1024,
        DeleteFile = 2048,
        DeleteFileSystemFiles = 4096,
        DeleteFromDisk = 8192,
        ForceDeletePhysicalFile = 16384,
        FromAllAutoDocumentTypes = 32768,
        FromSecurityTrustees = 65536,
        FromStorageDevice = 131072,
        IgnoreAssociatedObjects = 262144,
        IndexValues = 524288,
        IntermediateOnly = 1048576,
        OverrideHolds = 2097152,
        OverrideLegalHolds = 4194304,
        OverrideTypePrivilege = 8388608,
        PurgeLogsForRecordsMangement = 16777216,
        PurgeTransfers = 33554432,
        SuppressLogging = 67108864,
        All = 134217727,
        DocumentIndexEWDB = 134217728,
        DocumentIndexOnBase = 268435456,
        DocumentIndexPageData = 536870912,
        // The purge parts that batch scan, committed batch and QA review callers name: the
        // lowest unused bits.
        Content = 1073741824L,
        Resource = 2147483648L,
        BlockedPurge = 4294967296L,
        DefaultOnly = 8589934592L,
        PDF = 17179869184L,
        Images = 34359738368L,
        Revisions = 68719476736L,
        Redactions = 137438953472L,
        FolderEntries = 274877906944L,
        SearchTrees = 549755813888L,
        Renditions = 1099511627776L,
        AllRenditions = 2199023255552L,
        // The purge document task's names: taking the document out of its folders, reclaiming
        // its files' disk space (deleting them from the file system), and its page files.
        RemoveFolderReferences = FolderEntries,
        Reclaim = DeleteFileSystemFiles,
        Files = PageFiles,
    }
}
