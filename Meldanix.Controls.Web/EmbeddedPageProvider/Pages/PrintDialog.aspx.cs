/*
 * Control flows from OnInit, which attaches Page_Load to the Load event, into Page_Load, which
 * registers the print dialog configuration, fills the strRc label fields and then stores the
 * result of PrintService.Initialize in _printData. The markup later reads those fields and the
 * PrintData property, so the data exists only if Load completed without error. PrintService is
 * built lazily from the page's Soa and Request and is reused for the rest of the request. Any
 * failure during load except an invalid app server session is logged, answered with the localized
 * error text, and the response is ended. An invalid session exception is not caught and leaves
 * Page_Load unchanged.
 */
using Meldanix.Applications.Web;
using Meldanix.Applications.Web.SOA;
using Meldanix.Applications.Web.WindowsManager;
using Meldanix.Controls.Web.EmbeddedPageProvider.Resources;
using Meldanix.Controls.Web.Printing;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using System;
using System.Web;

namespace Meldanix.Controls.Web.EmbeddedPageProvider.Pages
{
  /// <summary>
  /// Print dialog page that localizes its labels, asks PrintService for print settings and writes
  /// them to the page as a JavaScript-safe JSON string.
  /// </summary>
  public class PrintDialog : WebClientBase
  {
        /// <summary>
        /// Holds the settings returned by PrintService.Initialize, and stays null until that call
        /// returns a value in Page_Load.
        /// </summary>
        private Meldanix.Common.Core.Printing.PrintData _printData;
        private PrintService _printService = null;
        /// <summary>
        /// Each label starts as an empty string and is set once by TranslateStrings, so every value
        /// is in place before the markup renders.
        /// </summary>
        protected string strRcPrint = string.Empty;
        protected string strRcCancel = string.Empty;
        protected string strRcDocuments = string.Empty;
        protected string strRcPrintRange = string.Empty;
        protected string strRcAll = string.Empty;
        protected string strRcCurrentPage = string.Empty;
        protected string strRcNoteOptions = string.Empty;
        protected string strRcAnnotationOnDocument = string.Empty;
        protected string strRcNoteWindowOnDocument = string.Empty;
        protected string strRcNoteTextAfterDocument = string.Empty;
        protected string strRcOverlayOptions = string.Empty;
        protected string strRcNoOverlay = string.Empty;
        protected string strRcPrintOverlay = string.Empty;
        protected string strRcFaxCompatible = string.Empty;
        protected string strRcRevisionOptions = string.Empty;
        protected string strRcAllRevisions = string.Empty;
        protected string strRcCurrentRevision = string.Empty;
        protected string strRcAllVersions = string.Empty;
        protected string strRcCurrentVersion = string.Empty;
        protected string strRcUnableToPrintDocuments = string.Empty;
        protected string strRcErrorOccurred = string.Empty;
        protected string strRcPleaseEnterValidPrintRange = string.Empty;
        protected string strRcPrintRangeInvalidReverseNumbers = string.Empty;
        protected string strRcOnePageEnteredDoesNotExist = string.Empty;
        protected string strRcPrintRangeInvalidOverlap = string.Empty;
        protected string strRcEnterPageRange = string.Empty;
        protected string strRcPrintFormatLabel = string.Empty;
        protected string strRcColorOptions = string.Empty;
        protected string strRcBlackAndWhiteOption = string.Empty;
        protected string strRcOrientation = string.Empty;
        protected string strRcOrientationPortrait = string.Empty;
        protected string strRcOrientationLandscape = string.Empty;
        protected string strRcOrientationAuto = string.Empty;
        protected string strRcPrintJobOptions = string.Empty;
        protected string strRcContinuousFlow = string.Empty;

        /// <summary>
        /// Created on first use, so the service is built only once per request.
        /// </summary>
        private PrintService PrintService
        {
            get
            {
                if (_printService == null)
                {
                    // The service is given this page's Soa channel and the current Request, so it
                    // works with the same session and posted data as the page.
                    _printService = new PrintService(Soa, Request);
                }
                return _printService;
            }
        }

        /// <summary>
        /// Serialized to JSON and then escaped for placement inside a JavaScript string literal; it
        /// serializes null if Page_Load failed before _printData was set.
        /// </summary>
        protected string PrintData
        {
            get
            {
                // JavaScriptStringEncode escapes quotes, backslashes and control characters but
                // adds no surrounding quotes, so the markup must place this value inside a quoted
                // script literal. A null _printData serializes to the text null.
                return HttpUtility.JavaScriptStringEncode(JsonConvert.SerializeObject(_printData));
            }
        }

        protected override void AddWindowsManager()
        {
            // Supplies the base class with a windows manager whose configuration is a URL to an
            // XML file embedded in the assembly, rooted at the configured virtual root.
            base.AddWindowsManager(new WindowsManager() { VirtualRoot = WebConfiguration.VirtualRoot,
                WinManagerConfigPath = @EmbeddedScripts.GetWebResourceUrl(this, @"Meldanix.Web.Resources.Scripts.WindowsManagerConfiguration.xml") });
        }

