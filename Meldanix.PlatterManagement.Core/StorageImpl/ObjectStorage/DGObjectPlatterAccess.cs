/*
 * Gives access to disk groups whose files are stored in S3-style object storage with a local
 * upload cache. Each operation builds an IS3Retrieval from the config cache's provider, bucket and
 * upload-cache path for this platter. It then reads, mounts, checks existence or fetches metadata
 * through that retrieval. Reads for base-encrypted disk groups are wrapped in a decrypting stream.
 * Deletion is driven by the object-storage database: a file referenced more than once is kept, and
 * otherwise the cached or bucket copy is removed before the file's database records are deleted.
 */
using System;
using System.IO;
using Meldanix.ObjectStorage;
using Meldanix.ObjectStorage.Data;
using Meldanix.PlatterManagement.DataAccess.Interfaces;
using Meldanix.PlatterManagement.DataObjects;
using Meldanix.PlatterManagement.Core.PlatterAccess;

namespace Meldanix.PlatterManagement.Core.StorageImpl.ObjectStorage
{
	internal class DGObjectPlatterAccess : DGPlatterAccess
	{
		/// <summary>
		///   DGObjectPlatterAccess constructor
		/// </summary>
		internal DGObjectPlatterAccess(PhysicalPlatter platter, IDGVolumeAccess volume)
			: base(platter, volume)
		{
		}

		/// <summary>
		///   Returns a stream containing the entirety of the file.
		/// </summary>
		/// <returns>The stream</returns>
		internal Stream OpenFile(IPMSessionContext context, string filePath)
		{
			return OpenFile(context, filePath, true);
		}

		/// <summary>
		///   Returns a stream containing the range of the requested file.
		/// </summary>
		/// <returns>A wrapped stream</returns>
		internal Stream OpenFile(IPMSessionContext context, string filePath, long offset, long fileSize)
		{
			return OpenFile(context, filePath, false, offset, fileSize);
		}

		private Stream OpenFile(IPMSessionContext context, string filePath, bool entireFile, long offset = 0, long fileSize = 0)
		{
			// The logging context is set first, so any message logged during the read names the
			// file and platter.
			context.Logger.SetData(filePath, _platter.DiskgroupId, _platter.LogicalPlatterId, _platter.ID);

			Stream fileStream = null;

			try
			{
				IS3Retrieval retrieval = GetRetrieval(context);

				if (entireFile)
				{
					fileStream = retrieval.ReadFile(context, filePath);
				}
				else
				{
					fileStream = retrieval.ReadFileRange(context, filePath, offset, fileSize);
				}

				// Encryption is applied on top of the raw stream after it is opened, for both
				// whole-file and range reads.
				if (_volume.DiskGroup.IsOnBaseEncrypted())
				{
					var fileObject = context.Factory.GetObjectStorageDataAccess()
						.GetFileObject(_platter.DiskgroupId, _platter.LogicalPlatterId, filePath);

					context.Factory.GetDekHelper().GetFileDEK(_volume.DiskGroup, fileObject.Num);
					// The range offset is passed along so decryption lines up with where the read
					// starts. For a whole-file read the offset is 0.
					fileStream =
						context.Factory.GetFileAccessImpl().OpenDecryptingStream(
							context,
							fileStream,
							fileObject.DiskGroupNum,
							fileObject.Num,
							fileObject.FilePath,
							offset);
				}

				return fileStream;
			}
			catch (Exception e)
			{
				// Whichever stream exists at failure, raw or wrapped, is disposed before the
				// exception is logged and rethrown unchanged.
				fileStream?.Dispose();
				context.Logger.LogMessage(e.Message);
				throw;
			}
		}

		public override MountInfo MountPlatter(IPMSessionContext context)
		{
			context.Logger.SetData(string.Empty, _platter.DiskgroupId, _platter.LogicalPlatterId, _platter.ID);
			// The cache is mounted before the bucket. Any failure is logged and null is returned
			// instead of an exception, so callers must check for null.
			try
			{
				IS3Retrieval retrieval = GetRetrieval(context);
				retrieval.MountCache(context);
				retrieval.MountBucket(context);
				return new MountInfo(_platter.GetDGPlatterID(), string.Empty);
			}
			catch (Exception e)
			{
				context.Logger.LogMessage(e.Message);
			}
			return null;
		}

		public override AccessPath FormatPath(IPMSessionContext context, MountInfo mountInfo, DGFileInfo fileInfo)
		{
			// The access path is the file's stored FilePath, with no drive or mount prefix.
			return new ObjectAccessPath(this, fileInfo, fileInfo.FilePath);
		}

