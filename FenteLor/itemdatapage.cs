/*
 * Maps one row of the itemdatapage table onto an object with twenty fields. A single static
 * TableDefinition is built by initTableDef when the class is first initialized. The Columns query
 * objects and the field mapping in InitializeColumns both resolve against that definition. Public
 * setters route each change through setFieldIfDifferent, tagged with its column name. The primary
 * key is the three columns itemnum, docrevnum and itempagenum. Nothing in this class generates key
 * values, so callers must set all three before a row is saved.
 */
using System;
using Meldanix.Data;

namespace FenteLor {

	/// <summary>
	/// One stored file of a document revision: where the page range lies (disk group, platter, path, offset) and what it holds.
	/// </summary>
	[System.Serializable()]
	public sealed class itemdatapage : DataObject
	{
		/// <summary>
		/// First of the three primary-key fields. Together with _docrevnum and _itempagenum it must
		/// identify the row, because no shown code assigns any of them.
		/// </summary>
		private long _itemnum;
		private long _docrevnum;
		private long _itempagenum;
		private long _filetypenum;
		private long _diskgroupnum;
		private long _logicalplatternum;
		/// <summary>
		/// Starts at the library's default string, not at null, so a new object that never sets
		/// filepath carries that value into the filepath column.
		/// </summary>
		private string _filepath = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		private long _offset;
		private long _filesize;
		private long _numberpages;
		private long _numberlines;
		private long _physicalpagenum;
		private long _imagetype;
		private long _compressfile;
		private long _xdpi;
		private long _ydpi;
		private long _imagewidth;
		private long _imageheight;
		private long _textencoding;
		private long _batchnum;
		/// <summary>
		/// Filled lazily by TableName. Until then it stays null.
		/// </summary>
		private static string _tableName;
		[NonSerializedAttribute()]
		private static TableDefinition _tableDef = initTableDef();

		public static class Columns
		{
			/// <summary>
			/// Each Create call looks up its name in _tableDef. Reading _tableDef here runs the
			/// outer static initializer first if it has not run, so the definition already exists
			/// when these columns are built.
			/// </summary>
			public static readonly IntegerColumn ITEMNUM = DatabaseColumn.Create<IntegerColumn>("itemnum", _tableDef);
			public static readonly IntegerColumn DOCREVNUM = DatabaseColumn.Create<IntegerColumn>("docrevnum", _tableDef);
			public static readonly IntegerColumn ITEMPAGENUM = DatabaseColumn.Create<IntegerColumn>("itempagenum", _tableDef);
			public static readonly IntegerColumn FILETYPENUM = DatabaseColumn.Create<IntegerColumn>("filetypenum", _tableDef);
			public static readonly IntegerColumn DISKGROUPNUM = DatabaseColumn.Create<IntegerColumn>("diskgroupnum", _tableDef);
			public static readonly IntegerColumn LOGICALPLATTERNUM = DatabaseColumn.Create<IntegerColumn>("logicalplatternum", _tableDef);
			public static readonly CharColumn FILEPATH = DatabaseColumn.Create<CharColumn>("filepath", _tableDef);
			public static readonly IntegerColumn OFFSET = DatabaseColumn.Create<IntegerColumn>("offset", _tableDef);
			public static readonly IntegerColumn FILESIZE = DatabaseColumn.Create<IntegerColumn>("filesize", _tableDef);
			public static readonly IntegerColumn NUMBERPAGES = DatabaseColumn.Create<IntegerColumn>("numberpages", _tableDef);
			public static readonly IntegerColumn NUMBERLINES = DatabaseColumn.Create<IntegerColumn>("numberlines", _tableDef);
			public static readonly IntegerColumn PHYSICALPAGENUM = DatabaseColumn.Create<IntegerColumn>("physicalpagenum", _tableDef);
			public static readonly IntegerColumn IMAGETYPE = DatabaseColumn.Create<IntegerColumn>("imagetype", _tableDef);
			public static readonly IntegerColumn COMPRESSFILE = DatabaseColumn.Create<IntegerColumn>("compressfile", _tableDef);
			public static readonly IntegerColumn XDPI = DatabaseColumn.Create<IntegerColumn>("xdpi", _tableDef);
			public static readonly IntegerColumn YDPI = DatabaseColumn.Create<IntegerColumn>("ydpi", _tableDef);
			public static readonly IntegerColumn IMAGEWIDTH = DatabaseColumn.Create<IntegerColumn>("imagewidth", _tableDef);
			public static readonly IntegerColumn IMAGEHEIGHT = DatabaseColumn.Create<IntegerColumn>("imageheight", _tableDef);
			public static readonly IntegerColumn TEXTENCODING = DatabaseColumn.Create<IntegerColumn>("textencoding", _tableDef);
			public static readonly IntegerColumn BATCHNUM = DatabaseColumn.Create<IntegerColumn>("batchnum", _tableDef);
			/// <summary>
			/// Lists the columns in the same order as initTableDef. A column added to the table
			/// must be added here as well, or queries that use All leave it out.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { ITEMNUM, DOCREVNUM, ITEMPAGENUM, FILETYPENUM, DISKGROUPNUM, LOGICALPLATTERNUM, FILEPATH, OFFSET, FILESIZE, NUMBERPAGES, NUMBERLINES, PHYSICALPAGENUM, IMAGETYPE, COMPRESSFILE, XDPI, YDPI, IMAGEWIDTH, IMAGEHEIGHT, TEXTENCODING, BATCHNUM });
		}

