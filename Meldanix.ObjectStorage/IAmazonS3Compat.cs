using Amazon.S3;

namespace Meldanix.ObjectStorage
{
    /// <summary>
    /// The S3 client an object store talks to: the SDK client, or a fake one a test injects.
    /// </summary>
    internal interface IAmazonS3Compat : IAmazonS3
    {
    }
}
