/*
 * Gives platters stored in a third-party content management system a way to resolve, check and
 * commit files through an alias record keyed by platter, offset and file path. FormatPath turns
 * that alias into a provider item path through the foreign device resolver. It carries the alias
 * as the key on the returned access path, and Exists then passes that key to the file access
 * layer. CommitFile writes no data itself; it decides success from existing aliases and from the
 * configured external event URL mappings for the document type.
 */
using System;

using Meldanix.PlatterManagement.DataAccess.Interfaces;
using Meldanix.PlatterManagement.Core.PlatterAccess;
using Meldanix.PlatterManagement.DataObjects;
using Meldanix.PlatterManagement.Core.Utility;

namespace Meldanix.PlatterManagement.Core.StorageImpl.ThirdPartyECM
{
    class DG3rdPartyECMPlatterAccess : DGForeignStoragePlatterAccess
    {
        internal DG3rdPartyECMPlatterAccess(PhysicalPlatter platter, IDGVolumeAccess volume)
            : base(platter, volume)
        {
        }

        public override bool Exists(IPMSessionContext context, AccessPath filePath, bool cachedAllowed = true)
        {
            // Only paths built by FormatPath here carry the alias key; any other path type is
            // reported as an internal error.
            ThirdPartyECMAccessPath accessPath = filePath as ThirdPartyECMAccessPath;
            if (accessPath == null)
            {
                throw new PlatterManagementException("Internal error obtaining 3rd Party ECM access path");
            }
            return (context.Factory.GetFileAccessImpl().Exists(context.Logger, (string)filePath, accessPath._key)) ;
        }

        public override AccessPath FormatPath(IPMSessionContext context, MountInfo mountInfo, DGFileInfo fileInfo)
        {
            IDGThirdPartyECMPathAliasDataAccess db = context.Factory.GetDgThirdPartyECMPathAliasDataAccess();
            DgThirdPartyECMPathAlias dgThirdPartyECMPathAlias = db.GetAlias(_platter, fileInfo.Offset, fileInfo.FilePath);
            // Without an alias there is nothing to resolve, so the miss is logged and null is
            // returned instead of a path.
            if (dgThirdPartyECMPathAlias == null)
            {
                context.Logger.SetData(fileInfo.FilePath, _platter.DiskgroupId, _platter.LogicalPlatterId, _platter.ID);
                context.Logger.LogMessage("FormatPath - No 3rd Party ECM key found");
                return null;
            }

            // The resolver receives the platter's last used drive joined with the relative path,
            // along with the alias and document type.
            string filePath = Paths.Combine(_platter.LastUsedDrive, fileInfo.FilePath);
            string storageProviderItemPath = context.Factory.GetFileAccessImpl().ForeignDevice_ResolveItem(context, fileInfo, _platter.ID, dgThirdPartyECMPathAlias.Alias, filePath, fileInfo.DocumentTypeID) ;

            if (storageProviderItemPath == null)
            {
                context.Logger.SetData(fileInfo.FilePath, _platter.DiskgroupId, _platter.LogicalPlatterId, _platter.ID);
                context.Logger.LogMessage("FormatPath - 3rd Party ECM path could not be built");
                return null;
            }

            return new ThirdPartyECMAccessPath(this, storageProviderItemPath, dgThirdPartyECMPathAlias.Alias, fileInfo);
        }

        public override bool CommitFile(IPMSessionContext context, PageCommitInfo pageInfo, string sourceFilepath, string destFilepath, bool bForceOverwrite, out bool bWritten)
        {
            IDGThirdPartyECMPathAliasDataAccess db = context.Factory.GetDgThirdPartyECMPathAliasDataAccess();
            long docTypeId = pageInfo.DGFileInfo.DocumentTypeID;
            // A document type of 0 falls back to the document type stored for the item.
            if (docTypeId == 0)
                docTypeId = db.GetItemDocType(pageInfo.ItemNum);

            DgThirdPartyECMPathAlias dgThirdPartyECMPathAlias = db.GetAlias(_platter, pageInfo.DGFileInfo.Offset, pageInfo.FileID.FilePath);
            // An existing alias means the page is already in the store: it is logged, reported as
            // not written, yet still counted as a success.
            if (dgThirdPartyECMPathAlias != null)
            {
                context.Logger.LogError("CommitFile warning: Document page was already committed to TPE : {0} : {1}", pageInfo.ItemNum, pageInfo.FileID.FilePath);
                bWritten = false;
                return true;
            }

            // Success with bWritten true needs only that some URL mapping lists the document type;
            // the first matching mapping ends the scan.
            foreach (var mapping in context.Factory.GetExternalEventData().LegacyGetUrlXDocTypesMappings())
            {
                if (mapping.Value.Contains(docTypeId))
                {
                    bWritten = true;
                    return true;
                }
            }

            context.Logger.SetData(sourceFilepath, _platter.DiskgroupId, _platter.LogicalPlatterId, _platter.ID);
            context.Logger.LogError("CommitFile - Error on {0}:{1}:{2} {3}, exteventurlconfig not defined for doc type {4}", _platter.DiskgroupId, _platter.LogicalPlatterId, _platter.ID, pageInfo.FileID.FilePath, docTypeId);
            bWritten = false;
            return false;
        }

        /// <summary>
        /// Adds the alias key to the foreign storage path for use by Exists.
        /// </summary>
        internal class ThirdPartyECMAccessPath : ForeignStorageAccessPath
        {
            internal string _key;

            internal ThirdPartyECMAccessPath(IDGPlatterAccess platterAccess, string filePath, string key, DGFileInfo fileInfo) : base(platterAccess, filePath, fileInfo)
            {
                _key = key;
            }
        }
    }
}