		/// <summary>
		/// Constant copies of the column names, for places that need compile-time strings. Each
		/// must stay identical to the name used in initTableDef and in Columns.
		/// </summary>
		public static class ColumnNames
		{
			public const string ITEMNUM = "itemnum";
			public const string DOCREVNUM = "docrevnum";
			public const string ITEMPAGENUM = "itempagenum";
			public const string FILETYPENUM = "filetypenum";
			public const string DISKGROUPNUM = "diskgroupnum";
			public const string LOGICALPLATTERNUM = "logicalplatternum";
			public const string FILEPATH = "filepath";
			public const string OFFSET = "offset";
			public const string FILESIZE = "filesize";
			public const string NUMBERPAGES = "numberpages";
			public const string NUMBERLINES = "numberlines";
			public const string PHYSICALPAGENUM = "physicalpagenum";
			public const string IMAGETYPE = "imagetype";
			public const string COMPRESSFILE = "compressfile";
			public const string XDPI = "xdpi";
			public const string YDPI = "ydpi";
			public const string IMAGEWIDTH = "imagewidth";
			public const string IMAGEHEIGHT = "imageheight";
			public const string TEXTENCODING = "textencoding";
			public const string BATCHNUM = "batchnum";
		}

		/// <summary>
		/// Every instance returns the same static definition, so all rows share one schema object.
		/// </summary>
		protected internal override TableDefinition GetTableDefinition(){
			return _tableDef;
		}

