using Meldanix.PlatterManagement.Core.PlatterAccess;
using Meldanix.PlatterManagement.DataObjects;

namespace Meldanix.PlatterManagement.Core
{
    internal interface IMountedPlatterAccess
    {
        long DiskgroupNum { get; }
        long VolumeNum { get; }
        long PlatterNum { get; }

        Diskgroup DiskGroup { get; }

        /// <summary>
        /// The platter represented by this mount access
        /// </summary>
        PhysicalPlatter Platter { get; }

        /// <summary>
        /// The platter access for this mount
        /// </summary>
        IDGPlatterAccess PlatterAccess { get; }

        /// <summary>
        /// The results from mounting the platter. These results include the native mount path as well as the access path.
        /// </summary>
        MountInfo MountInfo { get; }

        /// <summary>
        /// Format and destination file path using the path to file path in the diskgroup and the current mount info
        /// </summary>
        /// <param name="fileInfo">The pathtofile path in the diskgroup to process</param>
        /// <returns>Returns a path that can be used by a machine to access the file</returns>
        AccessPath FormatPath(IPMSessionContext context, DGFileInfo fileInfo);

        /// <summary>
        /// Check to see if the access path is valid
        /// </summary>
        /// <param name="filePath">An access path returned by a call to FormatPath</param>
        /// <returns>true if the supplied file path is valid, otherwise false</returns>
        bool Exists(IPMSessionContext context, AccessPath filePath);

        /// <summary>
        /// Check to see if a file on the platter represented by the platter access exists
        /// </summary>
        /// <param name="fileInfo">The pathtofile path in the diskgroup to process</param>
        /// <returns>true if the file exists, otherwise false</returns>
        bool Exists(IPMSessionContext context, DGFileInfo fileInfo);
    }
}
