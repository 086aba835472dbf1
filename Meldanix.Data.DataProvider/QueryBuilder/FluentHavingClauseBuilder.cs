/*
 * Turns one column and one comparison operator into a HAVING condition on a HavingClauseBuilder.
 * The column is fixed at construction and the operator is set afterwards through AddOperator. One
 * of the two Build overloads then forwards both to the matching HavingClauseBuilder method, so
 * AddOperator must be called before Build.
 */
using System;

namespace Meldanix.Data.DataProvider.QueryBuilder
{
    internal class FluentHavingClauseBuilder
    {
        private DatabaseColumn _column;
        /// <summary>
        /// Set only by AddOperator. Build reads it to pick which HavingClauseBuilder method to
        /// call, so a later AddOperator replaces the earlier choice.
        /// </summary>
        private Operator _operator;

        public FluentHavingClauseBuilder(DatabaseColumn column)
        {
            _column = column;
        }

        internal void AddOperator(Operator op)
        {
            _operator = op;
        }

        /// <summary>
        /// Compares the column against a supplied value: each of the six operators maps to the
        /// value method of the same comparison. For example, GreaterThan with value 5 calls
        /// AddGreaterThanValueCondition(column, 5).
        /// </summary>
        internal void Build(HavingClauseBuilder havingBuilder, object value)
        {
            switch (_operator)
            {
                case Operator.Equal:
                    havingBuilder.AddEqualsValueCondition(_column, value);
                    break;
                case Operator.NotEqual:
                    havingBuilder.AddNotEqualsValueCondition(_column, value);
                    break;
                case Operator.GreaterThan:
                    havingBuilder.AddGreaterThanValueCondition(_column, value);
                    break;
                case Operator.GreaterThanEqual:
                    havingBuilder.AddGreaterThanEqualValueCondition(_column, value);
                    break;
                case Operator.LessThan:
                    havingBuilder.AddLessThanValueCondition(_column, value);
                    break;
                case Operator.LessThanEqual:
                    havingBuilder.AddLessThanEqualValueCondition(_column, value);
                    break;
                // An operator value outside the six comparisons ends the build with
                // InvalidOperationException instead of adding nothing.
                default:
                    throw new InvalidOperationException("Invalid operator in HAVING clause");
            }
        }

        /// <summary>
        /// Overload without a value: the same six operators map to the column-only Add*Condition
        /// methods, and any other operator throws the same exception.
        /// </summary>
        internal void Build(HavingClauseBuilder havingBuilder)
        {
            switch (_operator)
            {
                case Operator.Equal:
                    havingBuilder.AddEqualsCondition(_column);
                    break;
                case Operator.NotEqual:
                    havingBuilder.AddNotEqualsCondition(_column);
                    break;
                case Operator.GreaterThan:
                    havingBuilder.AddGreaterThanCondition(_column);
                    break;
                case Operator.GreaterThanEqual:
                    havingBuilder.AddGreaterThanEqualCondition(_column);
                    break;
                case Operator.LessThan:
                    havingBuilder.AddLessThanCondition(_column);
                    break;
                case Operator.LessThanEqual:
                    havingBuilder.AddLessThanEqualCondition(_column);
                    break;
                default:
                    throw new InvalidOperationException("Invalid operator in HAVING clause");
            }
        }
    }
}
