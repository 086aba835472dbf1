/*
 * Stores and locates documents on a Centera platter through alias records kept by the path alias
 * data access, keyed by platter and relative file path. FormatPath looks up the alias, resolves a
 * device path with it and wraps both in a CenteraAccessPath. Exists needs that path type so it can
 * pass the alias to the file access layer. CommitFile archives a page only when no alias exists
 * yet and then saves the alias the device returned, while DeleteDocFile removes the file before
 * the alias. A stored alias thus marks a file as committed, and its absence makes FormatPath
 * throw.
 */
using Meldanix.PlatterManagement.Core.PlatterAccess;
using Meldanix.PlatterManagement.DataAccess.Interfaces;
using Meldanix.PlatterManagement.DataObjects;
using Meldanix.Types;

namespace Meldanix.PlatterManagement.Core.StorageImpl.Centera
{
    internal class DGCenteraPlatterAccess : DGForeignStoragePlatterAccess
    {
        internal DGCenteraPlatterAccess(PhysicalPlatter platter, IDGVolumeAccess volume) :
            base(platter, volume)
        {
        }
        /// <summary>
        /// Path handler for Centera specific paths
        /// </summary>
        internal class CenteraAccessPath : DGForeignStoragePlatterAccess.ForeignStorageAccessPath
        {
            /// <summary>
            /// Alias taken from the path alias record when the path was formatted; Exists passes it
            /// to the file access layer alongside the resolved path.
            /// </summary>
            internal string _alias;
            internal CenteraAccessPath(IDGPlatterAccess platterAccess, string filePath, string alias, DGFileInfo fileInfo) :
                base(platterAccess, filePath, fileInfo)
            {
                _alias = alias;
            }
        }

        public override bool Exists(IPMSessionContext context, AccessPath filePath, bool cachedAllowed = true)
        {
            CenteraAccessPath cpath = filePath as CenteraAccessPath;
            // Only paths produced by this class's FormatPath carry the alias, so any other
            // AccessPath type is rejected with an exception rather than checked without one.
            if (cpath == null)
                throw new PlatterManagementException("Internal error obtaining Centera access path");
            return context.Factory.GetFileAccessImpl().Exists(context.Logger, filePath, cpath._alias);
        }

        public override AccessPath FormatPath(IPMSessionContext context, MountInfo mountInfo, DGFileInfo fileInfo)
        {
            DgPathAlias alias = context.Factory.GetDgPathAliasDataAccess().GetAlias(_platter, fileInfo.FilePath);
            // No alias record means the file was never recorded as committed here; this case
            // throws, while a failed resolve below only returns null.
            if (alias == null)
            {
                context.Logger.SetData(fileInfo.FilePath, _platter.DiskgroupId, _platter.LogicalPlatterId, _platter.ID); 
                context.Logger.LogMessage("FormatPath - No Centera key found");
                throw new DgPathAliasException(fileInfo);
            }
            // Device path built from the platter's last used drive and the relative file path,
            // then resolved together with the alias.
            string filepath = Utility.Paths.Combine(_platter.LastUsedDrive, fileInfo.FilePath);
            string resolvedPath = context.Factory.GetFileAccessImpl().ForeignDevice_ResolveItem(context, fileInfo, _platter.ID, alias.Alias, filepath, 0);
            if (resolvedPath == null)
            {
                context.Logger.SetData(fileInfo.FilePath, _platter.DiskgroupId, _platter.LogicalPlatterId, _platter.ID);
                context.Logger.LogMessage("FormatPath - Centera path could not be built");
                return null;
            }

            return new CenteraAccessPath(this, resolvedPath, alias.Alias, fileInfo);
        }

        public override bool CommitFile(IPMSessionContext context, PageCommitInfo pageInfo, string sourceFilepath, string destFilepath, bool bForceOverwrite, out bool bWritten)
        {
            bWritten = false;
            IDGPathAliasDataAccess pathAliasDao = context.Factory.GetDgPathAliasDataAccess();
            DgPathAlias alias = pathAliasDao.GetAlias(_platter, pageInfo.FileID.FilePath);
            // An existing alias counts as already committed: the method logs and returns true with
            // bWritten false, so a forced overwrite is not performed and the caller sees success
            // without a write.
            if (alias != null)
            {
                if (bForceOverwrite)
                    context.Logger.LogError("CommitFile warning: Centera does not support overwrite of existing files : {0} : {1}", pageInfo.ItemNum, pageInfo.FileID.FilePath);
                else
                    context.Logger.LogError("CommitFile warning: Document page was already committed to Centera : {0} : {1}", pageInfo.ItemNum, pageInfo.FileID.FilePath);

                bWritten = false;
                return true;
            }
            string tempalias = string.Empty;
            bool bSucceeded = context.Factory.GetFileAccessImpl().ForeignDevice_ArchiveItem(context, _platter, pageInfo.ItemNum, pageInfo.FileID.FilePath, sourceFilepath, out tempalias);
            if (bSucceeded)
            {
                bWritten = true;
                alias = new DgPathAlias(_platter, pageInfo.FileID.FilePath);
                alias.Alias = tempalias;
                // Once archiving succeeded, bWritten stays true even if saving the alias fails;
                // the method then returns false, and later FormatPath calls for this file throw
                // because no alias is found.
                bSucceeded = pathAliasDao.AddAlias(alias);
                if (!bSucceeded)
                    context.Logger.LogError(
                        "AddAlias failure [{0}:{1}:{2}]:{3} - {4}",
                        alias.DiskgroupId, alias.LogicalPlatterId, alias.PhysicalPlatterId,
                        alias.FilePath, alias.Alias);
            }
            return bSucceeded;
        }

        // For committed documents, delete from the Foundation and remove the path alias:
        public override bool DeleteDocFile(IPMSessionContext context, ResolvedDGFileInfo resolvedFileInfo, bool bSecure)
        {
            bool bRet = context.Factory.GetFileAccessImpl().RemoveFile(context, resolvedFileInfo.UniquePath, bSecure, bSecure);
            // The alias is deleted only after the file removal succeeds, so a failed removal keeps
            // the alias and returns false.
            if (bRet)
            {
                bRet = context.Factory.GetDgPathAliasDataAccess().DeleteAlias(_platter, resolvedFileInfo.FileInfo.FilePath);
                if (bRet)
                {
                    context.Logger.SetData(resolvedFileInfo.UniquePath, _platter.DiskgroupId, _platter.LogicalPlatterId, _platter.ID);
                    context.Logger.LogMessage("CenteraArchiveHelper.DeleteDocFile - Deleted Centera Alias on {0}:{1}:{2} {3}", _platter.DiskgroupId, _platter.LogicalPlatterId, _platter.ID, resolvedFileInfo.FileInfo.FilePath);
                }
                else
                {
                    context.Logger.SetData(resolvedFileInfo.UniquePath, _platter.DiskgroupId, _platter.LogicalPlatterId, _platter.ID);
                    context.Logger.LogError("CenteraArchiveHelper.DeleteDocFile - DeleteAlias error on {0}:{1}:{2} {3}", _platter.DiskgroupId, _platter.LogicalPlatterId, _platter.ID, resolvedFileInfo.FileInfo.FilePath);
                }
            }
            return bRet;
        }
    }
}
