/*
 * Locates a value in a fixed table and column and reports every row as configured, unlike the
 * conditional locator, which asks a predicate.
 */
using Meldanix.Common.Core.ChangeControl;

namespace Meldanix.ChangeControl.Shared.EnvironmentValue.ValueLocator
{
    public class StaticColumnLocator : IValueLocator
    {
        public string TableName { get; }
        public string ColumnName { get; }

        public bool IsConfiguredForEnvironmentValue(DatabaseRow row)
        {
            return true;
        }

        public StaticColumnLocator(string tableName, string columnName)
        {
            TableName = tableName;
            ColumnName = columnName;
        }

    }
}
