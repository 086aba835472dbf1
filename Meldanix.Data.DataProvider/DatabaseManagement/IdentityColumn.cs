/*
 * Immutable description of one identity column by column name, table and schema; IdentityProvider
 * turns each one into a cache key.
 */
using Meldanix.Data.Database;
using Meldanix.Data.Utils;

namespace Meldanix.Data.DataProvider.DatabaseManagement
{
    public class IdentityColumn
    {
        public IdentityColumn(string name, string tableName, string schema)
        {
            // Each of the three names is checked through Guard before being stored.
            Guard.StringIsNotNullOrEmpty(name, nameof(name), null);
            Guard.StringIsNotNullOrEmpty(tableName, nameof(tableName), null);
            Guard.StringIsNotNullOrEmpty(schema, nameof(schema), null);

            Name = name;
            TableName = tableName;
            Schema = schema;
        }

        public string Name { get; }
        public string TableName { get; }
        public string Schema { get; }
    }
}
