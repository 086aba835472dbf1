/*
 * Defines three sealed, serializable row classes, each mapping one table onto typed properties for
 * the Meldanix data layer. Each class builds its TableDefinition once, when the type is first
 * initialized, by calling initTableDef. Its nested Columns class then looks up typed column
 * objects by name against that same definition. Property setters send writes through
 * setFieldIfDifferent together with the column name, and InitializeColumns registers a map action
 * that binds each backing field by reference to its column. Within a class, the column names
 * appear in the ColumnDefinition array, Columns, ColumnNames, the setters and the map action, and
 * all of these must stay in agreement.
 */
namespace FenteLor
{
   /// <summary>
   /// A row with three integer columns and four character columns of width 45. Its only index
   /// covers itemtypenum.
   /// </summary>
   [global::System.SerializableAttribute()]
	public sealed class xrefquerytokens : global::Meldanix.Data.DataObject
	{
		/// <summary>
		/// String fields start at the shared default string instead of the CLR default, so each
		/// character column holds that value before any setter runs.
		/// </summary>
		private string _idchar1 = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		private string _idchar2 = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		private string _idchar3 = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		private string _idchar4 = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		/// <summary>
		/// Integer fields have no initializer and start at 0.
		/// </summary>
		private long _itemtypenum;
		private long _tokentype;
		private long _tokenflags;
		/// <summary>
		/// Built once by initTableDef during type initialization. GetTableDefinition and every
		/// column in Columns refer to this single instance.
		/// </summary>
		[System.NonSerialized()]
		private static Meldanix.Data.TableDefinition _tableDef = initTableDef();

		/// <summary>
		/// Stays null until TableName is first read, then holds the cached name.
		/// </summary>
		private static string _tableName;
		/// <summary>
		/// Returns the shared static definition, so every instance reports the same table.
		/// </summary>
		protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}

		public long itemtypenum
		{
			get { return _itemtypenum; }
			// Passes the backing field by reference plus the column name to the inherited helper
			// instead of assigning directly. A new property should follow this pattern, with the
			// name string matching its ColumnDefinition name.
			set { setFieldIfDifferent<long>(ref this._itemtypenum, value, "itemtypenum"); }
		}

		public long tokentype
		{
			get { return _tokentype; }
			set { setFieldIfDifferent<long>(ref this._tokentype, value, "tokentype"); }
		}

		public long tokenflags
		{
			get { return _tokenflags; }
			set { setFieldIfDifferent<long>(ref this._tokenflags, value, "tokenflags"); }
		}

		public string idchar1
		{
			get { return _idchar1; }
			set { setFieldIfDifferent<string>(ref this._idchar1, value, "idchar1"); }
		}

		public string idchar2
		{
			get { return _idchar2; }
			set { setFieldIfDifferent<string>(ref this._idchar2, value, "idchar2"); }
		}

		public string idchar3
		{
			get { return _idchar3; }
			set { setFieldIfDifferent<string>(ref this._idchar3, value, "idchar3"); }
		}

		public string idchar4
		{
			get { return _idchar4; }
			set { setFieldIfDifferent<string>(ref this._idchar4, value, "idchar4"); }
		}

