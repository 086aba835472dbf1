/*
 * Drops one index from a table, or produces the script that would drop it. The table is set as the
 * index's parent before any schema call. Execute drops the index only if it exists, while
 * GenerateScript produces the statement without checking.
 */
using Meldanix.Data.Database;
using Meldanix.Data.SqlServer;

namespace Meldanix.Data.SqlServer.DatabaseManagement
{
    internal class DropIndexCommand
    {
        private IndexDefinition _index;
        private TableDefinition _tableDefinition;

        public DropIndexCommand(TableDefinition tableDefinition, IndexDefinition index)
        {
            Guard.VerifyArgumentNotNull(index, nameof(index));
            Guard.VerifyArgumentNotNull(tableDefinition, nameof(tableDefinition));

            _index = index;
            _tableDefinition = tableDefinition;
        }

        internal void Execute(SqlServerSchemaServices schemaServices)
        {
            Guard.VerifyArgumentNotNull(schemaServices, nameof(schemaServices));

            _index.ParentTable = _tableDefinition;

            // Dropping an index that is absent does nothing, so Execute can be repeated.
            if (schemaServices.DoesIndexExist(_index))
            {
                schemaServices.DropIndex(_index);
            }
        }

        internal string GenerateScript(SqlServerSchemaServices schemaServices)
        {
            _index.ParentTable = _tableDefinition;
            return schemaServices.GenerateDropIndexStatement(_index);
        }
    }
}
