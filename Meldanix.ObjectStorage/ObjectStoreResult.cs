using System.Net;

namespace Meldanix.ObjectStorage
{
    /// <summary>
    /// Represents the result of an action
    /// </summary>
    public class ObjectStoreResult
    {
        /// <summary>
        /// Result constructor
        /// </summary>
        /// <param name="errorCode"></param>
        /// <param name="errorDetailStr"></param>
        /// <param name="httpCode"></param>
        public ObjectStoreResult(ResultCode errorCode, string errorDetailStr, HttpStatusCode httpCode)
        {
            ErrorCode = errorCode;
            ErrorDetailStr = errorDetailStr;
            HttpCode = httpCode;
        }
        /// <summary>
        /// Result constructor
        /// </summary>
        /// <param name="errorCode"></param>
        /// <param name="httpCode"></param>
        public ObjectStoreResult(ResultCode errorCode, HttpStatusCode httpCode) : this(errorCode, string.Empty, httpCode) { }
        /// <summary>
        /// Result constructor
        /// </summary>
        /// <param name="errorDetailStr"></param>
        /// <param name="httpCode"></param>
        public ObjectStoreResult(string errorDetailStr, HttpStatusCode httpCode) : this(ResultCode.Error, errorDetailStr, httpCode) { }
        /// <summary>
        /// Factory method returning Success response with HTTP code
        /// </summary>
        /// <param name="httpCode"></param>
        /// <returns></returns>
        public static ObjectStoreResult Success(HttpStatusCode httpCode)
        {
            return new ObjectStoreResult(ResultCode.OK, httpCode);
        }
        /// <summary>
        /// Factory method returning Success response
        /// </summary>
        public static ObjectStoreResult Success()
        {
            return new ObjectStoreResult(ResultCode.OK, HttpStatusCode.OK);
        }
        /// <summary>
        /// Fatory method returning Error response with HTTP code
        /// </summary>
        /// <param name="errorCode"></param>
        /// <param name="httpCode"></param>
        /// <returns></returns>
        public static ObjectStoreResult Error(ResultCode errorCode, HttpStatusCode httpCode)
        {
            return new ObjectStoreResult(errorCode, httpCode);
        }
        /// <summary>
        /// Fatory method returning Error response with HTTP code
        /// </summary>
        /// <param name="httpCode"></param>
        /// <returns></returns>
        public static ObjectStoreResult Error(HttpStatusCode httpCode)
        {
            return new ObjectStoreResult(ResultCode.Error, httpCode);
        }
        /// <summary>
        /// Copy this result's error information into a typed result
        /// </summary>
        /// <typeparam name="X"></typeparam>
        /// <returns></returns>
        public ObjectStoreResult<X> CopyError<X>()
        {
            // The typed copy keeps code, detail and HTTP status but leaves Result at default(X).
            return new ObjectStoreResult<X>(ErrorCode, ErrorDetailStr, HttpCode);
        }
        /// <summary>
        /// Result code of call
        /// </summary>
        public ResultCode ErrorCode { get; private set; }
        /// <summary>
        /// Result message
        /// </summary>
        public string ErrorDetailStr { get; private set; }
        /// <summary>
        /// HTTP status code of call
        /// </summary>
        public HttpStatusCode HttpCode { get; private set; }
        /// <summary>
        /// Indicates whether the result was successful or not
        /// </summary>
        public bool IsSuccess { get { return ErrorCode == ResultCode.OK; } }
        /// <summary>
        /// Produce a message based on whether the call was successful or not
        /// </summary>
        public string ErrorStr
        {
            get
            {
                // Detail text replaces the code name only for the generic Error code; specific
                // codes show their enum name.
                var errorCodeStr = ((ErrorCode == ResultCode.Error) && !string.IsNullOrEmpty(ErrorDetailStr))
                        ? ErrorDetailStr
                        : ErrorCode.ToString();
                // An HTTP code of 0 means no response was received, so the status part is omitted.
                // Example: "Timeout" instead of "Timeout (0 - 0)".
                if (HttpCode != 0)
                {
                    // Example output: "NoSuchKey (404 - NotFound)".
                    return $"{errorCodeStr} ({(int)HttpCode} - {HttpCode.ToString()})";
                }
                return $"{errorCodeStr}";
            }
        }
        /// <summary>
        /// ToString method
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            return ErrorStr;
        }
    }
    /// <summary>
    /// ObjectStoreResult with a response of any type (T)
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public class ObjectStoreResult<T>:ObjectStoreResult
    {
        /// <summary>
        /// Result constructor
        /// </summary>
        /// <param name="errorCode"></param>
        /// <param name="httpCode"></param>
        /// <param name="result"></param>
        public ObjectStoreResult(ResultCode errorCode, HttpStatusCode httpCode, T result)
            : base(errorCode, httpCode)
        {
            Result = result;
        }
        /// <summary>
        /// Result constructor
        /// </summary>
        /// <param name="errorCode"></param>
        /// <param name="httpCode"></param>
        public ObjectStoreResult(ResultCode errorCode, HttpStatusCode httpCode)
            : base(errorCode, httpCode)
        {
        }
        /// <summary>
        /// Result constructor
        /// </summary>
        /// <param name="errorCode"></param>
        /// <param name="errorDetailStr"></param>
        /// <param name="httpCode"></param>
        public ObjectStoreResult(ResultCode errorCode, string errorDetailStr, HttpStatusCode httpCode)
            : base(errorCode, errorDetailStr, httpCode)
        {
        }
        /// <summary>
        /// Factory method returning Success response with HTTP code and a response
        /// </summary>
        /// <param name="httpCode"></param>
        /// <param name="result"></param>
        /// <returns></returns>
        public static ObjectStoreResult<T> Success(HttpStatusCode httpCode, T result)
        {
            return new ObjectStoreResult<T>(ResultCode.OK, httpCode, result);
        }
        /// <summary>
        /// Factory method returning Success response with a result
        /// </summary>
        /// <param name="result"></param>
        /// <returns></returns>
        public static ObjectStoreResult<T> Success(T result)
        {
            return new ObjectStoreResult<T>(ResultCode.OK, HttpStatusCode.OK, result);
        }
        /// <summary>
        /// Factory method returning Error response with HTTP code
        /// </summary>
        /// <param name="errorCode"></param>
        /// <param name="httpCode"></param>
        /// <returns></returns>
        public static new ObjectStoreResult<T> Error(ResultCode errorCode, HttpStatusCode httpCode)
        {
            return new ObjectStoreResult<T>(errorCode, httpCode);
        }
        /// <summary>
        /// Factory method returning Error response with HTTP code
        /// </summary>
        /// <param name="httpCode"></param>
        /// <returns></returns>
        public static new ObjectStoreResult<T> Error(HttpStatusCode httpCode)
        {
            return new ObjectStoreResult<T>(ResultCode.Error, httpCode);
        }
        /// <summary>
        /// Response from call
        /// </summary>
        public T Result { get; private set; }
    }

    /// <summary>
    /// Non-generic helpers let the compiler infer T from the result argument, which the static
    /// methods on ObjectStoreResult&lt;T&gt; cannot do.
    /// </summary>
    internal static class ObjectStoreResultT
    {
        public static ObjectStoreResult<T> Success<T>(HttpStatusCode httpCode, T result)
        {
            return new ObjectStoreResult<T>(ResultCode.OK, httpCode, result);
        }
        public static ObjectStoreResult<T> Success<T>(T result)
        {
            return new ObjectStoreResult<T>(ResultCode.OK, HttpStatusCode.OK, result);
        }
    }
}
