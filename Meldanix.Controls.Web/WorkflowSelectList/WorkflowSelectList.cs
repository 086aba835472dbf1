/*
 * A workflow item grid built on the universal list control. It supplies a fixed context menu of
 * document actions. OnInit sets up next/previous paging at 50 rows, multi-row selection and
 * single-column sorting. Grid_DataBound turns on sorting only when the view has columns, and it
 * turns the column with the "ownedby" attribute into a narrow star-captioned column, storing its
 * key in OwnedByColumnKey. OnInitializeRow and OnInitializeTooltip read that key to render owner
 * icons and owner text. Name cells use the decorated-name helpers and the EDM revision prefix,
 * entry dates use RTL-aware formatting, and other cells are HTML-encoded.
 */
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Web;
using System.Web.UI.WebControls;
using Meldanix.Applications.Web;
using Meldanix.Applications.Web.ConfigSections;
using Meldanix.Common;
using Meldanix.Common.Workflow;
using Meldanix.Controls.Web.ContextMenu;
using Meldanix.Controls.Web.DocumentSelect;
using Meldanix.Controls.Web.UniversalListControl.Columns;
using Meldanix.Controls.Web.UniversalListControl.Configuration;
using Meldanix.Workflow;
using Infragistics.Web.UI.GridControls;
using SortingMode = Infragistics.Web.UI.GridControls.SortingMode;
using Convert = System.Convert;
using Enum = System.Enum;
using MenuItem = Meldanix.Controls.Web.DocumentSelect.MenuItem;

namespace Meldanix.Controls.Web.WorkflowSelectList
{
    public class WorkflowSelectList : Meldanix.Controls.Web.UniversalListControl.UniversalListControl<WorkflowSelectDataSource, WorkflowSelectColumnCollection, Meldanix.Controls.Web.ContextMenu.ContextMenu>
    {
        public string OwnedByColumnKey { get; set; }
        private bool _isDarkmode;
        private string _iconLocationPathSuffix = string.Empty;

        public WorkflowSelectList()
        {
        }

        protected override List<ContextMenuItem> GenerateContextMenuData(string menuID)
        {
            // The session must hold "sessionID"; if it is missing, ToString on null throws before
            // any menu is built.
            var provider = new ContextMenuXmlProvider(HttpContext.Current.Session["sessionID"].ToString(), menuID);
            // The client counts as HTML-only when WebClientType equals "html", ignoring case.
            provider.IsHTMLOnlyClient = string.Compare(Convert.ToString(HttpContext.Current.Session["WebClientType"]), "html", true, CultureInfo.InvariantCulture) == 0;
            var docPopConfig = DocPopConfigSection.GetDocPopSettings();
            // DocPop counts as configured only when the settings section exists and its data
            // source value is non-empty.
            provider.IsDocPopConfigured = docPopConfig != null && !string.IsNullOrEmpty(docPopConfig.DataSource.Value);

            provider.AddMenuItem(MenuItem.Keywords);
            provider.AddMenuItem(MenuItem.History);

            provider.AddMenuItem(MenuItem.Separator);

            provider.AddMenuItem(MenuItem.ShowAllDocuments);
            provider.AddMenuItem(MenuItem.SeeOtherUsersDocuments);
            provider.AddMenuItem(MenuItem.RouteDocument);

            provider.AddMenuItem(MenuItem.Ownership);
            // Sub-items are added after their parent item has been added under the same MenuItem
            // value.
            provider.AddMenuSubItem(MenuItem.Ownership, MenuItem.TakeOwnership);
            provider.AddMenuSubItem(MenuItem.Ownership, MenuItem.ReleaseOwnership);

            provider.AddMenuItem(MenuItem.Separator);

            provider.AddMenuItem(MenuItem.Print);
            provider.AddMenuItem(MenuItem.SendTo);
            provider.AddMenuSubItem(MenuItem.SendTo, MenuItem.File);
            provider.AddMenuSubItem(MenuItem.SendTo, MenuItem.CreateNewDocument);
            provider.AddMenuSubItem(MenuItem.SendTo, MenuItem.ServerPrintQueue);
            provider.AddMenuSubItem(MenuItem.SendTo, MenuItem.InternalUser);
            provider.AddMenuSubItem(MenuItem.SendTo, MenuItem.Envelope);
            provider.AddMenuSubItem(MenuItem.SendTo, MenuItem.Folder);
            provider.AddMenuSubItem(MenuItem.SendTo, MenuItem.CreateDocPopLink);
            provider.AddMenuSubItem(MenuItem.SendTo, MenuItem.CopyDocPopLink);
            provider.AddMenuItem(MenuItem.Delete);

            provider.AddMenuItem(MenuItem.Separator);

            provider.AddMenuItem(MenuItem.CreateListReport);

            provider.AddMenuItem(MenuItem.Separator);

            provider.AddMenuItem(MenuItem.Workflow);
            provider.AddMenuSubItem(MenuItem.Workflow, MenuItem.ShowWorkflowLocations);

            provider.AddMenuItem(MenuItem.Collaboration);
            provider.AddMenuSubItem(MenuItem.Collaboration, MenuItem.CreateNewThread);
            provider.AddMenuSubItem(MenuItem.Collaboration, MenuItem.ViewThreads);
            provider.AddMenuSubItem(MenuItem.Collaboration, MenuItem.AddToWorkspace);

            provider.AddMenuItem(MenuItem.Separator);

            provider.AddMenuItem(MenuItem.Properties);

            // This runs after every item is added, since separator cleanup works on the final
            // sequence.
            provider.CleanUpExtraSeparators();

            return provider.Items;
        }

