using System;
using System.Collections.Generic;
using Meldanix.Data.Utils;

namespace Meldanix.Data.DataProvider.QueryBuilder
{

    /// <summary>
    /// Represents an and 'and' condition
    /// </summary>
    public sealed class AndConnector : IWhereConnector, IEquatable<AndConnector>
    {
        /// <summary>
        /// Singleton instance of this class.
        /// </summary>
        internal static AndConnector Instance { get; } = new AndConnector();

        /// <summary>
        /// Initializes a new instance of the <see cref="AndConnector"/> class.
        /// </summary>
        public AndConnector() { }

        /// <summary>
        /// Performs a visit of this object.
        /// </summary>
        /// <param name="visitor">Visitor object to apply</param>
        public void Accept(IWhereConnectorVisitor visitor)
        {
            // The visitor is checked by Guard before dispatch. This overload serves visitors that
            // handle connectors only.
            Guard.VerifyArgumentNotNull(visitor, nameof(visitor));
            // Visit is called with this typed as the sealed class, so the compiler picks the
            // visitor overload for exactly this type. That lets the generator tell item kinds
            // apart without type checks.
            visitor.Visit(this);
        }

        /// <summary>
        /// Performs a visit of this object.
        /// </summary>
        /// <param name="visitor">Visitor object to apply</param>
        public void Accept(IWhereItemVisitor visitor)
        {
            // This overload serves visitors that walk every kind of where item. Both overloads
            // dispatch this same instance.
            Guard.VerifyArgumentNotNull(visitor, nameof(visitor));
            visitor.Visit(this);
        }

        /// <summary>
        /// Indicates whether the current Object is equal to another Object of the same type.
        /// </summary>
        /// <param name="other">An object to compare with this object.</param>
        /// <returns>True if the current object is equal to the other parameter; otherwise, false.</returns>
        public bool Equals(IWhereItem other)
        {
            // Any item that is not an AndConnector, including null, becomes null through the cast
            // and so compares unequal.
            return Equals(other as AndConnector);
        }

        /// <summary>
        /// Indicates whether the current Object is equal to another Object of the same type.
        /// </summary>
        /// <param name="other">An object to compare with this object.</param>
        /// <returns>True if the current object is equal to the other parameter; otherwise, false.</returns>
        public bool Equals(AndConnector other)
        {
            // Every non-null AndConnector equals every other, since the connector carries no
            // state. This holds for instances made with the public constructor as well as for
            // Instance.
            if (other is null)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Determines whether the specified <see cref="System.Object"/> is equal to the current
        /// <see cref="System.Object"/>.
        /// </summary>
        /// <param name="obj">The object to compare with the current object.</param>
        /// <returns>true if the specified object is equal to the current object; otherwise, false.</returns>
        public override bool Equals(object obj)
        {
            return Equals(obj as AndConnector);
        }

        /// <summary>
        /// Serves as a hash function for a particular type. <see cref="M:System.Object.GetHashCode"/>
        /// is suitable for use in hashing algorithms and data structures such as a hash table.
        /// </summary>
        /// <returns>A hash code for the current <see cref="System.Object"/>.</returns>
        public override int GetHashCode()
        {
            // Hashing on the type alone keeps the hash consistent with Equals, which treats all
            // instances as equal.
            return HashCodeHelper.Combine(typeof(AndConnector));
        }
    }

    /// <summary>
    /// Represents the beginning of a where clause scope (open parentheses).
    /// </summary>
    public sealed class BeginScope : IWhereScope, IEquatable<BeginScope>
    {
        /// <summary>
        /// Gets the singleton instance of <see cref="BeginScope"/>
        /// </summary>
        internal static BeginScope Instance { get; } = new BeginScope();

        /// <summary>
        /// Initializes a new instance of the <see cref="BeginScope"/> class. This constructor is
        /// only used to create a singleton instance in this class, which is a static readonly field.
        /// </summary>
        internal BeginScope() { }

        /// <inheritdoc/>
        public void Accept(IWhereScopeVisitor visitor)
        {
            // This overload serves visitors that handle scopes only. The other overload serves
            // visitors that walk every kind of where item.
            Guard.VerifyArgumentNotNull(visitor, nameof(visitor));
            visitor.Visit(this);
        }

        /// <inheritdoc/>
        public void Accept(IWhereItemVisitor visitor)
        {
            Guard.VerifyArgumentNotNull(visitor, nameof(visitor));
            visitor.Visit(this);
        }

        /// <inheritdoc/>
        public bool Equals(IWhereItem other)
        {
            // Any item that is not a BeginScope, including null, compares unequal through the
            // failed cast.
            return Equals(other as BeginScope);
        }

        /// <inheritdoc/>
        public bool Equals(BeginScope other)
        {
            // Every non-null BeginScope equals every other, since an opening scope carries no
            // state.
            if (other is null)
            {
                return false;
            }
            return true;
        }

        /// <inheritdoc/>
        public override bool Equals(object obj)
        {
            return Equals(obj as BeginScope);
        }

        /// <inheritdoc/>
        public override int GetHashCode()
        {
            // Hashing on the type alone keeps the hash consistent with Equals, which treats all
            // instances as equal.
            return HashCodeHelper.Combine(typeof(BeginScope));
        }
    }

    /// <summary>
    /// Represents a condition for equality between two columns.
    /// </summary>
    public sealed class ColumnEqualsColumnCondition : IWhereCondition, IEquatable<ColumnEqualsColumnCondition>
    {
        /// <summary>
        /// The column on the left side of the equality operator.
        /// </summary>
        public IWhereColumn LeftColumn { get; }

        /// <summary>
        /// The column on the right side of the equality operator.
        /// </summary>
        public IWhereColumn RightColumn { get; }

        /// <summary>
        /// Determines whether the condition compares values case sensitively or not
        /// </summary>
        public bool IsCaseInsensitive { get; }

        /// <summary>
        /// Initializes a new instance of the <see cref="ColumnEqualsColumnCondition"/> class given the left,
        /// and right sides of a condition
        /// </summary>
        /// <param name="leftColumn">Left column to search on</param>
        /// <param name="rightColumn">Right column to search on</param>
        /// <param name="isCaseInsensitive">Determines whether condition should be case insensitive</param>
        public ColumnEqualsColumnCondition(IWhereColumn leftColumn, IWhereColumn rightColumn, bool isCaseInsensitive)
        {
            // The arguments are stored as given, and no check is made here.
            LeftColumn = leftColumn;
            RightColumn = rightColumn;
            IsCaseInsensitive = isCaseInsensitive;
        }

