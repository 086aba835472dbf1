using System;
using System.IO;
using System.Security.Cryptography;
using Meldanix.ObjectStorage;
using Core = Meldanix.PlatterManagement.Core;
using Meldanix.PlatterManagement.Core.Streams;
using Meldanix.PlatterManagement.Core.Utility;

namespace Meldanix.PlatterManagement.Core.StorageImpl.ObjectStorage
{
	/// <summary>
	/// Local folder holding files written before upload; cached files are marked read-only so no
	/// other thread overwrites them.
	/// </summary>
	internal class S3UploadCache : IS3UploadCache
	{
		private ICacheIdFileManager _cacheIdFileManager;
		private IFileSystemAccess _fileSystemAccess;

		public S3UploadCache(IFileSystemAccess fileSystemAccess, string cachePath, ICacheIdFileManager cacheIdFileManager)
		{
			CachePath = cachePath;
			_cacheIdFileManager = cacheIdFileManager;
			_fileSystemAccess = fileSystemAccess;
		}

		public string CachePath { get; private set; }

		public string GetFullFilePathInCache(string relativeFilePath)
		{
			return Paths.Combine(CachePath, relativeFilePath);
		}

		public void WriteToCache(string relativeFilePath, Stream source)
		{
			string destFilepath = GetFullFilePathInCache(relativeFilePath);
			string parentFolder = _fileSystemAccess.GetDirectoryName(destFilepath);

			// There is a race condition window where another thread could have created the directory
			// and any new files it is writing to the folder would appear like the new folder and the
			// files are read-only. We need to create the new folder with read and write permissions to close the gap.

			// CreateDirectory() does two things:
			//      1) Creates a directory with RW permissions, and returns immediately if the folder already exists.
			//      2) Creates any missing intermediate folders

			// For unsupported characters in paths, CreateDirectory() will throw an exception.
			// For names that are "nearly" illegal (such as containing trailing dots) CreateDirectory() may
			// silently strip out the these characters

			// We allow two attempts at getting the file created - if another thread happens to delete the
			// folder before we can open the file for write, a new exception would be thrown.
			for ( int attemptNum = 0; attemptNum < 2; attemptNum++ )
			{
				try
				{
					// Safe to call on an existing folder, new folder creation is RW
					_fileSystemAccess.CreateDirectory(parentFolder);

					// Copy the contents to the cache file
					using ( Stream wStream = _fileSystemAccess.OpenFileForWrite(destFilepath) )
					{
						// Copies from the source's current position; the caller must not have
						// consumed the stream already.
						source.CopyTo(wStream);
					}

					// Mark cached files ReadOnly.
					// Very important that no other threads can write over these files!
					_fileSystemAccess.SetAttributes(destFilepath, _fileSystemAccess.GetAttributes(destFilepath) | FileAttributes.ReadOnly);
				}
				catch ( DirectoryNotFoundException ex )
				{
					// A first DirectoryNotFoundException means the folder vanished between
					// creation and open, so the folder is created again and the write retried
					// once.
					if ( attemptNum == 1 )
						throw ex;

					continue;
				}

				// Reached only after a successful write, ending the retry loop.
				break;
			}
		}

		public Stream TryReadFromCache(string relativeFilePath)
		{
			try
			{
				return _fileSystemAccess.OpenFileForRead(GetFullFilePathInCache(relativeFilePath));
			}
			catch (Exception e) when (e is DirectoryNotFoundException || e is FileNotFoundException)
			{
				return null;
			}
		}

		public Stream ReadFromCache(string relativeFilePath)
		{
			// Unlike TryReadFromCache this throws when the file is missing; callers that can fall
			// back use the other method.
			return _fileSystemAccess.OpenFileForRead(GetFullFilePathInCache(relativeFilePath));
		}

		public bool ExistsInCache(string relativeFilePath)
		{
			return _fileSystemAccess.Exists(GetFullFilePathInCache(relativeFilePath));
		}

		/// <summary>
		/// Upload an item file from Upload Cache using the input bucket
		/// </summary>
		/// <param name="relativeFilePath"></param>
		/// <param name="bucket"></param>
		/// <param name="bucketEncryption"></param>
		/// <param name="logging"></param>
		/// <returns></returns>
		public IOStoreObject UploadFromCache(string relativeFilePath, IOStoreBucket bucket, Encryption bucketEncryption, IOStoreLogger logging)
		{
			using ( Stream fileStream = ReadFromCache(relativeFilePath) )
			{
				string key = S3Key.MakeKeyFromRelativePath(relativeFilePath);

				logging.WriteMessage("Attempting to upload file as \"{0}\"", key);

				// The true argument differs from the direct upload path, which passes false.
				ObjectStoreResult<IOStoreObject> result = bucket.UploadObject(key, fileStream, true, bucketEncryption, logging);

				if ( !result.IsSuccess )
				{
					throw new PlatterManagementException(string.Format("Error {0} uploading object \"{1}\" from cache {2}", result.ErrorStr, key, CachePath));
				}

				return result.Result;
			}
		}

		/// <summary>
		/// It is posible the cache file could be deleted (which leads to exceptions in this method)
		/// Treat FileNotFoundException as a signal to read from bucket
		/// </summary>
		/// <param name="relativeFilePath"></param>
		/// <param name="bucket"></param>
		/// <param name="logging"></param>
		/// <returns></returns>
		public Stream Read(string relativeFilePath, IOStoreBucket bucket, IOStoreLogger logging)
		{
			// If we have it in cache, return it. Retry to get from bucket if we can't find the file in cache
			if ( ExistsInCache(relativeFilePath) )
			{
				try
				{
					return ReadFromCache(relativeFilePath);
				}
				catch ( FileNotFoundException )
				{
					logging.WriteMessage("{0} not found in cache {1}", relativeFilePath, CachePath);
				}
			}

			string key = S3Key.MakeKeyFromRelativePath(relativeFilePath);
			ObjectStoreResult<IOStoreObject> objResult = bucket.GetObject(key, logging);

			if ( objResult.IsSuccess )
			{
				ObjectStoreResult<Stream> result = objResult.Result.Read(logging);

				if ( result.IsSuccess )
				{
					return result.Result;
				}
				else
				{
					throw new PlatterManagementException(string.Format("Error {0} accessing file \"{1}\" in bucket \"{2}\"", result.ErrorStr, key, bucket.Name));
				}
			}
			else
			{
				// This branch covers any object lookup failure, not only the ID file.
				throw new PlatterManagementException(string.Format("Error {0} accessing ID File in bucket \"{1}\"", objResult.ErrorStr, bucket.Name));
			}
		}

		public void DeleteFileFromCache(string relativeFilePath)
		{
			string destFilepath = GetFullFilePathInCache(relativeFilePath);
			
			// Need to remove the Readonly file attribute before deleting the file
			_fileSystemAccess.SetAttributes( destFilepath, _fileSystemAccess.GetAttributes(destFilepath) & ~FileAttributes.ReadOnly );
			_fileSystemAccess.Delete(GetFullFilePathInCache(relativeFilePath));
		}

		public long GetFileSizeInCache(string relativeFilePath)
		{
			return _fileSystemAccess.GetFileSize(GetFullFilePathInCache(relativeFilePath));
		}

		public void MountCache(string installID)
		{
			_cacheIdFileManager.VerifyCacheIdFile(CachePath, installID);
		}
	}
}
