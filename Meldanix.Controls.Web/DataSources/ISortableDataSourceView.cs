using Meldanix.Controls.Web.UniversalListControl.Columns;
using Meldanix.Types;

namespace Meldanix.Controls.Web.DataSources
{
    /// <summary>
    /// Exposes the request parameters a data source needs for server-side sorting.
    /// </summary>
    public interface ISortableDataSourceView
    {
        /// <summary>
        /// The sort order, ascending or descending.  False for descending; true for ascending.
        /// </summary>
        string SortAscendingParameterName { get; set; }

        /// <summary>
        /// The column by which to sort.
        /// </summary>
        string SortColumnParameterName { get; set; }

        /// <summary>
        /// Turns the sort expression into request parameters, using the column definitions.
        /// </summary>
        void ParameterizeSorting(Request request, string sortExpression, ColumnCollection columns);
    }
}
