/*
 * HTTP handler that writes a document's content to the response, either as a PDF stream or, for
 * one file type id, as base64 text. ProcessHandlerRequest reads the query string and session. For
 * user agents containing android or edge, it answers the first request of each pair with headers
 * only. For user agents containing chrome, it fetches the PDF stream through a service request and
 * stores it in session before streaming. Both streaming methods read the StreamedFile stored under
 * "pageStream_" plus the docId query value, and the finally block removes that entry after every
 * attempt that gets past the paired-request check.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.SessionState;
using Meldanix.Applications.Web;
using Meldanix.Applications.Web.Handlers;
using Meldanix.Applications.Web.Utilities;
using Meldanix.Common;
using Meldanix.Core.ServiceHandlers.Enumerations;
using Meldanix.Logging;
using Meldanix.Public;
using Meldanix.Services.Client;
using Meldanix.Types;
using Utility = Meldanix.Applications.Web.Utilities.Utility;

namespace Meldanix.Controls.Web.GenericViewer
{
    public class PdfHandler : MeldanixBaseHandler
    {
        /// <summary>
        /// Set at the start of each ProcessHandlerRequest and used by the helper methods in place
        /// of the context.
        /// </summary>
        private HttpResponse m_httpResponse = null;
        private HttpRequest m_httpRequest = null;
        private HttpSessionState m_pageSession = null;
        private string _documentName = null;

        private HttpResponse Response
        {
            get { return m_httpResponse; }
            set { m_httpResponse = value; }
        }

        private HttpRequest Request
        {
            get { return m_httpRequest; }
            set { m_httpRequest = value; }
        }

        private HttpSessionState PageSession
        {
            get { return m_pageSession; }
            set { m_pageSession = value; }
        }

        private string DocumentName
        {
            get
            {
                // Computed once per handler instance. If the chrome branch has already set
                // _documentName from the service response, the session is not read.
                if (_documentName == null)
                {
                    // In an ASCII-only locale the name comes from the session's "pdfDocName"
                    // entry, which is removed after this single read. Otherwise the name is
                    // PDFDocument followed by the next value of a session counter, so the header
                    // carries only ASCII characters.
                    if (Locale.AsciiCharactersOnly())
                    {
                        // get the document name from session
                        string docName = Convert.ToString(HttpContext.Current.Session["pdfDocName"]);
                        _documentName = FilenameUtility.GetFileName(docName);
                        HttpContext.Current.Session.Remove("pdfDocName");
                    }
                    else
                    {
                        // create a document name of ASCII characters
                        _documentName = string.Format("PDFDocument{0}", RunningCounter.GetNextValue(PageSession, "pdfDocNameCtr"));
                    }
                }

                return _documentName;
            }
        }

        /// <summary>
        /// Compared with the fileTypeId query value to choose the base64 path.
        /// </summary>
        private const long XDPFileFormat = 52;
        
        protected override void ProcessHandlerRequest(System.Web.HttpContext context)
        {
            this.Response = context.Response;
            this.Request = context.Request;
            this.PageSession = context.Session;
            
            // Navigation events cause a double wrinkle that displays the page twice in Android and Edge. 
            // This code circumvents the double wrinkle.
            if (IsAndroid(context) || IsEdge(context))
            {
                // Keyed by the guid query value. The first request with a given guid sets the
                // marker and returns only PDF headers. The second clears the marker and goes on to
                // stream, so a third would again get headers only.
                if (PageSession[Request.QueryString["guid"]] == null)
                {
                    PageSession[Request.QueryString["guid"]] = 1;
                    this.Response.Clear();
                    this.Response.ContentType = "application/pdf";
                    this.Response.AddHeader("Content-Disposition", "Filename=\"" + this.DocumentName + ".pdf\"");
                    return;
                }
                else
                {
                    PageSession[Request.QueryString["guid"]] = null;
                }
            }


            try
            {
                // Stays -1 when the query has no fileTypeId, which never matches XDPFileFormat. A
                // non-numeric value throws inside the try and is written by ErrorViewerWriter.
                long fileTypeId = -1;
                if (!string.IsNullOrEmpty(Request.QueryString["fileTypeId"]))
                {
                    fileTypeId = Convert.ToInt64(Request.QueryString["fileTypeId"]);
                }

                if (fileTypeId == XDPFileFormat)
                {
                    StreamXdpData();
                }
                else
                {
                    // for Chrome, create the stream if it is not on the session yet
                    long docId = Convert.ToInt64(Request.QueryString["docId"]);
                    // Only requests from a user agent containing chrome with no stream in session
                    // yet fetch it here. Other user agents depend on a StreamedFile already stored
                    // under the same key.
                    if (IsChrome(context) && PageSession["pageStream_" + docId] == null)
                    {
                        IRequest soaRequest = MeldanixWebBase.Soa.CreateRequest("GenericViewer", "GenericViewer\\GetPDFFileStream");
                        soaRequest.AddParameter("DocumentHandle", docId);
                        soaRequest.AddParameter("RevisionId", Convert.ToInt64(Request.QueryString["revisionId"]));
                        soaRequest.AddParameter("FileTypeId", fileTypeId);
                        soaRequest.AddParameter("OverrideFileType", FileTypes.Pdf);
                        soaRequest.AddParameter("Context", Convert.ToInt64(Request.QueryString["context"]));

                        IResponse resp = MeldanixWebBase.Soa.ExecuteRequest(soaRequest);
                        PageSession["pageStream_" + docId] = StreamedFile.FromResponse((Meldanix.Types.Response)resp, "StreamedFile");
                        // The name from the service response takes precedence over the
                        // session-based name in DocumentName.
                        _documentName = resp.Parameters.Values["DocumentName"].ToString();
                    }
                    StreamPdfData();
                }
            }
            catch (Exception ex)
            {
                ErrorViewerWriter.Write(ex);
            }
            finally
            {
                // Runs after streaming or failure, so the stored stream is dropped after each
                // attempt and a later request has to store it again.
                PageSession["pageStream_" + Convert.ToString(Request.QueryString["docId"])] = null;
                PageSession.Remove("pageStream_" + Convert.ToString(Request.QueryString["docId"]));
            }
        }

        protected override void SetCacheHeader(HttpContext context)
        {
            // Internet Explorer version 8 gets private caching that expires after 300 seconds.
            // Every other browser uses the base handler's headers.
            if (Utility.GetBrowser() == Browser.InternetExplorer && Utility.GetBrowserVersion() == 8)
            {
                HttpContext.Current.Response.Cache.SetCacheability(HttpCacheability.Private);
                HttpContext.Current.Response.Cache.SetExpires(DateTime.Now.AddSeconds(300));
            }
            else
            {
                base.SetCacheHeader(context);
            }
        }

        private void StreamPdfData()
        {
            
            // Output goes to the client as it is copied instead of being buffered whole on the
            // server. Clear discards anything already buffered before the headers are set.
            this.Response.BufferOutput = false;

            this.Response.Clear();
            
            this.Response.ContentType = "application/pdf";

            this.Response.AddHeader("Content-Disposition", "Filename=\"" + this.DocumentName + ".pdf\"");



            StreamedFile streamedFile = PageSession["pageStream_" + Convert.ToString(Request.QueryString["docId"])] as StreamedFile;

            Meldanix.Applications.Web.Utilities.StreamServerUtility.CopyFileTransferStreamToOutput(this.Response, MeldanixWebBase.Soa.ServiceClient, ServiceClientConfiguration.Instance.Url, streamedFile.Id);
        }

        private void StreamXdpData()
        {
            this.Response.BufferOutput = false;
            // The content is written as base64 text with an HTML content type, without a
            // Content-Disposition header.
            this.Response.Charset = "utf-8";
            this.Response.ContentType = "text/html";
            
            StreamedFile streamedFile = PageSession["pageStream_" + Convert.ToString(Request.QueryString["docId"])] as StreamedFile;

            Meldanix.Applications.Web.Utilities.StreamServerUtility.CopyFileTransferStreamToBase64Response(this.Response, MeldanixWebBase.Soa.ServiceClient, ServiceClientConfiguration.Instance.Url, streamedFile.Id);
        }

        private bool IsAndroid(HttpContext context)
        {
            return StringUtils.Contains(context.Request.UserAgent, "android", StringComparison.OrdinalIgnoreCase);
        }

        private bool IsEdge(HttpContext context)
        {
            return StringUtils.Contains(context.Request.UserAgent, "edge", StringComparison.OrdinalIgnoreCase);
        }
        
        private bool IsChrome(HttpContext context)
        {
            return StringUtils.Contains(context.Request.UserAgent, "chrome", StringComparison.OrdinalIgnoreCase);
        }
    }
}
