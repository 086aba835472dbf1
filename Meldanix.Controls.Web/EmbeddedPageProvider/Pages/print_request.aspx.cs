/*
 * Builds the server-print request page. It reads the document handles and the dialog flag from the
 * query string, then asks the service layer for the first document's print format, the localized
 * document names, the print queues and the print formats. It renders these as HTML fragments held
 * in protected fields for the page markup. Page_Load drives the work, and TranslateStrings runs
 * first so the error text exists if a later step throws. The first document's format ID must be
 * read before GetPrintFormats runs, so that the matching option can be marked selected. With no
 * print queues the form is hidden and a message is shown instead.
 */
using System;
using System.Linq;
using System.Text;
using System.Web;
using Meldanix.Applications.Web;
using Meldanix.Types;
using Meldanix.Logging;
using Microsoft.Extensions.Logging;
using Meldanix.Applications.Web.SOA;
using Meldanix;
using Meldanix.Public;


namespace Meldanix.Controls.Web.EmbeddedPageProvider.Pages
{
    /// <summary>
    /// Control print request window
    /// </summary>
    public partial class print_request : WebClientBase
    {
        /// <summary>
        /// Localized captions and messages read by the page markup; TranslateStrings fills all of
        /// them except strRcDocumentsList, which CreateDocumentsList builds from the document
        /// names.
        /// </summary>
        protected string strRcDocuments = String.Empty;
        protected string strRcPrintQueue = String.Empty;
        protected string strRcSendToServerPrintQueue = String.Empty;
        protected string strRcPrintFormat = String.Empty;
        protected string strRcOrientation = String.Empty;
        protected string strRcPortrait = String.Empty;
        protected string strRcLandscape = String.Empty;
        protected string strRcPrintRange = String.Empty;
        protected string strRcAll = String.Empty;
        protected string strRcPages = String.Empty;
        protected string strRcNoteOptions = String.Empty;
        protected string strRcAnnotationOnDocument = String.Empty;
        protected string strRcNoteWindowOnDocument = String.Empty;
        protected string strRcNoteTextAfterDocument = String.Empty;
        protected string strRcOverlayOptions = String.Empty;
        protected string strRcPrintOverlay = String.Empty;
        protected string strRcFaxCompatible = String.Empty;
        protected string strRcJobSettings = String.Empty;
        protected string strRcCopies = String.Empty;
        protected string strRcSinglePrintJob = String.Empty;
        protected string strRcContinuousFlow = String.Empty;
        protected string strRcRevisionOptions = String.Empty;
        protected string strRcAllRevisions = String.Empty;
        protected string strRcCurrentRevision = String.Empty;
        protected string strRcSubmitRequest = String.Empty;
        protected string strRcCancel = String.Empty;
        protected string strRcVerifyPrintRangeStartEnd = String.Empty;
        protected string strRcVerifyPrintRangeStartLessEnd = String.Empty;
        protected string strRcErrorOccurred = String.Empty;
        protected string strRcOK = String.Empty;
        protected string strRcNoServerPrintQueue = String.Empty;
        protected string strRcDocumentsList = String.Empty;
        protected string strRcNumCopiesGreaterThanZero = String.Empty;

        /// <summary>
        /// Server-side handles to markup elements; Page_Load switches their Visible flags to show
        /// either the print form or the no-queue message.
        /// </summary>
        protected System.Web.UI.HtmlControls.HtmlTable tblMain;
        protected System.Web.UI.HtmlControls.HtmlGenericControl DocumentsListLabel;
        protected System.Web.UI.HtmlControls.HtmlGenericControl DocumentList;
        protected System.Web.UI.HtmlControls.HtmlGenericControl NoPrintQueuesMessage;
        protected System.Web.UI.HtmlControls.HtmlButton btnSubmitRequest;
        protected System.Web.UI.HtmlControls.HtmlButton btnCancel;
        protected System.Web.UI.HtmlControls.HtmlButton btnOK;

