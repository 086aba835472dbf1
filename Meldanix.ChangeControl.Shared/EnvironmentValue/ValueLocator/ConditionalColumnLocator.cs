/*
 * Locates a value in a fixed table and column, where a predicate supplied by the caller decides
 * per row whether that row carries the value.
 */
using Meldanix.Common.Core.ChangeControl;
using System;

namespace Meldanix.ChangeControl.Shared.EnvironmentValue.ValueLocator
{
    public class ConditionalColumnLocator : IValueLocator
    {
        public string TableName { get; }
        public string ColumnName { get; }
        private readonly Func<DatabaseRow, bool> _containsValue;

        /// <summary>
        /// Defers entirely to the predicate passed to the constructor, which is not null-checked.
        /// </summary>
        public bool IsConfiguredForEnvironmentValue(DatabaseRow row)
        {
            return _containsValue.Invoke(row);
        }

        public ConditionalColumnLocator(string tableName, string columnName, Func<DatabaseRow, bool> checkIfContainsValue)
        {
            TableName = tableName;
            ColumnName = columnName;
            _containsValue = checkIfContainsValue;
        }
    }
}
