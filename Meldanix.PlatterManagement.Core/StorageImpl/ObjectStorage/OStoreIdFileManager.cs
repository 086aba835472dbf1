/*
 * Records in each bucket which installation, provider number and bucket number it belongs to, and
 * checks callers against that record. VerifyOrCreateIdFile reads the record through GetIdFile;
 * when the store reports ObjectNotFound it writes a new record stamped with the current UTC time,
 * and any other failure is thrown as S3PlatterManagementException carrying the HTTP code. The
 * record is an OStoreIdFile serialized to XML by MakeIdStream and read back by ReadIdFile. Both
 * VerifyIdFile overloads end in the same field-by-field comparison.
 */
namespace Meldanix.PlatterManagement.Core.StorageImpl.ObjectStorage
{
    using System;
    using System.IO;
    using System.Xml;
    using System.Xml.Serialization;
    using Meldanix.ObjectStorage;

    /// <summary>
    /// IOStoreIdFileManager implementation used in the product.
    /// </summary>
    /// <remarks>CurrentVersion: 14.1.0</remarks>
    public class OStoreIdFileManager : IOStoreIdFileManager
    {
        /// <summary>
        /// Every read and write here uses this one key, so a bucket holds at most one ID record.
        /// </summary>
        private const string IdFileKey = "OBID.file";

        #region IOStoreIdFileManager

        public VerifyIdFileResult VerifyOrCreateIdFile(IOStoreBucket bucket, Encryption bucketEncryption, string installID,
            long providerNum, long bucketNum)
        {
            if (bucket == null) { throw new PlatterManagementException("bucket is null"); }
            if (installID == null) { throw new PlatterManagementException("installID is null"); }

            var idFileResult = GetIdFile(bucket);

            if (!idFileResult.IsSuccess)
            {
                // Only a missing object is treated as a new bucket. The record is built from the
                // caller's own values, so later calls with the same arguments verify as OK.
                if (idFileResult.ErrorCode == ResultCode.ObjectNotFound)
                {
                    var idFile = new OStoreIdFile
                    {
                        InstallID = installID,
                        ProviderNum = providerNum,
                        BucketNum = bucketNum,
                        CreationUTC = DateTime.UtcNow
                    };

                    CreateIdFile(bucket, bucketEncryption, idFile);
                    // A record just written from these arguments matches them, so OK is returned
                    // without reading it back.
                    return VerifyIdFileResult.OK;
                }

                // Any other read failure, such as a denied request, throws instead of writing a
                // record over whatever may be there.
                throw new S3PlatterManagementException($"Error {idFileResult.ErrorStr} accessing ID File for bucket {bucket.Name} in {bucket.Url}", (int)idFileResult.HttpCode);
            }

            return VerifyIdFile(idFileResult.Result, installID, providerNum, bucketNum);
        }

        public IOStoreObject CreateIdFile(IOStoreBucket bucket, Encryption bucketEncryption, OStoreIdFile idFile)
        {
            if (bucket == null) { throw new PlatterManagementException("bucket is null"); }

            var result = bucket.WriteObject(IdFileKey, MakeIdStream(idFile), bucketEncryption);

            if (!result.IsSuccess)
            {
                throw new S3PlatterManagementException($"Error {result.ErrorStr} creating ID File for bucket {bucket.Name} in {bucket.Url}", (int)result.HttpCode);
            }

            return result.Result;
        }

        public ObjectStoreResult<OStoreIdFile> GetIdFile(IOStoreBucket bucket)
        {
            if (bucket == null) { throw new PlatterManagementException("bucket is null"); }

            var getResult = bucket.GetObject(IdFileKey);

            if (!getResult.IsSuccess)
            {
                // Failures are returned rather than thrown, keeping ErrorCode and HttpCode, so
                // VerifyOrCreateIdFile can tell ObjectNotFound apart from other errors.
                return new ObjectStoreResult<OStoreIdFile>(getResult.ErrorCode, getResult.HttpCode);
            }

            // ReadIdFile still throws if the object's stream cannot be read.
            return ObjectStoreResult<OStoreIdFile>.Success(ReadIdFile(getResult.Result));
        }

        public VerifyIdFileResult VerifyIdFile(IOStoreBucket bucket, string installID, long providerNum, long bucketNum)
        {
            if (bucket == null) { throw new PlatterManagementException("bucket is null"); }
            if (installID == null) { throw new PlatterManagementException("installID is null"); }

            var getResult = bucket.GetObject(IdFileKey);

            // Unlike the create path, a missing record is an error here.
            if (!getResult.IsSuccess)
            {
                // We want this to show up in the task as an error.
                throw new S3PlatterManagementException($"Error {getResult.ErrorStr} accessing ID File for bucket {bucket.Name} in {bucket.Url}", (int)getResult.HttpCode);
            }

            var idFile = ReadIdFile(getResult.Result);
            return VerifyIdFile(idFile, installID, providerNum, bucketNum);
        }

        public VerifyIdFileResult VerifyIdFile(OStoreIdFile file, string installID, long providerNum, long bucketNum)
        {
            if (file == null) { throw new PlatterManagementException("file is null"); }
            if (installID == null) { throw new PlatterManagementException("installID is null"); }

            // Checks run in this order and the first mismatch is returned. For example, a record
            // with a different install ID and a different bucket number yields InstallIdError. The
            // install ID is compared case-insensitively under the current culture, so "abc1"
            // matches "ABC1", while both numbers must match exactly.
            if (!file.InstallID.Equals(installID, StringComparison.CurrentCultureIgnoreCase)) { return VerifyIdFileResult.InstallIdError; }
            if (file.ProviderNum != providerNum) { return VerifyIdFileResult.ProviderNumError; }
            if (file.BucketNum != bucketNum) { return VerifyIdFileResult.BucketNumError; }

            return VerifyIdFileResult.OK;
        }

        #endregion IOStoreIdFileManager

        private static Stream MakeIdStream(OStoreIdFile idFile)
        {
            var stream = new MemoryStream();
            var serializer = new XmlSerializer(typeof(OStoreIdFile));
            serializer.Serialize(stream, idFile);
            // The stream is rewound so WriteObject reads the XML from its start rather than from
            // the end left by Serialize.
            stream.Position = 0;

            return stream;
        }

        private static OStoreIdFile ReadIdFile(IOStoreObject idObject)
        {
            if (idObject == null)
            {
                throw new PlatterManagementException("idObject is null");
            }

            var streamResult = idObject.Read();

            if (!streamResult.IsSuccess)
            {
                throw new PlatterManagementException(
                    $"Error {streamResult.ErrorStr} accessing ID File stream for {idObject.Key} in bucket {idObject.Bucket.Name} in {idObject.Bucket.Url}");
            }

            // The stream from Read is disposed once deserialization finishes or throws.
            using (var stream = streamResult.Result)
            {
                // DTD declarations in the stored object are skipped rather than processed while
                // reading.
                var settings = new XmlReaderSettings { DtdProcessing = DtdProcessing.Ignore };
                using (var reader = XmlReader.Create(stream, settings))
                {
                    var serializer = new XmlSerializer(typeof(OStoreIdFile));
                    return (OStoreIdFile)serializer.Deserialize(reader);
                }
            }
        }
    }
}
