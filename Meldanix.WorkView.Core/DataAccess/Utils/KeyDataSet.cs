using Meldanix.Data;

namespace Meldanix.WorkView.Core.DataAccess.Utils
{
	/// <summary>
	/// Maps one keyword row of a table whose column names arrive at run time through
	/// KeySetColumns.Names.
	/// </summary>
	public class KeyDataSet : DataObject
	{
		TableDefinition _tableDefinition;
		private readonly KeySetColumns _keySetColumns;

		private long _keyWordNum;
		private string _keyValueChar;
		private KeySetColumns.Names _columns;

		/// <summary>
		/// Leaves the table definition, columns and names null; mapping or setting a property needs
		/// the other constructor.
		/// </summary>
		public KeyDataSet() { }

		public KeyDataSet(TableDefinition tableDefinition, KeySetColumns keySetColumns, KeySetColumns.Names columns)
		{
			_tableDefinition = tableDefinition;
			_keySetColumns = keySetColumns;
			_columns = columns;
		}
		#region Properties

		/// <summary>
		/// Keys for this table are not taken from the usual sequence; see SetMaxnumKey below.
		/// </summary>
		public override bool UseNonStandardKeyGeneration
		{
			get { return true; }
		}

		public long KeyWordNum
		{
			get { return _keyWordNum; }
			set { setFieldIfDifferent(ref _keyWordNum, value, _columns.keywordnum); }
		}

		public string KeyValueChar
		{
			get { return _keyValueChar; }
			set { setFieldIfDifferent(ref _keyValueChar, value, _columns.keyvaluechar); }
		}


		#endregion

		/// <summary>
		/// Override SetMaxnum key because our table does not contain key sequence
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{
			//do nothing because the key table does not contain a sequence
		}
		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDefinition;
		}

		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			builder.SetMapAction(objectMapper =>
			{

				objectMapper.MapColumn(ref _keyWordNum, (IntegerColumn)_keySetColumns.KeyWordNum);

				// The char column is mapped only when the key set defines it.
				if (_keySetColumns.KeyValueChar != null)
					objectMapper.MapColumn(ref _keyValueChar, (VarcharColumn)_keySetColumns.KeyValueChar);
			});
		}
	}
}
