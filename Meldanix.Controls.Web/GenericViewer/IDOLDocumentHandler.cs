/*
 * Serves one highlighted page of a document for an HTTP request. The query string selects the
 * document, revision, rendition and search text, IDOLPageDataRequest sends them to the CANVAS
 * service, and IDOLPageDataResponse reads back the content type and a stream ID. The handler then
 * pulls that stream through FileTransferStream and either copies it unchanged or, for XML, runs it
 * through XmlHandler.Transform first. When the service call fails, it writes a small localized
 * HTML error page instead. IDOLDocumentResponse also uses the nested request and response classes
 * for page-by-page navigation.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using Meldanix.Applications.Web;
using Meldanix.Applications.Web.Handlers;
using Meldanix.Common;
using Meldanix.Common.Core.IDOL;
using Meldanix.Logging;
using Meldanix.Types;
using Microsoft.Extensions.Logging;
using Meldanix.Public;

namespace Meldanix.Controls.Web.GenericViewer
{
    public class IDOLDocumentHandler : MeldanixBaseHandler
    {
        #region HttpHandlerBase

        protected override void ProcessHandlerRequest(HttpContext context)
        {
            // Convert.ToInt64 returns 0 for a missing parameter and throws for non-numeric text.
            long docId = Convert.ToInt64(context.Request.QueryString["DocHandle"]);
            long revisionId = Convert.ToInt64(context.Request.QueryString["RevisionID"]);
            long renditionId = Convert.ToInt64(context.Request.QueryString["RenditionID"]);
            string searchPattern = context.Request.QueryString["SearchString"];

            // Without a positive DocHandle and a non-empty SearchString, nothing is written to the
            // response.
            if (docId > 0 && !string.IsNullOrEmpty(searchPattern))
            {
                // The four-argument constructor sets page -1, so no page, navigation or flags
                // parameters are sent.
                IDOLPageDataRequest request = new IDOLPageDataRequest(docId, revisionId, renditionId, searchPattern);
                IDOLPageDataResponse response = request.Execute();

                // Null means Execute caught and logged an exception.
                if (response != null)
                {
                    string contentMimeType = response.ContentType;
                    // The service's content type is applied only when present; otherwise the
                    // response keeps its default.
                    if (StringUtils.IsNotNullOrEmpty(response.ContentType))
                    {
                        context.Response.ContentType = contentMimeType;
                    }
                    string streamIDString = Convert.ToString(response.StreamID);
                    // The stream ID from the service names the content to download; the using
                    // block disposes the transfer stream.
                    using (FileTransferStream fts = new FileTransferStream(MeldanixWebBase.Soa.ServiceClient, Services.Client.ServiceClientConfiguration.Instance.Url, streamIDString))
                    {
                        // Any content type not containing "xml" is copied straight through; XML is
                        // read whole into memory so it can be transformed.
                        if (contentMimeType.IndexOf("xml") < 0)
                        {
                            fts.CopyTo(context.Response.OutputStream);
                        }
                        else
                        {
                            byte[] xmlBuffer = new byte[fts.Length];
                            int totalRead = 0;
                            int bytesRead;
                            // Read may return fewer bytes than asked, so this loops until the
                            // buffer is full or the stream returns 0.
                            while (totalRead < xmlBuffer.Length && (bytesRead = fts.Read(xmlBuffer, totalRead, xmlBuffer.Length - totalRead)) > 0)
                            {
                                totalRead += bytesRead;
                            }

                            bool isHighlighted = false;
                            xmlBuffer = XmlHandler.Transform(xmlBuffer, out isHighlighted);

                            if (!isHighlighted)
                            {
                                contentMimeType = "text/html";
                            }
                            HttpContext.Current.Response.BinaryWrite(xmlBuffer);
                        }
                    }
                    context.Response.OutputStream.Flush();
                }
                else
                {
                    // Display error page
			        string displayData = MeldanixWebBase.Localize("STR_RC_ERRORDISPLAYINGDOCUMENT");

                    // The error page is built as HTML controls and rendered to a string; InnerText
                    // encodes the message placed in the body.
                    HtmlGenericControl html = new HtmlGenericControl("html");
			        // Returning false from oncontextmenu suppresses the browser's context menu on
			        // this page.
			        html.Attributes["oncontextmenu"] = "return false;";
			        HtmlGenericControl head = new HtmlGenericControl("head");
			        head.InnerHtml = String.Format("<title>{0}</title>", displayData);
			        html.Controls.Add(head);
			        HtmlGenericControl div = new HtmlGenericControl("div");
			        div.InnerText = displayData;
			        HtmlGenericControl body = new HtmlGenericControl("body");
			        body.Controls.Add(div);
			        html.Controls.Add(body);
			        System.IO.StringWriter sw = new System.IO.StringWriter();
			        HtmlTextWriter htw = new HtmlTextWriter(sw);
			        html.RenderControl(htw);
			        // The rendered markup carries no doctype of its own, so one is prepended
			        // before writing.
			        string docType = "<!DOCTYPE html>";

			        context.Response.Write(docType + sw.ToString());

                }
            }
        }
        #endregion

        /// <summary>
        /// Builds the GetIDOLPageData service request for one document rendition and runs it.
        /// </summary>
        public class IDOLPageDataRequest
        {
            private long _docID;
            private long _revisionID;
            private long _renditionID;
            private string _searchString;
            private long _pageID;
            /// <summary>
            /// Stays First, and flags stays 0, when the four-argument constructor is used; both are
            /// sent only when a page is set.
            /// </summary>
            private HighlightNavigation _highlightNavigation = HighlightNavigation.First;
            private long _idolFlags;

            /// <summary>
            /// searchString must not be null, since it is trimmed.
            /// </summary>
            public IDOLPageDataRequest(long docID, long revisionID, long renditionID, string searchString, long pageID, HighlightNavigation highlightNavigation, long idolFlags)
            {
                this._docID = docID;
                this._revisionID = revisionID;
                this._renditionID = renditionID;
                this._searchString = searchString.Trim();
                this._pageID = pageID;
                this._highlightNavigation = highlightNavigation;
                this._idolFlags = idolFlags;
            }
            /// <summary>
            /// Initial constructor should only be called on first request, all other calls
            /// should specify page and navigation.
            /// </summary>
            public IDOLPageDataRequest(long docID, long revisionID, long renditionID, string searchString)
            {
                this._docID = docID;
                this._revisionID = revisionID;
                this._renditionID = renditionID;
                this._searchString = searchString.Trim();
                // -1 marks no page, which GetIRequest uses to leave out the page parameters.
                this._pageID = -1;
            }

            public IRequest GetIRequest()
            {
                IRequest request = MeldanixWebBase.Soa.CreateRequest("CANVAS", "Core\\Viewer\\GetIDOLPageData");
                // AutonomyID joins the three IDs with commas; document 12, revision 3, rendition 1
                // gives "12,3,1".
                string autonomyID = string.Format("{0},{1},{2}", _docID, _revisionID, _renditionID);
                request.AddParameter("client", "webClient");
                request.AddParameter("AutonomyID", autonomyID);
                request.AddParameter("HighlightTerm", _searchString);
                // Page 0 counts as set; only -1 or lower leaves out the page, navigation and
                // flags.
                if (_pageID > -1)
                {
                    request.AddParameter("CurrentPage", _pageID);
                    request.AddParameter("Navigation", (long)OnBaseUtility.ConvertToInt32(_highlightNavigation));
                    request.AddParameter("flags", _idolFlags);
                }

                return request;
            }

            /// <summary>
            /// Sends the request synchronously; any exception, including one from parsing the
            /// response, is logged and yields null.
            /// </summary>
            public IDOLPageDataResponse Execute()
            {
                IDOLPageDataResponse idoldataResponse = null;
                try
                {
                    IRequest pageRequest = GetIRequest();

                    IResponse response = MeldanixWebBase.Soa.ExecuteRequest(pageRequest);

                    idoldataResponse = new IDOLPageDataResponse(response.Parameters);

                }
                catch (Exception ex)
                {
                    ErrorViewerWriter.Write(ex, (string)null, LogLevel.Error);
                }
                return idoldataResponse;
            }
        }

        /// <summary>
        /// Reads the pageData element and the paging counters from a service response.
        /// </summary>
        public class IDOLPageDataResponse
        {
            public string ContentType { get; private set; }
            public string Extension { get; private set; }
            public string CommandLine { get; private set; }
            public Guid StreamID { get; private set; }
            public long PageID { get; private set; }
            public long LastPageIndexWithHit { get; private set; }
            public long TotalPagesWithHits { get; private set; }
            public long TotalPages { get; private set; }
            /// <summary>
            /// Never set in this class; it stays false unless a caller changes it.
            /// </summary>
            public bool StaleStream = false;
            public IDOLPageDataResponse(IParameterList responseParameters)
            {
                Element pageData = responseParameters.AccessElement("pageData") as Element;
                // Without pageData, the string properties stay null and StreamID stays Guid.Empty;
                // a present but malformed fileId makes the Guid constructor throw.
                if (null != pageData)
                {
                    this.ContentType = Convert.ToString(pageData.Properties["contentType"]);
                    this.Extension = Convert.ToString(pageData.Properties["extension"]);
                    this.CommandLine = Convert.ToString(pageData.Properties["commandLine"]);
                    this.StreamID = new Guid(Convert.ToString(pageData.Properties["fileId"]));
                }

                // Missing counters convert to 0.
                this.PageID = Convert.ToInt64(responseParameters.Values["page"]);
                this.LastPageIndexWithHit = Convert.ToInt64(responseParameters.Values["lastPageWithHit"]);
                this.TotalPagesWithHits = Convert.ToInt64(responseParameters.Values["totalPagesWithHits"]);
                this.TotalPages = Convert.ToInt64(responseParameters.Values["totalPages"]);
            }
        }
    }
}
