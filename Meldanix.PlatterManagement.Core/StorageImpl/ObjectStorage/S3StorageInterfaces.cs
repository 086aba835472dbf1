using Meldanix.ObjectStorage;
using Meldanix.ObjectStorage.Data;
using Meldanix.PlatterManagement.DataObjects;

namespace Meldanix.PlatterManagement.Core.StorageImpl.ObjectStorage
{
	/// <summary>
	/// Interface for S3 storage.  The file used to initializeS3 objects.  It is also handy for
	/// testing (it can be mocked up in unit tests).
	/// </summary>
	internal interface IS3Storage
	{
		/// <summary>
		/// Each member builds a new object-storage component, so unit tests can swap in mocks for
		/// any of them.
		/// </summary>
		LoggingAdapter GetLogging(IPMLogger logger);
		/// <summary>
		/// The uploader is bound to one disk group, bucket and platter; callers must not keep it,
		/// so request a new one for each use.
		/// </summary>
		IS3Uploader GetUploader(IPMSessionContext context, Diskgroup diskgroup, S3Bucket bucketData, DGPlatterID platter);
		/// <summary>
		/// Retrieval is tied to a single provider, bucket and local cache path; MountBucket and
		/// MountCache must be called on it before any read.
		/// </summary>
		IS3Retrieval GetRetrieval(IPMLogger logger, S3Provider providerData, S3Bucket bucketData, string cachePath);
        /// <summary>
        /// Returns a store for the provider as a whole, not for any one bucket.
        /// </summary>
        IObjectStore GetObjectStore(IPMSessionContext context, S3Provider providerData);
		IOStoreIdFileManager GetIdFileManager();
        /// <summary>
        /// The upload cache lives under cachePath; call MountCache on it with the install ID before
        /// any read or write.
        /// </summary>
        IS3UploadCache GetS3UploadCache(string cachePath);
	}

    /// <summary>
    /// Common interface for uploading to an S3 bucket.
    /// </summary>
    /// <remarks>
    /// Client code, do NOT retain instances of this.  See S3Storage (the implementation) for
    /// a brief description.
    /// </remarks>
    public interface IS3Uploader
    {
        /// <summary>
        /// Establishes the bucket connection info
        /// </summary>
        void MountBucket(IOStoreBucket bucket, long providerNum, long bucketNum);

        /// <summary>
        /// Uploads a file from the given stream to the S3 bucket
        /// </summary>
        /// <param name="source">Stream for the image</param>
        /// <param name="relativePath">directory-path relative to the server the client logged in to.</param>
        void UploadFile(System.IO.Stream source, string relativePath);
    }

    /// <summary>
    /// Interface for writing the bucket ID file and verifying its contents.
    /// </summary>
    public interface IOStoreIdFileManager
    {
        /// <summary>
        /// Creates the bucket id file, throws upon failure
        /// </summary>
        IOStoreObject CreateIdFile(IOStoreBucket bucket, Encryption bucketEncryption, OStoreIdFile idFile);

        /// <summary>
        /// Retrieves and parses the bucket ID file
        /// </summary>
        ObjectStoreResult<OStoreIdFile> GetIdFile(IOStoreBucket bucket);

        /// <summary>
        /// Verifies the ID file exists in the given now-mounted bucket
        /// </summary>
        VerifyIdFileResult VerifyIdFile(IOStoreBucket bucket, string installID, long providerNum, long bucketNum);

        /// <summary>
        /// Verifies the given bucket ID file
        /// </summary>
        VerifyIdFileResult VerifyIdFile(OStoreIdFile file, string installID, long providerNum, long bucketNum);

        /// <summary>
        /// Verifies the ID file exists in the given now-mounted bucket
        /// or creates it if not present.
        /// </summary>
        VerifyIdFileResult VerifyOrCreateIdFile(IOStoreBucket bucket, Encryption bucketEncryption, string installID, long providerNum, long bucketNum);
    }

    /// <summary>
    /// Reads objects from one bucket and from its local cache. The FileExists checks return a bool
    /// and do not throw when a file is missing.
    /// </summary>
    internal interface IS3Retrieval
    {
	    /// <summary>
	    /// Must run before FileExistsInBucket, GetObjectData or any bucket read, since those act on
	    /// the mounted bucket.
	    /// </summary>
	    void MountBucket(IPMSessionContext context);
	    
