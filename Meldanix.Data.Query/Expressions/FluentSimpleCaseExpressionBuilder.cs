/*
 * Holds a WHEN column and a THEN column for one simple CASE branch and wraps them in a
 * SimpleCaseExpression.
 */
using Meldanix.Data.DataProvider.QueryBuilder;

namespace Meldanix.Data.Query.Expressions;

internal class FluentSimpleCaseExpressionBuilder
{
  private DatabaseColumn? _whenColumn = null;
  private DatabaseColumn? _thenColumn = null;

  internal FluentSimpleCaseExpressionBuilder()
  {
    
  }

  internal FluentSimpleCaseExpressionBuilder SetWhen(DatabaseColumn databaseColumn)
  {
    _whenColumn = databaseColumn;
    return this;
  }

  internal FluentSimpleCaseExpressionBuilder SetThen(DatabaseColumn databaseColumn)
  {
    _thenColumn = databaseColumn;
    return this;
  }

  /// <summary>
  /// Nothing is checked here, so a column that was never set is passed on as null.
  /// </summary>
  internal SimpleCaseExpression Build()
  {
    return new SimpleCaseExpression(_whenColumn!, _thenColumn!);
  }
}
