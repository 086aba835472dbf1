/*
 * Handles the submitted server-print form: Page_Load checks six required values and reads the rest
 * from the query string or form. PrintRequest then sends one service request carrying the queue,
 * the format, the documents and a printProperty element of options. It also turns each submitted
 * option into display text in the same fields the markup reads, using localized Yes/No, a
 * canonical page-range word or a localized orientation. It then stores the queue and format names
 * the service returns. TranslateStrings must run before PrintRequest, because the Yes, No,
 * Portrait and Landscape strings are copied from fields it fills.
 */
using System;
using System.Globalization;
using System.Web;
using Meldanix.Applications.Web;
using Meldanix.Logging;
using Microsoft.Extensions.Logging;
using Meldanix.Applications.Web.SOA;
using Meldanix.Public;
using Meldanix.Types;


namespace Meldanix.Controls.Web.EmbeddedPageProvider.Pages
{
    /// <summary>
    /// Process Print Request
    /// </summary>
    public partial class process_request : WebClientBase
    {
        /// <summary>
        /// Localized captions for the confirmation page, plus the Yes/No and orientation words that
        /// PrintRequest copies into the option fields.
        /// </summary>
        protected string strRcPrintRequestSubmitted = String.Empty;
        protected string strRcQueue = String.Empty;
        protected string strRcFormat = String.Empty;
        protected string strRcCopies = String.Empty;
        protected string strRcOrientation = String.Empty;
        protected string strRcPages = String.Empty;
        protected string strRcPrintOverlay = String.Empty;
        protected string strRcFaxCompatible = String.Empty;
        protected string strRcPrintAsSingleJob = String.Empty;
        protected string strRcContinuousFlow = String.Empty;
        protected string strRcAnnotationDocument = String.Empty;
        protected string strRcNoteWindowDocument = String.Empty;
        protected string strRcNoteTextAfterDocument = String.Empty;
        protected string strRcYes = String.Empty;
        protected string strRcNo = String.Empty;
        protected string strRcPortrait = String.Empty;
        protected string strRcLandscape = String.Empty;
        protected string strRcErrorOccurred = String.Empty;
        protected string strRcClose = String.Empty;
        /// <summary>
        /// Queue and format names returned by the service, HTML-encoded for display.
        /// </summary>
        protected string strPrintQueueName = String.Empty;
        protected string strPrintFormatName = String.Empty;
        /// <summary>
        /// These stay -1 until Page_Load converts the submitted values.
        /// </summary>
        protected long nQueueId = -1;
        protected long nCopies = -1;
        protected long nFormatId = -1;
        /// <summary>
        /// Localized orientation word; it stays empty unless the submitted orientation is portrait
        /// or landscape.
        /// </summary>
        protected string strOrientationFormat = String.Empty;
        protected string strOrientation = String.Empty;
        protected string strPageRange = String.Empty;
        /// <summary>
        /// Page bounds as submitted; they are sent only when the range is "range".
        /// </summary>
        protected string pageStart = String.Empty;
        protected string pageEnd = String.Empty;
        /// <summary>
        /// Each holds the submitted checkbox value until PrintRequest replaces it with strRcYes or
        /// strRcNo.
        /// </summary>
        protected string printOverlay = String.Empty;
        protected string faxCompatible = String.Empty;
        protected string singlePrintJob = String.Empty;
        protected string continuousFlow = String.Empty;
        protected string annotationOnDocument = String.Empty;
        protected string noteWindowOnDocument = String.Empty;
        protected string noteTextAfterDocument = String.Empty;
        /// <summary>
        /// Comma-separated document IDs, passed to the service as submitted.
        /// </summary>
        protected string strDocuments = string.Empty;
        protected string revisionOptions = String.Empty;

        protected bool openAsDialog = false;

