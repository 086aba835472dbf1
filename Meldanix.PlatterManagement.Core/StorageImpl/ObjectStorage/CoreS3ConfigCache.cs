/*
 * Fills in the lookup hooks of S3ConfigCache using the session's data-access objects. Each
 * override first logs a line naming the lookup and its keys to the factory's cache logger. It then
 * reads platters, buckets, providers or disk groups through context.Factory. Composite keys arrive
 * as tuples and are unpacked into their two numbers.
 */
using System;

namespace Meldanix.PlatterManagement.Core.StorageImpl.ObjectStorage
{
	internal class CoreS3ConfigCache : S3ConfigCache
	{
		protected override DataObjects.S3Bucket GetBucketForPlatterFromDB(IPMSessionContext context, DGPlatterID platter)
		{
			context.Factory.GetCacheLogger().LogMessage("GetBucketForPlatterFromDB: " + platter.ToLogString());

			// The platter row is fetched by its three numbers, and the bucket is then resolved
			// from that row.
			var platterInfo = context.Factory.GetPhysicalPlatterDataAccess().GetPlatter(platter.DiskGroupNum, platter.LogicalPlatterNum, platter.PhysicalPlatterNum);

			return context.Factory.GetObjectStorageDataAccess().GetBucketForPlatter(platterInfo);
		}

		protected override DataObjects.S3Provider GetProviderFromDB(IPMSessionContext context, long s3ProviderNum)
		{
			context.Factory.GetCacheLogger().LogMessage($"GetProviderFromDB: {s3ProviderNum}");

			return context.Factory.GetObjectStorageDataAccess().GetProvider(s3ProviderNum);
		}

		protected override DGCacheInfo GetDGCacheInfoFromDB(
			IPMSessionContext context, Tuple<long, long> diskGroupLogicalPlatter)
		{
			// The tuple is unpacked as (disk group number, logical platter number).
			long diskGroupNum = diskGroupLogicalPlatter.Item1;
			long logicalPlatterNum = diskGroupLogicalPlatter.Item2;

			context.Factory.GetCacheLogger()
				.LogMessage($"GetDGCacheInfoFromDB: DiskGroupNum: {diskGroupNum} LogicalPlatterNum: {logicalPlatterNum}");

			// Reads the uncommitted platter of the logical platter. Its LastUsedDrive and
			// upload-cache flag are copied into the result.
			var platterInfo =
				context.Factory.GetPhysicalPlatterDataAccess().GetUncommittedPlatter(diskGroupNum, logicalPlatterNum);

			return new DGCacheInfo(diskGroupNum, logicalPlatterNum, platterInfo.LastUsedDrive, platterInfo.IsS3UploadCacheEnabled);
		}

		protected override string GetS3EncryptionFromDB(IPMSessionContext context, Tuple<long, long> diskGroupBucket)
		{
			long diskGroupNum = diskGroupBucket.Item1;
			long bucketNum = diskGroupBucket.Item2;

			context.Factory.GetCacheLogger().LogMessage($"GetS3EncryptionFromDB: DiskGroupNum: {diskGroupNum} BucketNum: {bucketNum}");

			// A disk group without S3 KMS encryption yields null, and no key lookup is made.
			if (!context.Factory.GetDiskgroupDataAccess().GetDiskgroup(diskGroupBucket.Item1).IsEncryptedS3KMS)
			{
				return null;
			}

			S3KmsEncryptionKey s3Kms = new S3KmsEncryptionKey(context);
			// The KMS key ID is resolved per disk group and bucket number.
			return s3Kms.GetS3kmsKeyID(diskGroupNum, bucketNum);
		}
	}
}
