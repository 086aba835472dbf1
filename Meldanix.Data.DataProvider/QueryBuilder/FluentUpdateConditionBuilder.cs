/*
 * Holds the left-hand column and the operation of one SET assignment, then passes them to the
 * matching add method on an UpdateBuilder once the right-hand side is known. Callers create it
 * with the column, optionally call AddOperationType, then call one Build overload: with a second
 * column, with a constant, or with no value. Each overload accepts only some operations and throws
 * NotSupportedException for the others.
 */
using System;
using Meldanix.Data.Query.Functions;

namespace Meldanix.Data.DataProvider.QueryBuilder
{
    internal sealed class FluentUpdateConditionBuilder
    {
        private DatabaseColumn _leftColumn;
        /// <summary>
        /// Keeps the enum's zero value until AddOperationType is called.
        /// </summary>
        private ColumnOperationType _columnOperationType;

        internal FluentUpdateConditionBuilder(DatabaseColumn column)
        {
            _leftColumn = column;
        }

        internal void AddOperationType(ColumnOperationType op)
        {
            _columnOperationType = op;
        }

        internal void Build(DatabaseColumn rightColumn, UpdateBuilder builder)
        {
            // Only Choose may pair two columns; the right column is then passed to
            // AddEqualsCondition as the assigned value.
            if (_columnOperationType == ColumnOperationType.Choose)
                builder.AddEqualsCondition(_leftColumn, rightColumn);
            else
                throw new NotSupportedException("The Choose operation is the only supported operation referencing two columns in the SET clause.");
        }

        internal void Build(object constantValue, UpdateBuilder builder)
        {
            switch (_columnOperationType)
            {
                // Each bitwise operation goes to its own flag method: the compliment clears, Xor
                // masks and Or sets the bits given in constantValue.
                case ColumnOperationType.BitwiseCompliment:
                    builder.AddClearFlagCondition(_leftColumn, constantValue);
                    break;
                case ColumnOperationType.BitwiseXor:
                    builder.AddMaskCondition(_leftColumn, constantValue);
                    break;
                case ColumnOperationType.BitwiseOr:
                    builder.AddSetFlagCondition(_leftColumn, constantValue);
                    break;
                case ColumnOperationType.None:
                    ((DataUpdateBuilder)builder).AddEqualsCondition(_leftColumn, constantValue);
                    break;
                case ColumnOperationType.Increment:
                    builder.AddEqualsThisColumnPlusCondition(_leftColumn, constantValue);
                    break;
                case ColumnOperationType.Decrement:
                    builder.AddEqualsThisColumnMinusCondition(_leftColumn, constantValue);
                    break;
                case ColumnOperationType.Choose:
                    throw new NotSupportedException("The Choose operation can only be used with Column = Column assignment in the SET clause.");

            }
        }

        internal void Build(UpdateBuilder builder)
        {
            switch (_columnOperationType)
            {
                // No right-hand value is passed, so only the UpdateBuilder overloads that take
                // just the column are used.
                case ColumnOperationType.None:
                    builder.AddEqualsCondition(_leftColumn);
                    break;
                case ColumnOperationType.Increment:
                    builder.AddEqualsThisColumnPlusCondition(_leftColumn);
                    break;
                case ColumnOperationType.Decrement:
                    builder.AddEqualsThisColumnMinusCondition(_leftColumn);
                    break;
                default:
                    throw new NotSupportedException("Operations that support Column and Dynamic values in the SET clause are: None, Increment, and Decrement.");
            }
        }
    }
}