        protected void Page_Load(object sender, System.EventArgs e)
        {
            // Set before the try block so it applies even when the request fails.
            IsDialog = true;
            try
            {
                // Localized first so the error text and the Yes/No words exist before any check or
                // conversion can fail.
                TranslateStrings();

                // Only these six values are required; orientation, the page bounds and the option
                // checkboxes may be absent. A missing one throws here, and the catch below turns
                // that into the error text.
                if (MeldanixWebUtility.QueryStringOrForm(Request, "queue") == null ||
                    MeldanixWebUtility.QueryStringOrForm(Request, "format") == null ||
                    MeldanixWebUtility.QueryStringOrForm(Request, "numberCopies") == null ||
                    MeldanixWebUtility.QueryStringOrForm(Request, "revisionOptions") == null ||
                    MeldanixWebUtility.QueryStringOrForm(Request, "printRange") == null ||
                    MeldanixWebUtility.QueryStringOrForm(Request, "documents") == null)
                {
                    throw new InvalidOperationException(
                        "Unable to process server print request. Required parameters are missing.");
                }

                //check for openAsDialog
                string openAsDialogStr = MeldanixWebUtility.QueryStringOrForm(Request, "openAsDialog");
                if (openAsDialogStr != null)
                {
                    // Any value other than "true" or "false", in any case, throws and ends in the
                    // error message.
                    openAsDialog = Convert.ToBoolean(openAsDialogStr);
                }

                // A non-numeric queue, format or copy count throws a FormatException, which the
                // catch turns into the error text.
                nQueueId = Convert.ToInt64(MeldanixWebUtility.QueryStringOrForm(Request, "queue"));
                nFormatId = Convert.ToInt64(MeldanixWebUtility.QueryStringOrForm(Request, "format"));
                strOrientation = MeldanixWebUtility.QueryStringOrForm(Request, "orientation");
                // Option values are HTML-encoded because they are shown on the page later; a
                // checked box normally posts "on", which encoding leaves unchanged, so the
                // comparisons in PrintRequest still match.
                annotationOnDocument = HttpUtility.HtmlEncode(MeldanixWebUtility.QueryStringOrForm(Request, "annotationOnDocument"));
                noteWindowOnDocument = HttpUtility.HtmlEncode(MeldanixWebUtility.QueryStringOrForm(Request, "noteWindowOnDocument"));
                noteTextAfterDocument = HttpUtility.HtmlEncode(MeldanixWebUtility.QueryStringOrForm(Request, "noteTextAfterDocument"));
                nCopies = Convert.ToInt64(MeldanixWebUtility.QueryStringOrForm(Request, "numberCopies"));
                strPageRange = HttpUtility.HtmlEncode(MeldanixWebUtility.QueryStringOrForm(Request, "printRange"));
                // Page bounds and the document list are not encoded; they go to the service as
                // strings, and the bounds only when the range is "range".
                pageStart = MeldanixWebUtility.QueryStringOrForm(Request, "pageStart");
                pageEnd = MeldanixWebUtility.QueryStringOrForm(Request, "pageEnd");
                printOverlay = HttpUtility.HtmlEncode(MeldanixWebUtility.QueryStringOrForm(Request, "printOverlay"));
                faxCompatible = HttpUtility.HtmlEncode(MeldanixWebUtility.QueryStringOrForm(Request, "faxCompatible"));
                singlePrintJob = HttpUtility.HtmlEncode(MeldanixWebUtility.QueryStringOrForm(Request, "singlePrintJob"));
                continuousFlow = HttpUtility.HtmlEncode(MeldanixWebUtility.QueryStringOrForm(Request, "continuousFlow"));
                strDocuments = MeldanixWebUtility.QueryStringOrForm(Request, "documents");
                revisionOptions = MeldanixWebUtility.QueryStringOrForm(Request, "revisionOptions");
                // Runs only after every field above is filled, since it reads those fields and
                // then overwrites them.
                PrintRequest();
            }
            catch (Exception exp) when (!(exp is InvalidAppServerSessionException))
            {
                // Session exceptions skip this block through the filter; any other failure is
                // logged and the error text written, and Response.End stops normal rendering.
                ErrorViewerWriter.Write(exp, true);
                Response.Write(strRcErrorOccurred);
                Response.End();
            }
        }


