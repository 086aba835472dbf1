/*
 * Renders the indexing batch list as a grid built on the shared universal list control, and the
 * constructor fixes its layout, paging and selection. For each cell the base control calls
 * OnInitializeRow to get the cell's HTML and OnInitializeTooltip to get its tooltip, both keyed by
 * column key. The formatting depends on the column type: the icon column shows an image, the start
 * date becomes a right-to-left aware date string, and the other columns become HTML-encoded text.
 * GenerateContextMenuData builds the right-click menu from the session's ID.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Drawing.Design;
using System.Web.UI.HtmlControls;

using Meldanix.Controls.Web;
using Meldanix.Controls.Web.DataSources;
using Meldanix.Controls.Web.UniversalListControl;
using Meldanix.Controls.Web.UniversalListControl.Configuration;
using Infragistics.Web.UI.GridControls;
using Meldanix.Controls.Web.ContextMenu;
using Meldanix.Applications.Web;
using Meldanix.Common;

namespace Meldanix.Controls.Web
{
    public class IndexingList : UniversalListControl<IndexingDataSource, IndexingColumnCollection, ContextMenu.ContextMenu>
    {
        public WebDataGrid Grid { get => __Grid; }

        public IndexingList()
            : base()
        {
            #region *** Universal Control Settings ***
            EnableViewState = false;
            ColumnResizing = true;
            Sorting.Enabled = true;
            RowSelection = RowSelection.Single;
            Width = Unit.Percentage(100);

            RowStyles.RowCssClass               = "ULC_Row_Normal__default";
            RowStyles.AlternateRowCssClass      = "ULC_Row_Alternate__default";
            RowStyles.SelectedRowCssClass       = "ULC_Row_Selected__default";

            __Grid.Behaviors.Add(__Grid.Behaviors.CreateBehavior<Activation>());
            __Grid.Behaviors.Activation.Enabled = true;

            #endregion

            #region *** Paging Settings ***
            Paging.Enabled = true;
            Paging.PageSize = 500;
            Paging.Interface = PagingInterface.NextPrevious;
            Paging.NextCaption = Localize("STR_RC_NEXT");
            Paging.PreviousCaption = Localize("STR_RC_PREVIOUS");
            // The placeholders in brackets are filled in by the paging behaviour. The &nbsp; runs
            // only space the links apart.
            Paging.Pattern = String.Format("[prev]&nbsp;&nbsp;&nbsp;{0}&nbsp;[currentpageindex]&nbsp;&nbsp;&nbsp;[next]&nbsp;&nbsp;", Localize("STR_RC_PAGE", EscapeType.None));


            #endregion
            // This must run after Sorting.Enabled is set above, because the header caption class
            // is derived from that flag and the grid's current class.
            __Grid.HeaderCaptionCssClass = Sorting.setSortableColumnHeaderClass(Sorting.Enabled, __Grid.HeaderCaptionCssClass);
        }

        protected override string OnInitializeRow(string columnKey, DataRowView rowView)
        {
            // Convert.ToString turns a DBNull cell into an empty string, so a missing value
            // reaches the branches below as text rather than null.
            String strColumnValue = Convert.ToString(rowView[columnKey]);

            IndexingColumnType columnType = IndexingColumnCollection.ColumnTypeFromString(columnKey);
            // Convert.ToBoolean returns false when the session has no darkmode entry, so the
            // suffix is empty and the resource name without the dark variant is used.
            String darkmode = Convert.ToBoolean(Context.Session["darkmode"]) ? ".Darkmode" : string.Empty;

            if (columnType == IndexingColumnType.Icon)
            {
                // The icon column ignores the cell value and shows the same embedded batch image
                // in every row, through a web resource URL for this assembly.
                strColumnValue = String.Format("<img src='{0}' alt='' />",
                    Page.ClientScript.GetWebResourceUrl(typeof(IndexingList), String.Format("Meldanix.Controls.Web.UniversalListControl.Resources.Images{0}.batch.gif", darkmode)));
            }
            else if (columnType == IndexingColumnType.StartDate)
            {
                // The value is converted to DateTime and back to a string in the current culture's
                // default format, and then the RTL display helper reshapes it. Convert.ToDateTime
                // throws on DBNull, so this column needs a date in every row.
                string strTemp = Convert.ToDateTime(rowView[columnKey]).ToString();
                strColumnValue = DateTimeFormatUtility.GetRTLDateTimeDisplayString(strTemp);
            }
            else if (columnType == IndexingColumnType.BatchName || columnType == IndexingColumnType.QueueName)
            {
                // Names get digit substitution first and HTML encoding second, and the RTL markers
                // are added last to the text that is already encoded.
                strColumnValue =
                    DateTimeFormatUtility.AddRTLUnicodeMarkers(HttpUtility.HtmlEncode(DateTimeFormatUtility.PerformDigitSubstitution(strColumnValue)),
                                                               true);
            }
            else if (columnType == IndexingColumnType.BatchID || columnType == IndexingColumnType.TotalDocs || columnType == IndexingColumnType.NumToBeIndexed)
            {
                // Numeric columns get digit substitution and encoding but no RTL markers.
                strColumnValue = HttpUtility.HtmlEncode(DateTimeFormatUtility.PerformDigitSubstitution(strColumnValue));
            }
            else
            {
                // Any other column is only HTML-encoded.
                strColumnValue = HttpUtility.HtmlEncode(strColumnValue);
            }

            return strColumnValue;
        }

        protected override string OnInitializeTooltip(string columnKey, DataRowView rowView)
        {
            String strColumnValue = String.Empty;

            // The icon column gets no tooltip. Every other column shows its raw value after digit
            // substitution, without HTML encoding.
            if (!columnKey.Equals(IndexingColumnType.Icon.ToString()))
            {
                strColumnValue = DateTimeFormatUtility.PerformDigitSubstitution(Convert.ToString(rowView[columnKey]));
            }

            return strColumnValue;
        }

        protected override List<ContextMenuItem> GenerateContextMenuData(string menuID)
        {
            // The menu provider is built from the session ID, so a request without one throws
            // before any menu is created.
            if (HttpContext.Current.Session["sessionID"] == null)
                throw new ArgumentException("Required property: SessionID is unavailable.");

            var provider = new IndexingContextMenuProvider(HttpContext.Current.Session["sessionID"].ToString(), menuID);
            provider.AddMenuItem(IndexingContextMenuProvider.IndexingMenuItem.Index);
            provider.AddMenuItem(IndexingContextMenuProvider.IndexingMenuItem.ReIndex);
            provider.AddMenuItem(IndexingContextMenuProvider.IndexingMenuItem.SkipReIndex);
            provider.AddMenuItem(IndexingContextMenuProvider.IndexingMenuItem.ImageQualityReview);
            provider.AddMenuItem(IndexingContextMenuProvider.IndexingMenuItem.PerformVerification);
            provider.AddMenuItem(IndexingContextMenuProvider.IndexingMenuItem.Purge);
            provider.AddMenuItem(IndexingContextMenuProvider.IndexingMenuItem.Refresh);

            // Returns the items the provider collected from the AddMenuItem calls above.
            return provider.Items;
        }
    }
}
