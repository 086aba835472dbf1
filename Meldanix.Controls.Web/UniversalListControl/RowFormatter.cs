using System.Data;

namespace Meldanix.Controls.Web.UniversalListControl
{
    /// <summary>
    /// Formats the value of a column for a row.
    /// </summary>
    /// <param name="columnKey">The key of the column</param>
    /// <param name="rowView">The row being formatted</param>
    /// <returns>The formatted value</returns>
    public delegate string RowFormatter(string columnKey, DataRowView rowView);
}
