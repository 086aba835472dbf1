/*
 * Commits a page file to Tivoli through the foreign device archive call, after checking whether
 * the item already exists there. An existing item is never overwritten: the case is logged as an
 * error and reported as success with nothing written.
 */
namespace Meldanix.PlatterManagement.Core.StorageImpl.Tivoli
{
    using Meldanix.PlatterManagement.Core.PlatterAccess;
    using Meldanix.PlatterManagement.Core.StorageImpl;
    using Meldanix.PlatterManagement.DataObjects;
    using Meldanix.PlatterManagement.Core.Utility;

    /// <summary>
    /// Provides Tivoli storage access for PM.
    /// </summary>
    internal class DGTivoliPlatterAccess : DGForeignStoragePlatterAccess
    {
        internal DGTivoliPlatterAccess(PhysicalPlatter platter, IDGVolumeAccess volume)
        : base(platter, volume)
        {
        }

        public override bool CommitFile(
            IPMSessionContext context,
            PageCommitInfo pageInfo,
            string sourceFilepath,
            string destFilepath,
            bool bForceOverwrite,
            out bool bWritten)
        {
            // Built the same way as the read path in FormatPath, so commits and retrievals resolve
            // the same item.
            string fullfilepath = Paths.Combine(_platter.LastUsedDrive, pageInfo.FileID.FilePath);

            IFileAccessImpl fileAccessImpl = context.Factory.GetFileAccessImpl();
            string connectString = fileAccessImpl.ForeignDevice_ResolveItem(context, pageInfo.DGFileInfo, _platter.ID, null, fullfilepath, 0L);

            // If the item cannot be resolved, the existence check is skipped and the archive is
            // still attempted.
            if (connectString != null
                && fileAccessImpl.Exists(context.Logger, connectString, null, true))
            {
                // NSDTST20090213-43: Log an error if we attempt overwrite without a forceOverwrite flags
                //     TIP6 didn't give us an error message if it was a duplicate write attempt

                if (bForceOverwrite)
                {
                    // Even with forced overwrite requested, the existing item stays as it is.
                    context.Logger.LogError(
                        "CommitFile warning: Tivoli does not support overwrite of existing files : {0} : {1}",
                        pageInfo.ItemNum, pageInfo.FileID.FilePath);
                }
                else
                {
                    context.Logger.LogError(
                        "CommitFile warning: Document page was already committed to Tivoli : {0} : {1}",
                        pageInfo.ItemNum, pageInfo.FileID.FilePath);
                }

                // Returning true with bWritten false lets callers treat a duplicate commit as done
                // rather than failed.
                bWritten = false;
                return true; // no need to fail
            }

            string urlCreated;
            // The archive result is both the return value and bWritten; the created URL is not
            // used.
            bool result = fileAccessImpl.ForeignDevice_ArchiveItem(context, base._platter, pageInfo.ItemNum, pageInfo.FileID.FilePath, sourceFilepath, out urlCreated);
            bWritten = result;
            return result;
        }
    }
}