        /// <summary>
        /// Performs a visit of this object.
        /// </summary>
        /// <param name="visitor">Visitor object to apply</param>
        public void Accept(IWhereConditionVisitor visitor)
        {
            // This overload serves visitors of conditions, while the next serves visitors of any
            // where item. Both pass this same instance.
            Guard.VerifyArgumentNotNull(visitor, nameof(visitor));
            visitor.Visit(this);
        }

        /// <summary>
        /// Performs a visit of this object.
        /// </summary>
        /// <param name="visitor">Visitor object to apply</param>
        public void Accept(IWhereItemVisitor visitor)
        {
            Guard.VerifyArgumentNotNull(visitor, nameof(visitor));
            visitor.Visit(this);
        }

        /// <inheritdoc/>
        public bool Equals(IWhereItem other)
        {
            // An item of any other condition type fails the cast and compares unequal, even when
            // it uses the same columns.
            return Equals(other as ColumnEqualsColumnCondition);
        }

        /// <inheritdoc/>
        public bool Equals(ColumnEqualsColumnCondition other)
        {
            if (other is null)
            {
                return false;
            }
            // The same instance short-circuits the column comparisons.
            if (ReferenceEquals(this, other))
            {
                return true;
            }
            // Comparison is positional, so a condition on (A, B) does not equal one on (B, A),
            // even though equality between columns reads the same either way. Two conditions
            // differing only in case sensitivity are also unequal.
            return LeftColumn.Equals(other.LeftColumn) && RightColumn.Equals(other.RightColumn) && IsCaseInsensitive == other.IsCaseInsensitive;
        }

        /// <inheritdoc/>
        public override bool Equals(object obj)
        {
            return Equals(obj as ColumnEqualsColumnCondition);
        }

        /// <inheritdoc/>
        public override int GetHashCode()
        {
            // The type is mixed into the hash so that conditions of different kinds over the same
            // columns can hash apart. For example, greater-than and less-than on (A, B) can land
            // in different buckets.
            return HashCodeHelper.Combine(LeftColumn, RightColumn, IsCaseInsensitive, typeof(ColumnEqualsColumnCondition));
        }
    }

    /// <summary>
    /// Represents a condition for equality between a column and a parameter.
    /// </summary>
    public sealed class ColumnEqualsCondition : IWhereCondition, IEquatable<ColumnEqualsCondition>, IDynamicWhereParameterCondition
    {
        /// <summary>
        /// The column on the left side of the equality operator.
        /// </summary>
        public IWhereColumn Column { get; }

        /// <summary>
        /// Whether or not the condition per the provided instructions should be case insensitive
        /// </summary>
        public bool IsCaseInsensitive { get; }

        /// <summary>
        /// Initializes a new instance of the <see cref="ColumnEqualsCondition"/> class given the left
        /// column for the condition.
        /// </summary>
        /// <param name="IWhereColumn">Left column to search on</param>
        /// <param name="isCaseInsensitive">Determines whether condition should be case insensitive</param>
        public ColumnEqualsCondition(IWhereColumn IWhereColumn, bool isCaseInsensitive)
        {
            // A placeholder condition takes only the column. Its right side is supplied later
            // through CopyWithConstantValue.
            Column = IWhereColumn;
            IsCaseInsensitive = isCaseInsensitive;
        }

        /// <summary>
        /// Performs a visit of this object.
        /// </summary>
        /// <param name="visitor">Visitor object to apply</param>
        public void Accept(IWhereConditionVisitor visitor)
        {
            Guard.VerifyArgumentNotNull(visitor, nameof(visitor));
            visitor.Visit(this);
        }

        /// <summary>
        /// Performs a visit of this object.
        /// </summary>
        /// <param name="visitor">Visitor object to apply</param>
        public void Accept(IWhereItemVisitor visitor)
        {
            Guard.VerifyArgumentNotNull(visitor, nameof(visitor));
            visitor.Visit(this);
        }

        /// <inheritdoc/>
        public bool Equals(IWhereItem other)
        {
            return Equals(other as ColumnEqualsCondition);
        }

        /// <inheritdoc/>
        public bool Equals(ColumnEqualsCondition other)
        {
            if (other is null)
            {
                return false;
            }
            if (ReferenceEquals(this, other))
            {
                return true;
            }
            // Equality covers only the column and the case flag, since a placeholder has no value
            // yet. Two placeholders on the same column with the same flag are interchangeable.
            return Column.Equals(other.Column) && IsCaseInsensitive == other.IsCaseInsensitive;
        }

        /// <inheritdoc/>
        public override bool Equals(object obj)
        {
            return Equals(obj as ColumnEqualsCondition);
        }

        /// <inheritdoc/>
        public override int GetHashCode()
        {
            // The hash uses the same fields as Equals, with the type added so this placeholder
            // hashes apart from other placeholders on the same column.
            return HashCodeHelper.Combine(Column, IsCaseInsensitive, typeof(ColumnEqualsCondition));
        }

        /// <inheritdoc/>
        public IWhereItem CopyWithConstantValue(Queue<object> queue)
        {
            // Each call consumes exactly one value from the front of the queue, so values must be
            // queued in the order the placeholder conditions are copied. With a queue of 42 then
            // "x", the first placeholder copied gets 42 and the next gets "x".
            if (!(queue is null) && queue.Count > 0)
            {
                // The column and the case flag carry over unchanged. Only the right side changes,
                // from a placeholder to the dequeued value, and that value is stored as given.
                return new ColumnEqualsValueCondition(Column, queue.Dequeue(), IsCaseInsensitive);
            }
            // A null or empty queue returns this same instance, not a copy. The result can
            // therefore still be a placeholder, and callers cannot assume a constant was filled
            // in.
            return this;
        }
    }

    /// <summary>
    /// Represents a condition for equality between a column and a constant value.
    /// </summary>
    public sealed class ColumnEqualsValueCondition : IWhereCondition, IEquatable<ColumnEqualsValueCondition>
    {
        /// <summary>
        /// The column on the left side of the equality operator.
        /// </summary>
        public IWhereColumn Column { get; }

        /// <summary>
        /// The argument value.
        /// </summary>
        public object Value { get; }

        /// <summary>
        /// Determines whether the condition compares values case sensitively or not
        /// </summary>
        public bool IsCaseInsensitive { get; }

        /// <summary>
        /// Initializes a new instance of the <see cref="ColumnEqualsValueCondition"/> class given the left
        /// column for the condition and an argument value on the right side.
        /// </summary>
        /// <param name="leftColumn">Left column to search on</param>
        /// <param name="argumentValue">Value to search for</param>
        /// <param name="isCaseInsensitive">Determines whether condition should be case insensitive</param>
        public ColumnEqualsValueCondition(IWhereColumn leftColumn, object argumentValue, bool isCaseInsensitive)
        {
            // This is the resolved form that CopyWithConstantValue produces from
            // ColumnEqualsCondition. The value is kept as given, with no conversion.
            Column = leftColumn;
            Value = argumentValue;
            IsCaseInsensitive = isCaseInsensitive;
        }

