/*
 * Defines four database-mapped record types: an mrnum-to-itemnum link with flags, a per-item
 * action log, an item-to-container table and a queue of idnumber and container pairs. Each class
 * builds one static TableDefinition through initTableDef, creates its typed column handles in
 * Columns against that definition, and sends every property write through setFieldIfDifferent with
 * the column's name. InitializeColumns registers a map action that binds each private field by
 * reference to its column. Only mrnxitemdatalog fills a key of its own in SetMaxnumKey, and only
 * while that key is still zero; the other three leave SetMaxnumKey empty.
 */
using Meldanix.Data;
using System;
using System.ComponentModel;
using System.Xml.Serialization;
using System.IO;

using D = Meldanix.Data;
using H = Meldanix;
using SI = FenteLor;

namespace FenteLor {
	/// <summary>
	/// Link row pairing an mrnum with an itemnum plus a flags value; no column is marked IsPrimary
	/// and SetMaxnumKey is empty, so the caller supplies every value.
	/// </summary>
	[Serializable]
	public sealed class mrnxitemdata : DataObject {

		/// <summary>
		/// Each handle reads _tableDef as it is created; that static field access makes the outer
		/// class run its static initializer first, so initTableDef has finished before any handle
		/// is built.
		/// </summary>
		public static class Columns {
			public static readonly IntegerColumn MRNUM = DatabaseColumn.Create<IntegerColumn>("mrnum", _tableDef);
			public static readonly IntegerColumn ITEMNUM = DatabaseColumn.Create<IntegerColumn>("itemnum", _tableDef);
			public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
			public static readonly AllColumns All = D.DatabaseColumn.Create(new DatabaseColumn[] { MRNUM, ITEMNUM, FLAGS });
		}

		/// <summary>
		/// Constant copies of the column names, usable where a compile-time constant is required;
		/// nothing links them to the strings in Columns and initTableDef, so all three must be
		/// edited together.
		/// </summary>
		public static class ColumnNames {
			public const string MRNUM = "mrnum";
			public const string ITEMNUM = "itemnum";
			public const string FLAGS = "flags";
		}

		/// <summary>
		/// Built once per type when the class initializes and left out of serialization;
		/// GetTableDefinition hands this same shared instance to the base class.
		/// </summary>
		[NonSerialized]
		static TableDefinition _tableDef = initTableDef();

		protected internal override TableDefinition GetTableDefinition() { return _tableDef; }

		private long _mrnum;
		public long mrnum {
			get { return _mrnum; }
			// Writes go through setFieldIfDifferent with the column name instead of a direct
			// assignment, so the base class sees every change together with the column it belongs
			// to.
			set { setFieldIfDifferent(ref _mrnum, value, Columns.MRNUM.Name); }
		}

		private long _itemnum;
		public long itemnum {
			get { return _itemnum; }
			set { setFieldIfDifferent(ref _itemnum, value, Columns.ITEMNUM.Name); }
		}

		private long _flags;
		public long flags {
			get { return _flags; }
			set { setFieldIfDifferent(ref _flags, value, Columns.FLAGS.Name); }
		}

		static string _tableName;

		/// <summary>
		/// Filled on first read from the type's name, which here equals the table name passed to
		/// TableDefinition; renaming the class would change this value but not the definition.
		/// </summary>
		public static string TableName {
			get {
				if (_tableName == null) {
					_tableName = typeof(mrnxitemdata).Name;
				}
				return _tableName;
			}
		}

		/// <summary>
		/// The lambda captures the fields by reference, so the mapper reads and writes the backing
		/// fields directly and does not go through the property setters; each call pairs one field
		/// with the column of the same name.
		/// </summary>
		protected override void InitializeColumns(DatabaseColumnBuilder builder) {
			builder.SetMapAction((IDataObjectMapper objectMapper) => {
				objectMapper.MapColumn(ref _mrnum, Columns.MRNUM);
				objectMapper.MapColumn(ref _itemnum, Columns.ITEMNUM);
				objectMapper.MapColumn(ref _flags, Columns.FLAGS);
			});
		}

		/// <summary>
		/// Left empty because no column of this table takes a generated key.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName) { }

		public override bool UseNonStandardKeyGeneration {
			get {
				return false;
			}
		}

