/*
 * Turns an exception thrown during a store operation into an ObjectStoreResult and, when a logger
 * is given, writes one multi-line error report. HandleException picks a handler by exception type.
 * Each handler appends its own details to a shared StringBuilder and then walks the
 * inner-exception chain through LogInnerException and LogException, which recurse and wrap each
 * nested level in brace lines. The result code comes from S3ObjectStore.InterpretError for S3
 * errors. Other service and web failures get a plain Error, and anything else gets
 * ClientException.
 */
using System;
using System.Runtime.CompilerServices;
using System.Text;
using System.Net;

namespace Meldanix.ObjectStorage
{
    internal static class ErrorHandling
    {
        /// <summary>
        /// Uses the calling member's name as the context, so callers can pass just the exception
        /// and logger.
        /// </summary>
        internal static ObjectStoreResult HandleException(Exception ex, IOStoreLogger logger = null, [CallerMemberName]string methodName = "")
        {
            return HandleException(ex, methodName, logger);
        }
        internal static ObjectStoreResult HandleException(Exception ex, string context, IOStoreLogger logger = null)
        {
            var logMessage = new StringBuilder();
            ObjectStoreResult result = null;
            // The S3 test must come before the service test because AmazonS3Exception derives from
            // AmazonServiceException. In the reverse order, S3 errors would lose the
            // InterpretError mapping.
            if (ex is Amazon.S3.AmazonS3Exception)
            {
                result = HandleAmazonS3Exception((Amazon.S3.AmazonS3Exception)ex, context, logMessage);
            }
            else if (ex is Amazon.Runtime.AmazonServiceException)
            {
                result = HandleAmazonServiceException((Amazon.Runtime.AmazonServiceException)ex, context, logMessage);
            }
            else if (ex is WebException)
            {
                result = HandleWebException((WebException)ex, context, logMessage);
            }
            else
            {
                LogBaseException(ex, context, logMessage);
                LogInnerException(ex.InnerException, context, logMessage);
                // Any exception not raised by the SDK or the web stack is reported as a
                // ClientException with 400 Bad Request.
                result = ObjectStoreResult.Error(ResultCode.ClientException, HttpStatusCode.BadRequest);
            }
            // The report is passed as an argument to a fixed "{0}" format, so the brace lines it
            // contains are not read as format items.
            logger?.WriteError("{0}", logMessage.ToString());
            return result;
        }

