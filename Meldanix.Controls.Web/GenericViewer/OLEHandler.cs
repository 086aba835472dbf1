/*
 * Streams a stored document to the browser so it opens in Office or another external application,
 * and sets the Content-Type and Content-Disposition headers from query-string values, cached
 * file-type data and web.config switches. ProcessHandlerRequest reads the query string and
 * resolves uniqueKey through SecurityTokenMap into a CacheIdHandler, whose FileTypeId picks the
 * header branch. It then copies the FileTransferStream named by StreamId to the response in 256 KB
 * chunks. The lazy Session, DocumentKey and DocumentName properties cache their values on the
 * handler instance. The finally block clears the stream's session entry whether streaming succeeds
 * or fails.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Web;
using System.Web.Configuration;
using System.Web.SessionState;
using Meldanix.Types;
using Meldanix.Services.Client;
using Meldanix.Types.Emit;
using Meldanix.Applications.Web;
using Meldanix.Applications.Web.Handlers;
using Meldanix.Applications.Web.Security;
using Meldanix.Applications.Web.Utilities;
using Meldanix.Controls.Web.GenericViewer.Models;
using Meldanix.Controls.Web.Viewer;
using Meldanix.Logging;

namespace Meldanix.Controls.Web.GenericViewer
{
	public class OleHandler : MeldanixBaseHandler
	{      
        /// <summary>
        /// Backing field for Session, filled from HttpContext.Current on first use and reused on
        /// later reads by this instance.
        /// </summary>
        private HttpSessionState _session = null;
        private string _documentName = null;
        private HttpSessionState Session
        {
            get
            {
                if (_session == null)
                {
                    _session = HttpContext.Current.Session;
                }

                return _session;
            }
        }

        /// <summary>
        /// Cached uniqueKey query value. Because the check below is IsNullOrEmpty, a missing or
        /// empty key is looked up again on every read.
        /// </summary>
        string uniqueKeyString = string.Empty;
        /// <summary>
        /// Download file name without its extension. In ASCII-only locales it comes from the
        /// session entry "&lt;uniqueKey&gt;_name", passed through FilenameUtility.GetFileName, and
        /// the entry is then removed. Otherwise a generic name is built from a per-session running
        /// counter, such as OfficeDocument3.
        /// </summary>
        private string DocumentName
        {
            get
            {
                if (_documentName == null)
                {
                    if (Locale.AsciiCharactersOnly())
                    {
                        string name = Convert.ToString(Session[DocumentKey + "_name"]);
                        name = FilenameUtility.GetFileName(name);
                        _documentName = name;
                        // After removal, a later lookup with the same key no longer finds the
                        // name, but this instance keeps its copy in _documentName.
                        Session.Remove(DocumentKey + "_name");
                    }
                    else
                    {
                        _documentName = String.Format("OfficeDocument{0}", RunningCounter.GetNextValue(Session, "officeDocNameCtr"));
                    }
                }

                return _documentName;
            }
        }

        /// <summary>
        /// Returns null when the request has no uniqueKey parameter; ProcessHandlerRequest builds a
        /// CacheIdHandler only when it is non-null.
        /// </summary>
        private string DocumentKey
        {
            get
            {
                if (string.IsNullOrEmpty(uniqueKeyString))
                {
                    uniqueKeyString = HttpContext.Current.Request.QueryString["uniqueKey"] != null ?
                        Convert.ToString(HttpContext.Current.Request.QueryString["uniqueKey"]) : null;
                }

                return uniqueKeyString;
            }
        }

        

        protected override void ProcessHandlerRequest(HttpContext context)
		{
			// HEAD, OPTIONS and PROPFIND, compared case-insensitively, get an empty response. They
			// return before the try, so no stream is opened and no session entry is cleared.
			if (string.Compare(context.Request.HttpMethod, "HEAD", true, CultureInfo.InvariantCulture) == 0 ||
				string.Compare(context.Request.HttpMethod, "OPTIONS", true, CultureInfo.InvariantCulture) == 0 ||
				string.Compare(context.Request.HttpMethod, "PROPFIND", true, CultureInfo.InvariantCulture) == 0)
			{
				return;
			}

            // StreamId names the FileTransferStream to read and also forms the session key
            // "streamid_<StreamId>" cleared in finally. A missing parameter gives null here.
            string streamId = Convert.ToString(context.Request.QueryString["StreamId"]);

            // make sure the session entries are removed afterwards
            try
            {
                // When officePlug is present it selects the attachment branches below and becomes
                // the download file name in place of DocumentName.
                string sourceAppExtension = context.Request.QueryString["officePlug"] != null ? Convert.ToString(context.Request.QueryString["officePlug"]) : null;
                string mimeType = context.Request.QueryString["MimeType"] != null ? Convert.ToString(context.Request.QueryString["MimeType"]) : null;
                string fileExtension = !string.IsNullOrEmpty(context.Request.QueryString["FileExtension"]) ? Convert.ToString(context.Request.QueryString["FileExtension"]) : "";
                CacheIdHandler cacheIdHandler = null;

                if (DocumentKey != null)
                {
                    // Exchanges the uniqueKey for a cache key through SecurityTokenMap. The
                    // CacheIdHandler built from that key supplies the FileTypeId behind every
                    // header decision below.
                    var cacheKey = (string)SecurityTokenMap.RetrieveAndRemove(DocumentKey);
                    cacheIdHandler = new CacheIdHandler(cacheKey);
                }

                long fileTypeId = 0;
                fileTypeId = Convert.ToInt64(cacheIdHandler.FileTypeId);

                // Ensures a leading dot: "xlsx" becomes ".xlsx", ".docx" stays as it is, and an
                // empty value becomes "." alone.
                if (fileExtension.Length == 0 || fileExtension[0] != '.') fileExtension = '.' + fileExtension;
                // For .xlsx, .docx and .pptx, any passed MimeType is replaced by the Open XML type
                // from getContentType. This comparison is case-sensitive, so ".XLSX" arriving with
                // a MimeType keeps the passed value.
                if (string.IsNullOrEmpty(mimeType) || (fileExtension == ".xlsx" || fileExtension == ".docx" || fileExtension == ".pptx"))
                {
                    mimeType = getContentType(fileExtension, cacheIdHandler.FileTypeId);
                }

                // Only the text "True", in any case, turns the workaround on; any other value, or
                // a missing parameter, leaves it off.
                string XRefWorkaround = context.Request.QueryString["XRefWorkaround"] != null ? Convert.ToString(context.Request.QueryString["XRefWorkaround"]) : "";

                // Headers by file type when officePlug is present: Excel always downloads as an
                // attachment. RTF is forced to application/msword and downloads only when
                // openOfficeDocumentsInSeparateWindow is on. PowerPoint adds no header here. Any
                // other type downloads when XRefWorkaround is True or the setting is on.
                if (fileTypeId == Convert.ToInt64(FileTypes.MsExcel))
                {
                    if (sourceAppExtension != null)
                    {
                        (string, string) headerNameValuePair = MeldanixHttpEncoder.HeaderNameValueEncode("Content-Disposition", "Attachment;Filename=\"" + sourceAppExtension + fileExtension + "\"");
                        string headerName = headerNameValuePair.Item1;
                        string headerValue = headerNameValuePair.Item2;
                        context.Response.AddHeader(headerName, headerValue);
                    }
                }
                else if (fileTypeId == Convert.ToInt64(FileTypes.Rtf))
                {
                    if (sourceAppExtension != null)
                    {
                        // Be certain MSWord content type is sent-down, even when a different type is passed,
                        // so IE will not prompt for content type.
                        mimeType = "application/msword";

                        if (OpenOfficeDocumentsInSeparateWindow)
                        {
                            (string, string) headerNameValuePair = MeldanixHttpEncoder.HeaderNameValueEncode("Content-Disposition", "Attachment;Filename=\"" + sourceAppExtension + fileExtension + "\"");
                            string headerName = headerNameValuePair.Item1;
                            string headerValue = headerNameValuePair.Item2;
                            context.Response.AddHeader(headerName, headerValue);
                        }
                    }
                }
                else if (fileTypeId == Convert.ToInt64(FileTypes.MsPowerPoint))
                {
                    // Do nothing for PowerPoint.  We always need to open the document in a new window.
                }
                else if (sourceAppExtension != null)
                    if (!string.IsNullOrEmpty(XRefWorkaround) &&
                        string.Compare(XRefWorkaround, bool.TrueString, true,
                                       CultureInfo.InvariantCulture) == 0 ||
                        OpenOfficeDocumentsInSeparateWindow)
                    {
                        (string, string) headerNameValuePair = MeldanixHttpEncoder.HeaderNameValueEncode("Content-Disposition", "Attachment;Filename=\"" + sourceAppExtension + fileExtension + "\"");
                        string headerName = headerNameValuePair.Item1;
                        string headerValue = headerNameValuePair.Item2;
                        context.Response.AddHeader(headerName, headerValue);
                    }

                // Without officePlug the file name comes from DocumentName. The disposition is
                // inline unless the separate-window setting is on, or the file is RTF and
                // OpenRTFasMSWord is off. Example: RTF with OpenRTFasMSWord on and no separate
                // window gives inline;Filename="<name>.doc" with type application/msword.
                if (sourceAppExtension == null)
                {
                    string contentDisposition = "inline";
                    if (OpenOfficeDocumentsInSeparateWindow ||
                        (fileTypeId == Convert.ToInt64(FileTypes.Rtf) && !OpenRTFasMSWord))
                        contentDisposition = "Attachment";

                    if (fileTypeId == Convert.ToInt64(FileTypes.Rtf) && OpenRTFasMSWord)
                    {
                        // Be certain MSWord content type is sent-down, even when a different type is passed,
                        // so IE will not prompt for content type.
                        mimeType = "application/msword";
                        // In some cases IE will add a .asp extension to the file.
                        // Passing down a 'doc' extension will avoid this.
                        fileExtension = ".doc";
                    }

                    (string, string) headerNameValuePair = MeldanixHttpEncoder.HeaderNameValueEncode("Content-Disposition", "" + contentDisposition + ";Filename=\"" + DocumentName + fileExtension + "\"");
                    string headerName = headerNameValuePair.Item1;
                    string headerValue = headerNameValuePair.Item2;
                    context.Response.AddHeader(headerName, headerValue);
                }

                using (FileTransferStream stream = new Meldanix.Types.FileTransferStream(MeldanixWebBase.Soa.ServiceClient, ServiceClientConfiguration.Instance.Url, streamId))
                {
                    const int bufferSize = 262144; //256K
                    byte[] buffer = new byte[bufferSize];
                    int bytesRead = 0;
                    // The first chunk is read before buffering is turned off and Content-Type is
                    // set, so a failure opening or reading the stream reaches the catch before any
                    // body bytes are written.
                    bytesRead = stream.Read(buffer, 0, buffer.Length);
                    // With buffering off, each Write is sent on to the client as it happens. The
                    // loop ends when Read returns 0 or the client disconnects.
                    context.Response.BufferOutput = false;
                    // Only the encoded value of the pair is used, because the type is set through
                    // the ContentType property rather than through AddHeader.
                    context.Response.ContentType = MeldanixHttpEncoder.HeaderNameValueEncode("Content-Type", mimeType).Item2;
                    while (bytesRead > 0 && context.Response.IsClientConnected)
                    {
                        context.Response.OutputStream.Write(buffer, 0, bytesRead);
                        bytesRead = stream.Read(buffer, 0, buffer.Length);
                    }
                }
            }
            catch (Exception exc)
            {
                // Errors are logged and not rethrown, so the client receives only whatever headers
                // and bytes were already sent.
                ErrorViewerWriter.Write(exc, true, null, Microsoft.Extensions.Logging.LogLevel.Error);
            }
            finally
            {
                // Runs for every non-probe request, including failed ones, so the stream's session
                // entry does not outlive this download.
                context.Session["streamid_" + streamId] = null;
                context.Session.Remove("streamid_" + streamId);
            }
        }

        /// <summary>
        /// Maps the extension to a MIME type case-insensitively. Unlisted extensions, such as "."
        /// or ".doc", fall back to the file type: Excel gives application/vnd.ms-excel, PowerPoint
        /// gives application/vnd.ms-powerpoint, and anything else, including a null id, gives
        /// application/msword.
        /// </summary>
        private string getContentType(string fileExtension, long? fileTypeId)
        {
            if (!string.IsNullOrEmpty(fileExtension))
            {
                fileExtension = fileExtension.ToLowerInvariant();
                switch (fileExtension)
                {
                    case ".xlsx":
                        return "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet";
                    case ".xlsb":
                        return "application/vnd.ms-excel.sheet.binary.macroEnabled.12";
                    case ".xlsm":
                        return "application/vnd.ms-excel.sheet.macroEnabled.12";
                    case ".docm":
                        return "application/vnd.ms-word.document.macroEnabled.12";
                    case ".docx":
                        return "application/vnd.openxmlformats-officedocument.wordprocessingml.document";
                    case ".dotm":
                        return "application/vnd.ms-word.template.macroEnabled.12";
                    case ".dotx":
                        return "application/vnd.openxmlformats-officedocument.wordprocessingml.template";
                    case ".xps":
                        return "application/vnd.ms-xpsdocument";
                    case ".ppsm":
                        return "application/vnd.ms-powerpoint.slideshow.macroEnabled.12";
                    case ".ppsx":
                        return "application/vnd.openxmlformats-officedocument.presentationml.slideshow";
                    case ".pptm":
                        return "application/vnd.ms-powerpoint.presentation.macroEnabled.12";
                    case ".pptx":
                        return "application/vnd.openxmlformats-officedocument.presentationml.presentation";
                }
            }
            switch(fileTypeId)
            {
                case (long)FileTypes.MsExcel:
                    return "application/vnd.ms-excel";
                case (long)FileTypes.MsPowerPoint:
                    return "application/vnd.ms-powerpoint";
                default:
                    return "application/msword";
            }
        }

        /// <summary>
        /// Read from AppSettings on every access. A missing key means false, and a value other than
        /// true or false (in any case) makes Convert.ToBoolean throw. The two switches below follow
        /// the same pattern.
        /// </summary>
        private bool OpenOfficeDocumentsInSeparateWindow =>
          WebConfigurationManager.AppSettings[@"openOfficeDocumentsInSeparateWindow"] != null && Convert.ToBoolean(WebConfigurationManager.AppSettings[@"openOfficeDocumentsInSeparateWindow"]);

        private bool EnableActiveXFormViewing =>
            WebConfigurationManager.AppSettings[@"__dev_enableActiveXFormViewing"] != null && Convert.ToBoolean(WebConfigurationManager.AppSettings[@"__dev_enableActiveXFormViewing"]);

        private bool OpenRTFasMSWord =>
            WebConfigurationManager.AppSettings[@"OpenRTFasMSWord"] != null && Convert.ToBoolean(WebConfigurationManager.AppSettings[@"OpenRTFasMSWord"]);

    }
}
