using System;
using System.Data;
using Meldanix.Core;

namespace Meldanix.Data.Query.Expressions
{
    /// <summary>
    /// Represents a column in a select query that is an expression built against other columns or literals.
    /// </summary>
    public abstract class SQLExpression : DatabaseColumn
    {
        /// <summary>
        /// Load, read and write are delegated to the wrapped column, so the expression column
        /// shares that column's value.
        /// </summary>
        private readonly Action<IDataObjectLoader, int> _loaderCallback;
        private readonly Func<object> _getValueCallback;
        private readonly Action<object> _setValueCallback;

        /// <summary>
        /// A null column passes a null table definition on; the next constructor then throws when
        /// it binds the column's methods.
        /// </summary>
        internal SQLExpression(DatabaseColumn column)
            : this(column, column?.TableDefinition)
        {
        }

        internal SQLExpression(DatabaseColumn column, TableDefinition tableDef)
            : base (column, column?.TableAlias, tableDef)
        {
            // Method groups bind to this column instance, so later loads and writes reach the
            // wrapped column itself.
            _loaderCallback = column.Load;
            _getValueCallback = column.GetValue;
            _setValueCallback = column.SetValue;
        }

        /// <summary>
        /// Leaves the callbacks unset; SetValue, GetValue and Load then throw unless the delegates
        /// are assigned some other way.
        /// </summary>
        internal SQLExpression()
        {
        }

        /// <summary>
        /// Set the value of the column through the wrapped column.
        /// </summary>
        public sealed override void SetValue(object value) => _setValueCallback(value);

        /// <summary>
        /// Get the last value that was loaded for this column.
        /// </summary>
        public sealed override object GetValue() => _getValueCallback();

        /// <summary>
        /// Allow the column to be loaded from a <see cref="IDataObjectLoader"/>.
        /// </summary>
        /// <param name="loader">The object that provides access to the row</param>
        /// <param name="ordinal">The column with in the row to read the value from</param>
        internal override void Load(IDataObjectLoader loader, int ordinal) 
            => _loaderCallback(loader, ordinal);

        /// <summary>
        /// If we're doing bulk-inserts and need to ultimately turn this into a DataTable, we'll get krunk
        /// up the wazoo.  So we need to absorb this virtual method defined in DatabaseColumn.
        /// </summary>
        internal sealed override void PopulateDataColumn(DataRow row, DataColumn column)
        {
            Guard.VerifyArgumentNotNull(row);
            Guard.VerifyArgumentNotNull(column);
            // The value comes from the wrapped column through GetValue, so a DataTable row gets
            // whatever that column last loaded or was set to.
            row.SetField(column, this.GetValue());
        }

        /// <summary>
        /// The data type of the column as defined by the <see cref="TableDefinition"/>
        /// </summary>
        public override DataType DataType { get; internal set; }
    }
    
}