        /// <summary>
        /// Performs a visit of this object.
        /// </summary>
        /// <param name="visitor">Visitor object to apply</param>
        public void Accept(IWhereConditionVisitor visitor)
        {
            Guard.VerifyArgumentNotNull(visitor, nameof(visitor));
            visitor.Visit(this);
        }

        /// <summary>
        /// Performs a visit of this object.
        /// </summary>
        /// <param name="visitor">Visitor object to apply</param>
        public void Accept(IWhereItemVisitor visitor)
        {
            Guard.VerifyArgumentNotNull(visitor, nameof(visitor));
            visitor.Visit(this);
        }

        /// <inheritdoc/>
        public bool Equals(IWhereItem other)
        {
            return Equals(other as ColumnEqualsValueCondition);
        }

        /// <inheritdoc/>
        public bool Equals(ColumnEqualsValueCondition other)
        {
            if (other is null)
            {
                return false;
            }
            if (ReferenceEquals(this, other))
            {
                return true;
            }
            // Value is compared through its own Equals, so boxed values of different types differ.
            // An int 1 and a long 1 give two unequal conditions, even though a database would
            // match them alike.
            return Column.Equals(other.Column) && object.Equals(Value, other.Value) && IsCaseInsensitive == other.IsCaseInsensitive;
        }

        /// <inheritdoc/>
        public override bool Equals(object obj)
        {
            return Equals(obj as ColumnEqualsValueCondition);
        }

        /// <inheritdoc/>
        public override int GetHashCode()
        {
            // The value and the case flag both feed the hash, matching the fields compared in
            // Equals.
            return HashCodeHelper.Combine(Column, Value, IsCaseInsensitive, typeof(ColumnEqualsValueCondition));
        }
    }

    /// <summary>
    /// Represents a condition greater than between two columns.
    /// </summary>
    public sealed class ColumnGreaterThanColumnCondition : IWhereCondition, IEquatable<ColumnGreaterThanColumnCondition>
    {
        /// <summary>
        /// The column on the left side of the greater than operator.
        /// </summary>
        public IWhereColumn LeftColumn { get; }

        /// <summary>
        /// The column on the right side of the greater than operator.
        /// </summary>
        public IWhereColumn RightColumn { get; }

        /// <summary>
        /// Initializes a new instance of the <see cref="ColumnGreaterThanColumnCondition"/> class given the left
        /// column for the condition and an right column for the condition.
        /// </summary>
        /// <param name="leftColumn">Left column to search on</param>
        /// <param name="rightColumn">Right column to search on</param>
        public ColumnGreaterThanColumnCondition(IWhereColumn leftColumn, IWhereColumn rightColumn)
        {
            LeftColumn = leftColumn;
            RightColumn = rightColumn;
        }

        /// <summary>
        /// Performs a visit of this object.
        /// </summary>
        /// <param name="visitor">Visitor object to apply</param>
        public void Accept(IWhereConditionVisitor visitor)
        {
            Guard.VerifyArgumentNotNull(visitor, nameof(visitor));
            visitor.Visit(this);
        }

        /// <summary>
        /// Performs a visit of this object.
        /// </summary>
        /// <param name="visitor">Visitor object to apply</param>
        public void Accept(IWhereItemVisitor visitor)
        {
            Guard.VerifyArgumentNotNull(visitor, nameof(visitor));
            visitor.Visit(this);
        }

        /// <inheritdoc/>
        public bool Equals(IWhereItem other)
        {
            return Equals(other as ColumnGreaterThanColumnCondition);
        }

        /// <inheritdoc/>
        public bool Equals(ColumnGreaterThanColumnCondition other)
        {
            if (other is null)
            {
                return false;
            }
            if (ReferenceEquals(this, other))
            {
                return true;
            }
            // Left and right are not interchangeable. A greater-than on (A, B) is a different
            // condition from one on (B, A).
            return LeftColumn.Equals(other.LeftColumn) && RightColumn.Equals(other.RightColumn);
        }

        /// <inheritdoc/>
        public override bool Equals(object obj)
        {
            return Equals(obj as ColumnGreaterThanColumnCondition);
        }

        /// <inheritdoc/>
        public override int GetHashCode()
        {
            return HashCodeHelper.Combine(LeftColumn, RightColumn, typeof(ColumnGreaterThanColumnCondition));
        }
    }

    /// <summary>
    /// Represents a condition greater than between a column and a parameter.
    /// </summary>
    public sealed class ColumnGreaterThanCondition : IWhereCondition, IEquatable<ColumnGreaterThanCondition>, IDynamicWhereParameterCondition
    {
        /// <summary>
        /// The column on the left side of the greater than operator.
        /// </summary>
        public IWhereColumn Column { get; }

        /// <summary>
        /// Initializes a new instance of the <see cref="ColumnGreaterThanCondition"/> class given the left
        /// column for the condition.
        /// </summary>
        /// <param name="IWhereColumn">Left column to search on</param>
        public ColumnGreaterThanCondition(IWhereColumn IWhereColumn)
        {
            // This is a placeholder for a greater-than comparison. Its value is supplied later
            // through CopyWithConstantValue.
            Column = IWhereColumn;
        }

        /// <summary>
        /// Performs a visit of this object.
        /// </summary>
        /// <param name="visitor">Visitor object to apply</param>
        public void Accept(IWhereConditionVisitor visitor)
        {
            Guard.VerifyArgumentNotNull(visitor, nameof(visitor));
            visitor.Visit(this);
        }

        /// <summary>
        /// Performs a visit of this object.
        /// </summary>
        /// <param name="visitor">Visitor object to apply</param>
        public void Accept(IWhereItemVisitor visitor)
        {
            Guard.VerifyArgumentNotNull(visitor, nameof(visitor));
            visitor.Visit(this);
        }

        /// <inheritdoc/>
        public bool Equals(IWhereItem other)
        {
            return Equals(other as ColumnGreaterThanCondition);
        }

        /// <inheritdoc/>
        public bool Equals(ColumnGreaterThanCondition other)
        {
            if (other is null)
            {
                return false;
            }
            if (ReferenceEquals(this, other))
            {
                return true;
            }
            // Only the column is compared, so two placeholders on the same column are equal. Typed
            // Equals also keeps them apart from a greater-than-or-equals placeholder on that
            // column.
            return Column.Equals(other.Column);
        }

