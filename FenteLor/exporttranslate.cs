/*
 * Maps rows of the exporttranslate table onto a serializable object holding eight integer columns
 * and two fixed-width text columns. A static TableDefinition built once by initTableDef describes
 * the columns, their sizes, the composite primary key and two indexes. The Columns handles are
 * created against that same definition. InitializeColumns hands the mapper a reference to each
 * private field, paired with its handle. Property setters route every change through
 * setFieldIfDifferent with the column name. This class assigns no key values itself, since
 * SetMaxnumKey is empty and every column has MaxNumKey 0.
 */
using Meldanix.Data;
using System;
using FenteLor.Common;

namespace FenteLor {
	[Serializable]
	public sealed class exporttranslate : DataObject {

		/// <summary>
		/// Each handle is created from a column name plus _tableDef, so every name here must match
		/// a ColumnDefinition name in initTableDef. Reading any handle forces the outer type's
		/// static initializer to run first, so _tableDef already exists when these are built. All
		/// lists the ten columns in the same order as the table definition and the map action.
		/// </summary>
		public static class Columns {
			public static readonly IntegerColumn EXPORTLANGID = DatabaseColumn.Create<IntegerColumn>("exportlangid", _tableDef);
			public static readonly IntegerColumn KEYKEYTYPE = DatabaseColumn.Create<IntegerColumn>("keykeytype", _tableDef);
			public static readonly IntegerColumn KEYNUM = DatabaseColumn.Create<IntegerColumn>("keynum", _tableDef);
			public static readonly IntegerColumn COLUMNID = DatabaseColumn.Create<IntegerColumn>("columnid", _tableDef);
			public static readonly CharColumn EXPORTNAME = DatabaseColumn.Create<CharColumn>("exportname", _tableDef);
			public static readonly IntegerColumn EXPORTLCID = DatabaseColumn.Create<IntegerColumn>("exportlcid", _tableDef);
			public static readonly IntegerColumn SECONDARYKEYNUM = DatabaseColumn.Create<IntegerColumn>("secondarykeynum", _tableDef);
			public static readonly IntegerColumn EXTRAINFO = DatabaseColumn.Create<IntegerColumn>("extrainfo", _tableDef);
			public static readonly IntegerColumn OBBLOBNUM = DatabaseColumn.Create<IntegerColumn>("obblobnum", _tableDef);
			public static readonly CharColumn KEYNAME = DatabaseColumn.Create<CharColumn>("keyname", _tableDef);
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {EXPORTLANGID, KEYKEYTYPE, KEYNUM, COLUMNID, EXPORTNAME, EXPORTLCID, SECONDARYKEYNUM, EXTRAINFO, OBBLOBNUM, KEYNAME});
		}

		/// <summary>
		/// Compile-time string copies of the column names, usable where a constant is required,
		/// such as attribute arguments or switch labels. They duplicate the literals in Columns, in
		/// the setters and in initTableDef, so a rename has to touch all of them.
		/// </summary>
		public static class ColumnNames {
			public const string EXPORTLANGID = "exportlangid";
			public const string KEYKEYTYPE = "keykeytype";
			public const string KEYNUM = "keynum";
			public const string COLUMNID = "columnid";
			public const string EXPORTNAME = "exportname";
			public const string EXPORTLCID = "exportlcid";
			public const string SECONDARYKEYNUM = "secondarykeynum";
			public const string EXTRAINFO = "extrainfo";
			public const string OBBLOBNUM = "obblobnum";
			public const string KEYNAME = "keyname";
		}

		/// <summary>
		/// Text fields start at Default.ONBASE_DEFAULT_STRING instead of null. A fresh object
		/// therefore holds that value in both text columns until a setter or the mapper replaces
		/// it.
		/// </summary>
		private string _exportname = Default.ONBASE_DEFAULT_STRING;
		private string _keyname = Default.ONBASE_DEFAULT_STRING;

		/// <summary>
		/// Static, so one definition is shared by every instance, by GetTableDefinition and by the
		/// Columns handles.
		/// </summary>
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();

