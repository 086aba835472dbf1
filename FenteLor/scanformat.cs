/*
 * Maps one row of the scanformat table onto an object. The static initTableDef builds a single
 * TableDefinition, shared by all instances, that describes 22 columns and a unique index on
 * formatnum. Columns wraps that definition as typed query columns, and ColumnNames repeats the
 * same names as constants. Each instance keeps a row's values in private fields: its properties
 * send writes through setFieldIfDifferent, and InitializeColumns binds every field to its column
 * by reference. SetMaxnumKey fills the primary key from the legacy key generator, but only while
 * the key is still zero.
 */
using System;
using System.Data.SqlTypes;
using Meldanix.ADCU;
using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor
{
	/// <summary>
	/// Database Wrapper Class for the <c>ScanFormat</c> table.
	/// </summary>
	[Serializable]
	public sealed class scanformat : DataObject
	{
		#region columns

		/// <summary>
		/// Defines the table and column names of the <c>ScanFormat</c> table for use within
		/// database queries.
		/// </summary>
		/// <remarks>
		/// <para>Often, Column names are used to filter certain data. Also, the columns defined
		/// on the table are used to determine what fields to pull back when a Select query
		/// is executed.</para>
		/// </remarks>
		public static class Columns
		{
			/// <summary>
			/// Every column here reads scanformat._tableDef, so the first use of Columns runs
			/// scanformat's static initializer, and initTableDef finishes before any of these
			/// fields is created. This works because initTableDef itself never touches Columns.
			/// Each name string must equal a ColumnDefinition name in initTableDef.
			/// </summary>
			public static readonly IntegerColumn FORMATNUM = DatabaseColumn.Create<IntegerColumn>("formatnum", _tableDef);
			public static readonly CharColumn FORMATNAME = DatabaseColumn.Create<CharColumn>("formatname", _tableDef);
			public static readonly IntegerColumn AUTOROTATE = DatabaseColumn.Create<IntegerColumn>("autorotate", _tableDef);
			public static readonly IntegerColumn BITSPERPIXEL = DatabaseColumn.Create<IntegerColumn>("bitsperpixel", _tableDef);
			public static readonly IntegerColumn COLORGREYBW = DatabaseColumn.Create<IntegerColumn>("colorgreybw", _tableDef);
			public static readonly IntegerColumn DOTSPERINCH = DatabaseColumn.Create<IntegerColumn>("dotsperinch", _tableDef);
			public static readonly IntegerColumn DUPLEX = DatabaseColumn.Create<IntegerColumn>("duplex", _tableDef);
			public static readonly IntegerColumn FILEFORMAT = DatabaseColumn.Create<IntegerColumn>("fileformat", _tableDef);
			public static readonly IntegerColumn MANUALFEED = DatabaseColumn.Create<IntegerColumn>("manualfeed", _tableDef);
			public static readonly IntegerColumn MULTIDOC = DatabaseColumn.Create<IntegerColumn>("multidoc", _tableDef);
			public static readonly IntegerColumn ONEDOC = DatabaseColumn.Create<IntegerColumn>("onedoc", _tableDef);
			public static readonly IntegerColumn PAGESPERDOC = DatabaseColumn.Create<IntegerColumn>("pagesperdoc", _tableDef);
			public static readonly IntegerColumn SCANHEIGHT = DatabaseColumn.Create<IntegerColumn>("scanheight", _tableDef);
			public static readonly IntegerColumn SCANSYSTEM = DatabaseColumn.Create<IntegerColumn>("scansystem", _tableDef);
			public static readonly IntegerColumn SCANWIDTH = DatabaseColumn.Create<IntegerColumn>("scanwidth", _tableDef);
			public static readonly IntegerColumn SFOPTIONS = DatabaseColumn.Create<IntegerColumn>("sfoptions", _tableDef);
			public static readonly IntegerColumn XFERMETHOD = DatabaseColumn.Create<IntegerColumn>("xfermethod", _tableDef);
			public static readonly IntegerColumn REGISTERNUM = DatabaseColumn.Create<IntegerColumn>("registernum", _tableDef);
			public static readonly VarcharColumn KFINICONTENTS = DatabaseColumn.Create<VarcharColumn>("kfinicontents", _tableDef);
			public static readonly CharColumn SCANSOURCE = DatabaseColumn.Create<CharColumn>("scansource", _tableDef);
			public static readonly CharColumn DISKSOURCE = DatabaseColumn.Create<CharColumn>("disksource", _tableDef);
			public static readonly IntegerColumn OBBLOBNUM = DatabaseColumn.Create<IntegerColumn>("obblobnum", _tableDef);
			/// <summary>
			/// All lists the 22 columns in the same order as ColumnDefs and the map action in
			/// InitializeColumns. When a column is added or removed, keep all three lists in step.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {
				FORMATNUM, FORMATNAME, AUTOROTATE, BITSPERPIXEL, COLORGREYBW, DOTSPERINCH, DUPLEX, FILEFORMAT, MANUALFEED,
				MULTIDOC, ONEDOC, PAGESPERDOC, SCANHEIGHT, SCANSYSTEM, SCANWIDTH, SFOPTIONS, XFERMETHOD, REGISTERNUM,
				KFINICONTENTS, SCANSOURCE, DISKSOURCE, OBBLOBNUM
			});
		}

		/// <summary>
		/// Constants which hold the names of literal columns in the database
		/// </summary>
		/// <remarks>
		/// <para>In most cases <see cref="Columns"/> should be used instead of these constants, however
		/// there are a few instances internally where this is either not possible or is the
		/// more optimal solution</para>
		/// </remarks>
		public static class ColumnNames
		{
			/// <summary>
			/// These are const strings, so C# copies their values into any code that references
			/// them. Changing a name here means rebuilding those callers as well as changing the
			/// matching string in Columns and initTableDef.
			/// </summary>
			public const string FORMATNUM = "formatnum";
			public const string FORMATNAME = "formatname";
			public const string AUTOROTATE = "autorotate";
			public const string BITSPERPIXEL = "bitsperpixel";
			public const string COLORGREYBW = "colorgreybw";
			public const string DOTSPERINCH = "dotsperinch";
			public const string DUPLEX = "duplex";
			public const string FILEFORMAT = "fileformat";
			public const string MANUALFEED = "manualfeed";
			public const string MULTIDOC = "multidoc";
			public const string ONEDOC = "onedoc";
			public const string PAGESPERDOC = "pagesperdoc";
			public const string SCANHEIGHT = "scanheight";
			public const string SCANSYSTEM = "scansystem";
			public const string SCANWIDTH = "scanwidth";
			public const string SFOPTIONS = "sfoptions";
			public const string XFERMETHOD = "xfermethod";
			public const string REGISTERNUM = "registernum";
			public const string KFINICONTENTS = "kfinicontents";
			public const string SCANSOURCE = "scansource";
			public const string DISKSOURCE = "disksource";
			public const string OBBLOBNUM = "obblobnum";
		}

		#endregion

		#region private members

		/// <summary>
		/// Static, so the definition is built once, when the type is first used, and is shared by
		/// every instance and by Columns and GetTableDefinition.
		/// </summary>
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();
		/// <summary>
		/// Primary key of the row. SetMaxnumKey treats 0, the default for a new object, as no key
		/// assigned yet.
		/// </summary>
		private long _formatnum;
		/// <summary>
		/// String fields start at the shared Common.Default value instead of null, so an object
		/// that is never loaded from the database still holds that value for each string column.
		/// </summary>
		private string _formatname = Common.Default.ONBASE_DEFAULT_STRING;
		private long _autorotate;
		private long _bitsperpixel;
		private long _colorgreybw;
		private long _dotsperinch;
		private long _duplex;
		private long _fileformat;
		private long _manualfeed;
		private long _multidoc;
		private long _onedoc;
		private long _pagesperdoc;
		private long _scanheight;
		private long _scansystem;
		private long _scanwidth;
		private long _sfoptions;
		private long _xfermethod;
		private long _registernum;
		private string _kfinicontents = Common.Default.ONBASE_DEFAULT_STRING;
		private string _scansource = Common.Default.ONBASE_DEFAULT_STRING;
		private string _disksource = Common.Default.ONBASE_DEFAULT_STRING;
		private long _obblobnum;
		/// <summary>
		/// Filled on first read of TableName and then reused.
		/// </summary>
		private static string _tableName;
		#endregion

		/// <summary>
		/// Returns the <see cref="TableDefinition"/> of the <c>ScanFormat</c> table,
		/// enabling use in a query where templating is required.
		/// </summary>
		/// <returns>TableDefinition object for this DataObject type</returns>
		protected internal override TableDefinition GetTableDefinition() {
			// Returns the same shared instance on every call, so a caller that changes it changes
			// it for the whole type.
			return _tableDef;
		}

		#region properties
		/// <summary><see cref="Column"/>(<c>FORMATNUM</c>)</summary>
		public long formatnum {
			get { return _formatnum; }
			// Each setter passes its column name as a string along with the new value. If a column
			// is renamed, keep this string equal to the name used in initTableDef and ColumnNames.
			set { setFieldIfDifferent(ref _formatnum, value, "formatnum");}
		}

		/// <summary><see cref="Column"/>(<c>FORMATNAME</c>)</summary>
		public string formatname {
			get { return _formatname; }
			// The formatname column is defined as Char of length 60, and this setter does not
			// check or trim the length.
			set { setFieldIfDifferent(ref _formatname, value, "formatname");}
		}

		/// <summary><see cref="Column"/>(<c>AUTOROTATE</c>)</summary>
		public long autorotate {
			get { return _autorotate; }
			set { setFieldIfDifferent(ref _autorotate, value, "autorotate");}
		}

		/// <summary><see cref="Column"/>(<c>BITSPERPIXEL</c>)</summary>
		public long bitsperpixel {
			get { return _bitsperpixel; }
			set { setFieldIfDifferent(ref _bitsperpixel, value, "bitsperpixel");}
		}

		/// <summary><see cref="Column"/>(<c>COLORGREYBW</c>)</summary>
		public long colorgreybw {
			get { return _colorgreybw; }
			set { setFieldIfDifferent(ref _colorgreybw, value, "colorgreybw");}
		}

		/// <summary><see cref="Column"/>(<c>DOTSPERINCH</c>)</summary>
		public long dotsperinch {
			get { return _dotsperinch; }
			set { setFieldIfDifferent(ref _dotsperinch, value, "dotsperinch");}
		}

		/// <summary><see cref="Column"/>(<c>DUPLEX</c>)</summary>
		public long duplex {
			get { return _duplex; }
			set { setFieldIfDifferent(ref _duplex, value, "duplex");}
		}

		/// <summary><see cref="Column"/>(<c>FILEFORMAT</c>)</summary>
		public long fileformat {
			get { return _fileformat; }
			set { setFieldIfDifferent(ref _fileformat, value, "fileformat");}
		}

		/// <summary><see cref="Column"/>(<c>MANUALFEED</c>)</summary>
		public long manualfeed {
			get { return _manualfeed; }
			set { setFieldIfDifferent(ref _manualfeed, value, "manualfeed");}
		}

		/// <summary><see cref="Column"/>(<c>MULTIDOC</c>)</summary>
		public long multidoc {
			get { return _multidoc; }
			set { setFieldIfDifferent(ref _multidoc, value, "multidoc");}
		}

		/// <summary><see cref="Column"/>(<c>ONEDOC</c>)</summary>
		public long onedoc {
			get { return _onedoc; }
			set { setFieldIfDifferent(ref _onedoc, value, "onedoc");}
		}

		/// <summary><see cref="Column"/>(<c>PAGESPERDOC</c>)</summary>
		public long pagesperdoc {
			get { return _pagesperdoc; }
			set { setFieldIfDifferent(ref _pagesperdoc, value, "pagesperdoc");}
		}

		/// <summary><see cref="Column"/>(<c>SCANHEIGHT</c>)</summary>
		public long scanheight {
			get { return _scanheight; }
			set { setFieldIfDifferent(ref _scanheight, value, "scanheight");}
		}

		/// <summary><see cref="Column"/>(<c>SCANSYSTEM</c>)</summary>
		public long scansystem {
			get { return _scansystem; }
			set { setFieldIfDifferent(ref _scansystem, value, "scansystem");}
		}

		/// <summary><see cref="Column"/>(<c>SCANWIDTH</c>)</summary>
		public long scanwidth {
			get { return _scanwidth; }
			set { setFieldIfDifferent(ref _scanwidth, value, "scanwidth");}
		}

		/// <summary><see cref="Column"/>(<c>SFOPTIONS</c>)</summary>
		public long sfoptions {
			get { return _sfoptions; }
			set { setFieldIfDifferent(ref _sfoptions, value, "sfoptions");}
		}

		/// <summary><see cref="Column"/>(<c>XFERMETHOD</c>)</summary>
		public long xfermethod {
			get { return _xfermethod; }
			set { setFieldIfDifferent(ref _xfermethod, value, "xfermethod");}
		}

		/// <summary><see cref="Column"/>(<c>REGISTERNUM</c>)</summary>
		public long registernum {
			get { return _registernum; }
			set { setFieldIfDifferent(ref _registernum, value, "registernum");}
		}

		/// <summary><see cref="Column"/>(<c>KFINICONTENTS</c>)</summary>
		public string kfinicontents {
			get { return _kfinicontents; }
			// kfinicontents is the only Varchar column, with length 64000. The other string
			// columns are fixed Char columns.
			set { setFieldIfDifferent(ref _kfinicontents, value, "kfinicontents");}
		}

		/// <summary><see cref="Column"/>(<c>SCANSOURCE</c>)</summary>
		public string scansource {
			// scansource and disksource are both Char of length 50 in initTableDef.
			get { return _scansource; }
			set { setFieldIfDifferent(ref _scansource, value, "scansource");}
		}

		/// <summary><see cref="Column"/>(<c>DISKSOURCE</c>)</summary>
		public string disksource {
			get { return _disksource; }
			set { setFieldIfDifferent(ref _disksource, value, "disksource");}
		}

		/// <summary><see cref="Column"/>(<c>OBBLOBNUM</c>)</summary>
		public long obblobnum {
			get { return _obblobnum; }
			// Integer columns are defined as DataType.Int but are held in long fields, so the
			// class itself never limits a value to the Int range.
			set { setFieldIfDifferent(ref _obblobnum, value, "obblobnum");}
		}
		#endregion

		#region helper methods

		/// <summary>
		/// Helper property which returns the corresponding table name for this type of DataObject
		/// </summary>
		/// <returns>The name of the table</returns>
		public static string TableName {
			// If two threads read TableName at the same time before it is cached, each computes
			// and stores the same string, so the result is the same either way.
			get {
				if(_tableName == null)
				{
					// typeof(scanformat).Name is the class name "scanformat", which matches the
					// table name passed to TableDefinition in initTableDef. Renaming the class
					// changes this value without changing that table name.
					_tableName = typeof(scanformat).Name;
				}
				return _tableName;
			}
		}

		/// <summary>
		/// Registers a single delegate and does not map anything itself. The mapper receives a ref
		/// to each field, so the same delegate can read a field's value or write a fetched value
		/// back into it.
		/// </summary>
		protected override void InitializeColumns(DatabaseColumnBuilder builder) {
			builder.SetMapAction(delegate(IDataObjectMapper objectMapper) {
				// Accessing Columns here is another path that triggers the Columns static
				// initializer, and through it the table definition.
				objectMapper.MapColumn(ref _formatnum, Columns.FORMATNUM);
				objectMapper.MapColumn(ref _formatname, Columns.FORMATNAME);
				objectMapper.MapColumn(ref _autorotate, Columns.AUTOROTATE);
				objectMapper.MapColumn(ref _bitsperpixel, Columns.BITSPERPIXEL);
				objectMapper.MapColumn(ref _colorgreybw, Columns.COLORGREYBW);
				objectMapper.MapColumn(ref _dotsperinch, Columns.DOTSPERINCH);
				objectMapper.MapColumn(ref _duplex, Columns.DUPLEX);
				objectMapper.MapColumn(ref _fileformat, Columns.FILEFORMAT);
				objectMapper.MapColumn(ref _manualfeed, Columns.MANUALFEED);
				objectMapper.MapColumn(ref _multidoc, Columns.MULTIDOC);
				objectMapper.MapColumn(ref _onedoc, Columns.ONEDOC);
				objectMapper.MapColumn(ref _pagesperdoc, Columns.PAGESPERDOC);
				objectMapper.MapColumn(ref _scanheight, Columns.SCANHEIGHT);
				objectMapper.MapColumn(ref _scansystem, Columns.SCANSYSTEM);
				objectMapper.MapColumn(ref _scanwidth, Columns.SCANWIDTH);
				objectMapper.MapColumn(ref _sfoptions, Columns.SFOPTIONS);
				objectMapper.MapColumn(ref _xfermethod, Columns.XFERMETHOD);
				objectMapper.MapColumn(ref _registernum, Columns.REGISTERNUM);
				// The map action writes the fields directly, not through the properties, so values
				// set during mapping skip setFieldIfDifferent.
				objectMapper.MapColumn(ref _kfinicontents, Columns.KFINICONTENTS);
				objectMapper.MapColumn(ref _scansource, Columns.SCANSOURCE);
				objectMapper.MapColumn(ref _disksource, Columns.DISKSOURCE);
				objectMapper.MapColumn(ref _obblobnum, Columns.OBBLOBNUM);
			});
		}

		/// <summary>
		/// Set the correct MaxNum key if autogeneration is needed.
		/// DataObjects with a primary key of MaxNum type AND AutoGenerate set to true
		/// will be populated with the correct MaxNum by the predefined methods
		/// If a type has no need for this method, then it can safely be left blank.
		/// </summary>
		/// <param name="dataSourceName">The name of the data source the key will be found in</param>
		public override void SetMaxnumKey(string dataSourceName) {
			// A key that is already nonzero, whether loaded or set by the caller, is kept. Only a
			// key still at its default of 0 gets a generated value.
			if (formatnum == 0) {
				// Assigns through the property, not the field, so the new key goes through
				// setFieldIfDifferent like any other change made by a caller.
				formatnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.ScanFormatNum);
			}
		}

		/// <summary>
		/// A fixed value for the type, the same for every instance.
		/// </summary>
		public override bool UseNonStandardKeyGeneration => false;

		#endregion

		#region Initilization of Table Definition

		/// <summary>
		/// Called once, from the static field initializer of _tableDef. Each call builds new
		/// definition objects.
		/// </summary>
		internal static TableDefinition initTableDef() {
			// The array size of 22 must equal the number of entries below. Adding a column means
			// changing this size, adding a ColumnDefinition, a field, a property, a Columns entry,
			// a ColumnNames constant and a MapColumn call.
			var ColumnDefs = new ColumnDefinition[22] {
				new ColumnDefinition("formatnum", DataType.Int) {
					// Property holds the private field's name as a string, so renaming _formatnum
					// requires changing this string too. formatnum is the only column with
					// IsPrimary set and a nonzero MaxNumKey.
					Property = "_formatnum", IsPrimary = true,
					IsIdentity = false, MaxNumKey = 24
				},
				new ColumnDefinition("formatname", DataType.Char, 60) {
					Property = "_formatname", IsPrimary = false,
					IsIdentity = false, MaxNumKey = 0
				},
				new ColumnDefinition("autorotate", DataType.Int) {
					Property = "_autorotate", IsPrimary = false,
					IsIdentity = false, MaxNumKey = 0
				},
				new ColumnDefinition("bitsperpixel", DataType.Int) {
					Property = "_bitsperpixel", IsPrimary = false,
					IsIdentity = false, MaxNumKey = 0
				},
				new ColumnDefinition("colorgreybw", DataType.Int) {
					Property = "_colorgreybw", IsPrimary = false,
					IsIdentity = false, MaxNumKey = 0
				},
				new ColumnDefinition("dotsperinch", DataType.Int) {
					Property = "_dotsperinch", IsPrimary = false,
					IsIdentity = false, MaxNumKey = 0
				},
				new ColumnDefinition("duplex", DataType.Int) {
					Property = "_duplex", IsPrimary = false,
					IsIdentity = false, MaxNumKey = 0
				},
				new ColumnDefinition("fileformat", DataType.Int) {
					Property = "_fileformat", IsPrimary = false,
					IsIdentity = false, MaxNumKey = 0
				},
				new ColumnDefinition("manualfeed", DataType.Int) {
					Property = "_manualfeed", IsPrimary = false,
					IsIdentity = false, MaxNumKey = 0
				},
				new ColumnDefinition("multidoc", DataType.Int) {
					Property = "_multidoc", IsPrimary = false,
					IsIdentity = false, MaxNumKey = 0
				},
				new ColumnDefinition("onedoc", DataType.Int) {
					Property = "_onedoc", IsPrimary = false,
					IsIdentity = false, MaxNumKey = 0
				},
				new ColumnDefinition("pagesperdoc", DataType.Int) {
					Property = "_pagesperdoc", IsPrimary = false,
					IsIdentity = false, MaxNumKey = 0
				},
				new ColumnDefinition("scanheight", DataType.Int) {
					Property = "_scanheight", IsPrimary = false,
					IsIdentity = false, MaxNumKey = 0
				},
				new ColumnDefinition("scansystem", DataType.Int) {
					Property = "_scansystem", IsPrimary = false,
					IsIdentity = false, MaxNumKey = 0
				},
				new ColumnDefinition("scanwidth", DataType.Int) {
					Property = "_scanwidth", IsPrimary = false,
					IsIdentity = false, MaxNumKey = 0
				},
				new ColumnDefinition("sfoptions", DataType.Int) {
					Property = "_sfoptions", IsPrimary = false,
					IsIdentity = false, MaxNumKey = 0
				},
				new ColumnDefinition("xfermethod", DataType.Int) {
					Property = "_xfermethod", IsPrimary = false,
					IsIdentity = false, MaxNumKey = 0
				},
				new ColumnDefinition("registernum", DataType.Int) {
					Property = "_registernum", IsPrimary = false,
					IsIdentity = false, MaxNumKey = 0
				},
				new ColumnDefinition("kfinicontents", DataType.Varchar, 64000) {
					Property = "_kfinicontents", IsPrimary = false,
					IsIdentity = false, MaxNumKey = 0
				},
				new ColumnDefinition("scansource", DataType.Char, 50) {
					Property = "_scansource", IsPrimary = false,
					IsIdentity = false, MaxNumKey = 0
				},
				new ColumnDefinition("disksource", DataType.Char, 50) {
					Property = "_disksource", IsPrimary = false,
					IsIdentity = false, MaxNumKey = 0
				},
				new ColumnDefinition("obblobnum", DataType.Int) {
					Property = "_obblobnum", IsPrimary = false,
					IsIdentity = false, MaxNumKey = 0
				}
			};

			// The index points at column definitions by position in the array. ColumnDefs[0] is
			// formatnum, so moving the entries around would change which column is indexed.
			var IndexDefs = new IndexDefinition[1] {
				new IndexDefinition("scanformat1", new [] {ColumnDefs[0]}, DbSpace.Data) {
					// Being unique, the index allows only one row for each formatnum value. This
					// is why SetMaxnumKey generates a key instead of leaving it at 0 for every new
					// row.
					IsUnique = true
				}
			};

			// The table and its index are both placed in DbSpace.Data. The name "scanformat" given
			// here is the table name, and the last string argument is passed through unchanged.
			return new TableDefinition("scanformat", ColumnDefs, IndexDefs, DbSpace.Data, typeof(scanformat), "dranerel");
		}

		#endregion
	}
}