        private static ObjectStoreResult HandleAmazonS3Exception(Amazon.S3.AmazonS3Exception awsException, string context, StringBuilder sb)
        {
            LogAmazonS3Exception(awsException, context, sb);
            LogInnerException(awsException.InnerException, context, sb);
            return ObjectStoreResult.Error(S3Base.S3ObjectStore.InterpretError(awsException), awsException.StatusCode);
        }
        private static ObjectStoreResult HandleAmazonServiceException(Amazon.Runtime.AmazonServiceException amazonException, string context, StringBuilder sb)
        {
            LogAmazonServiceException(amazonException, context, sb);
            // When the service exception wraps a WebException, the web failure's status name
            // becomes the detail string. The HTTP code comes from its response, or is 0 when there
            // was no response; for example, a connect failure gives detail ConnectFailure with
            // code 0.
            if (amazonException.InnerException != null)
            {
                if (amazonException.InnerException is WebException)
                {
                    var webException = (WebException)amazonException.InnerException;
                    sb.AppendLine("{");
                    var statusCode = LogWebException(webException, context, sb);
                    LogInnerException(webException.InnerException, context, sb);
                    sb.AppendLine("}");
                    return statusCode.HasValue
                        ? new ObjectStoreResult(ResultCode.Error, webException.Status.ToString(), statusCode.Value)
                        : new ObjectStoreResult(ResultCode.Error, webException.Status.ToString(), (HttpStatusCode)0);
                }
                // Other inner exceptions are only logged, and the result keeps the service
                // exception's own status code.
                LogInnerException(amazonException.InnerException, context, sb);                
            }
            return ObjectStoreResult.Error(ResultCode.Error, amazonException.StatusCode);
        }
        private static ObjectStoreResult HandleWebException(WebException webException, string context, StringBuilder sb)
        {
            var statusCode = LogWebException(webException, context, sb);
            LogInnerException(webException.InnerException, context, sb);
            // Unlike the service path, a bare WebException without a response falls back to 400
            // Bad Request rather than 0.
            return statusCode.HasValue
                ? new ObjectStoreResult(ResultCode.Error, webException.Status.ToString(), statusCode.Value)
                : new ObjectStoreResult(ResultCode.Error, webException.Status.ToString(), HttpStatusCode.BadRequest);
        }
        private static void LogException(Exception ex, string context, StringBuilder sb)
        {
            if (ex is Amazon.S3.AmazonS3Exception)
            {
                LogAmazonS3Exception((Amazon.S3.AmazonS3Exception)ex, context, sb);
            }
            else if (ex is Amazon.Runtime.AmazonServiceException)
            {
                LogAmazonServiceException((Amazon.Runtime.AmazonServiceException)ex, context, sb);
            }
            else if (ex is WebException)
            {
                LogWebException((WebException)ex, context, sb);
            }
            else
            {
                LogBaseException(ex, context, sb);
            }
            LogInnerException(ex.InnerException, context, sb);
        }
        /// <summary>
        /// Nested levels are bracketed, so an S3 error wrapping a WebException logs the S3 block,
        /// then "{", the web block, and "}".
        /// </summary>
        private static void LogInnerException(Exception innerException, string context, StringBuilder sb)
        {
            if (innerException != null)
            {
                sb.AppendLine("{");
                LogException(innerException, context, sb);
                sb.AppendLine("}");
            }
        }
        private static void LogAmazonS3Exception(Amazon.S3.AmazonS3Exception awsException, string context, StringBuilder sb)
        {
            sb.AppendFormat("S3 Exception: {0}\n", awsException.Message);
            sb.AppendFormat("  ErrorType = {0}\n", awsException.ErrorType.ToString());
            if (!string.IsNullOrEmpty(awsException.RequestId))
                sb.AppendFormat("  RequestId = {0}\n", awsException.RequestId);
            if (!string.IsNullOrEmpty(awsException.ErrorCode))
                sb.AppendFormat("  ErrorCode = {0}\n", awsException.ErrorCode);
            // The status is written as number and name, for example "404 NotFound".
            sb.AppendFormat("  StatusCode = {0} {1}\n", (int)awsException.StatusCode, awsException.StatusCode.ToString());
        }
        private static void LogAmazonServiceException(Amazon.Runtime.AmazonServiceException amazonException, string context, StringBuilder sb)
        {
            sb.AppendFormat("Service Exception: {0}\n", amazonException.Message);
            sb.AppendFormat("  ErrorType = {0}\n", amazonException.ErrorType.ToString());
            if (!string.IsNullOrEmpty(amazonException.RequestId))
                sb.AppendFormat("  RequestId = {0}\n", amazonException.RequestId);
            if (!string.IsNullOrEmpty(amazonException.ErrorCode))
                sb.AppendFormat("  ErrorCode = {0}\n", amazonException.ErrorCode);
        }
        private static HttpStatusCode? LogWebException(WebException webException, string context, StringBuilder sb)
        {
            sb.AppendFormat("WebException: {0}\n", webException.Message);
            sb.AppendFormat("  Status = {0}\n", webException.Status.ToString());
            // The response is disposed once its status code is read; the code is a value, so it
            // survives the disposal.
            using (var response = webException.Response as HttpWebResponse)
            {
                if (response != null)
                {
                    sb.AppendFormat("  StatusCode = {0} {1}\n", (int)response.StatusCode, response.StatusCode.ToString());
                    return response.StatusCode;
                }
            }
            // Null tells callers that no HTTP response came back, leaving each of them to choose
            // its own fallback code.
            return null;
        }
        private static void LogBaseException(Exception ex, string context, StringBuilder sb)
        {
            sb.AppendFormat("Exception ({0}): {1}\n", ex.GetType().Name, ex.Message);
        }
    }
}
