namespace Meldanix.Controls.Web
{
    using System;
    using System.Web;
    using Meldanix.Applications.Web;
    using Meldanix.Public;
    using Meldanix.Types;
    using Meldanix.Logging;

    /// <summary>
    /// This class exists in order to enforce consistency in print logging for documents
    /// </summary>
    public static class PrintLogger
    {
        /// <summary>
        /// Resource key localized when no printer name is given.
        /// </summary>
        private static readonly string STR_RC_LOCAL_PRINTER = "STR_RC_LOCAL_PRINTER";
        /// <summary>
        /// Page count used when none is known; any smaller value is raised to it.
        /// </summary>
        private static readonly long DEFAULT_PAGECOUNT = -1;

        /// <summary>
        /// Logs printing using the given documentID and defaults values for the other parameters
        /// </summary>
        /// <param name="documentID">The Document ID being printed</param>
        /// <returns>true if logging action was successful, false otherwise</returns>
        public static bool Log(long documentID)
        {
            return Log(documentID, null);
        }

        /// <summary>
        /// Logs printing for the given documentID and pagecount using defaults values for the other parameters
        /// </summary>
        /// <param name="documentID">The Document ID being printed</param>
        /// <param name="pageCount">The Page Count of the document</param>
        /// <returns>true if logging action was successful, false otherwise</returns>
        public static bool Log(long documentID, long pageCount)
        {
            return Log(documentID, pageCount, null);
        }

        /// <summary>
        /// Logs printing using the given documentID and printerName using defaults values for the other parameters
        /// </summary>
        /// <param name="documentID">The Document ID being printed</param>
        /// <returns>true if logging action was successful, false otherwise</returns>
        public static bool Log(long documentID, string printerName)
        {
            return Log(documentID, DEFAULT_PAGECOUNT, printerName);
        }

        private static MeldanixWebUtility.SoaAccessor Soa
        {
            get
            {
                return MeldanixWebUtility.SoaAccessor.Instance;
            }
        }

        /// <summary>
        /// Logs printing using the given documentID, pagecount, and printername
        /// </summary>
        /// <param name="documentID">The Document ID being printed</param>
        /// <param name="pageCount">The Page Count of the document</param>
        /// <param name="printerName">The Printer Name</param>
        /// <returns>true if logging action was successful, false otherwise</returns>
        public static bool Log(long documentID, long pageCount, string printerName)
        {
            bool logged = false;

            try
            {
                if (documentID > 0)
                {
                    // An empty or null printer name is replaced by the localized local-printer
                    // label.
                    printerName = !string.IsNullOrEmpty(printerName) ? printerName : Localize(STR_RC_LOCAL_PRINTER, EscapeType.None);
                    pageCount = pageCount > DEFAULT_PAGECOUNT ? pageCount : DEFAULT_PAGECOUNT;

                    string sessionID = HttpContext.Current.Session["sessionId"] as string;
                    IRequest GuiViewLogDocPrintingRequest = Soa.CreateRequest("ONBASE\\CONTROLS", "Viewer\\LogDocumentPrinting", sessionID);
                    GuiViewLogDocPrintingRequest.AddParameter("documentID", documentID);
                    GuiViewLogDocPrintingRequest.AddParameter("pageCount", pageCount);
                    GuiViewLogDocPrintingRequest.AddParameter("printerName", printerName);

                    IResponse GuiViewLogDocPrintingResponse = Soa.ExecuteRequest(GuiViewLogDocPrintingRequest);
                    // Set only after the request returns without throwing; the response content is
                    // not checked.
                    logged = true;
                }
            }
            catch (Exception ex)
            {
                ErrorViewerWriter.Write(ex);
            }

            return logged;
        }

        /// <summary>
        /// Used here with the escape type cast from -1.
        /// </summary>
        private static String Localize(string stringToLocalize, EscapeType escapeType)
        {
            return MeldanixWebUtility.LocalizeStrings.Instance.Localize(stringToLocalize, escapeType);
        }
    }
}
