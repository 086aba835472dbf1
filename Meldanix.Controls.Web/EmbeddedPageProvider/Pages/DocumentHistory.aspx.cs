/*
 * Shows the history dialog for one document. Page_Load registers scripts and page variables, reads
 * the document ID and calls PopulateHistoryDataSource. That method asks the server for the
 * document name and history rights and, if allowed, fills the document, batch and workflow history
 * fields with JSON text. Each JSON field starts as the literal "null" and keeps it when the right
 * is missing or serialization fails. OnPreInit sets the invalid-session behavior before the base
 * pre-init, and OnInit hooks Page_Load to the Load event.
 */
using System;
using Meldanix.Applications.Web.SOA;
using Meldanix.Logging;
using Meldanix.Applications.Web.Controls.DataGrid;
using Meldanix.Applications.Web;
using Meldanix.Public;
using Meldanix.Controls.Web.DocumentSelect;

namespace Meldanix.Controls.Web.EmbeddedPageProvider.Pages
{

    /// <summary>
    /// This class is responsible for loading and populating the history data source.
    /// </summary>
    public partial class DocumentHistory : WebClientBase
    {
        #region Protected Members

        protected string strWindowTitle = string.Empty;
        protected string strDocName = string.Empty;
        protected string strRcUserNoRightsHistory = string.Empty;
        protected string strRcDocumentHistory = string.Empty;
        protected string strRcWorkflowQueues = string.Empty;
        protected string strRcWorkflowTransactions = string.Empty;
        protected string strRcBatchHistory = string.Empty;
        protected string strRcClose = string.Empty;
        protected string strRcNoResults = string.Empty;
        protected bool docHistoryRight = false;
        protected bool fromOLEMenu = false;
        protected bool displayWFHistory = false;
        protected long documentID;
        /// <summary>
        /// These default to the literal "null", so a history that is never loaded still yields
        /// valid JSON text.
        /// </summary>
        protected string documentHistoryJson = "null";
        protected string wfQueuesHistoryJson = "null";
        protected string wfTransactionsHistoryJson = "null";
        protected string batchHistoryJson = "null";
        protected bool openAsDialog = false;

        #endregion

        #region Event Handlers

        protected void Page_Load(object sender, EventArgs e)
        {
            // Unlike the create dialog, this setup runs on every request, postbacks included.
            AddJQueryUI();
            WebControlsScripts.AddOBSelectList(EmbeddedResourceManager, this.Page);
            AddPageVariable("EnableRowColoring", WebConfiguration.EnableRowColoring);
            WebControlsScripts.IncludeClientScriptResource(
                EmbeddedResourceManager,
                "Meldanix.Web.Controls.DocumentSelect.DocumentHistorySelectList.js",
                "DocumentHistorySelectList");

            IsDialog = true;
            TranslateStrings();
            AddPageVariable("isRTL", Applications.Web.Utilities.Locale.IsRTL);

            try
            {
                long lngDocumentID = Convert.ToInt64(
                    MeldanixWebUtility.QueryStringOrForm(Request, "docID"));

                // A missing docID converts to 0 and is rejected here along with negatives; the
                // message is written and the method returns without ending the response.
                if (lngDocumentID <= 0)
                {
                    Response.Write("Invalid docID");
                    return;
                }

                documentID = Convert.ToInt64(lngDocumentID);
                // Any value for fromOLEMenu, even "false", sets the flag; only its absence leaves
                // it false.
                if (MeldanixWebUtility.QueryStringOrForm(Request, "fromOLEMenu") != null)
                {
                    fromOLEMenu = true;
                }

                PopulateHistoryDataSource();
                // openAsDialog is read from the query string only, not the form, and only after
                // the history loads; if loading throws, the catch ends the response first.
                string openAsDialogQuery = Request.QueryString["openAsDialog"];
                if (openAsDialogQuery != null)
                {
                    openAsDialog = Convert.ToBoolean(openAsDialogQuery);
                }
            }
            catch (System.Exception ex) when (!(ex is InvalidAppServerSessionException))
            {
                // InvalidAppServerSessionException is excluded by the filter and propagates; any
                // other failure is logged, replaced by a localized message, and the response is
                // ended.
                ErrorViewerWriter.Write(ex);
                Response.Write(Localize("STR_RC_ERRORDISPLAYINGHISTORY"));
                Response.End();
            }
            
        }

