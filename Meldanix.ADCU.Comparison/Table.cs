using Meldanix.Data;

namespace Meldanix.ADCU.Comparison
{
	/// <summary>
	/// Table class
	/// </summary>
	public class Table
	{
		#region private fields

		private TableDefinition _tableDefinition;

		#endregion

		#region ctor

		/// <summary>
		/// Both arguments are required; the name and schema come from the definition.
		/// </summary>
		internal Table(DataObject dataObject, TableDefinition tableDefinition)
		{
			Guard.VerifyArgumentNotNull(dataObject, nameof(dataObject));
			Guard.VerifyArgumentNotNull(tableDefinition, nameof(tableDefinition));

			DataObject = dataObject;
			_tableDefinition = tableDefinition;
		}

		#endregion

		#region internal properties

		/// <summary>
		/// The data object
		/// </summary>
		internal DataObject DataObject { get; }

		#endregion

		#region public properties

		/// <summary>
		/// The table name
		/// </summary>
		public string Name => _tableDefinition.TableName;

		/// <summary>
		/// The table schema  name
		/// </summary>
		public string SchemaName => _tableDefinition.SchemaName;

		#endregion
	}
}
