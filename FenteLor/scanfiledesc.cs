/*
 * Maps the scanfiledesc database table onto a serializable DataObject that has one property per
 * column: a long for each Integer column and a string for each Char column. initTableDef builds a
 * single static TableDefinition once, describing the 27 columns, the primary key on scanfilenum
 * and a unique index on it. The Columns descriptors and GetTableDefinition both hand out that same
 * shared instance. InitializeColumns registers an action that binds each backing field by
 * reference to its column descriptor, so the data layer reads and writes the fields directly.
 * Property setters pass changes and the column name to the base class, and SetMaxnumKey assigns a
 * generated key only while scanfilenum is still zero.
 */
#pragma warning disable CS1591, CS1587

namespace FenteLor
{
	using System;
	using Meldanix.Data;
	using Meldanix.Types;

	/// <summary>
	/// Glass object for the table scanfiledesc
	/// </summary>
	[Serializable]
	public sealed class scanfiledesc
		:
		Meldanix.Data.DataObject
	{
		#region Static members

		/// <summary>
		/// One table definition shared by every instance and by the Columns descriptors. It is
		/// built by initTableDef when the type is initialized. Changes to the schema belong in
		/// initTableDef, not here.
		/// </summary>
		[NonSerialized]
		static Meldanix.Data.TableDefinition _tableDef = initTableDef();

		#region Column definitions

		/// <summary>
		/// Typed column descriptors, each created against _tableDef with the same lowercase name
		/// used in initTableDef. Reading any of them first initializes this nested class, and that
		/// reads scanfiledesc._tableDef, so the table definition exists before any descriptor is
		/// created.
		/// </summary>
		public static class Columns
		{
			/// <summary>
			/// Descriptor for the primary key column, which is also the only column in the unique
			/// index built in initTableDef.
			/// </summary>
			public readonly static Meldanix.Data.IntegerColumn SCANFILENUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("scanfilenum", _tableDef);
			/// <summary>
			/// Char columns use CharColumn descriptors and map to string fields. This one and
			/// FILENAME are declared 60 characters long in initTableDef.
			/// </summary>
			public readonly static Meldanix.Data.CharColumn SCANFILENAME = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("scanfilename", _tableDef);
			public readonly static Meldanix.Data.IntegerColumn BARCODETYPE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("barcodetype", _tableDef);
			public readonly static Meldanix.Data.IntegerColumn BARSIZEX = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("barsizex", _tableDef);
			public readonly static Meldanix.Data.IntegerColumn BARSIZEY = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("barsizey", _tableDef);
			/// <summary>
			/// The only Char column declared 63 characters long rather than 60.
			/// </summary>
			public readonly static Meldanix.Data.CharColumn CIDDATAMATCH = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("ciddatamatch", _tableDef);
			public readonly static Meldanix.Data.IntegerColumn CIDDELTAX = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("ciddeltax", _tableDef);
			public readonly static Meldanix.Data.IntegerColumn CIDDELTAY = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("ciddeltay", _tableDef);
			public readonly static Meldanix.Data.IntegerColumn CIDTOPX = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("cidtopx", _tableDef);
			public readonly static Meldanix.Data.IntegerColumn CIDTOPY = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("cidtopy", _tableDef);
			public readonly static Meldanix.Data.IntegerColumn COMMONIDFLAGS = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("commonidflags", _tableDef);
			public readonly static Meldanix.Data.IntegerColumn DENSITY = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("density", _tableDef);
			public readonly static Meldanix.Data.IntegerColumn DISKGROUPNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("diskgroupnum", _tableDef);
			public readonly static Meldanix.Data.CharColumn FILENAME = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("filename", _tableDef);
			public readonly static Meldanix.Data.IntegerColumn INTERPRETBARCODE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("interpretbarcode", _tableDef);
			public readonly static Meldanix.Data.IntegerColumn INUSE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("inuse", _tableDef);
			public readonly static Meldanix.Data.IntegerColumn ITEMTYPENUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("itemtypenum", _tableDef);
			public readonly static Meldanix.Data.IntegerColumn ITREVNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("itrevnum", _tableDef);
			public readonly static Meldanix.Data.IntegerColumn MAXBARCODESLINE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("maxbarcodesline", _tableDef);
			public readonly static Meldanix.Data.IntegerColumn MAXBARCODESPAGE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("maxbarcodespage", _tableDef);
			public readonly static Meldanix.Data.IntegerColumn MINCHARSINCODE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("mincharsincode", _tableDef);
			public readonly static Meldanix.Data.IntegerColumn PROCESSTYPE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("processtype", _tableDef);
			public readonly static Meldanix.Data.IntegerColumn QUALITY = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("quality", _tableDef);
			public readonly static Meldanix.Data.IntegerColumn SCANMETHOD = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("scanmethod", _tableDef);
			public readonly static Meldanix.Data.IntegerColumn SEARCHDIRECTION = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("searchdirection", _tableDef);
			public readonly static Meldanix.Data.IntegerColumn SKEWNESS = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("skewness", _tableDef);
			public readonly static Meldanix.Data.IntegerColumn VERYCHECKSUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("verychecksum", _tableDef);
			/// <summary>
			/// Static fields are initialized in textual order, so All must stay below every
			/// descriptor it lists. If it moved above them, it would capture null entries. Its
			/// order matches fieldDefs and the map action.
			/// </summary>
			public readonly static Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create(new Meldanix.Data.DatabaseColumn[] { SCANFILENUM, SCANFILENAME, BARCODETYPE, BARSIZEX, BARSIZEY, CIDDATAMATCH, CIDDELTAX, CIDDELTAY, CIDTOPX, CIDTOPY, COMMONIDFLAGS, DENSITY, DISKGROUPNUM, FILENAME, INTERPRETBARCODE, INUSE, ITEMTYPENUM, ITREVNUM, MAXBARCODESLINE, MAXBARCODESPAGE, MINCHARSINCODE, PROCESSTYPE, QUALITY, SCANMETHOD, SEARCHDIRECTION, SKEWNESS, VERYCHECKSUM });
		}

		#endregion

		#region Column name constants

		/// <summary>Constant strings for the column names of this DataObject's underlying database table</summary>
		public static class ColumnNames
		{
			/// <summary>Constant string for column Scanfilenum</summary>
			public const string SCANFILENUM = "scanfilenum";
			/// <summary>Constant string for column Scanfilename</summary>
			public const string SCANFILENAME = "scanfilename";
			/// <summary>Constant string for column Barcodetype</summary>
			public const string BARCODETYPE = "barcodetype";
			/// <summary>Constant string for column Barsizex</summary>
			public const string BARSIZEX = "barsizex";
			/// <summary>Constant string for column Barsizey</summary>
			public const string BARSIZEY = "barsizey";
			/// <summary>Constant string for column Ciddatamatch</summary>
			public const string CIDDATAMATCH = "ciddatamatch";
			/// <summary>Constant string for column Ciddeltax</summary>
			public const string CIDDELTAX = "ciddeltax";
			/// <summary>Constant string for column Ciddeltay</summary>
			public const string CIDDELTAY = "ciddeltay";
			/// <summary>Constant string for column Cidtopx</summary>
			public const string CIDTOPX = "cidtopx";
			/// <summary>Constant string for column Cidtopy</summary>
			public const string CIDTOPY = "cidtopy";
			/// <summary>Constant string for column Commonidflags</summary>
			public const string COMMONIDFLAGS = "commonidflags";
			/// <summary>Constant string for column Density</summary>
			public const string DENSITY = "density";
			/// <summary>Constant string for column Diskgroupnum</summary>
			public const string DISKGROUPNUM = "diskgroupnum";
			/// <summary>Constant string for column Filename</summary>
			public const string FILENAME = "filename";
			/// <summary>Constant string for column Interpretbarcode</summary>
			public const string INTERPRETBARCODE = "interpretbarcode";
			/// <summary>Constant string for column Inuse</summary>
			public const string INUSE = "inuse";
			/// <summary>Constant string for column Itemtypenum</summary>
			public const string ITEMTYPENUM = "itemtypenum";
			/// <summary>Constant string for column Itrevnum</summary>
			public const string ITREVNUM = "itrevnum";
			/// <summary>Constant string for column Maxbarcodesline</summary>
			public const string MAXBARCODESLINE = "maxbarcodesline";
			/// <summary>Constant string for column Maxbarcodespage</summary>
			public const string MAXBARCODESPAGE = "maxbarcodespage";
			/// <summary>Constant string for column Mincharsincode</summary>
			public const string MINCHARSINCODE = "mincharsincode";
			/// <summary>Constant string for column Processtype</summary>
			public const string PROCESSTYPE = "processtype";
			/// <summary>Constant string for column Quality</summary>
			public const string QUALITY = "quality";
			/// <summary>Constant string for column Scanmethod</summary>
			public const string SCANMETHOD = "scanmethod";
			/// <summary>Constant string for column Searchdirection</summary>
			public const string SEARCHDIRECTION = "searchdirection";
			/// <summary>Constant string for column Skewness</summary>
			public const string SKEWNESS = "skewness";
			/// <summary>Constant string for column Verychecksum</summary>
			public const string VERYCHECKSUM = "verychecksum";
		}

		#endregion

		/// <summary>
		/// Lazily caches the class name, which is the same text passed as the table name to
		/// TableDefinition. If two threads hit the first call together, both compute the same
		/// string, so the cached result is the same.
		/// </summary>
		public static string TableName { get { return _tableName ?? (_tableName = (typeof(scanfiledesc)).Name); } }

		/// <summary>
		/// Backing cache for TableName. It stays null until TableName is first read.
		/// </summary>
		static string _tableName;

		/// <summary>
		/// Builds the schema once for the static _tableDef. It returns column definitions, one
		/// unique index and the table-level settings, tied to this class's type so the data layer
		/// can create instances of it.
		/// </summary>
		internal static Meldanix.Data.TableDefinition initTableDef()
		{
			// Each entry's Property names the private backing field (column name with a leading
			// underscore) that holds the value. Only scanfilenum is primary, and only it has a
			// nonzero MaxNumKey. The index below refers to fieldDefs[0] by position, so reordering
			// this array would change which column the unique index covers.
			Meldanix.Data.ColumnDefinition[] fieldDefs = {
			 new Meldanix.Data.ColumnDefinition("scanfilenum", Meldanix.Data.DataType.Integer) { Property = "_scanfilenum", IsPrimary = true, IsIdentity = false, MaxNumKey = 22 },
			 new Meldanix.Data.ColumnDefinition("scanfilename", Meldanix.Data.DataType.Char, 60L) { Property = "_scanfilename", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
			 new Meldanix.Data.ColumnDefinition("barcodetype", Meldanix.Data.DataType.Integer) { Property = "_barcodetype", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
			 new Meldanix.Data.ColumnDefinition("barsizex", Meldanix.Data.DataType.Integer) { Property = "_barsizex", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
			 new Meldanix.Data.ColumnDefinition("barsizey", Meldanix.Data.DataType.Integer) { Property = "_barsizey", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
			 new Meldanix.Data.ColumnDefinition("ciddatamatch", Meldanix.Data.DataType.Char, 63L) { Property = "_ciddatamatch", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
			 new Meldanix.Data.ColumnDefinition("ciddeltax", Meldanix.Data.DataType.Integer) { Property = "_ciddeltax", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
			 new Meldanix.Data.ColumnDefinition("ciddeltay", Meldanix.Data.DataType.Integer) { Property = "_ciddeltay", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
			 new Meldanix.Data.ColumnDefinition("cidtopx", Meldanix.Data.DataType.Integer) { Property = "_cidtopx", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
			 new Meldanix.Data.ColumnDefinition("cidtopy", Meldanix.Data.DataType.Integer) { Property = "_cidtopy", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
			 new Meldanix.Data.ColumnDefinition("commonidflags", Meldanix.Data.DataType.Integer) { Property = "_commonidflags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
			 new Meldanix.Data.ColumnDefinition("density", Meldanix.Data.DataType.Integer) { Property = "_density", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
			 new Meldanix.Data.ColumnDefinition("diskgroupnum", Meldanix.Data.DataType.Integer) { Property = "_diskgroupnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
			 new Meldanix.Data.ColumnDefinition("filename", Meldanix.Data.DataType.Char, 60L) { Property = "_filename", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
			 new Meldanix.Data.ColumnDefinition("interpretbarcode", Meldanix.Data.DataType.Integer) { Property = "_interpretbarcode", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
			 new Meldanix.Data.ColumnDefinition("inuse", Meldanix.Data.DataType.Integer) { Property = "_inuse", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
			 new Meldanix.Data.ColumnDefinition("itemtypenum", Meldanix.Data.DataType.Integer) { Property = "_itemtypenum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
			 new Meldanix.Data.ColumnDefinition("itrevnum", Meldanix.Data.DataType.Integer) { Property = "_itrevnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
			 new Meldanix.Data.ColumnDefinition("maxbarcodesline", Meldanix.Data.DataType.Integer) { Property = "_maxbarcodesline", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
			 new Meldanix.Data.ColumnDefinition("maxbarcodespage", Meldanix.Data.DataType.Integer) { Property = "_maxbarcodespage", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
			 new Meldanix.Data.ColumnDefinition("mincharsincode", Meldanix.Data.DataType.Integer) { Property = "_mincharsincode", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
			 new Meldanix.Data.ColumnDefinition("processtype", Meldanix.Data.DataType.Integer) { Property = "_processtype", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
			 new Meldanix.Data.ColumnDefinition("quality", Meldanix.Data.DataType.Integer) { Property = "_quality", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
			 new Meldanix.Data.ColumnDefinition("scanmethod", Meldanix.Data.DataType.Integer) { Property = "_scanmethod", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
			 new Meldanix.Data.ColumnDefinition("searchdirection", Meldanix.Data.DataType.Integer) { Property = "_searchdirection", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
			 new Meldanix.Data.ColumnDefinition("skewness", Meldanix.Data.DataType.Integer) { Property = "_skewness", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
			 new Meldanix.Data.ColumnDefinition("verychecksum", Meldanix.Data.DataType.Integer) { Property = "_verychecksum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }
			}; // fieldDefs array declaration
			
			// Index definitions
			Meldanix.Data.IndexDefinition[] idxDefs = new Meldanix.Data.IndexDefinition[] {
			new Meldanix.Data.IndexDefinition("scanfiledesc1", new Meldanix.Data.ColumnDefinition[]{fieldDefs[0]}, Meldanix.Data.DbSpace.OnBase) { IsUnique = true }
			}; // idxDefs array declaration

			// Passes the table name, the columns, the single unique index "scanfiledesc1" and the
			// owning type. The final string literal is passed as it stands, and the shown code
			// does not interpret it.
			return new Meldanix.Data.TableDefinition("scanfiledesc", fieldDefs, idxDefs, Meldanix.Data.DbSpace.OnBase, typeof(FenteLor.scanfiledesc), "dranerel");
		}

		#endregion

		/// <summary>
		/// Called by the base class to wire columns to fields. It does not copy any values itself.
		/// It only supplies the action the mapper later runs to load or store this instance.
		/// </summary>
		protected override void InitializeColumns(Meldanix.Data.DatabaseColumnBuilder builder)
		{
			// The lambda captures this, so each run of the action binds this object's fields.
			// Passing fields by ref lets the mapper assign a loaded value straight into the field,
			// bypassing the property setters and their change handling.
			builder.SetMapAction((IDataObjectMapper objectMapper) => 
			{
				// Each line pairs a backing field with the descriptor of the same name. A new
				// column needs a field, a property, a Columns descriptor, a ColumnNames constant,
				// a fieldDefs entry and a line here. Otherwise it is never loaded or saved.
				objectMapper.MapColumn(ref this._scanfilenum, Columns.SCANFILENUM);
				objectMapper.MapColumn(ref this._scanfilename, Columns.SCANFILENAME);
				objectMapper.MapColumn(ref this._barcodetype, Columns.BARCODETYPE);
				objectMapper.MapColumn(ref this._barsizex, Columns.BARSIZEX);
				objectMapper.MapColumn(ref this._barsizey, Columns.BARSIZEY);
				objectMapper.MapColumn(ref this._ciddatamatch, Columns.CIDDATAMATCH);
				objectMapper.MapColumn(ref this._ciddeltax, Columns.CIDDELTAX);
				objectMapper.MapColumn(ref this._ciddeltay, Columns.CIDDELTAY);
				objectMapper.MapColumn(ref this._cidtopx, Columns.CIDTOPX);
				objectMapper.MapColumn(ref this._cidtopy, Columns.CIDTOPY);
				objectMapper.MapColumn(ref this._commonidflags, Columns.COMMONIDFLAGS);
				objectMapper.MapColumn(ref this._density, Columns.DENSITY);
				objectMapper.MapColumn(ref this._diskgroupnum, Columns.DISKGROUPNUM);
				objectMapper.MapColumn(ref this._filename, Columns.FILENAME);
				objectMapper.MapColumn(ref this._interpretbarcode, Columns.INTERPRETBARCODE);
				objectMapper.MapColumn(ref this._inuse, Columns.INUSE);
				objectMapper.MapColumn(ref this._itemtypenum, Columns.ITEMTYPENUM);
				objectMapper.MapColumn(ref this._itrevnum, Columns.ITREVNUM);
				objectMapper.MapColumn(ref this._maxbarcodesline, Columns.MAXBARCODESLINE);
				objectMapper.MapColumn(ref this._maxbarcodespage, Columns.MAXBARCODESPAGE);
				objectMapper.MapColumn(ref this._mincharsincode, Columns.MINCHARSINCODE);
				objectMapper.MapColumn(ref this._processtype, Columns.PROCESSTYPE);
				objectMapper.MapColumn(ref this._quality, Columns.QUALITY);
				objectMapper.MapColumn(ref this._scanmethod, Columns.SCANMETHOD);
				objectMapper.MapColumn(ref this._searchdirection, Columns.SEARCHDIRECTION);
				objectMapper.MapColumn(ref this._skewness, Columns.SKEWNESS);
				// Last mapping, in the same order as All and fieldDefs, which keeps the lists easy
				// to compare when a column is added.
				objectMapper.MapColumn(ref this._verychecksum, Columns.VERYCHECKSUM);
			});
		}

		/// <summary>
		/// Returns the shared static definition, so every instance reports the same table object
		/// rather than building a new one.
		/// </summary>
		protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}
		
		/// <summary>
		/// Assigns a key to an object that does not have one yet. The key comes from the legacy
		/// generator for the given data source, using the ScanFileDesc key kind.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{
			// Zero is the field's initial value and means no key yet. For example, a new object
			// with scanfilenum 0 gets a generated number, while a loaded row with scanfilenum 15
			// keeps 15. Calling this twice therefore assigns at most once.
			if (this.scanfilenum == 0)
			{
				// Goes through the property setter, so the new key follows the same base-class
				// path as any other field change.
				this.scanfilenum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.ScanFileDesc);
			}
		}
		
		/// <summary>
		/// Reports false, and the shown key assignment goes through SetMaxnumKey above.
		/// </summary>
		public override bool UseNonStandardKeyGeneration { get { return false;} }

		/// <summary>
		/// Primary key backing field. Zero doubles as the no-key-yet marker tested in SetMaxnumKey,
		/// so a real key of zero would be replaced there.
		/// </summary>
		long _scanfilenum = 0;
		public long scanfilenum
		{
			get { return _scanfilenum; }
			// Hands the base class the field by ref, the new value and the column name. The name
			// string matches the ColumnNames constant and the fieldDefs name for this column.
			set { base.setFieldIfDifferent<long>(ref this._scanfilenum, value, "scanfilenum"); }
		}

		/// <summary>
		/// String fields start at the shared default string constant rather than null, so a new
		/// object holds that value until set or loaded.
		/// </summary>
		string _scanfilename = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		public string scanfilename
		{
			get { return _scanfilename; }
			set { base.setFieldIfDifferent<string>(ref this._scanfilename, value, "scanfilename"); }
		}

		/// <summary>
		/// Integer columns are held as long. New objects start every numeric field at zero, and the
		/// table definition records no other default.
		/// </summary>
		long _barcodetype = 0;
		public long barcodetype
		{
			get { return _barcodetype; }
			// Like every setter here, it passes the lowercase column name as a literal. A typo
			// would not be caught at compile time, so this name must be kept in sync with the
			// column name by hand.
			set { base.setFieldIfDifferent<long>(ref this._barcodetype, value, "barcodetype"); }
		}

		long _barsizex = 0;
		public long barsizex
		{
			get { return _barsizex; }
			set { base.setFieldIfDifferent<long>(ref this._barsizex, value, "barsizex"); }
		}

		long _barsizey = 0;
		public long barsizey
		{
			get { return _barsizey; }
			set { base.setFieldIfDifferent<long>(ref this._barsizey, value, "barsizey"); }
		}

		/// <summary>
		/// Declared 63 characters in initTableDef. The setter itself does not check length, so an
		/// over-long value reaches the data layer unchanged.
		/// </summary>
		string _ciddatamatch = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		public string ciddatamatch
		{
			get { return _ciddatamatch; }
			// Passes the value through as given; neither this setter nor the others in the class
			// trim or validate strings.
			set { base.setFieldIfDifferent<string>(ref this._ciddatamatch, value, "ciddatamatch"); }
		}

		long _ciddeltax = 0;
		public long ciddeltax
		{
			get { return _ciddeltax; }
			set { base.setFieldIfDifferent<long>(ref this._ciddeltax, value, "ciddeltax"); }
		}

		long _ciddeltay = 0;
		public long ciddeltay
		{
			get { return _ciddeltay; }
			set { base.setFieldIfDifferent<long>(ref this._ciddeltay, value, "ciddeltay"); }
		}

		long _cidtopx = 0;
		public long cidtopx
		{
			get { return _cidtopx; }
			set { base.setFieldIfDifferent<long>(ref this._cidtopx, value, "cidtopx"); }
		}

		long _cidtopy = 0;
		public long cidtopy
		{
			get { return _cidtopy; }
			set { base.setFieldIfDifferent<long>(ref this._cidtopy, value, "cidtopy"); }
		}

		long _commonidflags = 0;
		public long commonidflags
		{
			get { return _commonidflags; }
			set { base.setFieldIfDifferent<long>(ref this._commonidflags, value, "commonidflags"); }
		}

		long _density = 0;
		public long density
		{
			get { return _density; }
			set { base.setFieldIfDifferent<long>(ref this._density, value, "density"); }
		}

		long _diskgroupnum = 0;
		public long diskgroupnum
		{
			get { return _diskgroupnum; }
			set { base.setFieldIfDifferent<long>(ref this._diskgroupnum, value, "diskgroupnum"); }
		}

		/// <summary>
		/// The second 60-character Char column, separate from scanfilename; both start at the
		/// shared default string.
		/// </summary>
		string _filename = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		public string filename
		{
			get { return _filename; }
			// Same pattern as scanfilename: the value and the name "filename" go to the base class
			// without any change.
			set { base.setFieldIfDifferent<string>(ref this._filename, value, "filename"); }
		}

		long _interpretbarcode = 0;
		public long interpretbarcode
		{
			get { return _interpretbarcode; }
			set { base.setFieldIfDifferent<long>(ref this._interpretbarcode, value, "interpretbarcode"); }
		}

		/// <summary>
		/// Stored as a long like the other Integer columns. The class places no range on it, so any
		/// long value can be set.
		/// </summary>
		long _inuse = 0;
		public long inuse
		{
			get { return _inuse; }
			// The setter only records the change through the base class. Nothing in this class
			// reads inuse or acts on it.
			set { base.setFieldIfDifferent<long>(ref this._inuse, value, "inuse"); }
		}

		long _itemtypenum = 0;
		public long itemtypenum
		{
			get { return _itemtypenum; }
			set { base.setFieldIfDifferent<long>(ref this._itemtypenum, value, "itemtypenum"); }
		}

		long _itrevnum = 0;
		public long itrevnum
		{
			get { return _itrevnum; }
			set { base.setFieldIfDifferent<long>(ref this._itrevnum, value, "itrevnum"); }
		}

		long _maxbarcodesline = 0;
		public long maxbarcodesline
		{
			get { return _maxbarcodesline; }
			set { base.setFieldIfDifferent<long>(ref this._maxbarcodesline, value, "maxbarcodesline"); }
		}

		long _maxbarcodespage = 0;
		public long maxbarcodespage
		{
			get { return _maxbarcodespage; }
			set { base.setFieldIfDifferent<long>(ref this._maxbarcodespage, value, "maxbarcodespage"); }
		}

		long _mincharsincode = 0;
		public long mincharsincode
		{
			get { return _mincharsincode; }
			set { base.setFieldIfDifferent<long>(ref this._mincharsincode, value, "mincharsincode"); }
		}

		/// <summary>
		/// processtype, quality and scanmethod follow the same pattern: a long field starting at
		/// zero, mapped by ref in the map action and set through the base class with its column
		/// name.
		/// </summary>
		long _processtype = 0;
		public long processtype
		{
			get { return _processtype; }
			set { base.setFieldIfDifferent<long>(ref this._processtype, value, "processtype"); }
		}

		long _quality = 0;
		public long quality
		{
			get { return _quality; }
			set { base.setFieldIfDifferent<long>(ref this._quality, value, "quality"); }
		}

		long _scanmethod = 0;
		public long scanmethod
		{
			get { return _scanmethod; }
			set { base.setFieldIfDifferent<long>(ref this._scanmethod, value, "scanmethod"); }
		}

		long _searchdirection = 0;
		public long searchdirection
		{
			get { return _searchdirection; }
			set { base.setFieldIfDifferent<long>(ref this._searchdirection, value, "searchdirection"); }
		}

		/// <summary>
		/// skewness and searchdirection are plain long columns with no range checks; negative
		/// values pass through the setter unchanged.
		/// </summary>
		long _skewness = 0;
		public long skewness
		{
			get { return _skewness; }
			set { base.setFieldIfDifferent<long>(ref this._skewness, value, "skewness"); }
		}

		/// <summary>
		/// Last backing field, matching the last fieldDefs entry and the last map line.
		/// </summary>
		long _verychecksum = 0;
		public long verychecksum
		{
			get { return _verychecksum; }
			// Passes the name "verychecksum", which must match the ColumnNames constant and the
			// column name used in initTableDef.
			set { base.setFieldIfDifferent<long>(ref this._verychecksum, value, "verychecksum"); }
		}

	}
}
