/*
 * Creates one index on a table if the database lacks it, or produces the create statement as a
 * script. Execute and GenerateScript both attach the table definition to the index as its parent
 * first. They then ask the tablespace cache whether the index's DbSpace names an existing
 * tablespace, and only in that case is the index placed in that tablespace.
 */
namespace Meldanix.Data.Oracle.DatabaseManagement
{
	internal class AddIndexCommand
	{
		private TableDefinition _tableDefinition;
		private IndexDefinition _index;

		public AddIndexCommand(TableDefinition tableDefinition, IndexDefinition index)
		{
			Guard.VerifyArgumentNotNull(tableDefinition, nameof(tableDefinition));
			Guard.VerifyArgumentNotNull(index, nameof(index));

			_index = index;
			_tableDefinition = tableDefinition;
		}

		internal void Execute(OracleSchemaServices schemaServices, TablespaceCache tablespaceCache)
		{
			//the parent table has to be set for the schema use generate scripts
			_index.ParentTable = _tableDefinition;
			// An index that already exists is left untouched, so Execute can be run again.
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

		internal string GenerateScript(OracleSchemaServices schemaServices, TablespaceCache tablespaceCache)
		{
			_index.ParentTable = _tableDefinition;
			return schemaServices.GenerateCreateIndexStatement(_index, tablespaceCache.DoesTablespaceExist(_index.DbSpace.ToString()));
		}
	}
}
