using Meldanix.ObjectStorage;
using System;
using System.IO;

namespace Meldanix.PlatterManagement.Core.StorageImpl.ObjectStorage
{
	/// <summary>
	/// Base for uploaders: writes to the upload cache and queues an upload when a cache is used,
	/// otherwise uploads straight to S3.
	/// </summary>
	public abstract class S3Uploader : IS3Uploader
	{
		#region Abstract Methods

		protected abstract bool IsPlatterMounted();

		protected abstract void SetPlatterMounted();

		protected abstract IS3UploadCache GetMountedUploadCache(long diskGroupNum, long logicalPlatterNum, Func<string> mountFunc);

		protected abstract string MountUploadCache();

		protected abstract void EnqueueUpload(DGPhysicalFileID fileID);

		#endregion

		#region Properties

		protected DGPlatterID Platter { get; set; }

		protected Encryption BucketEncryption { get; set; }

		protected string InstallId { get; set; }

		protected IOStoreIdFileManager IdFileManager { get; set; }

		protected IOStoreBucket Bucket { get; set; }

		protected IOStoreLogger Logging { get; set; }

		protected bool UseS3UploadCache { get; set; }

		protected string CachePath { get; set; }

		protected long MultipartUploadThreshold { get; set; }

		#endregion

		#region Constructor

		protected S3Uploader(DGPlatterID platter)
		{
			Platter = platter;
			// 4 MB times 25 equals 104,857,600 bytes, the default multipart threshold.
			MultipartUploadThreshold = 4 * 1024 * 1024 * (long)25; // 100 MB
		}

		#endregion

		#region Public

		/// <summary>
		/// Mounts the given bucket and checks for the ID file.
		/// </summary>
		/// <param name="bucket"> S3 bucket to be mounted </param>
		/// <param name="providerNum"> Provider number for the input bucket </param>
		/// <param name="bucketNum"> Bucket number for the input bucket</param>
		public void MountBucket(IOStoreBucket bucket, long providerNum, long bucketNum)
		{
			var bucketName = bucket.Name;
			// The ID file is verified only for the first mount of the platter; later calls just
			// switch to the given bucket.
			if (!IsPlatterMounted())
			{
				Logging.WriteMessage("Verifying ID File in \"{0}\" : \"{1}\"", bucket.Url, bucketName);

				IdFileManager.VerifyIdFile(bucket, InstallId, providerNum, bucketNum);

				Logging.WriteMessage("Verified ID File in \"{0}\" : \"{1}\"", bucket.Url, bucketName);
				SetPlatterMounted();
			}
			// The bucket is set even when the mount check was skipped, so UploadToS3 always uses
			// the latest bucket.
			Bucket = bucket;
		}

		public void UploadFile(Stream source, string relativePath)
		{
			// The source stream is disposed here on every path, including failures.
			using (source)
			{
				if (UseS3UploadCache)
				{
					UploadToCache(source, relativePath);
				}
				else
				{
					UploadToS3(source, relativePath);
				}
			}
		}

		private void UploadToCache(Stream source, string relativePath)
		{
			IS3UploadCache uploadCache = GetMountedUploadCache(Platter.DiskGroupNum, Platter.LogicalPlatterNum, MountUploadCache);

			Logging.WriteMessage("Using Upload Cache: {0}", uploadCache.CachePath);

			var fileID = new DGPhysicalFileID(Platter, relativePath);
			try
			{
				uploadCache.WriteToCache(relativePath, source);
				// The file is enqueued only after it is fully written to the cache, so the queue
				// never names a partial file.
				EnqueueUpload(fileID);
				Logging.WriteMessage("File {0} added to Upload Cache {1}", fileID.ToLogString(), uploadCache.CachePath);
			}
			catch
			{
				// Any failure, including a failed enqueue, deletes the cache file so no unqueued
				// file is left behind.
				CleanUpFailedCacheFile(uploadCache, relativePath, fileID);
				throw;
			}
		}

		/// <summary>
		/// Simple "clean up" function that should be called whenever UploadToCache fails.
		/// Simply attempts to delete the file, and if that fails, logs the delete failure.
		/// </summary>
		/// <param name="uploadCache">The upload cache the file would exist in</param>
		/// <param name="relativePath">Relative file path to the file from the import folder</param>
		/// <param name="fileID">PM expects a file ID to Enqueue a file, so passed in for logging</param>
		private void CleanUpFailedCacheFile(IS3UploadCache uploadCache, string relativePath, DGPhysicalFileID fileID)
		{
			try
			{
				Logging.WriteMessage("Failed to write file {0} to Upload Cache {1}. Cleaning up file.", fileID.ToLogString(), uploadCache.CachePath);
				uploadCache.DeleteFileFromCache(relativePath);
			}
			catch
			{
				Logging.WriteMessage("Failed to delete file {0} from Upload Cache {1}.", fileID.ToLogString(), uploadCache.CachePath);
			}
		}

		private void UploadToS3(Stream source, string relativePath)
		{
			string objectKey = S3Key.MakeKeyFromRelativePath(relativePath);
			Logging.WriteMessage("Attempting to upload file as \"{0}\"", objectKey);

			// False disables the cache-style option used by UploadFromCache.
			var result = Bucket.UploadObject(objectKey, source, false, BucketEncryption, Logging);

			if (!result.IsSuccess)
			{
				throw new PlatterException(string.Format("Error {0} uploading object \"{1}\" for platter {2}", result.ErrorStr, objectKey, Platter.ToLogString()), Platter);
			}

			// The uploaded object handle is disposed once its key has been logged.
			using (var uploadedObject = result.Result)
			{
				Logging.WriteMessage("File uploaded successfully as \"{0}\"", uploadedObject.Key);
			}
		}

		#endregion
	}
}