	/// <summary>
	/// Every setter passes the field by reference along with its column name, so a later rename of
	/// a column means changing this string as well.
	/// </summary>
	public long itemnum {
		get { return _itemnum; }
		set { setFieldIfDifferent<long>(ref _itemnum, value, "itemnum"); }
	}
	public long docrevnum {
		get { return _docrevnum; }
		set { setFieldIfDifferent<long>(ref _docrevnum, value, "docrevnum"); }
	}
	public long itempagenum {
		get { return _itempagenum; }
		set { setFieldIfDifferent<long>(ref _itempagenum, value, "itempagenum"); }
	}
	public long filetypenum {
		get { return _filetypenum; }
		set { setFieldIfDifferent<long>(ref _filetypenum, value, "filetypenum"); }
	}
	public long diskgroupnum {
		get { return _diskgroupnum; }
		set { setFieldIfDifferent<long>(ref _diskgroupnum, value, "diskgroupnum"); }
	}
	public long logicalplatternum {
		get { return _logicalplatternum; }
		set { setFieldIfDifferent<long>(ref _logicalplatternum, value, "logicalplatternum"); }
	}
	/// <summary>
	/// The value is stored in a CHAR(255) column, so a longer path has to fit that width.
	/// </summary>
	public string filepath {
		get { return _filepath; }
		set { setFieldIfDifferent<string>(ref _filepath, value, "filepath"); }
	}
	public long offset {
		get { return _offset; }
		set { setFieldIfDifferent<long>(ref _offset, value, "offset"); }
	}
	public long filesize {
		get { return _filesize; }
		set { setFieldIfDifferent<long>(ref _filesize, value, "filesize"); }
	}
	public long numberpages {
		get { return _numberpages; }
		set { setFieldIfDifferent<long>(ref _numberpages, value, "numberpages"); }
	}
	public long numberlines {
		get { return _numberlines; }
		set { setFieldIfDifferent<long>(ref _numberlines, value, "numberlines"); }
	}
	public long physicalpagenum {
		get { return _physicalpagenum; }
		set { setFieldIfDifferent<long>(ref _physicalpagenum, value, "physicalpagenum"); }
	}
	public long imagetype {
		get { return _imagetype; }
		set { setFieldIfDifferent<long>(ref _imagetype, value, "imagetype"); }
	}
	public long compressfile {
		get { return _compressfile; }
		set { setFieldIfDifferent<long>(ref _compressfile, value, "compressfile"); }
	}
	public long xdpi {
		get { return _xdpi; }
		set { setFieldIfDifferent<long>(ref _xdpi, value, "xdpi"); }
	}
	public long ydpi {
		get { return _ydpi; }
		set { setFieldIfDifferent<long>(ref _ydpi, value, "ydpi"); }
	}
	public long imagewidth {
		get { return _imagewidth; }
		set { setFieldIfDifferent<long>(ref _imagewidth, value, "imagewidth"); }
	}
	public long imageheight {
		get { return _imageheight; }
		set { setFieldIfDifferent<long>(ref _imageheight, value, "imageheight"); }
	}
	public long textencoding {
		get { return _textencoding; }
		set { setFieldIfDifferent<long>(ref _textencoding, value, "textencoding"); }
	}
	public long batchnum {
		get { return _batchnum; }
		set { setFieldIfDifferent<long>(ref _batchnum, value, "batchnum"); }
	}

	public static string TableName {
		// Takes the CLR class name, which equals the literal "itemdatapage" in initTableDef only
		// while the class keeps this name. Two threads may both see null here, but both store the
		// same string.
		get { if (_tableName  == null) {_tableName = typeof(itemdatapage).Name; } return _tableName; }
	}

	/// <summary>
	/// The map action binds each private field by reference to its column. Any column defined in
	/// initTableDef without a line here never reaches the object. Offset, filesize and the other
	/// long fields all map to IntegerColumn.
	/// </summary>
	protected override void InitializeColumns(DatabaseColumnBuilder builder) {
		builder.SetMapAction(objectMapper => {
			objectMapper.MapColumn(ref _itemnum, Columns.ITEMNUM);
			objectMapper.MapColumn(ref _docrevnum, Columns.DOCREVNUM);
			objectMapper.MapColumn(ref _itempagenum, Columns.ITEMPAGENUM);
			objectMapper.MapColumn(ref _filetypenum, Columns.FILETYPENUM);
			objectMapper.MapColumn(ref _diskgroupnum, Columns.DISKGROUPNUM);
			objectMapper.MapColumn(ref _logicalplatternum, Columns.LOGICALPLATTERNUM);
			objectMapper.MapColumn(ref _filepath, Columns.FILEPATH);
			objectMapper.MapColumn(ref _offset, Columns.OFFSET);
			objectMapper.MapColumn(ref _filesize, Columns.FILESIZE);
			objectMapper.MapColumn(ref _numberpages, Columns.NUMBERPAGES);
			objectMapper.MapColumn(ref _numberlines, Columns.NUMBERLINES);
			objectMapper.MapColumn(ref _physicalpagenum, Columns.PHYSICALPAGENUM);
			objectMapper.MapColumn(ref _imagetype, Columns.IMAGETYPE);
			objectMapper.MapColumn(ref _compressfile, Columns.COMPRESSFILE);
			objectMapper.MapColumn(ref _xdpi, Columns.XDPI);
			objectMapper.MapColumn(ref _ydpi, Columns.YDPI);
			objectMapper.MapColumn(ref _imagewidth, Columns.IMAGEWIDTH);
			objectMapper.MapColumn(ref _imageheight, Columns.IMAGEHEIGHT);
			objectMapper.MapColumn(ref _textencoding, Columns.TEXTENCODING);
			objectMapper.MapColumn(ref _batchnum, Columns.BATCHNUM);
		});
	}

