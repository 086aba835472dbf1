/*
 * Keeps an identity file under the key "OBID.file" in a local cache directory and checks that it
 * matches the caller's install ID. The file is XML-serialized CacheIdFile data holding the install
 * ID and a UTC creation time. Each public method wraps the cache path in a CacheLocation built on
 * the injected file-system access, then works through that bucket's GetObject and WriteObject.
 * VerifyOrCreateCacheIdFile writes a new file only when the lookup reports NoObjectFound, while
 * VerifyCacheIdFile treats a missing file as an error. Any other failure, or an install ID
 * mismatch, raises PlatterManagementException.
 */
using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using Meldanix.ObjectStorage;

namespace Meldanix.PlatterManagement.Core.StorageImpl.ObjectStorage
{
	public class CacheIdFileManager : ICacheIdFileManager
	{
		/// <summary>
		/// The key is joined to the cache path by CacheIdObject, so the file sits directly in the
		/// cache directory.
		/// </summary>
		private const string IdFileKey = "OBID.file";

		private IFileSystemAccess FileSystemAccess { get; }
		public CacheIdFileManager(IFileSystemAccess fileSystemAccess)
		{
			FileSystemAccess = fileSystemAccess;
		}

		public void VerifyOrCreateCacheIdFile(string cachePath, string installID)
		{
			// A blank or whitespace cachePath makes the CacheLocation constructor throw
			// ArgumentNullException before any check here runs.
			VerifyOrCreateCacheIdFile(new CacheLocation(cachePath, FileSystemAccess), installID);
		}

		public void VerifyCacheIdFile(string cachePath, string installID)
		{
			VerifyCacheIdFile(new CacheLocation(cachePath, FileSystemAccess), installID);
		}

		private static void VerifyOrCreateCacheIdFile(IOStoreBucket bucket, string installID)
		{
			if (bucket == null)
			{
				throw new PlatterManagementException("bucket is null");
			}
			if (installID == null)
			{
				throw new PlatterManagementException("installID is null");
			}

			// A missing object and a failed lookup are told apart by ErrorCode.
			// CacheLocation.GetObject returns NoObjectFound only when the file is absent, and
			// LocalNothingFound when the existence check throws.
			ObjectStoreResult<CacheIdFile> idFileResult = GetIdFile(bucket);
			if (!idFileResult.IsSuccess)
			{
				// Only the "absent" case creates a file, so an existing file that cannot be
				// reached is never overwritten.
				if (idFileResult.ErrorCode == ResultCode.NoObjectFound)
				{
					CacheIdFile idFile = new CacheIdFile()
					{
						InstallID = installID,
						CreationUTC = DateTime.UtcNow
					};
					// The new file is written but not read back or verified, because it was just
					// built from this installID.
					CreateCacheIdFile(bucket, idFile);
				}
				else
				{
					throw new PlatterManagementException(string.Format("Error {0} accessing ID File for bucket {1} in {2}", idFileResult.ErrorStr, bucket.Name, bucket.Url));
				}
			}
			else
			{
				VerifyIdFile(idFileResult.Result, installID);
			}
		}

		private static IOStoreObject CreateCacheIdFile(IOStoreBucket bucket, CacheIdFile idFile)
		{
			if (bucket == null)
			{
				throw new PlatterManagementException("bucket is null");
			}

			// MakeIdStream returns a stream rewound to position 0, so WriteObject copies the whole
			// XML document.
			ObjectStoreResult<IOStoreObject> result = bucket.WriteObject(IdFileKey, MakeIdStream(idFile));

			if (!result.IsSuccess)
			{
				throw new PlatterManagementException(string.Format("Error {0} creating ID File for bucket {1} in {2}", result.ErrorStr, bucket.Name, bucket.Url));
			}

			return result.Result;
		}

		private static ObjectStoreResult<CacheIdFile> GetIdFile(IOStoreBucket bucket)
		{
			if (bucket == null)
			{
				throw new PlatterManagementException("bucket is null");
			}

			ObjectStoreResult<IOStoreObject> result = bucket.GetObject(IdFileKey);
			if (!result.IsSuccess)
			{
				// Carries over only the error and HTTP codes, which is enough for the caller to
				// test for NoObjectFound. A failure while reading or deserializing an object that
				// was found throws instead of returning here.
				return new ObjectStoreResult<CacheIdFile>(result.ErrorCode, result.HttpCode);
			}
			return ObjectStoreResult<CacheIdFile>.Success(ReadIdFile(result.Result));
		}

		private static void VerifyCacheIdFile(IOStoreBucket bucket, string installID)
		{
			if (bucket == null)
			{
				throw new PlatterManagementException("bucket is null");
			}
			if (installID == null)
			{
				throw new PlatterManagementException("installID is null");
			}

			// Unlike VerifyOrCreateCacheIdFile, this path never creates the file, so a missing
			// file ends in an exception.
			ObjectStoreResult<IOStoreObject> result = bucket.GetObject(IdFileKey);

			if (!result.IsSuccess)
			{
				throw new PlatterManagementException(string.Format("Error {0} accessing ID File for bucket {1} in {2}", result.ErrorStr, bucket.Name, bucket.Url));
			}

			VerifyIdFile(ReadIdFile(result.Result), installID);
		}

		private static void VerifyIdFile(CacheIdFile file, string installID)
		{
			if (file == null)
			{
				throw new PlatterManagementException("file is null");
			}
			if (installID == null)
			{
				throw new PlatterManagementException("installID is null");
			}

			// The comparison ignores case under the current culture, so a stored "ABC1" matches an
			// expected "abc1".
			if (!file.InstallID.Equals(installID, StringComparison.CurrentCultureIgnoreCase))
			{
				throw new PlatterManagementException(string.Format("ID.file (InstallID): found \"{0}\" when expecting \"{1}\"", file.InstallID, installID));
			}
		}

		private static Stream MakeIdStream(CacheIdFile idFile)
		{
			MemoryStream stream = new MemoryStream();
			XmlSerializer writer = new XmlSerializer(typeof(CacheIdFile));
			writer.Serialize(stream, idFile);
			// Without rewinding, the stream would sit at its end after serialization and the copy
			// into the cache would write nothing.
			stream.Position = 0;
			return stream;
		}

		private static CacheIdFile ReadIdFile(IOStoreObject idObject)
		{
			if (idObject == null)
			{
				throw new PlatterManagementException("idObject is null");
			}

			ObjectStoreResult<Stream> result = idObject.Read();

			if (!result.IsSuccess)
			{
				throw new PlatterManagementException(string.Format("Error {0} accessing ID File stream for {1} in bucket {2} in {3}", result.ErrorStr, idObject.Key, idObject.Bucket.Name, idObject.Bucket.Url));
			}

			// The source stream and the reader are both disposed once deserialization returns or
			// throws. DtdProcessing.Ignore lets a document that carries a DOCTYPE still load,
			// where the default Prohibit setting would throw.
			using (Stream stream = result.Result)
			using (XmlReader reader = XmlReader.Create(stream, new XmlReaderSettings { DtdProcessing = DtdProcessing.Ignore }))
			{
				XmlSerializer readr = new XmlSerializer(typeof(CacheIdFile));
				return (CacheIdFile)readr.Deserialize(reader);
			}
		}
	}
}
