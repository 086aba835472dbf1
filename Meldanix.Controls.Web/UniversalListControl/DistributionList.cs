/*
 * A grid list for distribution recipients, built from the distribution data source and column
 * collection. DataXML reads and writes the data source's XML directly, and Grid exposes the
 * underlying WebDataGrid. The constructor sets full width, no paging, sorting, single-row
 * selection, resizable columns and no view state.
 */
using System;
using System.Web.UI.WebControls;
using Meldanix.Controls.Web.UniversalListControl.Configuration;
using Meldanix.Applications.Web;
using Meldanix.Common.ExtensionMethods;
using Meldanix.Controls.Web.UniversalListControl.Columns;
using Infragistics.Web.UI.GridControls;

namespace Meldanix.Controls.Web.UniversalListControl
{
    public class DistributionList : UniversalListControl<
        DistributionDataSource,
        DistributionColumnCollection,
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

        public WebDataGrid Grid
        {
            get { return __Grid; }
        }

        public DistributionList()
        {
            Width = Unit.Percentage(100d);
            Paging.Enabled = false;
            Sorting.Enabled = true;
            RowSelection = RowSelection.Single;
            ColumnResizing = true;
            EnableViewState = false;
            // Runs after Sorting.Enabled is set, so the header caption class follows the sorting
            // state configured just above.
            __Grid.HeaderCaptionCssClass = Sorting.setSortableColumnHeaderClass(Sorting.Enabled, __Grid.HeaderCaptionCssClass);
        }
    }
}
