using Meldanix.Applications.Web;
using Meldanix.Applications.Web.Utilities;
using Meldanix.Controls.Web.ContextMenu;
using Meldanix.Controls.Web.UniversalListControl.Configuration;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Web;
using System.Web.UI.WebControls;

namespace Meldanix.Controls.Web.UniversalListControl
{
    /// <summary>
    /// Slimmer version of the OB Results List. (Universal List Control version)
    /// </summary>
    public class FolderList : UniversalListControl<FolderDataSource, FolderColumnCollection, Web.ContextMenu.ContextMenu>
    {
        /// <summary>
        /// Stores the view mode.
        /// </summary>
        private FolderListMode _mode = FolderListMode.Default;

        /// <summary>
        /// Initializes a new instance of the <see cref="FolderList" /> class.
        /// </summary>
        public FolderList()
        {
            HttpContext ctx = HttpContext.Current;
            // Construction fails outright without a "sessionID" session value, so this control
            // cannot be built outside a request with that session entry.
            object o = ctx.Session["sessionID"];
            if (o == null)
                throw new ArgumentException("Required property: SessionID is unavailable.");
        }

        /// <summary>
        /// Called when this control is initialized.
        /// </summary>
        /// <param name="e">EventArgs.</param>
        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
            // Paging and sorting are switched off and view state is disabled, so every request
            // must supply the full data through DataXml again.
            this.Paging.Enabled = false;
            this.Sorting.Enabled = false;
            this.RowSelection = RowSelection.Multiple;
            this.BorderWidth = Unit.Pixel(1);
            this.BorderColor = Color.FromName("#95A5BA");
            this.Height = Unit.Percentage(100);
            this.Width = Unit.Percentage(100);
            this.ColumnResizing = false;
            this.EnableViewState = false;
        }

        /// <summary>
        /// Data Xml. Wrapper for the Data Source.
        /// </summary>
        public string DataXml
        {
            get
            {
                return this.DataSource.DataXml;
            }

            set
            {
                this.DataSource.DataXml = value;
            }
        }

        /// <summary>
        /// Mode. This property determines if this control has some special characteristics for Query Results.
        /// </summary>
        public FolderListMode Mode
        {
            get
            {
                return this._mode;
            }

            set
            {
                this._mode = value;
            }
        }

        /// <summary>
        /// Gets the context menu data.
        /// </summary>
        /// <param name="menuID">The menu ID.</param>
        /// <returns>Returns the list of context menus for the grid.</returns>
        protected override List<ContextMenuItem> GenerateContextMenuData(string menuID)
        {
            // The menu is the same for every menuID; the argument is ignored.
            return GenerateContextMenuData();
        }