        protected bool printAsDialog = false;
        /// <summary>
        /// Comma-separated list of only the numeric document handles from the query string, sent to
        /// the service and left for the markup.
        /// </summary>
        protected string docIdsFromRequest = String.Empty;
        protected string virtualRoot = String.Empty;
        /// <summary>
        /// Print format ID of the first document as the service reports it; it stays -1 until
        /// Page_Load reads it, and GetPrintFormats compares each format ID with it.
        /// </summary>
        private long idPrintFormatOfFirstDocument = -1;

        /// <summary>
        /// Localized document names from the service response, turned into markup by
        /// CreateDocumentsList.
        /// </summary>
        protected Meldanix.Types.ElementList docNameList = new Meldanix.Types.ElementList();
        /// <summary>
        /// Ready-made option markup for the queue and format drop-downs; both stay empty when there
        /// are no queues.
        /// </summary>
        protected string printQueueOptions = String.Empty;
        protected string printFormatOptions = String.Empty;

        protected void Page_Load(object sender, System.EventArgs e)
        {
            try
            {
                // Runs before anything that can throw, so strRcErrorOccurred is already localized
                // when the catch writes it.
                TranslateStrings();
                EmbedScriptResource(ResourceType.LibraryWebPackage);

                //check for printAsDialog flag
                string printAsDialogValueStr = Request.QueryString["printAsDialog"];
                // The flag is optional; when present, Convert.ToBoolean accepts only "true" or
                // "false" in any case, and any other text throws and ends in the error message.
                if (printAsDialogValueStr != null)
                {
                    printAsDialog = Convert.ToBoolean(printAsDialogValueStr);
                }

                virtualRoot = WebClientConfig.Instance.VirtualRoot;

                // Keeps only entries that parse as long, so empty or non-numeric items drop out;
                // for example "12,abc,34" becomes the list 12, 34 and then the string "12,34".
                var docIds = HttpUtility.JavaScriptStringEncode(Request.QueryString["dochandle"])
                    .Split(new char[] { ',' })
                    .Where(docHandle => long.TryParse(docHandle, out var docId))
                    .Select(long.Parse)
                    .ToList();
                docIdsFromRequest = string.Join(",", docIds);

                // One service call returns everything the page needs for these documents: the
                // first document's print format, the localized names, the queue list and the
                // format list, each read by key below.
                IRequest soapreqs = MeldanixBasePage.Soa.CreateRequest("OnBase\\Client", "ContextMenuActions\\InitServerPrintQueue");
                soapreqs.AddParameter("documentIDs", docIdsFromRequest);
                IResponse soaresps = MeldanixBasePage.Soa.ExecuteRequest(soapreqs);
                //Get the DocumentPrintFormat from the first Document
                idPrintFormatOfFirstDocument = Convert.ToInt64(soaresps.Parameters.Values["docPrintFormat"]);
                //Get the DocNames
                docNameList.ReadXml(soaresps.Parameters.Values["documentNamesLocalized"]);

                // Queue and format lists arrive as XML and are parsed into element lists, whose
                // entries GetPrintQueues and GetPrintFormats read by key.
                ElementList printQueueList = new ElementList();
                printQueueList.ReadXml(soaresps.Parameters.Values["printQueueList"]);
                ElementList printFormatList = new ElementList();
                printFormatList.ReadXml(soaresps.Parameters.Values["printFormatList"]);

                //Check PQ Count
                if (printQueueList.Count > 0)
                {
                    // The format markup is built only after idPrintFormatOfFirstDocument has been
                    // set above, which lets the first document's format be preselected; the OK
                    // button serves only the no-queue case, so it is hidden here.
                    printQueueOptions = GetPrintQueues(printQueueList);
                    printFormatOptions = GetPrintFormats(printFormatList);
                    btnOK.Visible = false;
                    CreateDocumentsList(docNameList);
                }
                else
                {
                    // With no queue to print to, the message is shown and the form is hidden with
                    // its submit and cancel buttons; btnOK is left as the markup has it.
                    NoPrintQueuesMessage.Visible = true;
                    tblMain.Visible = false;
                    btnSubmitRequest.Visible = false;
                    btnCancel.Visible = false;
                }
            }
            catch (Exception exp) when (!(exp is InvalidAppServerSessionException))
            {
                // The filter lets session exceptions pass to the caller; every other failure is
                // logged and the localized error text is written, and Response.End stops the page
                // so the normal markup is not rendered after it.
                ErrorViewerWriter.Write(exp, true);
                Response.Write(strRcErrorOccurred);
                Response.End();
            }
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        protected override void OnInit(EventArgs e)
        {
            // Attaches Page_Load to the Load event before the base initialization runs.
            InitializeComponent();
            base.OnInit(e);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.Load += new System.EventHandler(this.Page_Load);

        }

        /// <summary>
        /// Builds one option element per queue, with the numeric ID as value and the HTML-encoded
        /// name as text; ID 7 named "A&amp;B" yields &lt;option
        /// value="7"&gt;A&amp;amp;B&lt;/option&gt; and a newline. The capacity of 20 per queue is
        /// only a starting size.
        /// </summary>
        protected string GetPrintQueues(ElementList printQueueList) {
            StringBuilder resultBuilder = new StringBuilder(printQueueList.Count * 20);
            foreach(Element printQueue in printQueueList) {
                string printQueueName = HttpUtility.HtmlEncode(Convert.ToString(printQueue["Name"]));
                long printQueueId = Convert.ToInt64(printQueue["ID"]);
                resultBuilder.Append("<option value=\"");
                resultBuilder.Append(printQueueId);
                resultBuilder.Append("\">");
                resultBuilder.Append(printQueueName);
                resultBuilder.Append("</option>");
                resultBuilder.Append(Environment.NewLine);
            }
            return resultBuilder.ToString();
        }

        /// <summary>
        /// Builds one option per print format and carries that format's defaults as extra
        /// attributes (orientation, annotation, note, note text, overlay, fax, single job) beside
        /// the ID; booleans are written by bool.ToString as "True" or "False".
        /// </summary>
        protected string GetPrintFormats(ElementList printFormatList) {
            StringBuilder resultBuilder = new StringBuilder(printFormatList.Count * 100);
            foreach(Element printFormat in printFormatList) {
                string printFormatName = HttpUtility.HtmlEncode(Convert.ToString(printFormat["Name"]));
                long printFormatId = Convert.ToInt64(printFormat["ID"]);
                long orientation = Convert.ToInt64(printFormat["Orientation"]);
                bool annotation = Convert.ToBoolean(printFormat["PrintAnnotation"]);
                bool note = Convert.ToBoolean(printFormat["PrintNote"]);
                bool noteText = Convert.ToBoolean(printFormat["PrintNoteText"]); 
                bool overlay = Convert.ToBoolean(printFormat["PrintOverlay"]); 
                bool singleJob = Convert.ToBoolean(printFormat["IsSingleJob"]);
                bool faxCompt = Convert.ToBoolean(printFormat["FaxCompatible"]);
                // For example, ID 3 with orientation 1 and only annotation on gives <option
                // value="3" orient="1" annot="True" note="False" … singleJob="False"; the tag is
                // closed below.
                resultBuilder.Append("<option value=\"");
                resultBuilder.Append(printFormatId);
                resultBuilder.Append("\" orient=\"");
                resultBuilder.Append(orientation);
                resultBuilder.Append("\" annot=\"");
                resultBuilder.Append(annotation);
                resultBuilder.Append("\" note=\"");
                resultBuilder.Append(note);
                resultBuilder.Append("\" notetext=\"");
                resultBuilder.Append(noteText);
                resultBuilder.Append("\" overlay=\"");
                resultBuilder.Append(overlay);
                resultBuilder.Append("\" fax=\"");
                resultBuilder.Append(faxCompt);
                resultBuilder.Append("\" singleJob=\"");
                resultBuilder.Append(singleJob);

                //Select PrintFormat of First Document to be selected
                if (idPrintFormatOfFirstDocument == printFormatId)
                {
                    // Only the format whose ID equals the first document's format gets the
                    // selected attribute; if none matches, no option is marked and the browser
                    // shows its default choice.
                    resultBuilder.Append("\" selected >");
                }
                else {
                    resultBuilder.Append("\">");
                }
                

                resultBuilder.Append(printFormatName);
                resultBuilder.Append("</option>");
                resultBuilder.Append(Environment.NewLine);
            }
            return resultBuilder.ToString();
        }

        /// <summary>
        /// Plain lookups for text placed in HTML; the last three are escaped for JavaScript because
        /// they are placed in script for the range and copy-count checks.
        /// </summary>
        protected void TranslateStrings()
        {
            strRcPrintQueue = Localize("STR_RC_PRINTQUEUE");
            strRcSendToServerPrintQueue = Localize("STR_RC_SEND_TO_PRINT_QUEUE");
            strRcPrintFormat = Localize("STR_RC_PRINTFORMAT");
            strRcOrientation = Localize("STR_RC_ORIENTATION");
            strRcPortrait = Localize("STR_RC_PORTRAIT");
            strRcLandscape = Localize("STR_RC_LANDSCAPE");
            strRcPrintRange = Localize("STR_RC_PRINTRANGE");
            strRcAll = Localize("STR_RC_ALL");
            strRcPages = Localize("STR_RC_PAGES");
            strRcNoteOptions = Localize("STR_RC_NOTEOPTIONS");
            strRcAnnotationOnDocument = Localize("STR_RC_ANNOTATIONONDOCUMENT");
            strRcNoteWindowOnDocument = Localize("STR_RC_NOTEWINDOWONDOCUMENT");
            strRcNoteTextAfterDocument = Localize("STR_RC_NOTETEXTAFTERDOCUMENT");
            strRcOverlayOptions = Localize("STR_RC_OVERLAYOPTIONS");
            strRcPrintOverlay = Localize("STR_RC_PRINTOVERLAY");
            strRcFaxCompatible = Localize("STR_RC_FAXCOMPATIBLE");
            strRcJobSettings = Localize("STR_RC_JOBSETTINGS");
            strRcCopies = Localize("STR_RC_COPIES");
            strRcSinglePrintJob = Localize("STR_RC_SINGLEPRINTJOB");
            strRcContinuousFlow = Localize("STR_RC_CONTINUOUSFLOW");
            strRcRevisionOptions = Localize("STR_RC_REVISIONOPTIONS");
            strRcAllRevisions = Localize("STR_RC_ALLREVISIONS");
            strRcCurrentRevision = Localize("STR_RC_CURRENTREVISION");
            strRcSubmitRequest = Localize("STR_RC_SUBMITREQUEST");
            strRcCancel = Localize("STR_RC_CANCEL");
            strRcErrorOccurred = Localize("STR_RC_ERROROCCURRED");
            strRcOK = Localize("STR_RC_OK");
            strRcNoServerPrintQueue = Localize("STR_RC_NOSERVERPRINTQUEUE");
            strRcDocuments = Localize("STR_RC_DOCUMENTS");
            strRcVerifyPrintRangeStartEnd = Localize("STR_RC_VERIFYPRINTRANGESTARTEND", EscapeType.Javascript);
            strRcVerifyPrintRangeStartLessEnd = Localize("STR_RC_VERIFYPRINTRANGESTARTLESSEND", EscapeType.Javascript);
            strRcNumCopiesGreaterThanZero = Localize("STR_RC_NUMBER_COPIES_GREATER_THAN_ZERO", EscapeType.Javascript);
        }

        /// <summary>
        /// Appends one span per name to strRcDocumentsList, reading each element's "value" entry
        /// and HTML-encoding it; "A" and "B&lt;1&gt;" give
        /// &lt;span&gt;A&lt;/span&gt;&lt;span&gt;B&amp;lt;1&amp;gt;&lt;/span&gt;. It appends rather
        /// than resets, so it relies on one call per request, as Page_Load makes.
        /// </summary>
        private void CreateDocumentsList(ElementList docNames)
        {
            foreach (Element resp in docNames)
            {
                strRcDocumentsList = strRcDocumentsList + "<span>" + HttpUtility.HtmlEncode(resp["value"]) + "</span>";
            }
        }
    }
}