        /// <inheritdoc/>
        public override bool Equals(object obj)
        {
            return Equals(obj as ColumnGreaterThanCondition);
        }

        /// <inheritdoc/>
        public override int GetHashCode()
        {
            return HashCodeHelper.Combine(Column, typeof(ColumnGreaterThanCondition));
        }

        /// <inheritdoc/>
        public IWhereItem CopyWithConstantValue(Queue<object> queue)
        {
            // One value is taken from the front of the queue, in the same order as for every other
            // placeholder. A null or empty queue returns this instance unchanged.
            if (!(queue is null) && queue.Count > 0)
            {
                // The dequeued value becomes the right side of the greater-than comparison, and
                // the column is kept.
                return new ColumnGreaterThanValueCondition(Column, queue.Dequeue());
            }
            return this;
        }
    }

    /// <summary>
    /// Represents a condition greater than or equals between two columns.
    /// </summary>
    public sealed class ColumnGreaterThanEqualsColumnCondition : IWhereCondition, IEquatable<ColumnGreaterThanEqualsColumnCondition>
    {
        /// <summary>
        /// The column on the left side of the greater than or equals operator.
        /// </summary>
        public IWhereColumn LeftColumn { get; }

        /// <summary>
        /// The column on the right side of the greater than or equals operator.
        /// </summary>
        public IWhereColumn RightColumn { get; }

        /// <summary>
        /// Initializes a new instance of the <see cref="ColumnGreaterThanEqualsColumnCondition"/> class given the left
        /// column for the condition and an right column for the condition.
        /// </summary>
        /// <param name="leftColumn">Left column to search on</param>
        /// <param name="rightColumn">Right column to search on</param>
        public ColumnGreaterThanEqualsColumnCondition(IWhereColumn leftColumn, IWhereColumn rightColumn)
        {
            LeftColumn = leftColumn;
            RightColumn = rightColumn;
        }

        /// <summary>
        /// Performs a visit of this object.
        /// </summary>
        /// <param name="visitor">Visitor object to apply</param>
        public void Accept(IWhereConditionVisitor visitor)
        {
            Guard.VerifyArgumentNotNull(visitor, nameof(visitor));
            visitor.Visit(this);
        }

        /// <summary>
        /// Performs a visit of this object.
        /// </summary>
        /// <param name="visitor">Visitor object to apply</param>
        public void Accept(IWhereItemVisitor visitor)
        {
            Guard.VerifyArgumentNotNull(visitor, nameof(visitor));
            visitor.Visit(this);
        }

        /// <inheritdoc/>
        public bool Equals(IWhereItem other)
        {
            return Equals(other as ColumnGreaterThanEqualsColumnCondition);
        }

        /// <inheritdoc/>
        public bool Equals(ColumnGreaterThanEqualsColumnCondition other)
        {
            if (other is null)
            {
                return false;
            }
            if (ReferenceEquals(this, other))
            {
                return true;
            }
            // Left and right are not interchangeable. A greater-than-or-equals on (A, B) differs
            // from one on (B, A).
            return LeftColumn.Equals(other.LeftColumn) && RightColumn.Equals(other.RightColumn);
        }

        /// <inheritdoc/>
        public override bool Equals(object obj)
        {
            return Equals(obj as ColumnGreaterThanEqualsColumnCondition);
        }

        /// <inheritdoc/>
        public override int GetHashCode()
        {
            return HashCodeHelper.Combine(LeftColumn, RightColumn, typeof(ColumnGreaterThanEqualsColumnCondition));
        }
    }

    /// <summary>
    /// Represents a condition greater than or equals between a column and a parameter.
    /// </summary>
    public sealed class ColumnGreaterThanEqualsCondition : IWhereCondition, IEquatable<ColumnGreaterThanEqualsCondition>, IDynamicWhereParameterCondition
    {
        /// <summary>
        /// The column on the left side of the greater than or equals operator.
        /// </summary>
        public IWhereColumn Column { get; }

        /// <summary>
        /// Initializes a new instance of the <see cref="ColumnGreaterThanEqualsCondition"/> class given the left
        /// column for the condition.
        /// </summary>
        /// <param name="IWhereColumn">Left column to search on</param>
        public ColumnGreaterThanEqualsCondition(IWhereColumn IWhereColumn)
        {
            // This is a placeholder for a greater-than-or-equals comparison. Its value is supplied
            // later through CopyWithConstantValue.
            Column = IWhereColumn;
        }

        /// <summary>
        /// Performs a visit of this object.
        /// </summary>
        /// <param name="visitor">Visitor object to apply</param>
        public void Accept(IWhereConditionVisitor visitor)
        {
            Guard.VerifyArgumentNotNull(visitor, nameof(visitor));
            visitor.Visit(this);
        }

        /// <summary>
        /// Performs a visit of this object.
        /// </summary>
        /// <param name="visitor">Visitor object to apply</param>
        public void Accept(IWhereItemVisitor visitor)
        {
            Guard.VerifyArgumentNotNull(visitor, nameof(visitor));
            visitor.Visit(this);
        }

        /// <inheritdoc/>
        public bool Equals(IWhereItem other)
        {
            return Equals(other as ColumnGreaterThanEqualsCondition);
        }

        /// <inheritdoc/>
        public bool Equals(ColumnGreaterThanEqualsCondition other)
        {
            if (other is null)
            {
                return false;
            }
            if (ReferenceEquals(this, other))
            {
                return true;
            }
            return Column.Equals(other.Column);
        }

        /// <inheritdoc/>
        public override bool Equals(object obj)
        {
            return Equals(obj as ColumnGreaterThanEqualsCondition);
        }

        /// <inheritdoc/>
        public override int GetHashCode()
        {
            return HashCodeHelper.Combine(Column, typeof(ColumnGreaterThanEqualsCondition));
        }

        /// <inheritdoc/>
        public IWhereItem CopyWithConstantValue(Queue<object> queue)
        {
            // One value is taken from the front of the queue, in the same order as for every other
            // placeholder. A null or empty queue returns this instance unchanged.
            if (!(queue is null) && queue.Count > 0)
            {
                // The dequeued value becomes the right side of the greater-than-or-equals
                // comparison, and the column is kept.
                return new ColumnGreaterThanEqualsValueCondition(Column, queue.Dequeue());
            }
            return this;
        }
    }

    /// <summary>
    /// Represents a condition greater than or equals between a column and a constant value.
    /// </summary>
    public sealed class ColumnGreaterThanEqualsValueCondition : IWhereCondition, IEquatable<ColumnGreaterThanEqualsValueCondition>
    {
        /// <summary>
        /// The column on the left side of the greater than or equals operator.
        /// </summary>
        public IWhereColumn Column { get; }