        // overrides

        protected override void OnInit(System.EventArgs e)
        {
            base.OnInit(e);

            ColumnResizing = true;
            Paging.Enabled = true;
            Paging.Interface = PagingInterface.NextPrevious;
            Paging.NextCaption = Localize("STR_RC_NEXT");
            Paging.PageSize = 50;
            Paging.PreviousCaption = Localize("STR_RC_PREVIOUS");
            // With a localized word "Page", the pattern reads "[prev], spaces, Page
            // [currentpageindex], spaces, [next]"; EscapeType.None inserts the localized text
            // without escaping.
            Paging.Pattern = string.Format("[prev]&nbsp;&nbsp;&nbsp;{0}&nbsp;[currentpageindex]&nbsp;&nbsp;&nbsp;[next]&nbsp;&nbsp;", Localize("STR_RC_PAGE", EscapeType.None));
            Height = Unit.Percentage(100);
            Width = Unit.Percentage(100);
            RowSelection = RowSelection.Multiple;

            Sorting.Mode = SortingMode.Single;
        }

        protected override void Grid_DataBound(object sender, System.EventArgs e)
        {
            // Sorting is offered only when the view reports columns; this is recomputed on every
            // bind.
            if (this.DataSource.View.Columns == null)
            {
                Sorting.Enabled = false;
            }
            else
            {
                Sorting.Enabled = true;
            }

            // The header CSS class is rebuilt from the enabled flag, so it follows the state set
            // above.
            __Grid.HeaderCaptionCssClass = Sorting.setSortableColumnHeaderClass(Sorting.Enabled, __Grid.HeaderCaptionCssClass);

            if (this.DataSource.View.Columns != null)
            {
                // The column whose Attribute is "ownedby" becomes the icon column. When none
                // exists, OwnedByColumnKey keeps whatever value it already had.
                var nameColumn = DataSource.View.Columns.Find(c => c.Attribute == "ownedby");
                if (nameColumn != null)
                {
                    OwnedByColumnKey = nameColumn.Key;
                    nameColumn.Caption = "☆";
                    nameColumn.Width = Unit.Pixel(30);
                    // OwnerStatus is hidden because its value is shown as an icon in the ownedby
                    // column instead.
                    Columns["OwnerStatus"].Visibility = ColumnVisibility.HiddenOnClient;
                }
            }

            // HasNextPage is copied from the data source before the base bind runs.
            Paging.HasNextPage = DataSource.HasNextPage;
            base.Grid_DataBound(sender, e);

            // The CSS classes are applied after the base bind, and only if the grid actually holds
            // a column with that key.
            if (StringUtils.IsNotNullOrEmpty(OwnedByColumnKey) && __Grid.Columns[OwnedByColumnKey] is not null)
            {
                __Grid.Columns[OwnedByColumnKey].CssClass = "ownerStatus ignoreColumnWidth";
                __Grid.Columns[OwnedByColumnKey].Header.CssClass = "ownerStatus ignoreColumnWidth";
            }
        }