	/// <summary>
	/// Empty: the key columns are given by the caller.
	/// </summary>
	public override void SetMaxnumKey(string dataSourceName) {
	}

	/// <summary>
	/// Returns false, so this table stays on the standard key path. No column has a MaxNumKey value
	/// other than 0, and SetMaxnumKey is empty, so the standard path adds no key here.
	/// </summary>
	public override bool UseNonStandardKeyGeneration {
		get { return false; }
	}

	internal static TableDefinition initTableDef() {
		// The array is sized at 20, so the compiler rejects any initializer list that does not
		// contain exactly 20 entries. Adding a column means changing this count too. Each Property
		// string must match its private field name exactly, such as "_offset". Only the first
		// three entries are primary, and none is an identity, so the database never supplies a
		// key.
		var columns = new ColumnDefinition[20] {
				new ColumnDefinition("itemnum",DataType.Integer) {Property = "_itemnum", IsPrimary = true, IsIdentity = false, MaxNumKey = 0},
				new ColumnDefinition("docrevnum",DataType.Integer) {Property = "_docrevnum", IsPrimary = true, IsIdentity = false, MaxNumKey = 0},
				new ColumnDefinition("itempagenum",DataType.Integer) {Property = "_itempagenum", IsPrimary = true, IsIdentity = false, MaxNumKey = 0},
				new ColumnDefinition("filetypenum",DataType.Integer) {Property = "_filetypenum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
				new ColumnDefinition("diskgroupnum",DataType.Integer) {Property = "_diskgroupnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
				new ColumnDefinition("logicalplatternum",DataType.Integer) {Property = "_logicalplatternum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
				new ColumnDefinition("filepath",DataType.Char,255) {Property = "_filepath", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
				new ColumnDefinition("offset",DataType.Integer) {Property = "_offset", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
				new ColumnDefinition("filesize",DataType.Integer) {Property = "_filesize", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
				new ColumnDefinition("numberpages",DataType.Integer) {Property = "_numberpages", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
				new ColumnDefinition("numberlines",DataType.Integer) {Property = "_numberlines", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
				new ColumnDefinition("physicalpagenum",DataType.Integer) {Property = "_physicalpagenum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
				new ColumnDefinition("imagetype",DataType.Integer) {Property = "_imagetype", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
				new ColumnDefinition("compressfile",DataType.Integer) {Property = "_compressfile", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
				new ColumnDefinition("xdpi",DataType.Integer) {Property = "_xdpi", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
				new ColumnDefinition("ydpi",DataType.Integer) {Property = "_ydpi", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
				new ColumnDefinition("imagewidth",DataType.Integer) {Property = "_imagewidth", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
				new ColumnDefinition("imageheight",DataType.Integer) {Property = "_imageheight", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
				new ColumnDefinition("textencoding",DataType.Integer) {Property = "_textencoding", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
				new ColumnDefinition("batchnum",DataType.Integer) {Property = "_batchnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
			};
		// Passes an empty index array, so this definition declares no indexes, not even a unique
		// one on the composite key. The table name and the "dranerel" owner are literals here,
		// independent of TableName.
		return new TableDefinition("itemdatapage", columns, new IndexDefinition[0], DbSpace.None, typeof(itemdatapage), "dranerel");
	}

	/// <summary>
	/// Leaves every long field at 0, including all three key fields. A caller that saves without
	/// setting them writes a row keyed 0, 0, 0.
	/// </summary>
	public itemdatapage() {
	}
  }
}
