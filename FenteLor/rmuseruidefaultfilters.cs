/*
 * Describes one row of the rmuseruidefaultfilters table in the dranerel database space as a
 * DataObject with six long columns. The schema is built once by initTableDef when the type is
 * first used, and the Columns helpers are created against that same schema. InitializeColumns
 * gives the builder a map action that binds each private field to its column. Property setters
 * pass every change through setFieldIfDifferent along with the column name. SetMaxnumKey assigns
 * no key.
 */
#pragma warning disable

namespace FenteLor
{
	[System.Serializable]
	public sealed class rmuseruidefaultfilters : Meldanix.Data.DataObject
	{
		/// <summary>
		/// Typed column objects for building queries. Each one is created against _tableDef, so
		/// touching any of them first runs the outer type's static initializer and builds the
		/// schema.
		/// </summary>
		public static class Columns
		{
			public static readonly Meldanix.Data.IntegerColumn USERUIDEFFILTERID = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("useruideffilterid", rmuseruidefaultfilters._tableDef);
			public static readonly Meldanix.Data.IntegerColumn APPLICATIONID = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("applicationid", rmuseruidefaultfilters._tableDef);
			public static readonly Meldanix.Data.IntegerColumn FILTERBARID = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("filterbarid", rmuseruidefaultfilters._tableDef);
			public static readonly Meldanix.Data.IntegerColumn FILTERID = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("filterid", rmuseruidefaultfilters._tableDef);
			public static readonly Meldanix.Data.IntegerColumn USERNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("usernum", rmuseruidefaultfilters._tableDef);
			public static readonly Meldanix.Data.IntegerColumn FLAGS = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("flags", rmuseruidefaultfilters._tableDef);
			/// <summary>
			/// All lists the six columns in the same order as the cols array in initTableDef, with
			/// the primary key first.
			/// </summary>
			public static readonly Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create(USERUIDEFFILTERID, APPLICATIONID, FILTERBARID, FILTERID, USERNUM, FLAGS);
		}
		/// <summary>
		/// The same names as compile-time constants, so they can appear in switch labels or
		/// attribute arguments where the Columns objects cannot. They repeat the strings written in
		/// initTableDef.
		/// </summary>
		public static class ColumnNames
		{
			public const string USERUIDEFFILTERID = "useruideffilterid";
			public const string APPLICATIONID = "applicationid";
			public const string FILTERBARID = "filterbarid";
			public const string FILTERID = "filterid";
			public const string USERNUM = "usernum";
			public const string FLAGS = "flags";
		}
		/// <summary>
		/// Built once by the static initializer and shared by every instance of the class.
		/// GetTableDefinition returns this same object rather than building a new one.
		/// </summary>
		[System.NonSerialized]
		private static Meldanix.Data.TableDefinition _tableDef = initTableDef();
		
		protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}
		private long _useruideffilterid;
		/// <summary>
		/// Each setter passes its field by ref, together with its column name string, to
		/// setFieldIfDifferent. On a new object every long field starts at 0.
		/// </summary>
		public long useruideffilterid { get  { return _useruideffilterid; } set { this.setFieldIfDifferent(ref this._useruideffilterid, value, "useruideffilterid"); } }
		private long _applicationid;
		public long applicationid { get  { return _applicationid; } set { this.setFieldIfDifferent(ref this._applicationid, value, "applicationid"); } }
		private long _filterbarid;
		public long filterbarid { get  { return _filterbarid; } set { this.setFieldIfDifferent(ref this._filterbarid, value, "filterbarid"); } }
		private long _filterid;
		public long filterid { get  { return _filterid; } set { this.setFieldIfDifferent(ref this._filterid, value, "filterid"); } }
		private long _usernum;
		public long usernum { get  { return _usernum; } set { this.setFieldIfDifferent(ref this._usernum, value, "usernum"); } }
		private long _flags;
		public long flags { get  { return _flags; } set { this.setFieldIfDifferent(ref this._flags, value, "flags"); } }
		private static string _tableName;
		/// <summary>
		/// Computed on first read from the class name. It equals "rmuseruidefaultfilters", the
		/// table name passed to TableDefinition in initTableDef.
		/// </summary>
		public static string TableName { get { if (_tableName == null) _tableName = typeof(FenteLor.rmuseruidefaultfilters).Name; return _tableName; } }
		protected override void InitializeColumns(Meldanix.Data.DatabaseColumnBuilder builder)
		{
			// The lambda captures this and passes each field by ref, so the mapper can read or
			// assign the field itself rather than a copy. There is one call per column, in schema
			// order.
			builder.SetMapAction( (Meldanix.Data.IDataObjectMapper objectMapper) =>
			{
				objectMapper.MapColumn(ref this._useruideffilterid, rmuseruidefaultfilters.Columns.USERUIDEFFILTERID);
				objectMapper.MapColumn(ref this._applicationid, rmuseruidefaultfilters.Columns.APPLICATIONID);
				objectMapper.MapColumn(ref this._filterbarid, rmuseruidefaultfilters.Columns.FILTERBARID);
				objectMapper.MapColumn(ref this._filterid, rmuseruidefaultfilters.Columns.FILTERID);
				objectMapper.MapColumn(ref this._usernum, rmuseruidefaultfilters.Columns.USERNUM);
				objectMapper.MapColumn(ref this._flags, rmuseruidefaultfilters.Columns.FLAGS);
			});
		}
		/// <summary>
		/// This override assigns no key. In the code shown, useruideffilterid is set only through
		/// its property or by the mapper.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{
		}
		public override bool UseNonStandardKeyGeneration { get { return true; } }
		internal static Meldanix.Data.TableDefinition initTableDef() 
		{
			// All six columns are declared as LONG, which matches the long fields and the
			// IntegerColumn helpers.
			Meldanix.Data.ColumnDefinition[] cols = new Meldanix.Data.ColumnDefinition[6];
			cols[0] = new Meldanix.Data.ColumnDefinition("useruideffilterid", Meldanix.Data.DataType.LONG);
			cols[1] = new Meldanix.Data.ColumnDefinition("applicationid", Meldanix.Data.DataType.LONG);
			cols[2] = new Meldanix.Data.ColumnDefinition("filterbarid", Meldanix.Data.DataType.LONG);
			cols[3] = new Meldanix.Data.ColumnDefinition("filterid", Meldanix.Data.DataType.LONG);
			cols[4] = new Meldanix.Data.ColumnDefinition("usernum", Meldanix.Data.DataType.LONG);
			cols[5] = new Meldanix.Data.ColumnDefinition("flags", Meldanix.Data.DataType.LONG);
			// Only useruideffilterid is marked primary. No column is an identity, and every
			// MaxNumKey is 0. Each Property string spells a backing field name exactly as it is
			// declared above.
			cols[0].Property = "_useruideffilterid"; cols[0].IsPrimary = true; cols[0].IsIdentity = false; cols[0].MaxNumKey = 0;
			cols[1].Property = "_applicationid"; cols[1].IsPrimary = false; cols[1].IsIdentity = false; cols[1].MaxNumKey = 0;
			cols[2].Property = "_filterbarid"; cols[2].IsPrimary = false; cols[2].IsIdentity = false; cols[2].MaxNumKey = 0;
			cols[3].Property = "_filterid"; cols[3].IsPrimary = false; cols[3].IsIdentity = false; cols[3].MaxNumKey = 0;
			cols[4].Property = "_usernum"; cols[4].IsPrimary = false; cols[4].IsIdentity = false; cols[4].MaxNumKey = 0;
			cols[5].Property = "_flags"; cols[5].IsPrimary = false; cols[5].IsIdentity = false; cols[5].MaxNumKey = 0;
			Meldanix.Data.IndexDefinition[] idxs = new Meldanix.Data.IndexDefinition[1];
			// A single index, rmuseruidefaultfilters1, covers only the primary key column and sits
			// in the same DRANEREL_DB space as the table. IsUnique is not set here.
			idxs[0] = new Meldanix.Data.IndexDefinition("rmuseruidefaultfilters1", new Meldanix.Data.ColumnDefinition[] { cols[0] }, Meldanix.Data.DbSpace.DRANEREL_DB);
			// typeof ties the schema to this class, so the table definition and the object type
			// are registered together.
			return new Meldanix.Data.TableDefinition("rmuseruidefaultfilters", cols, idxs, Meldanix.Data.DbSpace.DRANEREL_DB, typeof(FenteLor.rmuseruidefaultfilters), "dranerel");
		}
	}
}
