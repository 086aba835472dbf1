/*
 * Defines a record stored through the data layer, with fourteen columns that are all strings or
 * longs, together with the schema that describes it. The static initTableDef builds the table
 * definition once, during static initialization, and both GetTableDefinition and the nested
 * Columns class read that shared _tableDef. Each public property reads its backing field and sends
 * writes through the base class helper along with the column name. InitializeColumns binds those
 * same backing fields by reference to the Columns entries. Adding or renaming a column therefore
 * means changing the field, the property, its ColumnDefinition, Columns, ColumnNames and the map
 * action together.
 */
using Meldanix.Data;
using System;

namespace FenteLor
{
	[Serializable()]
	public sealed class check21config: DataObject
	{

		#region Constructor & Initialization
		/// <summary>
		/// The parameterless constructor leaves every field at its initializer value, so a new
		/// instance starts with the shared default string in each text column and zero in each long
		/// column.
		/// </summary>
		public check21config() : base()
		{
		}

		/// <summary>
		/// Built once by initTableDef and shared by every instance. Columns reads this same field,
		/// and that read starts this class's static initialization first, so the definition exists
		/// before any column object is created.
		/// </summary>
		[NonSerialized()]
		private static TableDefinition _tableDef = initTableDef();
		#endregion Constructor & Initialization
		#region Properties
		/// <summary>
		/// Returns the one shared definition instead of building one per instance, so all instances
		/// describe the same table.
		/// </summary>
		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}
		/// <summary>
		/// Text fields start at the shared default string rather than null. Long fields such as
		/// _flags below start at zero.
		/// </summary>
		private string _institutionname = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		public string institutionname {
			get { return _institutionname; }
			// Each setter passes its backing field by reference together with its lower-case
			// column name, the same text used in ColumnNames and initTableDef.
			set { setFieldIfDifferent(ref _institutionname, value, "institutionname"); }
		}
		private string _institutionaba = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		public string institutionaba {
			get { return _institutionaba; }
			set { setFieldIfDifferent(ref _institutionaba, value, "institutionaba"); }
		}
		private string _truncationaba = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		public string truncationaba {
			get { return _truncationaba; }
			set { setFieldIfDifferent(ref _truncationaba, value, "truncationaba"); }
		}
		/// <summary>
		/// Held as a long but declared as DataType.Integer with no length in initTableDef, like
		/// every other long field in this class.
		/// </summary>
		private long _flags;
		public long flags {
			get { return _flags; }
			set { setFieldIfDifferent(ref _flags, value, "flags"); }
		}
		private string _ocrfont = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		public string ocrfont {
			get { return _ocrfont; }
			set { setFieldIfDifferent(ref _ocrfont, value, "ocrfont"); }
		}
		private string _micrfont = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		public string micrfont {
			get { return _micrfont; }
			set { setFieldIfDifferent(ref _micrfont, value, "micrfont"); }
		}
		private string _contactname = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		public string contactname {
			get { return _contactname; }
			set { setFieldIfDifferent(ref _contactname, value, "contactname"); }
		}
		private string _contactphone = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		public string contactphone {
			get { return _contactphone; }
			set { setFieldIfDifferent(ref _contactphone, value, "contactphone"); }
		}
		private long _onuspocketnum;
		public long onuspocketnum {
			get { return _onuspocketnum; }
			set { setFieldIfDifferent(ref _onuspocketnum, value, "onuspocketnum"); }
		}
		private long _returnfont;
		public long returnfont {
			get { return _returnfont; }
			set { setFieldIfDifferent(ref _returnfont, value, "returnfont"); }
		}
		private string _accountsfile = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		public string accountsfile {
			get { return _accountsfile; }
			set { setFieldIfDifferent(ref _accountsfile, value, "accountsfile"); }
		}
		private long _irdocrfontnum;
		public long irdocrfontnum {
			get { return _irdocrfontnum; }
			set { setFieldIfDifferent(ref _irdocrfontnum, value, "irdocrfontnum"); }
		}
		private long _micrfontnum;
		public long micrfontnum {
			get { return _micrfontnum; }
			set { setFieldIfDifferent(ref _micrfontnum, value, "micrfontnum"); }
		}
		private long _institution;
		public long institution {
			get { return _institution; }
			set { setFieldIfDifferent(ref _institution, value, "institution"); }
		}
		/// <summary>
		/// Computed on first use from the type name, which gives "check21config", the same text
		/// passed as the table name in initTableDef. Renaming the class would change this value but
		/// not the literal in initTableDef.
		/// </summary>
		private static string _tableName;
		public static string TableName {
			get { 
				if (_tableName == null){
					_tableName = typeof(check21config).Name; 
				}
				return _tableName;
			}
		}

		#endregion Properties

