using System;
using System.Collections.Concurrent;
using Meldanix.Common.Core;
using Meldanix.PlatterManagement.DataAccess;
using Meldanix.PlatterManagement.DataObjects;
using Meldanix.ObjectStorage;

namespace Meldanix.PlatterManagement.Core.StorageImpl.ObjectStorage
{
    /// <summary>
    /// This class is an S3 specific cache which is swappable between the database and Safeguard. This is needed since there are separate connections to acquire this data
    /// </summary>
    internal abstract class S3ConfigCache
    {
        // Key values of Tuple<DiskGroup, VolumeNum> store the mounted temp upload dir
        private ConcurrentDictionary<Tuple<long, long>, string> _cachePaths = new ConcurrentDictionary<Tuple<long, long>, string>();
        // Key values of Tuple<DiskGroup, VolumeNum> store the max volume number for the DG, and whether or not we're supposed to be using the temp upload dir
        private ConcurrentDictionary<Tuple<long, long>, DGCacheInfo> _dgCacheInfos = new ConcurrentDictionary<Tuple<long, long>, DGCacheInfo>();
        // Key values of DGPlatterID store the bucket info
        private ConcurrentDictionary<DGPlatterID, S3Bucket> _platterBuckets = new ConcurrentDictionary<DGPlatterID, S3Bucket>();
        // Key values of long store the provider for a bucket. Buckets are uniquified by AWS account so we'll do some caching
        private ConcurrentDictionary<long, S3Provider> _providers = new ConcurrentDictionary<long, S3Provider>();
        // Key values of Tuple<long, long> store the S3kms key ID
        private ConcurrentDictionary<Tuple<long, long>, string> _kmsKeys = new ConcurrentDictionary<Tuple<long, long>, string>();

        // The method to get the bucket from the DB
        protected abstract S3Bucket GetBucketForPlatterFromDB(IPMSessionContext context, DGPlatterID platter);
        // The method to get the provider from the DB
        protected abstract S3Provider GetProviderFromDB(IPMSessionContext context, long s3ProviderNum);
        // The method to get the max volume from the DB. It also gets if we should use the temp upload dir or not
        protected abstract DGCacheInfo GetDGCacheInfoFromDB(IPMSessionContext context, Tuple<long, long> diskGroupLogicalPlatter);
        // The method to get the S3kms configuration from the DB
        protected abstract string GetS3EncryptionFromDB(IPMSessionContext context, Tuple<long, long> diskGroupNumBucketNum);

        /// <summary>
        /// Values read from the database for one disk group and volume: the upload cache path and
        /// whether that cache is used.
        /// </summary>
        protected class DGCacheInfo
        {
            public DGCacheInfo(long diskGroupNum, long lastLogicalPlatter, string cachePath, bool useS3UploadCache)
            {
                DiskGroupNum = diskGroupNum;
                LastLogicalPlatter = lastLogicalPlatter;
                CachePath = cachePath;
                UseS3UploadCache = useS3UploadCache;
            }

            public long DiskGroupNum { get; set; }
            public long LastLogicalPlatter { get; set; }
            public string CachePath { get; set; }
            public bool UseS3UploadCache { get; set; }
        }

        internal void DumpCache()
        {
            // _dgCacheInfos and _kmsKeys are cleared here too, so they are reread after a
            // dump.
            _dgCacheInfos.Clear();
            _kmsKeys.Clear();
            _cachePaths.Clear();
            _platterBuckets.Clear();
            _providers.Clear();
        }

        // This can return null if the bucket is not to be found (can't find the resource group, can't find the DGPlatterID in S3diskgrouptisk, or the S3Bucket num)
        // We will have already validated the doc service config by this point in that the resource group should be valid if we have STGPlatter records referencing it
        // so exceptions regarding configuration should not be thrown.
        internal S3Provider GetProviderForPlatter(IPMSessionContext context, DGPlatterID platter)
        {
            // Find the bucket
            var bucket = GetBucketForPlatter(context, platter);

            // A missing bucket gives null rather than throwing; see the note above.
            if (bucket == null)
            {
                return null;
            }

            // Find the provider
            var provider = GetProvider(context, bucket.ProviderNum);

            return provider;
        }

        // This can return 0, just like the other methods
        internal long GetBucketNumForPlatter(IPMSessionContext context, DGPlatterID platter)
        {
            // 0 stands for "no bucket".
            return GetBucketForPlatter(context, platter)?.Num ?? 0;
        }

