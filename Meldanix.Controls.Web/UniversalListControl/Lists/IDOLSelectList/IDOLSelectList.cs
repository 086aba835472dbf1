/*
 * Shows full-text search results in a grid whose fixed columns come from
 * IDOLSelectListColumnCollection and whose user-chosen columns come from ActiveColumnsElementList,
 * wrapped as ColumnInfo objects. On data binding with active columns, the fixed columns are
 * hidden, and each active column is shown with its label and, when flagged, a pixel width. Cells
 * of date columns are later converted from epoch numbers. The context menu is built per request
 * from the session id, a license and security service call, an app setting and the query string.
 * Both construction and menu building require a "sessionID" entry in the session.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Globalization;
using System.Web;
using System.Web.UI;
using Meldanix.Applications.Web;
using Meldanix.Controls.Web.UniversalListControl.Configuration;
using Meldanix.Controls.Web.UniversalListControl.Columns;
using Meldanix.Controls.Web.ContextMenu;
using Meldanix.Public;
using Meldanix.Services.Client;
using Meldanix.Types;
using Meldanix.Controls.Web.DocumentSelect;
using Meldanix.Applications.Web.Utilities;
using System.Web.UI.WebControls;
using MenuItem = Meldanix.Controls.Web.DocumentSelect.MenuItem;
using Utilities = Meldanix.Applications.Web.Utilities;
using Utility = Meldanix.Public.Utility;
namespace Meldanix.Controls.Web.UniversalListControl.Lists.IDOLSelectList
{
    public class IDOLSelectList : UniversalListControl<IDOLDataSource, IDOLSelectListColumnCollection, Web.ContextMenu.ContextMenu>
    {
        /// <summary>
        /// Cache behind ActiveColumns. It stays null until the getter first sees a non-empty
        /// element list.
        /// </summary>
        private List<ColumnInfo> _activeColumns = null;

        /// <summary>
        /// Defaults to true, so NoResults shows its message unless a caller turns it off.
        /// </summary>
        private bool _promptOnNoResults = true;

        public IDOLSelectList()
        {
            // Without a "sessionID" session entry the control cannot be constructed at all,
            // because the constructor throws ArgumentException.
            if (HttpContext.Current.Session["sessionID"] == null)
            {
                throw new ArgumentException("Required property: SessionID is unavailable.");
            }
        }

        /// <summary>
        /// Store the XML data in the DataSource's DataXml property.
        /// </summary>
        public string DataXml
        {
            get { return DataSource.DataXml; }
            set { DataSource.DataXml = value; }
        }

        /// <summary>
        /// element list that contains the columns the user has define to be shown.
        /// </summary>
        public IElementList ActiveColumnsElementList
        {
            // Callers can only set this. Only ActiveColumns reads it.
            private get; set;
        }

        public List<ColumnInfo> ActiveColumns
        {
            get
            {
                // Built once on first read and then cached. A null or empty element list leaves
                // the result null, so callers must check for null. Setting
                // ActiveColumnsElementList after the cache is built does not change what this
                // returns.
                if (_activeColumns == null && ActiveColumnsElementList != null && ActiveColumnsElementList.Count > 0)
                {
                    _activeColumns = new List<ColumnInfo>();

                    foreach (Element column in ActiveColumnsElementList)
                    {
                        _activeColumns.Add(new ColumnInfo(column));
                    }
                }

                return _activeColumns;
            }
        }

        /// <summary>
        /// Overriden method to set the default properties of the grid.  The user
        /// will be able to set anything in the Properties on the web part to override
        /// any of these properties.
        /// </summary>
        protected override void OnInit(EventArgs e)
        {
            // The base initialization runs first, and then these grid defaults are applied on top
            // of it.
            base.OnInit(e);

            Paging.Enabled = false;
            Height = Unit.Percentage(100);
            Width = Unit.Percentage(100);
            RowSelection = RowSelection.Multiple;
            Sorting.Enabled = true;
            Sorting.Mode = Infragistics.Web.UI.GridControls.SortingMode.Single;

            EnableViewState = true;
            // Uses the Sorting.Enabled value set just above, so it must stay after that line.
            __Grid.HeaderCaptionCssClass = Sorting.setSortableColumnHeaderClass(Sorting.Enabled, __Grid.HeaderCaptionCssClass);
        }

        protected override List<ContextMenuItem> GenerateContextMenuData(string menuID)
        {
            // Checked again here because the menu provider and the service request below both need
            // the session id.
            if (HttpContext.Current.Session["sessionID"] == null)
            {
                throw new ArgumentException("Required property: SessionID is unavailable.");
            }

            var contextMenuProvider = new ContextMenuXmlProvider(HttpContext.Current.Session["sessionID"].ToString(), menuID);
            // The client counts as HTML-only when the session's WebClientType equals "html",
            // ignoring case. A missing value converts to an empty string and does not match. This
            // flag is read again below when deciding on ComposeDocument.
            contextMenuProvider.IsHTMLOnlyClient = string.Compare(Convert.ToString(HttpContext.Current.Session["WebClientType"]), "html", true, CultureInfo.InvariantCulture) == 0;

            contextMenuProvider.PersistentCheckOut = true;
            contextMenuProvider.IsWorkflowSystemTasksAvailable = true;

            // Fetches license and security flags for this session. The returned XML is read into
            // licenseElement, whose properties decide DataMine, Notes and ComposeDocument below.
            var request = Soa.CreateRequest("ONBASE\\CLIENT", "DocumentSelect\\LicenseAndSecurityCheck", HttpContext.Current.Session["sessionID"].ToString());
            var response = Soa.ExecuteRequest(request);
            Element licenseElement = new Element();
            licenseElement.ReadXml(response.Parameters.Values["licenseAndSecurityElement"]);

            var dataMineLicensed = Convert.ToBoolean(licenseElement.Properties["DataMineLicensed"]);
            // DataMine needs both the license flag and the enableDataMine app setting to be true.
            // A missing app setting converts to false.
            contextMenuProvider.IsDataMineEnabled = dataMineLicensed &&
                Convert.ToBoolean(ConfigurationManager.AppSettings["enableDataMine"]);

            // A missing envelopePage parameter converts to false. Text other than "true" or
            // "false" makes Convert.ToBoolean throw FormatException.
            contextMenuProvider.IsEnvelope = Convert.ToBoolean(HttpContext.Current.Request.QueryString["envelopePage"]);

            // add context menu items in the order you want them to appear on the context menu
            contextMenuProvider.AddMenuItem(MenuItem.Keywords);
            contextMenuProvider.AddMenuItem(MenuItem.RevisionRendition);
            contextMenuProvider.AddMenuItem(MenuItem.History);
            contextMenuProvider.AddMenuItem(MenuItem.Separator);

            contextMenuProvider.AddMenuItem(MenuItem.RemoveFromEnvelope);
            contextMenuProvider.AddMenuItem(MenuItem.Separator);

            // Notes is added only when the license element grants NoteRights.
            bool noteRights = Convert.ToBoolean(licenseElement.Properties["NoteRights"]);

            if (noteRights)
            {
                contextMenuProvider.AddMenuItem(MenuItem.Notes);
            }

            contextMenuProvider.AddMenuItem(MenuItem.Reindex);
            contextMenuProvider.AddMenuItem(MenuItem.SendTo);
            contextMenuProvider.AddMenuSubItem(MenuItem.SendTo, MenuItem.InternalUser);
            contextMenuProvider.AddMenuSubItem(MenuItem.SendTo, MenuItem.Envelope);
            contextMenuProvider.AddMenuSubItem(MenuItem.SendTo, MenuItem.Folder);
            contextMenuProvider.AddMenuItem(MenuItem.Delete);
            contextMenuProvider.AddMenuItem(MenuItem.Separator);
            contextMenuProvider.AddMenuItem(MenuItem.OpenInNewWindow);
            contextMenuProvider.AddMenuItem(MenuItem.ViewThumbnails);
            contextMenuProvider.AddMenuItem(MenuItem.CreateListReport);

            bool compositionRights = Convert.ToBoolean(licenseElement.Properties["DocCompositionRights"]);

            // ComposeDocument needs DocCompositionRights and also a client that is not HTML-only.
            if (compositionRights && contextMenuProvider.IsHTMLOnlyClient == false)
            {
                contextMenuProvider.AddMenuItem(MenuItem.ComposeDocument);
            }

            contextMenuProvider.AddMenuItem(MenuItem.Separator);

            contextMenuProvider.AddMenuItem(MenuItem.Workflow);
            contextMenuProvider.AddMenuSubItem(MenuItem.Workflow, MenuItem.ExecuteWorkflow);
            contextMenuProvider.AddMenuSubItem(MenuItem.Workflow, MenuItem.OpenWorkflow);
            contextMenuProvider.AddMenuSubItem(MenuItem.Workflow, MenuItem.WorkflowSystemTasks);

            contextMenuProvider.AddMenuItem(MenuItem.Collaboration);
            contextMenuProvider.AddMenuSubItem(MenuItem.Collaboration, MenuItem.CreateNewThread);
            contextMenuProvider.AddMenuSubItem(MenuItem.Collaboration, MenuItem.ViewThreads);
            contextMenuProvider.AddMenuSubItem(MenuItem.Collaboration, MenuItem.AddToWorkspace);

            contextMenuProvider.AddMenuItem(MenuItem.DataMine);
            contextMenuProvider.AddMenuItem(MenuItem.KnowledgeTransfer);
            contextMenuProvider.AddMenuSubItem(MenuItem.KnowledgeTransfer, MenuItem.AddToReadingGroup);
            contextMenuProvider.AddMenuItem(MenuItem.Separator);

            contextMenuProvider.AddMenuItem(MenuItem.DisplayDispositionStatus);
            contextMenuProvider.AddMenuItem(MenuItem.Properties);

            // Runs after every item has been added, so it works on the complete list, including
            // the separators placed around conditional items.
            contextMenuProvider.CleanUpExtraSeparators();

            return contextMenuProvider.Items;
        }

        protected override void NoResults()
        {
            if (PromptOnNoResults)
            {
                // ScriptManager ignores a second registration with the same type and key in one
                // request. The final true makes it wrap the code in script tags.
                ScriptManager.RegisterStartupScript(this, GetType(), "__queryNoDocumentsScript", GetNoDocumentScript(), true);
            }
        }

        private string GetNoDocumentScript()
        {
            // Doubled braces escape string.Format so the JavaScript function body survives
            // formatting. {0} is the localized message escaped for JavaScript, and {1} adds an
            // "rtl" class for right-to-left locales. The script calls noDocumentsFound at once and
            // appends the message div to document.form1.
            return string.Format(@"noDocumentsFound();
            function noDocumentsFound()
	        {{
                var message = ""{0}"";
	            var div = document.createElement(""div"");
	            $OB(div).text(message);
	            $OB(div).addClass(""ULC_NoDocsFound {1}"");
                document.form1.appendChild(div);
	        }}", Localize("STR_RC_NODOCUMENTSFOUND", EscapeType.JavaScript), Utilities.Locale.IsRTL ? "rtl" : "");
        }

        protected override void Grid_DataBound(object sender, EventArgs e)
        {
            // With no active columns, the grid keeps the visibility set in
            // IDOLSelectListColumnCollection and only the base binding runs.
            if (ActiveColumns != null && ActiveColumns.Count > 0)
            {
                //Hide all the fix columns by default. If the user selects them off it will add them back
                Columns[FullTextSearchColumnType.score.ToString()].Visibility = ColumnVisibility.HiddenOnClient;
                Columns[FullTextSearchColumnType.Name.ToString()].Visibility = ColumnVisibility.HiddenOnClient;
                Columns[FullTextSearchColumnType.ftname.ToString()].Visibility = ColumnVisibility.HiddenOnClient;
                Columns[FullTextSearchColumnType.summary.ToString()].Visibility = ColumnVisibility.HiddenOnClient;
                Columns[FullTextSearchColumnType.ID.ToString()].Visibility = ColumnVisibility.HiddenOnClient;
                Columns[FullTextSearchColumnType.revid.ToString()].Visibility = ColumnVisibility.HiddenOnClient;
                Columns[FullTextSearchColumnType.bypassFT.ToString()].Visibility = ColumnVisibility.HiddenOnClient;
                Columns[FullTextSearchColumnType.page.ToString()].Visibility = ColumnVisibility.HiddenOnClient;
                Columns[FullTextSearchColumnType.rendid.ToString()].Visibility = ColumnVisibility.HiddenOnClient;
                Columns[FullTextSearchColumnType.documentPrivileges.ToString()].Visibility = ColumnVisibility.HiddenOnClient;
                Columns[FullTextSearchColumnType.maxDocumentVersion.ToString()].Visibility = ColumnVisibility.HiddenOnClient;
                Columns[FullTextSearchColumnType.DocumentTypeEDMOptions.ToString()].Visibility = ColumnVisibility.HiddenOnClient;
                Columns[FullTextSearchColumnType.hit.ToString()].Visibility = ColumnVisibility.HiddenOnClient;
                Columns[FullTextSearchColumnType.RevAndRendList.ToString()].Visibility = ColumnVisibility.HiddenOnClient;
                Columns[FullTextSearchColumnType.display.ToString()].Visibility = ColumnVisibility.HiddenOnClient;
                Columns[FullTextSearchColumnType.flags.ToString()].Visibility = ColumnVisibility.HiddenOnClient;

                // add any column from query data

                int activeColumnSize = ActiveColumns.Count;
                // Tracks the 1-based position of the current active column, so the last one can be
                // recognized by comparing against activeColumnSize.
                int activeColumnCounter = 0;

                foreach (var ci in ActiveColumns)
                {
                    // Counted before the icon check, so icon columns still advance the position.
                    // If the last active column is an icon, the second-to-last column is the one
                    // that can receive a width.
                    activeColumnCounter++;

                    if (ci.IsIcon) continue;

                    var name = ci.Name;

                    // Names starting with 'K' get a new column created here. Any other name is
                    // looked up among the columns already defined, such as the fixed ones.
                    if (ci.IsKeyword)
                    {
                        Columns.Add(new Column { Key = name });
                    }

                    string caption = ci.Label;

                    // Makes the column visible again, even a fixed column hidden above, and
                    // replaces its caption with the label from the element.
                    Columns[name].Visibility = ColumnVisibility.VisibleOnClient;
                    Columns[name].Caption = caption;

                    //If the width of the column is fixed then set it so columns will look the way they did in the DL web part. Make sure that we don't set it for the last column
                    if (ci.IsFixedWidth & (activeColumnSize != activeColumnCounter))
                    {
                        int width = ci.Width;
                        this.Columns[name].Width = Unit.Pixel(width);
                    }
                }
            }

            // Called after the column setup so the base binding sees the final visibility,
            // captions and widths.
            base.Grid_DataBound(sender, e);
        }

        protected override string OnInitializeRow(string columnKey, DataRowView rowView)
        {
            // Found by exact, case-sensitive match of the column name against the cell's column
            // key. Columns with no match get the base handling.
            ColumnInfo ci = null;

            // This loop runs for every cell, so a null ActiveColumns is treated as an empty list.
            foreach (ColumnInfo c in ActiveColumns ?? new List<ColumnInfo>())
            {
                if (c.Name.Equals(columnKey))
                {
                    ci = c;
                    break;
                }
            }

            // DBNull cells go straight to the base handling, so the epoch conversion below never
            // receives a null.
            if (ci != null && rowView[columnKey] is DBNull)
            {
                return base.OnInitializeRow(columnKey, rowView);
            }

            // IsDate is checked before IsDateTime, so a column flagged as both shows only the
            // short date.
            if (ci != null && ci.IsDate)
            {
                //Convert epoch to datetime
                DateTime dateTime = Utility.EpochToDateTime(Convert.ToInt64(rowView[columnKey]));
                // ToShortDateString formats with the current culture's short date pattern.
                return dateTime.ToShortDateString();
            }
            else if (ci != null && ci.IsDateTime)
            {
                //Convert epoch to datetime
                return Utility.EpochToDateTime(Convert.ToInt64(rowView[columnKey])).ToString();
            }

            return base.OnInitializeRow(columnKey, rowView);
        }

        protected override string OnInitializeTooltip(string columnKey, DataRowView rowView)
        {
            // Uses the raw cell value rather than the text from OnInitializeRow, so date columns
            // show the epoch number in the tooltip. Convert.ToString turns DBNull into an empty
            // string.
            return Convert.ToString(rowView[columnKey]);
        }

        public bool PromptOnNoResults
        {
            get
            {
                return _promptOnNoResults;
            }
            set
            {
                _promptOnNoResults = value;
            }
        }
    }

    /// <summary>
    /// Read-only view over one active-column Element. Each property reads the element's properties
    /// on every access, and nothing is cached.
    /// </summary>
    public class ColumnInfo
    {
        private Element _el;

        public ColumnInfo(Element el)
        {
            _el = el;
        }

        public string Name
        {
            get
            {
                return _el.Properties["name"].ToString();
            }
        }

        public string Label
        {
            get
            {
                return _el.Properties["label"].ToString();
            }
        }

        public Element SizeInfo
        {
            get
            {
                // The "as" cast gives null when the "sizeinfo" property is not an Element.
                // IsFixedWidth and Width both read through this value.
                return _el.Properties["sizeinfo"] as Element;
            }
        }

        public bool IsFixedWidth
        {
            get
            {
                return Convert.ToBoolean(SizeInfo.Properties["isfixedwidth"]);
            }
        }

        public int Width
        {
            get
            {
                return Convert.ToInt32(SizeInfo.Properties["width"]);
            }
        }

        public bool IsDateTime
        {
            get
            {
                return Convert.ToBoolean(_el.Properties["isdatetime"]);
            }
        }

        public bool IsDate
        {
            get
            {
                return Convert.ToBoolean(_el.Properties["isdate"]);
            }
        }

        public bool IsIcon
        {
            get
            {
                return Convert.ToBoolean(_el.Properties["isicon"]);
            }
        }

        public bool IsKeyword
        {
            get
            {
                bool result = false;

                // Example: "K105" is a keyword and "Name" is not. The match is case-sensitive, so
                // "k105" is not a keyword, and a null or empty name gives false.
                if (!string.IsNullOrEmpty(Name))
                    result = Name[0] == 'K';

                return result;
            }
        }
    }
}