        protected override void OnPreInit(EventArgs e)
        {
            InvalidAppServerSessionMode = InvalidAppServerSessionBehavior.Alert;
            base.OnPreInit(e);
        }

        protected override void OnInit(EventArgs e)
        {
            InitializeComponent();
            base.OnInit(e);
        }

        private void InitializeComponent()
        {
            this.Load += new System.EventHandler(this.Page_Load);
        }

        /// <summary>
        /// Method to populate the DocumentHistory data source
        /// </summary>
        private void PopulateHistoryDataSource()
        {
            // Retrieve the current document's name and check the current user's rights to view document history
            IRequest request = Soa.CreateRequest("OnBase\\Client", "ContextMenuActions\\CheckHistoryRights");
            // The rights check also returns the document name, which goes into the window title
            // with HTML escaping.
            request.AddParameter("documentID", documentID);
            IResponse response = Soa.ExecuteRequest(request);

            strDocName = Convert.ToString(response.Parameters.Values["documentName"]);
            strWindowTitle = Localize("STR_RC_DOCUMENTHISTORYFOR", EscapeType.HtmlEscape, strDocName);

            docHistoryRight = Convert.ToBoolean(response.Parameters.Values["hasDocHistoryRight"]);
            displayWFHistory = Convert.ToBoolean(response.Parameters.Values["displayWFHistory"]);

            // Without the history right no history is fetched and all four JSON fields stay
            // "null"; workflow history is loaded only when the server also reports that it should
            // be displayed.
            if (docHistoryRight)
            {
                // Get the document history data source
                this.documentHistoryJson = GetDocumentHistoryJson();
                this.batchHistoryJson = GetBatchHistoryJson();

                if (displayWFHistory)
                {
                    // Workflow history is to be displayed, populate the workflow history
                    SetWorkflowHistory();
                }
            }
        }

        #endregion

        #region Helper Methods

        private void TranslateStrings()
        {
            strRcUserNoRightsHistory = Localize("STR_RC_USERNORIGHTSHISTORY",
                EscapeType.HtmlEscapeQuotes);
            strRcDocumentHistory = Localize("STR_RC_DOCUMENTHISTORY");
            strRcWorkflowQueues = Localize("STR_WF_QUEUES");
            strRcWorkflowTransactions = Localize("STR_WF_TRANSACTIONS");
            strRcBatchHistory = Localize("STR_RC_BATCHHISTORY");
            strRcClose = Localize("STR_RC_CLOSE");
            strRcNoResults = Localize("STR_RC_NO_RESULTS");
        }

        private string GetDocumentHistoryJson()
        {
            string json = "null";
            try
            {
                DataSource ds = DocumentHistoryRepository.GetDocumentHistory(documentID);
                
                // Populate document history
                json = Json.SerializeObject(ds);
            }
            catch (Exception ex)
            {
                // A failure is logged and yields "null", so a broken document history does not
                // stop batch or workflow history from loading.
                json = "null";
                ErrorViewerWriter.Write(ex);
            }
            return json;
        }

        private string GetBatchHistoryJson()
        {
            string json = "null";
            try
            {
                DataSource ds = DocumentHistoryRepository.GetBatchHistory(documentID);

                // Populate batch history
                json = Json.SerializeObject(ds);
            }
            catch (Exception ex)
            {
                // Same handling as the document history: a failure is logged and leaves "null"
                // rather than aborting the page.
                json = "null";
                ErrorViewerWriter.Write(ex);
            }
            return json;
        }

        private void SetWorkflowHistory()
        {
            // The workflow history fetch sits outside the try blocks, so a failure there reaches
            // Page_Load's catch. The two serializations are guarded separately, so one failing
            // leaves the other intact.
            WorkflowHistory workflowHistory = DocumentHistoryRepository.GetWorkflowHistory(documentID);
            try
            {
                // Populate workflow queues
                wfQueuesHistoryJson = Json.SerializeObject(workflowHistory.Queues);
            }
            catch (Exception ex)
            {
                wfQueuesHistoryJson = "null";
                ErrorViewerWriter.Write(ex);
            }
            try
            {
                // Populate workflow transactions
                wfTransactionsHistoryJson = Json.SerializeObject(workflowHistory.Transactions);
            }
            catch (Exception ex)
            {
                wfTransactionsHistoryJson = "null";
                ErrorViewerWriter.Write(ex);
            }
        }

        #endregion
    }
}