		internal static TableDefinition initTableDef() {
			ColumnDefinition pkey0 = new ColumnDefinition("mrnum", DataType.Integer) { Property = "_mrnum" };
			ColumnDefinition pkey1 = new ColumnDefinition("itemnum", DataType.Integer) { Property = "_itemnum" };
			ColumnDefinition pkey2 = new ColumnDefinition("flags", DataType.Integer) { Property = "_flags" };
			// Neither index is declared unique, so duplicate rows are allowed; the second has
			// mrnum as its leading column and the first indexes itemnum alone.
			IndexDefinition[] pindexes = new IndexDefinition[] {
				new IndexDefinition( "mrnxitemdata2", new ColumnDefinition[] { pkey1 }, DbSpace.Default ),
				new IndexDefinition( "mrnxitemdata3", new ColumnDefinition[] { pkey0, pkey1 }, DbSpace.Default )
			};
			// Columns are passed in the same order as Columns.All and the map action in
			// InitializeColumns.
			return new TableDefinition("mrnxitemdata", new ColumnDefinition[] { pkey0, pkey1, pkey2 }, pindexes, DbSpace.Default, typeof(mrnxitemdata), "dranerel");
		}

	}

	/// <summary>
	/// Log row recording an action on an item with date, user and register numbers; it is the only
	/// class here with a primary key column, mrnxidlognum, which SetMaxnumKey fills.
	/// </summary>
	[Serializable]
	public sealed class mrnxitemdatalog : DataObject {

		public static class Columns {
			public static readonly IntegerColumn MRNXIDLOGNUM = DatabaseColumn.Create<IntegerColumn>("mrnxidlognum", _tableDef);
			public static readonly IntegerColumn MRNUM = DatabaseColumn.Create<IntegerColumn>("mrnum", _tableDef);
			public static readonly IntegerColumn ITEMNUM = DatabaseColumn.Create<IntegerColumn>("itemnum", _tableDef);
			public static readonly DateTimeColumn LOGDATE = DatabaseColumn.Create<DateTimeColumn>("logdate", _tableDef);
			public static readonly IntegerColumn REGISTERNUM = DatabaseColumn.Create<IntegerColumn>("registernum", _tableDef);
			public static readonly IntegerColumn USERNUM = DatabaseColumn.Create<IntegerColumn>("usernum", _tableDef);
			public static readonly IntegerColumn ACTIONNUM = DatabaseColumn.Create<IntegerColumn>("actionnum", _tableDef);
			public static readonly IntegerColumn SUBACTIONNUM = DatabaseColumn.Create<IntegerColumn>("subactionnum", _tableDef);
			public static readonly IntegerColumn MERGEMRNUM = DatabaseColumn.Create<IntegerColumn>("mergemrnum", _tableDef);
			public static readonly IntegerColumn EXTRAINFO1 = DatabaseColumn.Create<IntegerColumn>("extrainfo1", _tableDef);
			public static readonly AllColumns All = D.DatabaseColumn.Create(new DatabaseColumn[] { MRNXIDLOGNUM, MRNUM, ITEMNUM, LOGDATE, REGISTERNUM, USERNUM, ACTIONNUM, SUBACTIONNUM, MERGEMRNUM, EXTRAINFO1 });
		}

		public static class ColumnNames {
			public const string MRNXIDLOGNUM = "mrnxidlognum";
			public const string MRNUM = "mrnum";
			public const string ITEMNUM = "itemnum";
			public const string LOGDATE = "logdate";
			public const string REGISTERNUM = "registernum";
			public const string USERNUM = "usernum";
			public const string ACTIONNUM = "actionnum";
			public const string SUBACTIONNUM = "subactionnum";
			public const string MERGEMRNUM = "mergemrnum";
			public const string EXTRAINFO1 = "extrainfo1";
		}

		[NonSerialized]
		static TableDefinition _tableDef = initTableDef();

		protected internal override TableDefinition GetTableDefinition() { return _tableDef; }

		private long _mrnxidlognum;
		public long mrnxidlognum {
			get { return _mrnxidlognum; }
			set { setFieldIfDifferent(ref _mrnxidlognum, value, Columns.MRNXIDLOGNUM.Name); }
		}

		private long _mrnum;
		public long mrnum {
			get { return _mrnum; }
			set { setFieldIfDifferent(ref _mrnum, value, Columns.MRNUM.Name); }
		}

