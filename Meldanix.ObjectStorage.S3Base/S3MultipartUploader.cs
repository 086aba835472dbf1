/*
 * Runs S3 multipart uploads for one bucket. A fresh upload has three steps: initiate to get an
 * upload ID, send the source in fixed-size parts while collecting each part's number and ETag,
 * then complete with that list. A failed step aborts the upload unless the caller asked for
 * resumability. Resuming looks up an existing upload for the key and lists its stored parts. It
 * then sends only the missing full parts plus the final partial part, and completes. Every request
 * uses the bucket's name and its store connection. Each public operation passes exceptions to
 * ErrorHandling.HandleException and returns its result, or rethrows when that result is null.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using Amazon.S3;
using Amazon.S3.Model;
using Meldanix.ObjectStorage.Data;

namespace Meldanix.ObjectStorage.S3Base
{
    internal class S3MultipartUploader : IOStoreMultipartUploader
    {
        /// <summary>
        /// Floor for the part size that a resume reads back from stored parts. It is 5 * 1024 *
        /// 1024 = 5,242,880 bytes, which matches the S3 minimum for every part except the last.
        /// </summary>
        private const int MinimumPartSize = 5 * 1024 * 1024; // 5MB

        /// <summary>
        /// Fresh uploads cut the stream into parts of this size. A later resume takes its part size
        /// from the first stored part, so the offsets it computes only line up if the parts were
        /// cut this way.
        /// </summary>
        internal const int PartSize = 5 * 1024 * 1024; // 5MB

        #region Fields

        /// <summary>
        /// Only the bucket is stored; the name and the connection are read through it on every
        /// call.
        /// </summary>
        internal S3MultipartUploader(S3Bucket bucket)
        {
            Bucket = bucket;
        }

        #endregion

        #region Properties

        internal S3Bucket Bucket { get; private set; }

        private string Name { get { return Bucket.Name; } }

        private S3ObjectStore S3ObjectStore
        {
            get { return Bucket.S3ObjectStore; }
        }

        #endregion

        #region Public methods

        /// <summary>
        /// The resumable flag only decides whether a failed upload is aborted or left on the server
        /// for ResumeOrStartMultipartUpload to pick up.
        /// </summary>
        public ObjectStoreResult<IOStoreObject> UploadObjectInParts(string key, Source source, bool resumable, Encryption encryption = null, IOStoreLogger logger = null)
        {
            return UploadObjectInPartsNoSeek(key, source, resumable, encryption, logger);
        }

        /// <summary>
        /// The order initiate, upload parts, complete is required because the part uploads and the
        /// completion both need the upload ID returned by initiate. The LocalStream wrapper is
        /// disposed when the method returns, including on early error returns. The result of any
        /// abort call is ignored, so the caller sees the error from the failing step.
        /// </summary>
        private ObjectStoreResult<IOStoreObject> UploadObjectInPartsNoSeek(string key, Source source, bool resumable, Encryption encryption = null, IOStoreLogger logger = null)
        {
            using (var stream = new LocalStream(source))
            {
                var initiateResult = InitiateMultipartUpload(key, encryption, logger);
                if (!initiateResult.IsSuccess) { return initiateResult.CopyError<IOStoreObject>(); }

                var uploadID = initiateResult.Result;

                var uploadAllPartsResult = UploadAllParts(key, uploadID, stream, logger);
                if (!uploadAllPartsResult.IsSuccess)
                {
                    // Keeping the upload when resumable leaves its stored parts on the server so
                    // that a later resume can reuse them instead of sending them again.
                    if (!resumable) AbortMultipartUpload(key, uploadID);
                    return uploadAllPartsResult.CopyError<IOStoreObject>();
                }

                var completeResult = CompleteMultipartUpload(key, uploadID, uploadAllPartsResult.Result, logger);
                if (!completeResult.IsSuccess)
                {
                    if (!resumable) AbortMultipartUpload(key, uploadID);
                    return completeResult.CopyError<IOStoreObject>();
                }

                return completeResult;
            }
        }

        /// <summary>
        /// StreamDivider yields PartSize chunks, and each one is uploaded in the order it arrives.
        /// The first failed part ends the loop and returns its error; ETags collected up to that
        /// point are dropped. On success the list pairs each divider part number with its ETag,
        /// ready for CompleteMultipartUpload.
        /// </summary>
        private ObjectStoreResult<List<PartETagData>> UploadAllParts(string key, string uploadID, Stream source, IOStoreLogger logger = null)
        {
            if (logger != null)
            {
                logger.WriteMessage("UploadAllParts {0} : {1} in {2}", key, uploadID, Name);
            }

            var divider = new StreamDivider(source, PartSize);
            var partETags = new List<PartETagData>();
            foreach (var part in divider.DivideStreamIntoParts())
            {
                // Disposing each part here also covers the early return when an upload fails.
                using (part)
                {
                    var uploadPartResult = UploadPart(key, uploadID, part.PartNum, part.Length, part.Stream, logger);
                    if (!uploadPartResult.IsSuccess) { return uploadPartResult.CopyError<List<PartETagData>>(); }

                    partETags.Add(new PartETagData { PartNumber = part.PartNum, ETag = uploadPartResult.Result });
                }
            }

            return ObjectStoreResultT.Success(partETags);
        }

        /// <summary>
        /// Reuses a pending upload for this key when it has at least one stored part. When the
        /// upload exists but has no parts, it is aborted and a new upload is started. When there is
        /// no upload, a new one is started. Both fresh paths pass resumable = true, so a failure
        /// leaves the upload in place for the next call.
        /// </summary>
        public ObjectStoreResult<IOStoreObject> ResumeOrStartMultipartUpload(string key, Source source,
            Encryption encryption = null, IOStoreLogger logger = null)
        {
            try
            {
                if (logger != null)
                {
                    logger.WriteMessage("ResumeOrStartMultipartUpload {0} in {1}", key, Name);
                }

                var findUploadResult = FindMultipartUploadForKey(key, logger);
                if (!findUploadResult.IsSuccess) { return findUploadResult.CopyError<IOStoreObject>(); }

                // The lookup matches by prefix, so the upload it finds can belong to a longer key
                // such as "report.csv.bak" when looking for "report.csv". Requiring an exact key
                // match keeps such an upload from being resumed under the wrong key.
                if (findUploadResult.Result != null && findUploadResult.Result.Key == key)
                {
                    if (logger != null)
                    {
                        logger.WriteMessage(
                            "Found previously existing multipart upload {0} for {1} in {2}",
                            findUploadResult.Result.UploadId,
                            key,
                            Name);
                    }

                    var alreadyUploadedParts = ListAllParts(key, findUploadResult.Result.UploadId, logger);
                    // Resuming needs at least one listed part, because ResumeMultipartUpload reads
                    // its part size from the first entry.
                    if (alreadyUploadedParts.Result.Count > 0)
                    {
                        return ResumeMultipartUpload(key, findUploadResult.Result.UploadId, source, alreadyUploadedParts.Result, logger);
                    }

                    //it is possible for 0 parts to be uploaded to S3 yet the multipart upload still exists
                    //  in this scenario, cancel the upload and start a new one, as the resume logic can't handle 0 parts
                    if (logger != null)
                    {
                        logger.WriteMessage("Multipart upload {0} has 0 parts. Aborting and restarting.", findUploadResult.Result.UploadId);
                    }
                    AbortMultipartUpload(key, findUploadResult.Result.UploadId, logger);
                    return UploadObjectInParts(key, source, true, encryption, logger);
                }
                else
                {
                    // No upload exists for this exact key, so a new one is started.
                    return UploadObjectInParts(key, source, true, encryption, logger);
                }
            }
            catch (Exception ex)
            {
                var result = ErrorHandling.HandleException(ex, logger, "ResumeOrStartMultipartUpload");
                if (result != null) { return result.CopyError<IOStoreObject>(); }
                throw;
            }
        }

        /// <summary>
        /// Part size is the first stored part's size, raised to at least 5,242,880 bytes. The
        /// source must be seekable and must report its Length. Full parts are walked in order from
        /// 1 to n. A part already on the server reuses its ETag and the stream is moved past it; a
        /// missing part is uploaded from the current position. The trailing partial part is always
        /// sent. Example with partSize 5 MiB, a 12 MiB source and only part 1 stored: part 1 is
        /// skipped and the position moves to 5 MiB. Part 2 is then uploaded from 5 MiB, and the
        /// remaining 2 MiB is sent as part 3.
        /// </summary>
        public ObjectStoreResult<IOStoreObject> ResumeMultipartUpload(
            string key, string uploadId,
            Source source,
            List<UploadedPartData> alreadyUploaded,
            IOStoreLogger logger = null)
        {
            try
            {
                if (logger != null)
                {
                    logger.WriteMessage("ResumeMultipartUpload {0} : {1} in {2}", key, uploadId, Name);
                }

                // For example, a stored first part of 5,242,880 bytes gives 5,242,880, and any
                // smaller reported size is raised to that floor.
                var partSize = Math.Max(alreadyUploaded[0].Size, MinimumPartSize);

                using (var stream = new LocalStream(source))
                {
                    var length = stream.Length;
                    // Integer division drops the remainder: 12 MiB / 5 MiB gives 2 full parts.
                    var fullParts = (int)(length / partSize);
                    var partETags = new List<PartETagData>();
                    for (int i = 0; i < fullParts; i++)
                    {
                        int partNumber = i + 1;
                        var alreadyUploadedPart = alreadyUploaded.FirstOrDefault(x => x.PartNumber == partNumber);
                        if (alreadyUploadedPart == null)
                        {
                            // This relies on the upload consuming exactly partSize bytes from the
                            // stream, so that the next part starts on its boundary.
                            var uploadPartResult = UploadPart(key, uploadId, partNumber, partSize, stream, logger);
                            if (!uploadPartResult.IsSuccess) { return uploadPartResult.CopyError<IOStoreObject>(); }

                            partETags.Add(new PartETagData { PartNumber = partNumber, ETag = uploadPartResult.Result });
                        }
                        else
                        {
                            partETags.Add(new PartETagData { PartNumber = partNumber, ETag = alreadyUploadedPart.ETag });
                            // Skipping forward keeps the stream aligned with part boundaries.
                            // Without it, the next missing part would be read from the wrong
                            // offset.
                            stream.Position += partSize;
                        }
                    }

                    // For example, 12 MiB - 2 * 5 MiB = 2 MiB. When the length is an exact
                    // multiple of the part size, this is 0 and no extra part is sent.
                    var partialPartSize = length - (fullParts * partSize);
                    if (partialPartSize > 0)
                    {
                        int lastPartNumber = fullParts + 1;
                        var uploadPartResult = UploadPart(key, uploadId, lastPartNumber, partialPartSize, stream, logger);
                        if (!uploadPartResult.IsSuccess) { return uploadPartResult.CopyError<IOStoreObject>(); }

                        partETags.Add(new PartETagData {PartNumber = lastPartNumber, ETag = uploadPartResult.Result});
                    }

                    // The ETag list is in ascending part order because it was built from 1 to n.
                    return CompleteMultipartUpload(key, uploadId, partETags, logger);
                }
            }
            catch (Exception ex)
            {
                var result = ErrorHandling.HandleException(ex, logger, "ResumeMultipartUpload");
                if (result != null) { return result.CopyError<IOStoreObject>(); }
                throw;
            }
        }

        /// <summary>
        /// Server-side encryption can only be requested here, when the upload is created; part
        /// uploads carry no encryption settings. AWSKMS sets the KMS method and the key id.
        /// ServerAES256 sets AES256. Any other type adds no encryption setting. On success the
        /// result holds the upload ID that every later call needs.
        /// </summary>
        public ObjectStoreResult<string> InitiateMultipartUpload(string key, Encryption encryption = null, IOStoreLogger logger = null)
        {
            try
            {
                if (logger != null)
                {
                    logger.WriteMessage("InitiateMultipartUpload for {0} in {1}", key, Name);
                }
                var request = new InitiateMultipartUploadRequest()
                {
                    BucketName = Name,
                    Key = key
                };

                if (encryption != null)
                {
                    // The KMS key id is copied as given, with no check made here.
                    if (encryption.Type == EncryptionType.AWSKMS)
                    {
                        request.ServerSideEncryptionMethod = ServerSideEncryptionMethod.AWSKMS;
                        request.ServerSideEncryptionKeyManagementServiceKeyId = encryption.KeyManagementServiceKeyId;
                    }
                    else if (encryption.Type == EncryptionType.ServerAES256)
                    {
                        request.ServerSideEncryptionMethod = ServerSideEncryptionMethod.AES256;
                    }
                }

                var response = S3ObjectStore.Connection.InitiateMultipartUpload(request);
                return ObjectStoreResultT.Success(response.HttpStatusCode, response.UploadId);
            }
            catch (Exception ex)
            {
                var result = ErrorHandling.HandleException(ex, logger, "InitiateMultipartUpload");
                if (result != null) { return result.CopyError<string>(); }
                throw;
            }
        }

        /// <summary>
        /// This overload wraps the Source in a LocalStream for the duration of the request and
        /// disposes it afterwards. The result holds the part's ETag, which must be kept for
        /// completion.
        /// </summary>
        public ObjectStoreResult<string> UploadPart(string key, string uploadId, int partNumber, long partSize, Source source, IOStoreLogger logger = null)
        {
            try
            {
                if (logger != null)
                {
                    logger.WriteMessage("UploadPart for part {0} of {1} ({2}) in {3}", partNumber, uploadId, key, Name);
                }

                using (var stream = new LocalStream(source))
                {
                    var request = new UploadPartRequest()
                    {
                        BucketName = Name,
                        Key = key,
                        UploadId = uploadId,
                        PartNumber = partNumber,
                        InputStream = stream,
                        PartSize = partSize
                    };

                    var response = S3ObjectStore.Connection.UploadPart(request);

                    if (logger != null)
                    {
                        logger.WriteMessage("Part {0} ETag = {1}", partNumber, response.ETag);
                    }
                    return ObjectStoreResultT.Success(response.HttpStatusCode, response.ETag);
                }
            }
            catch (Exception ex)
            {
                var result = ErrorHandling.HandleException(ex, logger, "UploadPart");
                if (result != null) { return result.CopyError<string>(); }
                throw;
            }
        }

        /// <summary>
        /// Sends the next partSize bytes from the caller's stream, starting at its current
        /// position. The stream is neither rewound nor disposed here; ResumeMultipartUpload depends
        /// on this to send parts back to back from one stream.
        /// </summary>
        public ObjectStoreResult<string> UploadPart(string key, string uploadId, int partNumber, long partSize, Stream source, IOStoreLogger logger = null)
        {
            try
            {
                if (logger != null)
                {
                    logger.WriteMessage("UploadPart for part {0} of {1} ({2}) in {3}", partNumber, uploadId, key, Name);
                }

                var request = new UploadPartRequest()
                {
                    BucketName = Name,
                    Key = key,
                    UploadId = uploadId,
                    PartNumber = partNumber,
                    InputStream = source,
                    PartSize = partSize
                };

                var response = S3ObjectStore.Connection.UploadPart(request);

                if (logger != null)
                {
                    logger.WriteMessage("Part {0} ETag = {1}", partNumber, response.ETag);
                }
                return ObjectStoreResultT.Success(response.HttpStatusCode, response.ETag);
            }
            catch (Exception ex)
            {
                var result = ErrorHandling.HandleException(ex, logger, "UploadPart");
                if (result != null) { return result.CopyError<string>(); }
                throw;
            }
        }

        /// <summary>
        /// Each part number and ETag is turned into an SDK PartETag. The returned object is a new
        /// S3Object handle for the key; the ETag in the response is only logged.
        /// </summary>
        public ObjectStoreResult<IOStoreObject> CompleteMultipartUpload(string key, string uploadId, IEnumerable<PartETagData> partETags, IOStoreLogger logger = null)
        {
            try
            {
                if (logger != null)
                {
                    logger.WriteMessage("CompleteMultipartUpload for {0} ({1}) in {2}", uploadId, key, Name);
                }

                var request = new CompleteMultipartUploadRequest()
                {
                    BucketName = Name,
                    Key = key,
                    UploadId = uploadId
                };
                request.AddPartETags(partETags.Select(x => new PartETag(x.PartNumber, x.ETag)));

                var response = S3ObjectStore.Connection.CompleteMultipartUpload(request);

                if (logger != null)
                {
                    logger.WriteMessage("ETag = {0}", response.ETag);
                }

                // The S3Object is built with no response stream, so its first Read will fetch the
                // object.
                return ObjectStoreResult<IOStoreObject>.Success(response.HttpStatusCode, new S3Object(Bucket, key));
            }
            catch (Exception ex)
            {
                var result = ErrorHandling.HandleException(ex, logger, "CompleteMultipartUpload");
                if (result != null) { return result.CopyError<IOStoreObject>(); }
                throw;
            }
        }

        /// <summary>
        /// The result type is not generic, so the handler's result is returned as it is, with no
        /// CopyError.
        /// </summary>
        public ObjectStoreResult AbortMultipartUpload(string key, string uploadId, IOStoreLogger logger = null)
        {
            try
            {
                if (logger != null)
                {
                    logger.WriteMessage("AbortMultipartUpload for {0} ({1}) in {2}", uploadId, key, Name);
                }

                var request = new AbortMultipartUploadRequest()
                {
                    BucketName = Name,
                    Key = key,
                    UploadId = uploadId
                };

                var response = S3ObjectStore.Connection.AbortMultipartUpload(request);
                return ObjectStoreResult.Success(response.HttpStatusCode);
            }
            catch (Exception ex)
            {
                var result = ErrorHandling.HandleException(ex, logger, "AbortMultipartUpload");
                if (result != null) { return result; }
                throw;
            }
        }

        /// <summary>
        /// Makes a single list call, so only the first page of uploads is returned. For both owner
        /// and initiator, the display name is used unless it is blank, and the Id is used
        /// otherwise.
        /// </summary>
        public ObjectStoreResult<List<MultipartUploadData>> ListMultipartUploads(IOStoreLogger logger = null)
        {
            try
            {
                if (logger != null)
                {
                    logger.WriteMessage("ListMultipartUploads for {0}", Name);
                }

                var response = S3ObjectStore.Connection.ListMultipartUploads(Name);
                var list = new List<MultipartUploadData>();
                foreach (MultipartUpload part in response.MultipartUploads)
                {
                    list.Add(new MultipartUploadData()
                    {
                        Key = part.Key,
                        UploadId = part.UploadId,
                        Owner = !string.IsNullOrWhiteSpace(part.Owner.DisplayName) ? part.Owner.DisplayName : part.Owner.Id,
                        Initiator = !string.IsNullOrWhiteSpace(part.Initiator.DisplayName) ? part.Initiator.DisplayName : part.Initiator.Id,
                        Initiated = part.Initiated,
                    });
                }

                return ObjectStoreResultT.Success(response.HttpStatusCode, list);
            }
            catch (Exception ex)
            {
                var result = ErrorHandling.HandleException(ex, logger, "ListMultipartUploads");
                if (result != null) { return result.CopyError<List<MultipartUploadData>>(); }
                throw;
            }
        }

        /// <summary>
        /// Pages through uploads by passing the previous response's NextKeyMarker as KeyMarker
        /// until a response is not truncated. The first request sends no marker. The success status
        /// is fixed at OK rather than taken from any single page.
        /// </summary>
        public ObjectStoreResult<List<MultipartUploadData>> ListAllMultipartUploads(IOStoreLogger logger = null)
        {
            try
            {
                if (logger != null)
                {
                    logger.WriteMessage("ListAllMultipartUploads for {0}", Name);
                }

                string keyMarker = null;
                var parts = new List<MultipartUploadData>();
                while (true)
                {
                    var request = new ListMultipartUploadsRequest()
                    {
                        BucketName = Name
                    };

                    if (keyMarker != null)
                    {
                        request.KeyMarker = keyMarker;
                    }

                    var response = S3ObjectStore.Connection.ListMultipartUploads(request);
                    foreach (MultipartUpload part in response.MultipartUploads)
                    {
                        parts.Add(new MultipartUploadData()
                        {
                            Key = part.Key,
                            UploadId = part.UploadId,
                            Owner = !string.IsNullOrWhiteSpace(part.Owner.DisplayName) ? part.Owner.DisplayName : part.Owner.Id,
                            Initiator = !string.IsNullOrWhiteSpace(part.Initiator.DisplayName) ? part.Initiator.DisplayName : part.Initiator.Id,
                            Initiated = part.Initiated,
                        });
                    }

                    // The truncation flag is checked before the marker is read, so the last page
                    // never triggers another request.
                    if (!response.IsTruncated) { break; }
                    keyMarker = response.NextKeyMarker;
                }

                return ObjectStoreResultT.Success(HttpStatusCode.OK, parts);
            }
            catch (Exception ex)
            {
                var result = ErrorHandling.HandleException(ex, logger, "ListAllMultipartUploads");
                if (result != null) { return result.CopyError<List<MultipartUploadData>>(); }
                throw;
            }
        }

        /// <summary>
        /// Asks for at most one upload whose key starts with the given key. When there is none, the
        /// result is still a success but holds null, which callers must check. A missing owner or
        /// initiator becomes an empty string instead of a null dereference.
        /// </summary>
        public ObjectStoreResult<MultipartUploadData> FindMultipartUploadForKey(string key, IOStoreLogger logger = null)
        {
            try
            {
                if (logger != null)
                {
                    logger.WriteMessage("FindMultipartUploadForKey for {0} in {1}", key, Name);
                }

                var request = new ListMultipartUploadsRequest()
                {
                    BucketName = Name,
                    Prefix = key,
                    MaxUploads = 1
                };

                var response = S3ObjectStore.Connection.ListMultipartUploads(request);
                MultipartUploadData multipartPart = null;
                if (response.MultipartUploads != null && response.MultipartUploads.Count > 0)
                {
                    var part = response.MultipartUploads[0];
                    multipartPart = new MultipartUploadData()
                    {
                        Key = part.Key,
                        UploadId = part.UploadId,
                        Owner = part.Owner != null ? (!string.IsNullOrWhiteSpace(part.Owner.DisplayName) ? part.Owner.DisplayName : part.Owner.Id) : "",
                        Initiator = part.Initiator != null ? (!string.IsNullOrWhiteSpace(part.Initiator.DisplayName) ? part.Initiator.DisplayName : part.Initiator.Id) : "",
                        Initiated = part.Initiated,
                    };
                }

                return ObjectStoreResultT.Success(response.HttpStatusCode, multipartPart);
            }
            catch (Exception ex)
            {
                var result = ErrorHandling.HandleException(ex, logger, "FindMultipartUploadForKey");
                if (result != null) { return result.CopyError<MultipartUploadData>(); }
                throw;
            }
        }

        /// <summary>
        /// Makes a single list call, so only the first page of parts is returned. Use ListAllParts
        /// for the complete set.
        /// </summary>
        public ObjectStoreResult<List<UploadedPartData>> ListParts(string key, string uploadId, IOStoreLogger logger = null)
        {
            try
            {
                if (logger != null)
                {
                    logger.WriteMessage("ListParts for {0} : {1} in {2}", key, uploadId, Name);
                }

                var response = S3ObjectStore.Connection.ListParts(Name, key, uploadId);
                var parts = new List<UploadedPartData>();
                foreach (PartDetail p in response.Parts)
                {
                    parts.Add(new UploadedPartData
                    {
                        PartNumber = p.PartNumber,
                        ETag = p.ETag,
                        LastModified = p.LastModified,
                        Size = p.Size
                    });
                }

                return ObjectStoreResultT.Success(response.HttpStatusCode, parts);
            }
            catch (Exception ex)
            {
                var result = ErrorHandling.HandleException(ex, logger, "ListParts");
                if (result != null) { return result.CopyError<List<UploadedPartData>>(); }
                throw;
            }
        }

        /// <summary>
        /// Pages through parts by passing the previous response's NextPartNumberMarker until a
        /// response is not truncated. A marker of -1 means no marker is sent on the first request.
        /// The success status is fixed at OK.
        /// </summary>
        public ObjectStoreResult<List<UploadedPartData>> ListAllParts(string key, string uploadId, IOStoreLogger logger = null)
        {
            try
            {
                if (logger != null)
                {
                    logger.WriteMessage("ListAllParts for {0} : {1} in {2}", key, uploadId, Name);
                }

                var partNumberMarker = -1; //start at beginning
                var parts = new List<UploadedPartData>();
                while (true)
                {
                    var request = new ListPartsRequest()
                    {
                        BucketName = Name,
                        Key = key,
                        UploadId = uploadId,                        
                    };

                    if (partNumberMarker > -1)
                    {
                        // The SDK request takes the marker as a string, so the number is
                        // converted.
                        request.PartNumberMarker = partNumberMarker.ToString();
                    }
                    var response = S3ObjectStore.Connection.ListParts(request);
                    foreach (PartDetail p in response.Parts)
                    {
                        parts.Add(new UploadedPartData
                        {
                            PartNumber = p.PartNumber,
                            ETag = p.ETag,
                            LastModified = p.LastModified,
                            Size = p.Size
                        });
                    }

                    if (!response.IsTruncated) { break; }
                    partNumberMarker = response.NextPartNumberMarker;
                }

                return ObjectStoreResultT.Success(HttpStatusCode.OK, parts);
            }
            catch (Exception ex)
            {
                var result = ErrorHandling.HandleException(ex, logger, "ListAllParts");
                if (result != null) { return result.CopyError<List<UploadedPartData>>(); }
                throw;
            }
        }

        #endregion
    }
}
