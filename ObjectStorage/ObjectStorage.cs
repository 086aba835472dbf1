/*
 * Public entry points: a factory that builds the S3 store, the bucket listing record, and the
 * generic result type that every store operation returns, pairing a ResultCode with an HTTP status
 * and, on success, a value.
 */
using ObjectStorage.S3Base;
using System;
using System.Net;

namespace ObjectStorage
{
    public class BucketData
    {
        public DateTime CreationDate { get; set; }
        public string BucketName { get; set; }
    }

    public class ObjectStoreFactory
    {
        public static IObjectStore GetObjectStore(ObjectStoreType oStoreType, string url, string accessKey, string secretKey)
        {
            // Builds the S3 store for the given endpoint and credentials; no request is made until
            // an operation runs.
            return new S3ObjectStore(url, accessKey, secretKey);
        }
    }

    public static class ObjectStoreResult
    {
        /// <summary>
        /// Non-generic Success overloads let call sites infer T from the value, e.g. Success(code,
        /// true) gives ObjectStoreResult&lt;bool&gt;.
        /// </summary>
        public static ObjectStoreResult<T> Success<T>(HttpStatusCode httpCode, T result) => new ObjectStoreResult<T>(ResultCode.OK, httpCode, result);
        public static ObjectStoreResult<T> Success<T>(T result) => new ObjectStoreResult<T>(ResultCode.OK, HttpStatusCode.OK, result);
        public static ObjectStoreResult<T> Error<T>(ResultCode errorCode, HttpStatusCode httpCode) => new ObjectStoreResult<T>(errorCode, httpCode);
        public static ObjectStoreResult<T> Error<T>(HttpStatusCode httpCode) => new ObjectStoreResult<T>(ResultCode.Error, httpCode);
    }

    public class ObjectStoreResult<T>
    {
        internal ObjectStoreResult(ResultCode errorCode, HttpStatusCode httpCode, T result)
        {
            ErrorCode = errorCode;
            HttpCode = httpCode;
            Result = result;
        }
        /// <summary>
        /// Error results leave Result at default(T), e.g. null for reference types.
        /// </summary>
        internal ObjectStoreResult(ResultCode errorCode, HttpStatusCode httpCode)
        {
            ErrorCode = errorCode;
            HttpCode = httpCode;
        }

        internal static ObjectStoreResult<T> Success(HttpStatusCode httpCode, T result) => new ObjectStoreResult<T>(ResultCode.OK, httpCode, result);
        internal static ObjectStoreResult<T> Success(T result) => new ObjectStoreResult<T>(ResultCode.OK, HttpStatusCode.OK, result);
        internal static ObjectStoreResult<T> Error(ResultCode errorCode, HttpStatusCode httpCode) => new ObjectStoreResult<T>(errorCode, httpCode);
        internal static ObjectStoreResult<T> Error(HttpStatusCode httpCode) => new ObjectStoreResult<T>(ResultCode.Error, httpCode);

        public ResultCode ErrorCode { get; private set; }
        public HttpStatusCode HttpCode { get; private set; }
        public T Result { get; private set; }
        /// <summary>
        /// Only OK counts as success; Unknown, the default value, does not.
        /// </summary>
        public bool IsSuccess { get { return (ErrorCode == ResultCode.OK); } }
        /// <summary>
        /// E.g. HttpCode NotFound with ObjectNotFound gives "404 - ObjectNotFound".
        /// </summary>
        public string ErrorStr { get { return string.Format("{0} - {1}", (int)HttpCode, ErrorCode); } }
        public override string ToString()
        {
            return ErrorStr;
        }
    }

}