        /// <summary>
        /// Strings are translated before the service call so that strRcErrorOccurred is available
        /// to the catch block.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            // The catch filter excludes InvalidAppServerSessionException, so a session failure is
            // not caught here, and neither the error text nor Response.End applies to it.
            try
            {
                // Registering the dialog configuration inside the try means a failure here is
                // logged and reported like any other load error.
                EmbeddedResources.AddPrintDialogConfig(EmbeddedResourceManager);
                TranslateStrings();

                // This is the first access of the PrintService property, which creates the service
                // at this point.
                _printData = PrintService.Initialize();

                // A null result is turned into an exception so it takes the same log-and-report
                // path as any other failure.
                if (_printData == null)
                {
                    throw new Exception("Unable to retrieve the properties for printing");
                }
            }
            catch (Exception exception) when (!(exception is InvalidAppServerSessionException))
            {
                // The exception is logged at Error level before anything is written, so the log
                // entry exists even though the response is then cut short.
                Meldanix.Logging.ErrorViewerWriter.Write(exception, null, LogLevel.Error);
                // Response.End stops the page, so the dialog markup is not rendered after the
                // error text.
                Response.Write(strRcErrorOccurred);
                Response.End();
            }
        }

        protected void TranslateStrings()
        {
            strRcPrint = Localize("STR_RC_PRINT", EscapeType.None);
            strRcCancel = Localize("STR_RC_CANCEL", EscapeType.None);
            strRcDocuments = Localize("STR_RC_DOCUMENTS", EscapeType.None);
            strRcPrintRange = Localize("STR_RC_PRINTRANGE", EscapeType.None);
            strRcAll = Localize("STR_RC_ALL", EscapeType.None);
            strRcCurrentPage = Localize("STR_RC_CURRENTPAGE", EscapeType.None);
            strRcNoteOptions = Localize("STR_RC_NOTEOPTIONS", EscapeType.None);
            strRcAnnotationOnDocument = Localize("STR_RC_ANNOTATIONONDOCUMENT", EscapeType.None);
            strRcNoteWindowOnDocument = Localize("STR_RC_NOTEWINDOWONDOCUMENT", EscapeType.None);
            strRcNoteTextAfterDocument = Localize("STR_RC_NOTETEXTAFTERDOCUMENT", EscapeType.None);
            strRcOverlayOptions = Localize("STR_RC_OVERLAYOPTIONS", EscapeType.None);
            strRcNoOverlay = Localize("STR_RC_NO_OVERLAY", EscapeType.None);
            strRcPrintOverlay = Localize("STR_RC_PRINTOVERLAY", EscapeType.None);
            strRcFaxCompatible = Localize("STR_RC_FAXCOMPATIBLE", EscapeType.None);
            strRcRevisionOptions = Localize("STR_RC_REVISIONOPTIONS", EscapeType.None);
            strRcAllRevisions = Localize("STR_RC_ALLREVISIONS", EscapeType.None);
            strRcCurrentRevision = Localize("STR_RC_CURRENTREVISION", EscapeType.None);
            strRcAllVersions = Localize("STR_RC_PRINTALLVERSIONS", EscapeType.None);
            strRcCurrentVersion = Localize("STR_RC_PRINTCURRENTVERSION", EscapeType.None);
            // Strings used from client script are JavaScript encoded, while the label strings are
            // not escaped.
            strRcUnableToPrintDocuments = Localize("STR_RC_UNABLETOPRINTDOCUMENTS", EscapeType.JavaScriptEncode);
            // This string is not escaped because the catch in Page_Load writes it straight into
            // the response body, not into script.
            strRcErrorOccurred = Localize("STR_RC_ERROROCCURRED", EscapeType.None);
            // These validation messages are JavaScript encoded so that quotes or backslashes in a
            // translation cannot break the script literals that embed them.
            strRcPleaseEnterValidPrintRange = Localize("STR_RC_PLEASEENTERVALIDPRINTRANGE", EscapeType.JavaScriptEncode);
            strRcPrintRangeInvalidReverseNumbers = Localize("STR_RC_PRINTRANGEINVALIDREVERSENUMBERS", EscapeType.JavaScriptEncode);
            strRcOnePageEnteredDoesNotExist = Localize("STR_RC_ONEPAGEENTEREDDOESNOTEXIST", EscapeType.JavaScriptEncode);
            strRcPrintRangeInvalidOverlap = Localize("STR_RC_PRINTRANGEINVALIDOVERLAP", EscapeType.JavaScriptEncode);
            strRcEnterPageRange = Localize("STR_RC_ENTERPAGERANGE", EscapeType.JavaScriptEncode);
            strRcPrintFormatLabel = Localize("STR_RC_PRINTFORMAT", EscapeType.None);
            strRcColorOptions = Localize("STR_RC_COLORPRINT", EscapeType.None);
            strRcBlackAndWhiteOption = Localize("STR_RC_BLACKANDWHITEPRINT", EscapeType.None);
            strRcContinuousFlow = Localize("STR_RC_CONTINUOUSFLOW", EscapeType.None);
            strRcPrintJobOptions = Localize("STR_RC_PrintJobOptions", EscapeType.None);
            strRcOrientation = Localize("STR_RC_ORIENTATION", EscapeType.None);
            strRcOrientationPortrait = Localize("STR_RC_PORTRAIT", EscapeType.None);
            strRcOrientationLandscape = Localize("STR_RC_LANDSCAPE", EscapeType.None);
            strRcOrientationAuto = Localize("STR_RC_AUTO_ORIENTATION", EscapeType.None);
        }

        /// <summary>
        /// InitializeComponent runs before base.OnInit so the Load handler is in place before base
        /// initialization continues.
        /// </summary>
        protected override void OnInit(EventArgs e)
        {
            InitializeComponent();
            base.OnInit(e);
        }

        /// <summary>
        /// The Load event is the only event wired here, so Page_Load is the only handler this page
        /// adds.
        /// </summary>
        private void InitializeComponent()
        {
            this.Load += new EventHandler(this.Page_Load);
        }
    }
}
