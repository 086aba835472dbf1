/*
 * Describes one row of the rmuseruisettings table in the dranerel database space: four long
 * columns plus a string value of up to 255 characters. initTableDef builds the schema once, and
 * the Columns helpers are created from it. InitializeColumns binds each private field to its
 * column through a map action, and the setters report changes by column name through
 * setFieldIfDifferent.
 */
#pragma warning disable

namespace FenteLor
{
	[System.Serializable]
	public sealed class rmuseruisettings : Meldanix.Data.DataObject
	{
		/// <summary>
		/// Creating these helpers reads _tableDef, so the first use of any column object forces the
		/// outer static initializer to build the schema.
		/// </summary>
		public static class Columns
		{
			public static readonly Meldanix.Data.IntegerColumn USERUIID = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("useruiid", rmuseruisettings._tableDef);
			public static readonly Meldanix.Data.IntegerColumn SETTING = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("setting", rmuseruisettings._tableDef);
			public static readonly Meldanix.Data.IntegerColumn USERNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("usernum", rmuseruisettings._tableDef);
			public static readonly Meldanix.Data.CharColumn VALUE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("value", rmuseruisettings._tableDef);
			public static readonly Meldanix.Data.IntegerColumn FLAGS = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("flags", rmuseruisettings._tableDef);
			/// <summary>
			/// Order here matches the cols array: useruiid, setting, usernum, value, flags.
			/// </summary>
			public static readonly Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create(USERUIID, SETTING, USERNUM, VALUE, FLAGS);
		}
		/// <summary>
		/// The same names as const strings, for places that need compile-time constants. They
		/// repeat the names used in initTableDef.
		/// </summary>
		public static class ColumnNames
		{
			public const string USERUIID = "useruiid";
			public const string SETTING = "setting";
			public const string USERNUM = "usernum";
			public const string VALUE = "value";
			public const string FLAGS = "flags";
		}
		/// <summary>
		/// Static, so the definition is built once and shared by every instance.
		/// </summary>
		[System.NonSerialized]
		private static Meldanix.Data.TableDefinition _tableDef = initTableDef();
		
		protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}
		private long _useruiid;
		public long useruiid { get  { return _useruiid; } set { this.setFieldIfDifferent(ref this._useruiid, value, "useruiid"); } }
		private long _setting;
		public long setting { get  { return _setting; } set { this.setFieldIfDifferent(ref this._setting, value, "setting"); } }
		private long _usernum;
		public long usernum { get  { return _usernum; } set { this.setFieldIfDifferent(ref this._usernum, value, "usernum"); } }
		/// <summary>
		/// value is the only string column. It starts at the shared default constant instead of
		/// null, and the schema limits it to CHAR 255.
		/// </summary>
		private string _value = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		public string value { get  { return _value; } set { this.setFieldIfDifferent(ref this._value, value, "value"); } }
		private long _flags;
		public long flags { get  { return _flags; } set { this.setFieldIfDifferent(ref this._flags, value, "flags"); } }
		private static string _tableName;
		/// <summary>
		/// Filled lazily from the class name, which is the same text as the table name given to
		/// TableDefinition.
		/// </summary>
		public static string TableName { get { if (_tableName == null) _tableName = typeof(FenteLor.rmuseruisettings).Name; return _tableName; } }
		protected override void InitializeColumns(Meldanix.Data.DatabaseColumnBuilder builder)
		{
			// Fields are passed by ref so the mapper works on the fields directly, one call per
			// column in schema order.
			builder.SetMapAction( (Meldanix.Data.IDataObjectMapper objectMapper) =>
			{
				objectMapper.MapColumn(ref this._useruiid, rmuseruisettings.Columns.USERUIID);
				objectMapper.MapColumn(ref this._setting, rmuseruisettings.Columns.SETTING);
				objectMapper.MapColumn(ref this._usernum, rmuseruisettings.Columns.USERNUM);
				objectMapper.MapColumn(ref this._value, rmuseruisettings.Columns.VALUE);
				objectMapper.MapColumn(ref this._flags, rmuseruisettings.Columns.FLAGS);
			});
		}
		/// <summary>
		/// This override does not assign useruiid. The key is whatever the caller sets through the
		/// property or the mapper loads.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{
		}
		public override bool UseNonStandardKeyGeneration { get { return true; } }
		internal static Meldanix.Data.TableDefinition initTableDef() 
		{
			Meldanix.Data.ColumnDefinition[] cols = new Meldanix.Data.ColumnDefinition[5];
			cols[0] = new Meldanix.Data.ColumnDefinition("useruiid", Meldanix.Data.DataType.LONG);
			cols[1] = new Meldanix.Data.ColumnDefinition("setting", Meldanix.Data.DataType.LONG);
			cols[2] = new Meldanix.Data.ColumnDefinition("usernum", Meldanix.Data.DataType.LONG);
			// value is declared as CHAR with length 255. The other four columns are LONG.
			cols[3] = new Meldanix.Data.ColumnDefinition("value", Meldanix.Data.DataType.CHAR, 255);
			cols[4] = new Meldanix.Data.ColumnDefinition("flags", Meldanix.Data.DataType.LONG);
			// useruiid is the only primary column. None is an identity, and each MaxNumKey is 0.
			cols[0].Property = "_useruiid"; cols[0].IsPrimary = true; cols[0].IsIdentity = false; cols[0].MaxNumKey = 0;
			cols[1].Property = "_setting"; cols[1].IsPrimary = false; cols[1].IsIdentity = false; cols[1].MaxNumKey = 0;
			cols[2].Property = "_usernum"; cols[2].IsPrimary = false; cols[2].IsIdentity = false; cols[2].MaxNumKey = 0;
			cols[3].Property = "_value"; cols[3].IsPrimary = false; cols[3].IsIdentity = false; cols[3].MaxNumKey = 0;
			cols[4].Property = "_flags"; cols[4].IsPrimary = false; cols[4].IsIdentity = false; cols[4].MaxNumKey = 0;
			Meldanix.Data.IndexDefinition[] idxs = new Meldanix.Data.IndexDefinition[1];
			// The single index, rmuseruisettings1, covers only useruiid in DRANEREL_DB. Unlike
			// rmview1, IsUnique is not set.
			idxs[0] = new Meldanix.Data.IndexDefinition("rmuseruisettings1", new Meldanix.Data.ColumnDefinition[] { cols[0] }, Meldanix.Data.DbSpace.DRANEREL_DB);
			return new Meldanix.Data.TableDefinition("rmuseruisettings", cols, idxs, Meldanix.Data.DbSpace.DRANEREL_DB, typeof(FenteLor.rmuseruisettings), "dranerel");
		}
	}
}
