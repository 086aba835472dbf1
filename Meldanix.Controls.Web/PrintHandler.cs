/*
 * Handles print requests over HTTP, choosing one of three paths from an "action" value: streaming
 * a print file rendered by the service, logging a print done in the browser, or writing an HTML
 * page of page images that opens the browser print dialog. The API path either returns a framed
 * page whose iframe calls this handler again without "framed", or forwards the request values to a
 * service request and copies the returned streamed file into the response. The HTML path builds a
 * cache id and checks the print privilege and page count in one batched service call. It then
 * clamps the page range, logs the print and writes one image per page, each with its own token.
 * TranslateStrings fills the localized label fields, and PrintAndLog calls it before writing any
 * markup that uses them.
 */
using System;
using System.Collections.Specialized;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using Meldanix.Applications.Web;
using Meldanix.Applications.Web.Handlers;
using Meldanix.Applications.Web.Security;
using Meldanix.Applications.Web.Utilities;
using Meldanix.Controls.Web.Viewer;
using Meldanix.Logging;
using Meldanix.Public;
using Meldanix.Services.Client;
using Meldanix.Types;

namespace Meldanix.Controls.Web
{
    /// <summary>
    /// Labels are held in instance fields between TranslateStrings and the write methods, so each
    /// request's page is built by calls on a single instance.
    /// </summary>
    public class PrintHandler : MeldanixBaseHandler
    {
        /// <summary>
        /// These stay empty until TranslateStrings runs, so WriteActions or the page title would
        /// render blank text if called before it.
        /// </summary>
        private string strRcPrint = string.Empty;
        private string strRcClose = string.Empty;
        private string strRcPrintDocument = string.Empty;
        /// <summary>
        /// The "Att" variants are localized with attribute escaping because they go into title
        /// attributes rather than element text.
        /// </summary>
        private string strRcPrintAtt = string.Empty;
        private string strRcCloseAtt = string.Empty;

        /// <summary>
        /// A missing or unknown action matches no case and writes nothing. Any exception from the
        /// three paths is logged and followed by a localized error message, written after whatever
        /// output the path had already produced.
        /// </summary>
        protected override void ProcessHandlerRequest(HttpContext context)
        {
            try
            {
                string action = MeldanixWebUtility.QueryStringOrForm(context.Request, "action");

                switch (action)
                {
                    case "PrintApi":
                        PrintApi(context);
                        break;
                    case "LogPrintAction":
                        LogPrintAction(context);
                        break;
                    case "Print":
                        PrintAndLog(context);
                        break;
                }
            }
            catch (Exception ex)
            {
                ErrorViewerWriter.Write(ex, true);
                context.Response.Write(Localize("STR_RC_ERRORPROCESSINGREQUEST"));
            }
        }

        private void PrintApi(HttpContext context)
        {
            // The method picks a single collection by request method, so a POST ignores values
            // sent on the query string.
            var queryParams = context.Request.RequestType == "POST" ? context.Request.Form : context.Request.QueryString;

            bool framed = false;
            // TryParse leaves framed false for a missing or non-boolean value, so "True" frames
            // the output and "yes" does not.
            bool.TryParse(queryParams["framed"], out framed);

            if (framed)
            {
                // ParseQueryString over the URL-encoded text gives a writable copy, which is
                // needed because the request's own collections are read-only and the frame step
                // removes a key.
                PrintApiWrapResponseInFrame(context.Response, HttpUtility.ParseQueryString(queryParams.ToString()));
                return;
            }

            // ToString throws if the session holds no id, and ProcessHandlerRequest turns that
            // into the error message.
            var sessionId = context.Session["sessionID"].ToString();

            IRequest soaRequest = Soa.CreateRequest("ONBASE\\CONTROLS", "PrintApi\\PrintApiRender", sessionId);

            PrintApiAddParameters(queryParams, soaRequest);

            IResponse soaResponse = Soa.ExecuteRequest(soaRequest);

            // The reply is read three ways: a streamed file to send, a rendering error to log, or
            // neither.
            if (soaResponse.Parameters.Values.ContainsKey("Document-StreamedFile"))
            {
                // Only the streamed file's Id is used below, to fetch the content from the
                // service.
                StreamedFile streamedFile = StreamedFile.FromResponse((Response)soaResponse, "Document-StreamedFile");

                string mimeType = null;
                if (soaResponse.Parameters.Values.ContainsKey("MimeType"))
                {
                    mimeType = soaResponse.Parameters.Values["MimeType"].ToString();
                }

                // Headers are set before copying, because the copy writes the body directly to the
                // response.
                PrintApiWriteHeaders(context.Response, queryParams, mimeType);

                // The file is copied from the service at the configured URL by its id, rather than
                // loaded from the response parameters.
                Meldanix.Applications.Web.Utilities.StreamServerUtility.CopyFileTransferStreamToOutput(
                    context.Response,
                    Soa.ServiceClient,
                    ServiceClientConfiguration.Instance.Url,
                    streamedFile.Id);
            }
            else if (soaResponse.Parameters.Values.ContainsKey("ErrorRendering"))
            {
                // The "as" cast yields null if the value is not a string; the detail goes to the
                // error log while the user sees only a generic message.
                string renderingError = soaResponse.Parameters.Values["ErrorRendering"] as string;

                ErrorViewerWriter.WriteMessage(renderingError);

                context.Response.Write(Localize("STR_RC_PRINTERROR"));
            }
            else
            {
                context.Response.Write(Localize("STR_RC_UNABLETOPRINTDOCUMENTS"));
            }
        }

