using System;
using System.Diagnostics.CodeAnalysis;

namespace Meldanix.Data
{
    /// <summary>
    /// A builder class contains all the database column definitions mapping to the properties of an object.
    /// </summary>
    public sealed class DatabaseColumnBuilder
    {
        /// <summary>
        /// Null until SetMapAction runs; MapColumns refuses to map while it is still null.
        /// </summary>
        private Action<IDataObjectMapper> _mapObject;

        /// <summary>
        /// Internal constructor, so callers outside the library receive a builder rather than
        /// creating one.
        /// </summary>
        internal DatabaseColumnBuilder()
        {
        }

        /// <summary>
        /// Runs the registered map action against the given mapper, so the action decides which
        /// columns bind to which properties.
        /// </summary>
        internal void MapColumns(IDataObjectMapper dataObjectMapper)
        {
            if (_mapObject != null)
            {
                _mapObject(dataObjectMapper);
            }
            else
            {
                // Reached when SetMapAction was never called, so a query cannot load an object
                // that has no mapping.
                throw new InvalidOperationException("DataObject is not initialized properly to load data");
            }
        }

        /// <summary>
        /// Initialize the function to use in mapping the object.
        /// </summary>
        /// <param name="loadObject">The action a <see cref="Query"/> should use in mapping the results to an object</param>
        public void SetMapAction(Action<IDataObjectMapper> loadObject)
        {
            // A null action is rejected here, so a builder that has been set can never fall back
            // to the uninitialized state.
            Guard.VerifyArgumentNotNull(loadObject, null);
            // A later call replaces the earlier action; only the most recent one is used by
            // MapColumns.
            _mapObject = loadObject;
        }

        /// <summary>
        /// Explicitly creates an integer column for use in <see cref="SelectBuilder"/>.
        /// </summary>
        /// <param name="column">Database column to be converted</param>
        /// <exception cref="ArgumentNullException"><paramref name="column"/> is null</exception>
        /// <exception cref="ArgumentNullException"><paramref name="column"/>'s <see cref="IntegerColumn.TableDefinition"/> is null</exception>
        [ExcludeFromCodeCoverage]
        [Obsolete("DatabaseColumn creation has been internalized.")]
        public IntegerColumn CreateInteger(IntegerColumn column)
        {
            Guard.VerifyArgumentNotNull(column, "column");
            // Builds a new column from the name and table definition of the given one rather than
            // returning the same instance.
            return IntegerColumn.Create(column.Name, column.TableDefinition, null);
        }

        /// <summary>
        /// Explicitly creates a character column for use in <see cref="SelectBuilder" />.
        /// </summary>
        /// <param name="column">Database column to be converted</param>
        /// <exception cref="ArgumentNullException"><paramref name="column"/> is null</exception>
        /// <exception cref="ArgumentNullException"><paramref name="column"/>'s <see cref="CharColumn.TableDefinition"/> is null</exception>
        [ExcludeFromCodeCoverage]
        [Obsolete("DatabaseColumn creation has been internalized.")]
        public CharColumn CreateChar(CharColumn column)
        {
            Guard.VerifyArgumentNotNull(column, "column");
            // Only the name and table definition carry over to the new column.
            return CharColumn.Create(column.Name, column.TableDefinition, null);
        }

        /// <summary>
        /// Explicitly creates a varying character column for use in <see cref="SelectBuilder" />.
        /// </summary>
        /// <param name="column">Database column to be converted</param>
        /// <exception cref="ArgumentNullException"><paramref name="column"/> is null</exception>
        /// <exception cref="ArgumentNullException"><paramref name="column"/>'s <see cref="VarcharColumn.TableDefinition"/> is null</exception>
        [ExcludeFromCodeCoverage]
        [Obsolete("DatabaseColumn creation has been internalized.")]
        public VarcharColumn CreateVarchar(VarcharColumn column)
        {
            Guard.VerifyArgumentNotNull(column, "column");
            // Only the name and table definition carry over to the new column.
            return VarcharColumn.Create(column.Name, column.TableDefinition, null);
        }

        /// <summary>
        /// Explicitly creates a date time offset column for use in <see cref="SelectBuilder" />.
        /// </summary>
        /// <param name="column">Database column to be converted</param>
        /// <exception cref="ArgumentNullException"><paramref name="column"/> is null</exception>
        /// <exception cref="ArgumentNullException"><paramref name="column"/>'s <see cref="DateTimeOffsetColumn.TableDefinition"/> is null</exception>
        [ExcludeFromCodeCoverage]
        [Obsolete("DatabaseColumn creation has been internalized.")]
        public DateTimeOffsetColumn CreateDateTimeOffset(DateTimeOffsetColumn column)
        {
            Guard.VerifyArgumentNotNull(column, "column");
            // Only the name and table definition carry over to the new column.
            return DateTimeOffsetColumn.Create(column.Name, column.TableDefinition, null);
        }