		internal class ObjectAccessPath : AccessPath
		{
			internal ObjectAccessPath(IDGPlatterAccess platterAccess, DGFileInfo fileInfo, string fullFilePath)
				: base(platterAccess, fullFilePath, fileInfo)
			{
			}

			/// <summary>
			/// Set by Exists when the file was found in the local upload cache rather than the
			/// bucket.
			/// </summary>
			internal bool ExistsInCache { get; set; }

			internal override bool IsDDS()
			{
				return false;
			}

			internal override bool IsNonUNC()
			{
				return false;
			}

			internal override bool IsFullFile()
			{
				return true;
			}

			public override PMUrl CreateUrl(
				IPMSessionContext context, DGPageInfo page, long offset, long length, long physicalplatternum)
			{
				// The cast holds because FormatPath builds this path with the
				// DGObjectPlatterAccess itself.
				return new ObjectStorageUrl(
					context,
					page,
					(DGObjectPlatterAccess)_platterAccess,
					(string)this,
					offset,
					length,
					physicalplatternum);
			}

			public DGPhysicalFileID GetPhysicalFileID()
			{
				return new DGPhysicalFileID(_platterAccess.DiskgroupNum, _platterAccess.VolumeNum, _platterAccess.PlatterNum, FileInfo.FilePath);
			}
		}

		/// <summary>
		/// Checks, in order, the temporary file cache (only when cachedAllowed), then the upload
		/// cache, and finally the bucket. Errors are logged and rethrown.
		/// </summary>
		public override bool Exists(IPMSessionContext context, AccessPath filePath, bool cachedAllowed = true)
		{
			context.Logger.SetData((string)filePath, _platter.DiskgroupId, _platter.LogicalPlatterId, _platter.ID);
			try
			{
				ObjectAccessPath objectPath = (ObjectAccessPath)filePath;
				TemporaryFileKey key = TemporaryFileKey.Create(objectPath.FileInfo, false);
				if (cachedAllowed && context.Factory.GetTemporaryFileCache().IsItemCached(key))
				{
					return true;
				}

				var retrieval = this.GetRetrieval(context);
				if (retrieval.FileExistsInCache(context, (string)filePath))
				{
					objectPath.ExistsInCache = true;
					return true;
				}
				return retrieval.FileExistsInBucket(context, (string)filePath);
			}
			catch (Exception e)
			{
				context.Logger.LogMessage(e.Message);
				throw;
			}
		}

		/// <summary>
		/// A retrieval is rebuilt on every call from the provider, bucket and cache path currently
		/// held in the config cache.
		/// </summary>
		private IS3Retrieval GetRetrieval(IPMSessionContext context)
		{
			var configCache = context.Factory.GetPlatterManagementDataCache().S3ConfigCache;

			var s3Provider = configCache.GetProviderForPlatter(context, _platter.GetDGPlatterID());
			var s3Bucket = configCache.GetBucketForPlatter(context, _platter.GetDGPlatterID());
			string cachePath = configCache.GetUploadCachePath(context, _platter.DiskgroupId, _platter.LogicalPlatterId);
			
			return context.Factory.S3Storage.GetRetrieval(
				context.Logger, s3Provider, s3Bucket, cachePath);
		}

		public virtual bool CommitFile(
			IPMSessionContext context,
			PageCommitInfo pageInfo,
			string sourceFilepath,
			string destFilepath,
			bool bForceOverwrite,
			out bool bWritten)
		{
			// Committing a file directly to an S3 disk group is always rejected with a
			// PlatterException.
			throw new PlatterException("S3 Disk Group does not support CommitFile", _platter);
		}