        /// <summary>
        /// Each fixed name is forwarded with whatever the collection returns, which is null for a
        /// name not sent. Only the workflow key is left out when empty.
        /// </summary>
        private void PrintApiAddParameters(NameValueCollection requestParams, IRequest request)
        {
            request.AddParameter("docIDs", requestParams["docIDs"]);
            request.AddParameter("revisionID", requestParams["revisionID"]);
            request.AddParameter("fileTypeID", requestParams["fileTypeID"]);
            request.AddParameter("revisionOption", requestParams["revisionOption"]);
            request.AddParameter("pageRange", requestParams["pageRange"]);
            request.AddParameter("overlay", requestParams["overlay"]);
            request.AddParameter("overlayFaxCompatible", requestParams["overlayFaxCompatible"]);
            request.AddParameter("noteAnnotations", requestParams["noteAnnotations"]);
            request.AddParameter("noteText", requestParams["noteText"]);
            request.AddParameter("noteTextSeparate", requestParams["noteTextSeparate"]);

            var workflowUserInterfaceKey = requestParams["workflowUserInterfaceKey"];
            if (!StringUtils.IsNullOrEmpty(workflowUserInterfaceKey))
            {
                request.AddParameter("workflowUserInterfaceKey", workflowUserInterfaceKey);
            }

            request.AddParameter("continuousFlow", requestParams["continuousFlow"]);
            request.AddParameter("printFormatId", requestParams["printFormatId"]);
            request.AddParameter("isColor", requestParams["isColor"]);
            request.AddParameter("orientation", requestParams["orientation"]);
        }

        private void PrintApiWrapResponseInFrame(HttpResponse response, NameValueCollection requestParams)
        {
            // Dropping "framed" makes the iframe's request take the streaming path instead of
            // producing another frame.
            requestParams.Remove("framed");

            response.Clear();
            response.ContentType = "text/html";

            string title = Localize("STR_RC_PRINTDOCUMENT");

            string cssDocumentBody = "html,body,iframe{box-sizing:border-box;width:100%;height:100%;margin:0;"
                                     + "overflow:hidden;border:none;}";

            // The remaining parameters are re-encoded into the iframe URL, and the whole URL is
            // attribute-encoded because it sits inside a single-quoted src.
            string printFrameSrc = HttpUtility.HtmlAttributeEncode(WebClientConfig.Instance.VirtualRoot
                                   + "/PrintHandler.ashx?"
                                   + requestParams.ToString());

            // The style makes the iframe fill the viewport with no border or scrollbars, so the
            // streamed file appears to be the whole page.
            string pageContent = "<!DOCTYPE html>"
                                 + "<html>"
                                 + "<head>"
                                 + "<title>" + title + "</title>"
                                 + "<style>" + cssDocumentBody + "</style>"
                                 + "</head>"
                                 + "<body>"
                                 + "<iframe src='" + printFrameSrc + "' title='" + title + "'></iframe>"
                                 + "</body>"
                                 + "</html>";

            response.Write(pageContent);
        }

