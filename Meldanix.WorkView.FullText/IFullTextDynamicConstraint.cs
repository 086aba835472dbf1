using System;

namespace Meldanix.WorkView.FullText
{
  /// <summary>
  /// Interface that defines behavior for full text dynamic constraints.
  /// </summary>
  public interface IFullTextDynamicConstraint
  {
    /// <summary>
    /// Gets the count of returned results from the full text search.
    /// </summary>
    long ResultCount { get; }

    /// <summary>
    /// Adds a new constraint to the current dynamic constraint.
    /// </summary>
    /// <param name="constraint"></param>
    void AddConstraint(IFullTextFilterConstraint constraint);

    /// <summary>
    /// Releases the resources held by the dynamic constraint.
    /// </summary>
    void Dispose();

    /// <summary>
    /// Execute the formtext query indexes and applies it to the supplied filter query.
    /// </summary>
    /// <param name="session"></param>
    /// <param name="filterQuery"></param>
    /// <returns></returns>
    long ExecuteFullTextSearchAndApplyConstraints(ISession session, IFilterQuery filterQuery);

    /// <summary>
    /// Gets the intended query execution batch count based on result count vs configured max results.
    /// </summary>
    /// <returns>An integer representing the number of queries to be executed against the object static data and this object</returns>
    long GetQueryExecutionBatchCount();

    /// <summary>
    /// Constructs a comma delimited list of Object IDs for the specific batch allowing
    /// for a FormTextFilterQuery to index search within the object static data instead of using joins.
    /// This replaces the ttindex[formtextID] join with object static data rdi.objectId = ttindex[objectid]
    /// </summary>
    /// <param name="start"></param>
    /// <param name="count"></param>
    /// <returns></returns>
    string MakeObjectIDList(int start, int count);

    /// <summary>
    /// Sets the result count on the dynamic constraint
    /// </summary>
    /// <param name="Count"></param>
    void UpdateFullTextConstraintForCurrentBatch(long batchIndex);

    /// <summary>
    /// Sets the result count on the dynamic constraint
    /// </summary>
    /// <param name="hitStartIndex">Represents the current query batch index multiplied by the default max results for the query batch.</param>
    /// <param name="count"></param>
    void UpdateFullTextConstraintForCurrentBatch(long hitStartIndex, long count);

    /// <summary>
    /// Updates the constraint such that there are no more matching results.
    /// Call this method when you don't wish to perform an additional (and unnecessary) search.
    /// </summary>
    void UpdateFullTextConstraintForEmptyBatch();
  }
}
