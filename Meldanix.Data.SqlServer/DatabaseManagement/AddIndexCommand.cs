/*
 * Creates one index on a table, or produces the script that would create it. Both Execute and
 * GenerateScript first set the table as the index's parent, so the schema services know which
 * table the index belongs to. Each uses the tablespace form only when the index's space name is
 * found in the tablespace cache.
 */
using Meldanix.Data.Database;

namespace Meldanix.Data.SqlServer.DatabaseManagement
{
    internal class AddIndexCommand
    {
        private IndexDefinition _index;
        private TableDefinition _tableDefinition;

        public AddIndexCommand(TableDefinition tableDefinition, IndexDefinition index)
        {
            Guard.VerifyArgumentNotNull(tableDefinition, nameof(tableDefinition));
            Guard.VerifyArgumentNotNull(index, nameof(index));

            _index = index;
            _tableDefinition = tableDefinition;
        }

        internal void Execute(SqlServerSchemaServices schemaServices, TablespaceCache tablespaceCache)
        {
            _index.ParentTable = _tableDefinition;

            // An index that already exists is left alone, so Execute can be run more than once.
            if (!schemaServices.DoesIndexExist(_index))
            {
                if (tablespaceCache.DoesTablespaceExist(_index.DbSpace.ToString()))
                {
                    schemaServices.CreateIndexInTablespace(_index);
                }
                else
                {
                    schemaServices.CreateIndex(_index);
                }
            }
        }

        /// <summary>
        /// Unlike Execute, this does not check whether the index already exists.
        /// </summary>
        internal string GenerateScript(SqlServerSchemaServices schemaServices, TablespaceCache tablespaceCache)
        {
            _index.ParentTable = _tableDefinition;

            return schemaServices.GenerateCreateIndexStatement(_index, tablespaceCache.DoesTablespaceExist(_index.DbSpace.ToString()));
        }
    }
}
