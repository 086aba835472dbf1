using System;
using System.Net;
using Meldanix.ObjectStorage;
using Xunit;

namespace Meldanix.Tests.Integrations
{
    /// <summary>
    /// The object storage library (part 133) as platter management's S3 disk groups reach it:
    /// ObjectStoreFactory.GetObjectStore with the provider's type, URL and keys, then the store's
    /// buckets and objects. A loopback listener stands for the S3 service.
    /// </summary>
    public class ObjectStorageTests
    {
        [Fact]
        public void TheStoreListsBucketsAndReportsAMissingObjectAsNotFound()
        {
            using (var s3 = new LoopbackServer(r =>
                r.Url.AbsolutePath == "/"
                    ? Tuple.Create(200, "<?xml version=\"1.0\" encoding=\"UTF-8\"?><ListAllMyBucketsResult xmlns=\"http://s3.amazonaws.com/doc/2006-03-01/\">" +
                        "<Owner><ID>o</ID><DisplayName>o</DisplayName></Owner><Buckets><Bucket><Name>disk-group-1</Name>" +
                        "<CreationDate>2026-01-02T03:04:05.000Z</CreationDate></Bucket></Buckets></ListAllMyBucketsResult>")
                    : Tuple.Create(404, "<?xml version=\"1.0\" encoding=\"UTF-8\"?><Error><Code>NoSuchKey</Code>" +
                        "<Message>The specified key does not exist.</Message><Key>v1/12.tif</Key></Error>")))
            {
                IObjectStore store = ObjectStoreFactory.GetObjectStore(ObjectStoreType.S3Minimum, s3.Url, "us-east-1", "access", "secret", true);

                var buckets = store.ListBuckets();
                Assert.True(buckets.IsSuccess, buckets.ErrorStr);
                Assert.Equal("disk-group-1", Assert.Single(buckets.Result).BucketName);

                var missing = store.GetBucket("disk-group-1").GetObject("v1/12.tif");
                Assert.Equal(ResultCode.ObjectNotFound, missing.ErrorCode);
                Assert.Equal(HttpStatusCode.NotFound, missing.HttpCode);
                Assert.StartsWith("GET /disk-group-1/v1/12.tif", s3.Received[1]);

                // A HEAD answers 404 with no body: the object is reported as absent, not as an error.
                var data = store.GetBucket("disk-group-1").GetObjectData("v1/12.tif");
                Assert.True(data.IsSuccess);
                Assert.False(data.Result.Exists);
            }
        }
    }
}
