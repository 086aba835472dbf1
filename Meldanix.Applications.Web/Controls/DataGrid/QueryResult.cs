using System.Collections.Generic;

namespace Meldanix.Applications.Web.Controls.DataGrid
{
    /// <summary>
    /// One row of a grid built by <see cref="DataSourceService"/>: its values in the order of the
    /// contract's display items. A row may hold fewer values than there are columns; the
    /// columns past its last value stay empty.
    /// </summary>
    public class QueryResult
    {
        public List<DisplayItemValue> DisplayItemValues { get; set; } = new List<DisplayItemValue>();
    }
}
