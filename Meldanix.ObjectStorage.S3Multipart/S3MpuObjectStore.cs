/*
 * Describes an S3 store variant with multipart upload to the shared S3ObjectStore base: a display
 * name, a true multipart flag and seventeen operation names, which are the minimal variant's ten
 * plus the multipart calls and GetBucketEncryption.
 */
using Meldanix.ObjectStorage.S3Base;
using System.Collections.Generic;

// this ObjectStore implementation should not reference S3Minimum from S3Multipart
namespace Meldanix.ObjectStorage.S3Multipart
{
    internal class S3MpuObjectStore : S3ObjectStore
    {
        public override string Name
        {
            get
            {
                return "S3 Multipart Upload ObjectStore";
            }
        }
        public override bool SupportsMultipartUpload
        {
            get
            {
                return true;
            }
        }
        /// <summary>
        /// A new list is returned on every read, and the names are kept in alphabetical order like
        /// the minimal variant's list.
        /// </summary>
        public override List<string> SupportedAPIs
        {
            get
            {
                return new List<string> {
                    "AbortMultipartUpload",
                    "CompleteMultipartUpload",
                    "CopyObject",
                    "DeleteBucket",
                    "DeleteObject",
                    "GetBucketEncryption",
                    "GetBucketPolicy",
                    "GetObject",
                    "GetObjectMetadata",
                    "InitiateMultipartUpload",
                    "ListBuckets",
                    "ListMultipartUploads",
                    "ListObjects",
                    "ListParts",
                    "PutBucket",
                    "PutObject",
                    "UploadPart" };
            }
            
        }
    }
}