        protected override string OnInitializeRow(string columnKey, DataRowView rowView)
        {
            // Dark mode is read from the session for each row. For example, the suffix ".Darkmode"
            // turns the resource "...Resources.Images.My_Work_Item_16x16.png" into
            // "...Resources.Images.Darkmode.My_Work_Item_16x16.png".
            _isDarkmode = Convert.ToBoolean(Context.Session["darkmode"]);
            _iconLocationPathSuffix = _isDarkmode ? ".Darkmode" : string.Empty;

            var columns = rowView.DataView.Table.Columns;
            // decoratedName is null when the table has no DecoratedName column.
            var decoratedName = columns.Contains("DecoratedName") ? Convert.ToString(rowView["DecoratedName"]) : null;
            var value = Convert.ToString(rowView[columnKey]);

            if (IsDocumentNameColumn(columnKey, value, decoratedName, "Name", "DecoratedName"))
            {
                value = ExpandAndEncodeDecoratedName(value, decoratedName);

                // Each of the three EDM columns is optional, and a missing one passes null to
                // PrependMaxEDMRevisionVersion.
                var docTypeEdmMaxRevision = columns.Contains("DocumentTypeEDMOptions") ? Convert.ToString(rowView["DocumentTypeEDMOptions"]) : null;
                var maxDocumentVersion = columns.Contains("maxDocumentVersion") ? Convert.ToString(rowView["maxDocumentVersion"]) : null;
                var maxDocumentRevisionID = columns.Contains("maxDocumentRevisionID") ? Convert.ToString(rowView["maxDocumentRevisionID"]) : null;
                return PrependMaxEDMRevisionVersion(value, docTypeEdmMaxRevision, maxDocumentVersion, maxDocumentRevisionID);
            }
            else if (columnKey == OwnedByColumnKey)
            {
                string result = string.Empty;
                const string imageTemplate = "<img src=\"{0}\" alt=\"{1}\" />";
                // The table must contain OwnerStatus. An empty value yields an empty cell, and a
                // name not in the OwnerStatus enum makes Enum.Parse throw.
                string ownerStatusValue = Convert.ToString(rowView["OwnerStatus"]);
                if (StringUtils.IsNotNullOrEmpty(ownerStatusValue))
                {
                    var os = (OwnerStatus)Enum.Parse(typeof(OwnerStatus), ownerStatusValue);
                    // Only MyOwnedItems and OthersItems get an icon; any other status renders an
                    // empty cell.
                    if (os == OwnerStatus.MyOwnedItems)
                    {
                        string imgUrl = Page.ClientScript.GetWebResourceUrl(
                            typeof(WorkflowSelectList), string.Format("Meldanix.Controls.Web.UniversalListControl.Resources.Images{0}.My_Work_Item_16x16.png", _iconLocationPathSuffix));
                        // The alt text is attribute-encoded because localized text is placed
                        // inside an HTML attribute.
                        result = string.Format(
                            imageTemplate, imgUrl, HttpUtility.HtmlAttributeEncode(Localize("STR_RC_WFOWNERSHIP_MYITEMS")));
                    }
                    else if (os == OwnerStatus.OthersItems)
                    {
                        string imgUrl = Page.ClientScript.GetWebResourceUrl(
                            typeof(WorkflowSelectList), string.Format("Meldanix.Controls.Web.UniversalListControl.Resources.Images{0}.Work_Item_Other_User_16x16.png", _iconLocationPathSuffix));
                        result = string.Format(
                            imageTemplate, imgUrl, HttpUtility.HtmlAttributeEncode(Localize("STR_RC_WFOWNERSHIP_OTHERSITEMS")));
                    }
                }

                return result;
            }
            else if (columnKey == SelectColumns.EntryDate.ToString())
            {
                // Entry dates are returned as formatted by the date utility, without the HTML
                // encoding applied below.
                return DateTimeFormatUtility.GetRTLDateTimeDisplayString(value);
            }

            // All remaining columns are HTML-encoded before rendering.
            return HttpUtility.HtmlEncode(value);
        }

        /// <summary>
        /// Tooltips mirror the cell logic but return plain text, with no HTML built or encoded
        /// here.
        /// </summary>
        protected override string OnInitializeTooltip(string columnKey, DataRowView rowView)
        {
            var columns = rowView.DataView.Table.Columns;
            var decoratedName = columns.Contains("DecoratedName") ? Convert.ToString(rowView["DecoratedName"]) : null;
            var value = Convert.ToString(rowView[columnKey]);

            if (IsDocumentNameColumn(columnKey, value, decoratedName, "Name", "DecoratedName"))
            {
                // The name tooltip shows the raw Name value; if the Name column is missing,
                // execution falls through to the column's own value.
                if (columns.Contains("Name"))
                {
                    return Convert.ToString(rowView["Name"]);
                }
            }
            else if (columnKey == OwnedByColumnKey)
            {
                string result = string.Empty;
                string ownerStatusValue = Convert.ToString(rowView["OwnerStatus"]);
                // An empty owner status or one other than the two handled values gives an empty
                // tooltip.
                if (StringUtils.IsNotNullOrEmpty(ownerStatusValue))
                {
                    var os = (OwnerStatus)Enum.Parse(typeof(OwnerStatus), ownerStatusValue);
                    if (os == OwnerStatus.MyOwnedItems)
                    {
                        result = Localize("STR_RC_WFOWNERSHIP_MYITEMS");
                    }
                    else if (os == OwnerStatus.OthersItems)
                    {
                        result = Localize("STR_RC_WFOWNERSHIP_OTHERSITEMS");
                    }
                }

                return result;
            }

            return Convert.ToString(rowView[columnKey]);
        }
    }
}
