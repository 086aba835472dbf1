using Meldanix.Data;

namespace Meldanix.WorkView.FilterQuery.DynamicQuery
{
  /// <summary>
  /// An order by column together with its direction.
  /// </summary>
  public interface IDynamicOrderClause : IDynamicClass
  {
    /// <summary>
    /// Gets ascending or descending order of the property
    /// </summary>
    OrderType OrderType { get; }
  }
}