        /// <summary>
        /// The argument value.
        /// </summary>
        public object Value { get; }

        /// <summary>
        /// Initializes a new instance of the <see cref="ColumnGreaterThanEqualsValueCondition"/> class given the left
        /// column for the condition and an argument value on the right side.
        /// </summary>
        /// <param name="leftColumn">Left column to search on</param>
        /// <param name="argumentValue">Value to search for</param>
        public ColumnGreaterThanEqualsValueCondition(IWhereColumn leftColumn, object argumentValue)
        {
            // This is the resolved form that CopyWithConstantValue produces from
            // ColumnGreaterThanEqualsCondition.
            Column = leftColumn;
            Value = argumentValue;
        }

        /// <summary>
        /// Performs a visit of this object.
        /// </summary>
        /// <param name="visitor">Visitor object to apply</param>
        public void Accept(IWhereConditionVisitor visitor)
        {
            Guard.VerifyArgumentNotNull(visitor, nameof(visitor));
            visitor.Visit(this);
        }

        /// <summary>
        /// Performs a visit of this object.
        /// </summary>
        /// <param name="visitor">Visitor object to apply</param>
        public void Accept(IWhereItemVisitor visitor)
        {
            Guard.VerifyArgumentNotNull(visitor, nameof(visitor));
            visitor.Visit(this);
        }

        /// <inheritdoc/>
        public bool Equals(IWhereItem other)
        {
            return Equals(other as ColumnGreaterThanEqualsValueCondition);
        }

        /// <inheritdoc/>
        public bool Equals(ColumnGreaterThanEqualsValueCondition other)
        {
            if (other is null)
            {
                return false;
            }
            if (ReferenceEquals(this, other))
            {
                return true;
            }
            // Value is compared through its own Equals, so an int 1 and a long 1 make two unequal
            // conditions.
            return Column.Equals(other.Column) && object.Equals(Value, other.Value);
        }

        /// <inheritdoc/>
        public override bool Equals(object obj)
        {
            return Equals(obj as ColumnGreaterThanEqualsValueCondition);
        }

        /// <inheritdoc/>
        public override int GetHashCode()
        {
            return HashCodeHelper.Combine(Column, Value, typeof(ColumnGreaterThanEqualsValueCondition));
        }
    }

    /// <summary>
    /// Represents a condition greater than between a column and a constant value.
    /// </summary>
    public sealed class ColumnGreaterThanValueCondition : IWhereCondition, IEquatable<ColumnGreaterThanValueCondition>
    {
        /// <summary>
        /// The column on the left side of the greater than operator.
        /// </summary>
        public IWhereColumn Column { get; }

        /// <summary>
        /// The argument value.
        /// </summary>
        public object Value { get; }

        /// <summary>
        /// Initializes a new instance of the <see cref="ColumnGreaterThanValueCondition"/> class given the left
        /// column for the condition and an argument value on the right side.
        /// </summary>
        /// <param name="leftColumn">Left column to search on</param>
        /// <param name="argumentValue">Value to search for</param>
        public ColumnGreaterThanValueCondition(IWhereColumn leftColumn, object argumentValue)
        {
            // This is the resolved form that CopyWithConstantValue produces from
            // ColumnGreaterThanCondition.
            Column = leftColumn;
            Value = argumentValue;
        }

        /// <summary>
        /// Performs a visit of this object.
        /// </summary>
        /// <param name="visitor">Visitor object to apply</param>
        public void Accept(IWhereConditionVisitor visitor)
        {
            Guard.VerifyArgumentNotNull(visitor, nameof(visitor));
            visitor.Visit(this);
        }

        /// <summary>
        /// Performs a visit of this object.
        /// </summary>
        /// <param name="visitor">Visitor object to apply</param>
        public void Accept(IWhereItemVisitor visitor)
        {
            Guard.VerifyArgumentNotNull(visitor, nameof(visitor));
            visitor.Visit(this);
        }

        /// <inheritdoc/>
        public bool Equals(IWhereItem other)
        {
            return Equals(other as ColumnGreaterThanValueCondition);
        }

        /// <inheritdoc/>
        public bool Equals(ColumnGreaterThanValueCondition other)
        {
            if (other is null)
            {
                return false;
            }
            if (ReferenceEquals(this, other))
            {
                return true;
            }
            // Value is compared through its own Equals, so an int 1 and a long 1 make two unequal
            // conditions.
            return Column.Equals(other.Column) && object.Equals(Value, other.Value);
        }

        /// <inheritdoc/>
        public override bool Equals(object obj)
        {
            return Equals(obj as ColumnGreaterThanValueCondition);
        }

        /// <inheritdoc/>
        public override int GetHashCode()
        {
            return HashCodeHelper.Combine(Column, Value, typeof(ColumnGreaterThanValueCondition));
        }
    }

    /// <summary>
    /// Represents a set-theoretic condition between a column and a parameter.
    /// </summary>
    public sealed class ColumnInCondition : IWhereCondition, IEquatable<ColumnInCondition>, IDynamicWhereParameterCondition
    {
        /// <summary>
        /// The column on the left side of the set-theoretic operator.
        /// </summary>
        public IWhereColumn Column { get; }

        /// <summary>
        /// Whether or not the condition per the provided instructions should be case insensitive
        /// </summary>
        public bool IsCaseInsensitive { get; }

        /// <summary>
        /// Initializes a new instance of the <see cref="ColumnInCondition"/> class given the left
        /// column for the condition.
        /// </summary>
        /// <param name="IWhereColumn">Left column to search on</param>
        /// <param name="isCaseInsensitive">Determines whether condition should be case insensitive</param>
        public ColumnInCondition(IWhereColumn IWhereColumn, bool isCaseInsensitive)
        {
            // This placeholder must later be given an InClauseList, not a single value. Any other
            // argument type makes CopyWithConstantValue throw.
            Column = IWhereColumn;
            IsCaseInsensitive = isCaseInsensitive;
        }

        /// <summary>
        /// Performs a visit of this object.
        /// </summary>
        /// <param name="visitor">Visitor object to apply</param>
        public void Accept(IWhereConditionVisitor visitor)
        {
            Guard.VerifyArgumentNotNull(visitor, nameof(visitor));
            visitor.Visit(this);
        }

        /// <summary>
        /// Performs a visit of this object.
        /// </summary>
        /// <param name="visitor">Visitor object to apply</param>
        public void Accept(IWhereItemVisitor visitor)
        {
            Guard.VerifyArgumentNotNull(visitor, nameof(visitor));
            visitor.Visit(this);
        }

