/*
 * Adapts S3Uploader to platter-management services. The constructor draws the logger, mount cache,
 * config cache, install ID and ID-file manager from the session factory. It also reads the disk
 * group's uncommitted platter at its last logical platter to learn whether the upload cache is
 * enabled and where it lives. The overrides keep mount state in the shared MountCache and open
 * upload caches through S3Storage. Each upload is queued as a PutS3 cloud-replication action for
 * the file.
 */
using Meldanix.PlatterManagement.DataObjects;

namespace Meldanix.PlatterManagement.Core.StorageImpl.ObjectStorage
{
	internal class CoreS3Uploader : S3Uploader
	{
		private IPMSessionContext _context;
		private MountCache _mountCache;

		internal CoreS3Uploader(IPMSessionContext context, Diskgroup diskgroup, S3Bucket bucketData, DGPlatterID platter)
			: base(platter)
		{
			_context = context;
			this.Logging = new LoggingAdapter(_context.Logger);
			_mountCache = _context.Factory.GetPlatterManagementDataCache().MountCache;

			ConfigCache = _context.Factory.GetPlatterManagementDataCache().S3ConfigCache;
			var sysProps = _context.Factory.GetSystemProperties();
			InstallId = sysProps.InstallId;
			IdFileManager = _context.Factory.S3Storage.GetIdFileManager();

			// The cache settings come from the uncommitted platter of the disk group's last
			// logical platter and are fixed for this uploader's lifetime.
			PhysicalPlatter physicalPlatter = _context.Factory.GetPhysicalPlatterDataAccess()
				.GetUncommittedPlatter(diskgroup.ID, diskgroup.LastLogicalPlatter);
			UseS3UploadCache = physicalPlatter.IsS3UploadCacheEnabled;
			// The platter's LastUsedDrive serves as the upload cache directory used by
			// MountUploadCache.
			CachePath = physicalPlatter.LastUsedDrive;
			BucketEncryption = ConfigCache.GetS3Encryption(context, diskgroup.ID, bucketData.Num);
		}

		private S3ConfigCache ConfigCache { get; set; }

		protected override bool IsPlatterMounted()
		{
			return _mountCache.IsPlatterMounted(Platter);
		}

		protected override void SetPlatterMounted()
		{
			_mountCache.SetMountedPlatter(Platter, "S3", false);
		}

		protected override IS3UploadCache GetMountedUploadCache(
			long diskGroupNum, 
			long logicalPlatterNum,
			System.Func<string> mountFunc)
		{
			// mountFunc is passed through to the config cache, and the path it returns selects
			// which upload cache is opened.
			string cachePath = ConfigCache.GetMountedUploadCachePath(diskGroupNum, logicalPlatterNum, mountFunc);
			return _context.Factory.S3Storage.GetS3UploadCache(cachePath);
		}

		protected override string MountUploadCache()
		{
			// The install ID read in the constructor is handed to the cache's MountCache call, and
			// the cache path is then returned to the caller.
			_context.Factory.S3Storage.GetS3UploadCache(CachePath).MountCache(InstallId);
			return CachePath;
		}

		protected override void EnqueueUpload(DGPhysicalFileID fileID)
		{
			_context.Factory.GetCloudReplicationDataAccess().InsertAction(
				CloudFileActionType.PutS3, 
				fileID, 
				1L);
		}
	}
}
