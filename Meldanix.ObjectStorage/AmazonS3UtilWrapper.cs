/*
 * Exposes the SDK's static bucket-existence check as one internal method that passes its arguments
 * straight through.
 */
using Amazon.S3;
using Amazon.S3.Util;

namespace Meldanix.ObjectStorage
{
    internal static class AmazonS3UtilWrapper
    {
        internal static bool DoesS3BucketExistV2(IAmazonS3 connection, string bucketName)
        {
            return AmazonS3Util.DoesS3BucketExistV2(connection, bucketName);
        }
    }
}
