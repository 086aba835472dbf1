namespace Meldanix.PlatterManagement.Core.StorageImpl.ObjectStorage
{
    /// <summary>
    /// Defines operations for an S3 cache id file
    /// </summary>
    public interface ICacheIdFileManager
    {
        /// <summary>
        /// Verifies the ID file exists and matches the expected values
        /// </summary>
        /// <param name="cachePath">root path of the S3 cache structure</param>
        /// <param name="installID">Install ID to match</param>
        /// <throws>CacheIdFileException - if OK is false</throws>
        void VerifyCacheIdFile(string cachePath, string installID);

        /// <summary>
        /// Verifies the ID file exists and matches the expected values or
        /// creates it if it's not present.
        /// </summary>
        /// <param name="cachePath">root path of the S3 cache structure</param>
        /// <param name="installID">Install ID to match or write</param>
        /// <throws>CacheIdFileException - if OK is false</throws>
        void VerifyOrCreateCacheIdFile(string cachePath, string installID);
    }
}