		/// <summary>
		/// Integer columns are held as long, and a new object has 0 in each until it is set or
		/// mapped.
		/// </summary>
		private long _exportlangid;
		private long _keykeytype;
		private long _keynum;
		private long _columnid;
		private long _exportlcid;
		private long _secondarykeynum;
		private long _extrainfo;
		private long _obblobnum;
		private static string _tableName;

		/// <summary>
		/// Returns the shared static definition rather than building one, so every instance reports
		/// the same object.
		/// </summary>
		protected internal override TableDefinition GetTableDefinition() {
			return _tableDef;
		}

		
		public exporttranslate() {
		}

		/// <summary>
		/// Each setter passes the backing field by ref, together with the column name string, which
		/// equals the matching ColumnNames constant.
		/// </summary>
		public long exportlangid {
			get { return _exportlangid; }
			set { setFieldIfDifferent(ref _exportlangid, value, "exportlangid"); }
		}
		
		public long keykeytype {
			get { return _keykeytype; }
			set { setFieldIfDifferent(ref _keykeytype, value, "keykeytype"); }
		}
		public long keynum {
			get { return _keynum; }
			set { setFieldIfDifferent(ref _keynum, value, "keynum"); }
		}
		public long columnid {
			get { return _columnid; }
			set { setFieldIfDifferent(ref _columnid, value, "columnid"); }
		}
		public string exportname {
			get { return _exportname; }
			set { setFieldIfDifferent(ref _exportname, value, "exportname"); }
		}
		public long exportlcid {
			get { return _exportlcid; }
			set { setFieldIfDifferent(ref _exportlcid, value, "exportlcid"); }
		}
		public long secondarykeynum {
			get { return _secondarykeynum; }
			set { setFieldIfDifferent(ref _secondarykeynum, value, "secondarykeynum"); }
		}
		public long extrainfo {
			get { return _extrainfo; }
			set { setFieldIfDifferent(ref _extrainfo, value, "extrainfo"); }
		}
		public long obblobnum {
			get { return _obblobnum; }
			set { setFieldIfDifferent(ref _obblobnum, value, "obblobnum"); }
		}
		public string keyname {
			get { return _keyname; }
			set { setFieldIfDifferent(ref _keyname, value, "keyname"); }
		}

		/// <summary>
		/// Lazily caches the CLR type name "exporttranslate", the same string given as the table
		/// name in initTableDef. Renaming the class would change this value but not the
		/// definition's name.
		/// </summary>
		public static string TableName {
			get {
				if (_tableName == null) {
					_tableName = typeof(exporttranslate).Name;
				}

				return _tableName;
			}
		}