        /// <summary>
        /// ClearContent drops any buffered body but keeps the headers. A missing or empty MimeType
        /// from the service falls back to a generic binary type.
        /// </summary>
        private void PrintApiWriteHeaders(HttpResponse response, NameValueCollection requestParams, string mimeType)
        {
            response.ClearContent();

            if (string.IsNullOrEmpty(mimeType))
            {
                response.ContentType = "application/octet-stream";
            }
            else
            {
                response.ContentType = mimeType;
            }
        }

        /// <summary>
        /// The privilege check and the print-properties lookup run as one request list, and each
        /// response is found by its request's Guid. PageCount, IsRenderable and FileTypeId are
        /// written back into cacheId, and the canprint flag is returned.
        /// </summary>
        private bool GetPrivilegesAndDocumentPageCount(ref CacheIdHandler cacheId, string wfUserInterfaceKey)
        {
            //We'll be setting up two requests, and executing them together as one request list
            IRequestList requests = Soa.CreateRequestList();

            //Setup Privilege Request
            string sessionId = HttpContext.Current.Session["sessionId"] as string;
            // The workflow key is added only when non-empty, so an absent key sends no parameter
            // at all.
            IRequest verifyUserCanPrintRequest = Soa.CreateRequest("ONBASE\\CONTROLS", "Viewer\\VerifyUserCanPrint", sessionId);
            verifyUserCanPrintRequest.AddParameter("documentID", cacheId.DocumentId);
            if (!string.IsNullOrEmpty(wfUserInterfaceKey))
            {
                verifyUserCanPrintRequest.AddParameter("workflowUserInterfaceKey", wfUserInterfaceKey);
            }
            requests.Add(verifyUserCanPrintRequest);

            //Setup Page Count/Revision Request
            IRequest revisionRequest = Soa.CreateRequest("ONBASE\\CONTROLS", "Viewer\\GetPrintProperties", sessionId);
            // The revision and file type from the cache id are sent along, and the reply's file
            // type replaces the one sent.
            revisionRequest.AddParameter("documentID", cacheId.DocumentId);
            revisionRequest.AddParameter("revisionID", cacheId.RevisionId);
            revisionRequest.AddParameter("fileTypeId", cacheId.FileTypeId);
            requests.Add(revisionRequest);

            //Execute
            IResponseList responses = Soa.ExecuteRequestList(requests);

            //Process Page Count/Revision Request
            IResponse revisionResponse = responses.GetResponse(revisionRequest.Guid);
            long pageCount = Convert.ToInt64(revisionResponse.Parameters.Values["pageCount"]);
            bool isRenderable = Convert.ToBoolean(revisionResponse.Parameters.Values["canConvertToImage"]);
            long fileTypeId = Convert.ToInt64(revisionResponse.Parameters.Values["fileTypeID"]);

            // PrintAndLog reads these values in GetPageRange and WritePageImages, so this call
            // must come before both.
            cacheId.PageCount = pageCount;
            cacheId.IsRenderable = isRenderable;

            // The user who viewed the document might first delete it then restore it using the undelete
            // feature. We need to update the cacheId with the possibly new revision information!
            cacheId.FileTypeId = fileTypeId;

            //Process Privileges Request
            IResponse verifyUserCanPrintResponse = responses.GetResponse(verifyUserCanPrintRequest.Guid);
            // A null canprint value converts to false, which denies printing.
            IElement permsElm = verifyUserCanPrintResponse.Parameters.AccessElement("permissions");
            bool userCanPrint = Convert.ToBoolean(permsElm.Properties["canprint"]);

            return userCanPrint;
        }

        /// <summary>
        /// Records a print done by the browser. A DocumentID that does not parse stays 0, and
        /// PrintLogger skips the log for it. A PageCount that does not parse becomes 0, and an
        /// empty printer name is replaced by the localized local-printer label.
        /// </summary>
        private void LogPrintAction(HttpContext context)
        {
            long documentID = 0;
            long.TryParse(MeldanixWebUtility.QueryStringOrForm(context.Request, "DocumentID"), out documentID);

            long pageCount = 0;
            long.TryParse(MeldanixWebUtility.QueryStringOrForm(context.Request, "PageCount"), out pageCount);

            string printerName = MeldanixWebUtility.QueryStringOrForm(context.Request, "PrinterName");

            PrintLogger.Log(documentID, pageCount, printerName);
        }

