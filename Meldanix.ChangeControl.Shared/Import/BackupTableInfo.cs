/*
 * Pairs each table with the name of its backup table and holds the pairs in a collection keyed by
 * the original table name, so a second entry for one table is refused.
 */
using System.Collections.ObjectModel;

namespace Meldanix.ChangeControl.Shared.Import
{
	public class BackupTableInfo
	{
		public string TableName { get; set; }
		public string BackupTableName { get; set; }

		public BackupTableInfo(string tableName, string backupTableName)
		{
			TableName = tableName;
			BackupTableName = backupTableName;
		}
	}

	public class BackupTableInfoCollection : KeyedCollection<string, BackupTableInfo>
    {
        protected override string GetKeyForItem(BackupTableInfo backupTable)
        {
            return backupTable.TableName;
        }
    }
}