		public override bool DeleteDocFile(IPMSessionContext context, ResolvedDGFileInfo resolvedFileInfo, bool bSecure)
		{
			IObjectStorageDataAccess objStorageDbAccess = context.Factory.GetObjectStorageDataAccess();
			Meldanix.PlatterManagement.DataObjects.FileObject fileEntry =
				objStorageDbAccess.GetFileObject(resolvedFileInfo.FileInfo.DiskGroupNum, resolvedFileInfo.FileInfo.LogicalPlatterNum, resolvedFileInfo.FileInfo.FilePath);

			// Without a file object row there is nothing to locate, so nothing is deleted and
			// false is returned.
			if (fileEntry == null)
			{
				context.Logger.SetData(resolvedFileInfo.UniquePath, _platter.DiskgroupId, _platter.LogicalPlatterId, _platter.ID);
				context.Logger.LogError("S3ArchiveHelper.DeleteDocFile - {0}:{1}:{2} {3} internal database dranerel.fileobject entry not found", _platter.DiskgroupId, _platter.LogicalPlatterId, _platter.ID, resolvedFileInfo.FileInfo.FilePath);
				return false;
			}

			// Don't delete the physical file while it is still referenced elsewhere
			if (objStorageDbAccess.FileObjectReferenceCount(fileEntry) > 1)
			{
				return false;
			}

			bool fileDeleted = false;
			// When the database marks the file as held in the upload cache, only the local copy
			// under LastUsedDrive is removed and the bucket is not contacted.
			if (objStorageDbAccess.FileExistsInUploadCache(fileEntry))
			{
				IFileAccessImpl fileAccessImpl = context.Factory.GetFileAccessImpl();
				string fullPath = PlatterManagement.Core.Utility.Paths.Combine(_platter.LastUsedDrive, fileEntry.FilePath);
				fileDeleted = fileAccessImpl.RemoveFile(context, fullPath, false, false);
				if (!fileDeleted)
				{
					context.Logger.SetData(fullPath, _platter.DiskgroupId, _platter.LogicalPlatterId, _platter.ID);
					context.Logger.LogError(
						"S3ArchiveHelper.DeleteDocFile - Error deleting file: {0} from the S3 Upload Cache for Disk Group: {1}",
						fullPath,
						this.DiskGroup.Name);
				}
			}
			else
			{
				// If the bucket delete throws, result stays null, so fileDeleted remains false and
				// the records are kept.
				ObjectStoreResult result = null;
				try
				{
					S3Bucket bucket = objStorageDbAccess.GetBucket(_platter.S3BucketNum);
					S3Provider provider = objStorageDbAccess.GetProvider(bucket.ProviderNum);
					using (IObjectStore objectStore = context.Factory.S3Storage.GetObjectStore(context, provider))
					{
						result = objectStore.GetBucket(bucket.Name)
							.DeleteObject(
								fileEntry.GetS3Key(),
								new LoggingAdapter(context.Logger));
					}
				}
				catch (Exception e)
				{
					context.Logger.SetData(resolvedFileInfo.UniquePath, _platter.DiskgroupId, _platter.LogicalPlatterId,
						_platter.ID);
					context.Logger.LogError(
						"S3ArchiveHelper.DeleteDocFile - S3 error on {0}:{1}:{2} {3} Exception: {4}",
						_platter.DiskgroupId, _platter.LogicalPlatterId, _platter.ID, resolvedFileInfo.FileInfo.FilePath,
						e.Message);
				}

				if (result != null)
				{
					// An object already missing from the bucket counts as deleted, so its leftover
					// records still get cleaned up.
					fileDeleted = result.IsSuccess || result.ErrorCode == ResultCode.NoObjectFound;
				}
			}

			if (fileDeleted)
			{
				// Records are removed only after the physical copy is gone, so a failed delete
				// leaves them in place.
				DeleteAuxRecords(objStorageDbAccess, fileEntry);
				return true;
			}

			return false;
		}

		/// <summary>
		/// Looks up the file object itself. A missing row is logged and the method returns without
		/// deleting anything.
		/// </summary>
		public override void DeleteAuxRecords(IPMSessionContext context, DGFileInfo dgFileInfo)
		{
			IObjectStorageDataAccess objStorageDbAccess = context.Factory.GetObjectStorageDataAccess();
			Meldanix.PlatterManagement.DataObjects.FileObject fileEntry =
				objStorageDbAccess.GetFileObject(dgFileInfo.DiskGroupNum, dgFileInfo.LogicalPlatterNum, dgFileInfo.FilePath);
			if (fileEntry == null)
			{
				context.Logger.SetData(dgFileInfo.FilePath, _platter.DiskgroupId, _platter.LogicalPlatterId, _platter.ID);
				context.Logger.LogError(
					"S3ArchiveHelper.DeleteAuxRecords - {0}:{1}:{2} {3} internal database dranerel.fileobject entry not found",
					_platter.DiskgroupId,
					_platter.LogicalPlatterId,
					_platter.ID,
					dgFileInfo.FilePath);
				return;
			}

			DeleteAuxRecords(objStorageDbAccess, fileEntry);
		}

		private void DeleteAuxRecords(IObjectStorageDataAccess objectStorageDataAccess, Meldanix.PlatterManagement.DataObjects.FileObject fileObject)
		{
			// The entries tied to the file object go first, and the file object row is removed
			// last.
			objectStorageDataAccess.DeleteUploadCacheEntry(fileObject);
			objectStorageDataAccess.DeleteBadFileEntry(fileObject);
			objectStorageDataAccess.DeleteEncryptionKey(fileObject);
			objectStorageDataAccess.DeleteFileObject(fileObject);
		}
		
		public override ObjectData GetFileInfo(IPMSessionContext context, FileObject2 file)
		{
			// Object metadata is fetched through the retrieval using the file's S3 key.
			return GetRetrieval(context).GetObjectData(context, file.GetS3Key());
		}
	}
}