        /// <summary>
        /// Writes a complete HTML page: styles, an optional font stylesheet, scripts, action links,
        /// then page images or a message. The finally block closes the form, body and html even
        /// when an exception is rethrown to ProcessHandlerRequest.
        /// </summary>
        private void PrintAndLog(HttpContext context)
        {
            //Localize Strings
            TranslateStrings();

            //Setup WAC Basics - *WARNING* Any Changes to these section should be reviewed - do not touch unless you know what youre doing!
            using (HtmlTextWriter writer = new HtmlTextWriter(context.Response.Output))
            {
                writer.WriteLine("<!DOCTYPE html>");
                writer.WriteLine("<html>");
                writer.WriteLine("<head>");
                writer.WriteLine(@"<title>{0}</title>", strRcPrintDocument);

                WriteStyles(writer);

                // A missing session value converts to an empty string, so no font link is written.
                string fontPath = Convert.ToString(context.Session["__fontCss"]);
                if (StringUtils.IsNotNullOrEmpty(fontPath))
                {
                    writer.WriteLine("<link rel=\"stylesheet\" type=\"text/css\" href=\"{0}\">", fontPath);
                }

                writer.WriteLine("</head>");
                // Right-click is suppressed by returning false from oncontextmenu unless the
                // configuration allows viewing source.
                var contextMenu = Meldanix.Applications.Web.Configuration.AllowViewSource ? "return true;" : "return false;";

                // Normal virtual root won't work here, clever place holder hack will suffice.
                Page currentPage = new Page();
                // The script at this URL supplies the $OB helpers that the startup script calls.
                var commonScriptUrl = EmbeddedScripts.GetWebResourceUrl(currentPage, "Meldanix.Web.Resources.Scripts.OBCommon.js");

                // The body starts with the wait cursor, and init() switches it back to auto once
                // the page has loaded.
                writer.WriteLine("<body class=\"wait\" onload=\"init();\" oncontextmenu=\"{0}\">", contextMenu);
                writer.WriteLine("<form id=\"Form1\" method=\"post\" runat=\"server\">");
                writer.WriteLine("<script src=\"{0}\" type=\"text/javascript\"></script>", commonScriptUrl);

                //Setup VAC Basics
                bool closeAfterPrint = Convert.ToBoolean(MeldanixWebUtility.QueryStringOrForm(context.Request, "closeAfterPrint"));
                // A missing closeAfterPrint value is null and converts to false.
                WriteStartupScript(writer, closeAfterPrint);
                WriteActions(writer);

                try
                {
                    // "id" is a token from an earlier request. Without it, a cache id is built
                    // from the request values and stored under a new token, so both cases continue
                    // by resolving a token.
                    string sID = Convert.ToString(MeldanixWebUtility.QueryStringOrForm(context.Request, "id"));

                    if (string.IsNullOrEmpty(sID))
                    {
                        CacheIdHandler tempId = new CacheIdHandler();

                        tempId.SessionId = Convert.ToString(HttpContext.Current.Session["sessionId"]);

                        // If token is present, we are coming from IRW (query string)
                        // Otherwise, it's a doc Id (form elements).
                        if (StringUtils.IsNotNullOrEmpty(MeldanixWebUtility.QueryStringOrForm(context.Request, "token")))
                        {
                            // The token resolves to the document id through the same map that
                            // holds cache ids.
                            long obDocId = Convert.ToInt64(SecurityTokenMap.Retrieve(MeldanixWebUtility.QueryStringOrForm(context.Request, "token")));
                            tempId.DocumentId = obDocId;
                        }
                        else if (StringUtils.IsNotNullOrEmpty(MeldanixWebUtility.QueryStringOrForm(context.Request, "documentId")))
                        {
                            tempId.DocumentId = Convert.ToInt64(MeldanixWebUtility.QueryStringOrForm(context.Request, "documentId"));
                        }
                        // Missing revision or file type values are null strings, which
                        // Convert.ToInt64 turns into 0.
                        tempId.RevisionId = Convert.ToInt64(MeldanixWebUtility.QueryStringOrForm(context.Request, "revisionId"));
                        tempId.FileTypeId = Convert.ToInt64(MeldanixWebUtility.QueryStringOrForm(context.Request, "fileTypeId"));
                        // When overlay is absent, it defaults to false instead of being parsed.
                        tempId.Overlay = StringUtils.IsNotNullOrEmpty(MeldanixWebUtility.QueryStringOrForm(context.Request, "overlay")) ? Convert.ToBoolean(MeldanixWebUtility.QueryStringOrForm(context.Request, "overlay")) : false;

                        sID = SecurityTokenMap.CreateToken(tempId.GetCacheId(false));//Save the long string cacheId to a map and simply pass around access a simple guid
                    }

                    // Both branches meet here: the token yields the cache id string, which is
                    // parsed back into a handler.
                    CacheIdHandler cacheID = new CacheIdHandler((string)SecurityTokenMap.Retrieve(sID));//Retrieve the simpler string from guid, convert to a cacheId for method

                    //Make sure user can print
                    if (GetPrivilegesAndDocumentPageCount(ref cacheID, MeldanixWebUtility.QueryStringOrForm(context.Request, "workflowUserInterfaceKey")))
                    {
                        //Determine page range to print
                        long firstPageIndex = 0, lastPageIndex = 0;
                        // The range is worked out after the privilege call because it needs the
                        // PageCount that call filled in.
                        GetPageRange(ref firstPageIndex, ref lastPageIndex, context, cacheID);

                        //Log Document Printing
                        long pageCount = lastPageIndex - firstPageIndex + 1;
                        // The logged count is the size of the range, so "2-4" gives indexes 1..3
                        // and a count of 3. A document with PageCount 0 and range "all" gives
                        // indexes 0..-1 and a count of 0.
                        PrintLogger.Log(cacheID.DocumentId, pageCount);

                        //VAC without the chrome!
                        bool doPrint = WritePageImages(writer, cacheID, firstPageIndex, lastPageIndex);
                        // Setting window.doPrint lets init() open the print dialog, which happens
                        // only when page images were written.
                        if (doPrint)
                        {
                            writer.WriteLine("<script type=\"text/javascript\">window.doPrint = true;</script>");
                        }
                    }
                    else
                    {
                        // Without print rights, the page shows a message instead of images.
                        writer.WriteLine(@"<p>{0}</p>", Localize("STR_RC_INSUFFICIENTPRINTRIGHTS"));
                        // This hides the Print/Close links and sets the global closeAfterPrint to
                        // false, so the window stays open.
                        writer.WriteLine("<script type=\"text/javascript\">document.getElementById('divActions').style.display = 'none'; closeAfterPrint = false;</script>");
                    }
                }
                catch (Exception)
                {
                    // The error text is written into the page before the exception is rethrown,
                    // and the finally block still closes the markup.
                    writer.WriteLine(@"<p>{0}</p>", Localize("STR_RC_ERRORPROCESSINGREQUEST"));
                    writer.WriteLine("<script type=\"text/javascript\">closeAfterPrint = false;</script>");
                    throw;
                }
                finally
                {
                    // The closing tags run on success, denial and error alike, so the page stays
                    // well formed.
                    writer.WriteLine("</form>");
                    // Close our page elements.
                    writer.WriteLine("</body>");
                    writer.WriteLine("</html>");
                }
            }
        }

