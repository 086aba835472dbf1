/*
 * Shows reading documents from a ReadingGroupDataSource as a paged, sortable grid whose columns
 * come from ReadingDocumentColumnCollection. The constructor fixes the grid behaviour and reads a
 * dark-mode flag from session state, which later selects the image resources. On each data bind,
 * Grid_DataBound hides the optional status and date columns, reveals the ones that suit the
 * current Filter, and then runs the base binding. Each cell passes through OnInitializeRow, which
 * maps its column key to a ReadingDocumentColumnType and formats a date or number, builds image
 * markup, or HTML-encodes the text. OnInitializeTooltip supplies a tooltip only for high-priority
 * rows.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;

using Meldanix.Types;
using Meldanix.Controls.Web.DataSources;
using Meldanix.Applications.Web;

using Meldanix.Controls.Web.UniversalListControl.Configuration;
using Meldanix.Controls.Web.UniversalListControl.Columns;
using Meldanix.Controls.Web.ContextMenu;



namespace Meldanix.Controls.Web.UniversalListControl
{
    /// <summary>
    /// Universal List Control
    /// </summary>
    public class ReadingDocumentList : UniversalListControl<ReadingGroupDataSource, ReadingDocumentColumnCollection, Web.ContextMenu.ContextMenu>
    {
        /// <summary>
        /// Specify which type of reading documents to view
        /// </summary>
        public ReadingGroupFilterType Filter { get; set; }
        /// <summary>
        /// Set once in the constructor; it chooses between the Images and Images.Darkmode resource
        /// folders for every icon.
        /// </summary>
        private bool _isDarkmode = false;
        /// <summary>
        /// Constructor
        /// </summary>
        public ReadingDocumentList()
            : base()
        {
            RowSelection = RowSelection.Single;
            Sorting.Enabled = true;
            this.ColumnResizing = true;
            // View state is off, so nothing set here or in Grid_DataBound is restored from a
            // previous postback; the constructor applies these settings again each time the
            // control is created.
            this.EnableViewState = false;


            Paging.Enabled = true;
            
            // Fifty rows per page, navigated with next and previous links only.
            Paging.PageSize = 50;
            
            Paging.Interface = PagingInterface.NextPrevious;
            Paging.NextCaption = Localize("STR_RC_NEXT");
            Paging.PreviousCaption = Localize("STR_RC_PREVIOUS");
            // The pattern places the tokens [prev], [currentpageindex] and [next] around the
            // localized page label, separated by non-breaking spaces, so the pager reads as
            // previous link, label, page number, next link.
            Paging.Pattern = string.Format("[prev]&nbsp;&nbsp;&nbsp;{0}&nbsp;[currentpageindex]&nbsp;&nbsp;&nbsp;[next]&nbsp;&nbsp;", Localize("STR_RC_PAGE", EscapeType.None));
            // Convert.ToBoolean returns false for a missing session value (null), so dark mode is
            // off unless it was set. A stored string such as "true" parses, while a non-boolean
            // string throws FormatException. The constructor needs an HTTP context with session
            // state.
            _isDarkmode = System.Convert.ToBoolean(Context.Session["darkmode"]);
          

        }
        /// <summary>
        /// Customize columns based on the document status. 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected override void Grid_DataBound(object sender, System.EventArgs e)
        {
            // All five optional columns are hidden first, so the result depends only on the
            // current Filter and not on what an earlier bind showed. For example, Acknowledged
            // shows DateAcknowledged alone, NotViewed and Delinquent show Status and Priority, and
            // any filter value not listed leaves all five hidden.
            this.Columns[ReadingDocumentColumnType.Priority.ToString()].Visibility = ColumnVisibility.HiddenOnClient;
            this.Columns[ReadingDocumentColumnType.Status.ToString()].Visibility = ColumnVisibility.HiddenOnClient;
            this.Columns[ReadingDocumentColumnType.DateAcknowledged.ToString()].Visibility = ColumnVisibility.HiddenOnClient;
            this.Columns[ReadingDocumentColumnType.DateRejected.ToString()].Visibility = ColumnVisibility.HiddenOnClient;
            this.Columns[ReadingDocumentColumnType.DateDecided.ToString()].Visibility = ColumnVisibility.HiddenOnClient;
            switch (Filter)
            {
                case ReadingGroupFilterType.NotViewed:
                    this.Columns[ReadingDocumentColumnType.Status.ToString()].Visibility = ColumnVisibility.VisibleOnClient;
                    this.Columns[ReadingDocumentColumnType.Priority.ToString()].Visibility = ColumnVisibility.VisibleOnClient;
                    break;
                case ReadingGroupFilterType.Delinquent:
                    this.Columns[ReadingDocumentColumnType.Status.ToString()].Visibility = ColumnVisibility.VisibleOnClient;
                    this.Columns[ReadingDocumentColumnType.Priority.ToString()].Visibility = ColumnVisibility.VisibleOnClient;
                    break;
                case ReadingGroupFilterType.Acknowledged:
                    this.Columns[ReadingDocumentColumnType.DateAcknowledged.ToString()].Visibility = ColumnVisibility.VisibleOnClient;
                    break;
                case ReadingGroupFilterType.Reference:
                    this.Columns[ReadingDocumentColumnType.DateDecided.ToString()].Visibility = ColumnVisibility.VisibleOnClient;
                    break;
                case ReadingGroupFilterType.Rejected:
                    this.Columns[ReadingDocumentColumnType.DateRejected.ToString()].Visibility = ColumnVisibility.VisibleOnClient;
                    break;
               
            }

            // Called after the visibility changes, so the base binding sees the final column set.
            base.Grid_DataBound(sender, e);

        }

       
   
        /// <summary>
        /// Format Row for presentation
        /// </summary>
        /// <param name="rowView"></param>
        /// <returns></returns>
        protected override string OnInitializeRow(string columnKey, System.Data.DataRowView rowView)
        {
            // Convert.ToString turns DBNull into an empty string. The column key must be a
            // ReadingDocumentColumnType name in any case, or ColumnTypeFromString throws.
            string value = System.Convert.ToString(rowView[columnKey]);
            var columnType = ReadingDocumentColumnCollection.ColumnTypeFromString(columnKey);

            switch (columnType)
            {
                case ReadingDocumentColumnType.DateDeadline:
                case ReadingDocumentColumnType.DateAdded:
                case ReadingDocumentColumnType.DateAcknowledged:
                case ReadingDocumentColumnType.DateRejected:
                case ReadingDocumentColumnType.DateDecided:
                    // Each date value must parse with Convert.ToDateTime; FormatDate handles the
                    // no-date sentinel.
                    value = FormatDate(value);
                    break;
                case ReadingDocumentColumnType.RevisionID:
                    // The revision is parsed as a 64-bit integer and printed again, which drops
                    // leading zeros ("007" becomes "7") before digit substitution; a value that is
                    // not an integer throws.
                    value = Meldanix.Common.DateTimeFormatUtility.PerformDigitSubstitution(System.Convert.ToInt64(value).ToString());
                    break;
                // Priority and TestStatusIcon return ready-made HTML and skip encoding; every
                // other column is HTML-encoded, so "A<B" becomes "A&lt;B".
                case ReadingDocumentColumnType.Priority:
                    value = GetPriorityIcon(value);
                    break;
                case ReadingDocumentColumnType.TestStatusIcon:
                    value = GetTestIcon(value);
                    break;

                default:
                    value = HttpUtility.HtmlEncode(value);
                    break;
            }
            return value;
        }

        private string FormatDate(string value)
        {
            DateTime date = System.Convert.ToDateTime(value);
            // The BelviZaEmptyTime sentinel means there is no date; it is shown as the localized
            // "none" text instead of a date.
            if (date == BelviZaEmptyTime.Value)
            {
                value = Localize("STR_RC_DBL_DASHED_NONE_OPT", EscapeType.None);
            }
            else
            {
                // Other dates use the current culture's short date form, then go through digit
                // substitution and AddRTLUnicodeMarkers; the result is not HTML-encoded.
                value = Common.DateTimeFormatUtility.AddRTLUnicodeMarkers(Common.DateTimeFormatUtility.PerformDigitSubstitution(date.ToShortDateString()), true);
            }

            return value;
        }

        private string GetPriorityIcon(string value)
        {
            string strResult = string.Empty;
            // A true value yields a centred warning image whose alt and title are the localized
            // high-priority text; false yields an empty string and a blank cell. In dark mode the
            // resource name becomes ...Resources.Images.Darkmode.warning_18x18.png.
            bool isHigh = System.Convert.ToBoolean(value);
            string strDarkModePath = _isDarkmode ? ".Darkmode" : string.Empty;
            if (isHigh)
            {
                strResult = string.Format("<div style='text-align:center'><img src='{0}' alt='{1}' title='{1}' /></div>",
                    Page.ClientScript.GetWebResourceUrl(typeof(ReadingDocumentList), $"Meldanix.Controls.Web.UniversalListControl.Resources.Images{strDarkModePath}.warning_18x18.png"),
                    Localize("STR_RC_HIGH_PRIORITY", EscapeType.None));
            }
            return strResult;
        }

        private string GetTestIcon(string value)
        {
            string strResult = string.Empty;
            string strMsg = string.Empty;
            string strDarkModePath = _isDarkmode ? ".Darkmode" : string.Empty;
            string strPath = $"Meldanix.Controls.Web.UniversalListControl.Resources.Images{strDarkModePath}.";
            // Enum.Parse is case-sensitive here and accepts either a member name or its number;
            // anything else throws ArgumentException.
            var testStatus = (TestStatusIconType)Enum.Parse(typeof(TestStatusIconType), value);

            if (testStatus == TestStatusIconType.TestAssigned) 
            {
                strMsg = Localize("STR_RC_TS_TESTASSIGNED", EscapeType.None);
                strPath  += "TestAssigned_24x24.png";
            }
            else if (testStatus == TestStatusIconType.TestInProgress)
            {
                strMsg = Localize("STR_RC_TS_TESTINPROGRESS", EscapeType.None);
                strPath += "TestInProgress_24x24.png";
            }
            else if (testStatus == TestStatusIconType.AwaitingScoring)
            {
                strMsg = Localize("STR_RC_TS_AWAITINGESSAYSCORING", EscapeType.None);
                strPath += "AwaitingScoring_24x24.png";
            }
            else if (testStatus == TestStatusIconType.TestPassed)
            {
                strMsg = Localize("STR_RC_TS_TESTPASSED", EscapeType.None);
                strPath += "TestPassed_24x24.png";
            }
            else if (testStatus == TestStatusIconType.TestFailed)
            {
                strMsg = Localize("STR_RC_TS_TESTFAILED", EscapeType.None);
                strPath += "TestFailed_24x24.png";
            }
            
            // strPath is never empty because it starts with the resource prefix, so an image is
            // emitted only when one of the five statuses above set strMsg; any other
            // TestStatusIconType value gives an empty cell.
            if(strPath.Length > 0 && strMsg.Length > 0)
                strResult = string.Format("<img src='{0}' alt='{1}' title='{1}' class='testStatusIcon' />", Page.ClientScript.GetWebResourceUrl(typeof(ReadingDocumentList), strPath), strMsg);

            return strResult;
        }

      

        /// <summary>
        /// Format grid row tooltip.
        /// </summary>
        /// <param name="columnKey"></param>
        /// <param name="rowView"></param>
        /// <returns></returns>
        protected override string OnInitializeTooltip(string columnKey, DataRowView rowView)
        {
            string strResult = string.Empty;

            var columnType = ReadingDocumentColumnCollection.ColumnTypeFromString(columnKey);
            // Only a Priority cell whose value converts to true gets the localized high-priority
            // tooltip; every other case returns an empty string.
            if (columnType == ReadingDocumentColumnType.Priority)
            {              
                bool isHigh = System.Convert.ToBoolean(rowView[columnKey]);

                if (isHigh)
                    strResult = Localize("STR_RC_HIGH_PRIORITY");
            }
 
            return strResult; 
        }




    }
}
