/*
 * Gathers the completed WHEN … THEN branches of a searched CASE and an optional ELSE column, then
 * turns them into a SearchedCaseStatement. Build requires at least one branch and, when a typed
 * ELSE is present, has each branch check its THEN type against it.
 */
using System.Collections.Generic;

using Meldanix.Data.DataProvider.QueryBuilder;

namespace Meldanix.Data.Query.Expressions;

internal class SearchedCaseBuilder
{
  private List<SearchedCaseExpression> _searchedCaseExpressions = new List<SearchedCaseExpression>();
  private DatabaseColumn? _elseColumn = null;

  internal SearchedCaseBuilder AddCaseExpression(SearchedCaseExpression searchedCaseExpression)
  {
    _searchedCaseExpressions.Add(searchedCaseExpression);
    return this;
  }

  internal SearchedCaseBuilder SetElseColumn(DatabaseColumn elseColumn)
  {
    _elseColumn = elseColumn;
    return this;
  }

  internal SearchedCaseStatement Build()
  {
    if (_searchedCaseExpressions.Count == 0)
    {
      throw new QueryBuildingException(
        "A SearchedCaseStatement must have 1 or more SearchedCaseExpressions.");
    }

    // An ELSE whose DataType is Undefined skips the check, and so does a missing ELSE; otherwise
    // each branch runs ValidateThenDataTypes against the ELSE type.
    if (_elseColumn is not null && _elseColumn.DataType != DataType.Undefined)
    {
      foreach (var searchedCaseExpression in _searchedCaseExpressions)
      {
        searchedCaseExpression.ValidateThenDataTypes(_elseColumn.DataType);
      }
    }

    return new SearchedCaseStatement
    {
      CaseExpressions = _searchedCaseExpressions,
      ElseDatabaseColumn = _elseColumn
    };
  }
}
