/*
 * Gives the SDK's AmazonS3Client the IAmazonS3Compat interface, built from an access key, secret
 * key and configuration.
 */
using Amazon.S3;
using Amazon.S3.Util;
using System.Diagnostics.CodeAnalysis;

namespace Meldanix.ObjectStorage
{
    [ExcludeFromCodeCoverage]
    internal class AmazonS3ClientCompat : AmazonS3Client, IAmazonS3Compat
    {
        internal AmazonS3ClientCompat(string accessKey, string secretKey, AmazonS3Config config) : base(accessKey, secretKey, config) {}
    }
}
