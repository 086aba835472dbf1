using Meldanix.Data.DataProvider.DatabaseManagement;
using Meldanix.Types;

namespace Meldanix.Data.DataProvider.QueryBuilder
{
    /// <summary>
    /// Every class in this file is both an update condition and an update item. Each Accept checks
    /// the visitor with Guard and then dispatches to the Visit overload for its own type, so the
    /// SQL is produced by the visitor, not here.
    /// </summary>
    public sealed class SetColumnEqualsColumnCondition : IUpdateCondition, IUpdateItem
    {
        public IDatabaseColumn LeftColumn { get; }

        public IDatabaseColumn RightColumn { get; }

        /// <summary>
        /// Neither column is checked for null. Only the visitor argument of Accept is checked.
        /// </summary>
        public SetColumnEqualsColumnCondition(IDatabaseColumn leftColumn, IDatabaseColumn rightColumn)
        {
            LeftColumn = leftColumn;
            RightColumn = rightColumn;
        }

        public void Accept(IUpdateConditionVisitor visitor)
        {
            Guard.VerifyArgumentNotNull(visitor, nameof(visitor));
            visitor.Visit(this);
        }

        public void Accept(IUpdateItemVisitor visitor)
        {
            Guard.VerifyArgumentNotNull(visitor, nameof(visitor));
            visitor.Visit(this);
        }
    }

    /// <summary>
    /// Carries only a column and no value.
    /// </summary>
    public sealed class SetColumnEqualsCondition : IUpdateCondition, IUpdateItem
    {
        public IDatabaseColumn Column { get; }

        public SetColumnEqualsCondition(IDatabaseColumn databaseColumn)
        {
            Column = databaseColumn;
        }

        public void Accept(IUpdateConditionVisitor visitor)
        {
            Guard.VerifyArgumentNotNull(visitor, nameof(visitor));
            visitor.Visit(this);
        }

        public void Accept(IUpdateItemVisitor visitor)
        {
            Guard.VerifyArgumentNotNull(visitor, nameof(visitor));
            visitor.Visit(this);
        }
    }

    /// <summary>
    /// Value is stored as given, including null, and its type is not checked against the column.
    /// </summary>
    public sealed class SetColumnEqualsValueCondition : IUpdateCondition, IUpdateItem
    {
        public IDatabaseColumn Column { get; }

        public object Value { get; }

        public SetColumnEqualsValueCondition(IDatabaseColumn databaseColumn, object argumentValue)
        {
            Column = databaseColumn;
            Value = argumentValue;
        }

        public void Accept(IUpdateConditionVisitor visitor)
        {
            Guard.VerifyArgumentNotNull(visitor, nameof(visitor));
            visitor.Visit(this);
        }

        public void Accept(IUpdateItemVisitor visitor)
        {
            Guard.VerifyArgumentNotNull(visitor, nameof(visitor));
            visitor.Visit(this);
        }
    }

    /// <summary>
    /// Unlike ColumnEqualsThisColumnPlusValueCondition, this carries no operand, only the column.
    /// </summary>
    public sealed class ColumnEqualsThisColumnPlusCondition : IUpdateCondition, IUpdateItem
    {
        public IDatabaseColumn Column { get; }

        public ColumnEqualsThisColumnPlusCondition(IDatabaseColumn column)
        {
            Column = column;
        }

        public void Accept(IUpdateConditionVisitor visitor)
        {
            Guard.VerifyArgumentNotNull(visitor, nameof(visitor));
            visitor.Visit(this);
        }

        public void Accept(IUpdateItemVisitor visitor)
        {
            Guard.VerifyArgumentNotNull(visitor, nameof(visitor));
            visitor.Visit(this);
        }
    }

    /// <summary>
    /// Like the Plus variant above, this carries only the column.
    /// </summary>
    public sealed class ColumnEqualsThisColumnMinusCondition : IUpdateCondition, IUpdateItem
    {
        public IDatabaseColumn Column { get; }

        public ColumnEqualsThisColumnMinusCondition(IDatabaseColumn column)
        {
            Column = column;
        }