        /// <summary>
        /// Explicitly creates a date time column for use in <see cref="SelectBuilder" />.
        /// </summary>
        /// <param name="column">Database column to be converted</param>
        /// <exception cref="ArgumentNullException"><paramref name="column"/> is null</exception>
        /// <exception cref="ArgumentNullException"><paramref name="column"/>'s <see cref="DateTimeColumn.TableDefinition"/> is null</exception>
        [ExcludeFromCodeCoverage]
        [Obsolete("DatabaseColumn creation has been internalized.")]
        public DateTimeColumn CreateDateTime(DateTimeColumn column)
        {
            Guard.VerifyArgumentNotNull(column, "column");
            // Only the name and table definition carry over to the new column.
            return DateTimeColumn.Create(column.Name, column.TableDefinition, null);
        }

        /// <summary>
        /// Explicitly creates a floating point column for use in <see cref="SelectBuilder" />.
        /// </summary>
        /// <param name="column">Database column to be converted</param>
        /// <exception cref="ArgumentNullException"><paramref name="column"/> is null</exception>
        /// <exception cref="ArgumentNullException"><paramref name="column"/>'s <see cref="FloatColumn.TableDefinition"/> is null</exception>
        [ExcludeFromCodeCoverage]
        [Obsolete("DatabaseColumn creation has been internalized.")]
        public FloatColumn CreateFloat(FloatColumn column)
        {
            Guard.VerifyArgumentNotNull(column, "column");
            // Only the name and table definition carry over to the new column.
            return FloatColumn.Create(column.Name, column.TableDefinition, null);
        }

        /// <summary>
        /// Explicitly creates a numeric column for use in <see cref="SelectBuilder" />.
        /// </summary>
        /// <param name="column">Database column to be converted</param>
        /// <exception cref="ArgumentNullException"><paramref name="column"/> is null</exception>
        /// <exception cref="ArgumentNullException"><paramref name="column"/>'s <see cref="NumericColumn.TableDefinition"/> is null</exception>
        [ExcludeFromCodeCoverage]
        [Obsolete("DatabaseColumn creation has been internalized.")]
        public NumericColumn CreateNumeric(NumericColumn column)
        {
            Guard.VerifyArgumentNotNull(column, "column");
            // Only the name and table definition carry over to the new column.
            return NumericColumn.Create(column.Name, column.TableDefinition, null);
        }

        /// <summary>
        /// Explicitly creates a decimal column for use in <see cref="SelectBuilder" />.
        /// </summary>
        /// <param name="column">Database column to be converted</param>
        /// <exception cref="ArgumentNullException"><paramref name="column"/> is null</exception>
        /// <exception cref="ArgumentNullException"><paramref name="column"/>'s <see cref="DecimalColumn.TableDefinition"/> is null</exception>
        [ExcludeFromCodeCoverage]
        [Obsolete("DatabaseColumn creation has been internalized.")]
        public DecimalColumn CreateDecimal(DecimalColumn column)
        {
            Guard.VerifyArgumentNotNull(column, "column");
            // Only the name and table definition carry over to the new column.
            return DecimalColumn.Create(column.Name, column.TableDefinition, null);
        }

        /// <summary>
        /// Explicitly creates a date column for use in <see cref="SelectBuilder" />.
        /// </summary>
        /// <param name="column">Database column to be converted</param>
        /// <exception cref="ArgumentNullException"><paramref name="column"/> is null</exception>
        /// <exception cref="ArgumentNullException"><paramref name="column"/>'s <see cref="DateColumn.TableDefinition"/> is null</exception>
        [ExcludeFromCodeCoverage]
        [Obsolete("DatabaseColumn creation has been internalized.")]
        public DateColumn CreateDate(DateColumn column)
        {
            Guard.VerifyArgumentNotNull(column, "column");
            // Only the name and table definition carry over to the new column.
            return DateColumn.Create(column.Name, column.TableDefinition, null);
        }

        /// <summary>
        /// Explicitly creates a currency column for use in <see cref="SelectBuilder" />.
        /// </summary>
        /// <param name="column">Database column to be converted</param>
        /// <exception cref="ArgumentNullException"><paramref name="column"/> is null</exception>
        /// <exception cref="ArgumentNullException"><paramref name="column"/>'s <see cref="CurrencyColumn.TableDefinition"/> is null</exception>
        [ExcludeFromCodeCoverage]
        [Obsolete("DatabaseColumn creation has been internalized.")]
        public CurrencyColumn CreateCurrency(CurrencyColumn column)
        {
            Guard.VerifyArgumentNotNull(column, "column");
            // Only the name and table definition carry over to the new column.
            return CurrencyColumn.Create(column.Name, column.TableDefinition, null);
        }
    }
}
