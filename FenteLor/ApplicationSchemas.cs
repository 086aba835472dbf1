/*
 * Defines six serializable data objects, each bound to one database table named after its class,
 * holding rows that relate numbered queries, query types, query columns, web part numbers and
 * mwpathnum values. Each class builds its table layout once in initTableDef and keeps it in the
 * static _tableDef. The typed Columns entries, GetTableDefinition and the field mapping registered
 * in InitializeColumns all refer to that one layout. Property setters pass their field, value and
 * column name to setFieldIfDifferent. SetMaxnumKey fills a zero key from KeyGenerator in the three
 * classes whose layout marks a primary column, and does nothing in the other three.
 */
using Meldanix.Data;
using System;

namespace FenteLor
{
	/// <summary>
	/// Maps one row of m2wpersonalization: a numeric mwpathnum, a pagesettings text of up to 64000
	/// characters and a lastupdateddate. No column is primary, so rows carry no generated key.
	/// </summary>
	[Serializable]
	public sealed class m2wpersonalization : DataObject
	{
		/// <summary>
		/// Typed column handles for building queries against this table. Each is created against
		/// _tableDef, so the first use of any handle also initializes the outer class and its
		/// layout. All lists the columns in the same order as initTableDef.
		/// </summary>
		public static class Columns
		{
			public static readonly IntegerColumn MWPATHNUM = DatabaseColumn.Create<IntegerColumn>("mwpathnum", _tableDef);
			public static readonly VarcharColumn PAGESETTINGS = DatabaseColumn.Create<VarcharColumn>("pagesettings", _tableDef);
			public static readonly DateTimeColumn LASTUPDATEDDATE = DatabaseColumn.Create<DateTimeColumn>("lastupdateddate", _tableDef);
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[]
			{
				MWPATHNUM,
				PAGESETTINGS,
				LASTUPDATEDDATE
			});
		}

		/// <summary>
		/// String constants for the same column names, usable wherever a compile-time constant is
		/// needed. Keep them equal to the literals used in initTableDef and in the setters, which
		/// repeat these names instead of referring to the constants.
		/// </summary>
		public static class ColumnNames
		{
			public const string MWPATHNUM = "mwpathnum";
			public const string PAGESETTINGS = "pagesettings";
			public const string LASTUPDATEDDATE = "lastupdateddate";
		}

		private long _mwpathnum;

		/// <summary>
		/// String fields start from the shared default rather than null, so an object that has not
		/// been loaded still returns that default.
		/// </summary>
		private string _pagesettings = Common.Default.ONBASE_DEFAULT_STRING;

		private DateTime _lastupdateddate = Common.Default.ONBASE_DEFAULT_DATETIME;

		private static string _tableName;

