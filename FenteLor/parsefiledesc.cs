/*
 * Maps one row of the parsefiledesc table onto a DataObject with fifteen long and string fields.
 * initTableDef builds the table layout once in a static initializer. The nested Columns class
 * resolves its typed columns by name against that layout, and InitializeColumns binds each private
 * field by reference to one of those columns. The properties hand every write to
 * setFieldIfDifferent with the column name. Before a new row is saved, SetMaxnumKey fills a zero
 * primary key from the legacy key generator, because the key column is not an identity column.
 */
using System;
using Meldanix.Data;

namespace FenteLor {

	/// <summary>
	/// A document import (parse file) processor: its parsing method, directories, FTP source and keyset.
	/// </summary>
	[System.Serializable()]
	public sealed class parsefiledesc : DataObject
	{
		/// <summary>
		/// Primary key; zero means no key has been drawn yet, which is the value SetMaxnumKey tests
		/// for.
		/// </summary>
		private long _parsefilenum;
		/// <summary>
		/// String fields start at the shared default string rather than null, so each mapped text
		/// column has a defined value before the row is loaded or first saved.
		/// </summary>
		private string _parsefilename = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		private long _parsingmethod;
		private long _flags;
		private string _defdirname = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		private string _deffilename = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		private string _backupdirname = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		private string _tempparsepath = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		private string _ftpfilepath = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		private string _ftpusername = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		private string _ftppassword = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		private long _socketnum;
		private long _keysettablenum;
		private long _cryptotype;
		private long _assocparsefile;
		private static string _tableName;
		/// <summary>
		/// Built during type initialization and shared by Columns, GetTableDefinition and every
		/// instance; reading it from the nested Columns class first runs this class's static
		/// initializer, so the lookups there see a finished definition.
		/// </summary>
		[NonSerializedAttribute()]
		private static TableDefinition _tableDef = initTableDef();

		/// <summary>
		/// Each typed column is looked up by its name in _tableDef, so these strings must match the
		/// names given in initTableDef exactly, or the lookup refers to a column the table does not
		/// define.
		/// </summary>
		public static class Columns
		{
			public static readonly IntegerColumn PARSEFILENUM = DatabaseColumn.Create<IntegerColumn>("parsefilenum", _tableDef);
			public static readonly CharColumn PARSEFILENAME = DatabaseColumn.Create<CharColumn>("parsefilename", _tableDef);
			public static readonly IntegerColumn PARSINGMETHOD = DatabaseColumn.Create<IntegerColumn>("parsingmethod", _tableDef);
			public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
			public static readonly CharColumn DEFDIRNAME = DatabaseColumn.Create<CharColumn>("defdirname", _tableDef);
			public static readonly CharColumn DEFFILENAME = DatabaseColumn.Create<CharColumn>("deffilename", _tableDef);
			public static readonly CharColumn BACKUPDIRNAME = DatabaseColumn.Create<CharColumn>("backupdirname", _tableDef);
			public static readonly CharColumn TEMPPARSEPATH = DatabaseColumn.Create<CharColumn>("tempparsepath", _tableDef);
			public static readonly CharColumn FTPFILEPATH = DatabaseColumn.Create<CharColumn>("ftpfilepath", _tableDef);
			public static readonly CharColumn FTPUSERNAME = DatabaseColumn.Create<CharColumn>("ftpusername", _tableDef);
			public static readonly CharColumn FTPPASSWORD = DatabaseColumn.Create<CharColumn>("ftppassword", _tableDef);
			public static readonly IntegerColumn SOCKETNUM = DatabaseColumn.Create<IntegerColumn>("socketnum", _tableDef);
			public static readonly IntegerColumn KEYSETTABLENUM = DatabaseColumn.Create<IntegerColumn>("keysettablenum", _tableDef);
			public static readonly IntegerColumn CRYPTOTYPE = DatabaseColumn.Create<IntegerColumn>("cryptotype", _tableDef);
			public static readonly IntegerColumn ASSOCPARSEFILE = DatabaseColumn.Create<IntegerColumn>("assocparsefile", _tableDef);
			/// <summary>
			/// Lists the same fifteen columns in the same order as initTableDef and the map action,
			/// so all-column selections line up with the table layout.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { PARSEFILENUM, PARSEFILENAME, PARSINGMETHOD, FLAGS, DEFDIRNAME, DEFFILENAME, BACKUPDIRNAME, TEMPPARSEPATH, FTPFILEPATH, FTPUSERNAME, FTPPASSWORD, SOCKETNUM, KEYSETTABLENUM, CRYPTOTYPE, ASSOCPARSEFILE });
		}

