/*
 * Presents a local cache directory as an IOStoreBucket, so code written against the object-store
 * interface can read and write files there. GetObject and WriteObject both build a CacheIdObject
 * for the key under CachePath and go through the injected file-system access. They report failures
 * as result codes rather than exceptions. Name and Url feed the error messages raised by
 * CacheIdFileManager.
 */
using System;
using System.Collections.Generic;
using Meldanix.ObjectStorage;
using Meldanix.ObjectStorage.Data;
using System.IO;
using System.Net;

namespace Meldanix.PlatterManagement.Core.StorageImpl.ObjectStorage
{
	internal class CacheLocation : IOStoreBucket
	{
		internal CacheLocation(string cachePath, IFileSystemAccess fileSystemAccess)
		{
			// Whitespace-only paths are rejected as well: "  " throws ArgumentNullException even
			// though it is not null.
			if (string.IsNullOrWhiteSpace(cachePath))
			{
				throw new ArgumentNullException("cachePath", "Cache Path cannot be empty.");
			}
			FileSystemAccess = fileSystemAccess;
			CachePath = cachePath;
		}

		/// <summary>
		/// The path has a public setter. Objects created earlier keep the FilePath they computed at
		/// construction.
		/// </summary>
		public string CachePath { get; set; }

		private IFileSystemAccess FileSystemAccess { get; }

		public IObjectStore ObjectStore
		{
			get { throw new NotImplementedException("ObjectStore"); }
		}

		public string Name
		{
			// Every cache location reports this same label, so error messages tell caches apart by
			// Url.
			get { return "Upload Cache"; }
		}

		public string Url
		{
			// The directory path doubles as the bucket URL, so error text from CacheIdFileManager
			// shows the cache directory.
			get { return CachePath; }
		}

		public ObjectStoreResult<bool> CanAccess()
		{
			throw new NotImplementedException("CanAccess");
		}

		public ObjectStoreResult<IOStoreObject> CopyObject(
			string key,
			IOStoreBucket destinationBucket,
			IOStoreLogger logger = null)
		{
			throw new NotImplementedException("CopyObject");
		}

		public ObjectStoreResult<IOStoreObject> CopyObject(
			string key,
			string destinationBucket,
			IOStoreLogger logger = null)
		{
			throw new NotImplementedException("CopyObject");
		}

		public ObjectStoreResult DeleteObject(string key, IOStoreLogger logger = null)
		{
			throw new NotImplementedException("DeleteObject");
		}

		public ObjectStoreResult<Meldanix.ObjectStorage.EncryptionType> GetEncryptionType(IOStoreLogger logger = null)
		{
			throw new NotImplementedException();
		}

		public IOStoreObject GetIOStoreObject(string key)
		{
			throw new NotImplementedException("GetIOStoreObject");
		}

		public IOStoreMultipartUploader GetMultipartUploader()
		{
			throw new NotImplementedException();
		}

		public ObjectStoreResult<IOStoreObject> GetObject(string key, IOStoreLogger logger = null)
		{
			try
			{
				CacheIdObject obj = new CacheIdObject(CachePath, key, FileSystemAccess);

				// The file is only tested for existence here. The returned object opens it later
				// in Read, so a file removed in between shows up as a Read failure.
				if (FileSystemAccess.Exists(obj.FilePath))
				{
					return ObjectStoreResult<IOStoreObject>.Success(obj);
				}
				// Absence maps to NoObjectFound with 404. VerifyOrCreateCacheIdFile treats that
				// code as the signal to create the ID file.
				return ObjectStoreResult<IOStoreObject>.Error(ResultCode.NoObjectFound, HttpStatusCode.NotFound);
			}
			catch (Exception ex)
			{
				if (logger != null)
				{
					logger.WriteError(ex.Message);
				}
				// Any exception, including one from the existence check, becomes
				// LocalNothingFound. CacheIdFileManager treats this as a hard error, not as a
				// missing file.
				return ObjectStoreResult<IOStoreObject>.Error(ResultCode.LocalNothingFound, 0);
			}
		}

		public ObjectStoreResult<Dictionary<string, string>> GetObjectMetadata(
			string key,
			IOStoreLogger logger = null)
		{
			throw new NotImplementedException("GetObjectMetadata");
		}

		public ObjectStoreResult<string> GetPolicy(IOStoreLogger logger = null)
		{
			throw new NotImplementedException("GetPolicy");
		}

		public ObjectStoreResult<bool> Head(IOStoreLogger logger = null)
		{
			throw new NotImplementedException("Head");
		}

		public ObjectStoreResult<List<ObjectData>> ListObjects(string keyPrefix, IOStoreLogger logger = null)
		{
			throw new NotImplementedException("ListObjects");
		}

		public ObjectStoreResult<Tuple<List<ObjectData>, bool>> ListObjects(
			string keyPrefix,
			string keyMarker,
			int maxEntries = 1000,
			IOStoreLogger logger = null)
		{
			throw new NotImplementedException("ListObjects");
		}

		public ObjectStoreResult<IOStoreObject> UploadObject(
			string key,
			Source source,
			bool resumable,
			Encryption encryption = null,
			IOStoreLogger logger = null)
		{
			throw new NotImplementedException("UploadObject");
		}

		public ObjectStoreResult<IOStoreObject> WriteObject(
			string key, 
			Source source, 
			Encryption encryption = null, 
			IOStoreLogger logger = null)
		{
			try
			{
				CacheIdObject obj = new CacheIdObject(CachePath, key, FileSystemAccess);

				// Creating the directory first lets the first write into a brand-new cache path
				// succeed.
				FileSystemAccess.CreateDirectory(CachePath);
				// The source wrapper and the target file are both disposed after the copy, whether
				// it completes or throws.
				using (LocalStream localSource = new LocalStream(source))
				using (Stream s = FileSystemAccess.OpenFileForWrite(obj.FilePath))
				{
					localSource.CopyTo(s);
				}
				return ObjectStoreResult<IOStoreObject>.Success(obj);
			}
			catch (Exception ex)
			{
				if (logger != null)
				{
					logger.WriteError(ex.Message);
				}
				// Write failures of every kind return LocalNothingFound with code 0.
				// CreateCacheIdFile turns that into a PlatterManagementException.
				return ObjectStoreResult<IOStoreObject>.Error(ResultCode.LocalNothingFound, 0);
			}
		}

		public ObjectStoreResult<ObjectData> GetObjectData(string key, IOStoreLogger logger = null)
		{
			throw new NotImplementedException("GetObjectData");
		}
	}
}
