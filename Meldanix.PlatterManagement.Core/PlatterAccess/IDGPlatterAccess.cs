using Meldanix.ObjectStorage.Data;
using Meldanix.PlatterManagement.DataObjects;

namespace Meldanix.PlatterManagement.Core.PlatterAccess
{
    internal interface IDGPlatterAccess
    {
        long DiskgroupNum { get; }
        long PlatterNum { get; }
        long VolumeNum { get; }

        Diskgroup DiskGroup { get; }
        PhysicalPlatter Platter { get; }
        
        string MountPath { get; }

        string GetFileServerName();

        bool IsEncrypted();

        /// <summary>
        /// When this is true, CommitFile may leave the file in place on a distributed storage
        /// server instead of copying it.
        /// </summary>
        bool CanUseDDS { get; }

        DGVolumeID GetVolumeID();

        DGPlatterID GetPlatterID();

        /// <summary>
        /// The MountInfo returned here is what FormatPath and the Exists overloads expect to
        /// receive.
        /// </summary>
        MountInfo MountPlatter(IPMSessionContext pmContext);

        AccessPath FormatPath(IPMSessionContext pmContext, MountInfo mountInfo, DGFileInfo fileInfo);

        /// <summary>
        /// Returns true if the full access path exists. If this platter access could be out of date, then
        /// the default case for cachedAllowed of true will cause false to be returned if the platter is not currently
        /// mounted.
        /// </summary>
        bool Exists(IPMSessionContext context, AccessPath filePath, bool cachedAllowed = true);

        /// <summary>
        /// Returns true if the specified file exists. If the file does not exist, then the volume will be reloaded
        /// and processed to see if the volume is online and available.
        /// </summary>
        bool Exists(IPMSessionContext context, DGFileInfo fileInfo, ref MountInfo mountInfo, out AccessPath filePath, bool cachedAllowed = true);

        /// <summary>
        /// Called when a mount comes up or goes down, so any cached state for this platter can
        /// follow the change.
        /// </summary>
        void OnMountedStatusChanged(IPMSessionContext context, bool mounted);

        /// <summary>
        /// This function will commit a file to the diskgroup. If the file indicated by the source filepath
        /// is a dds path on a platter but the system is configured to use DDS, then the file will not get physically
        /// copied.
        /// </summary>
        bool CommitFile(IPMSessionContext context, PageCommitInfo pageInfo, string sourceFilepath,
            string destFilepath, bool bForceOverwrite, out bool bWritten);

        bool DeleteDocFile(IPMSessionContext context, ResolvedDGFileInfo resolvedFileInfo, bool bSecure);

        void DeleteAuxRecords(IPMSessionContext context, DGFileInfo dgFileInfo);

        ObjectData GetFileInfo(IPMSessionContext context, FileObject2 file);
    }
}
