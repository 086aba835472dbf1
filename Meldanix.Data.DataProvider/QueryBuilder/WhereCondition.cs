namespace Meldanix.Data.DataProvider.QueryBuilder
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;

    using Meldanix.Data.Utils;

    /// <summary>
    /// Condition comparing a column's value to a parameter value, where the column's value is less than the parameter's value.
    /// </summary>
    public sealed class ColumnLessThanCondition : IWhereCondition, IWhereItem, IEquatable<IWhereItem>, IEquatable<ColumnLessThanCondition>, IDynamicWhereParameterCondition
    {
        /// <summary>
        /// Column to use for the comparison.
        /// </summary>
        public IWhereColumn Column { get; }

        /// <summary>
        /// Initializes a new instance of the <see cref='ColumnLessThanCondition'/> class.
        /// </summary>
        /// <param name="IWhereColumn">Column to use for the comparison.</param>
        public ColumnLessThanCondition(IWhereColumn IWhereColumn)
        {
            // Only the column is kept. The value side is supplied later by CopyWithConstantValue,
            // which builds a ColumnLessThanValueCondition.
            this.Column = IWhereColumn;
        }

        /// <summary>
        /// Accepts the <see cref='IWhereConditionVisitor'/> for the item to be visited.
        /// </summary>
        /// <param name="visitor">Visitor to visit the item that should be modified by this operation.</param>
        public void Accept(IWhereConditionVisitor visitor)
        {
            // The visitor goes through Guard.VerifyArgumentNotNull before dispatch, so the check
            // runs before anything is visited.
            Guard.VerifyArgumentNotNull(visitor, nameof(visitor));
            // Here the static type is ColumnLessThanCondition, so the condition visitor's overload
            // for this exact type is chosen. A visitor has to handle the parameter form and the
            // bound value form separately.
            visitor.Visit(this);
        }

        /// <summary>
        /// Accepts the item visitor to visit this where item that is not a scope or condition.
        /// </summary>
        /// <param name="visitor">Visitor for the where item.</param>
        public void Accept(IWhereItemVisitor visitor)
        {
            Guard.VerifyArgumentNotNull(visitor, nameof(visitor));
            // The cast picks the IWhereCondition overload of Visit, so an item visitor handles
            // this as a condition, not as a scope or some other kind of where item.
            visitor.Visit((IWhereCondition)this);
        }

        /// <summary>
        /// Returns whether or not the passed object is considered equal to this <see cref='ColumnLessThanCondition'/> instance.
        /// </summary>
        /// <param name="other"><see cref='ColumnLessThanCondition'/> instance to compare to this one.</param>
        /// <returns>True if the <see cref='other'/> object represents the same statement as this one, false if otherwise.</returns>
        public bool Equals(IWhereItem other) => this.Equals(other as ColumnLessThanCondition);

        /// <summary>
        /// Returns whether or not the passed <see cref='ColumnLessThanCondition'/> is considered equal to this one.
        /// </summary>
        /// <param name="other"><see cref='ColumnLessThanCondition'/> to compare to this instance.</param>
        /// <returns>True if the <see cref='other'/> statement is represents the same statement as this one, false if otherwise.</returns>
        public bool Equals(ColumnLessThanCondition other)
        {
            // The as cast in the other Equals overloads turns any non-ColumnLessThanCondition into
            // null, so other condition types are unequal here.
            if (other == null)
            {
                return false;
            }

            // This is a shortcut for the same instance that skips the column comparison. It is
            // correct because an instance always equals itself.
            if (object.ReferenceEquals(this, other))
            {
                return true;
            }

            // Equality rests on Column alone, because the parameter form holds no value. Two slots
            // over equal columns are equal even if they would be bound to different values later.
            // GetHashCode also mixes in the type, so this never equals a less-than-or-equals slot
            // on the same column.
            return this.Column.Equals(other.Column);
        }

        /// <summary>
        /// Returns whether or not the passed object is considered equal to this <see cref='ColumnLessThanCondition'/> instance.
        /// </summary>
        /// <param name="obj"><see cref='ColumnLessThanCondition'/> instance to compare to this one.</param>
        /// <returns>True if the <see cref='obj'/> object represents the same statement as this one, false if otherwise.</returns>
        public override bool Equals(object obj) => this.Equals(obj as ColumnLessThanCondition);

        /// <summary>
        /// Returns an integer representation of this <see cref='ColumnLessThanCondition'/> instance to be used as the hash code
        /// for this object.
        /// </summary>
        /// <returns>An integer hash code for this object.</returns>
        public override int GetHashCode() => HashCodeHelper.Combine(this.Column, typeof(ColumnLessThanCondition));

        /// <summary>
        /// Creates a copy of this <see cref='ColumnLessThanCondition'/> with the first value in the given queue as the value on the right side of
        /// the comparison. If the queue is empty, no copy will be made.
        /// </summary>
        /// <param name="queue">Dequeue of values to use as dynamic values in the statement.</param>
        /// <returns>An <see cref='IWhereItem'/> copy with the first value in the queue interpreted as the right side value.</returns>
        public IWhereItem CopyWithConstantValue(Queue<object> queue)
        {
            // Each call consumes exactly one value. With a queue holding 5 then "abc", this
            // condition takes 5 and leaves "abc" for the next dynamic condition. Callers must walk
            // the conditions in the order the values were queued.
            if (queue != null && queue.Count > 0)
            {
                // The dequeued value is used as it is, with no type check, so a null or any other
                // object becomes the right side of the less-than comparison.
                return new ColumnLessThanValueCondition(this.Column, queue.Dequeue());
            }

            // With a null or empty queue the same instance comes back, not a copy. Comparing the
            // result to this by reference shows whether a value was bound.
            return this;
        }
    }
    /// <summary>
    /// Condition comparing two columns where the left value is less than
    /// or equal to the right.
    /// </summary>
    public sealed class ColumnLessThanEqualsColumnCondition : IWhereCondition, IWhereItem, IEquatable<IWhereItem>, IEquatable<ColumnLessThanEqualsColumnCondition>
    {
        /// <summary>
        /// The column to be used on the left side of the condition.
        /// </summary>
        public IWhereColumn LeftColumn { get; }

        /// <summary>
        /// The column to be used on the right side of the condition.
        /// </summary>
        public IWhereColumn RightColumn { get; }

        /// <summary>
        /// Initializes an instance of <see cref='ColumnLessThanEqualsColumnCondition'/>.
        /// </summary>
        /// <param name="leftColumn">The column to use on the left side of the condition.</param>
        /// <param name="rightColumn">The column to use on the right side of the condition.</param>
        public ColumnLessThanEqualsColumnCondition(IWhereColumn leftColumn, IWhereColumn rightColumn)
        {
            // The condition holds when LeftColumn is less than or equal to RightColumn, so
            // swapping the arguments reverses its meaning.
            LeftColumn = leftColumn;
            RightColumn = rightColumn;
        }

        /// <summary>
        /// Accepts the <see cref='IWhereConditionVisitor'/> for the item to be visited.
        /// </summary>
        /// <param name="visitor">Visitor to visit the item that should be modified by this operation.</param>
        public void Accept(IWhereConditionVisitor visitor)
        {
            Guard.VerifyArgumentNotNull(visitor, nameof(visitor));
            visitor.Visit(this);
        }

        /// <summary>
        /// Accepts the item visitor to visit this where item that is not a scope or condition.
        /// </summary>
        /// <param name="visitor">Visitor for the where item.</param>
        public void Accept(IWhereItemVisitor visitor)
        {
            Guard.VerifyArgumentNotNull(visitor, nameof(visitor));
            visitor.Visit((IWhereCondition)this);
        }

        /// <summary>
        /// Returns whether or not the passed <see cref='IWhereItem'/> is considered equal to this <see cref='ColumnLessThanEqualsColumnCondition'/>.
        /// </summary>
        /// <param name="other">Instance of an <see cref='IWhereItem'/> to compare to this <see cref='ColumnLessThanEqualsColumnCondition'/>.</param>
        /// <returns>True if the <see cref='other'/> instance represents the same statement as this one, false if otherwise.</returns>
        public bool Equals(IWhereItem other) => this.Equals(other as ColumnLessThanEqualsColumnCondition);
        
        /// <summary>
        /// Returns whether or not the passed <see cref="ColumnLessThanEqualsColumnCondition"/> is considered equal to this <see cref='ColumnLessThanEqualsColumnCondition'/>.
        /// </summary>
        /// <param name="other">Instance of a <see cref="ColumnLessThanEqualsColumnCondition"/> to compare to this <see cref='ColumnLessThanEqualsColumnCondition'/>.</param>
        /// <returns>True if the <see cref='other'/> instance represents the same statement as this one, false if otherwise.</returns>
        public bool Equals(ColumnLessThanEqualsColumnCondition other)
        {
            if (other == null)
            {
                return false;
            }

            if (object.ReferenceEquals(this, other))
            {
                return true;
            }

            // Column order counts: (a, b) and (b, a) are not equal, just as a <= b and b <= a are
            // different conditions. The hash takes the columns in the same order.
            return this.LeftColumn.Equals(other.LeftColumn) && this.RightColumn.Equals(other.RightColumn);
        }

        /// <summary>
        /// Returns whether or not the passed <see cref='obj'/> is considered equal to this <see cref='ColumnLessThanEqualsColumnCondition'/>.
        /// </summary>
        /// <param name="obj">Object to compare to this one.</param>
        /// <returns>True if the <see cref='obj'/> object represents the same statement as this one, false if otherwise.</returns>
        public override bool Equals(object obj) => this.Equals(obj as ColumnLessThanEqualsColumnCondition);

        /// <summary>
        /// Returns an integer representation of this <see cref='ColumnLessThanEqualsColumnCondition'/> instance to be used as the hash code
        /// for this object.
        /// </summary>
        /// <returns>An integer hash code for this object.</returns>
        public override int GetHashCode() => HashCodeHelper.Combine(this.LeftColumn, this.RightColumn, typeof(ColumnLessThanEqualsColumnCondition));
    }

    /// <summary>
    /// Condition comparing a column's value to a parameter value, where the column's value is less than or equal to the parameter's value.
    /// </summary>
    public sealed class ColumnLessThanEqualsCondition : IWhereCondition, IWhereItem, IEquatable<IWhereItem>, IEquatable<ColumnLessThanEqualsCondition>, IDynamicWhereParameterCondition
    {
        /// <summary>
        /// Column to use for the comparison.
        /// </summary>
        public IWhereColumn Column { get; }
        
        /// <summary>
        /// Initializes a new instance of the <see cref='ColumnLessThanEqualsCondition'/> class.
        /// </summary>
        /// <param name="IWhereColumn">Column to use for the comparison.</param>
        public ColumnLessThanEqualsCondition(IWhereColumn IWhereColumn)
        {
            // The parameter form stores only the column. The right side comes later from
            // CopyWithConstantValue.
            this.Column = IWhereColumn;
        }

        /// <summary>
        /// Accepts the <see cref='IWhereConditionVisitor'/> for the item to be visited.
        /// </summary>
        /// <param name="visitor">Visitor to visit the item that should be modified by this operation.</param>
        public void Accept(IWhereConditionVisitor visitor)
        {
            Guard.VerifyArgumentNotNull(visitor, nameof(visitor));
            visitor.Visit(this);
        }

        /// <summary>
        /// Accepts the item visitor to visit this where item that is not a scope or condition.
        /// </summary>
        /// <param name="visitor">Visitor for the where item.</param>
        public void Accept(IWhereItemVisitor visitor)
        {
            Guard.VerifyArgumentNotNull(visitor, nameof(visitor));
            visitor.Visit((IWhereCondition)this);
        }

        /// <summary>
        /// Returns whether or not the passed object is considered equal to this <see cref='ColumnLessThanEqualsCondition'/> instance.
        /// </summary>
        /// <param name="other"><see cref='ColumnLessThanEqualsCondition'/> instance to compare to this one.</param>
        /// <returns>True if the <see cref="other"/> object represents the same statement as this one, false if otherwise.</returns>
        public bool Equals(IWhereItem other) => this.Equals(other as ColumnLessThanEqualsCondition);

        /// <summary>
        /// Returns whether or not the passed <see cref='ColumnLessThanEqualsCondition'/> is considered equal to this one.
        /// </summary>
        /// <param name="other"><see cref='ColumnLessThanEqualsCondition'/> to compare to this instance.</param>
        /// <returns>True if the <see cref='other'/> statement is represents the same statement as this one, false if otherwise.</returns>
        public bool Equals(ColumnLessThanEqualsCondition other)
        {
            if (other == null)
            {
                return false;
            }

            if (object.ReferenceEquals(this, other))
            {
                return true;
            }

            // Equality rests on Column alone. The type, mixed into GetHashCode, keeps this apart
            // from a less-than slot on the same column.
            return this.Column.Equals(other.Column);
        }

        /// <summary>
        /// Returns whether or not the passed object is considered equal to this <see cref='ColumnLessThanEqualsCondition'/> instance.
        /// </summary>
        /// <param name="obj"><see cref='ColumnLessThanEqualsCondition'/> instance to compare to this one.</param>
        /// <returns>True if the <see cref='obj'/> object represents the same statement as this one, false if otherwise.</returns>
        public override bool Equals(object obj) => this.Equals(obj as ColumnLessThanEqualsCondition);

        /// <summary>
        /// Returns an integer representation of this <see cref="ColumnLessThanEqualsCondition"/> instance to be used as the hash code
        /// for this object.
        /// </summary>
        /// <returns>An integer hash code for this object.</returns>
        public override int GetHashCode() => HashCodeHelper.Combine(this.Column, typeof(ColumnLessThanEqualsCondition));

        /// <summary>
        /// Creates a copy of this <see cref='ColumnLessThanEqualsCondition'/> with the first value in the given queue as the value on the right side of
        /// the comparison. If the queue is empty, no copy will be made.
        /// </summary>
        /// <param name="queue">Dequeue of values to use as dynamic values in the statement.</param>
        /// <returns>An <see cref='IWhereItem'/> copy with the first value in the queue interpreted as the right side value.</returns>
        public IWhereItem CopyWithConstantValue(Queue<object> queue)
        {
            // One value is consumed per call, from the front of the queue. For example, with 10
            // then 20 queued, this copy compares against 10 and leaves 20 for the next slot.
            if (queue != null && queue.Count > 0)
            {
                // The dequeued value is used as it is, with no type check, and may be null.
                return new ColumnLessThanEqualsValueCondition(this.Column, queue.Dequeue());
            }

            // With a null or empty queue nothing is bound and this same instance is returned.
            return this;
        }
    }

    /// <summary>
    /// Condition comparing a column to a parameter value where the left value is less than
    /// or equal to the right.
    /// </summary>
    public sealed class ColumnLessThanEqualsValueCondition : IWhereCondition, IWhereItem, IEquatable<IWhereItem>, IEquatable<ColumnLessThanEqualsValueCondition>
    {
        /// <summary>
        /// The column to be used on the left side of the condition.
        /// </summary>
        public IWhereColumn Column { get; }

        /// <summary>
        /// The value on the right side of the condition.
        /// </summary>
        public object Value { get; set; }

        /// <summary>
        /// Initializes an instance of <see cref='ColumnLessThanEqualsValueCondition'/>.
        /// </summary>
        /// <param name="leftColumn">The column to use on the left side of the condition.</param>
        /// <param name="argumentValue">The value to use on the right side of the condition for this statement.</param>
        public ColumnLessThanEqualsValueCondition(IWhereColumn leftColumn, object argumentValue)
        {
            this.Column = leftColumn;
            // Value has a setter and takes part in GetHashCode. Changing it after the instance is
            // stored in a HashSet or used as a Dictionary key leaves it under its old hash, and
            // lookups would miss it.
            this.Value = argumentValue;
        }

        /// <summary>
        /// Accepts the <see cref='IWhereConditionVisitor'/> for the item to be visited.
        /// </summary>
        /// <param name="visitor">Visitor to visit the item that should be modified by this operation.</param>
        public void Accept(IWhereConditionVisitor visitor)
        {
            Guard.VerifyArgumentNotNull(visitor, nameof(visitor));
            visitor.Visit(this);
        }

        /// <summary>
        /// Accepts the item visitor to visit this where item that is not a scope or condition.
        /// </summary>
        /// <param name="visitor">Visitor for the where item.</param>
        public void Accept(IWhereItemVisitor visitor)
        {
            Guard.VerifyArgumentNotNull(visitor, nameof(visitor));
            visitor.Visit((IWhereCondition)this);
        }

        /// <summary>
        /// Returns whether or not the passed <see cref='IWhereItem'/> is considered equal to this <see cref='ColumnLessThanEqualsValueCondition'/>.
        /// </summary>
        /// <param name="other">Instance of an <see cref='IWhereItem'/> to compare to this <see cref='ColumnLessThanEqualsValueCondition'/>.</param>
        /// <returns>True if the <see cref='other'/> instance represents the same statement as this one, false if otherwise.</returns>
        public bool Equals(IWhereItem other) => this.Equals(other as ColumnLessThanEqualsValueCondition);
        
        /// <summary>
        /// Returns whether or not the passed <see cref="ColumnLessThanEqualsValueCondition"/> is considered equal to this <see cref='ColumnLessThanEqualsValueCondition'/>.
        /// </summary>
        /// <param name="other">Instance of a <see cref="ColumnLessThanEqualsValueCondition"/> to compare to this <see cref='ColumnLessThanEqualsValueCondition'/>.</param>
        /// <returns>True if the <see cref='other'/> instance represents the same statement as this one, false if otherwise.</returns>
        public bool Equals(ColumnLessThanEqualsValueCondition other)
        {
            if (other == null)
            {
                return false;
            }

            if (object.ReferenceEquals(this, other))
            {
                return true;
            }

            // Value is compared with its own Equals, so boxed values of different types are
            // unequal. An int 5 and a long 5 make two distinct conditions.
            return this.Column.Equals(other.Column) && object.Equals(this.Value, other.Value);
        }

        /// <summary>
        /// Returns whether or not the passed <see cref='obj'/> is considered equal to this <see cref='ColumnLessThanEqualsValueCondition'/>.
        /// </summary>
        /// <param name="obj">Object to compare to this one.</param>
        /// <returns>True if the <see cref='obj'/> object represents the same statement as this one, false if otherwise.</returns>
        public override bool Equals(object obj) => this.Equals(obj as ColumnLessThanEqualsValueCondition);

        /// <summary>
        /// Returns an integer representation of this <see cref="ColumnLessThanEqualsValueCondition"/> instance to be used as the hash code
        /// for this object.
        /// </summary>
        /// <returns>An integer hash code for this object.</returns>
        public override int GetHashCode() => HashCodeHelper.Combine(this.Column, this.Value, typeof(ColumnLessThanEqualsValueCondition));
    }

    /// <summary>
    /// Condition comparing a column to a parameter value where column to the left of the less than sign is
    /// less than the value on the right.
    /// </summary>
    public sealed class ColumnLessThanValueCondition : IWhereCondition, IWhereItem, IEquatable<IWhereItem>, IEquatable<ColumnLessThanValueCondition>
    {
        /// <summary>
        /// The column to be used on the left side of the condition.
        /// </summary>
        public IWhereColumn Column { get; }

        /// <summary>
        /// The value on the right side of the condition.
        /// </summary>
        public object Value { get; set; }

        /// <summary>
        /// Initializes an instance of <see cref='ColumnLessThanValueCondition'/>.
        /// </summary>
        /// <param name="leftColumn">The column to use on the left side of the condition.</param>
        /// <param name="argumentValue">The value to use on the right side of the condition for this statement.</param>
        public ColumnLessThanValueCondition(IWhereColumn leftColumn, object argumentValue)
        {
            this.Column = leftColumn;
            // Value has a setter and is part of GetHashCode. An instance stored in a hashed
            // collection would not be found after Value changes.
            this.Value = argumentValue;
        }

        /// <summary>
        /// Accepts the <see cref='IWhereConditionVisitor'/> for the item to be visited.
        /// </summary>
        /// <param name="visitor">Visitor to visit the item that should be modified by this operation.</param>
        public void Accept(IWhereConditionVisitor visitor)
        {
            Guard.VerifyArgumentNotNull(visitor, nameof(visitor));
            visitor.Visit(this);
        }

        /// <summary>
        /// Accepts the item visitor to visit this where item that is not a scope or condition.
        /// </summary>
        /// <param name="visitor">Visitor for the where item.</param>
        public void Accept(IWhereItemVisitor visitor)
        {
            Guard.VerifyArgumentNotNull(visitor, nameof(visitor));
            visitor.Visit((IWhereCondition)this);
        }

        /// <summary>
        /// Returns whether or not the passed object is considered equal to this <see cref='ColumnLessThanValueCondition'/> instance.
        /// </summary>
        /// <param name="other"><see cref='ColumnLessThanValueCondition'/> instance to compare to this one.</param>
        /// <returns>True if the <see cref='other'/> object represents the same statement as this <see cref='ColumnLessThanValueCondition'/> instance, false if otherwise.</returns>
        public bool Equals(IWhereItem other) => this.Equals(other as ColumnLessThanValueCondition);
        
        /// <summary>
        /// Returns whether or not the passed <see cref='ColumnLessThanValueCondition'/> is considered equal to this <see cref='ColumnLessThanValueCondition'/>.
        /// </summary>
        /// <param name="other">Instance of a <see cref='ColumnLessThanValueCondition'/> to compare to this <see cref='ColumnLessThanValueCondition'/>.</param>
        /// <returns>True if the <see cref='other'/> instance represents the same statement as this one, false if otherwise.</returns>
        public bool Equals(ColumnLessThanValueCondition other)
        {
            if (other == null)
            {
                return false;
            }

            if (object.ReferenceEquals(this, other))
            {
                return true;
            }

            // Both column and value must match. A boxed int 5 and a boxed long 5 do not match,
            // because Value uses its own Equals.
            return this.Column.Equals(other.Column) && object.Equals(this.Value, other.Value);
        }

        /// <summary>
        /// Returns whether or not the passed object is considered equal to this <see cref='ColumnLessThanValueCondition'/> instance.
        /// </summary>
        /// <param name="obj">Instance of <see cref='ColumnLessThanValueCondition'/> to compare to this one.</param>
        /// <returns>True if the <see cref='obj'/> object represents the same statement as this <see cref='ColumnLessThanValueCondition'/> instance, false if otherwise.</returns>
        public override bool Equals(object obj) => this.Equals(obj as ColumnLessThanValueCondition);

        /// <summary>
        /// Returns an integer representation of this <see cref='ColumnLessThanValueCondition'/> instance to be used as the hash code
        /// for this object.
        /// </summary>
        /// <returns>An integer hash code for this object.</returns>
        public override int GetHashCode() => HashCodeHelper.Combine(this.Column, this.Value, typeof(ColumnLessThanValueCondition));
    }

    /// <summary>
    /// Condition detailing a column that must relate (case sensitive or not) Like the equvilent parameter.
    /// </summary>
    public sealed class ColumnLikeCondition : IWhereCondition, IWhereItem, IEquatable<IWhereItem>, IEquatable<ColumnLikeCondition>, IDynamicWhereParameterCondition
    {
        /// <summary>
        /// Column to use for the comparison.
        /// </summary>
        public IWhereColumn Column { get; }

        /// <summary>
        /// Determines if this condition is case insensitive.
        /// </summary>
        public bool IsCaseInsensitive { get; }

        /// <summary>
        /// Initializes a new instance of the <see cref='ColumnLikeCondition'/> class.
        /// </summary>
        /// <param name="IWhereColumn">Column to use for the comparison.</param>
        /// <param name="isCaseInsensitive">Whether or not this condition should be case insensitive.</param>
        public ColumnLikeCondition(IWhereColumn IWhereColumn, bool isCaseInsensitive)
        {
            // The case flag set here is copied into the ColumnLikeValueCondition built when a
            // value is bound.
            this.Column = IWhereColumn;
            this.IsCaseInsensitive = isCaseInsensitive;
        }

        /// <summary>
        /// Accepts the <see cref='IWhereConditionVisitor'/> for the item to be visited.
        /// </summary>
        /// <param name="visitor">Visitor to visit the item that should be modified by this operation.</param>
        public void Accept(IWhereConditionVisitor visitor)
        {
            Guard.VerifyArgumentNotNull(visitor, nameof(visitor));
            visitor.Visit(this);
        }

        /// <summary>
        /// Accepts the item visitor to visit this where item that is not a scope or condition.
        /// </summary>
        /// <param name="visitor">Visitor for the where item.</param>
        public void Accept(IWhereItemVisitor visitor)
        {
            Guard.VerifyArgumentNotNull(visitor, nameof(visitor));
            visitor.Visit((IWhereCondition)this);
        }

        /// <summary>
        /// Returns whether or not the passed object is considered equal to this <see cref='ColumnLikeCondition'/> instance.
        /// </summary>
        /// <param name="other"><see cref='ColumnLikeCondition'/> instance to compare to this one.</param>
        /// <returns>True if the <see cref='other'/> represents the same statement as this <see cref='ColumnLikeCondition'/> instance, false if otherwise.</returns>
        public bool Equals(IWhereItem other) => this.Equals(other as ColumnLikeCondition);
        
        /// <summary>
        /// Returns whether or not the passed <see cref='ColumnLikeCondition'/> is considered equal to this one.
        /// </summary>
        /// <param name="other"><see cref='ColumnLikeCondition'/> to compare to this instance.</param>
        /// <returns>True if the <see cref='other'/> statement is represents the same statement as this one, false if otherwise.</returns>
        public bool Equals(ColumnLikeCondition other)
        {
            if (other == null)
            {
                return false;
            }

            if (object.ReferenceEquals(this, other))
            {
                return true;
            }

            // IsCaseInsensitive takes part in equality and hashing. A case-sensitive and a
            // case-insensitive Like on the same column are distinct conditions.
            return this.Column.Equals(other.Column) && this.IsCaseInsensitive == other.IsCaseInsensitive;
        }

        /// <summary>
        /// Returns whether or not the passed object is considered equal to this <see cref='ColumnLikeCondition'/> instance.
        /// </summary>
        /// <param name="obj"><see cref='ColumnLikeCondition'/> instance to compare to this one.</param>
        /// <returns>True if the <see cref='obj'/> object represents the same statement as this <see cref='ColumnLikeCondition'/> instance, false if otherwise.</returns>
        public override bool Equals(object obj) => this.Equals(obj as ColumnLikeCondition);

        /// <summary>
        /// Returns an integer representation of this <see cref='ColumnLikeCondition'/> instance to be used as the hash code
        /// for this object.
        /// </summary>
        /// <returns>An integer hash code for this object.</returns>
        public override int GetHashCode() => HashCodeHelper.Combine(this.Column, this.IsCaseInsensitive, typeof(ColumnLikeCondition));

        /// <summary>
        /// Creates a copy of this <see cref='ColumnLikeCondition'/> with the first value in the given queue as the value on the right side of
        /// the comparison. If the queue is empty, no copy will be made.
        /// </summary>
        /// <param name="queue">Dequeue of values to use as dynamic values in the statement.</param>
        /// <returns>An <see cref='IWhereItem'/> copy with the first value in the queue interpreted as the right side value.</returns>
        public IWhereItem CopyWithConstantValue(Queue<object> queue)
        {
            // One value is taken per call, in queue order. A null or empty queue leaves this
            // parameter slot unbound and returns the same instance.
            if (queue != null && queue.Count > 0)
            {
                // The case setting is handed to the value form, so binding the value never changes
                // how the pattern is matched.
                return new ColumnLikeValueCondition(this.Column, queue.Dequeue(), this.IsCaseInsensitive);
            }

            return this;
        }
	}
    /// <summary>
    /// Condition detailing a column that must relate (case sensitive or not) Like the equvilent parameter.
    /// </summary>
    public sealed class ColumnLikeValueCondition : IWhereCondition, IWhereItem, IEquatable<IWhereItem>, IEquatable<ColumnLikeValueCondition>
    {
        /// <summary>
        /// The column to be used on the left side of the condition.
        /// </summary>
        public IWhereColumn Column { get; }
        
        /// <summary>
        /// The value on the right side of the condition.
        /// </summary>
        public object Value { get; }

        /// <summary>
        /// Determines if this condition is case insensitive.
        /// </summary>
        public bool IsCaseInsensitive { get; }

        /// <summary>
        /// Initializes an instance of <see cref='ColumnLikeValueCondition'/>.
        /// </summary>
        /// <param name="leftColumn">The column to use on the left side of the condition.</param>
        /// <param name="argumentValue">The value to use on the right side of the condition for this statement.</param>
        /// <param name="isCaseInsensitive">Whether or not this condition should be case insensitive.</param>
        public ColumnLikeValueCondition(IWhereColumn leftColumn, object argumentValue, bool isCaseInsensitive)
        {
            // Value is read-only here, unlike in the less-than value forms, so its hash stays
            // fixed after construction.
            this.Column = leftColumn;
            this.Value = argumentValue;
            this.IsCaseInsensitive = isCaseInsensitive;
        }

        /// <summary>
        /// Accepts the <see cref='IWhereConditionVisitor'/> for the item to be visited.
        /// </summary>
        /// <param name="visitor">Visitor to visit the item that should be modified by this operation.</param>
        public void Accept(IWhereConditionVisitor visitor)
        {
            Guard.VerifyArgumentNotNull(visitor, nameof(visitor));
            visitor.Visit(this);
        }

        /// <summary>
        /// Accepts the item visitor to visit this where item that is not a scope or condition.
        /// </summary>
        /// <param name="visitor">Visitor for the where item.</param>
        public void Accept(IWhereItemVisitor visitor)
        {
            Guard.VerifyArgumentNotNull(visitor, nameof(visitor));
            visitor.Visit((IWhereCondition)this);
        }

        /// <summary>
        /// Returns whether or not the passed <see cref='IWhereItem'/> is considered equal to this <see cref='ColumnLikeValueCondition'/>.
        /// </summary>
        /// <param name="other">Instance of an <see cref='IWhereItem'/> to compare to this <see cref='ColumnLikeValueCondition'/>.</param>
        /// <returns>True if the <see cref='other'/> instance represents the same statement as this <see cref='ColumnLikeValueCondition'/> instance, false if otherwise.</returns>
        public bool Equals(IWhereItem other) => this.Equals(other as ColumnLikeValueCondition);
        
        /// <summary>
        /// Returns whether or not the passed <see cref="ColumnLikeValueCondition"/> is considered equal to this <see cref='ColumnLikeValueCondition'/>.
        /// </summary>
        /// <param name="other">Instance of an <see cref="ColumnLikeValueCondition"/> to compare to this <see cref='ColumnLikeValueCondition'/>.</param>
        /// <returns>True if the <see cref='other'/> instance represents the same statement as this one, false if otherwise.</returns>
        public bool Equals(ColumnLikeValueCondition other)
        {
            if (other == null)
            {
                return false;
            }

            if (object.ReferenceEquals(this, other))
            {
                return true;
            }

            // All three parts must match. A pattern "a%" with case-insensitive matching is a
            // different condition from "a%" with case-sensitive matching.
            return this.Column.Equals(other.Column) && object.Equals(this.Value, other.Value) && this.IsCaseInsensitive == other.IsCaseInsensitive;
        }

        /// <summary>
        /// Returns whether or not the passed object is considered equal to this <see cref='ColumnLikeValueCondition'/> instance.
        /// </summary>
        /// <returns>True if the <see cref='obj'/> object represents the same statement as this <see cref='ColumnLikeValueCondition'/> instance, false if otherwise.</returns>
        public override bool Equals(object obj) => this.Equals(obj as ColumnLikeValueCondition);

        /// <summary>
        /// Returns an integer representation of this <see cref="ColumnLikeValueCondition"/> instance to be used as the hash code
        /// for this object.
        /// </summary>
        /// <returns>An integer hash code for this object.</returns>
        public override int GetHashCode() => HashCodeHelper.Combine(this.Column, this.Value, this.IsCaseInsensitive, typeof(ColumnLikeValueCondition));
    }

    /// <summary>
    /// Condition comparing that the left column is not equal to the right column value.
    /// </summary>
    public sealed class ColumnNotEqualsColumnCondition : IWhereCondition, IWhereItem, IEquatable<IWhereItem>, IEquatable<ColumnNotEqualsColumnCondition>
    {
        /// <summary>
        /// The column to be used on the left side of the condition.
        /// </summary>
        public IWhereColumn LeftColumn { get; }

        /// <summary>
        /// The column to be used on the right side of the condition.
        /// </summary>
        public IWhereColumn RightColumn { get; }

        /// <summary>
        /// Determines if this condition is case insensitive.
        /// </summary>
        public bool IsCaseInsensitive { get; }

        /// <summary>
        /// Initializes an instance of <see cref='ColumnNotEqualsColumnCondition'/>.
        /// </summary>
        /// <param name="leftColumn">The column to use on the left side of the condition.</param>
        /// <param name="rightColumn">The column to use on the right side of the condition.</param>
        /// <param name="isCaseInsensitive">Whether or not this condition should be case insensitive.</param>
        public ColumnNotEqualsColumnCondition(IWhereColumn leftColumn, IWhereColumn rightColumn, bool isCaseInsensitive)
        {
            // Left and right are kept in the order given, and equality depends on that order.
            this.LeftColumn = leftColumn;
            this.RightColumn = rightColumn;
            this.IsCaseInsensitive = isCaseInsensitive;
        }

        /// <summary>
        /// Accepts the <see cref='IWhereConditionVisitor'/> for the item to be visited.
        /// </summary>
        /// <param name="visitor">Visitor to visit the item that should be modified by this operation.</param>
        public void Accept(IWhereConditionVisitor visitor)
        {
            Guard.VerifyArgumentNotNull(visitor, nameof(visitor));
            visitor.Visit(this);
        }

        /// <summary>
        /// Accepts the item visitor to visit this where item that is not a scope or condition.
        /// </summary>
        /// <param name="visitor">Visitor for the where item.</param>
        public void Accept(IWhereItemVisitor visitor)
        {
            Guard.VerifyArgumentNotNull(visitor, nameof(visitor));
            visitor.Visit((IWhereCondition)this);
        }

        /// <summary>
        /// Returns whether or not the passed <see cref='IWhereItem'/> is considered equal to this <see cref='ColumnNotEqualsColumnCondition'/>.
        /// </summary>
        /// <param name="other">Instance of an <see cref='IWhereItem'/> to compare to this <see cref='ColumnNotEqualsColumnCondition'/>.</param>
        /// <returns>True if the <see cref='other'/> instance represents the same statement as this <see cref='ColumnNotEqualsColumnCondition'/> instance, false if otherwise.</returns>
        public bool Equals(IWhereItem other) => this.Equals(other as ColumnNotEqualsColumnCondition);
        
        /// <summary>
        /// Returns whether or not the passed <see cref="ColumnNotEqualsColumnCondition"/> is considered equal to this <see cref='ColumnNotEqualsColumnCondition'/>.
        /// </summary>
        /// <param name="other">Instance of an <see cref="ColumnNotEqualsColumnCondition"/> to compare to this <see cref='ColumnNotEqualsColumnCondition'/>.</param>
        /// <returns>True if the <see cref='other'/> instance represents the same statement as this <see cref='ColumnNotEqualsColumnCondition'/> instance, false if otherwise.</returns>
        public bool Equals(ColumnNotEqualsColumnCondition other)
        {
            if (other == null)
            {
                return false;
            }

            if (object.ReferenceEquals(this, other))
            {
                return true;
            }

            // Column order counts here even though not-equals reads the same either way.
            // Conditions on (a, b) and on (b, a) compare unequal and hash differently.
            return this.LeftColumn.Equals(other.LeftColumn)
                && this.RightColumn.Equals(other.RightColumn)
                && this.IsCaseInsensitive == other.IsCaseInsensitive;
        }

        /// <summary>
        /// Returns whether or not the passed <see cref='obj'/> is considered equal to this <see cref='ColumnNotEqualsColumnCondition'/>.
        /// </summary>
        /// <param name="obj">Object to compare to this one.</param>
        /// <returns>True if the <see cref='obj'/> object represents the same statement as this <see cref='ColumnNotEqualsColumnCondition'/> instance, false if otherwise.</returns>
        public override bool Equals(object obj) => this.Equals(obj as ColumnNotEqualsColumnCondition);

        /// <summary>
        /// Returns an integer representation of this <see cref="ColumnNotEqualsColumnCondition"/> instance to be used as the hash code
        /// for this object.
        /// </summary>
        /// <returns>An integer hash code for this object.</returns>
        public override int GetHashCode() => HashCodeHelper.Combine(this.LeftColumn, this.RightColumn, this.IsCaseInsensitive, typeof(ColumnNotEqualsColumnCondition));
    }

    /// <summary>
    /// Condition comparing a column's value to a parameter value, where the column's value is not equal to the parameter's value.
    /// </summary>
    public sealed class ColumnNotEqualsCondition : IWhereCondition, IWhereItem, IEquatable<IWhereItem>, IEquatable<ColumnNotEqualsCondition>, IDynamicWhereParameterCondition
    {
        /// <summary>
        /// Column to use for the comparison.
        /// </summary>
        public IWhereColumn Column { get; }

        /// <summary>
        /// Determines if this condition is case insensitive.
        /// </summary>
        public bool IsCaseInsensitive { get; }

        /// <summary>
        /// Initializes a new instance of the <see cref='ColumnNotEqualsCondition'/> class.
        /// </summary>
        /// <param name="IWhereColumn">Column to use for the comparison.</param>
        /// <param name="isCaseInsensitive">Whether or not this condition should be case insensitive.</param>
        public ColumnNotEqualsCondition(IWhereColumn IWhereColumn, bool isCaseInsensitive)
        {
            // The case flag set here is copied into the ColumnNotEqualsValueCondition built when a
            // value is bound.
            this.Column = IWhereColumn;
            this.IsCaseInsensitive = isCaseInsensitive;
        }
        
        /// <summary>
        /// Accepts the <see cref='IWhereConditionVisitor'/> for the item to be visited.
        /// </summary>
        /// <param name="visitor">Visitor to visit the item that should be modified by this operation.</param>
        public void Accept(IWhereConditionVisitor visitor)
        {
            Guard.VerifyArgumentNotNull(visitor, nameof(visitor));
            visitor.Visit(this);
        }

        /// <summary>
        /// Accepts the item visitor to visit this where item that is not a scope or condition.
        /// </summary>
        /// <param name="visitor">Visitor for the where item.</param>
        public void Accept(IWhereItemVisitor visitor)
        {
            Guard.VerifyArgumentNotNull(visitor, nameof(visitor));
            visitor.Visit((IWhereCondition)this);
        }

        /// <summary>
        /// Returns whether or not the passed <see cref='IWhereItem'/> is considered equal to this <see cref='ColumnNotEqualsCondition'/> instance.
        /// </summary>
        /// <param name="other"><see cref='IWhereItem'/> instance to compare to this one.</param>
        /// <returns>True if the <see cref='other'/> object represents the same statement as this <see cref='ColumnNotEqualsCondition'/> instance, false if otherwise.</returns>
        public bool Equals(IWhereItem other) => this.Equals(other as ColumnNotEqualsCondition);
        
        /// <summary>
        /// Returns whether or not the passed <see cref='ColumnNotEqualsCondition'/> is considered equal to this one.
        /// </summary>
        /// <param name="other"><see cref='ColumnNotEqualsCondition'/> to compare to this instance.</param>
        /// <returns>True if the <see cref='other'/> statement is represents the same statement as this one, false if otherwise.</returns>
        public bool Equals(ColumnNotEqualsCondition other)
        {
            if (other == null)
            {
                return false;
            }

            if (object.ReferenceEquals(this, other))
            {
                return true;
            }

            // The case flag is part of identity, as in the bound value form, so the slot and its
            // copy agree on what makes two conditions different.
            return this.Column.Equals(other.Column) && this.IsCaseInsensitive == other.IsCaseInsensitive;
        }

        /// <summary>
        /// Returns whether or not the passed <see cref='obj'/> is considered equal to this <see cref='ColumnNotEqualsCondition'/> instance.
        /// </summary>
        /// <param name="obj"><see cref='ColumnNotEqualsCondition'/> instance to compare to this one.</param>
        /// <returns>True if the <see cref='obj'/> object represents the same statement as this <see cref='ColumnNotEqualsCondition'/> instance, false if otherwise.</returns>
        public override bool Equals(object obj) => this.Equals(obj as ColumnNotEqualsCondition);

        /// <summary>
        /// Returns an integer representation of this <see cref="ColumnNotEqualsCondition"/> instance to be used as the hash code
        /// for this object.
        /// </summary>
        /// <returns>An integer hash code for this object.</returns>
        public override int GetHashCode() => HashCodeHelper.Combine(this.Column, this.IsCaseInsensitive, typeof(ColumnNotEqualsCondition));

        /// <summary>
        /// Creates a copy of this <see cref='ColumnNotEqualsCondition'/> with the first value in the given queue as the value on the right side of
        /// the comparison. If the queue is empty, no copy will be made.
        /// </summary>
        /// <param name="queue">Dequeue of values to use as dynamic values in the statement.</param>
        /// <returns>An <see cref='IWhereItem'/> copy with the first value in the queue interpreted as the right side value.</returns>
        public IWhereItem CopyWithConstantValue(Queue<object> queue)
        {
            // One value per call is taken from the front of the queue. Any object, null included,
            // becomes the right side without a type check.
            if (queue != null && queue.Count > 0)
            {
                // IsCaseInsensitive passes to the copy along with the dequeued value.
                return new ColumnNotEqualsValueCondition(this.Column, queue.Dequeue(), this.IsCaseInsensitive);
            }

            // With nothing to bind, the parameter form itself is returned and the queue is left as
            // it was.
            return this;
        }
    }
    /// <summary>
    /// Condition comparing a column to a parameter value where the left side value is not equal to the right value.
    /// </summary>
    public sealed class ColumnNotEqualsValueCondition : IWhereCondition, IWhereItem, IEquatable<IWhereItem>, IEquatable<ColumnNotEqualsValueCondition>
    {
        /// <summary>
        /// The column to be used on the left side of the condition.
        /// </summary>
        public IWhereColumn Column { get; }

        /// <summary>
        /// The value on the right side of the condition.
        /// </summary>
        public object Value { get; }

        /// <summary>
        /// Determines if this condition is case insensitive.
        /// </summary>
        public bool IsCaseInsensitive { get; }

        /// <summary>
        /// Initializes an instance of <see cref='ColumnNotEqualsValueCondition'/>.
        /// </summary>
        /// <param name="leftColumn">The column to use on the left side of the condition.</param>
        /// <param name="argumentValue">The value to use on the right side of the condition for this statement.</param>
        /// <param name="isCaseInsensitive">Whether or not this condition should be case insensitive.</param>
        public ColumnNotEqualsValueCondition(IWhereColumn leftColumn, object argumentValue, bool isCaseInsensitive)
        {
            // Value is read-only, so the hash computed from it stays stable for the instance's
            // life.
            this.Column = leftColumn;
            this.Value = argumentValue;
            this.IsCaseInsensitive = isCaseInsensitive;
        }

        /// <summary>
        /// Accepts the <see cref='IWhereConditionVisitor'/> for the item to be visited.
        /// </summary>
        /// <param name="visitor">Visitor to visit the item that should be modified by this operation.</param>
        public void Accept(IWhereConditionVisitor visitor)
        {
            Guard.VerifyArgumentNotNull(visitor, nameof(visitor));
            visitor.Visit(this);
        }

        /// <summary>
        /// Accepts the item visitor to visit this where item that is not a scope or condition.
        /// </summary>
        /// <param name="visitor">Visitor for the where item.</param>
        public void Accept(IWhereItemVisitor visitor)
        {
            Guard.VerifyArgumentNotNull(visitor, nameof(visitor));
            visitor.Visit((IWhereCondition)this);
        }

        /// <summary>
        /// Returns whether or not the passed <see cref='IWhereItem'/> is considered equal to this <see cref='ColumnNotEqualsValueCondition'/>.
        /// </summary>
        /// <param name="other">Instance of an <see cref='IWhereItem'/> to compare to this <see cref='ColumnNotEqualsValueCondition'/>.</param>
        /// <returns>True if the <see cref='other'/> instance represents the same statement as this <see cref='ColumnNotEqualsValueCondition'/> instance, false if otherwise.</returns>
        public bool Equals(IWhereItem other) => this.Equals(other as ColumnNotEqualsValueCondition);
        
        /// <summary>
        /// Returns whether or not the passed <see cref="ColumnNotEqualsValueCondition"/> is considered equal to this <see cref='ColumnNotEqualsValueCondition'/>.
        /// </summary>
        /// <param name="other">Instance of an <see cref="ColumnNotEqualsValueCondition"/> to compare to this <see cref='ColumnNotEqualsValueCondition'/>.</param>
        /// <returns>True if the <see cref='other'/> instance represents the same statement as this <see cref='ColumnNotEqualsValueCondition'/> instance, false if otherwise.</returns>
        public bool Equals(ColumnNotEqualsValueCondition other)
        {
            if (other == null)
            {
                return false;
            }

            if (object.ReferenceEquals(this, other))
            {
                return true;
            }

            // Column, value and case flag must all match. Value uses its own Equals, so values of
            // different runtime types never match.
            return this.Column.Equals(other.Column) && object.Equals(this.Value, other.Value) && this.IsCaseInsensitive == other.IsCaseInsensitive;
        }

        /// <summary>
        /// Returns whether or not the passed <see cref='obj'/> is considered equal to this <see cref='ColumnNotEqualsValueCondition'/>.
        /// </summary>
        /// <param name="obj">Object to compare to this one.</param>
        /// <returns>True if the <see cref='obj'/> object represents the same statement as this <see cref='ColumnNotEqualsValueCondition'/> instance, false if otherwise.</returns>
        public override bool Equals(object obj) => this.Equals(obj as ColumnNotEqualsValueCondition);

        /// <summary>
        /// Returns an integer representation of this <see cref="ColumnNotEqualsValueCondition"/> instance to be used as the hash code
        /// for this object.
        /// </summary>
        /// <returns>An integer hash code for this object.</returns>
        public override int GetHashCode() => HashCodeHelper.Combine(this.Column, this.Value, this.IsCaseInsensitive, typeof(ColumnNotEqualsValueCondition));
    }

    /// <summary>
    /// Condition comparing a column to a set of parameterized values to determine if the value is not contained
    /// in the set of values provided by the call.
    /// </summary>
    public sealed class ColumnNotInCondition : IWhereCondition, IWhereItem, IEquatable<IWhereItem>, IEquatable<ColumnNotInCondition>, IDynamicWhereParameterCondition
    {
        /// <summary>
        /// The column that must not exist in the set of values.
        /// </summary>
        public IWhereColumn Column { get; }

        /// <summary>
        /// Determines if this condition is case insensitive.
        /// </summary>
        public bool IsCaseInsensitive { get; }

        /// <summary>
        /// Initializes an instance of <see cref='ColumnNotInCondition'/>.
        /// </summary>
        /// <param name="IWhereColumn">The column that must not exist in the set of values.</param>
        /// <param name="isCaseInsensitive">Whether or not this condition should be case insensitive.</param>
        public ColumnNotInCondition(IWhereColumn IWhereColumn, bool isCaseInsensitive)
        {
            // The case flag given here is carried into the ColumnNotInValuesCondition created when
            // a list is bound.
            this.Column = IWhereColumn;
            this.IsCaseInsensitive = isCaseInsensitive;
        }

        /// <summary>
        /// Accepts the <see cref='IWhereConditionVisitor'/> for the item to be visited.
        /// </summary>
        /// <param name="visitor">Visitor to visit the item that should be modified by this operation.</param>
        public void Accept(IWhereConditionVisitor visitor)
        {
            Guard.VerifyArgumentNotNull(visitor, nameof(visitor));
            // The condition visitor is given the parameter form. The bound form,
            // ColumnNotInValuesCondition, has its own overload.
            visitor.Visit(this);
        }

        /// <summary>
        /// Accepts the item visitor to visit this where item that is not a scope or condition.
        /// </summary>
        /// <param name="visitor">Visitor for the where item.</param>
        public void Accept(IWhereItemVisitor visitor)
        {
            Guard.VerifyArgumentNotNull(visitor, nameof(visitor));
            // The cast selects the condition overload on the item visitor.
            visitor.Visit((IWhereCondition)this);
        }

        /// <summary>
        /// Returns whether or not the passed <see cref='IWhereItem'/> is considered equal to this <see cref='ColumnNotInCondition'/> instance.
        /// </summary>
        /// <param name="other"><see cref='IWhereItem'/> instance to compare to this one.</param>
        /// <returns>True if the <see cref='other'/> object represents the same statement as this <see cref='ColumnNotInCondition'/> instance, false if otherwise.</returns>
        public bool Equals(IWhereItem other) => this.Equals(other as ColumnNotInCondition);
        
        /// <summary>
        /// Returns whether or not the passed <see cref='ColumnNotInCondition'/> is considered equal to this one.
        /// </summary>
        /// <param name="other"><see cref='ColumnNotInCondition'/> to compare to this instance.</param>
        /// <returns>True if the <see cref='other'/> statement is represents the same statement as this one, false if otherwise.</returns>
        public bool Equals(ColumnNotInCondition other)
        {
            // As in the other slots, the as cast in the overloads turns other condition types into
            // null here, so they are unequal.
            if (other == null)
            {
                return false;
            }

            if (object.ReferenceEquals(this, other))
            {
                return true;
            }

            // Only the column and the case flag identify the slot. The list it will be bound to
            // plays no part until CopyWithConstantValue runs.
            return this.Column.Equals(other.Column) && this.IsCaseInsensitive == other.IsCaseInsensitive;
        }

        /// <summary>
        /// Returns whether or not the passed <see cref='obj'/> is considered equal to this <see cref='ColumnNotInCondition'/> instance.
        /// </summary>
        /// <param name="obj"><see cref='ColumnNotInCondition'/> instance to compare to this one.</param>
        /// <returns>True if the <see cref='obj'/> object represents the same statement as this <see cref='ColumnNotInCondition'/> instance, false if otherwise.</returns>
        public override bool Equals(object obj) => this.Equals(obj as ColumnNotInCondition);

        /// <summary>
        /// Returns an integer representation of this <see cref="ColumnNotInCondition"/> instance to be used as the hash code
        /// for this object.
        /// </summary>
        /// <returns>An integer hash code for this object.</returns>
        public override int GetHashCode() => HashCodeHelper.Combine(this.Column, this.IsCaseInsensitive, typeof(ColumnNotInCondition));

        /// <summary>
        /// Creates a copy of this <see cref='ColumnNotInCondition'/> instance with the first value in the given queue as the value to be compared against this column.
        /// </summary>
        /// <param name="queue">Dequeue of values to use as dynamic values in the statement.</param>
        /// <returns>An <see cref='IWhereItem'/> copy with the first value in the queue interpreted as the right side value.</returns>
        public IWhereItem CopyWithConstantValue(Queue<object> queue)
        {
            // Unlike the other parameter forms, not-in may throw. A null or empty queue still
            // returns this unchanged and consumes nothing.
            if (queue != null && queue.Count > 0)
            {
                // The value is dequeued before its type is checked. If the exception below is
                // thrown, the queue has already lost this value, and later conditions would pair
                // with the wrong entries.
                var value = queue.Dequeue();

                // Only an InClauseList is accepted. A single scalar is rejected, not wrapped into
                // a one-item list, because not-in compares the column against a whole set.
                if (value is InClauseList list)
                {
                    // IsCaseInsensitive passes into the constant form, so the bound copy keeps the
                    // same matching mode.
                    return new ColumnNotInValuesCondition(this.Column, list, this.IsCaseInsensitive);
                }

                // For example, an int 5 at the head of the queue ends here with a
                // QueryBuildingException that names System.Int32 as the provided type.
                throw new QueryBuildingException($"Expecting parameter of type '{typeof(InClauseList)}'. Provided parameter of type '{value.GetType()}'");
            }

            return this;
        }
    }

    /// <summary>
    /// Condition comparing a column to fields of records returned from a sub select query.
    /// </summary>
    public sealed class ColumnNotInQueryCondition : IWhereCondition, IWhereItem, IEquatable<IWhereItem>, IEquatable<ColumnNotInQueryCondition>
    {
        /// <summary>
        /// The column to be used on the left side of the condition.
        /// </summary>
        public IWhereColumn Column { get; }

        /// <summary>
        /// Query object that will be interpreted as a subquery, providing columns that this column must match for the condition to build.
        /// </summary>
        internal ISelectQuery Query { get; }

        /// <summary>
        /// Initializes an instance of <see cref='ColumnNotInQueryCondition'/>.
        /// </summary>
        /// <param name="leftColumn">The column to use on the left side of the condition.</param>
        /// <param name="query">Sub select query reference.</param>
        internal ColumnNotInQueryCondition(IWhereColumn leftColumn, ISelectQuery query)
        {
            // The constructor is internal, so conditions holding a sub-query can only be created
            // inside this assembly.
            this.Column = leftColumn;
            this.Query = query;
        }

        /// <summary>
        /// Builds a subquery using the passed <see cref='SelectQueryBuilder'/>.
        /// </summary>
        /// <param name="builder">Builder to use in the dynamic constructions.</param>
        public void BuildSubQuery(SelectQueryBuilder builder)
        {
            // The builder is checked before Query is asked to configure it.
            Guard.VerifyArgumentNotNull(builder, nameof(builder));
            // Building the sub-query is left entirely to Query. This condition adds nothing to the
            // builder itself.
            this.Query.ConfigureSelectQuery(builder);
        }

        /// <summary>
        /// Accepts the <see cref='IWhereConditionVisitor'/> for the item to be visited.
        /// </summary>
        /// <param name="visitor">Visitor to visit the item that should be modified by this operation.</param>
        public void Accept(IWhereConditionVisitor visitor)
        {
            Guard.VerifyArgumentNotNull(visitor, nameof(visitor));
            visitor.Visit(this);
        }

        /// <summary>
        /// Accepts the item visitor to visit this where item that is not a scope or condition.
        /// </summary>
        /// <param name="visitor">Visitor for the where item.</param>
        public void Accept(IWhereItemVisitor visitor)
        {
            Guard.VerifyArgumentNotNull(visitor, nameof(visitor));
            // The cast selects the condition overload on the item visitor, even though this
            // condition also carries a sub-query.
            visitor.Visit((IWhereCondition)this);
        }

        /// <summary>
        /// Returns whether or not the passed <see cref='IWhereItem'/> is considered equal to this <see cref='ColumnNotInQueryCondition'/>.
        /// </summary>
        /// <param name="other"><see cref='IWhereItem'/> to compare to this <see cref='ColumnNotInQueryCondition'/> instance.</param>
        /// <returns>True if the <see cref='other'/> object represents the same statement as this <see cref='ColumnNotInQueryCondition'/> instance, false if otherwise.</returns>
        public bool Equals(IWhereItem other) => this.Equals(other as ColumnNotInQueryCondition);
        
        /// <summary>
        /// Returns whether or not the passed <see cref='ColumnNotInQueryCondition'/> is considered equal to this <see cref='ColumnNotInQueryCondition'/>.
        /// </summary>
        /// <param name="other"><see cref='ColumnNotInQueryCondition'/> to compare to this instance.</param>
        /// <returns>True if the <see cref='other'/> statement is represents the same statement as this one, false if otherwise.</returns>
        public bool Equals(ColumnNotInQueryCondition other)
        {
            if (other == null)
            {
                return false;
            }

            if (object.ReferenceEquals(this, other))
            {
                return true;
            }

            // Equality also depends on ISelectQuery's Equals. Whether two separately built but
            // identical queries match is decided by that type.
            return this.Column.Equals(other.Column) && this.Query.Equals(other.Query);
        }

        /// <summary>
        /// Returns whether or not the passed <see cref='obj'/> is considered equal to this <see cref='ColumnNotInQueryCondition'/>.
        /// </summary>
        /// <param name="obj"><see cref='ColumnNotInQueryCondition'/> to compare to this <see cref='ColumnNotInQueryCondition'/> instance.</param>
        /// <returns>True if the <see cref='obj'/> object represents the same statement as this <see cref='ColumnNotInQueryCondition'/> instance, false if otherwise.</returns>
        public override bool Equals(object obj) => this.Equals(obj as ColumnNotInQueryCondition);

        /// <summary>
        /// Returns an integer representation of this <see cref="ColumnNotInQueryCondition"/> instance to be used as the hash code
        /// for this object.
        /// </summary>
        /// <returns>An integer hash code for this object.</returns>
        public override int GetHashCode() => HashCodeHelper.Combine(this.Column, this.Query, typeof(ColumnNotInQueryCondition));
    }

    /// <summary>
    /// Condition comparing a column to a set of parameterized values to determine if the value is not contained
    /// in the set of values provided by the call.
    /// </summary>
    public sealed class ColumnNotInValuesCondition : IWhereCondition, IWhereItem, IEquatable<IWhereItem>, IEquatable<ColumnNotInValuesCondition>
    {
        /// <summary>
        /// Column to use in the context of this object.
        /// </summary>
        public IWhereColumn Column { get; }

        /// <summary>
        /// Collection of values to compare against the <see cref='Column'/> defined in this condition.
        /// </summary>
        public InClauseList Values { get; }

        /// <summary>
        /// Determines if this condition is case insensitive.
        /// </summary>
        public bool IsCaseInsensitive { get; }

        /// <summary>
        /// Initializes an instance of <see cref='ColumnNotInValuesCondition'/>.
        /// </summary>
        /// <param name="leftColumn">Column to use in the context of this object.</param>
        /// <param name="values">Parameter value that will provide a list of values that can be compared against the column.</param>
        /// <param name="isCaseInsensitive">Whether or not this condition should be case insensitive.</param>
        public ColumnNotInValuesCondition(IWhereColumn leftColumn, InClauseList values, bool isCaseInsensitive)
        {
            // All three members are read-only, so the hash stays stable as long as the list's own
            // hash does.
            this.Column = leftColumn;
            // The list is stored as given. Equality and hashing both go through this reference's
            // Equals and GetHashCode.
            this.Values = values;
            this.IsCaseInsensitive = isCaseInsensitive;
        }

        /// <summary>
        /// Accepts the <see cref='IWhereConditionVisitor'/> for the item to be visited.
        /// </summary>
        /// <param name="visitor">Visitor to visit the item that should be modified by this operation.</param>
        public void Accept(IWhereConditionVisitor visitor)
        {
            Guard.VerifyArgumentNotNull(visitor, nameof(visitor));
            // This is the bound form's own overload. A visitor sees the list only through this
            // type.
            visitor.Visit(this);
        }

        /// <summary>
        /// Accepts the item visitor to visit this where item that is not a scope or condition.
        /// </summary>
        /// <param name="visitor">Visitor for the where item.</param>
        public void Accept(IWhereItemVisitor visitor)
        {
            Guard.VerifyArgumentNotNull(visitor, nameof(visitor));
            visitor.Visit((IWhereCondition)this);
        }

        /// <summary>
        /// Returns whether or not the passed <see cref='IWhereItem'/> is considered equal to this <see cref='ColumnNotInValuesCondition'/> instance.
        /// </summary>
        /// <param name="other"><see cref='IWhereItem'/> instance to compare to this one.</param>
        /// <returns>True if the <see cref='other'/> object represents the same statement as this <see cref='ColumnNotInValuesCondition'/> instance, false if otherwise.</returns>
        public bool Equals(IWhereItem other) => this.Equals(other as ColumnNotInValuesCondition);
        
        /// <summary>
        /// Returns whether or not the passed <see cref='ColumnNotInValuesCondition'/> is considered equal to this <see cref='ColumnNotInValuesCondition'/>.
        /// </summary>
        /// <param name="other"><see cref='ColumnNotInValuesCondition'/> instance to compare to this <see cref='ColumnNotInValuesCondition'/>.</param>
        /// <returns>True if the <see cref='other'/> statement represents the same statement as this <see cref='ColumnNotInValuesCondition'/> instance, false if otherwise.</returns>
        public bool Equals(ColumnNotInValuesCondition other)
        {
            if (other == null)
            {
                return false;
            }

            if (object.ReferenceEquals(this, other))
            {
                return true;
            }

            // Values are compared with InClauseList's Equals. Whether two lists holding the same
            // items count as equal is decided by that type.
            return this.Column.Equals(other.Column) && this.Values.Equals(other.Values) && this.IsCaseInsensitive == other.IsCaseInsensitive;
        }

        /// <summary>
        /// Returns whether or not the passed <see cref='obj'/> is considered equal to this <see cref='ColumnNotInValuesCondition'/>.
        /// </summary>
        /// <param name="obj">Object to compare to this one.</param>
        /// <returns>True if the <see cref='obj'/> object represents the same statement as this <see cref='ColumnNotInValuesCondition'/> instance, false if otherwise.</returns>
        public override bool Equals(object obj) => this.Equals(obj as ColumnNotInValuesCondition);

        /// <summary>
        /// Returns an integer representation of this <see cref="ColumnNotInValuesCondition"/> instance to be used as the hash code
        /// for this object.
        /// </summary>
        /// <returns>An integer hash code for this object.</returns>
        public override int GetHashCode() => HashCodeHelper.Combine(this.Column, this.Values, this.IsCaseInsensitive, typeof(ColumnNotInValuesCondition));
    }

    /// <summary>
    /// Condition comparing a column's value to a parameter value, where the column's value is not Like the parameter's value.
    /// </summary>
    public sealed class ColumnNotLikeCondition : IWhereCondition, IWhereItem, IEquatable<IWhereItem>, IEquatable<ColumnNotLikeCondition>, IDynamicWhereParameterCondition
    {
        /// <summary>
        /// Column to use for the comparison.
        /// </summary>
        public IWhereColumn Column { get; }

        /// <summary>
        /// Determines if this condition is case insensitive.
        /// </summary>
        public bool IsCaseInsensitive { get; }

        /// <summary>
        /// Initializes a new instance of the <see cref='ColumnNotLikeCondition'/> class.
        /// </summary>
        /// <param name="IWhereColumn">Column to use for the comparison.</param>
        /// <param name="isCaseInsensitive">Whether or not this condition should be case insensitive.</param>
        public ColumnNotLikeCondition(IWhereColumn IWhereColumn, bool isCaseInsensitive)
        {
            // The case flag set here is copied into the ColumnNotLikeValueCondition built when a
            // value is bound.
            this.Column = IWhereColumn;
            this.IsCaseInsensitive = isCaseInsensitive;
        }

        /// <summary>
        /// Accepts the <see cref='IWhereConditionVisitor'/> for the item to be visited.
        /// </summary>
        /// <param name="visitor">Visitor to visit the item that should be modified by this operation.</param>
        public void Accept(IWhereConditionVisitor visitor)
        {
            Guard.VerifyArgumentNotNull(visitor, nameof(visitor));
            visitor.Visit(this);
        }

        /// <summary>
        /// Accepts the item visitor to visit this where item that is not a scope or condition.
        /// </summary>
        /// <param name="visitor">Visitor for the where item.</param>
        public void Accept(IWhereItemVisitor visitor)
        {
            Guard.VerifyArgumentNotNull(visitor, nameof(visitor));
            visitor.Visit((IWhereCondition)this);
        }

        /// <summary>
        /// Returns whether or not the passed <see cref='IWhereItem'/> is considered equal to this <see cref='ColumnNotLikeCondition'/> instance.
        /// </summary>
        /// <param name="other"><see cref='IWhereItem'/> instance to compare to this one.</param>
        /// <returns>True if the <see cref='other'/> object represents the same statement as this <see cref='ColumnNotLikeCondition'/> instance, false if otherwise.</returns>
        public bool Equals(IWhereItem other) => this.Equals(other as ColumnNotLikeCondition);
        
        /// <summary>
        /// Returns whether or not the passed <see cref='ColumnNotLikeCondition'/> is considered equal to this one.
        /// </summary>
        /// <param name="other"><see cref='ColumnNotLikeCondition'/> to compare to this instance.</param>
        /// <returns>True if the <see cref='other'/> statement is represents the same statement as this one, false if otherwise.</returns>
        public bool Equals(ColumnNotLikeCondition other)
        {
            if (other == null)
            {
                return false;
            }

            if (object.ReferenceEquals(this, other))
            {
                return true;
            }

            // Case-sensitive and case-insensitive not-like on the same column are different
            // conditions.
            return this.Column.Equals(other.Column) && this.IsCaseInsensitive == other.IsCaseInsensitive;
        }

        /// <summary>
        /// Returns whether or not the passed <see cref='obj'/> is considered equal to this <see cref='ColumnNotLikeCondition'/> instance.
        /// </summary>
        /// <param name="obj"><see cref='ColumnNotLikeCondition'/> instance to compare to this one.</param>
        /// <returns>True if the <see cref='obj'/> object represents the same statement as this <see cref='ColumnNotLikeCondition'/> instance, false if otherwise.</returns>
        public override bool Equals(object obj) => this.Equals(obj as ColumnNotLikeCondition);

        /// <summary>
        /// Returns an integer representation of this <see cref="ColumnNotLikeCondition"/> instance to be used as the hash code
        /// for this object.
        /// </summary>
        /// <returns>An integer hash code for this object.</returns>
        public override int GetHashCode() => HashCodeHelper.Combine(this.Column, this.IsCaseInsensitive, typeof(ColumnNotLikeCondition));

        /// <summary>
        /// Creates a copy of this <see cref='ColumnNotLikeCondition'/> with the first value in the given queue as the value on the right side of
        /// the comparison. If the queue is empty, no copy will be made.
        /// </summary>
        /// <param name="queue">Dequeue of values to use as dynamic values in the statement.</param>
        /// <returns>An <see cref='IWhereItem'/> copy with the first value in the queue interpreted as the right side value.</returns>
        public IWhereItem CopyWithConstantValue(Queue<object> queue)
        {
            // One value per call, in queue order. A null or empty queue returns this instance and
            // consumes nothing.
            if (queue != null && queue.Count > 0)
            {
                // The case setting is passed on, so the bound not-like keeps the slot's matching
                // mode.
                return new ColumnNotLikeValueCondition(this.Column, queue.Dequeue(), this.IsCaseInsensitive);
            }

            // Unbound, this stays a parameter slot. Visitors then see ColumnNotLikeCondition, not
            // the value form.
            return this;
        }
	}
    /// <summary>
    /// Condition comparing a column to a parameter value where the left side value is not Like the right value.
    /// </summary>
    public sealed class ColumnNotLikeValueCondition : IWhereCondition, IWhereItem, IEquatable<IWhereItem>, IEquatable<ColumnNotLikeValueCondition>
    {
        /// <summary>
        /// The column to be used on the left side of the condition.
        /// </summary>
        public IWhereColumn Column { get; }
        
        /// <summary>
        /// The value on the right side of the condition.
        /// </summary>
        public object Value { get; }

        /// <summary>
        /// Determines if this condition is case insensitive.
        /// </summary>
        public bool IsCaseInsensitive { get; }

        /// <summary>
        /// Initializes an instance of <see cref='ColumnNotLikeValueCondition'/>.
        /// </summary>
        /// <param name="leftColumn">The column to use on the left side of the condition.</param>
        /// <param name="argumentValue">The value to use on the right side of the condition for this statement.</param>
        /// <param name="isCaseInsensitive">Whether or not this condition should be case insensitive.</param>
        public ColumnNotLikeValueCondition(IWhereColumn leftColumn, object argumentValue, bool isCaseInsensitive)
        {
            // Value is read-only, so the hash computed from it stays stable for the instance's
            // life.
            this.Column = leftColumn;
            this.Value = argumentValue;
            this.IsCaseInsensitive = isCaseInsensitive;
        }

        /// <summary>
        /// Accepts the <see cref='IWhereConditionVisitor'/> for the item to be visited.
        /// </summary>
        /// <param name="visitor">Visitor to visit the item that should be modified by this operation.</param>
        public void Accept(IWhereConditionVisitor visitor)
        {
            Guard.VerifyArgumentNotNull(visitor, nameof(visitor));
            visitor.Visit(this);
        }

        /// <summary>
        /// Accepts the item visitor to visit this where item that is not a scope or condition.
        /// </summary>
        /// <param name="visitor">Visitor for the where item.</param>
        public void Accept(IWhereItemVisitor visitor)
        {
            Guard.VerifyArgumentNotNull(visitor, nameof(visitor));
            visitor.Visit((IWhereCondition)this);
        }

        /// <summary>
        /// Returns whether or not the passed <see cref='IWhereItem'/> is considered equal to this <see cref='ColumnNotLikeValueCondition'/>.
        /// </summary>
        /// <param name="other">Instance of an <see cref='IWhereItem'/> to compare to this <see cref='ColumnNotLikeValueCondition'/>.</param>
        /// <returns>True if the <see cref='other'/> instance represents the same statement as this <see cref='ColumnNotLikeValueCondition'/> instance, false if otherwise.</returns>
        public bool Equals(IWhereItem other) => this.Equals(other as ColumnNotLikeValueCondition);
        
        /// <summary>
        /// Returns whether or not the passed <see cref="ColumnNotLikeValueCondition"/> is considered equal to this <see cref='ColumnNotLikeValueCondition'/>.
        /// </summary>
        /// <param name="other">Instance of an <see cref="ColumnNotLikeValueCondition"/> to compare to this <see cref='ColumnNotLikeValueCondition'/>.</param>
        /// <returns>True if the <see cref='other'/> instance represents the same statement as this <see cref='ColumnNotLikeValueCondition'/> instance, false if otherwise.</returns>
        public bool Equals(ColumnNotLikeValueCondition other)
        {
            if (other == null)
            {
                return false;
            }

            if (object.ReferenceEquals(this, other))
            {
                return true;
            }

            // Column, value and case flag must all match. Value uses its own Equals, so an int and
            // a long with the same number differ.
            return this.Column.Equals(other.Column) && object.Equals(this.Value, other.Value) && this.IsCaseInsensitive == other.IsCaseInsensitive;
        }

        /// <summary>
        /// Returns whether or not the passed <see cref='obj'/> is considered equal to this <see cref='ColumnNotLikeValueCondition'/>.
        /// </summary>
        /// <param name="obj">Object to compare to this one.</param>
        /// <returns>True if the <see cref='obj'/> object represents the same statement as this <see cref='ColumnNotLikeValueCondition'/> instance, false if otherwise.</returns>
        public override bool Equals(object obj) => this.Equals(obj as ColumnNotLikeValueCondition);

        /// <summary>
        /// Returns an integer representation of this <see cref="ColumnNotLikeValueCondition"/> instance to be used as the hash code
        /// for this object.
        /// </summary>
        /// <returns>An integer hash code for this object.</returns>
        public override int GetHashCode() => HashCodeHelper.Combine(this.Column, this.Value, this.IsCaseInsensitive, typeof(ColumnNotLikeValueCondition));
    }

    /// <summary>
    /// End scope.
    /// </summary>
    public sealed class EndScope : IWhereScope, IWhereItem, IEquatable<IWhereItem>, IEquatable<EndScope>
    {
        /// <summary>
        /// Gets an instance of an <see cref='EndScope'/>.
        /// </summary>
        internal static EndScope Instance { get; } = new EndScope();

        /// <summary>
        /// Initializes a new instance of the <see cref='EndScope'/> class.
        /// </summary>
        internal EndScope() { }

        /// <summary>
        /// Accepts the <see cref='IWhereScopeVisitor'/> for the item to be visited.
        /// </summary>
        /// <param name="visitor">Visitor to visit the item that should be modified by this operation.</param>
        public void Accept(IWhereScopeVisitor visitor)
        {
            // EndScope is visited as a scope, not as a condition. It goes to the scope visitor's
            // overload for this type.
            Guard.VerifyArgumentNotNull(visitor, nameof(visitor));
            visitor.Visit(this);
        }

        /// <summary>
        /// Accepts the item visitor to visit this where item.
        /// </summary>
        /// <param name="visitor">Visitor for the where item.</param>
        public void Accept(IWhereItemVisitor visitor)
        {
            Guard.VerifyArgumentNotNull(visitor, nameof(visitor));
            // The cast picks the IWhereScope overload of Visit. An item visitor tells this scope
            // marker apart from conditions only by that overload.
            visitor.Visit((IWhereScope)this);
        }

        /// <summary>
        /// Returns whether or not the passed object is considered equal to this <see cref='EndScope'/>.
        /// </summary>
        /// <param name="other"><see cref='EndScope'/> instance to compare to this one.</param>
        /// <returns>True if the <see cref='other'/> object represents the same statement as this <see cref='EndScope'/> instance, false if otherwise.</returns>
        public bool Equals(IWhereItem other) => this.Equals(other as EndScope);

        /// <summary>
        /// Returns whether or not the passed object is considered equal to this <see cref='EndScope'/>.
        /// </summary>
        /// <param name="other"><see cref='EndScope'/> instance to compare to this one.</param>
        /// <returns>True if the <see cref='other'/> object represents the same statement as this <see cref='EndScope'/> instance, false if otherwise.</returns>
        public bool Equals(EndScope other)
        {
            // Every non-null EndScope equals every other. The type holds no state, so the shared
            // Instance and any other internally created one are interchangeable.
            if (other == null)
            {
                return false;
            }

            // No reference check is needed, because there is nothing to compare. The hash is built
            // from the type alone, so all instances share one hash code, as equality requires.
            return true;
        }

        /// <summary>
        /// Returns whether or not the passed object is considered equal to this <see cref='EndScope'/>.
        /// </summary>
        /// <param name="obj"><see cref='EndScope'/> instance to compare to this one.</param>
        /// <returns>True if the <see cref='obj'/> object represents the same statement as this <see cref='EndScope'/> instance, false if otherwise.</returns>
        public override bool Equals(object obj) => this.Equals(obj as EndScope);

        /// <summary>
        /// Returns an integer representation of this <see cref='EndScope'/> instance to be used as the hash code
        /// for this object.
        /// </summary>
        /// <returns>An integer hash code for this object.</returns>
        public override int GetHashCode() => HashCodeHelper.Combine(typeof(EndScope));
    }

    /// <summary>
    /// Condition to signify a sub select to be used in a SQL EXISTS clause.
    /// </summary>
    public sealed class ExistsCondition : IWhereCondition, IWhereItem, IEquatable<IWhereItem>, IEquatable<ExistsCondition>
    {
        /// <summary>
        /// Query object that will be interpreted as a subquery, providing columns that this column must match for the condition to build.
        /// </summary>
        internal ISelectQuery Query { get; }

        /// <summary>
        /// Initializes an instance of <see cref='ExistsCondition'/>.
        /// </summary>
        /// <param name="query">Sub select query reference.</param>
        internal ExistsCondition(ISelectQuery query)
        {
            // The query is the whole condition. There is no column side, and equality and hashing
            // use Query alone.
            this.Query = query;
        }

        /// <summary>
        /// Builds a subquery using the passed <see cref='SelectQueryBuilder'/>.
        /// </summary>
        /// <param name="builder">Builder to use in the dynamic constructions.</param>
        public void BuildSubQuery(SelectQueryBuilder builder)
        {
            // The builder is checked before it reaches Query.
            Guard.VerifyArgumentNotNull(builder, nameof(builder));
            // Configuring the sub-query is delegated to Query. This class only forwards the
            // builder.
            this.Query.ConfigureSelectQuery(builder);
        }

        /// <summary>
        /// Accepts the <see cref='IWhereConditionVisitor'/> for the item to be visited.
        /// </summary>
        /// <param name="visitor">Visitor to visit the item that should be modified by this operation.</param>
        public void Accept(IWhereConditionVisitor visitor)
        {
            Guard.VerifyArgumentNotNull(visitor, nameof(visitor));
            visitor.Visit(this);
        }

        /// <summary>
        /// Accepts the item visitor to visit this where item that is not a scope or condition.
        /// </summary>
        /// <param name="visitor">Visitor for the where item.</param>
        public void Accept(IWhereItemVisitor visitor)
        {
            Guard.VerifyArgumentNotNull(visitor, nameof(visitor));
            // The cast selects the condition overload on the item visitor.
            visitor.Visit((IWhereCondition)this);
        }

        /// <summary>
        /// Returns whether or not the passed <see cref='IWhereItem'/> is considered equal to this <see cref='ExistsCondition'/>.
        /// </summary>
        /// <param name="other">Instance of an <see cref='IWhereItem'/> to compare to this <see cref='ExistsCondition'/>.</param>
        /// <returns>True if the <see cref='other'/> instance represents the same statement as this <see cref='ExistsCondition'/> instance, false if otherwise.</returns>
        public bool Equals(IWhereItem other) => this.Equals(other as ExistsCondition);
        
        /// <summary>
        /// Returns whether or not the passed <see cref='IWhereItem'/> is considered equal to this <see cref='ExistsCondition'/>.
        /// </summary>
        /// <param name="other">Instance of an <see cref='IWhereItem'/> to compare to this <see cref='ExistsCondition'/>.</param>
        /// <returns>True if the <see cref='other'/> instance represents the same statement as this <see cref='ExistsCondition'/> instance, false if otherwise.</returns>
        public bool Equals(ExistsCondition other)
        {
            if (other == null)
            {
                return false;
            }

            if (object.ReferenceEquals(this, other))
            {
                return true;
            }

            // Two exists conditions match exactly when their queries match under ISelectQuery's
            // Equals.
            return this.Query.Equals(other.Query);
        }

        /// <summary>
        /// Returns whether or not the passed <see cref='obj'/> is considered equal to this <see cref='ExistsCondition'/> instance.
        /// </summary>
        /// <param name="obj"><see cref='ExistsCondition'/> to compare to this <see cref='ExistsCondition'/> instance.</param>
        /// <returns>True if the <see cref='obj'/> object represents the same statement as this <see cref='ExistsCondition'/> instance, false if otherwise.</returns>
        public override bool Equals(object obj) => this.Equals(obj as ExistsCondition);

        /// <summary>
        /// Returns an integer representation of this <see cref='ExistsCondition'/> instance to be used as the hash code
        /// for this object.
        /// </summary>
        /// <returns>An integer hash code for this object.</returns>
        public override int GetHashCode() => HashCodeHelper.Combine(this.Query, typeof(ExistsCondition));
    }

    /// <summary>
    /// Condition comparing if the left column's flag is not set.
    /// </summary>
    public sealed class FlagNotSetColumnCondition : IWhereCondition, IWhereItem, IEquatable<IWhereItem>, IEquatable<FlagNotSetColumnCondition>
    {
        /// <summary>
        /// The column to be used on the left side of the condition.
        /// </summary>
        public IWhereColumn LeftColumn { get; }

        /// <summary>
        /// The column to be used on the right side of the condition.
        /// </summary>
        public IWhereColumn RightColumn { get; }
        
        /// <summary>
        /// Initializes an instance of <see cref='FlagNotSetColumnCondition'/>.
        /// </summary>
        /// <param name="leftColumn">The column to use on the left side of the condition.</param>
        /// <param name="rightColumn">The column to use on the right side of the condition.</param>
        public FlagNotSetColumnCondition(IWhereColumn leftColumn, IWhereColumn rightColumn)
        {
            // Left and right keep the order given. Equality and hashing depend on that order, so
            // swapping the columns makes a different condition.
            this.LeftColumn = leftColumn;
            this.RightColumn = rightColumn;
        }

        /// <summary>
        /// Accepts the <see cref='IWhereConditionVisitor'/> for the item to be visited.
        /// </summary>
        /// <param name="visitor">Visitor to visit the item that should be modified by this operation.</param>
        public void Accept(IWhereConditionVisitor visitor)
        {
            // Flag conditions reach the condition visitor through the overload for this exact
            // type.
            Guard.VerifyArgumentNotNull(visitor, nameof(visitor));
            visitor.Visit(this);
        }

        /// <summary>
        /// Accepts the item visitor to visit this where item that is not a scope or condition.
        /// </summary>
        /// <param name="visitor">Visitor for the where item.</param>
        public void Accept(IWhereItemVisitor visitor)
        {
            // The cast selects the IWhereCondition overload of Visit on the item visitor.
            Guard.VerifyArgumentNotNull(visitor, nameof(visitor));
            visitor.Visit((IWhereCondition)this);
        }

        /// <summary>
        /// Returns whether or not the passed <see cref='IWhereItem'/> is considered equal to this <see cref='FlagNotSetColumnCondition'/> instance.
        /// </summary>
        /// <param name="other">Instance of an <see cref='IWhereItem'/> to compare to this <see cref='FlagNotSetColumnCondition'/> instance.</param>
        /// <returns>True if the <see cref='other'/> object represents the same statement as this <see cref='FlagNotSetColumnCondition'/> instance, false if otherwise.</returns>
        public bool Equals(IWhereItem other) => this.Equals(other as FlagNotSetColumnCondition);
        
        /// <summary>
        /// Returns whether or not the passed <see cref='IWhereItem'/> is considered equal to this <see cref='FlagNotSetColumnCondition'/>.
        /// </summary>
        /// <param name="other">Instance of an <see cref='IWhereItem'/> to compare to this <see cref='FlagNotSetColumnCondition'/>.</param>
        /// <returns>True if the <see cref='other'/> instance represents the same statement as this <see cref='FlagNotSetColumnCondition'/> instance, false if otherwise.</returns>
        public bool Equals(FlagNotSetColumnCondition other)
        {
            if (other == null)
            {
                return false;
            }

            if (object.ReferenceEquals(this, other))
            {
                return true;
            }

            // Order counts: (a, b) does not equal (b, a), and the hash combines the columns in the
            // same order.
            return this.LeftColumn.Equals(other.LeftColumn) && this.RightColumn.Equals(other.RightColumn);
        }

        /// <summary>
        /// Returns whether or not the passed <see cref='obj'/> is considered equal to this <see cref='FlagNotSetColumnCondition'/>.
        /// </summary>
        /// <param name="obj">Object to compare to this one.</param>
        /// <returns>True if the <see cref='obj'/> statement represents the same statement as this <see cref='FlagNotSetColumnCondition'/> instance, false if otherwise.</returns>
        public override bool Equals(object obj) => this.Equals(obj as FlagNotSetColumnCondition);

        /// <summary>
        /// Returns an integer representation of this <see cref='FlagNotSetColumnCondition'/> instance to be used as the hash code
        /// for this object.
        /// </summary>
        /// <returns>An integer hash code for this object.</returns>
        public override int GetHashCode() => HashCodeHelper.Combine(this.LeftColumn, this.RightColumn, typeof(FlagNotSetColumnCondition));
    }
}
