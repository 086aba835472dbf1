namespace Meldanix.WorkView.FilterQuery.DynamicQuery
{
  /// <summary>
  /// A dynamic query column the results are grouped by.
  /// </summary>
  public interface IDynamicGroupByColumn : IDynamicColumn
  {
  }
}
