/*
 * A paged, sortable, single-selection list of the documents in an approval group. It binds
 * ApprovalGroupDataSource to the ApprovalDocumentColumnCollection layout. The constructor sets
 * paging to 50 rows per page with next and previous links and localized captions. For each cell,
 * OnInitializeRow formats the raw value according to the column's type.
 */
namespace Meldanix.Controls.Web.UniversalListControl
{
    using Meldanix.Common;
    using Meldanix.Controls.Web.ContextMenu;
    using Meldanix.Controls.Web.UniversalListControl.Configuration;
    using System;
    using System.Data;
    using System.Web;

    public class ApprovalDocumentList : UniversalListControl<ApprovalGroupDataSource, ApprovalDocumentColumnCollection, Meldanix.Controls.Web.ContextMenu.ContextMenu>
    {
        public ApprovalDocumentList()
        {
            base.RowSelection = Meldanix.Controls.Web.UniversalListControl.Configuration.RowSelection.Single;
            base.Sorting.Enabled = true;
            this.ColumnResizing = false;
            base.EnableViewState = false;
            base.Paging.Enabled = true;
            base.Paging.PageSize = 50;
            base.Paging.Interface = Meldanix.Controls.Web.UniversalListControl.Configuration.PagingInterface.NextPrevious;
            base.Paging.NextCaption = Localize("STR_RC_NEXT", Meldanix.Applications.Web.EscapeType.HtmlAndJavaScript, new object[0]);
            base.Paging.PreviousCaption = Localize("STR_RC_PREVIOUS", Meldanix.Applications.Web.EscapeType.HtmlAndJavaScript, new object[0]);
            // The pattern places the page label before the current page index, with [prev] and
            // [next] at the ends. The label is not escaped because it goes into markup that
            // already contains &nbsp; entities.
            base.Paging.Pattern = string.Format("[prev]&nbsp;&nbsp;&nbsp;{0}&nbsp;[currentpageindex]&nbsp;&nbsp;&nbsp;[next]&nbsp;&nbsp;", Localize("STR_RC_PAGE", Meldanix.Applications.Web.EscapeType.None, new object[0]));
        }

        /// <summary>
        /// The column key is parsed into ApprovalDocumentColumnType, so a key that is not an enum
        /// member throws. RevisionID and DateAdded return their own formatting without HTML
        /// encoding. Every other column is HTML-encoded. RevisionID round-trips through Int64, so
        /// "007" becomes "7", while an empty or non-numeric value throws FormatException.
        /// </summary>
        protected override string OnInitializeRow(string columnKey, DataRowView rowView)
        {
            string str = Convert.ToString(rowView[columnKey]);
            ApprovalDocumentColumnType type = ApprovalDocumentColumnCollection.ColumnTypeFromString(columnKey);
            switch (type)
            {
                case ApprovalDocumentColumnType.RevisionID:
                    return DateTimeFormatUtility.PerformDigitSubstitution(Convert.ToInt64(str).ToString());

                case ApprovalDocumentColumnType.DateAdded:
                    return this.FormatDate(str);
            }
            return HttpUtility.HtmlEncode(str);
        }

        /// <summary>
        /// Formats a date cell as a localized short date, or as a localized "none" text when the
        /// value equals BelviZaEmptyTime.Value.
        /// </summary>
        private string FormatDate(string value)
        {
            // Parsing uses the current culture. An empty string throws FormatException.
            DateTime time = Convert.ToDateTime(value);
            if (time == BelviZaEmptyTime.Value)
            {
                return Localize("STR_RC_DBL_DASHED_NONE_OPT", Meldanix.Applications.Web.EscapeType.None, new object[0]);
            }
            // The short date follows the current culture. Its digits are substituted and it is
            // wrapped in RTL Unicode markers.
            value = DateTimeFormatUtility.AddRTLUnicodeMarkers(DateTimeFormatUtility.PerformDigitSubstitution(time.ToShortDateString()), true);
            return value;
        }

        /// <summary>
        /// Every cell gets an empty tooltip.
        /// </summary>
        protected override string OnInitializeTooltip(string columnKey, DataRowView rowView)
        {
            return string.Empty;
        }
    }
}