		private long _itemnum;
		public long itemnum {
			get { return _itemnum; }
			set { setFieldIfDifferent(ref _itemnum, value, Columns.ITEMNUM.Name); }
		}

		/// <summary>
		/// Starts at a shared default date constant rather than default(DateTime), so a row whose
		/// logdate is never set carries that constant.
		/// </summary>
		private DateTime _logdate = Common.Default.ONBASE_DEFAULT_DATETIME;
		public DateTime logdate {
			get { return _logdate; }
			set { setFieldIfDifferent(ref _logdate, value, Columns.LOGDATE.Name); }
		}

		private long _registernum;
		public long registernum {
			get { return _registernum; }
			set { setFieldIfDifferent(ref _registernum, value, Columns.REGISTERNUM.Name); }
		}

		private long _usernum;
		public long usernum {
			get { return _usernum; }
			set { setFieldIfDifferent(ref _usernum, value, Columns.USERNUM.Name); }
		}

		private long _actionnum;
		public long actionnum {
			get { return _actionnum; }
			set { setFieldIfDifferent(ref _actionnum, value, Columns.ACTIONNUM.Name); }
		}

		private long _subactionnum;
		public long subactionnum {
			get { return _subactionnum; }
			set { setFieldIfDifferent(ref _subactionnum, value, Columns.SUBACTIONNUM.Name); }
		}

		private long _mergemrnum;
		public long mergemrnum {
			get { return _mergemrnum; }
			set { setFieldIfDifferent(ref _mergemrnum, value, Columns.MERGEMRNUM.Name); }
		}

		private long _extrainfo1;
		public long extrainfo1 {
			get { return _extrainfo1; }
			set { setFieldIfDifferent(ref _extrainfo1, value, Columns.EXTRAINFO1.Name); }
		}

		static string _tableName;

		public static string TableName {
			get {
				if (_tableName == null) {
					_tableName = typeof(mrnxitemdatalog).Name;
				}
				return _tableName;
			}
		}

		protected override void InitializeColumns(DatabaseColumnBuilder builder) {
			builder.SetMapAction((IDataObjectMapper objectMapper) => {
				objectMapper.MapColumn(ref _mrnxidlognum, Columns.MRNXIDLOGNUM);
				objectMapper.MapColumn(ref _mrnum, Columns.MRNUM);
				objectMapper.MapColumn(ref _itemnum, Columns.ITEMNUM);
				objectMapper.MapColumn(ref _logdate, Columns.LOGDATE);
				objectMapper.MapColumn(ref _registernum, Columns.REGISTERNUM);
				objectMapper.MapColumn(ref _usernum, Columns.USERNUM);
				objectMapper.MapColumn(ref _actionnum, Columns.ACTIONNUM);
				objectMapper.MapColumn(ref _subactionnum, Columns.SUBACTIONNUM);
				objectMapper.MapColumn(ref _mergemrnum, Columns.MERGEMRNUM);
				objectMapper.MapColumn(ref _extrainfo1, Columns.EXTRAINFO1);
			});
		}

