using Meldanix.Applications.Web;
using Meldanix.Controls.Web.EmbeddedPageProvider.Resources;
using System;

namespace Meldanix.Controls.Web.EmbeddedPageProvider.Pages
{
    /// <summary>
    /// Provides a dialog for the Sign Document context menu command. Allows the user to populate 
    /// digital signatures onto a document by drawing ink on a signature layer.
    /// </summary>
    /// <version> 
    ///     19.0.0 
    /// </version>
    public class SignDocument : WebClientBase
    {
        protected string strRcDigitalSignatures = string.Empty;
        protected string strRcSelectCertificate = string.Empty;
        protected string strRcClose = string.Empty;
        protected string strRcSignDocument = string.Empty;
        protected string strRcDigSigGeneralError = string.Empty;
        protected string strRcDigSigCertificateSelectionError = string.Empty;
        protected string strRcDigSigSignDocumentSuccess = string.Empty;
        protected string strRcMeldanixDesktopHostError = string.Empty;
        protected string strRcUnsupportedSignDocumentAction = string.Empty;

        /// <summary>
        /// These ids and CSS classes are rendered into the markup and used by the signing script to
        /// find its elements, so they must stay in step with it.
        /// </summary>
        protected string containerId = "signDocumentContainer";
        protected string signButtonClass = "js-signDocumentButton";
        protected string closeButtonClass = "js-closeButton";
        protected string loadingViewId = "cover";

        /// <summary>
        /// Handles when the page loads.
        /// </summary>
        /// <param name="sender">The sender of the method call</param>
        /// <param name="e">The event arguments</param>
        protected void Page_Load(object sender, EventArgs e)
        {
            AddPageVariable("EnableRowColoring", WebConfiguration.EnableRowColoring);

            AddScripts();
            LocalizeStrings();
        }

        private void AddScripts()
        {
            AddJQueryUI();
            WebControlsScripts.AddOBSelectList(EmbeddedResourceManager, this.Page);
            WebControlsScripts.AddDigitalSignatures(EmbeddedResourceManager);

            // Registered after jQuery UI, the select list and the digital signature scripts,
            // because the sign-document script depends on them.
            EmbeddedResources.AddSignDocument(EmbeddedResourceManager);
        }

        private void LocalizeStrings()
        {
            strRcDigitalSignatures = Localize("STR_RC_DIGITALSIGNATURES");
            strRcSelectCertificate = Localize("STR_RC_SELECTCERTIFICATE");
            strRcClose = Localize("STR_RC_CLOSE");
            strRcSignDocument = Localize("STR_RC_SIGNDOCUMENT");
            // Messages shown by the script are escaped for use in a JavaScript string, while
            // labels are not.
            strRcDigSigGeneralError = Localize("STR_RC_DIGSIG_GENERALERROR", EscapeType.EscapeJsMessageString);
            strRcDigSigCertificateSelectionError = Localize("STR_RC_DIGSIG_CERTIFICATE_SELECTION_ERROR", EscapeType.EscapeJsMessageString);
            strRcDigSigSignDocumentSuccess = Localize("STR_RC_DIGSIG_SIGN_DOCUMENT_SUCCESS", EscapeType.EscapeJsMessageString);
            strRcMeldanixDesktopHostError = Localize("STR_RC_MELDANIX_DESKTOP_HOST_ERROR", EscapeType.EscapeJsMessageString);
            strRcUnsupportedSignDocumentAction = Localize("STR_RC_DIGSIG_UNSUPPORTED_SIGN_DOCUMENT_ACTION", EscapeType.EscapeJsMessageString);
        }

        /// <summary>
        /// Builds and serializes the document information model that can be passed to the digital signatures api
        /// </summary>
        /// <returns>Serialized signature request object</returns>
        public string GetDocumentDataModel()
        {
            var documentInfo = new SignatureRequest()
            {
                DocumentID = Convert.ToInt64(Request.QueryString["docId"]),
                FileTypeID = Convert.ToInt64(Request.QueryString["fileTypeID"]),
                RevisionID = Convert.ToInt64(Request.QueryString["revisionID"])
            };

            return Json.SerializeObject(documentInfo);
        }

        /// <summary>
        /// Occurs when the page object is initialized.
        /// </summary>
        /// <param name="e">The event arguments</param>
        protected override void OnInit(EventArgs e)
        {
            // Set before base.OnInit, because signing needs the desktop host client.
            DesktopHostClientRequired = true;

            // CODEGEN: This call is required by the ASP.NET Web Form Designer.
            //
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