		/// <summary>
		/// Compile-time constants, usable wherever the column text is needed without touching
		/// _tableDef or running any static initializer.
		/// </summary>
		public static class ColumnNames
		{
			public const string PARSEFILENUM = "parsefilenum";
			public const string PARSEFILENAME = "parsefilename";
			public const string PARSINGMETHOD = "parsingmethod";
			public const string FLAGS = "flags";
			public const string DEFDIRNAME = "defdirname";
			public const string DEFFILENAME = "deffilename";
			public const string BACKUPDIRNAME = "backupdirname";
			public const string TEMPPARSEPATH = "tempparsepath";
			public const string FTPFILEPATH = "ftpfilepath";
			public const string FTPUSERNAME = "ftpusername";
			public const string FTPPASSWORD = "ftppassword";
			public const string SOCKETNUM = "socketnum";
			public const string KEYSETTABLENUM = "keysettablenum";
			public const string CRYPTOTYPE = "cryptotype";
			public const string ASSOCPARSEFILE = "assocparsefile";
		}

		/// <summary>
		/// Every instance returns the same static definition, so the layout is shared and never
		/// rebuilt per row.
		/// </summary>
		protected internal override TableDefinition GetTableDefinition(){
			return _tableDef;
		}

	/// <summary>
	/// Each property reads its backing field directly and hands writes to setFieldIfDifferent
	/// together with the lowercase column name, the same text that ColumnNames holds.
	/// </summary>
	public long parsefilenum {
		get { return _parsefilenum; }
		set { setFieldIfDifferent<long>(ref _parsefilenum, value, "parsefilenum"); }
	}
	public string parsefilename {
		get { return _parsefilename; }
		set { setFieldIfDifferent<string>(ref _parsefilename, value, "parsefilename"); }
	}
	public long parsingmethod {
		get { return _parsingmethod; }
		set { setFieldIfDifferent<long>(ref _parsingmethod, value, "parsingmethod"); }
	}
	public long flags {
		get { return _flags; }
		set { setFieldIfDifferent<long>(ref _flags, value, "flags"); }
	}
	public string defdirname {
		get { return _defdirname; }
		set { setFieldIfDifferent<string>(ref _defdirname, value, "defdirname"); }
	}
	public string deffilename {
		get { return _deffilename; }
		set { setFieldIfDifferent<string>(ref _deffilename, value, "deffilename"); }
	}
	public string backupdirname {
		get { return _backupdirname; }
		set { setFieldIfDifferent<string>(ref _backupdirname, value, "backupdirname"); }
	}
	public string tempparsepath {
		get { return _tempparsepath; }
		set { setFieldIfDifferent<string>(ref _tempparsepath, value, "tempparsepath"); }
	}
	public string ftpfilepath {
		get { return _ftpfilepath; }
		set { setFieldIfDifferent<string>(ref _ftpfilepath, value, "ftpfilepath"); }
	}
	public string ftpusername {
		get { return _ftpusername; }
		set { setFieldIfDifferent<string>(ref _ftpusername, value, "ftpusername"); }
	}
	public string ftppassword {
		get { return _ftppassword; }
		set { setFieldIfDifferent<string>(ref _ftppassword, value, "ftppassword"); }
	}
	public long socketnum {
		get { return _socketnum; }
		set { setFieldIfDifferent<long>(ref _socketnum, value, "socketnum"); }
	}
	public long keysettablenum {
		get { return _keysettablenum; }
		set { setFieldIfDifferent<long>(ref _keysettablenum, value, "keysettablenum"); }
	}
	public long cryptotype {
		get { return _cryptotype; }
		set { setFieldIfDifferent<long>(ref _cryptotype, value, "cryptotype"); }
	}
	public long assocparsefile {
		get { return _assocparsefile; }
		set { setFieldIfDifferent<long>(ref _assocparsefile, value, "assocparsefile"); }
	}

	public static string TableName {
		// Caches the class name, "parsefiledesc", on first read; it equals the table name passed
		// to TableDefinition in initTableDef only while the class and the table keep the same
		// spelling.
		get { if (_tableName  == null) {_tableName = typeof(parsefiledesc).Name; } return _tableName; }
	}