        /// <summary>
        /// Called just before rendering.
        /// </summary>
        /// <param name="e">Event Arguments.</param>
        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);
            // The caption is set after base.OnPreRender so it overrides whatever caption the base
            // assigns to the Name column.
            if (this.Mode == FolderListMode.Query)
            {
                this.Columns["Name"].Caption = Localize("STR_RC_SEARCHRESULTS");
            }
        }

        /// <summary>
        /// Initializes a row and handles the folder icon rendering.
        /// </summary>
        /// <param name="columnKey">Column Name.</param>
        /// <param name="rowView">DataRowView.</param>
        /// <returns>Row Html.</returns>
        protected override string OnInitializeRow(string columnKey, DataRowView rowView)
        {
            // Only the Name cell is custom-rendered; every other column falls through to the base
            // rendering.
            if (columnKey.Equals("Name"))
            {
                DataColumnCollection columns = rowView.DataView.Table.Columns;
                // IconID and ManagedStatus may be absent from the table, in which case they become
                // null instead of throwing.
                string iconId
                    = columns.Contains("IconID")
                    ? Convert.ToString(rowView["IconID"])
                    : null;
                string managedStatus
                    = columns.Contains("ManagedStatus")
                    ? Convert.ToString(rowView["ManagedStatus"])
                    : null;
                string folderName = Convert.ToString(rowView["Name"]);
                // The name is HTML-encoded before decoration so folder text cannot inject markup,
                // while the decoration helper may still add its own tags.
                folderName = HttpUtility.HtmlEncode(folderName);
                folderName = Utility.GetHtmlFormattedDecoratedName(folderName, true);
                // A non-empty ManagedStatus selects the managed-folder icon and is passed as its
                // ID; otherwise the plain icon uses IconID, which may be empty when that column is
                // missing.
                if (String.IsNullOrEmpty(managedStatus))
                {
                    return String.Format("<img class=\"folderListIcon\" src=\"ImageHandler.ashx?type=FolderIcon&ID={0}\" />{1}", iconId, folderName);
                }
                else
                {
                    return String.Format("<img class=\"folderListIcon\" src=\"ImageHandler.ashx?type=ManagedFolderIcon&ID={0}\" />{1}",
                                         managedStatus, folderName);
                }
            }
                return base.OnInitializeRow(columnKey, rowView);
        }

        /// <summary>
        /// Initializes the tooltip for the specified cell.
        /// </summary>
        /// <param name="columnKey">The column key.</param>
        /// <param name="rowView">The row for which the tooltip is being generated.</param>
        /// <returns>The tooltip for the specified cell.</returns>
        protected override string OnInitializeTooltip(string columnKey, DataRowView rowView)
        {
            // Name tooltips prefer the undecorated name so the tooltip shows plain text instead of
            // the decorated display form.
            if (
                columnKey.Equals("Name", StringComparison.Ordinal) &&
                rowView.DataView.Table.Columns.Contains("UndecoratedName"))
            {
                return Convert.ToString(rowView["UndecoratedName"]);
            }

            return Convert.ToString(rowView[columnKey]);
        }

        /// <summary>
        /// Generates the context menu data.
        /// </summary>
        /// <returns>Returns the list of context menu items.</returns>
        public static List<ContextMenuItem> GenerateContextMenuData()
        {
            // Order matters: a sub-item can only attach to a parent already added, because
            // AddMenuSubItem searches the items built so far and skips silently when the parent is
            // missing.
            FolderListContextMenuXmlProvider xmlProvider = new FolderListContextMenuXmlProvider();
            xmlProvider.AddMenuItem(FolderMenuItem.FindFolder);
            xmlProvider.AddMenuItem(FolderMenuItem.CreateNewFolder);
            xmlProvider.AddMenuItem(FolderMenuItem.Separator);
            xmlProvider.AddMenuItem(FolderMenuItem.Keywords);
            xmlProvider.AddMenuItem(FolderMenuItem.History);
            xmlProvider.AddMenuItem(FolderMenuItem.Briefcase);
            xmlProvider.AddMenuSubItem(FolderMenuItem.Briefcase, FolderMenuItem.CheckOutDocuments);
            xmlProvider.AddMenuSubItem(FolderMenuItem.Briefcase, FolderMenuItem.AddDocumentsAsReference);
            xmlProvider.AddMenuItem(FolderMenuItem.Print);
            xmlProvider.AddMenuItem(FolderMenuItem.SendTo);
            xmlProvider.AddMenuSubItem(FolderMenuItem.SendTo, FolderMenuItem.CreateFolderPopLink);
            xmlProvider.AddMenuItem(FolderMenuItem.Separator);
            xmlProvider.AddMenuItem(FolderMenuItem.DisplayDispositionStatus);
            xmlProvider.AddMenuItem(FolderMenuItem.PostEvent);
            xmlProvider.AddMenuItem(FolderMenuItem.PlaceHold);
            xmlProvider.AddMenuItem(FolderMenuItem.ViewHolds);
            xmlProvider.AddMenuItem(FolderMenuItem.Separator);
            xmlProvider.AddMenuItem(FolderMenuItem.OpenInNewWindow);
            xmlProvider.AddMenuItem(FolderMenuItem.ViewSelected);
            xmlProvider.AddMenuItem(FolderMenuItem.ClearSelected);
            xmlProvider.AddMenuItem(FolderMenuItem.Delete);
            xmlProvider.AddMenuItem(FolderMenuItem.Refresh);
            xmlProvider.AddMenuItem(FolderMenuItem.Separator);
            xmlProvider.AddMenuItem(FolderMenuItem.FolderContents);
            xmlProvider.AddMenuSubItem(FolderMenuItem.FolderContents, FolderMenuItem.FolderContentsKeywords);
            // These three hang under FolderContentsKeywords, which was itself just nested under
            // FolderContents, giving a three-level menu.
            xmlProvider.AddMenuSubItem(FolderMenuItem.FolderContentsKeywords,
                                       FolderMenuItem.FolderContentsFolderAndDocuments);
            xmlProvider.AddMenuSubItem(FolderMenuItem.FolderContentsKeywords,
                                       FolderMenuItem.FolderContentsFolderAndChildFolders);
            xmlProvider.AddMenuSubItem(FolderMenuItem.FolderContentsKeywords,
                                       FolderMenuItem.FolderContentsFolderChildFoldersAndDocuments);
            return xmlProvider.Items;
        }
    }
}
