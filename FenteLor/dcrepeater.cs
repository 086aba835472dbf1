/*
 * Maps one row of the dcrepeater table onto a serializable object with nine fields. initTableDef
 * builds a single TableDefinition when the type is first used, and GetTableDefinition hands that
 * definition to the base class. The nested Columns class builds typed column handles from the same
 * definition, and InitializeColumns binds each backing field to its handle. Property setters
 * report changes through the base helper by column name, and SetMaxnumKey fills in a generated
 * primary key only while the key is still 0.
 */
namespace FenteLor
{
	using System;
	using Meldanix.Data;
	
	[Serializable]
	public sealed class dcrepeater : DataObject
	{
		/// <summary>
		/// Static, so one definition is shared by every instance. Any Columns field reads
		/// dcrepeater._tableDef, which forces this class's static setup to run first, so the
		/// handles never see an unbuilt definition.
		/// </summary>
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();

		/// <summary>
		/// Primary key. A new object holds 0, and SetMaxnumKey treats 0 as not yet assigned.
		/// </summary>
		private long _dcrepeaternum;
		private long _dctemplatenum;
		private long _fieldtype;
		/// <summary>
		/// Each string field starts from the same shared default value, one per CHAR column in
		/// initTableDef.
		/// </summary>
		private string _dcrepeatername = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		private string _xpath = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		private long _keysettablenum;
		private long _ufformnum;
		private string _ufparentkey = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		private long _flags;
		/// <summary>
		/// Cache for TableName, filled on the first read and shared by all instances.
		/// </summary>
		private static string _tableName;

		/// <summary>
		/// Returns the definition built once at type load, so every instance gives the base class
		/// the same object.
		/// </summary>
		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}
		// PUBLIC PROPERTIES
		public long dcrepeaternum 
		{ 
			get { return _dcrepeaternum; }
			// Every setter passes the column's name as text to the base helper, spelled the same
			// as its ColumnNames constant, so renaming a column means changing both.
			set { setFieldIfDifferent<long>( ref _dcrepeaternum, value, "dcrepeaternum" ); }
		}
		public long dctemplatenum 
		{ 
			get { return _dctemplatenum; }
			set { setFieldIfDifferent<long>( ref _dctemplatenum, value, "dctemplatenum" ); }
		}
		public long fieldtype 
		{ 
			get { return _fieldtype; }
			set { setFieldIfDifferent<long>( ref _fieldtype, value, "fieldtype" ); }
		}
		public String dcrepeatername 
		{ 
			get { return _dcrepeatername; }
			set { setFieldIfDifferent<string>( ref _dcrepeatername, value, "dcrepeatername" ); }
		}
		public String xpath 
		{ 
			get { return _xpath; }
			set { setFieldIfDifferent<string>( ref _xpath, value, "xpath" ); }
		}
		public long keysettablenum 
		{ 
			get { return _keysettablenum; }
			set { setFieldIfDifferent<long>( ref _keysettablenum, value, "keysettablenum" ); }
		}
		public long ufformnum 
		{ 
			get { return _ufformnum; }
			set { setFieldIfDifferent<long>( ref _ufformnum, value, "ufformnum" ); }
		}
		public String ufparentkey 
		{ 
			get { return _ufparentkey; }
			set { setFieldIfDifferent<string>( ref _ufparentkey, value, "ufparentkey" ); }
		}
		public long flags 
		{ 
			get { return _flags; }
			set { setFieldIfDifferent<long>( ref _flags, value, "flags" ); }
		}

		/// <summary>
		/// Computes typeof(dcrepeater).Name on the first read and keeps it. The result,
		/// "dcrepeater", is the same text initTableDef passes as the table name. Concurrent first
		/// reads at worst compute the same string twice.
		/// </summary>
		public static string TableName
		{
			get
			{
				if (_tableName == null)
				{
					_tableName = typeof(dcrepeater).Name;
				}
				return _tableName;
			}
		}

