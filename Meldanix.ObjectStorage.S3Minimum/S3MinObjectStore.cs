/*
 * Describes a minimal S3 store variant to the shared S3ObjectStore base: a display name, a false
 * multipart-upload flag and ten supported operation names, none of them multipart calls.
 */
using Meldanix.ObjectStorage.S3Base;
using System.Collections.Generic;

namespace Meldanix.ObjectStorage.S3Minimum
{
    internal class S3MinObjectStore : S3ObjectStore
    {
        public override string Name
        {
            get
            {
                return "S3 Minimum ObjectStore";
            }
        }
        public override bool SupportsMultipartUpload
        {
            get
            {
                return false;
            }
        }
        /// <summary>
        /// Each read builds a fresh list, so a caller that edits the returned list does not change
        /// what later reads return.
        /// </summary>
        public override List<string> SupportedAPIs
        {
            get
            {
                return new List<string> {
                    "CopyObject",
                    "DeleteBucket",
                    "DeleteObject",
                    "GetBucketPolicy",
                    "GetObject",
                    "GetObjectMetadata",
                    "ListBuckets",
                    "ListObjects",
                    "PutBucket",
                    "PutObject" };
            }
        }
    }
}