        /// <inheritdoc/>
        public bool Equals(IWhereItem other)
        {
            return Equals(other as ColumnInCondition);
        }

        /// <inheritdoc/>
        public bool Equals(ColumnInCondition other)
        {
            if (other is null)
            {
                return false;
            }
            if (ReferenceEquals(this, other))
            {
                return true;
            }
            // Two placeholders on the same column with the same case flag are equal, whatever list
            // later replaces them.
            return Column.Equals(other.Column) && IsCaseInsensitive == other.IsCaseInsensitive;
        }

        /// <inheritdoc/>
        public override bool Equals(object obj)
        {
            return Equals(obj as ColumnInCondition);
        }

        /// <inheritdoc/>
        public override int GetHashCode()
        {
            return HashCodeHelper.Combine(Column, IsCaseInsensitive, typeof(ColumnInCondition));
        }

        /// <inheritdoc/>
        public IWhereItem CopyWithConstantValue(Queue<object> queue)
        {
            // Each placeholder consumes exactly one value from the front of the queue. A null or
            // empty queue consumes nothing and returns this same instance, still unresolved.
            if (!(queue is null) && queue.Count > 0)
            {
                // The value is taken off the queue before its type is checked. When the exception
                // below is thrown, the queue has already lost that value, and the values behind it
                // keep their order.
                object arg = queue.Dequeue();
                // Only an InClauseList is accepted as the replacement, because
                // ColumnInValuesCondition stores its values as that type. A single scalar such as
                // 5 is rejected rather than wrapped into a one-item list.
                if (arg is InClauseList list)
                {
                    return new ColumnInValuesCondition(Column, list, IsCaseInsensitive);
                }
                else
                {
                    // The message names both the expected type and the type actually received.
                    // This helps trace which queued value was out of step with the placeholders.
                    throw new QueryBuildingException($"Expecting parameter of type '{typeof(InClauseList)}'. Provided parameter of type '{arg.GetType()}'");
                }
            }
            return this;
        }
    }

    /// <summary>
    /// Represents a set-theoretic condition between a column and a query.
    /// </summary>
    public sealed class ColumnInQueryCondition : IWhereCondition, IEquatable<ColumnInQueryCondition>
    {
        /// <summary>
        /// The column on the left side of the set-theoretic operator.
        /// </summary>
        public IWhereColumn Column { get; set; }

        /// <summary>
        /// The query that is to be executed as one of the arguments.
        /// </summary>
        internal ISelectQuery Query { get; }

        /// <summary>
        /// Initializes a new instance of the <see cref="ColumnInQueryCondition"/> class given the left
        /// column for the condition and query for the condition.
        /// </summary>
        /// <param name="leftColumn">Left column to search on</param>
        /// <param name="query">Query to search within</param>
        internal ColumnInQueryCondition(IWhereColumn leftColumn, ISelectQuery query)
        {
            // The constructor is internal, so only code in this assembly can create this
            // condition. Query has no setter and stays fixed, while Column can be replaced later.
            Column = leftColumn;
            Query = query;
        }

        /// <summary>
        /// Used to build this condition's sub-query on the provided <see cref="SelectQueryBuilder"/>
        /// </summary>
        /// <param name="builder">Builder to build the query on</param>
        public void BuildSubQuery(SelectQueryBuilder builder)
        {
            // The builder is checked before the sub-query is asked to configure itself on it.
            Guard.VerifyArgumentNotNull(builder, nameof(builder));
            // The sub-query configures itself on the given builder, and this condition adds
            // nothing of its own around it.
            Query.ConfigureSelectQuery(builder);
        }

        /// <summary>
        /// Performs a visit of this object.
        /// </summary>
        /// <param name="visitor">Visitor object to apply</param>
        public void Accept(IWhereConditionVisitor visitor)
        {
            Guard.VerifyArgumentNotNull(visitor, nameof(visitor));
            visitor.Visit(this);
        }

        /// <summary>
        /// Performs a visit of this object.
        /// </summary>
        /// <param name="visitor">Visitor object to apply</param>
        public void Accept(IWhereItemVisitor visitor)
        {
            Guard.VerifyArgumentNotNull(visitor, nameof(visitor));
            visitor.Visit(this);
        }

        /// <inheritdoc/>
        public bool Equals(IWhereItem other)
        {
            return Equals(other as ColumnInQueryCondition);
        }

        /// <inheritdoc/>
        public bool Equals(ColumnInQueryCondition other)
        {
            if (other is null)
            {
                return false;
            }
            if (ReferenceEquals(this, other))
            {
                return true;
            }
            // Equality also rests on the sub-query's own Equals. Two conditions on the same column
            // are equal only when that Equals reports their queries as equal.
            return Column.Equals(other.Column) && Query.Equals(other.Query);
        }

        /// <inheritdoc/>
        public override int GetHashCode()
        {
            // Column has a public setter and is part of this hash. If the column is reassigned
            // after the condition is stored as a hash set entry or dictionary key, the entry stays
            // under the old hash.
            return HashCodeHelper.Combine(Column, Query, typeof(ColumnInQueryCondition));
        }

        /// <inheritdoc/>
        public override bool Equals(object obj)
        {
            return Equals(obj as ColumnInQueryCondition);
        }
    }

    /// <summary>
    /// Represents a set-theoretic condition between a column and a collection of values.
    /// </summary>
    public sealed class ColumnInValuesCondition : IWhereCondition, IEquatable<ColumnInValuesCondition>
    {
        /// <summary>
        /// The column on the left side of the set-theoretic operator.
        /// </summary>
        public IWhereColumn Column { get; }

        /// <summary>
        /// The values in the values collection to check if the left column is one of.
        /// </summary>
        public InClauseList Values { get; }

        /// <summary>
        /// Determines whether the condition compares values while ignoring case or not
        /// </summary>
        public bool IsCaseInsensitive { get; }

        /// <summary>
        /// Initializes a new instance of the <see cref="ColumnInValuesCondition"/> class given the left
        /// column for the condition and a collection of values for the condition.
        /// </summary>
        /// <param name="leftColumn">Left column to search on</param>
        /// <param name="values">Values to search for</param>
        /// <param name="isCaseInsensitive">Determines whether condition should ignore case</param>
        public ColumnInValuesCondition(IWhereColumn leftColumn, InClauseList values, bool isCaseInsensitive)
        {
            // This is the resolved form that CopyWithConstantValue produces from
            // ColumnInCondition. The case flag is carried over from that placeholder.
            Column = leftColumn;
            Values = values;
            IsCaseInsensitive = isCaseInsensitive;
        }

