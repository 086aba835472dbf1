namespace Meldanix.Common.Core
{
    /// <summary>
    /// The stored algorithm indicator of an S3 provider's keys (s3provider.cryptotype); Unknown
    /// marks keys stored without an initialization vector.
    /// </summary>
    public enum S3ProviderEncryptionType
    {
        Unknown = 0,
    }
}
