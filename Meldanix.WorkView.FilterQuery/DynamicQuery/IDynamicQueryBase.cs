using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using System.Collections.Generic;

namespace Meldanix.WorkView.FilterQuery.DynamicQuery
{
  /// <summary>
  /// Used to construct SQL queries dynamically based on the given parameters.
  /// This doesn't use any static queries, so everything is constructed from scratch.
  /// 
  /// It is currently only used by FormTextFilterQuery, because that one
  /// needs its own custom query construction. At one point, it was planned for
  /// most classes to use a dynamic query to construct the SQL query, but we decided
  /// to use static queries because we don't have to support additional database providers.
  /// (We're a bit smarter now, so maybe that's something to reconsider if we ever need more
  /// flexibility with SQL construction.)
  /// </summary>
  public interface IDynamicQueryBase
  {
    /// <summary>
    /// Runs the SQL that this query builds.
    /// </summary>
    IDynamicQueryDataAccess DataAccess { get; }

    /// <summary>
    /// Data source the query runs against.
    /// </summary>
    string DataSourceName { get; }

    /// <summary>
    /// Class whose data is being queried.
    /// </summary>
    IClass Class { get; }

    /// <summary>
    /// Gets or sets a value indicating if a distinct clause should be 
    /// applied to the select list
    /// (i.e. SELECT DISTINCT objectid, name)
    /// </summary>   
    void SetDistinctClause(bool useDistinctClause);

    /// <summary>
    /// The columns currently in the select list. AddSelect and RemoveSelect change this list.
    /// </summary>
    List<IDynamicColumn> DynamicSelectList { get; }

    /// <summary>
    /// Serves the same purpose as ForCount, used when the dynamic query is being executed for count. 
    /// </summary>
    bool ForCount { get; }

    /// <summary>
    /// Gets a list of attribute names to use the Absolute function for when constructing the query
    /// </summary>
    List<string> AttributesToWrapInAbsoluteFunction { get; }

    /// <summary>
    /// This will force the Object ID field to be added to the select list if it's
    /// not already there, and display for the user.
    /// This property is designed for ODBC External query execution.
    /// </summary>
    bool ObjectIDIsDisplayColumn { get; set; }

    /// <summary>
    /// Add a SELECT column
    /// </summary>
    /// <param name="groupBy">The column to SELECT</param>
    void AddSelect(IDynamicColumn select);

    /// <summary>
    /// Add a list of SELECT columns
    /// </summary>
    /// <param name="selectList">List of columns to add</param>
    void AddSelect(List<IDynamicColumn> selectList);

    /// <summary>
    /// Remove a SELECT member
    /// </summary>
    /// <param name="groupBy">The property to remove</param>
    void RemoveSelect(IDynamicColumn select);

    /// <summary>
    /// Add a WHERE condition
    /// </summary>
    /// <param name="whereClause">The WhereClause to add</param>
    void AddWhere(IDynamicWhereClause whereClause);

    /// <summary>
    /// Add a list of WHERE conditions
    /// </summary>
    /// <param name="dynamicWhereItems">The list to add</param>
    void AddWhere(List<IDynamicWhereClause> dynamicWhereItems);

    /// <summary>
    /// Remove a WHERE condition
    /// </summary>
    /// <param name="whereClause">The WhereClause to remove</param>
    void RemoveWhere(IDynamicWhereClause whereClause);

    /// <summary>
    /// Add an ORDERBY column
    /// </summary>
    /// <param name="groupBy">The column to ORDERBY</param>
    void AddOrderBy(IDynamicOrderClause orderby);

    /// <summary>
    /// Remove an ORDERBY member
    /// </summary>
    /// <param name="groupBy">The property to remove</param>
    void RemoveOrderBy(IDynamicOrderClause orderby);

    /// <summary>
    /// Add a GROUPBY column
    /// </summary>
    /// <param name="groupBy">The column to GROUPBY</param>
    void AddGroupBy(IDynamicColumn groupBy);

    /// <summary>
    /// Remove a GROUPBY member
    /// </summary>
    /// <param name="groupBy">The property to remove</param>
    void RemoveGroupBy(IDynamicColumn groupBy);


    /// <summary>
    /// Add a HAVING clause
    /// </summary>
    /// <param name="havingClause">The HavingClause to add</param>
    void AddHaving(IDynamicWhereClause havingClause);

    /// <summary>
    /// Remove a HAVING clause
    /// </summary>
    /// <param name="havingClause">The HavingClause to remove</param>
    void RemoveHaving(IDynamicWhereClause havingClause);

    /// <summary>
    /// Builds a string representation of the query that will be used to search for attributes
    /// </summary>
    /// <param name="maxResults">The maximum number of results to be returned from the query</param>
    /// <param name="applyABSFix">Indicates whether to apply Absolute value functions to applicable attributes</param>
    /// <returns>A string representation of the SQL to execute</returns>
    string GetSQL(long maxResults, bool applyABSFix = true);

    /// <summary>
    /// Executes a query that was built with the dynamic query classes
    /// </summary>
    /// <param name="maxResults">The maximum number of results to be returned from the query</param>
    /// <param name="suppressParameterization"></param>
    /// <returns>A list of data objects from the search results</returns>
    GenericDataObjectList Execute(long maxResults, bool suppressParameterization = false);

    /// <summary>
    /// Executes a query that was built with the dynamic query classes using cursoring the first time it's called by using 
    /// yield statements.
    /// </summary>
    /// <returns>The results of the query</returns>
    IEnumerable<AggregateDataObject> Execute(bool forCursor = true);

    /// <summary>
    /// Executes a query that was built with the dynamic query classes in order
    /// to find the total count of the expected results
    /// </summary>
    /// <returns>The number of rows returned from the query</returns>
    long ExecuteForCount(bool suppressParameterization = false);
  }
}
