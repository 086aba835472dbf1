/*
 * Renders a folder view item as a header panel with document toolbar buttons, and hands the
 * folder's details to the client as data entries. The base constructor triggers
 * CreateToolBarButtons, and PreRender later adds the data, an optional tooltip and a loading
 * indicator.
 */
using System;
using System.Linq;
using System.Text;
using System.Web;

using Meldanix.WorkView.InterfaceServices.ApplicationServerViewWriter.Controls.HTML.Buttons;

using Meldanix.Localization;

namespace Meldanix.WorkView.InterfaceServices.ApplicationServerViewWriter.Controls.HTML.View_Items
{
    internal class HtmlViewItemFolder : HtmlViewItemHeaderBase
    {
        public HtmlViewItemFolder(IWorkViewScreenSettings settings, IViewItem viewitem)
            : base(settings, viewitem)
        {
        }

        /// <summary>
        /// The cast uses as, so a view item that is not IViewItemFolder yields null and the members
        /// below then throw.
        /// </summary>
        private IViewItemFolder ViFolder
        {
            get { return this.ViewItem as IViewItemFolder; }
        }

        protected override void CreateToolBarButtons()
        {
            base.CreateToolBarButtons();

            // Add is offered only for folder types other than RENDITION3D, and only when the
            // screen allows uploads and the user's rights on the class include Create.
            if (this.ViFolder.FolderType != FolderType.RENDITION3D)
            {
                if (Settings.Screen.AllowUpload && Settings.wvClass.GetRights(Settings.Session).HasFlag(AccessRight.Create))
                {
                    HtmlViewItemToolbarButton addDocument = new HtmlViewItemToolbarButton(this.ViewItem, Strings.GetString("STR_RC_ADD"));
                    addDocument.Class.Add("_addDocumentButton");
                    addDocument.Data.Add("name", "Add");
                    addDocument.Class.Add("upload");
                    Toolbar.AddToolbarButton(addDocument);
                }
            }

            HtmlViewItemToolbarButton refreshDocument = new HtmlViewItemToolbarButton(this.ViewItem, Strings.GetString("STR_RC_REFRESH"));
            refreshDocument.Class.Add("_refreshDocumentButton");
            refreshDocument.Data.Add("name", "Refresh");
            refreshDocument.Class.Add("refresh");
            Toolbar.AddToolbarButton(refreshDocument);
        }

        public override void PreRender()
        {
            base.PreRender();

            // The folder type is sent as its integer enum value.
            _data.Add("foldertype", ((int)ViFolder.FolderType).ToString());
            _data.Add("folderid", ViFolder.FolderID.ToString());
            _data.Add("resizable", ViFolder.Resizable.ToString());

            // Help text becomes a title only when it holds a {0} placeholder, which is filled with
            // the class display name: "Files of {0}" with class Invoice gives "Files of Invoice".
            if (ViewItem.HelpText.Contains("{0}"))
            {
                _attributes.Add("title", HttpUtility.HtmlAttributeEncode(string.Format(this.ViewItem.HelpText, this.Settings.wvClass.DisplayNameLocalized)));
            }

            HTMLElement loadingIndicatorSpan = new HTMLElement("span");
            loadingIndicatorSpan.Class.Add("folderLoadingIndicatorSpan");
            HTMLElement loadingIndicator = new HTMLElement("div");
            loadingIndicator.Class.Add("folderLoadingIndicator");
            loadingIndicatorSpan.Children.Add(loadingIndicator);
            // This is appended after the label and toolbar, so the indicator comes last in the
            // header.
            Header.Children.Add(loadingIndicatorSpan);
        }
    }
}
