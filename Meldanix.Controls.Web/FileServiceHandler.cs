/*
 * Streams a stored document file from a service back to the browser, or wraps that download in an
 * HTML page. ProcessHandlerRequest reads its parameters and, when "framed" is true, writes only a
 * page whose iframe calls this handler again without that flag, so the second request does the
 * streaming. Otherwise AddParametersToRequest maps the parameters onto a RetrieveFileStream
 * service request. A streamed-file result gets its content type from WriteHeadersToResponse, is
 * copied to the output, and CheckForDisconnect may then end the session. Any exception is logged
 * and replaced by a localized error message.
 */
using System;
using System.Collections.Specialized;
using System.Web;
using Meldanix.Applications.Web;
using Meldanix.Applications.Web.Handlers;
using Meldanix.Applications.Web.Security;
using Meldanix.Applications.Web.Security.AntiForgery;
using Meldanix.Applications.Web.Utilities;
using Meldanix.Logging;
using Meldanix.Services.Client;
using Meldanix.Types;
using Microsoft.Extensions.Logging;

namespace Meldanix.Controls.Web
{
    [AntiForgery(IgnoreVerb.GET, "Page does not change data.")]
    public class FileServiceHandler : MeldanixBaseHandler
    {
        protected override void ProcessHandlerRequest(HttpContext context)
        {
            try
            {
                // POST reads form fields and every other verb reads the query string, so the same
                // parameter names work either way.
                NameValueCollection requestParams = context.Request.RequestType == "POST" ? context.Request.Form : context.Request.QueryString;

                bool framed = false;
                // A missing or unparseable value leaves framed false, so "yes" or "1" streams the
                // file directly.
                Boolean.TryParse(requestParams["framed"], out framed);

                if (framed)
                {
                    // Form and QueryString are read-only, so re-parsing their URL-encoded text
                    // gives a copy from which the frame writer can remove "framed".
                    WriteHtmlFrameToResponse(context, HttpUtility.ParseQueryString(requestParams.ToString()));
                    return;
                }

                // An explicit sessionID parameter wins over the session value; with neither
                // present, the session lookup throws and the catch below handles it.
                string sessionId = requestParams["sessionID"] != null
                                       ? requestParams["sessionID"]
                                       : context.Session["sessionID"].ToString();
                // Create request
                Meldanix.Public.IRequest request = MeldanixWebBase.Soa.CreateRequest("Meldanix\\WebControls\\Viewer", "ImageService\\RetrieveFileStream", sessionId);

                AddParametersToRequest(requestParams, request);

                // Execute request
                Meldanix.Public.IResponse soaResponse = MeldanixWebBase.Soa.ExecuteRequest(request);

                // A response of another concrete type throws InvalidCastException, which is
                // handled by the catch below.
                Meldanix.Types.Response response = (Meldanix.Types.Response)soaResponse;

                // If the response holds neither a streamed file nor a print error, nothing is
                // written and the body stays empty.
                if (response.Parameters.Values.Contains("Document-StreamedFile"))
                {
                    StreamedFile streamedFile = StreamedFile.FromResponse(response, "Document-StreamedFile");

                    string mimeType = null;
                    if (response["MimeType"] != null)
                        mimeType = response["MimeType"].ToString();

                    // Headers are set before the copy because ClearContent discards any body
                    // already buffered.
                    WriteHeadersToResponse(context, requestParams, mimeType);
                    Meldanix.Applications.Web.Utilities.StreamServerUtility.CopyFileTransferStreamToOutput(context.Response, MeldanixWebBase.Soa.ServiceClient, ServiceClientConfiguration.Instance.Url, streamedFile.Id);

                    //disconnect after the stream if closeSession is true.
                    CheckForDisconnect(context, requestParams);
                }
                else if (response.Parameters.Values.Contains("ErrorPrinting"))
                {
                    string errMessage = response.Parameters.Values["ErrorPrinting"].ToString();
                    // The page shows only the localized print error string, padded with
                    // non-breaking-space paragraphs.
                    context.Response.Write(String.Format("<p>&nbsp;</p><p>&nbsp;{0}</p>", MeldanixWebUtility.LocalizeStrings.Instance.Localize("STR_RC_PRINTERROR")));
                }
            }
            catch (Exception ex)
            {
                ErrorViewerWriter.Write(ex);
                context.Response.Write(MeldanixWebUtility.LocalizeStrings.Instance.Localize("STR_RC_ERRORPROCESSINGREQUEST"));
            }
        }

