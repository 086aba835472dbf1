/*
 * Renders a toolbar holding one button that calls the client-side function viewOriginalDocument
 * with this control's DocHandle and RevisionId. CreateChildControls registers the toolbar script
 * and builds a full-width table with one row and one cell for the button. It then appends a
 * stylesheet link taken from the ImageViewer assembly. DocHandle and RevisionId are read only
 * while the children are built, so they must be set before then. Any exception is logged and
 * swallowed, which can leave the toolbar partly built.
 */
using Meldanix.Applications.Web;
using Microsoft.Extensions.Logging;
using System;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
namespace Meldanix.Controls.Web.Viewer
{
    public class IDOLToolbar : MeldanixWebControl, INamingContainer
    {
        public long DocHandle { get; set; }
        public long RevisionId { get; set; }

        protected override void CreateChildControls()
        {
            try
            {
                // The resource name is formed from ToolbarCtrl's namespace, so a namespace N gives
                // "N.IDOLToolbar.js", and the type also picks the assembly the script is read
                // from.
                Page.ClientScript.RegisterClientScriptResource(typeof(ToolbarCtrl), typeof(ToolbarCtrl).Namespace +
                    ".IDOLToolbar.js");

                // Returning false from oncontextmenu stops the browser menu from opening over the
                // toolbar.
                Attributes.Add("oncontextmenu", "return false");
                CssClass = "legacy-toolbar ";

                TableRow trDm = new TableRow { EnableViewState = false };


                HtmlGenericControl originalToolbarButton = new HtmlGenericControl("button");
                // For example, DocHandle 42 and RevisionId 3 give the script
                // "viewOriginalDocument(42, 3)".
                string viewOriginalDocumentOperation = string.Format("viewOriginalDocument({0}, {1})", DocHandle,
                    RevisionId);

                originalToolbarButton.Attributes.Add("onclick", viewOriginalDocumentOperation);
                // Without type="button", a button inside a form acts as a submit button and would
                // post the page back.
                originalToolbarButton.Attributes.Add("type", "button");
                originalToolbarButton.Attributes.Add("class", "btn btn-contextual noFlip");
                originalToolbarButton.InnerText = Localize("STR_RC_VIEWORIGINALDOCUMENT");

                TableCell originalToolbarButtonHeader = new TableCell();
                originalToolbarButtonHeader.Controls.Add(originalToolbarButton);

                trDm.Cells.Add(originalToolbarButtonHeader);

                Table mainTable = new Table { CellPadding = 1, CellSpacing = 0, Width = Unit.Percentage(100) };
                mainTable.Rows.Add(trDm);

                Controls.Add(mainTable);
                Controls.Add(GetStyleSheetLink());
            }
            catch (Exception ex)
            {
                // The error is logged and not rethrown, so the page still renders even if the
                // toolbar is incomplete.
                Meldanix.Logging.ErrorViewerWriter.Write(ex, true, null, LogLevel.Error);
            }
        }

        /// <summary>
        /// The href is a web resource URL from the ImageViewer assembly. The id is prefixed with
        /// ClientID, so a toolbar with ClientID "tb1" emits id "tb1IDOLToolbarStyle", and newlines
        /// are placed before and after the tag.
        /// </summary>
        private Control GetStyleSheetLink()
        {
            Type type = typeof(GenericViewer.ImageViewer);
            string resource = Page.ClientScript.GetWebResourceUrl(typeof(GenericViewer.ImageViewer),
                type.Namespace +
                ".UtilityControls.ImageViewer.Styles.ImageViewer_17.css");
            string str = string.Format("{1}<link id='{2}IDOLToolbarStyle' rel='stylesheet' type='text/css' href='{0}' />{1}",
                                       resource, Environment.NewLine, ClientID);

            return new LiteralControl(str);
        }

        /// <summary>
        /// The resource name puts IconLocationPathSuffix between the image folder and the file
        /// name, and the URL is resolved against the runtime type's assembly.
        /// </summary>
        private string GetImageURL(string imageFileName)
        {
            string resourceName =
                string.Format("Meldanix.Controls.Web.Viewer.ToolbarImages{0}.{1}", IconLocationPathSuffix, imageFileName);
            return Page.ClientScript.GetWebResourceUrl(GetType(), resourceName);
        }
    }
}
