/*
 * Methods mostly identify a platter by disk group number, logical platter number and physical
 * platter number. Many come in overload pairs that accept either a loaded object or the raw
 * numbers. The contract also covers per-diskgroup counters that return bool, deleted-file records,
 * checksums by path and type, encrypted DEK storage, and selection of deletable platters.
 */
using Meldanix.PlatterManagement.DataObjects;

namespace Meldanix.PlatterManagement.DataAccess.Interfaces
{
    /// <summary>
    /// IDiskgroupDataAccess defines the API to access and manage the Diskgroup,
    /// PhysicalPlatterTmpl, LogicalPlatter, PhysicalPlatter, and PhysicalPlatterPath
    /// data objects. It also defines the API to read/write the platter encryption
    /// key to/from the database.
    /// </summary>
    public interface IDiskgroupDataAccess
    {
        Diskgroup GetDiskgroup(long diskgroupId);
        DiskgroupList GetDiskgroups();
        PhysicalPlatterTmpl GetPhysicalPlatterTmplForPhysicalPlatter(long diskgroupnum, long physicalplatternum);
        PhysicalPlatterTmplList GetAllPhysicalPlatterTmpls();
        LogicalPlatter GetLogicalPlatterForDiskgroup(Diskgroup diskgroup, long volumeID);
        LogicalPlatter GetLogicalPlatterForDiskgroup(long diskgroupID, long volumeID);
        PhysicalPlatter GetSpecificPhysicalPlatter(Diskgroup diskgroup, long logicalPlatterNum, long physicalPlatterNum);
        PhysicalPlatter GetSpecificPhysicalPlatter(long diskgroupNum, long logicalPlatterNum, long physicalPlatterNum);
        /// <summary>
        /// Passing the diskgroup by ref lets the implementation replace the caller's variable with
        /// a newly loaded instance, not just change fields on it.
        /// </summary>
        void RefreshDiskgroup(ref Diskgroup dg);
        bool ResetSubfolder(Diskgroup diskgroup);
        bool IncrementCurrentDirectory(Diskgroup diskGroup);
        bool IncrementFilesInDirectory(Diskgroup diskGroup);
        bool RecordDeletedFile(string fullFilePath, PhysicalPlatter platter, long userID, System.DateTime dataSourceTime);
        /// <summary>
        /// One call returns the stored encrypted DEK string and, through the out parameters, its
        /// flags and encryption type.
        /// </summary>
        string GetEncryptedDEK(EncryptDataType type, long diskgroupnum, long logicalplatternum, out long flags, out long encryptiontype);
        FileChecksum GetChecksum(long diskgroupnum, long logicalplatternum, string filepath, FileChecksumType type);
        bool InsertChecksum(long diskgroupnum, long logicalplatternum, string filepath, FileChecksumType type, string checksum, long flags);
        /// <summary>
        /// dek is passed by ref, so the caller's string may come back changed after the insert.
        /// </summary>
        bool InsertDEK(EncryptDataType dataType, long diskgroupnum, long logicalplatternum, long encryptiontype, ref string dek);
        PhysicalPlatterTmplList GetPhysicalPlatterTmplsForDiskgroup(Diskgroup diskgroup);
        /// <summary>
        /// sortByDiskSearchOrder chooses whether the platter list is returned in disk search order.
        /// The overload below takes raw numbers instead of a LogicalPlatter.
        /// </summary>
        PhysicalPlatterList GetPhysicalPlattersForLogicalPlatter(LogicalPlatter logicalPlatter, bool sortByDiskSearchOrder);
        PhysicalPlatterList GetPhysicalPlattersForLogicalPlatter(long diskgroupnum, long logicalplatternum, bool sortByDiskSearchOrder);
        bool UpdateDiskgroupForPromote(Diskgroup dg);
        /// <summary>
        /// Both inserts run only when no matching row exists, and report the outcome as a bool.
        /// </summary>
        bool InsertLogicalPlatterIfNotExists(LogicalPlatter logicalPlatter);
        bool InsertPhysicalPlatterIfNotExists(PhysicalPlatter physicalPlatter);
        /// <summary>
        /// Follows the try pattern: the bool reports whether a path was found, and ppp holds it
        /// when it was.
        /// </summary>
        bool GetPhysicalPlatterPath(long diskgroupID, long logicalPlatterID, long physicalPlatterID, out PhysicalPlatterPaths ppp);
        /// <summary>
        /// The number returned here, taken from a diskgroup and a base platter, is the kind of
        /// minimumVolumeNum that GetMinDeletablePlatters accepts.
        /// </summary>
        long GetMinDeletablePlatterNumber(Diskgroup diskgroup, PhysicalPlatter basePlatter);
        PhysicalPlatterList GetMinDeletablePlatters(Diskgroup diskgroup, long minimumVolumeNum);
        /// <summary>
        /// Any reference type that implements IDataState and IDataLoadable and has a parameterless
        /// constructor can be passed to this generic delete.
        /// </summary>
        bool Delete<T>(T dataObject) where T : class, Meldanix.Data.IDataState, Meldanix.Data.IDataLoadable, new();
        bool IsBatchNotCommitted(long batchNum);
    }
}