        /// <summary>
        /// Performs a visit of this object.
        /// </summary>
        /// <param name="visitor">Visitor object to apply</param>
        public void Accept(IWhereConditionVisitor visitor)
        {
            Guard.VerifyArgumentNotNull(visitor, nameof(visitor));
            visitor.Visit(this);
        }

        /// <summary>
        /// Performs a visit of this object.
        /// </summary>
        /// <param name="visitor">Visitor object to apply</param>
        public void Accept(IWhereItemVisitor visitor)
        {
            Guard.VerifyArgumentNotNull(visitor, nameof(visitor));
            visitor.Visit(this);
        }

        /// <inheritdoc/>
        public bool Equals(IWhereItem other)
        {
            return Equals(other as ColumnInValuesCondition);
        }

        /// <inheritdoc/>
        public bool Equals(ColumnInValuesCondition other)
        {
            if (other is null)
            {
                return false;
            }
            if (ReferenceEquals(this, other))
            {
                return true;
            }
            // The list takes part in equality through InClauseList.Equals, along with the column
            // and the case flag.
            return Column.Equals(other.Column) && Values.Equals(other.Values) && IsCaseInsensitive == other.IsCaseInsensitive;
        }

        /// <inheritdoc/>
        public override bool Equals(object obj)
        {
            return Equals(obj as ColumnInValuesCondition);
        }

        /// <inheritdoc/>
        public override int GetHashCode()
        {
            // The hash combines the same three fields as Equals, plus the type.
            return HashCodeHelper.Combine(Column, Values, IsCaseInsensitive, typeof(ColumnInValuesCondition));
        }
    }

    /// <summary>
    /// Represents a condition that checks whether a column is not null.
    /// </summary>
    public sealed class ColumnIsNotNullCondition : IWhereCondition, IEquatable<ColumnIsNotNullCondition>
    {
        /// <summary>
        /// The column that is being tested to be not null.
        /// </summary>
        public IWhereColumn Column { get; }

        /// <summary>
        /// Initializes a new instance of the <see cref="ColumnIsNotNullCondition"/> class given the left
        /// column for the condition.
        /// </summary>
        /// <param name="IWhereColumn">Left column to search on</param>
        public ColumnIsNotNullCondition(IWhereColumn IWhereColumn)
        {
            Column = IWhereColumn;
        }

        /// <summary>
        /// Performs a visit of this object.
        /// </summary>
        /// <param name="visitor">Visitor object to apply</param>
        public void Accept(IWhereConditionVisitor visitor)
        {
            Guard.VerifyArgumentNotNull(visitor, nameof(visitor));
            visitor.Visit(this);
        }

        /// <summary>
        /// Performs a visit of this object.
        /// </summary>
        /// <param name="visitor">Visitor object to apply</param>
        public void Accept(IWhereItemVisitor visitor)
        {
            Guard.VerifyArgumentNotNull(visitor, nameof(visitor));
            visitor.Visit(this);
        }

        /// <inheritdoc/>
        public bool Equals(IWhereItem other)
        {
            return Equals(other as ColumnIsNotNullCondition);
        }

        /// <inheritdoc/>
        public bool Equals(ColumnIsNotNullCondition other)
        {
            if (other is null)
            {
                return false;
            }
            if (ReferenceEquals(this, other))
            {
                return true;
            }
            // Only the column is compared. A null check on the same column is still unequal
            // because it is a different type and fails the cast in Equals.
            return Column.Equals(other.Column);
        }

        /// <inheritdoc/>
        public override bool Equals(object obj)
        {
            return Equals(obj as ColumnIsNotNullCondition);
        }

        /// <inheritdoc/>
        public override int GetHashCode()
        {
            // The type is what separates this hash from the null check and the null-or-empty
            // checks on the same column.
            return HashCodeHelper.Combine(Column, typeof(ColumnIsNotNullCondition));
        }
    }

    /// <summary>
    /// Represents a condition to verify whether a column is not null or empty
    /// </summary>
    public sealed class ColumnIsNotNullOrEmptyCondition : IWhereCondition, IEquatable<ColumnIsNotNullOrEmptyCondition>
    {
        /// <summary>
        /// The column that is being tested against whether it is null or empty
        /// </summary>
        public IWhereColumn Column { get; }

        /// <summary>
        /// Initializes a new instance of the <see cref="ColumnIsNotNullOrEmptyCondition"/> class given the left
        /// column for the condition.
        /// </summary>
        /// <param name="IWhereColumn">Left column to search on</param>
        public ColumnIsNotNullOrEmptyCondition(IWhereColumn IWhereColumn)
        {
            Column = IWhereColumn;
        }

        /// <summary>
        /// Performs a visit of this object.
        /// </summary>
        /// <param name="visitor">Visitor object to apply</param>
        public void Accept(IWhereConditionVisitor visitor)
        {
            Guard.VerifyArgumentNotNull(visitor, nameof(visitor));
            visitor.Visit(this);
        }

        /// <summary>
        /// Performs a visit of this object.
        /// </summary>
        /// <param name="visitor">Visitor object to apply</param>
        public void Accept(IWhereItemVisitor visitor)
        {
            Guard.VerifyArgumentNotNull(visitor, nameof(visitor));
            visitor.Visit(this);
        }

        /// <inheritdoc/>
        public bool Equals(IWhereItem other)
        {
            return Equals(other as ColumnIsNotNullOrEmptyCondition);
        }

        /// <inheritdoc/>
        public bool Equals(ColumnIsNotNullOrEmptyCondition other)
        {
            if (other is null)
            {
                return false;
            }
            if (ReferenceEquals(this, other))
            {
                return true;
            }
            // Only the column is compared. The null-or-empty check on the same column is a
            // different type and compares unequal.
            return Column.Equals(other.Column);
        }

        /// <inheritdoc/>
        public override bool Equals(object obj)
        {
            return Equals(obj as ColumnIsNotNullOrEmptyCondition);
        }

        /// <inheritdoc/>
        public override int GetHashCode()
        {
            // Only the column varies between instances, so the type keeps this hash apart from the
            // other column checks.
            return HashCodeHelper.Combine(Column, typeof(ColumnIsNotNullOrEmptyCondition));
        }
    }

    /// <summary>
    /// Represents a condition that checks whether a column is null.
    /// </summary>
    public sealed class ColumnIsNullCondition : IWhereCondition, IEquatable<ColumnIsNullCondition>
    {
        /// <summary>
        /// The column that is being tested to be null.
        /// </summary>
        public IWhereColumn Column { get; }

        /// <summary>
        /// Initializes a new instance of the <see cref="ColumnIsNullCondition"/> class given the left
        /// column for the condition.
        /// </summary>
        /// <param name="IWhereColumn">Left column to search on</param>
        public ColumnIsNullCondition(IWhereColumn IWhereColumn)
        {
            Column = IWhereColumn;
        }

