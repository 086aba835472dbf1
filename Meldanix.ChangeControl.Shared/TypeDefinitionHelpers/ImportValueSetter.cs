/*
 * Carries one column name and the text value to write into it during import; a long value is
 * stored as its decimal string.
 */
namespace Meldanix.ChangeControl.Shared.TypeDefinitionHelpers
{
	public class ImportValueSetter
	{
		public string ColumnName { get; }
		public string ColumnValue { get; }

		public ImportValueSetter(string columnName, long columnValue)
		{
			ColumnName = columnName;
			ColumnValue = columnValue.ToString();
		}

		public ImportValueSetter(string columnName, string columnValue)
		{
			ColumnName = columnName;
			ColumnValue = columnValue;
		}
	}
}
