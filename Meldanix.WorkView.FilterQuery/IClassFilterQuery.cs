using Meldanix.WorkView.FilterQuery.DynamicQuery;

namespace Meldanix.WorkView.FilterQuery
{
  /// <summary>
  /// A filter query bound to a class that can be extended with constraints given by dotted
  /// attribute address.
  /// </summary>
  public interface IClassFilterQuery : IFilterQuery
  {
    /// <summary>
    /// Gets the dynamic query that is used during execution to retrieve results.
    /// </summary>
    IDynamicQueryBase DynamicQuery { get; }

    /// <summary>
    /// Adds one constraint and returns it. When no connector or grouping is given, it is joined
    /// with AND and has no parentheses.
    /// </summary>
    IFilterConstraint AddConstraint(
      string dottedAddress,
      wvOperator op,
      object value,
      wvConnector connector = wvConnector.AndConnector,
      wvGrouping grouping = wvGrouping.NoParens);

    /// <summary>
    /// Adds the contents of the constraints list to the filter query
    /// </summary>
    /// <param name="constraints">A list of constraints to add to the query</param>
    void AddConstraints(ICoreObjectList<IFilterConstraint> constraints);
  }
}
