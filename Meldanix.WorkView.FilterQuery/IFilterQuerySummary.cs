namespace Meldanix.WorkView.FilterQuery
{
  /// <summary>
  /// Runs summary queries over an existing filter query using its own set of view attributes.
  /// </summary>
  internal interface IFilterQuerySummary
  {
    /// <summary>
    /// Gets the filter query that is summarized.
    /// </summary>
    IFilterQuery FilterQuery { get; }

    ICoreObjectList<IFilterViewAttribute> SummaryFilterViewAttributes { get; set; }

    /// <summary>
    /// Summary settings kept as one string.
    /// </summary>
    string SummaryProperties { get; }

    IQueryResults Execute();
  }
}