        /// <summary>
        /// A null or empty MIME type falls back to application/octet-stream, and Item2 of the
        /// encoded name/value pair is used as the header value.
        /// </summary>
        private void WriteHeadersToResponse(HttpContext context, NameValueCollection requestParams, string mimeType)
        {
            context.Response.ClearContent();
            if (String.IsNullOrEmpty(mimeType))
            {
                context.Response.ContentType = MeldanixHttpEncoder.HeaderNameValueEncode("Content-Type", "application/octet-stream").Item2;
            }
            else
            {
                context.Response.ContentType = MeldanixHttpEncoder.HeaderNameValueEncode("Content-Type", mimeType).Item2;
            }
        }

        /// <summary>
        /// For example, "docID=5&amp;framed=true" produces an iframe src of
        /// "{VirtualRoot}/FileServiceHandler.ashx?docID=5", which fills the whole viewport.
        /// </summary>
        private void WriteHtmlFrameToResponse(HttpContext context, NameValueCollection requestParams)
        {
            requestParams.Remove("framed");
            context.Response.Clear();
            context.Response.ContentType = "text/html";
            var printString                = MeldanixWebUtility.LocalizeStrings.Instance.Localize("STR_RC_PRINTDOCUMENT");

            string title        = printString;
            string src          = $"{WebClientConfig.Instance.VirtualRoot}/FileServiceHandler.ashx?{requestParams.ToString()}";
            string htmlFrameTAG = $@"<!DOCTYPE html>
	<html>
	<head>
		<title>{title}</title>
		<style>
			*
			{{
				padding: 0;
				margin: 0;
				box-sizing:border-box;
			}}

			html, body, iframe
			{{
				width: 100%;
				height: 100%;
			}}

			body, iframe
			{{
				overflow: hidden;
			}}
		</style>
	</head>
	<body>
		<iframe src=""{HttpUtility.HtmlAttributeEncode(src)}"" title=""{title}"" scrolling=""no""></iframe>
	</body>
	</html>";

            context.Response.Write(htmlFrameTAG);
        }

        /// <summary>
        /// Maps client names onto service names, such as providerType to Overlay, print to ForPrint
        /// and page-section to PageSectionExtent. DocumentId is always added, even when docID is
        /// absent. pageID is skipped when empty, and the other keys are skipped only when missing.
        /// </summary>
        private void AddParametersToRequest(NameValueCollection requestParams, Public.IRequest request)
        {
            request.AddParameter("DocumentId", requestParams["docID"]);

            if (StringUtils.IsNotNullOrEmpty(requestParams["pageID"]))
                request.AddParameter("PageId", requestParams["pageID"]);

            if (requestParams["fileTypeID"] != null)
                request.AddParameter("FileTypeID", requestParams["fileTypeID"]);

            if (requestParams["revisionID"] != null)
                request.AddParameter("RevisionID", requestParams["revisionID"]);

            if (requestParams["providerType"] != null)
                request.AddParameter("Overlay", requestParams["providerType"]);

            if (requestParams["rawData"] != null)
                request.AddParameter("RawData", requestParams["rawData"]);

            if (requestParams["honorOverlayConfiguration"] != null)
                request.AddParameter("HonorOverlayConfiguration", requestParams["honorOverlayConfiguration"]);

            if (requestParams["print"] != null)
                request.AddParameter("ForPrint", requestParams["print"]);

            if (requestParams["page-section"] != null)
                request.AddParameter("PageSectionExtent", requestParams["page-section"]);

            if (requestParams["suggestOverlay"] != null)
                request.AddParameter("SuggestOverlay", requestParams["suggestOverlay"]);


            if (requestParams["textFontID"] != null)
                request.AddParameter("FontID", requestParams["textFontID"]);

            if (requestParams["contentType"] != null)
                request.AddParameter("ContentType", requestParams["contentType"]);

            if (requestParams["GetAsSinglePDFFile"] != null)
            {
                request.AddParameter("GetAsSinglePDFFile", requestParams["GetAsSinglePDFFile"]);
            }

            if (requestParams["PageRange"] != null)
            {
                request.AddParameter("PageRange", requestParams["PageRange"]);
            }
        }

        private void CheckForDisconnect(HttpContext context, NameValueCollection requestParams)
        {
            // Convert.ToBoolean throws FormatException on values such as "1". That exception
            // occurs after the file has streamed and reaches the outer catch.
            bool closeSession = requestParams["closeSession"] != null && Convert.ToBoolean(requestParams["closeSession"]);

            if (closeSession)
            {
                // Logout uses the session's own ID, not any sessionID request parameter used for
                // the download.
                string sessionId = context.Session["sessionID"].ToString();
                var request      = MeldanixWebBase.Soa.CreateRequest("OnBase\\Client", "Logout\\DisconnectSession", sessionId);
                request.AddParameter("SessionID", sessionId);
                MeldanixWebBase.Soa.ExecuteRequest(request);
            }
        }
    }
}
