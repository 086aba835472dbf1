/*
 * Drives a fluent grammar for a searched CASE statement. One object implements every step
 * interface and returns itself typed as the next step, so callers can only chain calls in a valid
 * order. The order runs WHEN left side, operator, right side, THEN value, and then either another
 * WHEN, an ELSE value followed by End, or End directly. Parts of the current branch go into a
 * FluentSearchedCaseExpressionBuilder. When the THEN value arrives, that branch is built, appended
 * to a SearchedCaseBuilder, and the fluent builder is replaced for the next branch. Constants
 * become literal columns through LiteralColumn<T>.Create, so columns and constants reach the
 * builders in the same form.
 */
using System;

using Meldanix.Types;

namespace Meldanix.Data.Query.Expressions;

/// <summary>
/// Each interface is one grammar state; the explicit implementations decide which state the
/// returned this is seen as, for example ICaseWhenLHS exposes only the operators.
/// </summary>
internal sealed class SearchedCaseAPI :
  ISearchedCaseAPI, 
  ISearchedCase,
  ICaseStatement,
  ICaseWhenLHS,
  ICaseWhenOperator,
  ICaseWhenRHS,
  ISearchedThen,
  ISearchedThenValue,
  ICaseElse,
  ICaseElseValue,
  ICaseEndSearch,
  ICaseWhen,
  INullCheck
{
  /// <summary>
  /// Both builders start empty; a CASE with no completed THEN has nothing to build yet.
  /// </summary>
  internal SearchedCaseAPI()
  {
    _fluentExpressionBuilder = new FluentSearchedCaseExpressionBuilder();
    _searchedCaseBuilder = new SearchedCaseBuilder();
  }

  /// <summary>
  /// Builds on every read from the branches collected so far, so reading it before any THEN value
  /// throws from SearchedCaseBuilder.Build.
  /// </summary>
  internal SearchedCaseStatement CaseStatement => _searchedCaseBuilder.Build();

  ICaseWhenLHS ISearchedCase.Column(DatabaseColumn column)
  {
    Guard.VerifyArgumentNotNull(column);
    _fluentExpressionBuilder.SetLeftColumn(column);
    return this;
  }

  ICaseWhenRHS ICaseWhenOperator.Column(DatabaseColumn column)
  {
    Guard.VerifyArgumentNotNull(column);
    _fluentExpressionBuilder.SetRightColumn(column);
    return this;
  }

  /// <summary>
  /// Supplying THEN completes the branch: Build runs here, so a missing operator or a type mismatch
  /// in this WHEN surfaces at this call, not at End.
  /// </summary>
  ISearchedThenValue ISearchedThen.Column(DatabaseColumn column)
  {
    Guard.VerifyArgumentNotNull(column);
    _fluentExpressionBuilder.SetThen(column);
    _searchedCaseBuilder.AddCaseExpression(_fluentExpressionBuilder.Build());
    // A fresh builder keeps the next WHEN from inheriting this branch's left side, operator or
    // right side.
    _fluentExpressionBuilder = new FluentSearchedCaseExpressionBuilder();
    return this;
  }

  ICaseWhenOperator ICaseWhenLHS.Equals
  {
    get
    {
      setOperator(Operator.Equal);
      return this;
    }
  }

  /// <summary>
  /// Then only changes the returned state; nothing is recorded.
  /// </summary>
  ISearchedThen ICaseWhenRHS.Then => this;

  ICaseWhen ISearchedThenValue.When => this;

  ICaseElse ISearchedThenValue.Else => this;

  ICaseEndSearch ICaseElseValue.End => this;

  ICaseWhenOperator ICaseWhenLHS.GreaterThan
  {
    get
    {
      setOperator(Operator.GreaterThan);
      return this;
    }
  }

  ICaseWhenOperator ICaseWhenLHS.LessThan
  {
    get
    {
      setOperator(Operator.LessThan);
      return this;
    }
  }

  ICaseWhenOperator ICaseWhenLHS.GreaterThanEquals
  {
    get
    {
      setOperator(Operator.GreaterThanEqual);
      return this;
    }
  }

  ICaseWhenOperator ICaseWhenLHS.LessThanEquals
  {
    get
    {
      setOperator(Operator.LessThanEqual);
      return this;
    }
  }

  INullCheck ICaseWhenLHS.Is
  {
    get
    {
      setOperator(Operator.Is);
      return this;
    }
  }

  /// <summary>
  /// Null sets no right column; with the operator already set to Is, the branch becomes a
  /// CaseColumnIsNullCondition on the left side alone.
  /// </summary>
  ICaseWhenRHS INullCheck.Null => this;

  /// <summary>
  /// Value leaves the right column unset, so the operator is built as its one-column condition,
  /// e.g. Equals then Value yields CaseColumnEqualsCondition on the left column only.
  /// </summary>
  ICaseWhenRHS ICaseWhenOperator.Value => this;

  /// <summary>
  /// Value here stores a literal holding null as the THEN result and completes the branch the same
  /// way a constant does.
  /// </summary>
  ISearchedThenValue ISearchedThen.Value
  {
    get
    {
      setThen<object?>(null);
      return this;
    }
  }

  /// <summary>
  /// Stores a literal holding null as the ELSE result.
  /// </summary>
  ICaseElseValue ICaseElse.Value
  {
    get
    {
      setElse<object?>(null);
      return this;
    }
  }

  ICaseEndSearch ISearchedThenValue.End => this;

  INullCheck ICaseWhenLHS.IsNot
  {
    get
    {
      setOperator(Operator.IsNot);
      return this;
    }
  }

  ICaseWhenLHS ICaseWhen.Column(DatabaseColumn column)
  {
    Guard.VerifyArgumentNotNull(column);
    _fluentExpressionBuilder.SetLeftColumn(column);
    return this;
  }

  /// <summary>
  /// Unlike the other Column overloads, this one stores its argument without passing it through
  /// Guard.VerifyArgumentNotNull.
  /// </summary>
  ICaseElseValue ICaseElse.Column(DatabaseColumn column)
  {
    _searchedCaseBuilder.SetElseColumn(column);
    return this;
  }

  ISearchedThenValue ISearchedThen.ConstantValue(int value)
  {
    setThen(value);
    return this;
  }

  ISearchedThenValue ISearchedThen.ConstantValue(long value)
  {
    setThen(value);
    return this;
  }

  ISearchedThenValue ISearchedThen.ConstantValue(short value)
  {
    setThen(value);
    return this;
  }

  ISearchedThenValue ISearchedThen.ConstantValue(ushort value)
  {
    setThen(value);
    return this;
  }

  ISearchedThenValue ISearchedThen.ConstantValue(uint value)
  {
    setThen(value);
    return this;
  }

  ISearchedThenValue ISearchedThen.ConstantValue(ulong value)
  {
    setThen(value);
    return this;
  }

  ISearchedThenValue ISearchedThen.ConstantValue(decimal value)
  {
    setThen(value);
    return this;
  }

  ISearchedThenValue ISearchedThen.ConstantValue(double value)
  {
    setThen(value);
    return this;
  }

  ISearchedThenValue ISearchedThen.ConstantValue(DateTime value)
  {
    setThen(value);
    return this;
  }

  ISearchedThenValue ISearchedThen.ConstantValue(DateTimeOffset value)
  {
    setThen(value);
    return this;
  }

  /// <summary>
  /// string and Enum are the only reference types among the ConstantValue overloads, and only those
  /// overloads pass their value through Guard.VerifyArgumentNotNull.
  /// </summary>
  ISearchedThenValue ISearchedThen.ConstantValue(string value)
  {
    Guard.VerifyArgumentNotNull(value);
    setThen(value);
    return this;
  }

  ISearchedThenValue ISearchedThen.ConstantValue(char value)
  {
    setThen(value);
    return this;
  }

  ISearchedThenValue ISearchedThen.ConstantValue(bool value)
  {
    setThen(value);
    return this;
  }

  ICaseElseValue ICaseElse.ConstantValue(int value)
  {
    setElse(value);
    return this;
  }

  ICaseElseValue ICaseElse.ConstantValue(long value)
  {
    setElse(value);
    return this;
  }

  ICaseElseValue ICaseElse.ConstantValue(short value)
  {
    setElse(value);
    return this;
  }

  ICaseElseValue ICaseElse.ConstantValue(ushort value)
  {
    setElse(value);
    return this;
  }

  ICaseElseValue ICaseElse.ConstantValue(uint value)
  {
    setElse(value);
    return this;
  }

  ICaseElseValue ICaseElse.ConstantValue(ulong value)
  {
    setElse(value);
    return this;
  }

  ICaseElseValue ICaseElse.ConstantValue(decimal value)
  {
    setElse(value);
    return this;
  }

  ICaseElseValue ICaseElse.ConstantValue(double value)
  {
    setElse(value);
    return this;
  }

  ICaseElseValue ICaseElse.ConstantValue(DateTime value)
  {
    setElse(value);
    return this;
  }

  ICaseElseValue ICaseElse.ConstantValue(DateTimeOffset value)
  {
    setElse(value);
    return this;
  }

  ICaseElseValue ICaseElse.ConstantValue(string value)
  {
    Guard.VerifyArgumentNotNull(value);
    setElse(value);
    return this;
  }

  ICaseElseValue ICaseElse.ConstantValue(char value)
  {
    setElse(value);
    return this;
  }

  ICaseElseValue ICaseElse.ConstantValue(bool value)
  {
    setElse(value);
    return this;
  }

  /// <summary>
  /// A constant can stand on the left side of a WHEN; trace: ConstantValue(5).GreaterThan.Column(c)
  /// makes literal 5 the left column and c the right, and their DataType values are compared once
  /// THEN completes the branch.
  /// </summary>
  ICaseWhenLHS ICaseWhen.ConstantValue(int value)
  {
    setLeftColumn(value);
    return this;
  }

  ICaseWhenLHS ICaseWhen.ConstantValue(long value)
  {
    setLeftColumn(value);
    return this;
  }

  ICaseWhenLHS ICaseWhen.ConstantValue(short value)
  {
    setLeftColumn(value);
    return this;
  }

  ICaseWhenLHS ICaseWhen.ConstantValue(ushort value)
  {
    setLeftColumn(value);
    return this;
  }

  ICaseWhenLHS ICaseWhen.ConstantValue(uint value)
  {
    setLeftColumn(value);
    return this;
  }

  ICaseWhenLHS ICaseWhen.ConstantValue(ulong value)
  {
    setLeftColumn(value);
    return this;
  }

  ICaseWhenLHS ICaseWhen.ConstantValue(decimal value)
  {
    setLeftColumn(value);
    return this;
  }

  ICaseWhenLHS ICaseWhen.ConstantValue(double value)
  {
    setLeftColumn(value);
    return this;
  }

  ICaseWhenLHS ICaseWhen.ConstantValue(DateTime value)
  {
    setLeftColumn(value);
    return this;
  }

  ICaseWhenLHS ICaseWhen.ConstantValue(DateTimeOffset value)
  {
    setLeftColumn(value);
    return this;
  }

  ICaseWhenLHS ICaseWhen.ConstantValue(string value)
  {
    Guard.VerifyArgumentNotNull(value);
    setLeftColumn(value);
    return this;
  }

  ICaseWhenLHS ICaseWhen.ConstantValue(char value)
  {
    setLeftColumn(value);
    return this;
  }

  ICaseWhenLHS ICaseWhen.ConstantValue(bool value)
  {
    setLeftColumn(value);
    return this;
  }

  /// <summary>
  /// The right side of a comparison; its DataType must match the left side or completing the branch
  /// throws ArgumentException.
  /// </summary>
  ICaseWhenRHS ICaseWhenOperator.ConstantValue(int value)
  {
    setRightColumn(value);
    return this;
  }

  ICaseWhenRHS ICaseWhenOperator.ConstantValue(long value)
  {
    setRightColumn(value);
    return this;
  }

  ICaseWhenRHS ICaseWhenOperator.ConstantValue(short value)
  {
    setRightColumn(value);
    return this;
  }

  ICaseWhenRHS ICaseWhenOperator.ConstantValue(ushort value)
  {
    setRightColumn(value);
    return this;
  }

  ICaseWhenRHS ICaseWhenOperator.ConstantValue(uint value)
  {
    setRightColumn(value);
    return this;
  }

  ICaseWhenRHS ICaseWhenOperator.ConstantValue(ulong value)
  {
    setRightColumn(value);
    return this;
  }

  ICaseWhenRHS ICaseWhenOperator.ConstantValue(decimal value)
  {
    setRightColumn(value);
    return this;
  }

  ICaseWhenRHS ICaseWhenOperator.ConstantValue(double value)
  {
    setRightColumn(value);
    return this;
  }

  ICaseWhenRHS ICaseWhenOperator.ConstantValue(DateTime value)
  {
    setRightColumn(value);
    return this;
  }

  ICaseWhenRHS ICaseWhenOperator.ConstantValue(DateTimeOffset value)
  {
    setRightColumn(value);
    return this;
  }

  ICaseWhenRHS ICaseWhenOperator.ConstantValue(string value)
  {
    Guard.VerifyArgumentNotNull(value);
    setRightColumn(value);
    return this;
  }

  ICaseWhenRHS ICaseWhenOperator.ConstantValue(char value)
  {
    setRightColumn(value);
    return this;
  }

  ICaseWhenRHS ICaseWhenOperator.ConstantValue(bool value)
  {
    setRightColumn(value);
    return this;
  }

  ICaseWhenRHS ICaseWhenOperator.ConstantValue(Enum value)
  {
    Guard.VerifyArgumentNotNull(value);
    setRightColumn(value);
    return this;
  }

  ISearchedThenValue ISearchedThen.ConstantValue(Enum value)
  {
    Guard.VerifyArgumentNotNull(value);
    setThen(value);
    return this;
  }

  ICaseElseValue ICaseElse.ConstantValue(Enum value)
  {
    Guard.VerifyArgumentNotNull(value);
    setElse(value);
    return this;
  }

  ICaseWhenLHS ICaseWhen.ConstantValue(Enum value)
  {
    Guard.VerifyArgumentNotNull(value);
    setLeftColumn(value);
    return this;
  }

  ICaseWhenRHS ICaseWhenOperator.ConstantValue(float value)
  {
    setRightColumn(value);
    return this;
  }

  ISearchedThenValue ISearchedThen.ConstantValue(float value)
  {
    setThen(value);
    return this;
  }

  ICaseElseValue ICaseElse.ConstantValue(float value)
  {
    setElse(value);
    return this;
  }

  ICaseWhenLHS ICaseWhen.ConstantValue(float value)
  {
    setLeftColumn(value);
    return this;
  }

  /// <summary>
  /// T is taken from the calling overload, so e.g. a decimal constant becomes a
  /// LiteralColumn&lt;decimal&gt;.
  /// </summary>
  private void setLeftColumn<T>(T value)
  {
    _fluentExpressionBuilder.SetLeftColumn(LiteralColumn<T>.Create(value));
  }

  private void setRightColumn<T>(T value)
  {
    _fluentExpressionBuilder.SetRightColumn(LiteralColumn<T>.Create(value));
  }

  /// <summary>
  /// Every constant THEN goes through here, so it must repeat the build, append and reset steps of
  /// ISearchedThen.Column.
  /// </summary>
  private void setThen<T>(T value)
  {
    _fluentExpressionBuilder.SetThen(LiteralColumn<T>.Create(value));
    _searchedCaseBuilder.AddCaseExpression(_fluentExpressionBuilder.Build());
    _fluentExpressionBuilder = new FluentSearchedCaseExpressionBuilder();
  }

  /// <summary>
  /// ELSE is stored on the statement builder rather than the branch builder, and a later ELSE
  /// replaces an earlier one.
  /// </summary>
  private void setElse<T>(T value)
  {
    _searchedCaseBuilder.SetElseColumn(LiteralColumn<T>.Create(value));
  }

  private void setOperator(Operator dataOperator)
  {
    _fluentExpressionBuilder.SetOperator(dataOperator);
  }

  /// <summary>
  /// Replaced after each completed branch, so it only ever holds the branch being written.
  /// </summary>
  private FluentSearchedCaseExpressionBuilder _fluentExpressionBuilder;
  /// <summary>
  /// Lives for the whole statement and gathers every completed branch plus the ELSE column.
  /// </summary>
  private SearchedCaseBuilder _searchedCaseBuilder;
}