		/// <summary>
		/// Calls the iodo_mountcache function to mount the client-side cache
		/// </summary>
		void MountCache(IPMSessionContext context);

		/// <summary>
		/// Calls the ioperf_exists function to determine if a known-to-exist file is in the local cache
		/// </summary>
		/// <param name="context">For logging</param>
		/// <param name="relativePath">directory-path relative to the server the client logged in to.</param>
		/// <returns>true iff the file exists</returns>
		bool FileExistsInCache(IPMSessionContext context, string relativePath);

		/// <summary>
		/// Calls the ioo_exists function to determine if a known-to-exist file is in the mounted bucket
		/// </summary>
		/// <param name="context">For logging</param>
		/// <param name="relativePath">directory-path relative to the server the client logged in to.</param>
		/// <returns>true iff the file exists</returns>
		bool FileExistsInBucket(IPMSessionContext context, string relativePath);

        /// <summary>
        /// Calls the ioo_exists function to determine if a known-to-exist file is in the mounted bucket
        /// </summary>
        /// <param name="context">For logging</param>
        /// <param name="relativePath">directory-path relative to the server the client logged in to.</param>
        /// <returns>true iff the file exists</returns>
        bool FileExists(IPMSessionContext context, string relativePath);

		/// <summary>
		/// gets container data object for a specific object key
		/// </summary>
		ObjectData GetObjectData(IPMSessionContext context, string objectKey);

        /// <summary>
        /// Returns a read stream for an object in that mounted cache
        /// </summary>
        /// <param name="context">For logging</param>
        /// <param name="relativePath">directory-path relative to the server the client logged in to.</param>
        /// <returns>The read stream</returns>
        System.IO.Stream ReadFromCache(IPMSessionContext context, string relativePath);

        /// <summary>
        /// Reads an entire file from a mounted S3 bucket, verifies the ETag is a match.
        /// </summary>
        /// <param name="context">For logging</param>
        /// <param name="relativePath">directory-path relative to the server the client logged in to.</param>
        /// <returns>Stream of the object</returns>
        System.IO.Stream ReadFromBucket(IPMSessionContext context, string relativePath);

		/// <summary>
		/// Reads an entire file from a mounted S3 bucket, verifies the ETag is a match.
		/// </summary>
		/// <param name="context">For logging</param>
		/// <param name="relativePath">directory-path relative to the server the client logged in to.</param>
		/// <param name="offset">offset to retrieve object range</param>
		/// <param name="length">length of the object range retrieved</param>
		/// <returns>Stream of the object</returns>
		System.IO.Stream ReadRangeFromBucket(IPMSessionContext context, string relativePath, long offset, long length);

        /// <summary>
        /// Reads an entire file from a mounted S3 bucket, verifies the ETag is a match.
        /// </summary>
        /// <param name="context">For logging</param>
        /// <param name="relativePath">directory-path relative to the server the client logged in to.</param>
        /// <returns>Stream of the object</returns>
        System.IO.Stream ReadFile(IPMSessionContext context, string relativePath);

        /// <summary>
        /// Reads specific range of bytes of an object from a mounted S3 bucket, verifies the ETag is a match.
        /// </summary>
        /// <param name="context">For logging</param>
        /// <param name="relativePath">directory-path relative to the server the client logged in to.</param>
        /// <param name="offset">Specified off within the object to start reading from.</param>
        /// <param name="length">Specified lenght/amount of bytes to read from the object.</param>
        System.IO.Stream ReadFileRange(IPMSessionContext context, string relativePath, long offset, long length);
    }

    /// <summary>
    /// Outcome of checking a bucket ID file. Only OK is success, and each of the other values names
    /// the field that did not match.
    /// </summary>
    public enum VerifyIdFileResult
    {
        /// <summary>
        /// Zero is reserved for a failure to perform the check, so a default-initialized value
        /// never reads as OK.
        /// </summary>
        Error = 0,          // Error doing it
        OK = 1,             // OK
        /// <summary>
        /// An empty install ID also produces this value, never OK.
        /// </summary>
        InstallIdError = 2, // InstallId doesn't match or is empty
        /// <summary>
        /// These two cover an ID file written by a different provider or bucket number than the one
        /// expected.
        /// </summary>
        ProviderNumError = 3,
        BucketNumError = 4
    }
}