		/// <summary>
		/// Built once during type initialization and shared by every instance; GetTableDefinition
		/// hands this same object to the base class.
		/// </summary>
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();

		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}

		public long mwpathnum
		{
			get
			{
				return _mwpathnum;
			}
			set
			{
				// Passes the field by reference, the new value and the column name to the base
				// class helper. The name given here matches the column name used in initTableDef.
				setFieldIfDifferent<long>(ref _mwpathnum, value, "mwpathnum");
			}
		}

		public string pagesettings
		{
			get
			{
				return _pagesettings;
			}
			set
			{
				setFieldIfDifferent<string>(ref _pagesettings, value, "pagesettings");
			}
		}

		public DateTime lastupdateddate
		{
			get
			{
				return _lastupdateddate;
			}
			set
			{
				setFieldIfDifferent<DateTime>(ref _lastupdateddate, value, "lastupdateddate");
			}
		}

		public static string TableName
		{
			get
			{
				// Computed on first use from the class name, which is the same string as the table
				// name passed to TableDefinition. Later calls return the cached string.
				if (m2wpersonalization._tableName == null)
				{
					m2wpersonalization._tableName = typeof(m2wpersonalization).Name;
				}
				return m2wpersonalization._tableName;
			}
		}

		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			// Registers a delegate instead of mapping at once; the base class later calls it with
			// a mapper. Because each MapColumn call receives the backing field by reference,
			// values bound through it never pass through the property setters.
			builder.SetMapAction(delegate(IDataObjectMapper objectMapper)
			{
				objectMapper.MapColumn(ref this._mwpathnum, m2wpersonalization.Columns.MWPATHNUM);
				objectMapper.MapColumn(ref this._pagesettings, m2wpersonalization.Columns.PAGESETTINGS);
				objectMapper.MapColumn(ref this._lastupdateddate, m2wpersonalization.Columns.LASTUPDATEDDATE);
			});
		}

		/// <summary>
		/// Empty because no column in this table is primary, so there is no key to generate.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{
		}

		public override bool UseNonStandardKeyGeneration
		{
			get
			{
				return false;
			}
		}

		/// <summary>
		/// Each column gets a name, a data type and, for strings, a maximum length. Property names
		/// the backing field that the column binds to and must match the field used in
		/// InitializeColumns.
		/// </summary>
		internal static TableDefinition initTableDef()
		{
			ColumnDefinition[] columns = new ColumnDefinition[3];
			columns[0] = new ColumnDefinition("mwpathnum", DataType.Long);
			columns[0].Property = "_mwpathnum";
			columns[0].IsPrimary = false;
			columns[0].IsIdentity = false;
			columns[0].MaxNumKey = 0;
			columns[1] = new ColumnDefinition("pagesettings", DataType.String, 64000L);
			columns[1].Property = "_pagesettings";
			columns[1].IsPrimary = false;
			columns[1].IsIdentity = false;
			columns[1].MaxNumKey = 0;
			columns[2] = new ColumnDefinition("lastupdateddate", DataType.Datetime);
			columns[2].Property = "_lastupdateddate";
			columns[2].IsPrimary = false;
			columns[2].IsIdentity = false;
			columns[2].MaxNumKey = 0;
			// The only index covers mwpathnum and is not unique, so several rows may share one
			// mwpathnum.
			IndexDefinition[] indexes = new IndexDefinition[]
			{
				new IndexDefinition("m2wpersonalization1", new ColumnDefinition[]
				{
					columns[0]
				}, DbSpace.HeavilyReferenced)
			};
			// The table is placed in the heavily referenced space, like its index. Every table
			// here passes the same trailing "dranerel" value.
			return new TableDefinition("m2wpersonalization", columns, indexes, DbSpace.HeavilyReferenced, typeof(m2wpersonalization), "dranerel");
		}
	}
	/// <summary>
	/// Maps one row of m2wquery: the primary key mwquerynum, a queryname, a querytypenum, a
	/// querytext of up to 64000 characters, a mwconnectionnum, a querydesc and a flags value.
	/// </summary>
	[Serializable]
	public sealed class m2wquery : DataObject
	{
		/// <summary>
		/// Seven typed columns. All lists them in the same order as the column array in
		/// initTableDef.
		/// </summary>
		public static class Columns
		{
			public static readonly IntegerColumn MWQUERYNUM = DatabaseColumn.Create<IntegerColumn>("mwquerynum", _tableDef);
			public static readonly CharColumn QUERYNAME = DatabaseColumn.Create<CharColumn>("queryname", _tableDef);
			public static readonly IntegerColumn QUERYTYPENUM = DatabaseColumn.Create<IntegerColumn>("querytypenum", _tableDef);
			public static readonly VarcharColumn QUERYTEXT = DatabaseColumn.Create<VarcharColumn>("querytext", _tableDef);
			public static readonly IntegerColumn MWCONNECTIONNUM = DatabaseColumn.Create<IntegerColumn>("mwconnectionnum", _tableDef);
			public static readonly CharColumn QUERYDESC = DatabaseColumn.Create<CharColumn>("querydesc", _tableDef);
			public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[]
			{
				MWQUERYNUM,
				QUERYNAME,
				QUERYTYPENUM,
				QUERYTEXT,
				MWCONNECTIONNUM,
				QUERYDESC,
				FLAGS
			});
		}

		public static class ColumnNames
		{
			public const string MWQUERYNUM = "mwquerynum";
			public const string QUERYNAME = "queryname";
			public const string QUERYTYPENUM = "querytypenum";
			public const string QUERYTEXT = "querytext";
			public const string MWCONNECTIONNUM = "mwconnectionnum";
			public const string QUERYDESC = "querydesc";
			public const string FLAGS = "flags";
		}

		/// <summary>
		/// A value of 0 means no key has been assigned yet; SetMaxnumKey tests for exactly that
		/// value.
		/// </summary>
		private long _mwquerynum;

		private string _queryname = Common.Default.ONBASE_DEFAULT_STRING;

		private long _querytypenum;

		private string _querytext = Common.Default.ONBASE_DEFAULT_STRING;

		private long _mwconnectionnum;

		private string _querydesc = Common.Default.ONBASE_DEFAULT_STRING;

		private long _flags;

		private static string _tableName;

		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();

		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}

		public long mwquerynum
		{
			get
			{
				return _mwquerynum;
			}
			set
			{
				setFieldIfDifferent<long>(ref _mwquerynum, value, "mwquerynum");
			}
		}

		public string queryname
		{
			get
			{
				return _queryname;
			}
			set
			{
				setFieldIfDifferent<string>(ref _queryname, value, "queryname");
			}
		}

		public long querytypenum
		{
			get
			{
				return _querytypenum;
			}
			set
			{
				setFieldIfDifferent<long>(ref _querytypenum, value, "querytypenum");
			}
		}

		public string querytext
		{
			get
			{
				return _querytext;
			}
			set
			{
				setFieldIfDifferent<string>(ref _querytext, value, "querytext");
			}
		}

		public long mwconnectionnum
		{
			get
			{
				return _mwconnectionnum;
			}
			set
			{
				setFieldIfDifferent<long>(ref _mwconnectionnum, value, "mwconnectionnum");
			}
		}

		public string querydesc
		{
			get
			{
				return _querydesc;
			}
			set
			{
				setFieldIfDifferent<string>(ref _querydesc, value, "querydesc");
			}
		}

		public long flags
		{
			get
			{
				return _flags;
			}
			set
			{
				setFieldIfDifferent<long>(ref _flags, value, "flags");
			}
		}

		public static string TableName
		{
			get
			{
				if (m2wquery._tableName == null)
				{
					m2wquery._tableName = typeof(m2wquery).Name;
				}
				return m2wquery._tableName;
			}
		}

		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			builder.SetMapAction(delegate(IDataObjectMapper objectMapper)
			{
				objectMapper.MapColumn(ref this._mwquerynum, m2wquery.Columns.MWQUERYNUM);
				objectMapper.MapColumn(ref this._queryname, m2wquery.Columns.QUERYNAME);
				objectMapper.MapColumn(ref this._querytypenum, m2wquery.Columns.QUERYTYPENUM);
				objectMapper.MapColumn(ref this._querytext, m2wquery.Columns.QUERYTEXT);
				objectMapper.MapColumn(ref this._mwconnectionnum, m2wquery.Columns.MWCONNECTIONNUM);
				objectMapper.MapColumn(ref this._querydesc, m2wquery.Columns.QUERYDESC);
				objectMapper.MapColumn(ref this._flags, m2wquery.Columns.FLAGS);
			});
		}

		public override void SetMaxnumKey(string dataSourceName)
		{
			// Only a zero key is replaced. A new object therefore gets a generated number, while a
			// loaded object or one whose key was set by hand keeps its value. The assignment goes
			// through the mwquerynum property, so setFieldIfDifferent handles it like any other
			// edit. Once a nonzero key is set, later calls leave it alone.
			if (mwquerynum == 0L)
			{
				mwquerynum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.MWQueryNum);
			}
		}

		public override bool UseNonStandardKeyGeneration
		{
			get
			{
				return false;
			}
		}

		/// <summary>
		/// mwquerynum is the only primary column and the only one with a nonzero MaxNumKey.
		/// queryname and querydesc are fixed-length strings of 200 and 250, while querytext is a
		/// variable string of up to 64000.
		/// </summary>
		internal static TableDefinition initTableDef()
		{
			ColumnDefinition[] columns = new ColumnDefinition[7];
			columns[0] = new ColumnDefinition("mwquerynum", DataType.Long);
			columns[0].Property = "_mwquerynum";
			columns[0].IsPrimary = true;
			columns[0].IsIdentity = false;
			columns[0].MaxNumKey = 495;
			columns[1] = new ColumnDefinition("queryname", DataType.StringFixedLength, 200L);
			columns[1].Property = "_queryname";
			columns[1].IsPrimary = false;
			columns[1].IsIdentity = false;
			columns[1].MaxNumKey = 0;
			columns[2] = new ColumnDefinition("querytypenum", DataType.Long);
			columns[2].Property = "_querytypenum";
			columns[2].IsPrimary = false;
			columns[2].IsIdentity = false;
			columns[2].MaxNumKey = 0;
			columns[3] = new ColumnDefinition("querytext", DataType.String, 64000L);
			columns[3].Property = "_querytext";
			columns[3].IsPrimary = false;
			columns[3].IsIdentity = false;
			columns[3].MaxNumKey = 0;
			columns[4] = new ColumnDefinition("mwconnectionnum", DataType.Long);
			columns[4].Property = "_mwconnectionnum";
			columns[4].IsPrimary = false;
			columns[4].IsIdentity = false;
			columns[4].MaxNumKey = 0;
			columns[5] = new ColumnDefinition("querydesc", DataType.StringFixedLength, 250L);
			columns[5].Property = "_querydesc";
			columns[5].IsPrimary = false;
			columns[5].IsIdentity = false;
			columns[5].MaxNumKey = 0;
			columns[6] = new ColumnDefinition("flags", DataType.Long);
			columns[6].Property = "_flags";
			columns[6].IsPrimary = false;
			columns[6].IsIdentity = false;
			columns[6].MaxNumKey = 0;
			// The three indexes are a unique one on the key, a non-unique one on mwconnectionnum
			// and a unique one on queryname. Many queries can share one mwconnectionnum, but no
			// two can share a name.
			IndexDefinition[] indexes = new IndexDefinition[]
			{
				new IndexDefinition("m2wquery1", new ColumnDefinition[]
				{
					columns[0]
				}, DbSpace.HeavilyReferenced)
				{
					IsUnique = true
				},
				new IndexDefinition("m2wquery2", new ColumnDefinition[]
				{
					columns[4]
				}, DbSpace.HeavilyReferenced),
				new IndexDefinition("m2wquery3", new ColumnDefinition[]
				{
					columns[1]
				}, DbSpace.HeavilyReferenced)
				{
					// Uniqueness rests on queryname alone, so two rows with the same name clash
					// even if their querytypenum or mwconnectionnum differ.
					IsUnique = true
				}
			};
			return new TableDefinition("m2wquery", columns, indexes, DbSpace.HeavilyReferenced, typeof(m2wquery), "dranerel");
		}
	}
	/// <summary>
	/// Maps m2wquerycolumn rows. Each row pairs a generated querycolumnnum with a querycolumnname
	/// of up to 100 fixed-length characters.
	/// </summary>
	[Serializable]
	public sealed class m2wquerycolumn : DataObject
	{
		public static class Columns
		{
			public static readonly IntegerColumn QUERYCOLUMNNUM = DatabaseColumn.Create<IntegerColumn>("querycolumnnum", _tableDef);
			public static readonly CharColumn QUERYCOLUMNNAME = DatabaseColumn.Create<CharColumn>("querycolumnname", _tableDef);
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[]
			{
				QUERYCOLUMNNUM,
				QUERYCOLUMNNAME
			});
		}

		public static class ColumnNames
		{
			public const string QUERYCOLUMNNUM = "querycolumnnum";
			public const string QUERYCOLUMNNAME = "querycolumnname";
		}

		private long _querycolumnnum;

		private string _querycolumnname = Common.Default.ONBASE_DEFAULT_STRING;

		private static string _tableName;

		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();

		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}

		public long querycolumnnum
		{
			get
			{
				return _querycolumnnum;
			}
			set
			{
				setFieldIfDifferent<long>(ref _querycolumnnum, value, "querycolumnnum");
			}
		}

		public string querycolumnname
		{
			get
			{
				return _querycolumnname;
			}
			set
			{
				setFieldIfDifferent<string>(ref _querycolumnname, value, "querycolumnname");
			}
		}

		public static string TableName
		{
			get
			{
				if (m2wquerycolumn._tableName == null)
				{
					m2wquerycolumn._tableName = typeof(m2wquerycolumn).Name;
				}
				return m2wquerycolumn._tableName;
			}
		}

		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			builder.SetMapAction(delegate(IDataObjectMapper objectMapper)
			{
				objectMapper.MapColumn(ref this._querycolumnnum, m2wquerycolumn.Columns.QUERYCOLUMNNUM);
				objectMapper.MapColumn(ref this._querycolumnname, m2wquerycolumn.Columns.QUERYCOLUMNNAME);
			});
		}

		public override void SetMaxnumKey(string dataSourceName)
		{
			// Follows the same rule as m2wquery. A zero querycolumnnum is replaced with a key
			// generated for LegacyKeys.QueryColumnNum, and a nonzero key stays as it is.
			if (querycolumnnum == 0L)
			{
				querycolumnnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.QueryColumnNum);
			}
		}

		public override bool UseNonStandardKeyGeneration
		{
			get
			{
				return false;
			}
		}

		/// <summary>
		/// querycolumnnum is primary and carries a nonzero MaxNumKey. Only it is indexed, and
		/// uniquely, so unlike queryname in m2wquery, two rows may share a querycolumnname.
		/// </summary>
		internal static TableDefinition initTableDef()
		{
			ColumnDefinition[] columns = new ColumnDefinition[2];
			columns[0] = new ColumnDefinition("querycolumnnum", DataType.Long);
			columns[0].Property = "_querycolumnnum";
			columns[0].IsPrimary = true;
			columns[0].IsIdentity = false;
			columns[0].MaxNumKey = 497;
			columns[1] = new ColumnDefinition("querycolumnname", DataType.StringFixedLength, 100L);
			columns[1].Property = "_querycolumnname";
			columns[1].IsPrimary = false;
			columns[1].IsIdentity = false;
			columns[1].MaxNumKey = 0;
			IndexDefinition[] indexes = new IndexDefinition[]
			{
				new IndexDefinition("m2wquerycolumn1", new ColumnDefinition[]
				{
					columns[0]
				}, DbSpace.HeavilyReferenced)
				{
					IsUnique = true
				}
			};
			return new TableDefinition("m2wquerycolumn", columns, indexes, DbSpace.HeavilyReferenced, typeof(m2wquerycolumn), "dranerel");
		}
	}
	/// <summary>
	/// Maps m2wquerymapping rows, each pairing a webpartnum with a mwquerynum. Neither column is
	/// primary, so SetMaxnumKey has nothing to generate.
	/// </summary>
	[Serializable]
	public sealed class m2wquerymapping : DataObject
	{
		public static class Columns
		{
			public static readonly IntegerColumn WEBPARTNUM = DatabaseColumn.Create<IntegerColumn>("webpartnum", _tableDef);
			public static readonly IntegerColumn MWQUERYNUM = DatabaseColumn.Create<IntegerColumn>("mwquerynum", _tableDef);
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[]
			{
				WEBPARTNUM,
				MWQUERYNUM
			});
		}

		public static class ColumnNames
		{
			public const string WEBPARTNUM = "webpartnum";
			public const string MWQUERYNUM = "mwquerynum";
		}

		private long _webpartnum;

		private long _mwquerynum;

		private static string _tableName;

		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();

		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}

		public long webpartnum
		{
			get
			{
				return _webpartnum;
			}
			set
			{
				setFieldIfDifferent<long>(ref _webpartnum, value, "webpartnum");
			}
		}

		public long mwquerynum
		{
			get
			{
				return _mwquerynum;
			}
			set
			{
				setFieldIfDifferent<long>(ref _mwquerynum, value, "mwquerynum");
			}
		}

		public static string TableName
		{
			get
			{
				if (m2wquerymapping._tableName == null)
				{
					m2wquerymapping._tableName = typeof(m2wquerymapping).Name;
				}
				return m2wquerymapping._tableName;
			}
		}

		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			builder.SetMapAction(delegate(IDataObjectMapper objectMapper)
			{
				objectMapper.MapColumn(ref this._webpartnum, m2wquerymapping.Columns.WEBPARTNUM);
				objectMapper.MapColumn(ref this._mwquerynum, m2wquerymapping.Columns.MWQUERYNUM);
			});
		}

		public override void SetMaxnumKey(string dataSourceName)
		{
		}

		public override bool UseNonStandardKeyGeneration
		{
			get
			{
				return false;
			}
		}

		internal static TableDefinition initTableDef()
		{
			ColumnDefinition[] columns = new ColumnDefinition[2];
			columns[0] = new ColumnDefinition("webpartnum", DataType.Long);
			columns[0].Property = "_webpartnum";
			columns[0].IsPrimary = false;
			columns[0].IsIdentity = false;
			columns[0].MaxNumKey = 0;
			columns[1] = new ColumnDefinition("mwquerynum", DataType.Long);
			columns[1].Property = "_mwquerynum";
			columns[1].IsPrimary = false;
			columns[1].IsIdentity = false;
			columns[1].MaxNumKey = 0;
			// The single index is on webpartnum and is not unique, so a webpartnum may appear in
			// many rows. Lookups by mwquerynum alone have no index here, and nothing in this
			// layout refuses a repeated pair.
			IndexDefinition[] indexes = new IndexDefinition[]
			{
				new IndexDefinition("m2wquerymapping1", new ColumnDefinition[]
				{
					columns[0]
				}, DbSpace.HeavilyReferenced)
			};
			return new TableDefinition("m2wquerymapping", columns, indexes, DbSpace.HeavilyReferenced, typeof(m2wquerymapping), "dranerel");
		}
	}
	/// <summary>
	/// Maps m2wquerytype rows: a generated querytypenum with a name of up to 100 and a description
	/// of up to 255 fixed-length characters. m2wquery.querytypenum holds values of the same kind,
	/// though no foreign key is declared here.
	/// </summary>
	[Serializable]
	public sealed class m2wquerytype : DataObject
	{
		public static class Columns
		{
			public static readonly IntegerColumn QUERYTYPENUM = DatabaseColumn.Create<IntegerColumn>("querytypenum", _tableDef);
			public static readonly CharColumn QUERYTYPENAME = DatabaseColumn.Create<CharColumn>("querytypename", _tableDef);
			public static readonly CharColumn QUERYTYPEDESC = DatabaseColumn.Create<CharColumn>("querytypedesc", _tableDef);
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[]
			{
				QUERYTYPENUM,
				QUERYTYPENAME,
				QUERYTYPEDESC
			});
		}

		public static class ColumnNames
		{
			public const string QUERYTYPENUM = "querytypenum";
			public const string QUERYTYPENAME = "querytypename";
			public const string QUERYTYPEDESC = "querytypedesc";
		}

		private long _querytypenum;

		private string _querytypename = Common.Default.ONBASE_DEFAULT_STRING;

		private string _querytypedesc = Common.Default.ONBASE_DEFAULT_STRING;

		private static string _tableName;

		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();

		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}

		public long querytypenum
		{
			get
			{
				return _querytypenum;
			}
			set
			{
				setFieldIfDifferent<long>(ref _querytypenum, value, "querytypenum");
			}
		}

		public string querytypename
		{
			get
			{
				return _querytypename;
			}
			set
			{
				setFieldIfDifferent<string>(ref _querytypename, value, "querytypename");
			}
		}

		public string querytypedesc
		{
			get
			{
				return _querytypedesc;
			}
			set
			{
				setFieldIfDifferent<string>(ref _querytypedesc, value, "querytypedesc");
			}
		}

		public static string TableName
		{
			get
			{
				if (m2wquerytype._tableName == null)
				{
					m2wquerytype._tableName = typeof(m2wquerytype).Name;
				}
				return m2wquerytype._tableName;
			}
		}

		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			builder.SetMapAction(delegate(IDataObjectMapper objectMapper)
			{
				objectMapper.MapColumn(ref this._querytypenum, m2wquerytype.Columns.QUERYTYPENUM);
				objectMapper.MapColumn(ref this._querytypename, m2wquerytype.Columns.QUERYTYPENAME);
				objectMapper.MapColumn(ref this._querytypedesc, m2wquerytype.Columns.QUERYTYPEDESC);
			});
		}

		public override void SetMaxnumKey(string dataSourceName)
		{
			// A zero querytypenum is replaced using LegacyKeys.QueryTypeNum, a different selector
			// from the ones m2wquery and m2wquerycolumn pass. A nonzero key is kept.
			if (querytypenum == 0L)
			{
				querytypenum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.QueryTypeNum);
			}
		}

		public override bool UseNonStandardKeyGeneration
		{
			get
			{
				return false;
			}
		}

		internal static TableDefinition initTableDef()
		{
			ColumnDefinition[] columns = new ColumnDefinition[3];
			columns[0] = new ColumnDefinition("querytypenum", DataType.Long);
			columns[0].Property = "_querytypenum";
			columns[0].IsPrimary = true;
			columns[0].IsIdentity = false;
			columns[0].MaxNumKey = 496;
			columns[1] = new ColumnDefinition("querytypename", DataType.StringFixedLength, 100L);
			columns[1].Property = "_querytypename";
			columns[1].IsPrimary = false;
			columns[1].IsIdentity = false;
			columns[1].MaxNumKey = 0;
			columns[2] = new ColumnDefinition("querytypedesc", DataType.StringFixedLength, 255L);
			columns[2].Property = "_querytypedesc";
			columns[2].IsPrimary = false;
			columns[2].IsIdentity = false;
			columns[2].MaxNumKey = 0;
			// Only the key is indexed, and uniquely. querytypename has no unique index, so two
			// types may share a name.
			IndexDefinition[] indexes = new IndexDefinition[]
			{
				new IndexDefinition("m2wquerytype1", new ColumnDefinition[]
				{
					columns[0]
				}, DbSpace.HeavilyReferenced)
				{
					IsUnique = true
				}
			};
			return new TableDefinition("m2wquerytype", columns, indexes, DbSpace.HeavilyReferenced, typeof(m2wquerytype), "dranerel");
		}
	}
	/// <summary>
	/// Maps m2wqueryxcolumn rows, each linking a mwquerynum to a querycolumnnum with a seqnum. The
	/// two ids hold the same kind of numbers as the primary keys of m2wquery and m2wquerycolumn.
	/// </summary>
	[Serializable]
	public sealed class m2wqueryxcolumn : DataObject
	{
		public static class Columns
		{
			public static readonly IntegerColumn MWQUERYNUM = DatabaseColumn.Create<IntegerColumn>("mwquerynum", _tableDef);
			public static readonly IntegerColumn QUERYCOLUMNNUM = DatabaseColumn.Create<IntegerColumn>("querycolumnnum", _tableDef);
			public static readonly IntegerColumn SEQNUM = DatabaseColumn.Create<IntegerColumn>("seqnum", _tableDef);
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[]
			{
				MWQUERYNUM,
				QUERYCOLUMNNUM,
				SEQNUM
			});
		}

		public static class ColumnNames
		{
			public const string MWQUERYNUM = "mwquerynum";
			public const string QUERYCOLUMNNUM = "querycolumnnum";
			public const string SEQNUM = "seqnum";
		}

		private long _mwquerynum;

		private long _querycolumnnum;

		/// <summary>
		/// seqnum is stored as given. Nothing here assigns or checks it, so any ordering or
		/// uniqueness of these numbers within one mwquerynum is up to the code that sets them.
		/// </summary>
		private long _seqnum;

		private static string _tableName;

		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();

		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}

		public long mwquerynum
		{
			get
			{
				return _mwquerynum;
			}
			set
			{
				setFieldIfDifferent<long>(ref _mwquerynum, value, "mwquerynum");
			}
		}

		public long querycolumnnum
		{
			get
			{
				return _querycolumnnum;
			}
			set
			{
				setFieldIfDifferent<long>(ref _querycolumnnum, value, "querycolumnnum");
			}
		}

		public long seqnum
		{
			get
			{
				return _seqnum;
			}
			set
			{
				setFieldIfDifferent<long>(ref _seqnum, value, "seqnum");
			}
		}

		public static string TableName
		{
			get
			{
				if (m2wqueryxcolumn._tableName == null)
				{
					m2wqueryxcolumn._tableName = typeof(m2wqueryxcolumn).Name;
				}
				return m2wqueryxcolumn._tableName;
			}
		}

		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			builder.SetMapAction(delegate(IDataObjectMapper objectMapper)
			{
				objectMapper.MapColumn(ref this._mwquerynum, m2wqueryxcolumn.Columns.MWQUERYNUM);
				objectMapper.MapColumn(ref this._querycolumnnum, m2wqueryxcolumn.Columns.QUERYCOLUMNNUM);
				objectMapper.MapColumn(ref this._seqnum, m2wqueryxcolumn.Columns.SEQNUM);
			});
		}

		/// <summary>
		/// Empty because the table has no primary column; rows are identified only by their column
		/// values.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{
		}

		public override bool UseNonStandardKeyGeneration
		{
			get
			{
				return false;
			}
		}

		internal static TableDefinition initTableDef()
		{
			ColumnDefinition[] columns = new ColumnDefinition[3];
			columns[0] = new ColumnDefinition("mwquerynum", DataType.Long);
			columns[0].Property = "_mwquerynum";
			columns[0].IsPrimary = false;
			columns[0].IsIdentity = false;
			columns[0].MaxNumKey = 0;
			columns[1] = new ColumnDefinition("querycolumnnum", DataType.Long);
			columns[1].Property = "_querycolumnnum";
			columns[1].IsPrimary = false;
			columns[1].IsIdentity = false;
			columns[1].MaxNumKey = 0;
			columns[2] = new ColumnDefinition("seqnum", DataType.Long);
			columns[2].Property = "_seqnum";
			columns[2].IsPrimary = false;
			columns[2].IsIdentity = false;
			columns[2].MaxNumKey = 0;
			// Two separate non-unique indexes serve lookups from either id. No index covers the
			// pair or seqnum, so this layout does not refuse a repeated link between the same
			// query and column.
			IndexDefinition[] indexes = new IndexDefinition[]
			{
				new IndexDefinition("m2wqueryxcolumn1", new ColumnDefinition[]
				{
					columns[0]
				}, DbSpace.HeavilyReferenced),
				new IndexDefinition("m2wqueryxcolumn2", new ColumnDefinition[]
				{
					columns[1]
				}, DbSpace.HeavilyReferenced)
			};
			return new TableDefinition("m2wqueryxcolumn", columns, indexes, DbSpace.HeavilyReferenced, typeof(m2wqueryxcolumn), "dranerel");
		}
	}
}
