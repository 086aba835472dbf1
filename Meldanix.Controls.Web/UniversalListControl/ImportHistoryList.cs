/*
 * An import history grid that pairs the import history data source with its two-column collection.
 * DataXML passes straight through to the data source's XML. Unlike the distribution list, it keeps
 * view state on and fills the full height as well as the full width.
 */
using System;
using Meldanix.Controls.Web.UniversalListControl.Configuration;
using Meldanix.Controls.Web.UniversalListControl.Columns;
using System.Web.UI.WebControls;

namespace Meldanix.Controls.Web.UniversalListControl
{
    public class ImportHistoryList : UniversalListControl<
        ImportHistoryListDataSource,
        ImportHistoryListColumnCollection,
        Meldanix.Controls.Web.ContextMenu.ContextMenu>
    {
        public string DataXML
        {
            set
            {
                DataSource.DataXml = value;
            }
            get
            {
                return DataSource.DataXml;
            }
        }

        public ImportHistoryList()
        {
            Paging.Enabled = false;
            Sorting.Enabled = true;
            ColumnResizing = true;
            EnableViewState = true;

            RowSelection = Configuration.RowSelection.Single;

            Height = Unit.Percentage(100d);
            Width = Unit.Percentage(100d);
            // Sorting.Enabled is already true at this point, so the header class is chosen for
            // sortable columns.
            __Grid.HeaderCaptionCssClass = Sorting.setSortableColumnHeaderClass(Sorting.Enabled, __Grid.HeaderCaptionCssClass);
        }

        /// <summary>
        /// Only defers to the base pre-render and adds no behavior of its own.
        /// </summary>
        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);
        }
    }
}