		/// <summary>
		/// Draws a key only while mrnxidlognum is still 0; a row already holding, say, 42 keeps it,
		/// so calling this again or on a loaded row does not take a second key from the generator.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName) {
			if (mrnxidlognum == 0)
				mrnxidlognum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.MRNXIDLogNum);
		}

		public override bool UseNonStandardKeyGeneration {
			get {
				return false;
			}
		}

		internal static TableDefinition initTableDef() {
			// The only column in the file marked IsPrimary and the only one given a MaxNumKey
			// value.
			ColumnDefinition pkey0 = new ColumnDefinition("mrnxidlognum", DataType.Integer) { IsPrimary = true, MaxNumKey = 921, Property = "_mrnxidlognum" };
			ColumnDefinition pkey1 = new ColumnDefinition("mrnum", DataType.Integer) { Property = "_mrnum" };
			ColumnDefinition pkey2 = new ColumnDefinition("itemnum", DataType.Integer) { Property = "_itemnum" };
			ColumnDefinition pkey3 = new ColumnDefinition("logdate", DataType.DateTime) { Property = "_logdate" };
			ColumnDefinition pkey4 = new ColumnDefinition("registernum", DataType.Integer) { Property = "_registernum" };
			ColumnDefinition pkey5 = new ColumnDefinition("usernum", DataType.Integer) { Property = "_usernum" };
			ColumnDefinition pkey6 = new ColumnDefinition("actionnum", DataType.Integer) { Property = "_actionnum" };
			ColumnDefinition pkey7 = new ColumnDefinition("subactionnum", DataType.Integer) { Property = "_subactionnum" };
			ColumnDefinition pkey8 = new ColumnDefinition("mergemrnum", DataType.Integer) { Property = "_mergemrnum" };
			ColumnDefinition pkey9 = new ColumnDefinition("extrainfo1", DataType.Integer) { Property = "_extrainfo1" };
			// Both indexes are placed in the audit space, as is the table itself; the second
			// orders rows by logdate, then actionnum, then itemnum.
			IndexDefinition[] pindexes = new IndexDefinition[] {
				new IndexDefinition( "mrnxitemdatalog1", new ColumnDefinition[] { pkey1, pkey2 }, DbSpace.Audit ),
				new IndexDefinition( "mrnxitemdatalog2", new ColumnDefinition[] { pkey3, pkey6, pkey2 }, DbSpace.Audit )
			};
			return new TableDefinition("mrnxitemdatalog", new ColumnDefinition[] { pkey0, pkey1, pkey2, pkey3, pkey4, pkey5, pkey6, pkey7, pkey8, pkey9 }, pindexes, DbSpace.Audit, typeof(mrnxitemdatalog), "dranerel");
		}

	}

	/// <summary>
	/// Row linking an itemnum to a clinicalcontainernum with flags; the unique index on itemnum
	/// declares at most one row per item.
	/// </summary>
	[Serializable]
	public sealed class mrorphandocs : DataObject {

		public static class Columns {
			public static readonly IntegerColumn ITEMNUM = DatabaseColumn.Create<IntegerColumn>("itemnum", _tableDef);
			public static readonly IntegerColumn CLINICALCONTAINERNUM = DatabaseColumn.Create<IntegerColumn>("clinicalcontainernum", _tableDef);
			public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
			public static readonly AllColumns All = D.DatabaseColumn.Create(new DatabaseColumn[] { ITEMNUM, CLINICALCONTAINERNUM, FLAGS });
		}

		public static class ColumnNames {
			public const string ITEMNUM = "itemnum";
			public const string CLINICALCONTAINERNUM = "clinicalcontainernum";
			public const string FLAGS = "flags";
		}

		[NonSerialized]
		static TableDefinition _tableDef = initTableDef();

		protected internal override TableDefinition GetTableDefinition() { return _tableDef; }

		private long _itemnum;
		public long itemnum {
			get { return _itemnum; }
			set { setFieldIfDifferent(ref _itemnum, value, Columns.ITEMNUM.Name); }
		}

		private long _clinicalcontainernum;
		public long clinicalcontainernum {
			get { return _clinicalcontainernum; }
			set { setFieldIfDifferent(ref _clinicalcontainernum, value, Columns.CLINICALCONTAINERNUM.Name); }
		}

		private long _flags;
		public long flags {
			get { return _flags; }
			set { setFieldIfDifferent(ref _flags, value, Columns.FLAGS.Name); }
		}

		static string _tableName;

		public static string TableName {
			get {
				if (_tableName == null) {
					_tableName = typeof(mrorphandocs).Name;
				}
				return _tableName;
			}
		}

		protected override void InitializeColumns(DatabaseColumnBuilder builder) {
			builder.SetMapAction((IDataObjectMapper objectMapper) => {
				objectMapper.MapColumn(ref _itemnum, Columns.ITEMNUM);
				objectMapper.MapColumn(ref _clinicalcontainernum, Columns.CLINICALCONTAINERNUM);
				objectMapper.MapColumn(ref _flags, Columns.FLAGS);
			});
		}

		/// <summary>
		/// Nothing is generated here, so the caller sets itemnum and must keep it distinct across
		/// rows because of the unique index.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName) { }

		public override bool UseNonStandardKeyGeneration {
			get {
				return false;
			}
		}

		internal static TableDefinition initTableDef() {
			ColumnDefinition pkey0 = new ColumnDefinition("itemnum", DataType.Integer) { Property = "_itemnum" };
			ColumnDefinition pkey1 = new ColumnDefinition("clinicalcontainernum", DataType.Integer) { Property = "_clinicalcontainernum" };
			ColumnDefinition pkey2 = new ColumnDefinition("flags", DataType.Integer) { Property = "_flags" };
			// The only index in the file with IsUnique set.
			IndexDefinition[] pindexes = new IndexDefinition[] {
				new IndexDefinition( "mrorphandocs2", new ColumnDefinition[] { pkey0 }, DbSpace.Default ) { IsUnique = true }
			};
			return new TableDefinition("mrorphandocs", new ColumnDefinition[] { pkey0, pkey1, pkey2 }, pindexes, DbSpace.Default, typeof(mrorphandocs), "dranerel");
		}

	}

	/// <summary>
	/// Queue row pairing a text idnumber with a clinicalcontainernum; it has no primary key column
	/// and no generated key.
	/// </summary>
	[Serializable]
	public sealed class mrorphandocsjobqueue : DataObject {

		public static class Columns {
			public static readonly CharColumn IDNUMBER = DatabaseColumn.Create<CharColumn>("idnumber", _tableDef);
			public static readonly IntegerColumn CLINICALCONTAINERNUM = DatabaseColumn.Create<IntegerColumn>("clinicalcontainernum", _tableDef);
			public static readonly AllColumns All = D.DatabaseColumn.Create(new DatabaseColumn[] { IDNUMBER, CLINICALCONTAINERNUM });
		}

		public static class ColumnNames {
			public const string IDNUMBER = "idnumber";
			public const string CLINICALCONTAINERNUM = "clinicalcontainernum";
		}

		[NonSerialized]
		static TableDefinition _tableDef = initTableDef();

		protected internal override TableDefinition GetTableDefinition() { return _tableDef; }

		/// <summary>
		/// Starts at a shared default string constant rather than null.
		/// </summary>
		private string _idnumber = Common.Default.ONBASE_DEFAULT_STRING;
		public string idnumber {
			get { return _idnumber; }
			set { setFieldIfDifferent(ref _idnumber, value, Columns.IDNUMBER.Name); }
		}

		private long _clinicalcontainernum;
		public long clinicalcontainernum {
			get { return _clinicalcontainernum; }
			set { setFieldIfDifferent(ref _clinicalcontainernum, value, Columns.CLINICALCONTAINERNUM.Name); }
		}

		static string _tableName;

		public static string TableName {
			get {
				if (_tableName == null) {
					_tableName = typeof(mrorphandocsjobqueue).Name;
				}
				return _tableName;
			}
		}

		protected override void InitializeColumns(DatabaseColumnBuilder builder) {
			builder.SetMapAction((IDataObjectMapper objectMapper) => {
				objectMapper.MapColumn(ref _idnumber, Columns.IDNUMBER);
				objectMapper.MapColumn(ref _clinicalcontainernum, Columns.CLINICALCONTAINERNUM);
			});
		}

		public override void SetMaxnumKey(string dataSourceName) { }

		public override bool UseNonStandardKeyGeneration {
			get {
				return false;
			}
		}

		internal static TableDefinition initTableDef() {
			// A char column declared with length 20, the only text column among the four tables.
			ColumnDefinition pkey0 = new ColumnDefinition("idnumber", DataType.Char, 20) { Property = "_idnumber" };
			ColumnDefinition pkey1 = new ColumnDefinition("clinicalcontainernum", DataType.Integer) { Property = "_clinicalcontainernum" };
			// Composite index led by clinicalcontainernum, then idnumber, so entries for one
			// container sit together; it is not unique, so the same pair may appear more than
			// once.
			IndexDefinition[] pindexes = new IndexDefinition[] {
				new IndexDefinition( "mrorphandocsjobqueue2", new ColumnDefinition[] { pkey1, pkey0 }, DbSpace.Default )
			};
			// Columns are passed in the order idnumber, clinicalcontainernum, which matches
			// Columns.All and the map action.
			return new TableDefinition("mrorphandocsjobqueue", new ColumnDefinition[] { pkey0, pkey1 }, pindexes, DbSpace.Default, typeof(mrorphandocsjobqueue), "dranerel");
		}

	}

}
