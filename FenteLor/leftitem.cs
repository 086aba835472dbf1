using System;
using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor
{
	/// <summary>
	/// leftitem persistent class.
	/// </summary>
	[Serializable]
	public sealed class leftitem : DataObject
	{
		#region table definition
		/// <summary>
		/// The shared table definition must be built before the Columns fields that read it.
		/// </summary>
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();

		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}

		#region column definitions
		public static class Columns
		{
			public static readonly IntegerColumn ITEMNUM = DatabaseColumn.Create<IntegerColumn>("itemnum", _tableDef);
			public static readonly CharColumn KEYVALUECHAR = DatabaseColumn.Create<CharColumn>("keyvaluechar", _tableDef);
			public static readonly AllColumns All = DatabaseColumn.Create(ITEMNUM, KEYVALUECHAR);
		}
		public static class ColumnNames
		{
			public const string ITEMNUM = "itemnum";
			public const string KEYVALUECHAR = "keyvaluechar";
		}
		#endregion

		/// <summary>
		/// Initialize the table definition object.
		/// </summary>
		internal static TableDefinition initTableDef()
		{
			ColumnDefinition ITEMNUM = new ColumnDefinition("itemnum", DataType.INTEGER) { Property = "_itemnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
			// Key values are stored as fixed CHAR of 250, so longer strings do not fit the column.
			var KEYVALUECHAR = new ColumnDefinition("keyvaluechar", DataType.CHAR, 250) { Property = "_keyvaluechar", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };

			ColumnDefinition[] columns =
			new ColumnDefinition[]
			{
				ITEMNUM,
				KEYVALUECHAR
			};

			// The table has no indexes and no primary key, so rows can repeat and lookups by
			// itemnum scan the table.
			IndexDefinition[] indexes = new IndexDefinition[] { };

			return new TableDefinition("leftitem", columns, indexes, DbSpace.INDEX, typeof(leftitem), "dranerel");
		}
		#endregion

		#region fields
		private long _itemnum;
		/// <summary>
		/// Strings start at the shared default string instead of null.
		/// </summary>
		private string _keyvaluechar = Default.ONBASE_DEFAULT_STRING;
		#endregion

		#region constructor(s)
		public leftitem()
		{
		}
		#endregion

		#region properties

		public long itemnum
		{
			get { return _itemnum; }
			set { setFieldIfDifferent(ref _itemnum, value, ColumnNames.ITEMNUM); }
		}

		public string keyvaluechar
		{
			get { return _keyvaluechar; }
			set { setFieldIfDifferent(ref _keyvaluechar, value, ColumnNames.KEYVALUECHAR); }
		}
		#endregion

		#region static Serializable class info
		private static string _tableName;

		public static string TableName
		{
			get
			{
				// The cached name comes from the class name, which equals the table name
				// "leftitem".
				if (_tableName == null) _tableName = typeof(leftitem).Name;
				return _tableName;
			}
		}
		#endregion

		#region mapping
		/// <summary>
		/// Both fields are bound by reference to their columns.
		/// </summary>
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			// configure the mapping provider for DataObject to map our private fields to
			//  the columns that they represent in the database
			builder.SetMapAction(objectMapper =>
			{
				objectMapper.MapColumn(ref _itemnum, leftitem.Columns.ITEMNUM);
				objectMapper.MapColumn(ref _keyvaluechar, leftitem.Columns.KEYVALUECHAR);
			});
		}
		#endregion

		#region max num keys

		/// <summary>
		/// Generates the max num key numbers for all primary keys in the
		/// <see cref="DataObject"/>
		/// </summary>
		/// <param name="dataSourceName">Name of the data source</param>
		public override void SetMaxnumKey(string dataSourceName)
		{
			//no primary key, nothing to do here.
		}

		/// <summary>
		/// Indicates whether or not key generation is handled internally, and not
		/// externally from this object.
		/// </summary>
		public override bool UseNonStandardKeyGeneration
		{
			// With no primary key there is nothing to generate; false keeps the standard path,
			// which does nothing here.
			get { return false; }
		}
		#endregion
	}
}
