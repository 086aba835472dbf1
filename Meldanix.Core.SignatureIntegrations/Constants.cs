/*
 * Holds shared constants for the e-signature calls: route pieces that EndPointService.BuildUrl
 * joins under BaseRoute, HTTP method and header names, content types, the logging profile name,
 * and the length cap applied to upload file names.
 */
namespace Meldanix.Core.SignatureIntegrations
{
    public class Constants
    {
        public const string BaseRoute = "/esignature";
        /// <summary>
        /// {filename} is a placeholder that BuildUrl swaps for the value passed in.
        /// </summary>
        public const string UpLoadDoc = "agreement/file/{filename}";
        public const string UploadAndCreate = "agreement/{filename}";
        public const string Create = "agreement";
        public const string GetStatus = "agreement/status";
        public const string GetCombinedDocument = "agreement/combinedDocument";
        /// <summary>
        /// The leading slash makes no difference, because URLBuilder trims slashes from every
        /// segment before joining.
        /// </summary>
        public const string GetClientID = "/auth/clientinfo";

        public const string POST = "POST";
        public const string GET = "GET";

        public const string Authorization = "Authorization";
        public const string Bearer = "Bearer";

        public const string JSONContentType = "application/json; charset=utf-8";
        public const string FormDataContentType = "application/x-www-form-urlencoded";

        public const string PDF = "pdf";

        public const string LOGGINGPROFILE_HESIS = "HESIS";
        public const int ADOBE_FILENAME_MAX_LENGTH = 240;
    }
}
