/*
 * Names only a table: ColumnName is always empty and IsConfiguredForEnvironmentValue returns false
 * for every row, so no single row is reported as holding the value.
 */
using Meldanix.Common.Core.ChangeControl;
using System;

namespace Meldanix.ChangeControl.Shared.EnvironmentValue.ValueLocator
{
    public class MultiRowLocator : IValueLocator
    {
        public string TableName { get; }
        public string ColumnName { get; } = String.Empty;

        public bool IsConfiguredForEnvironmentValue(DatabaseRow row)
        {
            return false;
        }
        public MultiRowLocator(string tableName)
        {
            TableName = tableName;
        }
    }
}
