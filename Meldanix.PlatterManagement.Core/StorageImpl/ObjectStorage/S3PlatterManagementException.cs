namespace Meldanix.PlatterManagement.Core.StorageImpl.ObjectStorage
{
    /// <summary>
    /// This special exception type for S3/Object Storage exceptions holds in HTTP status codes that may be returned by clients
    /// </summary>
    /// <remarks>CurrentVersion: 14.1.0</remarks>
    public class S3PlatterManagementException : PlatterManagementException
    {
        /// <summary>
        /// The HTTP status code from the object store is kept for callers; results that have one
        /// always pass it in.
        /// </summary>
        public S3PlatterManagementException(string msg, int httpStatusCode) : base(msg)
        {
            HttpStatusCode = httpStatusCode;
        }

        public int HttpStatusCode { get; private set; }
    }
}
