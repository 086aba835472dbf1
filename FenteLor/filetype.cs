/*
 * Maps rows of the filetype table, each a file format keyed by filetypenum with its name, display
 * type, flags, viewer command line, MIME type and extension. Property setters write through
 * setFieldIfDifferent, and InitializeColumns binds the same fields by ref to the Columns entries
 * for the mapper. Those entries are all built from the static _tableDef that initTableDef creates
 * once per type. SetMaxnumKey fills a zero filetypenum from the FileType legacy counter.
 */
using System;
using Meldanix.Data;

namespace FenteLor {

	/// <summary>
	/// A file format: its name, display type, flags, viewer command line, MIME type and extension.
	/// </summary>
	[System.Serializable()]
	public sealed class filetype : DataObject
	{
		private long _filetypenum;
		/// <summary>
		/// Text fields start at the shared default string and numbers at 0, so a new record holds
		/// these values in every column before any setter runs.
		/// </summary>
		private string _filetypestr = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		private long _displaytype;
		private long _filetypeflags;
		private string _commandline = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		private string _mimetype = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		private string _extension = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		private static string _tableName;
		/// <summary>
		/// Columns builds every column from this field during its static initialization, so
		/// initTableDef must not read Columns, or that initialization would see a null _tableDef.
		/// </summary>
		[NonSerializedAttribute()]
		private static TableDefinition _tableDef = initTableDef();

		public static class Columns
		{
			public static readonly IntegerColumn FILETYPENUM = DatabaseColumn.Create<IntegerColumn>("filetypenum", _tableDef);
			public static readonly CharColumn FILETYPESTR = DatabaseColumn.Create<CharColumn>("filetypestr", _tableDef);
			public static readonly IntegerColumn DISPLAYTYPE = DatabaseColumn.Create<IntegerColumn>("displaytype", _tableDef);
			public static readonly IntegerColumn FILETYPEFLAGS = DatabaseColumn.Create<IntegerColumn>("filetypeflags", _tableDef);
			public static readonly CharColumn COMMANDLINE = DatabaseColumn.Create<CharColumn>("commandline", _tableDef);
			public static readonly CharColumn MIMETYPE = DatabaseColumn.Create<CharColumn>("mimetype", _tableDef);
			public static readonly CharColumn EXTENSION = DatabaseColumn.Create<CharColumn>("extension", _tableDef);
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { FILETYPENUM, FILETYPESTR, DISPLAYTYPE, FILETYPEFLAGS, COMMANDLINE, MIMETYPE, EXTENSION });
		}

		public static class ColumnNames
		{
			public const string FILETYPENUM = "filetypenum";
			public const string FILETYPESTR = "filetypestr";
			public const string DISPLAYTYPE = "displaytype";
			public const string FILETYPEFLAGS = "filetypeflags";
			public const string COMMANDLINE = "commandline";
			public const string MIMETYPE = "mimetype";
			public const string EXTENSION = "extension";
		}

		protected internal override TableDefinition GetTableDefinition(){
			return _tableDef;
		}

	public long filetypenum {
		get { return _filetypenum; }
		set { setFieldIfDifferent<long>(ref _filetypenum, value, "filetypenum"); }
	}
	public string filetypestr {
		get { return _filetypestr; }
		set { setFieldIfDifferent<string>(ref _filetypestr, value, "filetypestr"); }
	}
	public long displaytype {
		get { return _displaytype; }
		set { setFieldIfDifferent<long>(ref _displaytype, value, "displaytype"); }
	}
	public long filetypeflags {
		get { return _filetypeflags; }
		set { setFieldIfDifferent<long>(ref _filetypeflags, value, "filetypeflags"); }
	}
	public string commandline {
		get { return _commandline; }
		set { setFieldIfDifferent<string>(ref _commandline, value, "commandline"); }
	}
	public string mimetype {
		get { return _mimetype; }
		set { setFieldIfDifferent<string>(ref _mimetype, value, "mimetype"); }
	}
	public string extension {
		get { return _extension; }
		set { setFieldIfDifferent<string>(ref _extension, value, "extension"); }
	}

	public static string TableName {
		// Stores the type name "filetype", which equals the name given to TableDefinition only
		// while the class keeps this name. The check is unlocked, and concurrent first calls store
		// the same string.
		get { if (_tableName  == null) {_tableName = typeof(filetype).Name; } return _tableName; }
	}

	protected override void InitializeColumns(DatabaseColumnBuilder builder) {
		// This delegate runs when a row is mapped, not now, and each field goes by ref, so the
		// mapper writes it without the setter.
		builder.SetMapAction(objectMapper => {
			objectMapper.MapColumn(ref _filetypenum, Columns.FILETYPENUM);
			objectMapper.MapColumn(ref _filetypestr, Columns.FILETYPESTR);
			objectMapper.MapColumn(ref _displaytype, Columns.DISPLAYTYPE);
			objectMapper.MapColumn(ref _filetypeflags, Columns.FILETYPEFLAGS);
			objectMapper.MapColumn(ref _commandline, Columns.COMMANDLINE);
			objectMapper.MapColumn(ref _mimetype, Columns.MIMETYPE);
			objectMapper.MapColumn(ref _extension, Columns.EXTENSION);
		});
	}

	/// <summary>
	/// A new row (key 0) takes the next number of the FileType counter; a set key stays.
	/// </summary>
	public override void SetMaxnumKey(string dataSourceName) {
		// Only 0 means unassigned. For example, a new filetype with filetypenum 0 gets the
		// counter's next value, say 12, and calling again leaves it at 12; a caller-set 7 is never
		// replaced.
		if (filetypenum == 0) {
			filetypenum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.FileType);
		}
	}

	public override bool UseNonStandardKeyGeneration {
		get { return false; }
	}

	internal static TableDefinition initTableDef() {
		// filetypenum is the only primary column and the only one with a nonzero MaxNumKey. The
		// Char lengths are 50 for the name, 255 for the command line, 100 for the MIME type and 20
		// for the extension; this class does not check values against them.
		var columns = new ColumnDefinition[7] {
				new ColumnDefinition("filetypenum",DataType.Integer) {Property = "_filetypenum", IsPrimary = true, IsIdentity = false, MaxNumKey = 5},
				new ColumnDefinition("filetypestr",DataType.Char,50) {Property = "_filetypestr", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
				new ColumnDefinition("displaytype",DataType.Integer) {Property = "_displaytype", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
				new ColumnDefinition("filetypeflags",DataType.Integer) {Property = "_filetypeflags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
				new ColumnDefinition("commandline",DataType.Char,255) {Property = "_commandline", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
				new ColumnDefinition("mimetype",DataType.Char,100) {Property = "_mimetype", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
				new ColumnDefinition("extension",DataType.Char,20) {Property = "_extension", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
			};
		// No indexes are declared and the table uses DbSpace.None, unlike fileobject; "dranerel"
		// is passed as given.
		return new TableDefinition("filetype", columns, new IndexDefinition[0], DbSpace.None, typeof(filetype), "dranerel");
	}

	public filetype() {
	}
  }
}
