/*
 * Contract for multipart uploads to one bucket. A stepwise upload calls InitiateMultipartUpload
 * for an upload id string, then UploadPart for each numbered part, whose string result pairs with
 * the part number as PartETagData. CompleteMultipartUpload then takes those pairs, or
 * AbortMultipartUpload drops the upload. UploadObjectInParts and ResumeOrStartMultipartUpload take
 * a whole source in one call. The listing queries report pending uploads and their parts in the
 * same data types that ResumeMultipartUpload takes.
 */
using Meldanix.ObjectStorage.Data;
using System;
using System.Collections.Generic;
using System.IO;

namespace Meldanix.ObjectStorage
{
    public interface IOStoreMultipartUploader
    {
        ObjectStoreResult<IOStoreObject> UploadObjectInParts(String key, Source source, Boolean resumable, Encryption encryption = null,
            IOStoreLogger logger = null);

        /*
         * Upload Management
         */
        ObjectStoreResult<IOStoreObject> ResumeOrStartMultipartUpload(String key, Source source, Encryption encryption = null,
            IOStoreLogger logger = null);
        /// <summary>
        /// alreadyUploaded has the same type ListParts returns, so a parts listing can be passed
        /// straight in.
        /// </summary>
        ObjectStoreResult<IOStoreObject> ResumeMultipartUpload(String key, String uploadId,
            Source source, List<UploadedPartData> alreadyUploaded,
            IOStoreLogger logger = null);
        ObjectStoreResult<String> InitiateMultipartUpload(String key, Encryption encryption = null,
            IOStoreLogger logger = null);
        /// <summary>
        /// The two overloads differ only in taking a Source or a raw Stream; partSize gives this
        /// part's size.
        /// </summary>
        ObjectStoreResult<String> UploadPart(String key, String uploadId, Int32 partNumber, long partSize, Source source,
            IOStoreLogger logger = null);
        ObjectStoreResult<String> UploadPart(String key, String uploadId, Int32 partNumber, long partSize, Stream source,
            IOStoreLogger logger = null);
        /// <summary>
        /// partETags carries one PartETagData per uploaded part.
        /// </summary>
        ObjectStoreResult<IOStoreObject> CompleteMultipartUpload(String key, String uploadId, IEnumerable<PartETagData> partETags,
            IOStoreLogger logger = null);
        ObjectStoreResult AbortMultipartUpload(String key, String uploadId, IOStoreLogger logger = null);

        /*
         * Upload Queries -- Listing Uploads
         */
        ObjectStoreResult<List<MultipartUploadData>> ListMultipartUploads(IOStoreLogger logger = null);
        ObjectStoreResult<List<MultipartUploadData>> ListAllMultipartUploads(IOStoreLogger logger = null);
        ObjectStoreResult<MultipartUploadData> FindMultipartUploadForKey(String key, IOStoreLogger logger = null);

        /*
         * Upload Queries -- Listing Parts
         */
        ObjectStoreResult<List<UploadedPartData>> ListParts(String key, String uploadId, IOStoreLogger logger = null);
        ObjectStoreResult<List<UploadedPartData>> ListAllParts(String key, String uploadId, IOStoreLogger logger = null);
    }
}
