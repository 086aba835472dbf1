using Meldanix.Data;

namespace Meldanix.WorkView.FilterQuery.DynamicQuery
{
  /// <summary>
  /// Base for the dynamic query parts; each part points to one column through a table alias.
  /// </summary>
  public interface IDynamicClass
  {
    /// <summary>
    /// Gets or sets the table alias used in the query
    /// </summary>
    string Alias { get; set; }

    /// <summary>
    /// Gets the column definition for the class
    /// </summary>
    DatabaseColumn DatabaseColumn { get; }
  }
}
