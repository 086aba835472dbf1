namespace Meldanix.Core.PlatterManagement;

/// <summary>
/// Interface to query FileNet storage usage of diskgroups
/// </summary>
public interface IFileNet
{
    /// <summary>
    /// Determines whether the diskgroup contains FileNet storage
    /// </summary>
    /// <param name="diskGroupId">Diskgroup ID to check</param>
    bool DiskGroupContainsFileNet(long diskGroupId);

    /// <summary>
    /// Determines whether the logical platter of the diskgroup is a FileNet platter
    /// </summary>
    /// <param name="diskgroupID">Diskgroup ID to check</param>
    /// <param name="logicalplatterID">Logical platter ID to check</param>
    bool ContainsFileNetPlatter(long diskgroupID, long logicalplatterID);
}