        // This can return null, just like the other methods
        internal S3Bucket GetBucketForPlatter(IPMSessionContext context, DGPlatterID platter)
        {
            S3Bucket bucket = null;

            if (!_platterBuckets.TryGetValue(platter, out bucket))
            {
                // we need to get the bucket.
                bucket = GetBucketForPlatterFromDB(context, platter);

                // Null results are cached too, so a missing bucket is not looked up again until
                // DumpCache. If two threads race, the first value added wins.
                _platterBuckets.TryAdd(platter, bucket);
            }

            return bucket;
        }

        // This can return null, just like the other methods
        internal S3Provider GetProvider(IPMSessionContext context, long s3ProviderNum)
        {
            S3Provider provider = null;

            if (!_providers.TryGetValue(s3ProviderNum, out provider))
            {
                // we need to get the provider.
                provider = GetProviderFromDB(context, s3ProviderNum);

                // Null providers are cached as well; if two threads race, both read from the
                // database and the first added wins.
                _providers.TryAdd(s3ProviderNum, provider);
            }

            return provider;
        }

        // This method can return null
        internal string GetUploadCachePath(IPMSessionContext context, long diskGroupNum, long logicalPlatterNum)
        {
            // Find the cached info for this disk group. If it's not there, put it in there by getting it from DB
            DGCacheInfo diskGroupCacheInfo = null;
            var volumeCacheKey = new Tuple<long, long>(diskGroupNum, logicalPlatterNum);

            if (!_dgCacheInfos.TryGetValue(volumeCacheKey, out diskGroupCacheInfo))
            {
                // AddOrUpdate rereads from the database even when another thread has just added
                // the entry, so the last writer wins.
                diskGroupCacheInfo = _dgCacheInfos.AddOrUpdate(volumeCacheKey,
                    (entry) =>   // Add value factory, which re-gets the cache in the event of a threading race
                {
                    return GetDGCacheInfoFromDB(context, entry);
                },
                    (entry, oldVal) =>  // Update value factory, which re-gets the cache
                {
                    return GetDGCacheInfoFromDB(context, entry);
                });
            }
            // This throws if the database read returned null.
            if (!diskGroupCacheInfo.UseS3UploadCache)
            {
                // We don't want to use the upload cache
                return null;
            }
            return diskGroupCacheInfo.CachePath;
        }

        /// <summary>
        /// Returns the mounted upload cache path for the given disk group number and logical platter number
        /// </summary>
        /// <remarks>
        /// If the cached object doesn't already exist, then retrieving the item will add the new value to the collection.
        /// If the cached object already exists, then retrieving the item will return the existing value in the collection,
        /// and the new value will be ignored.
        /// </remarks>
        internal string GetMountedUploadCachePath(long diskGroupNum, long logicalPlatterNum, Func<string> mountFunc)
        {
            string cachePath = null;
            var volumeCacheKey = new Tuple<long, long>(diskGroupNum, logicalPlatterNum);

            if (!_cachePaths.TryGetValue(volumeCacheKey, out cachePath))
            {
                // mountFunc may run more than once under a race, and the last result is stored.
                cachePath = _cachePaths.AddOrUpdate(volumeCacheKey,
                    (entry) =>   // Add value factory, which re-gets the cache in the event of a threading race
                    {
                        return mountFunc.Invoke();
                    },
                    (entry, oldVal) =>  // Update value factory, which re-gets the cache
                    {
                        return mountFunc.Invoke();
                    });
            }
            return cachePath;
        }

        public Encryption GetS3Encryption(IPMSessionContext context, long diskGroupNum, long bucketNum)
        {
            string kmsKeyID;
            var diskGroupCacheKey = new Tuple<long, long>(diskGroupNum, bucketNum);

            if (!_kmsKeys.TryGetValue(diskGroupCacheKey, out kmsKeyID))
            {
                kmsKeyID = GetS3EncryptionFromDB(context, diskGroupCacheKey);

                // Null becomes empty so that "no key" is cached and the database is not asked
                // again.
                if (StringUtils.IsNullOrEmpty(kmsKeyID))
                {
                    kmsKeyID = string.Empty;
                }

                _kmsKeys.TryAdd(diskGroupCacheKey, kmsKeyID);
            }

            if (StringUtils.IsNullOrEmpty(kmsKeyID))
            {
                // An empty key ID means no server-side encryption is requested.
                return new Encryption(Meldanix.ObjectStorage.EncryptionType.None);
            }

            return new Encryption(Meldanix.ObjectStorage.EncryptionType.AWSKMS, kmsKeyID);
        }
    }
}
