/*
 * Drops one index from a table when the database reports that it exists, or produces the drop
 * statement as a script. Both paths set the index's parent table first, since the schema services
 * build their statements from it.
 */
namespace Meldanix.Data.Oracle.DatabaseManagement
{
	internal class DropIndexCommand
	{
		private TableDefinition _tableDefinition;
		private IndexDefinition _index;

		public DropIndexCommand(TableDefinition tableDefinition, IndexDefinition index)
		{
			Guard.VerifyArgumentNotNull(index, nameof(index));
			Guard.VerifyArgumentNotNull(tableDefinition, nameof(tableDefinition));

			_index = index;
			_tableDefinition = tableDefinition;
		}

		internal void Execute(OracleSchemaServices schemaServices)
		{
			Guard.VerifyArgumentNotNull(schemaServices, nameof(schemaServices));

			//the parent table has to be set for the schema use generate scripts.
			_index.ParentTable = _tableDefinition;
			// A missing index is skipped, so repeating Execute issues no drop.
			if (schemaServices.DoesIndexExist(_index))
			{
				schemaServices.DropIndex(_index);
			}
		}

		internal string GenerateScript(OracleSchemaServices schemaServices)
		{
			_index.ParentTable = _tableDefinition;
			return schemaServices.GenerateDropIndexStatement(_index);
		}
	}
}
