/*
 * Holds a grid's columns, rows as key-to-value maps, and whether results passed the maximum; both
 * lists start empty.
 */
using System.Collections.Generic;
namespace Meldanix.Applications.Web.Controls.DataGrid
{
  public class DataSource
  {
    public List<Column> columns { get; set; } = new List<Column>();
    public bool aboveMaxResults { get; set; }
    public List<Dictionary<string, object>> rows { get; set; } = new List<Dictionary<string, object>>();
  }
}
