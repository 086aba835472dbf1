/*
 * Collects one where-clause condition step by step (a left column, an operator and at most one
 * right-hand argument) and turns it into a single call on a WhereClauseBuilder. The right-hand
 * argument can be a column, a constant, an in-list, a null-or-empty flag or a subquery with queued
 * constants. Setters return the same instance so calls can be chained. BuildWithConditionArgument
 * is the entry point: it chooses a Build overload from whichever argument was set. AddSubQuery
 * must run before SetValue or SetValues for their arguments to go into the subquery queue instead
 * of the plain value fields.
 */
using System.Collections.Generic;

namespace Meldanix.Data.DataProvider.QueryBuilder
{
    internal sealed class FluentWhereItemBuilder
    {
        /// <summary>
        /// Holds the enum default until AddOperator runs, so every Build switch reads whatever was
        /// last assigned here.
        /// </summary>
        private Operator _operator;
        private object _valueArgument;
        private InClauseList _inclauseArgument;
        private DatabaseColumn _leftColumn;
        private DatabaseColumn _rightColumn;
        private bool _caseInsensitive;
        private bool _isNullOrEmpty;
        /// <summary>
        /// Created only by AddSubQuery and null before that, which is why SetValue and SetValues
        /// touch it only when _subQueryBuilder is set.
        /// </summary>
        private Queue<object> _argmentsToQuery; //using these to guarantee the order that they are added to SqlParam array
        private ISubQueryBuilder _subQueryBuilder;

        /// <summary>
        /// Sets the left-hand column that every Build overload passes to the WhereClauseBuilder,
        /// except the Exists and NotExists subquery cases.
        /// </summary>
        internal FluentWhereItemBuilder(DatabaseColumn column)
        {
            _leftColumn = column;
        }

        /// <summary>
        /// Leaves _leftColumn null, so Build calls made from this instance pass a null left column.
        /// </summary>
        public FluentWhereItemBuilder()
        {
            
        }

        internal void AddOperator(Operator op)
        {
            _operator = op;
        }

        /// <summary>
        /// With a subquery attached, each call enqueues its argument, so several values keep their
        /// call order. Otherwise only the first non-null value is kept and later calls are silently
        /// ignored: SetValue(1).SetValue(2) leaves 1. Passing null leaves the field empty, so a
        /// later call can still fill it.
        /// </summary>
        internal FluentWhereItemBuilder SetValue(object valueArgument)
        {
            if (_subQueryBuilder != null)
            {
                _argmentsToQuery.Enqueue(valueArgument);
            }
            else if (_valueArgument == null)
            {
                _valueArgument = valueArgument;
            }
            return this;
        }

        /// <summary>
        /// Follows the same rules as SetValue: the list is queued for the subquery if one is
        /// attached, and otherwise only the first non-null list is kept.
        /// </summary>
        internal FluentWhereItemBuilder SetValues(InClauseList valueArgument)
        {
            if (_subQueryBuilder != null)
            {
                _argmentsToQuery.Enqueue(valueArgument);
            }
            else if (_inclauseArgument == null)
            {
                _inclauseArgument = valueArgument;
            }
            return this;
        }

        /// <summary>
        /// Unlike SetValue, this overwrites any column set earlier.
        /// </summary>
        internal FluentWhereItemBuilder SetRightColumn(DatabaseColumn rightColumn)
        {
            _rightColumn = rightColumn;
            return this;
        }

        internal FluentWhereItemBuilder SetIsCaseInsensitive()
        {
            _caseInsensitive = true;
            return this;
        }

        /// <summary>
        /// The flag is read only when no column, list or value argument is present. If any of those
        /// is set, the flag is ignored.
        /// </summary>
        internal FluentWhereItemBuilder SetIsNullOrEmpty()
        {
            _isNullOrEmpty = true;
            return this;
        }

        /// <summary>
        /// Throws only when the flag is true and the operator is outside Equal, NotEqual, Like and
        /// NotLike. A false flag passes for every operator, and a true flag with any other
        /// operator, In included, throws before the builder is called.
        /// </summary>
        private void validateCaseInsensitive(bool isCaseInsensitive)
        {
            if (isCaseInsensitive && 
                _operator != Operator.Equal && 
                _operator != Operator.Like &&
                _operator != Operator.NotEqual &&
                _operator != Operator.NotLike)
            {
                throw new QueryBuildingException(
                    "CaseInsensitive option can only be set with operators: Equal, NotEqual, Like, and NotLike");
            }
        }

        /// <summary>
        /// Replaces any earlier subquery and starts a fresh queue, so constants queued before a
        /// second call are discarded.
        /// </summary>
        internal void AddSubQuery(ISubQueryBuilder selectBuilder)
        {
            _subQueryBuilder = selectBuilder;
            _argmentsToQuery = new Queue<object>();
        }