		public static string TableName
		{
			// Derived from the CLR type name, which here equals the table name literal given to
			// TableDefinition. Renaming the class would change this value but not that literal.
			// Two threads racing on the first read both compute the same string.
			get
			{
				if (_tableName == null)
					_tableName = (typeof(xrefquerytokens)).Name;
				return _tableName;
			}
		}
		#region Columns
		/// <summary>
		/// Each column is created by name against _tableDef, so every name here must match an entry
		/// in initTableDef. Reading these fields touches the outer type's static field, which runs
		/// its initializer first, so _tableDef is built before any column is created.
		/// </summary>
		public static class Columns
		{
			public static readonly global::Meldanix.Data.IntegerColumn ITEMTYPENUM = global::Meldanix.Data.DatabaseColumn.Create<global::Meldanix.Data.IntegerColumn>("itemtypenum", _tableDef);
			public static readonly global::Meldanix.Data.IntegerColumn TOKENTYPE = global::Meldanix.Data.DatabaseColumn.Create<global::Meldanix.Data.IntegerColumn>("tokentype", _tableDef);
			public static readonly global::Meldanix.Data.IntegerColumn TOKENFLAGS = global::Meldanix.Data.DatabaseColumn.Create<global::Meldanix.Data.IntegerColumn>("tokenflags", _tableDef);
			public static readonly global::Meldanix.Data.CharColumn IDCHAR1 = global::Meldanix.Data.DatabaseColumn.Create<global::Meldanix.Data.CharColumn>("idchar1", _tableDef);
			public static readonly global::Meldanix.Data.CharColumn IDCHAR2 = global::Meldanix.Data.DatabaseColumn.Create<global::Meldanix.Data.CharColumn>("idchar2", _tableDef);
			public static readonly global::Meldanix.Data.CharColumn IDCHAR3 = global::Meldanix.Data.DatabaseColumn.Create<global::Meldanix.Data.CharColumn>("idchar3", _tableDef);
			public static readonly global::Meldanix.Data.CharColumn IDCHAR4 = global::Meldanix.Data.DatabaseColumn.Create<global::Meldanix.Data.CharColumn>("idchar4", _tableDef);
			/// <summary>
			/// Lists the columns in the same order as the definition array and the map action.
			/// </summary>
			public static readonly global::Meldanix.Data.AllColumns All = global::Meldanix.Data.DatabaseColumn.Create(new global::Meldanix.Data.DatabaseColumn[] { ITEMTYPENUM, TOKENTYPE, TOKENFLAGS, IDCHAR1, IDCHAR2, IDCHAR3, IDCHAR4 });
		}
		/// <summary>
		/// Compile-time copies of the column names, usable in attributes, switch cases and constant
		/// expressions where the Columns objects cannot be.
		/// </summary>
		public static class ColumnNames
		{
			public const string ITEMTYPENUM = "itemtypenum";
			public const string TOKENTYPE = "tokentype";
			public const string TOKENFLAGS = "tokenflags";
			public const string IDCHAR1 = "idchar1";
			public const string IDCHAR2 = "idchar2";
			public const string IDCHAR3 = "idchar3";
			public const string IDCHAR4 = "idchar4";
		}
		#endregion
		#region DOM Mapping
		protected override void InitializeColumns(Meldanix.Data.DatabaseColumnBuilder builder)
		{
		    // The lambda captures this instance, so each MapColumn call binds the fields of the
		    // object whose InitializeColumns ran. The action is only registered here, and no
		    // mapping happens until the builder invokes it.
		    builder.SetMapAction(new global::System.Action<global::Meldanix.Data.IDataObjectMapper>((global::Meldanix.Data.IDataObjectMapper objectMapper) =>
            {objectMapper.MapColumn(ref _itemtypenum, Columns.ITEMTYPENUM);
            objectMapper.MapColumn(ref _tokentype, Columns.TOKENTYPE);
            objectMapper.MapColumn(ref _tokenflags, Columns.TOKENFLAGS);
            objectMapper.MapColumn(ref _idchar1, Columns.IDCHAR1);
            objectMapper.MapColumn(ref _idchar2, Columns.IDCHAR2);
            objectMapper.MapColumn(ref _idchar3, Columns.IDCHAR3);
            objectMapper.MapColumn(ref _idchar4, Columns.IDCHAR4);}));
		}
		#endregion

