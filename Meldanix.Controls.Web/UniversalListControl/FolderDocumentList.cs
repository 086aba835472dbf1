using System;
using System.Web;
using System.Collections.Generic;
using System.Web.UI.WebControls;
using Meldanix.Applications.Web.Utilities;
using System.Data;
using System.Drawing;
using Meldanix.Applications.Web;
using Infragistics.Web.UI.GridControls;
using Meldanix.Controls.Web.UniversalListControl;
using Meldanix.Controls.Web.ContextMenu;

namespace Meldanix.Controls.Web.UniversalListControl {

  /// <summary>
  /// Custom <see cref="UniversalListControl{_DataSource}"/> and list type for displaying 
  /// the documents of a folder.
  /// </summary>
  public class FolderDocumentList :
      UniversalListControl<FolderDocumentDataSource, FolderDocumentColumnCollection, Web.ContextMenu.ContextMenu> {

    #region Control Setup

    /// <summary>
    /// Create a new instance of the <see cref="FolderDocumentList"/>.
    /// </summary>
    public FolderDocumentList() {
      // Fails at construction when the session has no "sessionID" entry, before any lifecycle
      // event runs.
      if(HttpContext.Current.Session["sessionID"] == null) {
        throw new ArgumentException("Required property: SessionID is unavailable.");
      }
    }

    protected override void OnInit(EventArgs e) {
      base.OnInit(e);

      //Default Control Setup
      Paging.Enabled = false;
      // Defaults for the plain list: no paging, sorting or resizing, and no view state. Filter
      // mode re-enables some of these below.
      Sorting.Enabled = false;

      ColumnResizing = false;
      RowSelection = Configuration.RowSelection.Multiple;
      BorderWidth = Unit.Pixel(1);
      BorderColor = Color.FromName("#95A5BA");
      Height = Unit.Percentage(100);
      Width = Unit.Percentage(100);
      EnableViewState = false;

      // Mode must be set before OnInit, for example as a markup attribute, or the filter settings
      // are never applied.
      if(Mode == FolderDocumentListMode.Filter) {
        Sorting.Enabled = true;
        Sorting.Mode = SortingMode.Single;

        // Column resizing is left off for right-to-left locales.
        if(!Locale.IsRTL) {
          ColumnResizing = true;
        }

        // Filter mode keeps view state, so sort state and columns can survive postbacks.
        EnableViewState = true;
      }
    }

    /// <summary>
    /// The menu is rebuilt from a fresh provider on every call, with the same fixed layout whatever
    /// the menuID.
    /// </summary>
    protected override List<Meldanix.Controls.Web.ContextMenu.ContextMenuItem> GenerateContextMenuData(string menuID) {
      FolderDocumentContextMenuXmlProvider provider = new FolderDocumentContextMenuXmlProvider();

      provider.AddMenuItem(FolderDocumentMenuItem.Keywords);
      provider.AddMenuItem(FolderDocumentMenuItem.RevisionRendition);
      provider.AddMenuItem(FolderDocumentMenuItem.Separator);

      provider.AddMenuItem(FolderDocumentMenuItem.Template);
      provider.AddMenuItem(FolderDocumentMenuItem.FilterDocuments);
      provider.AddMenuItem(FolderDocumentMenuItem.Separator);

      provider.AddMenuItem(FolderDocumentMenuItem.OpenInNewWindow);
      provider.AddMenuItem(FolderDocumentMenuItem.ComposeDocument);
      provider.AddMenuItem(FolderDocumentMenuItem.ClearSelected);
      provider.AddMenuItem(FolderDocumentMenuItem.Separator);

      provider.AddMenuItem(FolderDocumentMenuItem.CopyToFolder);
      provider.AddMenuItem(FolderDocumentMenuItem.MoveToFolder);
      provider.AddMenuItem(FolderDocumentMenuItem.RemoveFromFolder);
      provider.AddMenuItem(FolderDocumentMenuItem.SendTo);
      // These sub items require SendTo to be added first, because AddMenuSubItem drops children
      // whose parent is not found.
      provider.AddMenuSubItem(FolderDocumentMenuItem.SendTo, FolderDocumentMenuItem.SendToFile);
      provider.AddMenuSubItem(FolderDocumentMenuItem.SendTo, FolderDocumentMenuItem.SendToInternalUser);
      provider.AddMenuSubItem(FolderDocumentMenuItem.SendTo, FolderDocumentMenuItem.SendToEnvelope);
      provider.AddMenuItem(FolderDocumentMenuItem.Delete);
      provider.AddMenuItem(FolderDocumentMenuItem.Refresh);
      provider.AddMenuItem(FolderDocumentMenuItem.Separator);

      provider.AddMenuItem(FolderDocumentMenuItem.Workflow);
      provider.AddMenuSubItem(FolderDocumentMenuItem.Workflow, FolderDocumentMenuItem.ExecuteWorkflow);
      provider.AddMenuSubItem(FolderDocumentMenuItem.Workflow, FolderDocumentMenuItem.OpenWorkflow);
      provider.AddMenuItem(FolderDocumentMenuItem.Briefcase);
      provider.AddMenuSubItem(FolderDocumentMenuItem.Briefcase, FolderDocumentMenuItem.CheckOutDocument);
      provider.AddMenuSubItem(FolderDocumentMenuItem.Briefcase, FolderDocumentMenuItem.AddDocumentAsReference);

      return provider.Items;
    }

    /// <summary>
    /// OnPreRender Override-Sets the Name column caption in template mode.
    /// </summary>
    /// <param name="e"></param>
    protected override void OnPreRender(EventArgs e) {
      base.OnPreRender(e);

      if(Mode == FolderDocumentListMode.Template) {
        Columns["Name"].Caption = Localize("STR_RC_TEMPLATE");
      }
    }

    /// <summary>
    /// The raw, xml representation of the data retrieved in order to produce the selected documents
    /// for the list.
    /// </summary>
    public string DataXml {
      get { return DataSource.DataXml; }
      set { DataSource.DataXml = value; }
    }

    /// <summary>
    /// The XML formatted column definitions that will be used when returning the data for this list.
    /// </summary>
    public string ColumnXml {
      get { return DataSource.ColumnXml; }
      set { DataSource.ColumnXml = value; }
    }

    private FolderDocumentListMode _mode = FolderDocumentListMode.Default;

    /// <summary>
    /// Child folder list mode drawn by this control, for providing appropriate context sensitive
    /// functionality/formatting.
    /// </summary>
    public FolderDocumentListMode Mode {
      get { return _mode; }
      set { _mode = value; }
    }

    #endregion

    /// <summary>
    /// Allows for custom cell data formatting
    /// </summary>
    /// <param name="columnKey">Key of column being generated</param>
    /// <param name="rowView">Current row data object</param>
    /// <returns>string output of current cell data formatting</returns>
    protected override string OnInitializeRow(string columnKey, DataRowView rowView) {
      if(Columns[columnKey].BackedType == typeof(DateTime)) {
        // Convert.ToDateTime throws on a value it cannot parse. DBNull is shown as an empty
        // cell.
        if(Convert.IsDBNull(rowView[columnKey])) {
          return string.Empty;
        }
        DateTime propValue = Convert.ToDateTime(rowView[columnKey]);
        // Date-typed keywords show only the short date. Other DateTime columns show date and time
        // in the current culture.
        string dt = Columns[columnKey].KeywordDataType == Keywords.KeywordDataType.Date ?
        propValue.ToShortDateString() : propValue.ToString();
        return Meldanix.Common.DateTimeFormatUtility.GetRTLDateTimeDisplayString(dt);
      }

      if(columnKey.Equals("Name")) {
        DataColumnCollection cols = rowView.DataView.Table.Columns;
        // IconID is optional. When the column is absent, the image URL ends with an empty ID.
        string iconID = cols.Contains("IconID") ? Convert.ToString(rowView["IconID"]) : null;
        string name = Convert.ToString(rowView["Name"]);
        // The name is HTML-encoded before decorating, so the returned markup keeps only what
        // GetHtmlFormattedDecoratedName adds.
        name = HttpUtility.HtmlEncode(name);
        name = Utility.GetHtmlFormattedDecoratedName(name, true);
        // The icon and name are returned as raw HTML for the cell, with the icon image first,
        // followed by the name.
        string iconMarkup = string.Format(@"<img class=""folderListIcon"" src=""ImageHandler.ashx?type=DocumentIcon&ID={0}"" />", iconID);
        return string.Format("{0}{1}", iconMarkup, name);
      } else {
        return base.OnInitializeRow(columnKey, rowView);
      }
    }

    protected override string OnInitializeTooltip(string columnKey, DataRowView rowView) {
      // The tooltip shows the plain name when UndecoratedName is present, and otherwise the raw
      // column value without HTML encoding.
      if(columnKey.Equals("Name", StringComparison.Ordinal) &&
          rowView.DataView.Table.Columns.Contains("UndecoratedName")) {
        return Convert.ToString(rowView["UndecoratedName"]);
      } else
        return Convert.ToString(rowView[columnKey]);
    }
  }
}
