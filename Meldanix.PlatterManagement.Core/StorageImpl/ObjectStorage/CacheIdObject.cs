/*
 * Exposes one file in a local cache directory through the IOStoreObject interface, so callers can
 * treat it like an object-store object. Its path is the cache path joined with the key, computed
 * once when the object is built. Read opens that path through the injected file-system access. It
 * turns any exception into a LocalNothingFound error with HTTP code 0, and logs the message when a
 * logger is supplied.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Meldanix.ObjectStorage;
using Meldanix.ObjectStorage.Data;

namespace Meldanix.PlatterManagement.Core.StorageImpl.ObjectStorage
{
	internal class CacheIdObject : IOStoreObject, IDisposable
	{
		internal CacheIdObject(CacheLocation cache, string fileName, IFileSystemAccess fileSystemAccess)
		{
			Bucket = cache;
			Key = fileName;
			// FilePath is fixed here. A later change to the settable CacheLocation.CachePath does
			// not move this object.
			FilePath = BuildIdFilePath(cache.CachePath, fileName);
			FileSystemAccess = fileSystemAccess;
		}

		/// <summary>
		/// Builds its own CacheLocation, so a blank cachePath throws ArgumentNullException from
		/// that constructor.
		/// </summary>
		internal CacheIdObject(string cachePath, string fileName, IFileSystemAccess fileSystemAccess)
			: this(new CacheLocation(cachePath, fileSystemAccess), fileName, fileSystemAccess)
		{
		}

		private IFileSystemAccess FileSystemAccess { get; }

		public string FilePath { get; private set; }

		public IOStoreBucket Bucket { get; private set; }

		public string Key { get; private set; }

		public ObjectStoreResult<Dictionary<string, string>> GetObjectMetadata(IOStoreLogger logger = null)
		{
			throw new NotImplementedException("GetObjectMetadata");
		}

		public ObjectStoreResult<Stream> Read(IOStoreLogger logger = null)
		{
			try
			{
				// The caller owns the returned stream. ReadIdFile disposes it after deserializing.
				return ObjectStoreResult<Stream>.Success(FileSystemAccess.OpenFileForRead(FilePath));
			}
			catch (Exception ex)
			{
				if (logger != null)
				{
					logger.WriteError(ex.Message);
				}
				// No HTTP exchange takes place for a local file, so 0 is passed as the HTTP code.
				return ObjectStoreResult<Stream>.Error(ResultCode.LocalNothingFound, 0);
			}
		}

		internal static string BuildIdFilePath(string cachePath, string fileName)
		{
			// Path.Combine(@"D:\cache", "OBID.file") gives @"D:\cache\OBID.file". If fileName is
			// rooted, cachePath is dropped.
			return Path.Combine(cachePath, fileName);
		}

		public ObjectStoreResult<Stream> ReadRange(long start, long end, IOStoreLogger logger = null)
		{
			throw new NotImplementedException("ReadRange");
		}

		public void Dispose()
		{
		}

		public void ClearCachedData()
		{
		}

		public ObjectStoreResult<ObjectData> GetObjectData(IOStoreLogger logger = null)
		{
			throw new NotImplementedException("GetObjectData");
		}
	}
}
