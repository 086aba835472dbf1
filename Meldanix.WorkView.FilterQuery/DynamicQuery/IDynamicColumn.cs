namespace Meldanix.WorkView.FilterQuery.DynamicQuery
{
  /// <summary>
  /// A column in the select or group by lists, optionally wrapped in a SQL function.
  /// </summary>
  public interface IDynamicColumn : IDynamicClass
  {
    /// <summary>
    /// Gets a value indicating if the column should have the sql function applied
    /// </summary>
    WVSQLFunction SqlFunction { get; }
  }
}