		/// <summary>
		/// Registers a map action rather than mapping at once. Each call pairs a field, passed by
		/// ref so it is read or written in place, with its column handle, in the same order as
		/// Columns.All.
		/// </summary>
		protected override void InitializeColumns(DatabaseColumnBuilder builder) {
			builder.SetMapAction(objectMapper => {
				objectMapper.MapColumn(ref _exportlangid, Columns.EXPORTLANGID);
				objectMapper.MapColumn(ref _keykeytype, Columns.KEYKEYTYPE);
				objectMapper.MapColumn(ref _keynum, Columns.KEYNUM);
				objectMapper.MapColumn(ref _columnid, Columns.COLUMNID);
				objectMapper.MapColumn(ref _exportname, Columns.EXPORTNAME);
				objectMapper.MapColumn(ref _exportlcid, Columns.EXPORTLCID);
				objectMapper.MapColumn(ref _secondarykeynum, Columns.SECONDARYKEYNUM);
				objectMapper.MapColumn(ref _extrainfo, Columns.EXTRAINFO);
				objectMapper.MapColumn(ref _obblobnum, Columns.OBBLOBNUM);
				objectMapper.MapColumn(ref _keyname, Columns.KEYNAME);
			});
		}
		/// <summary>
		/// Empty override: nothing runs for this table, matching MaxNumKey = 0 on every column
		/// below.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName) {
		}

		public override bool UseNonStandardKeyGeneration { get { return false; }}

		/// <summary>
		/// Property names the private field each column maps to. Renaming a field means updating
		/// this string too, or the column no longer lines up with its field.
		/// </summary>
		internal static TableDefinition initTableDef() {
			ColumnDefinition exporttranslate_exportlangid = new ColumnDefinition("exportlangid", Meldanix.Data.DataType.Integer, null) {Property = "_exportlangid", IsPrimary = false, IsIdentity = false, MaxNumKey = 0};
			// The primary key is the pair keykeytype plus keynum, the only two columns with
			// IsPrimary. No column is an identity, and exportlangid is not part of the key.
			ColumnDefinition exporttranslate_keykeytype = new ColumnDefinition("keykeytype", Meldanix.Data.DataType.Integer, null) {Property = "_keykeytype", IsPrimary = true, IsIdentity = false, MaxNumKey = 0};
			ColumnDefinition exporttranslate_keynum = new ColumnDefinition("keynum", Meldanix.Data.DataType.Integer, null) {Property = "_keynum", IsPrimary = true, IsIdentity = false, MaxNumKey = 0};
			ColumnDefinition exporttranslate_columnid = new ColumnDefinition("columnid", Meldanix.Data.DataType.Integer, null) {Property = "_columnid", IsPrimary = false, IsIdentity = false, MaxNumKey = 0};
			// exportname is Char of length 255 and keyname is Char of length 40. Every Integer
			// column passes null for its length.
			ColumnDefinition exporttranslate_exportname = new ColumnDefinition("exportname", Meldanix.Data.DataType.Char, 255L) {Property = "_exportname", IsPrimary = false, IsIdentity = false, MaxNumKey = 0};
			ColumnDefinition exporttranslate_exportlcid = new ColumnDefinition("exportlcid", Meldanix.Data.DataType.Integer, null) {Property = "_exportlcid", IsPrimary = false, IsIdentity = false, MaxNumKey = 0};
			ColumnDefinition exporttranslate_secondarykeynum = new ColumnDefinition("secondarykeynum", Meldanix.Data.DataType.Integer, null) {Property = "_secondarykeynum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0};
			ColumnDefinition exporttranslate_extrainfo = new ColumnDefinition("extrainfo", Meldanix.Data.DataType.Integer, null) {Property = "_extrainfo", IsPrimary = false, IsIdentity = false, MaxNumKey = 0};
			ColumnDefinition exporttranslate_obblobnum = new ColumnDefinition("obblobnum", Meldanix.Data.DataType.Integer, null) {Property = "_obblobnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0};
			ColumnDefinition exporttranslate_keyname = new ColumnDefinition("keyname", Meldanix.Data.DataType.Char, 40L) {Property = "_keyname", IsPrimary = false, IsIdentity = false, MaxNumKey = 0};
			// The two indexes reuse columns in different orders. exporttranslate2 leads with
			// exportlcid then keykeytype, while exporttranslate3 leads with keykeytype, then
			// exportlcid and columnid. Searches starting from either column therefore have an
			// index prefix to use.
			IndexDefinition exporttranslate_exporttranslate2 = new IndexDefinition("exporttranslate2", new ColumnDefinition[] {exporttranslate_exportlcid, exporttranslate_keykeytype}, DbSpace.Standard);
			IndexDefinition exporttranslate_exporttranslate3 = new IndexDefinition("exporttranslate3", new ColumnDefinition[] {exporttranslate_keykeytype, exporttranslate_exportlcid, exporttranslate_columnid}, DbSpace.Standard);
			// The column array order matches Columns.All and the map action. The definition also
			// carries the CLR type and DbSpace.Standard for both table and indexes.
			return new TableDefinition("exporttranslate", new ColumnDefinition[] { exporttranslate_exportlangid, exporttranslate_keykeytype, exporttranslate_keynum, exporttranslate_columnid, exporttranslate_exportname, exporttranslate_exportlcid, exporttranslate_secondarykeynum, exporttranslate_extrainfo, exporttranslate_obblobnum, exporttranslate_keyname }, new IndexDefinition[] { exporttranslate_exporttranslate2, exporttranslate_exporttranslate3 }, DbSpace.Standard, typeof(exporttranslate), "dranerel");
		}
	}
}
