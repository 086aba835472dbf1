/*
 * Configures a non-paged, non-sorted grid of approval delegations with resizable columns, multiple
 * row selection, view state and full width and height. Rows are keyed by the "ID" column from
 * ApprovalDelegationListColumnCollection, and DataXML passes straight through to the data source.
 */
using Meldanix.Controls.Web.ContextMenu;
using Meldanix.Controls.Web.UniversalListControl.Configuration;
using Meldanix.Controls.Web.UniversalListControl.Columns;
using System.Web.UI.WebControls;

namespace Meldanix.Controls.Web.UniversalListControl.ApprovalDelegation
{
    public class ApprovalDelegationList : UniversalListControl<ApprovalDelegationListDataSource, ApprovalDelegationListColumnCollection, Web.ContextMenu.ContextMenu>
    {
        public string DataXML
        {
            get { return DataSource.DataXml; }
            set { DataSource.DataXml = value; }
        }

        public ApprovalDelegationList()
        {
            Paging.Enabled = false;
            Sorting.Enabled = false;
            ColumnResizing = true;
            this.EnableViewState = true;
            RowSelection = RowSelection.Multiple;
            Height = Unit.Percentage(100);
            Width = Unit.Percentage(100);
            // This key must match the "ID" column key declared in
            // ApprovalDelegationListColumnCollection.
            __Grid.DataKeyFields = "ID";
            // The header class is computed from Sorting.Enabled, so this line must stay after that
            // flag is set above.
            __Grid.HeaderCaptionCssClass = Sorting.setSortableColumnHeaderClass(Sorting.Enabled, __Grid.HeaderCaptionCssClass);
        }
    }
}