	protected override void InitializeColumns(DatabaseColumnBuilder builder) {
		// Each call binds one private field to one column by reference, so the mapper works on the
		// fields and not on the properties; a field left out of this list is not mapped to any
		// column.
		builder.SetMapAction(objectMapper => {
			objectMapper.MapColumn(ref _parsefilenum, Columns.PARSEFILENUM);
			objectMapper.MapColumn(ref _parsefilename, Columns.PARSEFILENAME);
			objectMapper.MapColumn(ref _parsingmethod, Columns.PARSINGMETHOD);
			objectMapper.MapColumn(ref _flags, Columns.FLAGS);
			objectMapper.MapColumn(ref _defdirname, Columns.DEFDIRNAME);
			objectMapper.MapColumn(ref _deffilename, Columns.DEFFILENAME);
			objectMapper.MapColumn(ref _backupdirname, Columns.BACKUPDIRNAME);
			objectMapper.MapColumn(ref _tempparsepath, Columns.TEMPPARSEPATH);
			objectMapper.MapColumn(ref _ftpfilepath, Columns.FTPFILEPATH);
			objectMapper.MapColumn(ref _ftpusername, Columns.FTPUSERNAME);
			objectMapper.MapColumn(ref _ftppassword, Columns.FTPPASSWORD);
			objectMapper.MapColumn(ref _socketnum, Columns.SOCKETNUM);
			objectMapper.MapColumn(ref _keysettablenum, Columns.KEYSETTABLENUM);
			objectMapper.MapColumn(ref _cryptotype, Columns.CRYPTOTYPE);
			objectMapper.MapColumn(ref _assocparsefile, Columns.ASSOCPARSEFILE);
		});
	}

	/// <summary>
	/// A new row (key 0) takes the next number of the ParseFileNum counter; a set key stays.
	/// </summary>
	public override void SetMaxnumKey(string dataSourceName) {
		// A key is drawn only when none is set, so a caller-assigned parsefilenum is kept and a
		// second call does not consume another number. Example: a fresh row holds 0, so the first
		// call assigns the generator's next value, say 41; a later call sees 41 and does nothing.
		if (parsefilenum == 0) {
			// Assigned through the property, so the new key passes through setFieldIfDifferent
			// like any other write; the number comes from the ParseFileNum legacy counter for this
			// data source, which fits IsIdentity being false on the key column.
			parsefilenum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.ParseFileNum);
		}
	}

	/// <summary>
	/// False keeps key assignment on the standard path through SetMaxnumKey.
	/// </summary>
	public override bool UseNonStandardKeyGeneration {
		get { return false; }
	}

	internal static TableDefinition initTableDef() {
		// The column order here is the order of Columns.All and the map action. Only the primary
		// key has a nonzero MaxNumKey. The integer columns use DataType.Integer although the
		// fields are long, and text lengths run from 30 characters for ftpusername to 255 for
		// tempparsepath, ftpfilepath and ftppassword.
		var columns = new ColumnDefinition[15] {
				new ColumnDefinition("parsefilenum",DataType.Integer) {Property = "_parsefilenum", IsPrimary = true, IsIdentity = false, MaxNumKey = 12},
				new ColumnDefinition("parsefilename",DataType.Char,100) {Property = "_parsefilename", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
				new ColumnDefinition("parsingmethod",DataType.Integer) {Property = "_parsingmethod", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
				new ColumnDefinition("flags",DataType.Integer) {Property = "_flags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
				new ColumnDefinition("defdirname",DataType.Char,200) {Property = "_defdirname", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
				new ColumnDefinition("deffilename",DataType.Char,61) {Property = "_deffilename", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
				new ColumnDefinition("backupdirname",DataType.Char,200) {Property = "_backupdirname", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
				new ColumnDefinition("tempparsepath",DataType.Char,255) {Property = "_tempparsepath", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
				new ColumnDefinition("ftpfilepath",DataType.Char,255) {Property = "_ftpfilepath", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
				new ColumnDefinition("ftpusername",DataType.Char,30) {Property = "_ftpusername", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
				new ColumnDefinition("ftppassword",DataType.Char,255) {Property = "_ftppassword", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
				new ColumnDefinition("socketnum",DataType.Integer) {Property = "_socketnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
				new ColumnDefinition("keysettablenum",DataType.Integer) {Property = "_keysettablenum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
				new ColumnDefinition("cryptotype",DataType.Integer) {Property = "_cryptotype", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
				new ColumnDefinition("assocparsefile",DataType.Integer) {Property = "_assocparsefile", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
			};
		// The table is defined with an empty index array and DbSpace.None, and the type argument
		// ties the definition back to this class.
		return new TableDefinition("parsefiledesc", columns, new IndexDefinition[0], DbSpace.None, typeof(parsefiledesc), "dranerel");
	}

	/// <summary>
	/// Empty: every field already gets its default from its initializer, and the static table
	/// definition is built once per type, not per instance.
	/// </summary>
	public parsefiledesc() {
	}
  }
}
