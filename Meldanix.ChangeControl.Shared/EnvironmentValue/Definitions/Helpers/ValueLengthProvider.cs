/*
 * Holds fixed length caps for URL and port values, and derives other caps from the length declared
 * for a column in its table definition.
 */
using Meldanix.Data;

namespace Meldanix.ChangeControl.Shared.EnvironmentValue.Definitions.Helpers
{
    internal class ValueLengthProvider
    {
        // https://en.wikipedia.org/wiki/Uniform_resource_locator#History
        public const uint MaximumUrlLength = 2000;

        public const uint MaximumPortLength = 5;

        public static uint GetMaximumColumnLength(string tableName, string columName) =>
            (uint)TableDefinitionManager.GetTableDefinition(tableName, false).GetColumnDefinition(columName).ColumnLength;
    }
}