        /// <summary>
        /// Builds and sends the print request and converts the fields to display text; it relies on
        /// Page_Load having filled them and on TranslateStrings having run.
        /// </summary>
        protected void PrintRequest() {
            //Send message to server to print request
            IRequest soapreqs = MeldanixBasePage.Soa.CreateRequest("OnBase\\Client", "ContextMenuActions\\ProcessServerPrintRequest");
            soapreqs.AddParameter("queueID", nQueueId);
            soapreqs.AddParameter("formatID", nFormatId);
            soapreqs.AddParameter("documentIDs", strDocuments);
            // Print options travel as properties of one element named printProperty, which is
            // added as a single request parameter at the end.
            Element printPropertyElement = new Element("printProperty");
            printPropertyElement.Properties.Add("NumberOfCopies", nCopies);
            printPropertyElement.Properties.Add("PrintRevisions", revisionOptions);
            // Added before the normalization below, so the service receives the range word exactly
            // as submitted while strPageRange is then rewritten for display.
            printPropertyElement.Properties.Add("PageRange", strPageRange);

            // Case-insensitive match to a canonical word; for example "RANGE" is sent as "RANGE",
            // shown as "Range", and adds PageStart and PageEnd. Any other value is sent and shown
            // as submitted, with no bounds.
            if(String.Compare(strPageRange, "all",true,CultureInfo.InvariantCulture) == 0)
            {
                strPageRange = "All";
            }
            else if(String.Compare(strPageRange, "selected",true,CultureInfo.InvariantCulture) == 0)
            {
                strPageRange = "Selected";
            }
            else if(String.Compare(strPageRange, "range",true,CultureInfo.InvariantCulture) == 0)
            {
                strPageRange = "Range";
                printPropertyElement.Properties.Add("PageStart", pageStart);
                printPropertyElement.Properties.Add("PageEnd", pageEnd);
            }

            // Each option below follows one pattern: a case-insensitive "on" sets its property to
            // true and its field to the localized Yes, and anything else, a missing value
            // included, sets false and No. After this block the fields hold display text, not form
            // values.
            if(String.Compare(singlePrintJob, "on",true,CultureInfo.InvariantCulture) == 0)
            {
                singlePrintJob = strRcYes;
                printPropertyElement.Properties.Add("IsSingleJob", true);
            }
            else
            {
                singlePrintJob = strRcNo;
                printPropertyElement.Properties.Add("IsSingleJob", false);
            }

            if(String.Compare(continuousFlow, "on",true,CultureInfo.InvariantCulture) == 0)
            {
                continuousFlow = strRcYes;
                printPropertyElement.Properties.Add("ContinousFlow", true);
            }
            else
            {
                continuousFlow = strRcNo;
                printPropertyElement.Properties.Add("ContinousFlow", false);
            }

            if(String.Compare(printOverlay, "on",true,CultureInfo.InvariantCulture) == 0)
            {
                printOverlay = strRcYes;
                printPropertyElement.Properties.Add("PrintOverlay", true);
            }
            else
            {
                printOverlay = strRcNo;
                printPropertyElement.Properties.Add("PrintOverlay", false);
            }

            if(String.Compare(faxCompatible, "on",true,CultureInfo.InvariantCulture) == 0)
            {
                faxCompatible = strRcYes;
                printPropertyElement.Properties.Add("IsFaxCompatible", true);
            }
            else
            {
                faxCompatible = strRcNo;
                printPropertyElement.Properties.Add("IsFaxCompatible", false);
            }

            if(String.Compare(noteTextAfterDocument, "on",true,CultureInfo.InvariantCulture) == 0)
            {
                noteTextAfterDocument = strRcYes;
                printPropertyElement.Properties.Add("PrintNoteText", true);
            }
            else
            {
                noteTextAfterDocument = strRcNo;
                printPropertyElement.Properties.Add("PrintNoteText", false);
            }

            if(String.Compare(noteWindowOnDocument, "on",true,CultureInfo.InvariantCulture) == 0)
            {
                noteWindowOnDocument = strRcYes;
                printPropertyElement.Properties.Add("PrintNote", true);
            }
            else
            {
                noteWindowOnDocument = strRcNo;
                printPropertyElement.Properties.Add("PrintNote", false);
            }

            if(String.Compare(annotationOnDocument, "on",true,CultureInfo.InvariantCulture) == 0)
            {
                annotationOnDocument = strRcYes;
                printPropertyElement.Properties.Add("printAnnotation", true);
            }
            else
            {
                annotationOnDocument = strRcNo;
                printPropertyElement.Properties.Add("printAnnotation", false);
            }
            // Orientation is sent as submitted, before the display word is chosen, and may be null
            // when the form left it out.
            printPropertyElement.Properties.Add("Orientation", strOrientation);

            // Only portrait and landscape, in any case, map to a localized word; any other value
            // leaves strOrientationFormat empty.
            if(String.Compare(strOrientation, "portrait",true,CultureInfo.InvariantCulture) == 0)
            {
                strOrientationFormat = strRcPortrait;
            }
            else if(String.Compare(strOrientation, "landscape",true,CultureInfo.InvariantCulture) == 0)
            {
                strOrientationFormat = strRcLandscape;
            }

            soapreqs.AddParameter("printProperties", printPropertyElement);
            // The request is sent only after all properties have been added; the response carries
            // the names of the chosen queue and format.
            IResponse soaresps = MeldanixBasePage.Soa.ExecuteRequest(soapreqs);

            //Get the Print Queue and Print Format names
            strPrintQueueName = HttpUtility.HtmlEncode(Convert.ToString(soaresps.Parameters.Values["printQueueName"]));
            // Both names are HTML-encoded because they are shown on the page.
            strPrintFormatName = HttpUtility.HtmlEncode(Convert.ToString(soaresps.Parameters.Values["printFormatName"]));
        }