		/// <summary>
		/// Registers a map action instead of mapping at once. The lambda binds this instance's
		/// fields by ref, one per column, in the same order as initTableDef and Columns.All.
		/// </summary>
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			builder.SetMapAction( objectMapper =>
				{
					objectMapper.MapColumn(ref _dcrepeaternum, Columns.DCREPEATERNUM);
					objectMapper.MapColumn(ref _dctemplatenum, Columns.DCTEMPLATENUM);
					objectMapper.MapColumn(ref _fieldtype, Columns.FIELDTYPE);
					objectMapper.MapColumn(ref _dcrepeatername, Columns.DCREPEATERNAME);
					objectMapper.MapColumn(ref _xpath, Columns.XPATH);
					objectMapper.MapColumn(ref _keysettablenum, Columns.KEYSETTABLENUM);
					objectMapper.MapColumn(ref _ufformnum, Columns.UFFORMNUM);
					objectMapper.MapColumn(ref _ufparentkey, Columns.UFPARENTKEY);
					objectMapper.MapColumn(ref _flags, Columns.FLAGS);
				} );
		}

		/// <summary>
		/// Assigns a generated key only while dcrepeaternum is 0. A new object gets a key from the
		/// generator for dataSourceName, while an object already holding 57 keeps 57, so repeated
		/// calls never replace a key. The value goes through the property setter like any caller's
		/// assignment.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{
			if ( this.dcrepeaternum == 0 )
			{
				this.dcrepeaternum = KeyGenerator.GenerateLegacyKey( dataSourceName, LegacyKeys.DocumentCompositionRepeaterNum );
			}
		}

		public override bool UseNonStandardKeyGeneration
		{
			get { return false; }
		}

		/// <summary>
		/// Builds the schema, with each Property naming its backing field. dcrepeaternum is the
		/// only primary column and the only one with a nonzero MaxNumKey.
		/// </summary>
		internal static TableDefinition initTableDef()
		{

			ColumnDefinition[] columns = new ColumnDefinition[9];
			columns[0] = new ColumnDefinition("dcrepeaternum", DataType.INTEGER);
			columns[0].Property = "_dcrepeaternum";
			columns[0].IsPrimary = true;
			columns[0].IsIdentity = false;
			columns[0].MaxNumKey = 1230;
			columns[1] = new ColumnDefinition("dctemplatenum", DataType.INTEGER);
			columns[1].Property = "_dctemplatenum";
			columns[1].IsPrimary = false;
			columns[1].IsIdentity = false;
			columns[1].MaxNumKey = 0;
			columns[2] = new ColumnDefinition("fieldtype", DataType.INTEGER);
			columns[2].Property = "_fieldtype";
			columns[2].IsPrimary = false;
			columns[2].IsIdentity = false;
			columns[2].MaxNumKey = 0;
			// CHAR columns take a third size argument: 40 here, 255 for xpath and 75 for
			// ufparentkey.
			columns[3] = new ColumnDefinition("dcrepeatername", DataType.CHAR, 40);
			columns[3].Property = "_dcrepeatername";
			columns[3].IsPrimary = false;
			columns[3].IsIdentity = false;
			columns[3].MaxNumKey = 0;
			columns[4] = new ColumnDefinition("xpath", DataType.CHAR, 255);
			columns[4].Property = "_xpath";
			columns[4].IsPrimary = false;
			columns[4].IsIdentity = false;
			columns[4].MaxNumKey = 0;
			columns[5] = new ColumnDefinition("keysettablenum", DataType.INTEGER);
			columns[5].Property = "_keysettablenum";
			columns[5].IsPrimary = false;
			columns[5].IsIdentity = false;
			columns[5].MaxNumKey = 0;
			columns[6] = new ColumnDefinition("ufformnum", DataType.INTEGER);
			columns[6].Property = "_ufformnum";
			columns[6].IsPrimary = false;
			columns[6].IsIdentity = false;
			columns[6].MaxNumKey = 0;
			columns[7] = new ColumnDefinition("ufparentkey", DataType.CHAR, 75);
			columns[7].Property = "_ufparentkey";
			columns[7].IsPrimary = false;
			columns[7].IsIdentity = false;
			columns[7].MaxNumKey = 0;
			columns[8] = new ColumnDefinition("flags", DataType.INTEGER);
			columns[8].Property = "_flags";
			columns[8].IsPrimary = false;
			columns[8].IsIdentity = false;
			columns[8].MaxNumKey = 0;

			// One unique index over the primary key column alone, placed in the same DbSpace as
			// the table.
			IndexDefinition[] indexes = new IndexDefinition[1];
			indexes[0] = new IndexDefinition("dcrepeater1", new ColumnDefinition[]{columns[0]}, DbSpace.BM);
			indexes[0].IsUnique = true;

			return new TableDefinition("dcrepeater", columns, indexes, DbSpace.BM, typeof(dcrepeater), "dranerel");
		}

		// default constructor
		public dcrepeater()
			: base() {}

		// PUBLIC STATIC COLUMNS
		public static class Columns
		{
			/// <summary>
			/// Each handle is created from a column name and _tableDef, using the names given in
			/// initTableDef.
			/// </summary>
			public static readonly IntegerColumn DCREPEATERNUM = DatabaseColumn.Create<IntegerColumn>("dcrepeaternum", _tableDef);
			public static readonly IntegerColumn DCTEMPLATENUM = DatabaseColumn.Create<IntegerColumn>("dctemplatenum", _tableDef);
			public static readonly IntegerColumn FIELDTYPE = DatabaseColumn.Create<IntegerColumn>("fieldtype", _tableDef);
			public static readonly CharColumn DCREPEATERNAME = DatabaseColumn.Create<CharColumn>("dcrepeatername", _tableDef);
			public static readonly CharColumn XPATH = DatabaseColumn.Create<CharColumn>("xpath", _tableDef);
			public static readonly IntegerColumn KEYSETTABLENUM = DatabaseColumn.Create<IntegerColumn>("keysettablenum", _tableDef);
			public static readonly IntegerColumn UFFORMNUM = DatabaseColumn.Create<IntegerColumn>("ufformnum", _tableDef);
			public static readonly CharColumn UFPARENTKEY = DatabaseColumn.Create<CharColumn>("ufparentkey", _tableDef);
			public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);

			/// <summary>
			/// Lists all nine handles in the table's column order.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(
				DCREPEATERNUM,
				DCTEMPLATENUM,
				FIELDTYPE,
				DCREPEATERNAME,
				XPATH,
				KEYSETTABLENUM,
				UFFORMNUM,
				UFPARENTKEY,
				FLAGS);
		}

		// PUBLIC STATIC COLUMN NAMES
		public static class ColumnNames 
		{
			/// <summary>
			/// Compile-time copies of the column names, equal to the strings in initTableDef, the
			/// setters and Columns.
			/// </summary>
			public const string DCREPEATERNUM = "dcrepeaternum";
			public const string DCTEMPLATENUM = "dctemplatenum";
			public const string FIELDTYPE = "fieldtype";
			public const string DCREPEATERNAME = "dcrepeatername";
			public const string XPATH = "xpath";
			public const string KEYSETTABLENUM = "keysettablenum";
			public const string UFFORMNUM = "ufformnum";
			public const string UFPARENTKEY = "ufparentkey";
			public const string FLAGS = "flags";
		}
	}
}