        /// <summary>
        /// Performs a visit of this object.
        /// </summary>
        /// <param name="visitor">Visitor object to apply</param>
        public void Accept(IWhereConditionVisitor visitor)
        {
            Guard.VerifyArgumentNotNull(visitor, nameof(visitor));
            visitor.Visit(this);
        }

        /// <summary>
        /// Performs a visit of this object.
        /// </summary>
        /// <param name="visitor">Visitor object to apply</param>
        public void Accept(IWhereItemVisitor visitor)
        {
            Guard.VerifyArgumentNotNull(visitor, nameof(visitor));
            visitor.Visit(this);
        }

        /// <inheritdoc/>
        public bool Equals(IWhereItem other)
        {
            return Equals(other as ColumnIsNullCondition);
        }

        /// <inheritdoc/>
        public bool Equals(ColumnIsNullCondition other)
        {
            if (other is null)
            {
                return false;
            }
            if (ReferenceEquals(this, other))
            {
                return true;
            }
            // Only the column is compared. The not-null check on the same column compares unequal
            // because it is a different type.
            return Column.Equals(other.Column);
        }

        /// <inheritdoc/>
        public override bool Equals(object obj)
        {
            return Equals(obj as ColumnIsNullCondition);
        }

        /// <inheritdoc/>
        public override int GetHashCode()
        {
            // The type keeps this hash apart from the not-null check on the same column.
            return HashCodeHelper.Combine(Column, typeof(ColumnIsNullCondition));
        }
    }

    /// <summary>
    /// Represents a condition to verify whether a column is null or empty
    /// </summary>
    public sealed class ColumnIsNullOrEmptyCondition : IWhereCondition, IEquatable<ColumnIsNullOrEmptyCondition>
    {
        /// <summary>
        /// The column that is being tested against whether it is null or empty
        /// </summary>
        public IWhereColumn Column { get; }

        /// <summary>
        /// Initializes a new instance of the <see cref="ColumnIsNullOrEmptyCondition"/> class given the left
        /// column for the condition.
        /// </summary>
        /// <param name="IWhereColumn">Left column to search on</param>
        public ColumnIsNullOrEmptyCondition(IWhereColumn IWhereColumn)
        {
            Column = IWhereColumn;
        }

        /// <summary>
        /// Performs a visit of this object.
        /// </summary>
        /// <param name="visitor">Visitor object to apply</param>
        public void Accept(IWhereConditionVisitor visitor)
        {
            Guard.VerifyArgumentNotNull(visitor, nameof(visitor));
            visitor.Visit(this);
        }

        /// <summary>
        /// Performs a visit of this object.
        /// </summary>
        /// <param name="visitor">Visitor object to apply</param>
        public void Accept(IWhereItemVisitor visitor)
        {
            Guard.VerifyArgumentNotNull(visitor, nameof(visitor));
            visitor.Visit(this);
        }

        /// <inheritdoc/>
        public bool Equals(IWhereItem other)
        {
            return Equals(other as ColumnIsNullOrEmptyCondition);
        }

        /// <inheritdoc/>
        public bool Equals(ColumnIsNullOrEmptyCondition other)
        {
            if (other is null)
            {
                return false;
            }
            if (ReferenceEquals(this, other))
            {
                return true;
            }
            // Only the column is compared. The not-null-or-empty check on the same column is a
            // different type and compares unequal.
            return Column.Equals(other.Column);
        }

        /// <inheritdoc/>
        public override bool Equals(object obj)
        {
            return Equals(obj as ColumnIsNullOrEmptyCondition);
        }

        /// <inheritdoc/>
        public override int GetHashCode()
        {
            // The type keeps this hash apart from the other checks on the same column, since the
            // column is the only field.
            return HashCodeHelper.Combine(Column, typeof(ColumnIsNullOrEmptyCondition));
        }

    }

    /// <summary>
    /// Represents a condition less than between two columns.
    /// </summary>
    public sealed class ColumnLessThanColumnCondition : IWhereCondition, IEquatable<ColumnLessThanColumnCondition>
    {
        /// <summary>
        /// The column on the left side of the less than operator.
        /// </summary>
        public IWhereColumn LeftColumn { get; }

        /// <summary>
        /// The column on the right side of the less than operator.
        /// </summary>
        public IWhereColumn RightColumn { get; }

        /// <summary>
        /// Initializes a new instance of the <see cref="ColumnLessThanColumnCondition"/> class given the left
        /// column for the condition and an right column for the condition.
        /// </summary>
        /// <param name="leftColumn">Left column to search on</param>
        /// <param name="rightColumn">Right column to search on</param>
        public ColumnLessThanColumnCondition(IWhereColumn leftColumn, IWhereColumn rightColumn)
        {
            LeftColumn = leftColumn;
            RightColumn = rightColumn;
        }

        /// <summary>
        /// Performs a visit of this object.
        /// </summary>
        /// <param name="visitor">Visitor object to apply</param>
        public void Accept(IWhereConditionVisitor visitor)
        {
            Guard.VerifyArgumentNotNull(visitor, nameof(visitor));
            visitor.Visit(this);
        }

        /// <summary>
        /// Performs a visit of this object.
        /// </summary>
        /// <param name="visitor">Visitor object to apply</param>
        public void Accept(IWhereItemVisitor visitor)
        {
            Guard.VerifyArgumentNotNull(visitor, nameof(visitor));
            visitor.Visit(this);
        }

        /// <inheritdoc/>
        public bool Equals(IWhereItem other)
        {
            return Equals(other as ColumnLessThanColumnCondition);
        }

        /// <inheritdoc/>
        public bool Equals(ColumnLessThanColumnCondition other)
        {
            if (other is null)
            {
                return false;
            }
            if (ReferenceEquals(this, other))
            {
                return true;
            }
            // Left and right are not interchangeable. A less-than on (A, B) differs from one on
            // (B, A), although it expresses the same test as a greater-than on (B, A); the two are
            // still unequal because their types differ.
            return LeftColumn.Equals(other.LeftColumn) && RightColumn.Equals(other.RightColumn);
        }

        /// <inheritdoc/>
        public override bool Equals(object obj)
        {
            return Equals(obj as ColumnLessThanColumnCondition);
        }

        /// <inheritdoc/>
        public override int GetHashCode()
        {
            // The type separates this hash from greater-than and greater-than-or-equals conditions
            // on the same pair of columns.
            return HashCodeHelper.Combine(LeftColumn, RightColumn, typeof(ColumnLessThanColumnCondition));
        }
    }
}
