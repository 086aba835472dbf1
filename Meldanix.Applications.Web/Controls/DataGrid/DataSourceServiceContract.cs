using System.Collections.Generic;

namespace Meldanix.Applications.Web.Controls.DataGrid
{
    /// <summary>
    /// What <see cref="DataSourceService"/> builds a grid from: its columns and its rows.
    /// </summary>
    public class DataSourceServiceContract
    {
        public List<DisplayItem> DisplayItems { get; set; } = new List<DisplayItem>();

        public List<QueryResult> QueryResults { get; set; } = new List<QueryResult>();

        /// <summary>
        /// The display items' widths are percentages of the grid rather than pixels.
        /// </summary>
        public bool UsePercentageWidths { get; set; }
    }
}