		/// <summary>
		/// Registers a delegate rather than mapping immediately; the delegate captures this
		/// instance and binds each backing field by reference to its column, bypassing the property
		/// setters. Fields are listed in the same order as def[0] through def[13] and Columns.All.
		/// </summary>
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			builder.SetMapAction(delegate(IDataObjectMapper objectMapper)
			{
				objectMapper.MapColumn(ref this._institutionname, Columns.INSTITUTIONNAME);
				objectMapper.MapColumn(ref this._institutionaba, Columns.INSTITUTIONABA);
				objectMapper.MapColumn(ref this._truncationaba, Columns.TRUNCATIONABA);
				objectMapper.MapColumn(ref this._flags, Columns.FLAGS);
				objectMapper.MapColumn(ref this._ocrfont, Columns.OCRFONT);
				objectMapper.MapColumn(ref this._micrfont, Columns.MICRFONT);
				objectMapper.MapColumn(ref this._contactname, Columns.CONTACTNAME);
				objectMapper.MapColumn(ref this._contactphone, Columns.CONTACTPHONE);
				objectMapper.MapColumn(ref this._onuspocketnum, Columns.ONUSPOCKETNUM);
				objectMapper.MapColumn(ref this._returnfont, Columns.RETURNFONT);
				objectMapper.MapColumn(ref this._accountsfile, Columns.ACCOUNTSFILE);
				objectMapper.MapColumn(ref this._irdocrfontnum, Columns.IRDOCRFONTNUM);
				objectMapper.MapColumn(ref this._micrfontnum, Columns.MICRFONTNUM);
				objectMapper.MapColumn(ref this._institution, Columns.INSTITUTION);
			});
		}


		/// <summary>
		/// Left empty, consistent with initTableDef, where no column is primary or identity and
		/// every MaxNumKey is zero.
		/// </summary>
		public override void SetMaxnumKey (string dataSourceName)
		{
		}

		/// <summary>
		/// Always false, so key generation for this table stays on the base class's standard path.
		/// </summary>
		public override bool UseNonStandardKeyGeneration
		{
			get
			{
				return false;
			}	
		}

		#region  Columns / Indexes
		/// <summary>
		/// Typed column objects bound to _tableDef: CharColumn pairs with DataType.Char and
		/// IntegerColumn with DataType.Integer in initTableDef, and each name matches one declared
		/// there.
		/// </summary>
		public static class Columns {
			public static readonly CharColumn INSTITUTIONNAME = DatabaseColumn.Create<CharColumn>("institutionname", _tableDef);
			public static readonly CharColumn INSTITUTIONABA = DatabaseColumn.Create<CharColumn>("institutionaba", _tableDef);
			public static readonly CharColumn TRUNCATIONABA = DatabaseColumn.Create<CharColumn>("truncationaba", _tableDef);
			public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
			public static readonly CharColumn OCRFONT = DatabaseColumn.Create<CharColumn>("ocrfont", _tableDef);
			public static readonly CharColumn MICRFONT = DatabaseColumn.Create<CharColumn>("micrfont", _tableDef);
			public static readonly CharColumn CONTACTNAME = DatabaseColumn.Create<CharColumn>("contactname", _tableDef);
			public static readonly CharColumn CONTACTPHONE = DatabaseColumn.Create<CharColumn>("contactphone", _tableDef);
			public static readonly IntegerColumn ONUSPOCKETNUM = DatabaseColumn.Create<IntegerColumn>("onuspocketnum", _tableDef);
			public static readonly IntegerColumn RETURNFONT = DatabaseColumn.Create<IntegerColumn>("returnfont", _tableDef);
			public static readonly CharColumn ACCOUNTSFILE = DatabaseColumn.Create<CharColumn>("accountsfile", _tableDef);
			public static readonly IntegerColumn IRDOCRFONTNUM = DatabaseColumn.Create<IntegerColumn>("irdocrfontnum", _tableDef);
			public static readonly IntegerColumn MICRFONTNUM = DatabaseColumn.Create<IntegerColumn>("micrfontnum", _tableDef);
			public static readonly IntegerColumn INSTITUTION = DatabaseColumn.Create<IntegerColumn>("institution", _tableDef);
			/// <summary>
			/// All lists the fourteen columns in definition order, def[0] through def[13].
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[]{INSTITUTIONNAME, INSTITUTIONABA, TRUNCATIONABA, FLAGS, OCRFONT, MICRFONT, CONTACTNAME, CONTACTPHONE, ONUSPOCKETNUM, RETURNFONT, ACCOUNTSFILE, IRDOCRFONTNUM, MICRFONTNUM, INSTITUTION});
		}
		/// <summary>
		/// Plain string constants for code that needs a column name as text; they repeat the names
		/// used in Columns and initTableDef.
		/// </summary>
		public static class ColumnNames {
			public const string INSTITUTIONNAME = "institutionname";
			public const string INSTITUTIONABA = "institutionaba";
			public const string TRUNCATIONABA = "truncationaba";
			public const string FLAGS = "flags";
			public const string OCRFONT = "ocrfont";
			public const string MICRFONT = "micrfont";
			public const string CONTACTNAME = "contactname";
			public const string CONTACTPHONE = "contactphone";
			public const string ONUSPOCKETNUM = "onuspocketnum";
			public const string RETURNFONT = "returnfont";
			public const string ACCOUNTSFILE = "accountsfile";
			public const string IRDOCRFONTNUM = "irdocrfontnum";
			public const string MICRFONTNUM = "micrfontnum";
			public const string INSTITUTION = "institution";
		}

		/// <summary>
		/// Fills a fourteen-slot array with one definition per column; the array size must equal
		/// the number of filled slots, because an unfilled slot would stay null.
		/// </summary>
		internal static TableDefinition initTableDef()
		{
			var def = new ColumnDefinition[14];
			{
				// Char columns carry a maximum length: 100 here and for the two font names, 10 for
				// both ABA columns and contactphone, 14 for contactname and 255 for accountsfile.
				// Integer columns pass null instead.
				def[0] = new ColumnDefinition("institutionname",DataType.Char, new long?(100L));
				// Property holds the backing field's name, underscore included, rather than the
				// public property's name.
				def[0].Property = "_institutionname";
				// No column in this table is primary or identity, and none has a nonzero
				// MaxNumKey.
				def[0].IsPrimary = false;
				def[0].IsIdentity = false;
				def[0].MaxNumKey = 0;
			}
			{
				def[1] = new ColumnDefinition("institutionaba",DataType.Char, new long?(10L));
				def[1].Property = "_institutionaba";
				def[1].IsPrimary = false;
				def[1].IsIdentity = false;
				def[1].MaxNumKey = 0;
			}
			{
				def[2] = new ColumnDefinition("truncationaba",DataType.Char, new long?(10L));
				def[2].Property = "_truncationaba";
				def[2].IsPrimary = false;
				def[2].IsIdentity = false;
				def[2].MaxNumKey = 0;
			}
			{
				def[3] = new ColumnDefinition("flags",DataType.Integer, null);
				def[3].Property = "_flags";
				def[3].IsPrimary = false;
				def[3].IsIdentity = false;
				def[3].MaxNumKey = 0;
			}
			{
				def[4] = new ColumnDefinition("ocrfont",DataType.Char, new long?(100L));
				def[4].Property = "_ocrfont";
				def[4].IsPrimary = false;
				def[4].IsIdentity = false;
				def[4].MaxNumKey = 0;
			}
			{
				def[5] = new ColumnDefinition("micrfont",DataType.Char, new long?(100L));
				def[5].Property = "_micrfont";
				def[5].IsPrimary = false;
				def[5].IsIdentity = false;
				def[5].MaxNumKey = 0;
			}
			{
				def[6] = new ColumnDefinition("contactname",DataType.Char, new long?(14L));
				def[6].Property = "_contactname";
				def[6].IsPrimary = false;
				def[6].IsIdentity = false;
				def[6].MaxNumKey = 0;
			}
			{
				def[7] = new ColumnDefinition("contactphone",DataType.Char, new long?(10L));
				def[7].Property = "_contactphone";
				def[7].IsPrimary = false;
				def[7].IsIdentity = false;
				def[7].MaxNumKey = 0;
			}
			{
				def[8] = new ColumnDefinition("onuspocketnum",DataType.Integer, null);
				def[8].Property = "_onuspocketnum";
				def[8].IsPrimary = false;
				def[8].IsIdentity = false;
				def[8].MaxNumKey = 0;
			}
			{
				def[9] = new ColumnDefinition("returnfont",DataType.Integer, null);
				def[9].Property = "_returnfont";
				def[9].IsPrimary = false;
				def[9].IsIdentity = false;
				def[9].MaxNumKey = 0;
			}
			{
				def[10] = new ColumnDefinition("accountsfile",DataType.Char, new long?(255L));
				def[10].Property = "_accountsfile";
				def[10].IsPrimary = false;
				def[10].IsIdentity = false;
				def[10].MaxNumKey = 0;
			}
			{
				def[11] = new ColumnDefinition("irdocrfontnum",DataType.Integer, null);
				def[11].Property = "_irdocrfontnum";
				def[11].IsPrimary = false;
				def[11].IsIdentity = false;
				def[11].MaxNumKey = 0;
			}
			{
				def[12] = new ColumnDefinition("micrfontnum",DataType.Integer, null);
				def[12].Property = "_micrfontnum";
				def[12].IsPrimary = false;
				def[12].IsIdentity = false;
				def[12].MaxNumKey = 0;
			}
			{
				def[13] = new ColumnDefinition("institution",DataType.Integer, null);
				def[13].Property = "_institution";
				def[13].IsPrimary = false;
				def[13].IsIdentity = false;
				def[13].MaxNumKey = 0;
			}
			// No indexes are defined, and the table goes in DbSpace.Config, whereas check21data
			// uses DbSpace.Data.
			var defs = new IndexDefinition[0];
			// The trailing "dranerel" argument is passed unchanged to every table definition here; both
			// tables use the same value.
			return new TableDefinition("check21config", def, defs, DbSpace.Config, typeof(check21config), "dranerel");
		}

		#endregion Columns / Indexes
	}
		
}
