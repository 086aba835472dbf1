/*
 * Builds the view of digital signatures for one document revision. On load it adds jQuery UI, the
 * select list script and the row coloring setting as a page variable, then localizes the labels.
 * Next it asks a signature service for the signatures that match the document, file type and
 * revision named in the query string. The result is serialized to JSON in DataSource, where the
 * page reads it.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Meldanix.Applications.Web;

namespace Meldanix.Controls.Web.EmbeddedPageProvider.Pages
{
    public class ViewSignatures : WebClientBase
    {
        #region Protected Variables
        protected string strRcDigitalSignatures = string.Empty;
        protected string strRcSignatures = string.Empty;
        protected string strRcClose = string.Empty;
        /// <summary>
        /// JSON text of the signature results; set only by loadData.
        /// </summary>
        protected string DataSource { get; private set; }
        #endregion

        #region Events
        protected override void OnInit(EventArgs e)
        {
            InitializeComponent();
            base.OnInit(e);
        }
        #endregion

        #region Event Handlers

        protected void Page_Load(object sender, EventArgs e)
        {
            this.AddJQueryUI();
            WebControlsScripts.AddOBSelectList(this.EmbeddedResourceManager, this.Page);
            this.AddPageVariable("EnableRowColoring", this.WebConfiguration.EnableRowColoring);

            // Labels are localized before the data loads, so they are set even if loadData throws.
            LocalizeStrings();
            loadData();
        }
        #endregion

        #region Methods
        /// <summary>
        /// loadData method populates the DataSource
        /// </summary>
        private void loadData()
        {
            SignatureService service = new SignatureService();

            // getModel builds the request from the query string, and the service result is
            // serialized with the shared JSON serializer.
            this.DataSource = MeldanixBasePage.Json.SerializeObject(service.ViewSignatures(getModel()));
        }

        private SignatureRequest getModel()
        {
            SignatureRequest request = new SignatureRequest();

            // A missing id converts to zero, and a non-numeric one throws FormatException.
            request.DocumentID = Convert.ToInt64(Request.QueryString["docId"]);
            request.FileTypeID = Convert.ToInt64(Request.QueryString["fileTypeID"]);
            request.RevisionID = Convert.ToInt64(Request.QueryString["revisionID"]);

            return request;
        }

        private void LocalizeStrings()
        {
            this.strRcDigitalSignatures = this.Localize("STR_RC_DIGITALSIGNATURES", EscapeType.HtmlEncode);
            this.strRcSignatures = this.Localize("STR_RC_SIGNATURES", EscapeType.HtmlEncode);
            this.strRcClose = this.Localize("STR_RC_CLOSE", EscapeType.HtmlEncode);
        }
        #endregion

        #region Web Form Designer generated code
        private void InitializeComponent()
        {
            this.Load += new System.EventHandler(this.Page_Load);
        }
        #endregion
    }
}
