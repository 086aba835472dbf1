/*
 * Renders one document as a main div holding a toolbar and an iframe, followed by a stylesheet
 * link. CreateChildControls builds this tree from the viewer model given to the constructor. The
 * toolbar gets the document handle and revision. The iframe loads a handler URL built from the
 * same document, the request's searchString query value and the encoded OB token. The model's
 * DataModel and Document must be set before child controls are created, because every builder
 * reads straight through them.
 */
using System;
using System.Web;
using System.Web.Configuration;
using System.Web.UI;
using System.Web.UI.WebControls;
using Meldanix.Applications.Web;
using Meldanix.Types;
using Meldanix.Logging.Legacy;
using Meldanix.Controls.Web.GenericViewer.Models;
using Meldanix.Controls.Web.GenericViewer.Models.DataModels;
using Meldanix.Controls.Web.Viewer;

using Meldanix.WorkView.Shared;

namespace Meldanix.Controls.Web.GenericViewer
{
    /// <summary>
    /// A control for displaying IDOL documents
    /// </summary>
    internal class IDOLDocument : MeldanixWebControl
    {
        /// <summary>
        /// Set once by the constructor; the toolbar and URL builders read the document's handle,
        /// revision and file type from it.
        /// </summary>
        private ViewerModel<HtmlViewerDataModel> _viewerModel;

        #region Constructors

        /// <summary>
        /// Constructor.
        /// </summary>
        internal IDOLDocument(ViewerModel<HtmlViewerDataModel> viewerModel)
        {
            _viewerModel = viewerModel;
        }

        #endregion

        #region overrides

        /// <summary>
        /// Creates the child controls.
        /// </summary>
        protected override void CreateChildControls()
        {
            System.Web.UI.HtmlControls.HtmlGenericControl container = CreateContainer();

            // Adding the toolbar before the viewer puts it first in the markup, above the frame.
            container.Controls.Add(CreateToolbar());
            container.Controls.Add(CreateViewer());
            this.Controls.Add(container);

            // The stylesheet link sits outside and after the main div, so it comes at the end of
            // this control's output.
            this.Controls.Add(CreateStyleSheetLink());
        }

        #endregion

        #region private methods


        /// <summary>
        /// Creates the container.
        /// </summary>
        private static System.Web.UI.HtmlControls.HtmlGenericControl CreateContainer()
        {
            System.Web.UI.HtmlControls.HtmlGenericControl container = new System.Web.UI.HtmlControls.HtmlGenericControl();
            container.TagName = "div";
            container.ID = "divMain";
            container.Attributes.Add("class", "mainContainer");
            return container;
        }

        /// <summary>
        /// Create toolbar
        /// </summary>
        private System.Web.UI.HtmlControls.HtmlGenericControl CreateToolbar()
        {
            System.Web.UI.HtmlControls.HtmlGenericControl btnGroup = new System.Web.UI.HtmlControls.HtmlGenericControl();
            btnGroup.TagName = "div";
            btnGroup.Attributes.Add("class", "btnGroup");

            IDOLToolbar controlButtonToolbar = new IDOLToolbar()
            {
                DocHandle = _viewerModel.DataModel.Document.DocumentHandle,
                RevisionId = _viewerModel.DataModel.Document.RevisionId
            };
            btnGroup.Controls.Add(controlButtonToolbar);

            return btnGroup;
        }

        /// <summary>
        /// Create content viewer
        /// </summary>
        private System.Web.UI.HtmlControls.HtmlGenericControl CreateViewer()
        {
            System.Web.UI.HtmlControls.HtmlGenericControl idolContainer = new System.Web.UI.HtmlControls.HtmlGenericControl();
            idolContainer.TagName = "div";
            idolContainer.ID = "divHtmlViewer";
            idolContainer.Attributes.Add("class", "idolViewerContainer");
            idolContainer.Controls.Add(CreateViewerFrame());
            return idolContainer;
        }
        private System.Web.UI.HtmlControls.HtmlGenericControl CreateViewerFrame()
        {
            System.Web.UI.HtmlControls.HtmlGenericControl frame = new System.Web.UI.HtmlControls.HtmlGenericControl("iframe");
            frame.Attributes.Add("src", GetIDOLDocumentUrl());
            // The extra loading class stays on the frame until the onload script resets className
            // to just idolViewerFrame.
            frame.Attributes.Add("class", "idolViewerFrame idolViewerFrameLoading");
            frame.Attributes.Add("onload", "javascript:this.className=\"idolViewerFrame\";");
            return frame;
        }
        private string GetIDOLDocumentUrl()
        {
            // RenditionID is filled from the document's FileTypeId. Only the search string is
            // encoded here. For example, "a b" becomes "a+b". A missing searchString gives null,
            // which UrlEncode returns as null and String.Format renders as an empty value.
            return String.Format("IDOLDocumentHandler.ashx?DocHandle={0}&RevisionID={1}&RenditionID={2}&SearchString={3}&OBToken={4}",
                _viewerModel.DataModel.Document.DocumentHandle,
                _viewerModel.DataModel.Document.RevisionId,
                _viewerModel.DataModel.Document.FileTypeId,
                HttpUtility.UrlEncode(this.Context.Request.QueryString["searchString"]),
                OBTokenUrlEncoded);
        }

        private Control CreateStyleSheetLink()
        {
            // Turns the embedded CSS resource into a WebResource URL, so the control must already
            // belong to a Page when this runs.
            string documentStyleSheetURL = this.Page.ClientScript.GetWebResourceUrl(typeof(IDOLDocument), "Meldanix.Controls.Web.GenericViewer.UtilityControls.IDOLDocument.css");
            // ClientID prefixes the link id, so several instances on one page get distinct ids.
            // The newlines only set the tag apart in the rendered output.
            string result = String.Format("{1}<link id='{2}IDOLDocumentStyle' rel='stylesheet' type='text/css' href='{0}' />{1}",
                documentStyleSheetURL, Environment.NewLine, ClientID);
            return new LiteralControl(result);
        }

        #endregion

    }
}
