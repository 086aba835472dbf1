/*
 * Reads and checks stored files for one S3 provider and bucket, with an optional local upload
 * cache rooted at CachePath. Reads try the cache first and fall back to the bucket: ReadFile and
 * ReadFileRange call ReadFromCache and open the bucket only when it returns null. Each bucket call
 * gets a fresh object store from the session factory and disposes it when done. The two
 * read-from-bucket methods are the exception: they hand the store to the returned S3ReadStream so
 * it lives as long as the stream. MountBucket and MountCache verify ID files against the install
 * ID and report a mismatch through an exception.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Meldanix.ObjectStorage;
using Meldanix.ObjectStorage.Data;
using Meldanix.PlatterManagement.DataObjects;
using Meldanix.PlatterManagement.DataAccess;
using Core = Meldanix.PlatterManagement.Core;
using Meldanix.PlatterManagement.Core.Streams;

namespace Meldanix.PlatterManagement.Core.StorageImpl.ObjectStorage
{
	using Meldanix.PlatterManagement.Dependencies;

	internal class S3Retrieval : IS3Retrieval
	{
		private S3Provider _providerData;
		private S3Bucket _bucketData;

		/// <summary>
		/// A null or empty cachePath turns the cache off for the whole object, because the
		/// provider, bucket and path are fixed after construction.
		/// </summary>
		public S3Retrieval(S3Provider providerData, S3Bucket bucketData, string cachePath)
		{
			_providerData = providerData;
			_bucketData = bucketData;
			CachePath = cachePath;
		}

        /// <summary>
        /// Example: CachePath "" gives false, so FileExistsInCache returns false and ReadFromCache
        /// returns null without touching the file system.
        /// </summary>
        public bool UseS3UploadCache => !string.IsNullOrEmpty(CachePath);

        public string CachePath { get; private set; }

		public void MountBucket(IPMSessionContext context)
		{
			try
			{
				// The store is disposed when the using block ends, whether verification passes or
				// throws.
				using (IObjectStore objstore = context.Factory.S3Storage.GetObjectStore(context, _providerData))
                {
                    IOStoreBucket bucket = objstore.GetBucket(_bucketData.Name);

                    context.Logger.LogMessage("Verifying ID File in \"{0}\" : \"{1}\"", bucket.Url, bucket.Name);

                    ISystemPropertiesPM systemProperties = context.Factory.GetSystemProperties();
                    // Any result other than OK, meaning the bucket's ID file does not match this
                    // install ID, provider number and bucket number, becomes an exception that
                    // names the bucket and the result code.
                    var result = context.Factory.S3Storage.GetIdFileManager().VerifyIdFile(bucket, systemProperties.InstallId, _bucketData.ProviderNum, _bucketData.Num);
					if (result != VerifyIdFileResult.OK)
					{
                        throw new Exception(string.Format("ID file on bucket: {0} #{1} verification failed. Result code: {2}", _bucketData.Name, _bucketData.Num, result));
                    }
				}
			}
			catch (Exception ex)
			{
				// The message is logged and the same exception is rethrown with its stack kept, so
				// callers still see the failure.
				context.Logger.LogMessage(ex.Message);
				throw;
			}
		}

		public void MountCache(IPMSessionContext context)
		{
            // With no cache path this does nothing, so mounting the cache is optional.
            if (UseS3UploadCache)
            {
                IS3UploadCache cache = context.Factory.S3Storage.GetS3UploadCache(CachePath);

                context.Logger.LogMessage("Verifying ID File for Upload Cache : \"{0}\"", CachePath);

                ISystemPropertiesPM systemProperties = context.Factory.GetSystemProperties();
                // Verifies the cache folder's ID file against this install's ID.
                cache.MountCache(systemProperties.InstallId);
            }
		}

		/// <summary>
		/// Check if file exists in cache, uses FileSystem implementation
		/// This API is meant for Modules and other simple clients that need to test for export file existence
		/// </summary>
		/// <param name="context"></param>
		/// <param name="relativePath"></param>
		/// <returns></returns>
		public bool FileExistsInCache(IPMSessionContext context, string relativePath)
		{
            if (UseS3UploadCache)
			{
                IS3UploadCache cache = context.Factory.S3Storage.GetS3UploadCache(CachePath);
                
				// Existence is a plain file-system check on CachePath combined with relativePath.
				if (cache.ExistsInCache(relativePath))
                {
                    if (context.Logger.IsFileLoggingActive)
					{
                        context.Logger.LogMessage("Found in Upload Cache {0}", cache.CachePath);
                    }

                    return true;
                }
            }

			return false;
		}

		/// <summary>
		/// Check if file exists in bucket. Uses an Object Storage API
		/// This API is meant for Modules and other simple clients that need to test for export file existance
		/// </summary>
		/// <param name="context"></param>
		/// <param name="relativePath"></param>
		/// <returns></returns>
		public bool FileExistsInBucket(IPMSessionContext context, string relativePath)
		{
            // The key is made by the same S3Key conversion that the read methods use, so a
            // relative path maps to the same object everywhere.
            string objectKey = S3Key.MakeKeyFromRelativePath(relativePath);
            using (IObjectStore objstore = context.Factory.S3Storage.GetObjectStore(context, _providerData))
            {
                IOStoreBucket iBucket = objstore.GetBucket(_bucketData.Name);
                IOStoreLogger logger = new LoggingAdapter(context.Logger);
                // Existence is probed with a metadata request, so the object body is never
                // downloaded.
                ObjectStoreResult<Dictionary<string, string>> result = iBucket.GetObjectMetadata(objectKey, logger);

                if (!result.IsSuccess)
                {
                    // ObjectNotFound is the expected negative answer and is not logged. Any other
                    // error is logged only when file logging is on. In both cases the method
                    // returns false rather than throwing.
                    if (result.ErrorCode != ResultCode.ObjectNotFound && context.Logger.IsFileLoggingActive)
                    {
                        string errmessage = string.Format("Error {0} accessing metadata for file \"{1}\" in bucket \"{2}\"", result.ErrorStr, objectKey, iBucket.Name);

                        context.Logger.LogMessage(errmessage);
                    }

                    return false;
                }
            }

			return true;
		}

		public bool FileExists(IPMSessionContext context, string relativePath)
        {
            // objectKey is used here only for the log line; both checks below take relativePath
            // and derive their own keys.
            string objectKey = S3Key.MakeKeyFromRelativePath(relativePath);
            if (context.Logger.IsFileLoggingActive)
			{
                context.Logger.LogMessage("Checking existence of {0}", objectKey);
            }

            // Check cached files
            if (UseS3UploadCache)
            {
                // A cache hit returns at once and never contacts the bucket.
                if (FileExistsInCache(context, relativePath))
                {
                    return true;
                }
            }

            // Check object
            return FileExistsInBucket(context, relativePath);
		}

        /// <summary>
        /// objectKey is used as given, not converted from a relative path. Unlike the existence
        /// checks, a failure throws PlatterManagementException carrying the store's error string.
        /// The store is disposed on both the success and the failure path.
        /// </summary>
        public Meldanix.ObjectStorage.Data.ObjectData GetObjectData(IPMSessionContext context, string objectKey)
        {
			using (IObjectStore objstore = context.Factory.S3Storage.GetObjectStore(context, _providerData))
			{
				IOStoreBucket iBucket = objstore.GetBucket(_bucketData.Name);
                IOStoreLogger logger = new LoggingAdapter(context.Logger);
                ObjectStoreResult<ObjectData> result = iBucket.GetObjectData(objectKey, logger);
                
				if (!result.IsSuccess)
                {
                    if (context.Logger.IsFileLoggingActive)
					{
                        string errmessage = "Error " + result.ErrorStr + " accessing info for file \"" + objectKey + "\" in bucket \"" + iBucket.Name + "\"";

                        context.Logger.LogMessage(errmessage);
                    }

                    throw new PlatterManagementException(result.ErrorStr);
                }

                return result.Result;
			}
        }

        /// <summary>
        /// Returns null both when the cache is off and when the file is missing, but logs only the
        /// missing-file case. The caller owns any stream that is returned.
        /// </summary>
        public Stream ReadFromCache(IPMSessionContext context, string relativePath)
		{
			// If using Upload Cache, and the file is present in the cache
			if (UseS3UploadCache)
			{
                Stream stream = context.Factory.S3Storage.GetS3UploadCache(CachePath).TryReadFromCache(relativePath);

				if (stream == null)
				{
					context.Logger.LogMessage("{0} not found in cache {1}", relativePath, CachePath);
				}

				return stream;
			}

			return null;
		}

        /// <summary>
        /// On success the store's lifetime passes to the returned S3ReadStream, so disposing that
        /// stream also releases the store. On any failure the object and the store are disposed
        /// here before the exception is rethrown.
        /// </summary>
        public Stream ReadFromBucket(IPMSessionContext context, string relativePath)
		{
            IObjectStore iObjectStore = null;
            IOStoreObject iObject = null;
            try
            {
                iObjectStore = context.Factory.S3Storage.GetObjectStore(context, _providerData);
                IOStoreBucket iBucket = iObjectStore.GetBucket(_bucketData.Name);
                IOStoreLogger logger = new LoggingAdapter(context.Logger);
                string objectKey = S3Key.MakeKeyFromRelativePath(relativePath);
                ObjectStoreResult<IOStoreObject> result = iBucket.GetObject(objectKey, logger);

                if (!result.IsSuccess)
                {
                    throw new PlatterManagementException(string.Format("Error {0} accessing file in bucket \"{1}\"", result.ErrorStr, iBucket.Name));
                }

                // The object is kept in a variable outside the try block so the catch block can
                // dispose it if Read fails.
                iObject = result.Result;
                ObjectStoreResult<Stream> readResult = iObject.Read(logger);

                if (!readResult.IsSuccess)
                {
                    throw new PlatterManagementException(string.Format("Error {0} reading file \"{1}\" in bucket \"{2}\"", readResult.ErrorStr, iObject.Key, iBucket.Name));
                }

                // Wrap the object store and the stream in the object so they can be disposed of at the same time.
                S3ReadStream returnStream = new S3ReadStream(readResult.Result, iObjectStore);
                iObjectStore = null;  // Setting to null so that the store will not be disposed in the catch block
                return returnStream;
            }
            catch (Exception)
            {
                // Disposal order is the object first, then the store, then the exception is
                // rethrown unchanged.
                if (iObject != null)
                {
                    iObject.Dispose();
                }
                if (iObjectStore != null)
                {
                    iObjectStore.Dispose();
                }
                throw;
            }
		}

        /// <summary>
        /// Unlike ReadFromBucket, this takes an object handle by key without a lookup call, so a
        /// missing object first shows up as a failed ReadRange.
        /// </summary>
        public Stream ReadRangeFromBucket(IPMSessionContext context, string relativePath, long offset, long length)
        {
            IObjectStore iObjectStore = null;
            IOStoreObject iObject = null;
            try
            {
                iObjectStore = context.Factory.S3Storage.GetObjectStore(context, _providerData);
                IOStoreBucket iBucket = iObjectStore.GetBucket(_bucketData.Name);
                IOStoreLogger logger = new LoggingAdapter(context.Logger);
                string objectKey = S3Key.MakeKeyFromRelativePath(relativePath);

                iObject = iBucket.GetIOStoreObject(objectKey);

                // The start and end range values are both inclusive, so the end is offset + length - 1
                long rangeBegin = offset;
                // Example: offset 100 and length 50 give range 100 to 149, which is 50 bytes. A
                // length of 0 gives rangeEnd = offset − 1.
                long rangeEnd = offset + length - 1;

                ObjectStoreResult<Stream> readResult = iObject.ReadRange(rangeBegin, rangeEnd, logger);

                if (!readResult.IsSuccess)
                {
                    throw new PlatterManagementException(string.Format("Error {0} reading file \"{1}\" in bucket \"{2}\"", readResult.ErrorStr, iObject.Key, iBucket.Name));
                }

                // Wrap the object store and the stream in the object so they can be disposed of at the same time.
                S3ReadStream returnStream = new S3ReadStream(readResult.Result, iObjectStore);
                iObjectStore = null;  // Setting to null so that the store will not be disposed in the catch block
                return returnStream;
            }
            catch (Exception)
            {
                if (iObject != null)
                {
                    iObject.Dispose();
                }
                if (iObjectStore != null)
                {
                    iObjectStore.Dispose();
                }
                throw;
            }
        }

        public Stream ReadFile(IPMSessionContext context, string relativePath)
        {
            Stream returnStream = ReadFromCache(context, relativePath);

            if (returnStream == null)
            {
                // ReadFromBucket either returns a stream or throws, so a cache miss never leads to
                // a null result.
                returnStream = ReadFromBucket(context, relativePath);             
            }

            return returnStream;
        }

        public Stream ReadFileRange(IPMSessionContext context, string relativePath, long offset, long length)
        {
            Stream returnStream = ReadFromCache(context, relativePath);

            // If using Upload Cache, and the file is present in the cache
            if (returnStream != null)
            {
                // The cached file holds the whole object, so the range is cut from the full local
                // stream. The bucket path asks the server for only those bytes.
                return new SubRangeReadStream(returnStream, offset, length, context.Factory.GetErrorViewerWriter());
            }

            return ReadRangeFromBucket(context, relativePath, offset, length);
        }
    }
}
