/*
 * Builds the S3 objects the storage code uses: uploaders, retrievals, object stores configured
 * from provider data, ID file managers and upload caches over the shared file-system access.
 * Creating an uploader, a retrieval or an object store first logs the AWS SDK and ObjectStorage
 * assembly versions. A static flag limits this to once per process, and only while file logging is
 * active.
 */
using System;
using System.Reflection;
using Core = Meldanix.PlatterManagement.Core;
using Meldanix.ObjectStorage;
using Meldanix.PlatterManagement.DataObjects;

namespace Meldanix.PlatterManagement.Core.StorageImpl.ObjectStorage
{
	using Dependencies;
    using Logging;

    internal class S3Storage : IS3Storage
	{
		private IFileSystemAccess _fileSystemAccess;

		// Log AWS/ObjectStorage dependency version numbers just once per PM process
		private static bool _versionsLogged = false;

		public LoggingAdapter GetLogging(IPMLogger logger)
		{
			return new LoggingAdapter(logger);
		}

		internal S3Storage(IFileSystemAccess fileSystemAccess)
		{
			_fileSystemAccess = fileSystemAccess;
		}

		public IS3Uploader GetUploader(IPMSessionContext context, Diskgroup diskgroup, S3Bucket bucketData, DGPlatterID platter)
		{
			LogAssemblyVersions(context.Logger);
			return new CoreS3Uploader(context, diskgroup, bucketData, platter);
		}

		public IS3Retrieval GetRetrieval(IPMLogger logger, S3Provider providerData, S3Bucket bucketData, string cachePath)
		{
			LogAssemblyVersions(logger);
			return new S3Retrieval(providerData, bucketData, cachePath);
		}

		public IObjectStore GetObjectStore(IPMSessionContext context, S3Provider providerData)
		{
			LogAssemblyVersions(context.Logger);

			// Path-style addressing is forced unless the provider carries the UseVirtualHostStyle flag.
			bool forcePathStyle = !((S3ProviderFlags)providerData.Flags).HasFlag(S3ProviderFlags.UseVirtualHostStyle);

			IObjectStore s3Impl;
			s3Impl = ObjectStoreFactory.GetObjectStore(providerData.ProviderType,
													   providerData.AddressUrl,
													   providerData.Region,
													   providerData.GetAccessKey(context),
													   providerData.GetSecretKey(context),
													   forcePathStyle);

			// The system setting overrides the store's upload threshold only when it is non-empty.
			// For example, "104857600" sets 100 MB. Text that is not a number makes
			// Convert.ToInt64 throw.
			string multipartUploadThreshold = context.Factory.GetSystemSettings().GetPMS3MultipartUploadThreshold();

			if (multipartUploadThreshold.IsNotNullOrEmpty())
			{
				s3Impl.MultiPartUploadThreshold = Convert.ToInt64(multipartUploadThreshold);
			}

			return s3Impl;
		}

		public IOStoreIdFileManager GetIdFileManager()
		{
			return new OStoreIdFileManager();
		}

		public IS3UploadCache GetS3UploadCache(string cachePath)
		{
			// Each call builds a new cache object over the same file-system access.
			return new S3UploadCache(_fileSystemAccess, cachePath, new CacheIdFileManager(_fileSystemAccess));
		}

		private static void LogAssemblyVersions(IPMLogger logger)
		{
			// The flag is set only after logging has actually happened, so calls made while file
			// logging is off leave it false. A later call with logging on still writes the
			// versions.
			if (logger.IsFileLoggingActive && !_versionsLogged)
			{
				LogAssemblyVersion(logger, "AWSSDK.Core");
				LogAssemblyVersion(logger, "AWSSDK.S3");
				LogAssemblyVersion(logger, "ObjectStorage");
				_versionsLogged = true;
			}
		}

		private static void LogAssemblyVersion(IPMLogger logger, string assemblyName)
		{
			try
			{
				// A missing assembly makes Load throw, and the catch below logs it, so version
				// logging never stops an uploader, retrieval or object store from being created.
				Assembly assembly = Assembly.Load(assemblyName);
				if (assembly != null)
				{
					logger.LogMessage("{0}.dll version: {1}", assemblyName, assembly.GetName().Version);
				}
				else
				{
					logger.LogError("Cannot load {0}.dll", assemblyName);
				}
			}
			catch (Exception ex)
			{
				// Both a short message and the full exception are logged.
				logger.LogMessage("Error loading {0}.dll: {1}", assemblyName, ex.Message);
				logger.LogError(ex);
			}
		}
	}
}