        public void Accept(IUpdateConditionVisitor visitor)
        {
            Guard.VerifyArgumentNotNull(visitor, nameof(visitor));
            visitor.Visit(this);
        }

        public void Accept(IUpdateItemVisitor visitor)
        {
            Guard.VerifyArgumentNotNull(visitor, nameof(visitor));
            visitor.Visit(this);
        }
    }

    /// <summary>
    /// This is the only class in this file that is not sealed.
    /// </summary>
    public class ColumnEqualsThisColumnPlusValueCondition : IUpdateCondition, IUpdateItem
    {
        public IDatabaseColumn Column { get; }

        public object Value { get; }

        public ColumnEqualsThisColumnPlusValueCondition(IDatabaseColumn column, object value)
        {
            Column = column;
            Value = value;
        }

        public void Accept(IUpdateConditionVisitor visitor)
        {
            Guard.VerifyArgumentNotNull(visitor, nameof(visitor));
            visitor.Visit(this);
        }

        public void Accept(IUpdateItemVisitor visitor)
        {
            Guard.VerifyArgumentNotNull(visitor, nameof(visitor));
            visitor.Visit(this);
        }
    }

    public sealed class ColumnEqualsThisColumnMinusValueCondition : IUpdateCondition, IUpdateItem
    {
        public IDatabaseColumn Column { get; }

        public object Value { get; }

        public ColumnEqualsThisColumnMinusValueCondition(IDatabaseColumn column, object value)
        {
            Column = column;
            Value = value;
        }

        public void Accept(IUpdateConditionVisitor visitor)
        {
            Guard.VerifyArgumentNotNull(visitor, nameof(visitor));
            visitor.Visit(this);
        }

        public void Accept(IUpdateItemVisitor visitor)
        {
            Guard.VerifyArgumentNotNull(visitor, nameof(visitor));
            visitor.Visit(this);
        }
    }

    /// <summary>
    /// Value is an untyped object, and its type is not checked against the column.
    /// </summary>
    public sealed class ColumnClearFlagCondition : IUpdateCondition, IUpdateItem
    {
        public IDatabaseColumn Column { get; }

        public object Value { get; }

        public ColumnClearFlagCondition(IDatabaseColumn column, object value)
        {
            Column = column;
            Value = value;
        }

        public void Accept(IUpdateConditionVisitor visitor)
        {
            Guard.VerifyArgumentNotNull(visitor, nameof(visitor));
            visitor.Visit(this);
        }

        public void Accept(IUpdateItemVisitor visitor)
        {
            Guard.VerifyArgumentNotNull(visitor, nameof(visitor));
            visitor.Visit(this);
        }
    }

    /// <summary>
    /// Value is stored as an untyped object with no check against the column type.
    /// </summary>
    public sealed class ColumnSetFlagValueCondition : IUpdateCondition, IUpdateItem
    {
        public IDatabaseColumn Column { get; }

        public object Value { get; }

        public ColumnSetFlagValueCondition(IDatabaseColumn column, object value)
        {
            Column = column;
            Value = value;
        }

        public void Accept(IUpdateConditionVisitor visitor)
        {
            Guard.VerifyArgumentNotNull(visitor, nameof(visitor));
            visitor.Visit(this);
        }

        public void Accept(IUpdateItemVisitor visitor)
        {
            Guard.VerifyArgumentNotNull(visitor, nameof(visitor));
            visitor.Visit(this);
        }
    }

    public sealed class ColumnMaskValueCondition : IUpdateCondition, IUpdateItem
    {
        public IDatabaseColumn Column { get; }

        public object Value { get; }

        /// <summary>
        /// The mask argument is exposed through Value.
        /// </summary>
        public ColumnMaskValueCondition(IDatabaseColumn column, object mask)
        {
            Column = column;
            Value = mask;
        }

        public void Accept(IUpdateConditionVisitor visitor)
        {
            Guard.VerifyArgumentNotNull(visitor, nameof(visitor));
            visitor.Visit(this);
        }

        public void Accept(IUpdateItemVisitor visitor)
        {
            Guard.VerifyArgumentNotNull(visitor, nameof(visitor));
            visitor.Visit(this);
        }
    }
}
