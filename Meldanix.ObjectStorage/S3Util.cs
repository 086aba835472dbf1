/*
 * Holds two S3 helpers. The first checks whether a bucket exists by sending a presigned HEAD
 * request over HttpWebRequest instead of an SDK call. The second turns an SDK metadata collection
 * into a plain dictionary with the user-metadata prefix removed.
 */
using Amazon.S3;
using Amazon.S3.Model;
using System;
using System.Collections.Generic;
using System.Net;

namespace Meldanix.ObjectStorage
{
    internal static class S3Util
    {
        internal static ObjectStoreResult<bool> HeadBucket(IAmazonS3 client, string bucketName, IOStoreLogger logger = null)
        {
            var presignedRequest = new GetPreSignedUrlRequest();
            presignedRequest.BucketName = bucketName;
            // The URL stays valid for one day from the client's clock-corrected time, which is
            // converted to local time before it is set.
            presignedRequest.Expires = client.Config.CorrectedUtcNow.ToLocalTime().AddDays(1);
            presignedRequest.Verb = HttpVerb.HEAD;
            presignedRequest.Protocol = Protocol.HTTP;

            var presignedUril = client.GetPreSignedURL(presignedRequest);
            var httpRequest = WebRequest.Create(new Uri(presignedUril)) as HttpWebRequest;
            httpRequest.Method = "HEAD";

            try
            {
                logger?.WriteMessage("HeadBucket {0}", bucketName);
                // Begin and End are called back to back, so the call blocks until the response
                // arrives; a successful response yields true with its status code.
                var result = httpRequest.BeginGetResponse(null, null);
                using (var response = httpRequest.EndGetResponse(result) as HttpWebResponse)
                {
                    return ObjectStoreResultT.Success(response.StatusCode, true);
                }
            }
            catch (WebException ex)
            {
                using (var errorResponse = ex.Response as HttpWebResponse)
                {
                    // respond with a 404 (Not Found) if the bucket does not exist
                    if (errorResponse != null && errorResponse.StatusCode == HttpStatusCode.NotFound)
                    {
                        logger?.WriteMessage("Bucket \"{0}\" not found", bucketName);
                        return ObjectStoreResultT.Success(errorResponse.StatusCode, false);
                    }

                    logger?.WriteError("WebException: {0}", ex.Message);
                    logger?.WriteError("  Status = {0}", ex.Status.ToString());
                    if (errorResponse != null)
                        logger?.WriteError("  StatusCode = {0} {1}",
                                     (int)errorResponse.StatusCode,
                                     errorResponse.StatusCode.ToString());
                    if (ex.InnerException != null)
                        logger?.WriteError("  InnerException = {0}", ex.InnerException.Message);

                    // Other HTTP failures become an Error result with the response status, or with
                    // 0 when no response was received, as on a timeout.
                    return ObjectStoreResult<bool>.Error(ResultCode.Error,
                        errorResponse != null ? errorResponse.StatusCode : default(HttpStatusCode));
                }
            }
            catch (Exception ex)
            {
                logger?.WriteError("Exception: {0}", ex.Message);
                // Exceptions other than WebException are logged and rethrown unchanged.
                throw;
            }
        }

        internal static Dictionary<string, string> ConvertMetadata(MetadataCollection s3metadata)
        {
            var dictionary = new Dictionary<string, string>();
            foreach (var key in s3metadata.Keys)
            {
                // The 11 characters stripped are the length of "x-amz-meta-", so
                // "x-amz-meta-author" becomes "author". Other keys are kept as they are, and Add
                // throws if two keys end up with the same name.
                var newKey = key.StartsWith("x-amz-meta-") ? key.Substring(11) : key;
                dictionary.Add(newKey, s3metadata[key]);
            }
            return dictionary;
        }
    }
}