        /// <summary>
        /// Compares two columns. Operators without a case here, such as Like or In, add no
        /// condition and throw nothing.
        /// </summary>
        internal void Build(DatabaseColumn rightColumn, WhereClauseBuilder builder, bool isCaseInsensitive)
        {
            validateCaseInsensitive(isCaseInsensitive);

            switch (_operator)
            {
                case Operator.Equal:
                    builder.AddEqualsColumnCondition(_leftColumn, rightColumn, isCaseInsensitive);
                    break;
                case Operator.NotEqual:
                    builder.AddNotEqualsColumnCondition(_leftColumn, rightColumn, isCaseInsensitive);
                    break;
                case Operator.LessThan:
                    builder.AddLessThanColumnCondition(_leftColumn, rightColumn);
                    break;
                case Operator.GreaterThan:
                    builder.AddGreaterThanColumnCondition(_leftColumn, rightColumn);
                    break;
                case Operator.LessThanEqual:
                    builder.AddLessThanOrEqualsColumnCondition(_leftColumn, rightColumn);
                    break;
                case Operator.GreaterThanEqual:
                    builder.AddGreaterThanOrEqualsColumnCondition(_leftColumn, rightColumn);
                    break;
                case Operator.HasFlagSet:
                    builder.AddHasFlagSetColumnCondition(_leftColumn, rightColumn);
                    break;
                case Operator.FlagNotSet:
                    builder.AddFlagNotSetColumnCondition(_leftColumn, rightColumn);
                    break;
            }
        }

        /// <summary>
        /// Compares the column with a constant. Unlike the column overload, an unhandled operator
        /// throws. GetType in the message is safe on this path because BuildWithConditionArgument
        /// calls this only with a non-null value.
        /// </summary>
        internal void Build(object constantValue, WhereClauseBuilder builder, bool isCaseInsensitive)
        {
            validateCaseInsensitive(isCaseInsensitive);

            switch (_operator)
            {
                case Operator.Equal:
                    builder.AddEqualsValueCondition(_leftColumn, constantValue, isCaseInsensitive);
                    break;
                case Operator.NotEqual:
                    builder.AddNotEqualsValueCondition(_leftColumn, constantValue, isCaseInsensitive);
                    break;
                case Operator.LessThan:
                    builder.AddLessThanValueCondition(_leftColumn, constantValue);
                    break;
                case Operator.GreaterThan:
                    builder.AddGreaterThanValueCondition(_leftColumn, constantValue);
                    break;
                case Operator.LessThanEqual:
                    builder.AddLessThanOrEqualsValueCondition(_leftColumn, constantValue);
                    break;
                case Operator.GreaterThanEqual:
                    builder.AddGreaterThanOrEqualsValueCondition(_leftColumn, constantValue);
                    break;
                case Operator.Like:
                    builder.AddLikeValueCondition(_leftColumn, constantValue, isCaseInsensitive);
                    break;
                case Operator.NotLike:
                    builder.AddNotLikeValueCondition(_leftColumn, constantValue, isCaseInsensitive);
                    break;
                case Operator.HasFlagSet:
                    builder.AddHasFlagSetValueCondition(_leftColumn, constantValue);
                    break;
                case Operator.FlagNotSet:
                    builder.AddFlagNotSetValueCondition(_leftColumn, constantValue);
                    break;
                //When building 'IsNull', 'Is' with a value should throw an exception
                default:
                    throw new QueryBuildingException(string.Format("Invalid combination of operator '{0}' and " +
                                                                   "argument '{1}'.",
                        _operator, constantValue.GetType()));
            }
        }

        /// <summary>
        /// Skips the case-insensitive check. Exists and NotExists take only the subquery, while In
        /// and NotIn also pass the left column; any other operator adds nothing.
        /// </summary>
        internal void Build(ISubQueryBuilder selectBuilder, WhereClauseBuilder builder)
        {
            switch(_operator)
            {
                case Operator.In:
                    builder.AddInQueryCondition(_leftColumn, selectBuilder);
                    break;
                case Operator.NotIn:
                    builder.AddNotInQueryCondition(_leftColumn, selectBuilder);
                    break;
                case Operator.Exists:
                    builder.AddExistsQueryCondition(selectBuilder);
                    break;
                case Operator.NotExists:
                    builder.AddNotExistsQueryCondition(selectBuilder);
                    break;
            }
        }

        /// <summary>
        /// Only In and NotIn produce a condition; any other operator is dropped silently once
        /// validation passes.
        /// </summary>
        internal void Build(InClauseList values, WhereClauseBuilder builder, bool isCaseInsensitive)
        {
            validateCaseInsensitive(isCaseInsensitive);

            switch (_operator)
            {
                case Operator.In:
                    builder.AddInValuesCondition(_leftColumn, values, isCaseInsensitive);
                    break;
                case Operator.NotIn:
                    builder.AddNotInValuesCondition(_leftColumn, values, isCaseInsensitive);
                    break;
            }
        }

