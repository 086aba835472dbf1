/*
 * Checks whether a disk group, or one of its logical platters, holds FileNet content.
 */
namespace Meldanix.PlatterManagement
{
    public interface IFileNet
    {
        bool DiskGroupContainsFileNet(long diskGroupId);
        bool ContainsFileNetPlatter(long diskgroupID, long logicalplatterID);
    }
}
