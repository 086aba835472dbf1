using System;
using System.Collections.Generic;
using System.Data;

namespace Meldanix.Data
{
    /// <summary>
    /// Represents a column in an arbitrary OnBase table
    /// </summary>
    /// <remarks>
    /// NOTE: Unless you need to re-use a <see cref="DatabaseColumn"/> instance in both a
    /// query builder and querying implementation or as part of a generic implementation, the
    /// recommended approach is to instantiate the appropriate derived type for the database cloumn
    /// directly instead of using this class.  These derived classes will provide strongly-typed
    /// getters and setters via <see cref="DatabaseColumn{T}.Value"/>, and will be much easier
    /// to work with.  <see cref="DatabaseColumn"/> should be used as a light-weight data transfer
    /// type for use in dynamic scenarios.
    /// </remarks>
    [Serializable]
    public abstract class DatabaseColumn<T>: DatabaseColumn
    {
        /// <summary>
        /// Holds the last value set or loaded. It is read only while the column is not NULL;
        /// otherwise Value returns DefaultValue.
        /// </summary>
        T _value;

        private protected DatabaseColumn()
        {
        }

        private protected DatabaseColumn(
            string columnName,
            TableDefinition tableDef,
            string alias)
            : base(columnName, tableDef, alias)
        {
        }

        /// <summary>
        /// Sets the value and marks the column dirty if the column is in the NULL state or
        /// the value is different from the newValue.
        /// </summary>
        private protected virtual void SetValueIfDifferent(T newValue)
        {
            // A NULL column always takes the write, even when newValue equals the default. So
            // assigning the default to a NULL column clears the NULL state and marks it dirty.
            if (IsNull || !EqualityComparer<T>.Default.Equals(Value, newValue))
            {
                _value = newValue;
                IsNull = false;
                IsDirty = true;
            }
        }

        /// <summary>
        /// Sets the value and NULL state directly, without the comparison or dirty flag. With
        /// isNull true, the stored value stays hidden behind DefaultValue.
        /// </summary>
        internal void SetDatabaseColumnValue(T value, bool isNull)
        {
            _value = value;
            IsNull = isNull;
        }

        /// <summary>
        /// The value contained by this column instance, if it is not NULL.  If the column is in a
        /// NULL state, accessing this property returns the <see cref="DefaultValue"/> value,
        /// which is NULL if no default is specified.
        /// </summary>
        /// <remarks>
        /// Use <see cref="DatabaseColumn.IsNull"/> to determine if the column instance has a non-null value.
        /// </remarks>
        public T Value
        {
            get 
            {
                if(!IsNull)
                {
                    return _value;
                }
                return DefaultValue;
            }
            set
            {
                // This only applies when T is a reference or nullable type. An unset field is
                // seeded with the default before the comparison below.
                if (_value == null)
                    _value = DefaultValue;
                SetValueIfDifferent(value);
            }
        }

        /// <summary>
        /// With no override this returns default(T), so a NULL decimal column reads as zero.
        /// </summary>
        private protected virtual T DefaultValue { get; }

        /// <inheritdoc/>
        public sealed override object GetValue() => Value;

        /// <inheritdoc/>
        internal sealed override void PopulateDataColumn(DataRow row, DataColumn column)
        {
            Guard.VerifyArgumentNotNull(row);
            Guard.VerifyArgumentNotNull(column);
            // This writes Value, not DBNull, so a NULL column fills the row with its DefaultValue.
            row.SetField(column, Value);
        }

        /// <summary>
        /// Set the value.
        /// </summary>
        /// <param name="value">The value, which must be type of T or NULL.</param>
        /// <exception cref="ArgumentException">
        /// Thrown when the value parameter is not the expected type of T or NULL.
        /// </exception>
        public sealed override void SetValue(object value)
        {
            // A value is accepted only as exactly T, with no conversion. A boxed int 5 passed to a
            // decimal column fails this test and throws below.
            if (value is T typedValue)
            {
                Value = typedValue;
            }
            else if (value == null)
            {
                // A null argument puts the column in the NULL state and marks it dirty if it was
                // not NULL already.
                if (!IsNull)
                {
                    IsNull = true;
                    IsDirty = true;
                }
                return;
            }
            else
            {
                throw new ArgumentException(
                    $"Cannot set a value on a DatabaseColumn of type {typeof(T)} with a value of type {value.GetType()}");
            }
        }

        /// <inheritdoc/>
        public override DataType DataType { get; internal set; }
    }
}