        /// <summary>
        /// Fills the captions, the Yes/No and orientation words used by PrintRequest, and the error
        /// text written by the catch in Page_Load.
        /// </summary>
        protected void TranslateStrings()
        {
            strRcPrintRequestSubmitted      = Localize("STR_RC_PRINTREQUESTSUBMITTED");
            strRcQueue                      = Localize("STR_RC_QUEUE");
            strRcFormat                     = Localize("STR_RC_FORMAT");
            strRcCopies                     = Localize("STR_RC_COPIES");
            strRcOrientation                = Localize("STR_RC_ORIENTATION");
            strRcPages                      = Localize("STR_RC_PAGES");
            strRcPrintOverlay               = Localize("STR_RC_PRINTOVERLAY");
            strRcFaxCompatible              = Localize("STR_RC_FAXCOMPATIBLE");
            strRcPrintAsSingleJob           = Localize("STR_RC_PRINTASSINGLEJOB");
            strRcContinuousFlow             = Localize("STR_RC_CONTINUOUSFLOW");
            strRcAnnotationDocument         = Localize("STR_RC_ANNOTATIONONDOCUMENT");
            strRcNoteWindowDocument         = Localize("STR_RC_NOTEWINDOWONDOCUMENT");
            strRcNoteTextAfterDocument      = Localize("STR_RC_NOTETEXTAFTERDOCUMENT");
            strRcYes                        = Localize("STR_RC_YES");
            strRcNo                         = Localize("STR_RC_NO");
            strRcPortrait                   = Localize("STR_RC_PORTRAIT");
            strRcLandscape                  = Localize("STR_RC_LANDSCAPE");
            strRcErrorOccurred              = Localize("STR_RC_ERROROCCURRED");
            strRcClose                      = Localize("STR_RC_CLOSE");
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
    }
}