        /// <summary>
        /// init() runs on body load. It prints when doPrint is set, then detects the end of the
        /// dialog: on Firefox by the first focus, mousemove or beforeunload event, elsewhere by a
        /// 500 ms timer. On close it publishes "printDialogueClosed" to the origin window's
        /// Messenger and closes the window when closeAfterPrint is true. The server value is
        /// written as the string "True" or "False" and read with isTrue, and later inline scripts
        /// can overwrite it with false.
        /// </summary>
        private void WriteStartupScript(HtmlTextWriter writer, bool closeAfterPrint)
        {
            //Open Print Dialogue and Perform Cleanup
            writer.WriteLine(@"<script type=""text/javascript"">
				function init()
				{
					if (window.doPrint)
					{
						self.print();
					}

					// Workaround. The following if/else block will execute before the print dialogue appears, hence the timeouts
					// Unfortunately none of the browsers seem to properly fire off events properly when the print dialogue is closed
					// In addition to this, firefox will still execute script while the print dialog is open
					// where as other browsers will halt code execution
					if($OB.utils.browser.isFirefox)
					{
						setTimeout(function() { $OB(window).addEvent(""focus"", printDialogueClosed); }, 500);
						setTimeout(function() { $OB(window).addEvent(""mousemove"", printDialogueClosed); }, 500);
						$OB(window).addEvent(""beforeunload"", printDialogueClosed);
					}
					else
					{
						setTimeout( notifyDialogueWasClosed, 500);
					}

					document.getElementById('printLink').style.cursor='pointer';
					document.body.style.cursor='auto';
				}

				function closeWindow()
				{
					// Figure out if you are in a dialog to determine what to close
					var objToClose = self;
					var topFrame = $OB.utils.getTopFrame();
					if (""DialogManager"" in topFrame)
					{
						var dialog = topFrame.DialogManager.getDialog(window);
						if ($OB.utils.exists(dialog))
						{
							objToClose = dialog;
						}
					}
					objToClose.close();
				}

				var dialogueClosed = false;
				function printDialogueClosed()
				{
					// Prevent needless execution
					if(!dialogueClosed)
					{
						dialogueClosed = true;
						notifyDialogueWasClosed();
					}
				}
					
				var closeAfterPrint = '" + Convert.ToString(closeAfterPrint) + @"';
				function notifyDialogueWasClosed()
				{
					var messenger = $OB.utils.getOriginWindow().Messenger;

					if (messenger)
					{
						messenger.publish(""printDialogueClosed"");
					}
					if($OB.utils.isTrue(closeAfterPrint))
					{
						window.close();
					}
				}
			</script>");
        }

        private void WriteStyles(HtmlTextWriter writer)
        {
            // The print-media sheet hides divActions, so the Print and Close links never appear on
            // paper.
            writer.WriteLine(@"<style type=""text/css"" media=""print"">");
            writer.WriteLine("#divActions { display:none; }");
            writer.WriteLine("</style>");
            writer.WriteLine(@"<style type=""text/css"">");

            // For right-to-left locales, the body direction is flipped, and alignFarRight below
            // uses an alignment value that changes with it.
            if (Locale.IsRTL)
            {
                writer.WriteLine("body{ direction: rtl;}");
            }

            writer.WriteLine("*{ margin: 0; padding: 0; }");
            writer.WriteLine("A{ color: blue; }");
            writer.WriteLine(".pageImage{ max-width: 700px; max-height: 854px; }");
            // The !important rule lets "lastPage" cancel the forced break of "pageContainer" on
            // the final page, so no blank sheet follows it.
            writer.WriteLine(".lastPage{ page-break-after: auto !important;}");
            // Each page sits in a fixed 700x854 box with a forced page break after it, and the
            // image's max size matches the box.
            writer.WriteLine(".pageContainer{ clear: both; width: 700px; height: 854px; page-break-after: always; }");
            writer.WriteLine(".wait{ cursor: wait; }");
            writer.WriteLine(".alignFarRight{ width: 100%; text-align: " + MeldanixWebUtility.InvertableRight + "; }");
            writer.WriteLine("</style>");
        }

        private void WriteActions(HtmlTextWriter writer)
        {
            // The action links sit in divActions, which the print stylesheet hides and the
            // no-rights script removes from view.
            writer.WriteLine("<div id=\"divActions\" class=\"alignFarRight \">");
            // The link starts with the wait cursor class, and init() gives it a pointer cursor
            // once loading ends.
            writer.WriteLine("<a id=\"printLink\" href=\"javascript:self.print();\" class=\"wait\" title=\"{0}\">{1}</a>&nbsp;", strRcPrintAtt, strRcPrint);
            writer.WriteLine("<a href=\"javascript:closeWindow();\" title=\"{0}\">{1}</a>", strRcCloseAtt, strRcClose);
            writer.WriteLine("</div>");
        }

        /// <summary>
        /// Each index in the inclusive range gets one image. The shared cacheId has its PageId set
        /// per page, is serialized, URL-encoded and stored under a fresh token, so PageId stays at
        /// the last index afterwards. A document that cannot be rendered gets a message instead,
        /// its auto-close is cancelled, and the method returns false.
        /// </summary>
        private bool WritePageImages(HtmlTextWriter writer, CacheIdHandler cacheId, long firstPageIndex, long lastPageIndex)
        {
            bool doPrint = true;

            if (cacheId.IsRenderable)
            {
                for (long pageIndex = firstPageIndex; pageIndex <= lastPageIndex; pageIndex++)
                {
                    cacheId.PageId = pageIndex;

                    bool lastPage = pageIndex == lastPageIndex;

                    string cache = cacheId.GetCacheId(false);

                    // A separate token per page keeps the full cache id out of the image URL.
                    string token = SecurityTokenMap.CreateToken(HttpUtility.UrlEncode(cache));

                    WritePageImage(writer, token, lastPage);
                }
            }
            else
            {
                writer.WriteLine("<p id=\"notSupported\">{0}</p>", @Localize("STR_RC_UNABLE_TO_CONVERT_TO_PRINTABLE_FORMAT"));
                writer.WriteLine("<script type=\"text/javascript\">closeAfterPrint = false;</script>");
                doPrint = false;
            }

            return doPrint;
        }

        private void WritePageImage(HtmlTextWriter writer, string token, bool isLastPage)
        {
            // Only the last container gets "lastPage", which removes its trailing page break.
            if (isLastPage)
            {
                writer.AddAttribute(HtmlTextWriterAttribute.Class, "pageContainer lastPage");
            }
            else
            {
                writer.AddAttribute(HtmlTextWriterAttribute.Class, "pageContainer");
            }

            writer.RenderBeginTag(HtmlTextWriterTag.Div);

            writer.AddAttribute(HtmlTextWriterAttribute.Class, "pageImage");
            // The src is relative, so the image handler is resolved against this handler's own
            // path.
            writer.AddAttribute(HtmlTextWriterAttribute.Src, string.Format("ImageHandler.ashx?id={0}&print=true", token));

            // Set the img src to empty string in order to work with wai aria 508 recommendation
            writer.AddAttribute(HtmlTextWriterAttribute.Alt, String.Empty);
            writer.RenderBeginTag(HtmlTextWriterTag.Img);
            writer.RenderEndTag();

            writer.RenderEndTag();
        }

        /// <summary>
        /// An empty value means "all". "currentpage" uses the PageId carried in the cache id. Any
        /// other value is read as a 1-based "a-b" or "n" and converted to 0-based indexes, and a
        /// non-numeric value throws, which PrintAndLog reports as an error. The result is then
        /// clamped to the document: "3-10" with PageCount 5 becomes 2..9, then 2..4.
        /// </summary>
        private void GetPageRange(ref long firstPageIndex, ref long lastPageIndex, HttpContext context, CacheIdHandler cacheId)
        {
            string printRange = StringUtils.IsNullOrEmpty(MeldanixWebUtility.QueryStringOrForm(context.Request, "printrange")) ? "all" : MeldanixWebUtility.QueryStringOrForm(context.Request, "printrange").ToString();

            switch (printRange)
            {
                case "all":
                    firstPageIndex = 0;
                    lastPageIndex = cacheId.PageCount - 1;
                    break;
                case "currentpage":
                    firstPageIndex = cacheId.PageId;
                    lastPageIndex = firstPageIndex;
                    break;
                default:
                    // With only one number, the split returns one element, so the range is that
                    // single page.
                    string[] range = printRange.Split('-');
                    if (range.Length > 1)
                    {
                        firstPageIndex = Convert.ToInt64(range[0]) - 1;
                        lastPageIndex = Convert.ToInt64(range[1]) - 1;
                    }
                    else
                    {
                        firstPageIndex = Convert.ToInt64(range[0]) - 1;
                        lastPageIndex = firstPageIndex;
                    }
                    break;
            }

            // A page number of 0 or less becomes index -1 or lower and is raised to 0 here.
            if (firstPageIndex < 0)
            {
                firstPageIndex = 0;
            }

            // Indexes past the end are cut to the last page. With PageCount 0, the value -1 is
            // left unchanged, so no pages are written.
            if (lastPageIndex >= cacheId.PageCount)
            {
                lastPageIndex = cacheId.PageCount - 1;
            }
        }

        /// <summary>
        /// This fills the label fields used by PrintAndLog and WriteActions. The title attributes
        /// get separately escaped copies of the same strings.
        /// </summary>
        private void TranslateStrings()
        {
            strRcPrint = Localize("STR_RC_PRINT");
            strRcClose = Localize("STR_RC_CLOSE");
            strRcPrintDocument = Localize("STR_RC_PRINTDOCUMENT");
            strRcPrintAtt = Localize("STR_RC_PRINT", EscapeType.Attribute);
            strRcCloseAtt = Localize("STR_RC_CLOSE", EscapeType.Attribute);
        }
    }
}
