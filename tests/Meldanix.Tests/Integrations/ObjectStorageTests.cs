/*
 * Gets an IObjectStore from ObjectStoreFactory pointed at a LoopbackServer that answers with fixed
 * S3-style XML, then checks how results are reported. The first test checks a bucket list, a
 * missing object read by GET and a missing object read by HEAD. The second test resumes a
 * multipart upload with one part already stored and checks the bytes sent in each remaining PUT.
 * The replies depend only on method, path and query, so a request the responder does not expect
 * still gets one of these answers.
 */
using System;
using System.IO;
using System.Linq;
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
            // The root path returns a bucket list, and any other path returns a 404 NoSuchKey
            // error body.
            using (var s3 = new LoopbackServer(r =>
                r.Url.AbsolutePath == "/"
                    ? Tuple.Create(200, "<?xml version=\"1.0\" encoding=\"UTF-8\"?><ListAllMyBucketsResult xmlns=\"http://s3.amazonaws.com/doc/2006-03-01/\">" +
                        "<Owner><ID>o</ID><DisplayName>o</DisplayName></Owner><Buckets><Bucket><Name>disk-group-1</Name>" +
                        "<CreationDate>2026-01-02T03:04:05.000Z</CreationDate></Bucket></Buckets></ListAllMyBucketsResult>")
                    : Tuple.Create(404, "<?xml version=\"1.0\" encoding=\"UTF-8\"?><Error><Code>NoSuchKey</Code>" +
                        "<Message>The specified key does not exist.</Message><Key>v1/12.tif</Key></Error>")))
            {
                // Arguments: store type, service URL, region, access key, secret key and a flag.
                IObjectStore store = ObjectStoreFactory.GetObjectStore(ObjectStoreType.S3Minimum, s3.Url, "us-east-1", "access", "secret", true);

                var buckets = store.ListBuckets();
                Assert.True(buckets.IsSuccess, buckets.ErrorStr);
                Assert.Equal("disk-group-1", Assert.Single(buckets.Result).BucketName);

                var missing = store.GetBucket("disk-group-1").GetObject("v1/12.tif");
                Assert.Equal(ResultCode.ObjectNotFound, missing.ErrorCode);
                Assert.Equal(HttpStatusCode.NotFound, missing.HttpCode);
                // Received[1] is the second request, since ListBuckets sent the first one; it
                // shows the GET used the bucket and key as the path.
                Assert.StartsWith("GET /disk-group-1/v1/12.tif", s3.Received[1]);

                // A HEAD answers 404 with no body: the object is reported as absent, not as an error.
                var data = store.GetBucket("disk-group-1").GetObjectData("v1/12.tif");
                // IsSuccess stays true; the absence shows only in Exists.
                Assert.True(data.IsSuccess);
                Assert.False(data.Result.Exists);
            }
        }

        [Fact]
        public void AResumedUploadSendsEachMissingPartFromItsOwnOffset()
        {
            // Part 1 (5 MB of X) is already stored; part 2 (Y) and the 100-byte tail (Z) are not.
            const int mb5 = 5 * 1024 * 1024;
            string path = Path.GetTempFileName();
            // The 10 MB plus 100 bytes of text fill three parts, and each letter shows which part
            // a byte was read from.
            File.WriteAllText(path, new string('X', mb5) + new string('Y', mb5) + new string('Z', 100));
            const string ns = " xmlns=\"http://s3.amazonaws.com/doc/2006-03-01/\"";
            try
            {
                // PUTs succeed. A query containing "uploads" lists an open upload u1 for the key.
                // Other GETs list part 1 as stored at full size, and every remaining request gets
                // the completion reply.
                using (var s3 = new LoopbackServer(r =>
                    r.HttpMethod == "PUT" ? Tuple.Create(200, "")
                    : r.Url.Query.Contains("uploads") ? Tuple.Create(200, "<ListMultipartUploadsResult" + ns + "><Bucket>b</Bucket>" +
                        "<Upload><Key>v1/13.tif</Key><UploadId>u1</UploadId></Upload></ListMultipartUploadsResult>")
                    : r.HttpMethod == "GET" ? Tuple.Create(200, "<ListPartsResult" + ns + "><Bucket>b</Bucket><Key>v1/13.tif</Key><UploadId>u1</UploadId>" +
                        "<IsTruncated>false</IsTruncated><Part><PartNumber>1</PartNumber><ETag>\"e1\"</ETag><Size>" + mb5 + "</Size></Part></ListPartsResult>")
                    : Tuple.Create(200, "<CompleteMultipartUploadResult" + ns + "><Bucket>b</Bucket><Key>v1/13.tif</Key><ETag>\"e\"</ETag></CompleteMultipartUploadResult>")))
                {
                    IObjectStore store = ObjectStoreFactory.GetObjectStore(ObjectStoreType.S3Multipart, s3.Url, "us-east-1", "access", "secret", true);
                    // Resuming finds upload u1 and its stored part 1, so only parts 2 and 3 should
                    // be sent.
                    var result = store.GetBucket("b").GetMultipartUploader().ResumeOrStartMultipartUpload("v1/13.tif", new Source(path));
                    Assert.True(result.IsSuccess, result.ErrorStr);

                    // Single fails if a part was sent twice or not at all.
                    string part2 = s3.Received.Single(x => x.StartsWith("PUT ") && x.Contains("partNumber=2"));
                    string part3 = s3.Received.Single(x => x.StartsWith("PUT ") && x.Contains("partNumber=3"));
                    Assert.True(part2.Contains("YYYY") && !part2.Contains("X"), "part 2 holds bytes from the wrong offset");
                    // Part 3 must hold only the 100-byte Z tail, read from offset 10 MB.
                    Assert.True(part3.Contains("ZZZZ") && !part3.Contains("X") && !part3.Contains("Y"), "part 3 holds bytes from the wrong offset");
                }
            }
            finally
            {
                // Deletes the temporary file even when an assertion fails.
                File.Delete(path);
            }
        }
    }
}
