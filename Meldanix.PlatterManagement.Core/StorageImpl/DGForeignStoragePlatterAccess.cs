namespace Meldanix.PlatterManagement.Core.StorageImpl
{
    using System;
    using System.IO;
    using Meldanix.PlatterManagement.Core.PlatterAccess;
    using Meldanix.PlatterManagement.Core.Streams;
    using Meldanix.PlatterManagement.DataObjects;
    using Meldanix.PlatterManagement.Core.Utility;

    /// <summary>
    /// Provides Foreign access support for platters
    /// </summary>
    internal class DGForeignStoragePlatterAccess : DGPlatterAccess
    {
        /// <summary>
        /// Platter access for foreign devices. Paths are resolved by the file access implementation
        /// into connect strings instead of file system paths.
        /// </summary>
        internal DGForeignStoragePlatterAccess(PhysicalPlatter platter, IDGVolumeAccess volume)
        : base(platter, volume)
        {
        }

        /// <summary>
        /// None for this access
        /// </summary>
        /// <returns></returns>
        public override string GetFileServerName()
        {
            // Foreign devices have no file server, so the name is empty.
            return String.Empty;
        }

        /// <summary>
        /// Format the path for foreign access
        /// </summary>
        public override AccessPath FormatPath(IPMSessionContext context, MountInfo mountInfo, DGFileInfo fileInfo)
        {
            // Set up the full access string path
            string fullfilepath = Paths.Combine(_platter.LastUsedDrive, fileInfo.FilePath);

            // Sample:
            // ExecSql( "SELECT FileLocation FROM FileStorage WHERE DocID = @1", [PlatterNum]|[Document Path] )
            // This is the type of paths that work for Retrieve & Archive via Tivoli

            string connectString = context.Factory.GetFileAccessImpl().ForeignDevice_ResolveItem(context, fileInfo, _platter.ID, null, fullfilepath, 0L);
            // A null connect string means the item cannot be addressed. The exception carries disk
            // group, logical platter, physical platter and file path.
            if (connectString == null)
            {
                throw new PlatterException(
                    String.Format("Foreign Storage path could not be built for {0}:{1}:{2}:{3}",
                    _platter.DiskgroupId, _platter.LogicalPlatterId, _platter.ID, fileInfo.FilePath), _platter);
            }

            // The access path holds the connect string; its urls are ForeignStorageUrl instances.
            return new ForeignStorageAccessPath(this, connectString, fileInfo);
        }

        /// <summary>
        /// Access the Platter
        /// </summary>
        public override MountInfo MountPlatter(IPMSessionContext context)
        {
            // if it has FileStorage files
            if (context.Factory.GetFileAccessImpl().ForeignDevice_IsManagedPlatter(context.Logger, _platter.DiskgroupId, _platter.LogicalPlatterId, _platter.ID, true))
            {
                // A mount is returned only when the device reports the platter as managed;
                // otherwise null.
                return new MountInfo(_platter.GetDGPlatterID(), this.MountPath);
            }

            return null;
        }

        internal class ForeignStorageAccessPath : AccessPath
        {
            internal ForeignStorageAccessPath(IDGPlatterAccess platterAccess, string filePath, DGFileInfo fileInfo)
                : base(platterAccess, filePath, fileInfo)
            {
            }

            /// <summary>
            /// Foreign paths are neither DDS nor full-file and count as non-UNC, so their urls map
            /// document ranges.
            /// </summary>
            internal override bool IsDDS()
            {
                return false;
            }

            internal override bool IsNonUNC()
            {
                return true;
            }

            internal override bool IsFullFile()
            {
                return false;
            }

            public override PMUrl CreateUrl(IPMSessionContext context, DGPageInfo page, long offset, long length, long physicalplatternum)
            {
                return new ForeignStorageUrl(context, page, this._platterAccess, (string)this, offset, length, physicalplatternum);
            }
        }
    }
}
