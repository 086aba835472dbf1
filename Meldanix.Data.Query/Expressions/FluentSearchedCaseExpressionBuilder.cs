/*
 * Collects the parts of one WHEN … THEN branch of a searched CASE through chained setters and
 * turns them into a SearchedCaseExpression. Those parts are a left column, a comparison operator,
 * an optional right column and a THEN column. Build checks that the required parts are present and
 * that both sides of the comparison share a DataType. createCaseExpression then picks a condition
 * class from the operator and from whether a right column was given. One instance describes one
 * branch, so callers start a fresh builder for the next branch.
 */
using System;

using Meldanix.Data.DataProvider.QueryBuilder;

namespace Meldanix.Data.Query.Expressions;

internal class FluentSearchedCaseExpressionBuilder
{
  private DatabaseColumn? _leftColumn = null;
  private DatabaseColumn? _rightColumn = null;
  /// <summary>
  /// Nullable so Build can tell an operator that was never set apart from every real Operator
  /// value.
  /// </summary>
  private Operator? _operator = null;
  private DatabaseColumn? _thenColumn = null;

  internal FluentSearchedCaseExpressionBuilder SetLeftColumn(DatabaseColumn databaseColumn)
  {
    _leftColumn = databaseColumn;
    return this;
  }

  internal FluentSearchedCaseExpressionBuilder SetOperator(Operator dataOperator)
  {
    _operator = dataOperator;
    return this;
  }

  internal FluentSearchedCaseExpressionBuilder SetRightColumn(DatabaseColumn databaseColumn)
  {
    _rightColumn = databaseColumn;
    return this;
  }

  internal FluentSearchedCaseExpressionBuilder SetThen(DatabaseColumn databaseColumn)
  {
    _thenColumn = databaseColumn;
    return this;
  }

  /// <summary>
  /// The checks run in this order, so a builder missing several parts reports the left column
  /// first; a missing right column is allowed and is not reported.
  /// </summary>
  internal SearchedCaseExpression Build()
  {
    if (_leftColumn == null)
    {
      throw new QueryBuildingException(
        "A SearchedCaseExpression requires a Left Database Column.");
    }

    if (_operator == null)
    {
      throw new QueryBuildingException(
        "A SearchedCaseExpression requires an Operator.");
    }

    if (_thenColumn == null)
    {
      throw new QueryBuildingException(
        "A SearchedCaseExpression requires a THEN column.");
    }

    // Only compared when a right column exists; a left and right side with different DataType
    // values fail here with ArgumentException rather than QueryBuildingException.
    if (_rightColumn != null && _leftColumn.DataType != _rightColumn.DataType)
    {
      throw new ArgumentException(
        $"WHEN clause has a Type mismatch: {_leftColumn.DataType} and {_rightColumn.DataType}");
    }

    return new SearchedCaseExpression(createCaseExpression(), _thenColumn);
  }

  /// <summary>
  /// Each comparison operator maps to a two-column condition when a right column is set, and
  /// otherwise to a one-column condition built from the left side alone; Is and IsNot ignore any
  /// right column.
  /// </summary>
  private ICaseExpression createCaseExpression()
  {
    ICaseExpression? caseExpression = null;
    switch (_operator)
    {
      // NotEqual, like any operator not listed, leaves caseExpression null and so ends in the
      // exception below.
      case Operator.NotEqual:
        break;
      case Operator.Equal:
        // The ! on _leftColumn holds because Build rejects a null left column before calling this
        // method.
        caseExpression = _rightColumn != null 
          ? new CaseColumnEqualsColumnCondition(_leftColumn!, _rightColumn) 
          : new CaseColumnEqualsCondition(_leftColumn!);
        break;
      case Operator.GreaterThan:
        caseExpression = _rightColumn != null 
          ? new CaseColumnGreaterThanColumnCondition(_leftColumn!, _rightColumn) 
          : new CaseColumnGreaterThanCondition(_leftColumn!);
        break;
      case Operator.GreaterThanEqual:
        caseExpression = _rightColumn != null
          ? new CaseColumnGreaterThanEqualsColumnCondition(_leftColumn!, _rightColumn)
          : new CaseColumnGreaterThanEqualsCondition(_leftColumn!);
        break;
      case Operator.LessThan:
        caseExpression = _rightColumn != null
          ? new CaseColumnLessThanColumnCondition(_leftColumn!, _rightColumn)
          : new CaseColumnLessThanCondition(_leftColumn!);
        break;
      case Operator.LessThanEqual:
        caseExpression = _rightColumn != null
          ? new CaseColumnLessThanEqualsColumnCondition(_leftColumn!, _rightColumn)
          : new CaseColumnLessThanEqualsCondition(_leftColumn!);
        break;
      case Operator.Is:
        caseExpression = new CaseColumnIsNullCondition(_leftColumn!);
        break;
      case Operator.IsNot:
        caseExpression = new CaseColumnIsNotNullCondition(_leftColumn!);
        break;
      default:
        break;
    }

    if (caseExpression == null)
    {
      throw new QueryBuildingException(
        "The configured SearchedCaseExpression cannot be created.");      
    }

    return caseExpression;
  }
}