		/// <summary>
		/// The body is empty. Every ColumnDefinition below has IsPrimary and IsIdentity false and
		/// MaxNumKey 0.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{
        }

		public override bool UseNonStandardKeyGeneration
		{
			get { return false; }
		}
		/// <summary>
		/// Builds the schema from column names, data types, character widths of 45, and Property
		/// strings that name each backing field. Renaming a field without updating its Property
		/// string breaks that link.
		/// </summary>
		internal static Meldanix.Data.TableDefinition initTableDef()
		{
			Meldanix.Data.ColumnDefinition[] columns = new Meldanix.Data.ColumnDefinition[] {
					new Meldanix.Data.ColumnDefinition("itemtypenum", Meldanix.Data.DataType.Integer) {Property="_itemtypenum", IsPrimary=false, IsIdentity=false, MaxNumKey=0 },
					new Meldanix.Data.ColumnDefinition("tokentype", Meldanix.Data.DataType.Integer) {Property="_tokentype", IsPrimary=false, IsIdentity=false, MaxNumKey=0 },
					new Meldanix.Data.ColumnDefinition("tokenflags", Meldanix.Data.DataType.Integer) {Property="_tokenflags", IsPrimary=false, IsIdentity=false, MaxNumKey=0 },
					new Meldanix.Data.ColumnDefinition("idchar1", Meldanix.Data.DataType.Char, 45) {Property="_idchar1", IsPrimary=false, IsIdentity=false, MaxNumKey=0 },
					new Meldanix.Data.ColumnDefinition("idchar2", Meldanix.Data.DataType.Char, 45) {Property="_idchar2", IsPrimary=false, IsIdentity=false, MaxNumKey=0 },
					new Meldanix.Data.ColumnDefinition("idchar3", Meldanix.Data.DataType.Char, 45) {Property="_idchar3", IsPrimary=false, IsIdentity=false, MaxNumKey=0 },
					new Meldanix.Data.ColumnDefinition("idchar4", Meldanix.Data.DataType.Char, 45) {Property="_idchar4", IsPrimary=false, IsIdentity=false, MaxNumKey=0 }
				};
            // The index list picks columns by array position, so columns[0] here is itemtypenum.
            // Reordering the array would move the index to a different column with no compile
            // error. Both the index and the table request DbSpace.ExtraLarge.
            return new Meldanix.Data.TableDefinition(
				"xrefquerytokens",
				columns,
				new Meldanix.Data.IndexDefinition[] {
					new Meldanix.Data.IndexDefinition("xrefquerytokens1", new Meldanix.Data.ColumnDefinition[] {
					columns[0]}, Meldanix.Data.DbSpace.ExtraLarge)},
				Meldanix.Data.DbSpace.ExtraLarge,
				typeof(xrefquerytokens),
				"dranerel");
		}
	}
   /// <summary>
   /// A row with two integer columns and a source name of up to 255 characters. Its one index spans
   /// keykeytype and then sourcename.
   /// </summary>
   [global::System.SerializableAttribute()]
	public sealed class zoneconfigreconcile : global::Meldanix.Data.DataObject
	{
		/// <summary>
		/// This field is declared first but is the second entry in the column array. Schema order
		/// comes from the array in initTableDef, not from field declaration order.
		/// </summary>
		private string _sourcename = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		/// <summary>
		/// Starts at 0, like the other integer field, until set or mapped.
		/// </summary>
		private long _keykeytype;
		private long _targettypenum;
		[System.NonSerialized()]
		private static Meldanix.Data.TableDefinition _tableDef = initTableDef();

		private static string _tableName;
		/// <summary>
		/// Returns the one static definition shared by all instances.
		/// </summary>
		protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}

		public long keykeytype
		{
			get { return _keykeytype; }
			// Routes the write through the inherited helper with the column name, as every setter
			// in this file does.
			set { setFieldIfDifferent<long>(ref this._keykeytype, value, "keykeytype"); }
		}
		/// <summary>
		/// A text field that identifies a data source by name.
		/// </summary>
		public string sourcename
		{
			get { return _sourcename; }
			set { setFieldIfDifferent<string>(ref this._sourcename, value, "sourcename"); }
		}

		public long targettypenum
		{
			get { return _targettypenum; }
			set { setFieldIfDifferent<long>(ref this._targettypenum, value, "targettypenum"); }
		}

		public static string TableName
		{
			get
			{
				// Caches the CLR type name on first read, which matches the table name literal
				// "zoneconfigreconcile" only while the class keeps that name.
				if (_tableName == null)
					_tableName = (typeof(zoneconfigreconcile)).Name;
				return _tableName;
			}
		}
		#region Columns
		public static class Columns
		{
			/// <summary>
			/// Resolved by name against _tableDef. The order KEYKEYTYPE, SOURCENAME, TARGETTYPENUM
			/// mirrors the definition array.
			/// </summary>
			public static readonly global::Meldanix.Data.IntegerColumn KEYKEYTYPE = global::Meldanix.Data.DatabaseColumn.Create<global::Meldanix.Data.IntegerColumn>("keykeytype", _tableDef);
			public static readonly global::Meldanix.Data.CharColumn SOURCENAME = global::Meldanix.Data.DatabaseColumn.Create<global::Meldanix.Data.CharColumn>("sourcename", _tableDef);
			public static readonly global::Meldanix.Data.IntegerColumn TARGETTYPENUM = global::Meldanix.Data.DatabaseColumn.Create<global::Meldanix.Data.IntegerColumn>("targettypenum", _tableDef);
			public static readonly global::Meldanix.Data.AllColumns All = global::Meldanix.Data.DatabaseColumn.Create(new global::Meldanix.Data.DatabaseColumn[] { KEYKEYTYPE, SOURCENAME, TARGETTYPENUM });
		}
		public static class ColumnNames
		{
			/// <summary>
			/// These strings must equal the names used in initTableDef and in Columns.
			/// </summary>
			public const string KEYKEYTYPE = "keykeytype";
			public const string SOURCENAME = "sourcename";
			public const string TARGETTYPENUM = "targettypenum";
		}
		#endregion
		#region DOM Mapping
		protected override void InitializeColumns(Meldanix.Data.DatabaseColumnBuilder builder)
		{
		    // Binds this instance's three fields to their columns in array order. Adding a column
		    // means adding a MapColumn call here as well as a definition entry.
		    builder.SetMapAction(new global::System.Action<global::Meldanix.Data.IDataObjectMapper>((global::Meldanix.Data.IDataObjectMapper objectMapper) =>
            {objectMapper.MapColumn(ref _keykeytype, Columns.KEYKEYTYPE);
            objectMapper.MapColumn(ref _sourcename, Columns.SOURCENAME);
            objectMapper.MapColumn(ref _targettypenum, Columns.TARGETTYPENUM);}));
		}
		#endregion

		public override void SetMaxnumKey(string dataSourceName)
		{
        }

		public override bool UseNonStandardKeyGeneration
		{
			get { return false; }
		}
		/// <summary>
		/// Declares sourcename as a Char column of width 255, and the two other columns as Integer.
		/// </summary>
		internal static Meldanix.Data.TableDefinition initTableDef()
		{
			Meldanix.Data.ColumnDefinition[] columns = new Meldanix.Data.ColumnDefinition[] {
					new Meldanix.Data.ColumnDefinition("keykeytype", Meldanix.Data.DataType.Integer) {Property="_keykeytype", IsPrimary=false, IsIdentity=false, MaxNumKey=0 },
					new Meldanix.Data.ColumnDefinition("sourcename", Meldanix.Data.DataType.Char, 255) {Property="_sourcename", IsPrimary=false, IsIdentity=false, MaxNumKey=0 },
					new Meldanix.Data.ColumnDefinition("targettypenum", Meldanix.Data.DataType.Integer) {Property="_targettypenum", IsPrimary=false, IsIdentity=false, MaxNumKey=0 }
				};
            // columns[0] and columns[1] are keykeytype and sourcename, so the composite index
            // zoneconfigreconcile1 leads with keykeytype. Swapping the first two array entries
            // would reverse the key order.
            return new Meldanix.Data.TableDefinition(
				"zoneconfigreconcile",
				columns,
				new Meldanix.Data.IndexDefinition[] {
					new Meldanix.Data.IndexDefinition("zoneconfigreconcile1", new Meldanix.Data.ColumnDefinition[] {
					columns[0],
					columns[1]}, Meldanix.Data.DbSpace.ExtraLarge)},
				Meldanix.Data.DbSpace.ExtraLarge,
				typeof(zoneconfigreconcile),
				"dranerel");
		}
	}
   /// <summary>
   /// A row with four integer columns and a 255-character match expression, indexed separately on
   /// its first two columns.
   /// </summary>
   [global::System.SerializableAttribute()]
	public sealed class zoneformfieldadd : global::Meldanix.Data.DataObject
	{
		/// <summary>
		/// Starts at the shared default string. The four integer fields below start at 0.
		/// </summary>
		private string _matchexpression = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		private long _zoneocrformnum;
		private long _zoneformfieldnum;
		private long _seqnum;
		private long _flags;
		[System.NonSerialized()]
		private static Meldanix.Data.TableDefinition _tableDef = initTableDef();

		private static string _tableName;
		/// <summary>
		/// Hands back the static definition built by initTableDef.
		/// </summary>
		protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}

		public long zoneocrformnum
		{
			get { return _zoneocrformnum; }
			// Each setter here passes its own column name. Copying a setter without changing that
			// string would report the wrong column.
			set { setFieldIfDifferent<long>(ref this._zoneocrformnum, value, "zoneocrformnum"); }
		}

		public long zoneformfieldnum
		{
			get { return _zoneformfieldnum; }
			set { setFieldIfDifferent<long>(ref this._zoneformfieldnum, value, "zoneformfieldnum"); }
		}

		public string matchexpression
		{
			get { return _matchexpression; }
			set { setFieldIfDifferent<string>(ref this._matchexpression, value, "matchexpression"); }
		}

		public long seqnum
		{
			get { return _seqnum; }
			set { setFieldIfDifferent<long>(ref this._seqnum, value, "seqnum"); }
		}
		/// <summary>
		/// Flags that describe additional information about a ZoneFormFieldAdd record.
		/// </summary>
		public long flags
		{
			get { return _flags; }
			set { setFieldIfDifferent<long>(ref this._flags, value, "flags"); }
		}

		public static string TableName
		{
			get
			{
				// Computed lazily from the type name and kept for later reads.
				if (_tableName == null)
					_tableName = (typeof(zoneformfieldadd)).Name;
				return _tableName;
			}
		}
		#region Columns
		public static class Columns
		{
			/// <summary>
			/// Created from _tableDef by name, so each string must exist in the definition array.
			/// </summary>
			public static readonly global::Meldanix.Data.IntegerColumn ZONEOCRFORMNUM = global::Meldanix.Data.DatabaseColumn.Create<global::Meldanix.Data.IntegerColumn>("zoneocrformnum", _tableDef);
			public static readonly global::Meldanix.Data.IntegerColumn ZONEFORMFIELDNUM = global::Meldanix.Data.DatabaseColumn.Create<global::Meldanix.Data.IntegerColumn>("zoneformfieldnum", _tableDef);
			public static readonly global::Meldanix.Data.CharColumn MATCHEXPRESSION = global::Meldanix.Data.DatabaseColumn.Create<global::Meldanix.Data.CharColumn>("matchexpression", _tableDef);
			public static readonly global::Meldanix.Data.IntegerColumn SEQNUM = global::Meldanix.Data.DatabaseColumn.Create<global::Meldanix.Data.IntegerColumn>("seqnum", _tableDef);
			public static readonly global::Meldanix.Data.IntegerColumn FLAGS = global::Meldanix.Data.DatabaseColumn.Create<global::Meldanix.Data.IntegerColumn>("flags", _tableDef);
			/// <summary>
			/// Holds all five columns in the same order as the definition array.
			/// </summary>
			public static readonly global::Meldanix.Data.AllColumns All = global::Meldanix.Data.DatabaseColumn.Create(new global::Meldanix.Data.DatabaseColumn[] { ZONEOCRFORMNUM, ZONEFORMFIELDNUM, MATCHEXPRESSION, SEQNUM, FLAGS });
		}
		public static class ColumnNames
		{
			/// <summary>
			/// Constant names that must stay equal to the strings used in Columns and initTableDef.
			/// </summary>
			public const string ZONEOCRFORMNUM = "zoneocrformnum";
			public const string ZONEFORMFIELDNUM = "zoneformfieldnum";
			public const string MATCHEXPRESSION = "matchexpression";
			public const string SEQNUM = "seqnum";
			public const string FLAGS = "flags";
		}
		#endregion
		#region DOM Mapping
		protected override void InitializeColumns(Meldanix.Data.DatabaseColumnBuilder builder)
		{
		    // Registers the binding of the five backing fields. The fields are passed by
		    // reference, so the mapper reads and writes this object's storage directly.
		    builder.SetMapAction(new global::System.Action<global::Meldanix.Data.IDataObjectMapper>((global::Meldanix.Data.IDataObjectMapper objectMapper) =>
            {objectMapper.MapColumn(ref _zoneocrformnum, Columns.ZONEOCRFORMNUM);
            objectMapper.MapColumn(ref _zoneformfieldnum, Columns.ZONEFORMFIELDNUM);
            objectMapper.MapColumn(ref _matchexpression, Columns.MATCHEXPRESSION);
            objectMapper.MapColumn(ref _seqnum, Columns.SEQNUM);
            objectMapper.MapColumn(ref _flags, Columns.FLAGS);}));
		}
		#endregion

		/// <summary>
		/// No body. All five definitions below carry MaxNumKey 0, and none is primary or identity.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{
        }

		public override bool UseNonStandardKeyGeneration
		{
			get { return false; }
		}
		internal static Meldanix.Data.TableDefinition initTableDef()
		{
			// Only matchexpression has a width (255). The integer columns take none.
			Meldanix.Data.ColumnDefinition[] columns = new Meldanix.Data.ColumnDefinition[] {
					new Meldanix.Data.ColumnDefinition("zoneocrformnum", Meldanix.Data.DataType.Integer) {Property="_zoneocrformnum", IsPrimary=false, IsIdentity=false, MaxNumKey=0 },
					new Meldanix.Data.ColumnDefinition("zoneformfieldnum", Meldanix.Data.DataType.Integer) {Property="_zoneformfieldnum", IsPrimary=false, IsIdentity=false, MaxNumKey=0 },
					new Meldanix.Data.ColumnDefinition("matchexpression", Meldanix.Data.DataType.Char, 255) {Property="_matchexpression", IsPrimary=false, IsIdentity=false, MaxNumKey=0 },
					new Meldanix.Data.ColumnDefinition("seqnum", Meldanix.Data.DataType.Integer) {Property="_seqnum", IsPrimary=false, IsIdentity=false, MaxNumKey=0 },
					new Meldanix.Data.ColumnDefinition("flags", Meldanix.Data.DataType.Integer) {Property="_flags", IsPrimary=false, IsIdentity=false, MaxNumKey=0 }
				};
            // Declares two single-column indexes rather than one composite: zoneformfieldadd1 on
            // columns[0] (zoneocrformnum) and zoneformfieldadd2 on columns[1] (zoneformfieldnum).
            return new Meldanix.Data.TableDefinition(
				"zoneformfieldadd",
				columns,
				new Meldanix.Data.IndexDefinition[] {
					new Meldanix.Data.IndexDefinition("zoneformfieldadd1", new Meldanix.Data.ColumnDefinition[] {
					columns[0]}, Meldanix.Data.DbSpace.ExtraLarge),
					new Meldanix.Data.IndexDefinition("zoneformfieldadd2", new Meldanix.Data.ColumnDefinition[] {
					columns[1]}, Meldanix.Data.DbSpace.ExtraLarge)},
				Meldanix.Data.DbSpace.ExtraLarge,
				typeof(zoneformfieldadd),
				"dranerel");
		}
	}
}
