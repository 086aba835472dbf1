using System;
using System.Security;
using Meldanix.Core;
using Meldanix.PlatterManagement.DataAccess.Extensions;
using Meldanix.PlatterManagement.DataAccess.Interfaces;
using Meldanix.PlatterManagement.DataObjects;
using Meldanix.PlatterManagement.Core.PlatterAccess;
using Meldanix.PlatterManagement.Core.Logging;
namespace Meldanix.PlatterManagement.Core.StorageImpl.FileNet
{
	using Dependencies;
	using Meldanix.PlatterManagement.Core.Utility;

	/// <summary>
	/// FileNet platter access class
	/// </summary>
	internal class DGFileNetPlatterAccess : DGForeignStoragePlatterAccess
	{
		/// <summary>
		/// Internal FileNet access path class
		/// </summary>
		internal class FileNetAccessPath : ForeignStorageAccessPath
		{
			internal string _key;

			internal FileNetAccessPath(IDGPlatterAccess platterAccess, string filePath, string key, DGFileInfo fileInfo) :
				base(platterAccess, filePath, fileInfo)
			{
				_key = key;
			}
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="platter">Platter.</param>
		/// <param name="volume">Volume.</param>
		internal DGFileNetPlatterAccess(PhysicalPlatter platter, IDGVolumeAccess volume)
			: base( platter, volume )
		{
		}

		/// <summary>
		/// Gets whether the given path exists.
		/// </summary>
		/// <param name="context">The session context</param>
		/// <param name="filePath">Absolute or relative path.</param>
		/// <param name="cachedAllowed">TRUE if the cache can be used to determine existence.</param>
		/// <returns>Whether the file exists.</returns>
		public override bool Exists(IPMSessionContext context, AccessPath filePath, bool cachedAllowed = true)
		{
			var path = filePath as FileNetAccessPath;

			// Paths from other platter types are rejected; the key is needed for the existence
			// check.
			if (path == null) throw new PlatterManagementException("Internal error obtaining FileNet access path");

			return context.Factory.GetFileAccessImpl().Exists(context.Logger, filePath, path._key);
		}

		/// <summary>
		/// Translates a relative DiskGroup path.
		/// </summary>
		/// <param name="context">Session context</param>
		/// <param name="mountInfo">Mountpoint context information</param>
		/// <param name="fileInfo">Relative path.</param>
		/// <returns>FileNet:// URL for the given relative path.</returns>
		public override AccessPath FormatPath(IPMSessionContext context, MountInfo mountInfo, DGFileInfo fileInfo)
		{
			// Look up the key from the ItemFile
			DgFileNetPathAlias data = context.Factory.GetDgFileNetPathAliasDataAccess().GetAlias(_platter, fileInfo.Offset, fileInfo.FilePath);
			// No alias record for this offset and path means the item was never mapped; null tells
			// the caller the path cannot be built.
			if (data == null)
			{
				context.Logger.SetData(fileInfo.FilePath, _platter.DiskgroupId, _platter.LogicalPlatterId, _platter.ID);
				context.Logger.LogMessage("FormatPath - No FileNet key found");
				return null;
			}

			// Check for a FileNet drive alias, drive name must not be a full path.
			if (data.Alias.Length > 0)
			{
				var drivePath = Paths.Combine(_platter.LastUsedDrive, fileInfo.FilePath);

				string itemPath = context.Factory.GetFileAccessImpl().ForeignDevice_ResolveItem(context, fileInfo, _platter.ID, data.Alias, drivePath);

				// Resolution failure also yields null rather than throwing.
				if (itemPath == null)
				{
					context.Logger.SetData(fileInfo.FilePath, _platter.DiskgroupId, _platter.LogicalPlatterId, _platter.ID);
					context.Logger.LogMessage("FormatPath - FileNet path could not be built");
					return null;
				}
				return new FileNetAccessPath(this, itemPath, data.Alias, fileInfo);
			}
			context.Logger.SetData(fileInfo.FilePath, _platter.DiskgroupId, _platter.LogicalPlatterId, _platter.ID);
			context.Logger.LogMessage("FormatPath - FileNet path could not be built - Alias entry is empty");
			return null;
		}

		public override bool CommitFile(IPMSessionContext context, PageCommitInfo pageInfo, string sourceFilepath, string destFilepath, bool bForceOverwrite, out bool bWritten)
		{
			bool bResult = false;

			var factory = context.Factory;
			var aliasDA = factory.GetDgFileNetPathAliasDataAccess();

			// Make or get a migrate record for the item/revision
			if (!pageInfo.RevisionNum.HasValue)
			{
				context.Logger.LogError("FileNet - Incomplete Commit processing - Error: Unable to process entry for {0}:{1}:{2} {3}", _platter.DiskgroupId, _platter.LogicalPlatterId, _platter.ID, pageInfo.FileID.FilePath);
				bWritten = false;
				return false;
			}
			DateTime timeNow = context.GetDataSourceTime();
			// One migrate record per item number; a new revision updates only the modified time
			// and keeps the stored revision id.
			var migrateDoc = aliasDA.GetMigrateNewDocuments(pageInfo.ItemNum);

			// Does migrateDoc exist?
			if (migrateDoc == null)
			{
				// Not found, create it and update the record
				migrateDoc = new MigrateNewDocuments();
				migrateDoc.DateModified = timeNow;
				migrateDoc.DocumentID = pageInfo.ItemNum;
				migrateDoc.RevisionID = pageInfo.RevisionNum.Value;
				bResult = aliasDA.AddMigrateNewDocuments(migrateDoc);
			}
			else
			{
				// Found, update the record
				migrateDoc.DateModified = timeNow;
				// Success requires exactly one updated row.
				bResult = aliasDA.UpdateMigrateNewDocument(migrateDoc) == 1;
			}
			// Written is reported true even when the add or update failed; the return value
			// carries that outcome.
			bWritten = true;
			return bResult;
		}
	}
}
