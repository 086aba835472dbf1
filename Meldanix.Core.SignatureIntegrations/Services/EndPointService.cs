/*
 * Sends documents and agreement requests to the e-signature web service and reads its replies.
 * GetDocumentBytes loads a stored document into a DocumentGeneric and stores its session in a
 * static field. UpLoadDocument, CreateAgreement and UploadAndCreateAgreement later read that
 * field, so GetDocumentBytes must run before them; the status, combined-document and client-info
 * calls take a session as a parameter instead. Each request gets its URL from BuildUrl, which
 * relies on the host that IDPTokenService sets when it fetches a token, and gets its bearer header
 * from the same service. Replies go through CheckStatusForWebRequest, and on failure
 * LogWebException writes diagnostics before the method either throws or returns a default.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Meldanix.Core.SignatureIntegrations.Models;
using Meldanix;
using System.Net;
using Newtonsoft.Json;
using Meldanix.SignatureService.Common.Models;
using Meldanix.SignatureService.Common;
using System.Text;
using System.Linq;
using Meldanix.Configuration;
using Meldanix.Common.Core.WebIntegrations;
using Meldanix.SignatureService.Common.Interfaces;
using Meldanix.Localization;
using Meldanix.Common;
using System.Web;
using System.IO;
using Meldanix.Logging;
using Microsoft.Extensions.Logging;
using static Meldanix.Common.TempFileStorage;

namespace Meldanix.Core.SignatureIntegrations.Services
{
    public static class EndPointService
    {
        /// <summary>
        /// Assigned only in GetDocumentBytes and shared process-wide, so the upload and create
        /// calls use whichever session last loaded a document.
        /// </summary>
        private static Session session { get; set; }

        public enum EndPoint
        {
            Create,
            Upload,
            UploadAndCreate,
            GetStatus,
            GetCombinedDocument,
            GetClientID
        }

        /// <summary>
        /// Posts the raw document bytes to the upload route and returns the whole response body as
        /// text, which the caller takes as the uploaded document's ID. Any failure is logged and
        /// replaced by an exception with the localized upload-failure message, carrying the caught
        /// exception's inner exception.
        /// </summary>
        public static string UpLoadDocument(DocumentGeneric document)
        {
            // Called first so that IDPTokenService.host is set before BuildUrl reads it; the
            // returned token is dropped here and fetched again, normally from cache, by
            // assembleBearerToken.
            IDPTokenService.GetIDPToken(session);
            string docId = string.Empty;
            string url = string.Empty;
            try
            {
                // The match is case-sensitive against the stored extension, and a match only logs
                // a warning; the upload still goes ahead.
                List<string> badAdobeExtensions = new List<string>() { "ppt", "pptx", "xls", "xlsx", "html", "bmp","htm" };
                if (badAdobeExtensions.Contains(document.FileExtension))
                {
                    Logger.ILogger.LogMessage(new MessageObject(LogLevel.Warning, Constants.LOGGINGPROFILE_HESIS, "Document " + document.Name + " has extension " + document.FileExtension + " which may not be supported in this version of the Adobe Sign Integration."), null);
                }
                // The route carries FullNameEncoded, the Base64 and URL-encoded file name, in
                // place of {filename}.
                url = BuildUrl(EndPointService.EndPoint.Upload, document.FullNameEncoded);
                WebRequest request = WebRequest.Create(url);
                // ContentLength must equal the number of bytes written below; a null DocumentBytes
                // throws here, and the catch reports it as an upload failure.
                request.ContentLength = document.DocumentBytes.Length;
                request.Method = Constants.POST;
                request.Headers.Add(Constants.Authorization, assembleBearerToken(session));
                int bufferSize = 2048;
                byte[] buffer = new byte[bufferSize];

                using (var ms = new MemoryStream(document.DocumentBytes))
                {
                    using (Stream stream = request.GetRequestStream())
                    {
                        // Copies the bytes in 2048-byte chunks; for a 5000-byte document the reads
                        // return 2048, 2048 and 904, and then 0, which ends the loop.
                        var numBytesRead = ms.Read(buffer, 0, bufferSize);
                        while (numBytesRead > 0)
                        {
                            stream.Write(buffer, 0, numBytesRead);
                            numBytesRead = ms.Read(buffer, 0, bufferSize);
                        }
                    }
                    // The request stream has already been closed by the using block above, which
                    // GetResponse requires; only 200 counts as success.
                    var okStatus = new List<HttpStatusCode> { HttpStatusCode.OK };
                    using (var response = (HttpWebResponse)request.GetResponse())
                    {
                        CheckStatusForWebRequest(response, okStatus, (r) =>
                        {
                            docId = r.ToString();
                            var reader = new StreamReader(r.GetResponseStream());
                            // The full body becomes the returned document ID and is also written
                            // to the console.
                            docId = reader.ReadToEnd();
                            Console.WriteLine(docId);
                        });
                    }
                }
            }
            catch (Exception exception)
            {
                LogWebException(exception, url);
                throw new Exception(Strings.GetString("STR_RC_UPLOADFAILURE"), exception.InnerException);
            }
            return docId;
        }

        /// <summary>
        /// Serializes the agreement request to JSON, posts it and deserializes the reply into an
        /// EmbeddedSendInfo. Only WebException is caught: it is logged and the empty
        /// EmbeddedSendInfo created first is returned, while other exceptions reach the caller.
        /// </summary>
        public static IEmbeddedSendInfo CreateAgreement(CreateAgreementInfo createAgreementInfo)
        {
            EmbeddedSendInfo sendInfo = new EmbeddedSendInfo();
            string url = string.Empty;

            try
            {
                // No token is fetched before this line, so host must already have been set by an
                // earlier token call in the process; the bearer header uses the static session
                // field.
                url = BuildUrl(EndPointService.EndPoint.Create, string.Empty);

                WebRequest request = WebRequest.Create(url);
                request.ContentType = Constants.JSONContentType;
                request.Method = Constants.POST;
                request.Headers.Add(Constants.Authorization, assembleBearerToken(session));

                // The writer is flushed and disposed before GetResponse, because the body has to
                // be complete and the request stream closed first.
                using (var streamWriter = new StreamWriter(request.GetRequestStream()))
                {
                    var agreementData = JsonConvert.SerializeObject(createAgreementInfo);
                    streamWriter.Write(agreementData);
                    streamWriter.Flush();
                }
                var okStatus = new List<HttpStatusCode> { HttpStatusCode.OK };
                using (var response = (HttpWebResponse)request.GetResponse())
                {
                    CheckStatusForWebRequest(response, okStatus, (r) =>
                    {
                        using (var streamReader = new StreamReader(r.GetResponseStream()))
                        {
                            var serializer = JsonSerializer.CreateDefault();
                            sendInfo = (EmbeddedSendInfo)serializer.Deserialize(streamReader, typeof(EmbeddedSendInfo));
                        }
                    });
                }
            }
            catch (WebException exception)
            {
                LogWebException(exception, url);
            }
            return sendInfo;
        }

        /// <summary>
        /// Uploads the document and creates the agreement in one request, reading an
        /// EmbeddedSendInfo from the reply. Failures are logged and replaced by an exception with
        /// the localized upload-failure message.
        /// </summary>
        public static IEmbeddedSendInfo UploadAndCreateAgreement(DocumentGeneric document)
        {
            IDPTokenService.GetIDPToken(session);
            EmbeddedSendInfo sendInfo = new EmbeddedSendInfo();
            string url = string.Empty;
            try
            {
                // Unlike UpLoadDocument, the route gets the plain file name, not the Base64 form;
                // CreateFileNameWithExtension may still cap the name part at 240 characters.
                url = BuildUrl(EndPointService.EndPoint.UploadAndCreate, document.CreateFileNameWithExtension());
                WebRequest request = WebRequest.Create(url);
                request.ContentLength = document.DocumentBytes.Length;
                request.Method = Constants.POST;
                request.Headers.Add(Constants.Authorization, assembleBearerToken(session));
                int bufferSize = 2048;
                byte[] buffer = new byte[bufferSize];

                using (var ms = new MemoryStream(document.DocumentBytes))
                {
                    using (Stream stream = request.GetRequestStream())
                    {
                        var numBytesRead = ms.Read(buffer, 0, bufferSize);
                        while (numBytesRead > 0)
                        {
                            stream.Write(buffer, 0, numBytesRead);
                            numBytesRead = ms.Read(buffer, 0, bufferSize);
                        }
                    }

                    // 206 PartialContent counts as success here as well as 200, and both replies
                    // are deserialized the same way.
                    var okStatus = new List<HttpStatusCode> { HttpStatusCode.OK, HttpStatusCode.PartialContent };
                    using (var response = (HttpWebResponse)request.GetResponse())
                    {
                        CheckStatusForWebRequest(response, okStatus, (r) =>
                        {
                            using (var streamReader = new StreamReader(r.GetResponseStream()))
                            {
                                var serializer = JsonSerializer.CreateDefault();
                                sendInfo = (EmbeddedSendInfo)serializer.Deserialize(streamReader, typeof(EmbeddedSendInfo));
                            }
                        });
                    }
                }
            }
            catch (Exception exception)
            {
                LogWebException(exception, url);
                throw new Exception(Strings.GetString("STR_RC_UPLOADFAILURE"), exception.InnerException);
            }
            return sendInfo;
        }

        /// <summary>
        /// Posts the agreement ID as JSON, copies the response body into the given temporary file
        /// and returns that file's path. Failures are logged and replaced by an exception with the
        /// localized download-failure message.
        /// </summary>
        public static string GetCombinedDocument(Session session, Stream agreementStream, string agreementID, TempFile meldanixTmpFile)
        {
            // The session parameter, not the static field, supplies both this token and the bearer
            // header below.
            IDPTokenService.GetIDPToken(session);
            string url = string.Empty;
            String agreementPath = null;
            try
            {
                // BuildUrl ignores the value for this endpoint, so the agreement ID travels only
                // in the JSON body.
                url = BuildUrl(EndPointService.EndPoint.GetCombinedDocument, agreementID);
                WebRequest request = WebRequest.Create(url);
                request.ContentType = Constants.JSONContentType;
                request.Method = Constants.POST;
                request.Headers.Add(Constants.Authorization, assembleBearerToken(session));
                var agreementModel = new QueryAgreementModel() { ID = agreementID };
                using (var streamWriter = new StreamWriter(request.GetRequestStream()))
                {
                    var agreementData = JsonConvert.SerializeObject(agreementModel);
                    streamWriter.Write(agreementData);
                    streamWriter.Flush();
                }
                var okStatus = new List<HttpStatusCode> { HttpStatusCode.OK };
                using (var response = (HttpWebResponse)request.GetResponse())
                {
                    CheckStatusForWebRequest(response, okStatus, (r) =>
                    {
                        agreementStream = r.GetResponseStream();
                        // The response is copied into the temp file 1024 bytes at a time, and the
                        // using block closes the file stream before its path is read below.
                        using (var meldanixStream = meldanixTmpFile.GetStream(false))
                        {
                            agreementStream.CopyTo(meldanixStream, 1024);
                        }
                    });
                }
                agreementPath = meldanixTmpFile.FilePath;
            }
            catch (Exception exception)
            {
                LogWebException(exception, url);
                throw new Exception(Strings.GetString("STR_RC_GIS_DOWNLOAD_FAIL"), exception.InnerException);
            }
            return agreementPath;
        }

        /// <summary>
        /// Loads the latest revision's default rendition of a stored document into a
        /// DocumentGeneric, using the document ID as both ID and handle. It also stores sessionIn
        /// in the static session field, which the upload and create methods read later.
        /// </summary>
        public static DocumentGeneric GetDocumentBytes(Document document, Session sessionIn)
        {
            session = sessionIn;
            var documentProvider = new DocumentDataProvider(session);
            DocumentGeneric genericDoc = new DocumentGeneric(document.ID)
            {
                OnBaseDocHandle = document.ID.ToString(),
                Name = document.Name,
            };

            PageData pageData = null;

            var docTypeList = new RenditionList();

            // Renditions are loaded and read under a temporary override of the read-content and
            // create-content privilege checks, which ends with each using block.
            using (session.Security.OverrideDocumentTypePrivilegeChecks(new List<DocumentPrivilege> { DocumentPrivilege.ReadContent, DocumentPrivilege.CreateContent }))
            {
                document.GetRenditions();
            }
            Rendition docLevelDefaultRendition;
            using (session.Security.OverrideDocumentTypePrivilegeChecks(new List<DocumentPrivilege> { DocumentPrivilege.ReadContent, DocumentPrivilege.CreateContent }))
            {
                docLevelDefaultRendition = document.DefaultRenditionOfLatestRevision;
            }

            foreach (Rendition rendition in docTypeList)
            {
                if (rendition.FileType == FileType.GetFileTypesForSystem(session.DataSourceName).Find((long)FileTypes.PDF))
                {
                    docLevelDefaultRendition = rendition;
                }
            }

            pageData = documentProvider.GetDocument(docLevelDefaultRendition, ContentType.AutoDetect);
            var documentAsBytes = new byte[pageData.Stream.Length];
            using (Stream originalDocument = pageData.Stream)
            {
                originalDocument.Read(documentAsBytes, 0, documentAsBytes.Length);
            }
            genericDoc.DocumentBytes = documentAsBytes;
            // The extension comes from the page data rather than the document name, and
            // CreateFileNameWithExtension later appends it.
            genericDoc.FileExtension = pageData.GeneralProperties.Extension;
            return genericDoc;
        }

        /// <summary>
        /// Posts the agreement ID and turns the plain-text reply into a SignatureStatus; text that
        /// is not a known status name gives UnknownError rather than an exception. Any exception is
        /// logged and thrown again.
        /// </summary>
        public static Models.ISignatureStatus GetSignatureStatus(string agreementID, Session sessionIn)
        {
            // The token and the header both come from sessionIn.
            IDPTokenService.GetIDPToken(sessionIn);
            SignatureStatus signatureStatus = new SignatureStatus();
            string url = string.Empty;
            try
            {
                // As with the combined document, BuildUrl ignores the ID, which is sent in the
                // JSON body instead.
                url = BuildUrl(EndPointService.EndPoint.GetStatus, agreementID);
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
                request.ContentType = Constants.JSONContentType;
                request.Method = Constants.POST;
                request.Headers.Add(Constants.Authorization, assembleBearerToken(sessionIn));
                using (var streamWriter = new StreamWriter(request.GetRequestStream()))
                {
                    var agreementModel = new QueryAgreementModel() { ID = agreementID };
                    var agreementData = JsonConvert.SerializeObject(agreementModel);
                    streamWriter.Write(agreementData);
                    streamWriter.Flush();
                }
                using (var response = request.GetResponse() as HttpWebResponse)
                {
                    var okResponse = new List<HttpStatusCode> { HttpStatusCode.OK };
                    CheckStatusForWebRequest(response, okResponse, (r) =>
                    {
                        using (var streamReader = new StreamReader(r.GetResponseStream()))
                        {
                            signatureStatus.SetEnumFromString(streamReader.ReadToEnd());
                        }
                    });
                }
                return signatureStatus;
            }
            catch (Exception exception)
            {
                LogWebException(exception, url);
                throw exception;
            }
        }

        /// <summary>
        /// Fetches the account information with a GET and deserializes it into ESignAccountInfo.
        /// The token fetch is inside the try here, so any failure, a token failure included,
        /// returns null; only a WebException produces log output.
        /// </summary>
        public static IESignAccountInfo GetClientID(Session sessionIn)
        {
            ESignAccountInfo accountInfo = null;
            string url = string.Empty;
            try
            {
                IDPTokenService.GetIDPToken(sessionIn);
                url = BuildUrl(EndPointService.EndPoint.GetClientID, "");
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
                request.Method = Constants.GET;
                request.Headers.Add(Constants.Authorization, assembleBearerToken(sessionIn));
                using (var response = request.GetResponse() as HttpWebResponse)
                {
                    var okResponse = new List<HttpStatusCode> { HttpStatusCode.OK };
                    CheckStatusForWebRequest(response, okResponse, (r) =>
                    {
                        using (var streamReader = new StreamReader(r.GetResponseStream()))
                        {
                            var serializer = JsonSerializer.CreateDefault();
                            accountInfo = (ESignAccountInfo)serializer.Deserialize(streamReader, typeof(ESignAccountInfo));
                        }
                    });
                }
            }
            catch (Exception exception)
            {
                LogWebException(exception, url);
            }
            return accountInfo;
        }

        /// <summary>
        /// Runs the callback only when the status is in the accepted list, and a null response
        /// returns without calling it, so the caller keeps its default result. HttpWebRequest
        /// already throws WebException for error statuses, so this throw handles other codes, such
        /// as 201 when only 200 is listed, and attaches the response so LogWebException can read
        /// its body.
        /// </summary>
        private static void CheckStatusForWebRequest(HttpWebResponse response, IEnumerable<HttpStatusCode> statusCodes, Action<HttpWebResponse> checkResponseCallback)
        {
            if (response == null)
            {
                return;
            }
            if (!statusCodes.Contains(response.StatusCode))
            {
                throw new WebException(string.Format("Unexpected status from api {0}: actual {1}.", response.StatusCode.ToString(), statusCodes.ToString()), new Exception("Unexpected status"), WebExceptionStatus.UnknownError, response);
            }
            checkResponseCallback(response);
        }

        /// <summary>
        /// Writes diagnostics only for WebException; any other exception type produces no output
        /// here. With a response attached, it tries to read the service's error JSON and print the
        /// first detail's code and message.
        /// </summary>
        private static void LogWebException(Exception exception, string url)
        {
            WebException webException = exception as WebException;
            if (webException != null)
            {
                ErrorViewerWriter.WriteMessage("Error occurred when executing request to esignature api for url: {0}", url);
                if(webException.Response != null)
                {
                    using (var streamReader = new StreamReader(webException.Response.GetResponseStream()))
                    {
                        try
                        {
                            var serializer = JsonSerializer.CreateDefault();
                            // An empty body deserializes to null, and a null object or Details
                            // list throws into the catch below, so the original message still gets
                            // printed; an empty Details list prints blank values through
                            // FirstOrDefault and ?.
                            var eSignErrorResponse = (ESignServiceErrorResponse)serializer.Deserialize(streamReader, typeof(ESignServiceErrorResponse));
                            ErrorViewerWriter.WriteMessage("Error occurred of type {0} with details {1}", eSignErrorResponse.Details.FirstOrDefault()?.ErrorCode, eSignErrorResponse.Details.FirstOrDefault()?.ErrorMessage);
                        }
                        catch (Exception ex)
                        {
                            ErrorViewerWriter.WriteMessage("Unable to parse error response from api with message {0}", ex.Message);
                            ErrorViewerWriter.WriteMessage("Unexpected error response returned for esignature api with error: {0}", webException.Message);
                        }
                    }
                }
                else
                {
                    ErrorViewerWriter.WriteMessage("Unexpected error returned when executing request to esignature api: {0}", webException.Message);
                }
            }
        }

        /// <summary>
        /// Maps an endpoint to its route and joins it under BaseRoute on IDPTokenService.host. Only
        /// Upload and UploadAndCreate use incomingValue, in place of {filename}; for example,
        /// Upload with YS5wZGY%3d gives host/esignature/agreement/file/YS5wZGY%3d. A value outside
        /// the switch leaves the route empty, and URLBuilder drops empty parts, giving
        /// host/esignature.
        /// </summary>
        public static string BuildUrl(EndPointService.EndPoint EndPoint, string incomingValue)
        {
            var endPointUrl = string.Empty;
            switch (EndPoint)
            {
                case EndPointService.EndPoint.Upload:
                    endPointUrl = Regex.Replace(Constants.UpLoadDoc, "{filename}", incomingValue);
                    break;
                case EndPointService.EndPoint.Create:
                    endPointUrl = Constants.Create;
                    break;
                case EndPointService.EndPoint.UploadAndCreate:
                    endPointUrl = Regex.Replace(Constants.UploadAndCreate, "{filename}", incomingValue);
                    break;
                case EndPointService.EndPoint.GetStatus:
                    endPointUrl = Constants.GetStatus;
                    break;
                case EndPointService.EndPoint.GetCombinedDocument:
                    endPointUrl = Constants.GetCombinedDocument;
                    break;
                case EndPointService.EndPoint.GetClientID:
                    endPointUrl = Constants.GetClientID;
                    break;
            }
            // host stays null until a token has been fetched in this process, and URLBuilder's new
            // Uri then throws.
            return URLBuilder.BuildUrl(IDPTokenService.host, Constants.BaseRoute, endPointUrl);
        }

        /// <summary>
        /// Builds the "Bearer &lt;token&gt;" header value; GetIDPToken normally answers from its
        /// cache, because most callers have just fetched a token.
        /// </summary>
        private static string assembleBearerToken(Session session)
        {
            return Constants.Bearer + " " + IDPTokenService.GetIDPToken(session);
        }
    }
}