        /// <summary>
        /// Maps Is to a null-or-empty test and IsNot to its negation. Other operators add nothing,
        /// and the case-insensitive flag is not checked here.
        /// </summary>
        internal void BuildIsNullOrEmpty(WhereClauseBuilder builder)
        {
            switch (_operator)
            {
                case Operator.Is:
                    builder.AddIsNullOrEmptyCondition(_leftColumn);
                    break;
                case Operator.IsNot:
                    builder.AddIsNotNullOrEmptyCondition(_leftColumn);
                    break;
            }
        }

        /// <summary>
        /// Used when no right-hand argument was stored. A subquery takes priority over the operator
        /// switch below. Validation still runs first, so a case-insensitive In with a subquery
        /// throws.
        /// </summary>
        internal void Build(WhereClauseBuilder builder, bool isCaseInsensitive)
        {
            validateCaseInsensitive(isCaseInsensitive);

            if (_subQueryBuilder != null)
            {
                // Hands the queued constants to the subquery copy in the order SetValue and
                // SetValues queued them, then routes the copy through the subquery overload.
                var finalSubQuery = _subQueryBuilder.CopyWithConstantValues(_argmentsToQuery);
                Build(finalSubQuery, builder);
                return;
            }
            // Each operator adds a condition on the left column alone; nothing here supplies a
            // right-hand value.
            switch (_operator)
            {
                case Operator.Equal:
                    builder.AddEqualsCondition(_leftColumn, isCaseInsensitive);
                    break;
                case Operator.NotEqual:
                    builder.AddNotEqualsCondition(_leftColumn, isCaseInsensitive);
                    break;
                case Operator.LessThan:
                    builder.AddLessThanCondition(_leftColumn);
                    break;
                case Operator.GreaterThan:
                    builder.AddGreaterThanCondition(_leftColumn);
                    break;
                case Operator.LessThanEqual:
                    builder.AddLessThanOrEqualsCondition(_leftColumn);
                    break;
                case Operator.GreaterThanEqual:
                    builder.AddGreaterThanOrEqualsCondition(_leftColumn);
                    break;
                case Operator.Like:
                    builder.AddLikeCondition(_leftColumn, isCaseInsensitive);
                    break;
                case Operator.NotLike:
                    builder.AddNotLikeCondition(_leftColumn, isCaseInsensitive);
                    break;
                case Operator.In:
                    builder.AddInCondition(_leftColumn, isCaseInsensitive);
                    break;
                case Operator.NotIn:
                    builder.AddNotInCondition(_leftColumn, isCaseInsensitive);
                    break;
                case Operator.HasFlagSet:
                    builder.AddHasFlagSetCondition(_leftColumn);
                    break;
                case Operator.FlagNotSet:
                    builder.AddFlagNotSetCondition(_leftColumn);
                    break;
                case Operator.Is:
                    builder.AddIsNullCondition(_leftColumn);
                    break;
                case Operator.IsNot:
                    builder.AddIsNotNullCondition(_leftColumn);
                    break;
            }
        }

        /// <summary>
        /// Chooses one Build overload from the stored state, in priority order: right column, then
        /// in-list, then value, then the null-or-empty flag, then no argument (which also covers
        /// the subquery path).
        /// </summary>
        internal void BuildWithConditionArgument(WhereClauseBuilder builder)
        {
            //ValidateRightArugmentCount
            bool hasColumnArgument = _rightColumn != null;
            bool hasInclauseArgument = _inclauseArgument != null;
            bool hasValueArugment = _valueArgument != null;

            // Any two of the three stored arguments together are rejected. The null-or-empty flag
            // and a subquery are not part of this check, so either can coexist with a value, and
            // the value wins.
            if ((hasColumnArgument && hasInclauseArgument) ||
                (hasInclauseArgument && hasValueArugment) ||
                (hasColumnArgument && hasValueArugment)) //Invalid combo
            {
                throw new QueryBuildingException(
                    "Multiple right hand side arguments are provided to FluentWhereItemBuilder");
            }

            if (hasColumnArgument)
            {
                Build(_rightColumn, builder, _caseInsensitive);
            }
            else if (hasInclauseArgument) //special case
            {
                // Uses the in-list overload, so only In and NotIn yield a condition here.
                Build(_inclauseArgument, builder, _caseInsensitive);
            }
            else if (hasValueArugment)
            {
                // Uses the constant overload, which throws for operators it does not handle, such
                // as Is or In with a single value.
                Build(_valueArgument, builder, _caseInsensitive);
            }
            else if(_isNullOrEmpty)
            {
                // Reached only when the flag was set and no column, list or value was stored.
                BuildIsNullOrEmpty(builder);
            }
            else //No Arguments
            {
                // Also reached when a subquery was attached, because SetValue and SetValues then
                // queued their arguments and left the value fields null.
                Build(builder, _caseInsensitive);
            }
        }
    }
}
