using Meldanix.PlatterManagement.Dependencies;
using Meldanix.PlatterManagement.Core.PlatterAccess;
using Meldanix.PlatterManagement.DataObjects;

namespace Meldanix.PlatterManagement.Core
{
    internal interface IPMMounting
    {
        /// <summary>
        /// Returns the mount path as a string, unlike the other members, which return access
        /// objects.
        /// </summary>
        string MountPlatter(PhysicalPlatter platter, IFileAccessImpl fileAccess, DiskgroupAliasList aliases);

        /// <summary>
        /// Check to see if a platter is mounted.  If not, mount it
        /// </summary>
        /// <param name="allowDeletedMount">Optional, will allow platters in a deleted state to be mounted (defaults to false)</param>
        /// <returns>Returns the mount status.</returns>
        IMountedPlatterAccess MountSpecificPlatter(DGPlatterID platter, bool allowDeletedMount = false);

        /// <summary>
        /// Check to see if a platter is mounted.  If not, mount it
        /// </summary>
        /// <param name="allowDeletedMount">Optional, will allow platters in a deleted state to be mounted (defaults to false)</param>
        /// <returns>Returns the mount status.</returns>
        IMountedPlatterAccess MountSpecificPlatter(IDGVolumeAccess volumeAccess, DGPlatterID platter, bool allowDeletedMount = false);

        IMountedPlatterAccess MountAnyPlatterForFile(DGFileInfo fileInfo);

        MountResults MountFileOnVolume(DGFileInfo file);
        /// <summary>
        /// platterMounted reports whether this call did the mounting; cachedAllowed = false stops a
        /// cached mount state from being used.
        /// </summary>
        ResolvedDGFileInfo MountFileOnSpecificPlatter(DGFileInfo file, long physicalplatternum, out bool platterMounted, bool cachedAllowed = true);
    }
}
