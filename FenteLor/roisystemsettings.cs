/*
 * Maps one row of the roisystemsettings table onto an object with 26 long fields and 3 string
 * fields. A single static table definition, built once by initTableDef, describes the 29 columns.
 * Every instance returns it, and the typed Columns objects are created against it.
 * InitializeColumns gives the DataObject base a map action that binds each private field by
 * reference to its column, so the base class can fill and read the fields. Property setters pass
 * writes to the inherited setFieldIfDifferent helper. The table declares no primary key, identity
 * column or index, and the key-generation override does nothing.
 */
using System;
using System.Collections.Generic;
using Meldanix.Data;

namespace FenteLor {
	[Serializable]
	public sealed class roisystemsettings : DataObject {
		/// <summary>
		/// The long fields start at 0 on a new instance and keep that value until the mapper fills
		/// them from a row or a setter changes them.
		/// </summary>
		private long					_costperpage;
		private long					_freepatientpages;
		private long					_patientidmethod;
		private long					_printflags;
		private long					_printbeginsource;
		private long					_printendsource;
		private long					_filetypeflags;
		private long					_billingflags;
		private long					_billitemtypenum;
		private long					_billrequestorkt;
		private long					_billpatientkt;
		private long					_billtotalamountkt;
		private long					_billrequestkt;
		private long					_shipoverlaynum;
		private long					_itemtypenamekt;
		private long					_flags;
		private long					_billformatnum;
		private long					_coverformatnum;
		private long					_inventoryfmtnum;
		private long					_billrequestdatekt;
		private long					_printitemtypenum;
		private long					_tocoverlay;
		private long					_roirequestnumkt;
		private long					_wcalnum;
		/// <summary>
		/// The three string fields start at the shared default string constant from Common.Default,
		/// not at null, so an unmapped instance never holds null in them.
		/// </summary>
		private string					_roipatientidtitle			= Common.Default.ONBASE_DEFAULT_STRING;
		private long					_rejectitemtypenum;
		private long					_rejectrequestkt;
		private string					_phonemask					= Common.Default.ONBASE_DEFAULT_STRING;
		private string					_staticstring				= Common.Default.ONBASE_DEFAULT_STRING;
		/// <summary>
		/// initTableDef runs once, when the type is initialized, so every instance and every entry
		/// of the nested Columns class shares the same definition object.
		/// </summary>
		[NonSerialized]
		private static TableDefinition	_tableDef					= initTableDef();
		/// <summary>
		/// Holds the table name once TableName has worked it out; it stays null until that property
		/// is first read.
		/// </summary>
		private static string			_tableName;

		/// <summary>
		/// Returns the shared static definition, so every instance reports the same 29 columns and
		/// the same table name.
		/// </summary>
		protected internal override TableDefinition GetTableDefinition() {
			return _tableDef;
		}

		/// <summary>
		/// Each property follows the same pattern: the getter returns the backing field and the
		/// setter passes the field by reference, the new value and the property's name to the
		/// inherited setFieldIfDifferent helper. Any change tracking therefore lives in DataObject.
		/// </summary>
		public long costperpage {
			get { return _costperpage; }
			set { setFieldIfDifferent(ref _costperpage, value, nameof(costperpage)); }
		}

		public long freepatientpages {
			get { return _freepatientpages; }
			set { setFieldIfDifferent(ref _freepatientpages, value, nameof(freepatientpages)); }
		}

		public long patientidmethod {
			get { return _patientidmethod; }
			set { setFieldIfDifferent(ref _patientidmethod, value, nameof(patientidmethod)); }
		}

		public long printflags {
			get { return _printflags; }
			set { setFieldIfDifferent(ref _printflags, value, nameof(printflags)); }
		}

		public long printbeginsource {
			get { return _printbeginsource; }
			set { setFieldIfDifferent(ref _printbeginsource, value, nameof(printbeginsource)); }
		}

		public long printendsource {
			get { return _printendsource; }
			set { setFieldIfDifferent(ref _printendsource, value, nameof(printendsource)); }
		}

		public long filetypeflags {
			get { return _filetypeflags; }
			set { setFieldIfDifferent(ref _filetypeflags, value, nameof(filetypeflags)); }
		}

		public long billingflags {
			get { return _billingflags; }
			set { setFieldIfDifferent(ref _billingflags, value, nameof(billingflags)); }
		}

		public long billitemtypenum {
			get { return _billitemtypenum; }
			set { setFieldIfDifferent(ref _billitemtypenum, value, nameof(billitemtypenum)); }
		}

		public long billrequestorkt {
			get { return _billrequestorkt; }
			set { setFieldIfDifferent(ref _billrequestorkt, value, nameof(billrequestorkt)); }
		}

		public long billpatientkt {
			get { return _billpatientkt; }
			set { setFieldIfDifferent(ref _billpatientkt, value, nameof(billpatientkt)); }
		}

		public long billtotalamountkt {
			get { return _billtotalamountkt; }
			set { setFieldIfDifferent(ref _billtotalamountkt, value, nameof(billtotalamountkt)); }
		}

		public long billrequestkt {
			get { return _billrequestkt; }
			set { setFieldIfDifferent(ref _billrequestkt, value, nameof(billrequestkt)); }
		}

		public long shipoverlaynum {
			get { return _shipoverlaynum; }
			set { setFieldIfDifferent(ref _shipoverlaynum, value, nameof(shipoverlaynum)); }
		}

		public long itemtypenamekt {
			get { return _itemtypenamekt; }
			set { setFieldIfDifferent(ref _itemtypenamekt, value, nameof(itemtypenamekt)); }
		}

		public long flags {
			get { return _flags; }
			set { setFieldIfDifferent(ref _flags, value, nameof(flags)); }
		}

		public long billformatnum {
			get { return _billformatnum; }
			set { setFieldIfDifferent(ref _billformatnum, value, nameof(billformatnum)); }
		}

		public long coverformatnum {
			get { return _coverformatnum; }
			set { setFieldIfDifferent(ref _coverformatnum, value, nameof(coverformatnum)); }
		}

		public long inventoryfmtnum {
			get { return _inventoryfmtnum; }
			set { setFieldIfDifferent(ref _inventoryfmtnum, value, nameof(inventoryfmtnum)); }
		}

		public long billrequestdatekt {
			get { return _billrequestdatekt; }
			set { setFieldIfDifferent(ref _billrequestdatekt, value, nameof(billrequestdatekt)); }
		}

		public long printitemtypenum {
			get { return _printitemtypenum; }
			set { setFieldIfDifferent(ref _printitemtypenum, value, nameof(printitemtypenum)); }
		}

		public long tocoverlay {
			get { return _tocoverlay; }
			set { setFieldIfDifferent(ref _tocoverlay, value, nameof(tocoverlay)); }
		}

		public long roirequestnumkt {
			get { return _roirequestnumkt; }
			set { setFieldIfDifferent(ref _roirequestnumkt, value, nameof(roirequestnumkt)); }
		}

		public long wcalnum {
			get { return _wcalnum; }
			set { setFieldIfDifferent(ref _wcalnum, value, nameof(wcalnum)); }
		}

		/// <summary>
		/// The setter does not check length, although initTableDef declares this column as CHAR of
		/// 100. Any limit on longer values is left to the data layer.
		/// </summary>
		public string roipatientidtitle {
			get { return _roipatientidtitle; }
			set { setFieldIfDifferent(ref _roipatientidtitle, value, nameof(roipatientidtitle)); }
		}

		public long rejectitemtypenum {
			get { return _rejectitemtypenum; }
			set { setFieldIfDifferent(ref _rejectitemtypenum, value, nameof(rejectitemtypenum)); }
		}

		public long rejectrequestkt {
			get { return _rejectrequestkt; }
			set { setFieldIfDifferent(ref _rejectrequestkt, value, nameof(rejectrequestkt)); }
		}

		/// <summary>
		/// The column behind this property is declared as CHAR of 51 in initTableDef. The setter
		/// itself places no limit on the string.
		/// </summary>
		public string phonemask {
			get { return _phonemask; }
			set { setFieldIfDifferent(ref _phonemask, value, nameof(phonemask)); }
		}

		/// <summary>
		/// The column behind this property is declared as CHAR of 151 in initTableDef. As with the
		/// other strings, the setter does no length check.
		/// </summary>
		public string staticstring {
			get { return _staticstring; }
			set { setFieldIfDifferent(ref _staticstring, value, nameof(staticstring)); }
		}

		/// <summary>
		/// Holds one typed column object per database column, each made by name against _tableDef.
		/// Each name string must match a ColumnDefinition name in initTableDef. Reading _tableDef
		/// from these initializers makes sure the outer type is initialized first, so the
		/// definition exists when the columns are created.
		/// </summary>
		public static class Columns {
			public static readonly IntegerColumn COSTPERPAGE						= DatabaseColumn.Create<IntegerColumn>("costperpage", _tableDef);
			public static readonly IntegerColumn FREEPATIENTPAGES					= DatabaseColumn.Create<IntegerColumn>("freepatientpages", _tableDef);
			public static readonly IntegerColumn PATIENTIDMETHOD					= DatabaseColumn.Create<IntegerColumn>("patientidmethod", _tableDef);
			public static readonly IntegerColumn PRINTFLAGS							= DatabaseColumn.Create<IntegerColumn>("printflags", _tableDef);
			public static readonly IntegerColumn PRINTBEGINSOURCE					= DatabaseColumn.Create<IntegerColumn>("printbeginsource", _tableDef);
			public static readonly IntegerColumn PRINTENDSOURCE						= DatabaseColumn.Create<IntegerColumn>("printendsource", _tableDef);
			public static readonly IntegerColumn FILETYPEFLAGS						= DatabaseColumn.Create<IntegerColumn>("filetypeflags", _tableDef);
			public static readonly IntegerColumn BILLINGFLAGS						= DatabaseColumn.Create<IntegerColumn>("billingflags", _tableDef);
			public static readonly IntegerColumn BILLITEMTYPENUM					= DatabaseColumn.Create<IntegerColumn>("billitemtypenum", _tableDef);
			public static readonly IntegerColumn BILLREQUESTORKT					= DatabaseColumn.Create<IntegerColumn>("billrequestorkt", _tableDef);
			public static readonly IntegerColumn BILLPATIENTKT						= DatabaseColumn.Create<IntegerColumn>("billpatientkt", _tableDef);
			public static readonly IntegerColumn BILLTOTALAMOUNTKT					= DatabaseColumn.Create<IntegerColumn>("billtotalamountkt", _tableDef);
			public static readonly IntegerColumn BILLREQUESTKT						= DatabaseColumn.Create<IntegerColumn>("billrequestkt", _tableDef);
			public static readonly IntegerColumn SHIPOVERLAYNUM						= DatabaseColumn.Create<IntegerColumn>("shipoverlaynum", _tableDef);
			public static readonly IntegerColumn ITEMTYPENAMEKT						= DatabaseColumn.Create<IntegerColumn>("itemtypenamekt", _tableDef);
			public static readonly IntegerColumn FLAGS								= DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
			public static readonly IntegerColumn BILLFORMATNUM						= DatabaseColumn.Create<IntegerColumn>("billformatnum", _tableDef);
			public static readonly IntegerColumn COVERFORMATNUM						= DatabaseColumn.Create<IntegerColumn>("coverformatnum", _tableDef);
			public static readonly IntegerColumn INVENTORYFMTNUM					= DatabaseColumn.Create<IntegerColumn>("inventoryfmtnum", _tableDef);
			public static readonly IntegerColumn BILLREQUESTDATEKT					= DatabaseColumn.Create<IntegerColumn>("billrequestdatekt", _tableDef);
			public static readonly IntegerColumn PRINTITEMTYPENUM					= DatabaseColumn.Create<IntegerColumn>("printitemtypenum", _tableDef);
			public static readonly IntegerColumn TOCOVERLAY							= DatabaseColumn.Create<IntegerColumn>("tocoverlay", _tableDef);
			public static readonly IntegerColumn ROIREQUESTNUMKT					= DatabaseColumn.Create<IntegerColumn>("roirequestnumkt", _tableDef);
			public static readonly IntegerColumn WCALNUM							= DatabaseColumn.Create<IntegerColumn>("wcalnum", _tableDef);
			/// <summary>
			/// The three text columns use CharColumn and the rest use IntegerColumn, matching the
			/// DataType.CHAR and DataType.INTEGER choices in initTableDef.
			/// </summary>
			public static readonly CharColumn ROIPATIENTIDTITLE						= DatabaseColumn.Create<CharColumn>("roipatientidtitle", _tableDef);
			public static readonly IntegerColumn REJECTITEMTYPENUM					= DatabaseColumn.Create<IntegerColumn>("rejectitemtypenum", _tableDef);
			public static readonly IntegerColumn REJECTREQUESTKT					= DatabaseColumn.Create<IntegerColumn>("rejectrequestkt", _tableDef);
			public static readonly CharColumn PHONEMASK								= DatabaseColumn.Create<CharColumn>("phonemask", _tableDef);
			public static readonly CharColumn STATICSTRING							= DatabaseColumn.Create<CharColumn>("staticstring", _tableDef);

			/// <summary>
			/// Lists all 29 columns in the same order as the columnDefs array and the map action.
			/// The cast to IEnumerable&lt;DatabaseColumn&gt; selects that overload of
			/// DatabaseColumn.Create.
			/// </summary>
			public static readonly AllColumns All									= DatabaseColumn.Create((IEnumerable<DatabaseColumn>)new DatabaseColumn[] {
				COSTPERPAGE,
				FREEPATIENTPAGES,
				PATIENTIDMETHOD,
				PRINTFLAGS,
				PRINTBEGINSOURCE,
				PRINTENDSOURCE,
				FILETYPEFLAGS,
				BILLINGFLAGS,
				BILLITEMTYPENUM,
				BILLREQUESTORKT,
				BILLPATIENTKT,
				BILLTOTALAMOUNTKT,
				BILLREQUESTKT,
				SHIPOVERLAYNUM,
				ITEMTYPENAMEKT,
				FLAGS,
				BILLFORMATNUM,
				COVERFORMATNUM,
				INVENTORYFMTNUM,
				BILLREQUESTDATEKT,
				PRINTITEMTYPENUM,
				TOCOVERLAY,
				ROIREQUESTNUMKT,
				WCALNUM,
				ROIPATIENTIDTITLE,
				REJECTITEMTYPENUM,
				REJECTREQUESTKT,
				PHONEMASK,
				STATICSTRING
			});
		}

		/// <summary>
		/// Plain string constants are compiled into the code that uses them. Each value repeats the
		/// column name used in Columns and initTableDef, so a rename must change all three places.
		/// </summary>
		public static class ColumnNames {
			public const string COSTPERPAGE							= "costperpage";
			public const string FREEPATIENTPAGES						= "freepatientpages";
			public const string PATIENTIDMETHOD						= "patientidmethod";
			public const string PRINTFLAGS							= "printflags";
			public const string PRINTBEGINSOURCE						= "printbeginsource";
			public const string PRINTENDSOURCE						= "printendsource";
			public const string FILETYPEFLAGS						= "filetypeflags";
			public const string BILLINGFLAGS							= "billingflags";
			public const string BILLITEMTYPENUM						= "billitemtypenum";
			public const string BILLREQUESTORKT						= "billrequestorkt";
			public const string BILLPATIENTKT							= "billpatientkt";
			public const string BILLTOTALAMOUNTKT						= "billtotalamountkt";
			public const string BILLREQUESTKT							= "billrequestkt";
			public const string SHIPOVERLAYNUM						= "shipoverlaynum";
			public const string ITEMTYPENAMEKT						= "itemtypenamekt";
			public const string FLAGS								= "flags";
			public const string BILLFORMATNUM							= "billformatnum";
			public const string COVERFORMATNUM						= "coverformatnum";
			public const string INVENTORYFMTNUM						= "inventoryfmtnum";
			public const string BILLREQUESTDATEKT						= "billrequestdatekt";
			public const string PRINTITEMTYPENUM						= "printitemtypenum";
			public const string TOCOVERLAY							= "tocoverlay";
			public const string ROIREQUESTNUMKT						= "roirequestnumkt";
			public const string WCALNUM								= "wcalnum";
			public const string ROIPATIENTIDTITLE						= "roipatientidtitle";
			public const string REJECTITEMTYPENUM						= "rejectitemtypenum";
			public const string REJECTREQUESTKT						= "rejectrequestkt";
			public const string PHONEMASK							= "phonemask";
			public const string STATICSTRING							= "staticstring";
		}

		/// <summary>
		/// Built lazily from the class's own type name, which gives "roisystemsettings", the same
		/// name that initTableDef passes to TableDefinition. Renaming the class would change this
		/// value but not the one in initTableDef.
		/// </summary>
		public static string TableName {
			get {
				// On first read the cache is empty. Later reads return the stored string without
				// calling typeof again.
				if( (null == _tableName) ) {
					_tableName						= typeof( roisystemsettings ).Name;
				}
				return _tableName;
			}
		}


		/// <summary>
		/// Registers one map action instead of mapping at once. The lambda captures this instance,
		/// so each MapColumn call binds the real private field by reference to the column object of
		/// the same name, whenever the base class runs it.
		/// </summary>
		protected override void InitializeColumns( DatabaseColumnBuilder builder ) {
			builder.SetMapAction(objectMapper => {
				// The mapping order follows the field declarations, the Columns list and the
				// columnDefs indexes. A new column needs a field, a property, a Columns entry, a
				// ColumnNames constant, a columnDefs slot and a line here.
				objectMapper.MapColumn(ref this._costperpage, Columns.COSTPERPAGE);
				objectMapper.MapColumn(ref this._freepatientpages, Columns.FREEPATIENTPAGES);
				objectMapper.MapColumn(ref this._patientidmethod, Columns.PATIENTIDMETHOD);
				objectMapper.MapColumn(ref this._printflags, Columns.PRINTFLAGS);
				objectMapper.MapColumn(ref this._printbeginsource, Columns.PRINTBEGINSOURCE);
				objectMapper.MapColumn(ref this._printendsource, Columns.PRINTENDSOURCE);
				objectMapper.MapColumn(ref this._filetypeflags, Columns.FILETYPEFLAGS);
				objectMapper.MapColumn(ref this._billingflags, Columns.BILLINGFLAGS);
				objectMapper.MapColumn(ref this._billitemtypenum, Columns.BILLITEMTYPENUM);
				objectMapper.MapColumn(ref this._billrequestorkt, Columns.BILLREQUESTORKT);
				objectMapper.MapColumn(ref this._billpatientkt, Columns.BILLPATIENTKT);
				objectMapper.MapColumn(ref this._billtotalamountkt, Columns.BILLTOTALAMOUNTKT);
				objectMapper.MapColumn(ref this._billrequestkt, Columns.BILLREQUESTKT);
				objectMapper.MapColumn(ref this._shipoverlaynum, Columns.SHIPOVERLAYNUM);
				objectMapper.MapColumn(ref this._itemtypenamekt, Columns.ITEMTYPENAMEKT);
				objectMapper.MapColumn(ref this._flags, Columns.FLAGS);
				objectMapper.MapColumn(ref this._billformatnum, Columns.BILLFORMATNUM);
				objectMapper.MapColumn(ref this._coverformatnum, Columns.COVERFORMATNUM);
				objectMapper.MapColumn(ref this._inventoryfmtnum, Columns.INVENTORYFMTNUM);
				objectMapper.MapColumn(ref this._billrequestdatekt, Columns.BILLREQUESTDATEKT);
				objectMapper.MapColumn(ref this._printitemtypenum, Columns.PRINTITEMTYPENUM);
				objectMapper.MapColumn(ref this._tocoverlay, Columns.TOCOVERLAY);
				objectMapper.MapColumn(ref this._roirequestnumkt, Columns.ROIREQUESTNUMKT);
				objectMapper.MapColumn(ref this._wcalnum, Columns.WCALNUM);
				// The string fields are mapped with the same MapColumn call as the long fields;
				// the column type passed in, here a CharColumn, differs.
				objectMapper.MapColumn(ref this._roipatientidtitle, Columns.ROIPATIENTIDTITLE);
				objectMapper.MapColumn(ref this._rejectitemtypenum, Columns.REJECTITEMTYPENUM);
				objectMapper.MapColumn(ref this._rejectrequestkt, Columns.REJECTREQUESTKT);
				objectMapper.MapColumn(ref this._phonemask, Columns.PHONEMASK);
				objectMapper.MapColumn(ref this._staticstring, Columns.STATICSTRING);
			});
		}

		/// <summary>
		/// Has an empty body, so asking this table to set a maximum-number key does nothing. This
		/// agrees with MaxNumKey being 0 and IsPrimary false on every column.
		/// </summary>
		public override void SetMaxnumKey( string dataSourceName ) {
		}

		/// <summary>
		/// Returns false in every case, so the base class is told this table uses the standard
		/// key-generation path.
		/// </summary>
		public override bool UseNonStandardKeyGeneration {
			get {
				return false;
			}
		}

		#region default constructor
		/// <summary>
		/// Only calls the base constructor. Field values come from the initializers above until
		/// mapping or setters change them.
		/// </summary>
		public roisystemsettings() : base() {}
		#endregion
		#region TableDefinition Initialization
		/// <summary>
		/// Builds the column list that _tableDef holds. It runs during static initialization, so it
		/// must not read Columns, which itself depends on _tableDef.
		/// </summary>
		internal static TableDefinition initTableDef() {
			// The size must equal the number of entries filled below, 29, indexed 0 to 28. A slot
			// left unfilled would stay null.
			ColumnDefinition[] columnDefs = new ColumnDefinition[29];

			// Each entry gives the column name and data type, names the backing field in Property,
			// and marks the column as neither primary nor identity, with a MaxNumKey of 0.
			columnDefs[0] = new ColumnDefinition( "costperpage", DataType.INTEGER );
			// The Property string spells the private field's name exactly. A field rename must be
			// repeated here.
			columnDefs[0].Property = "_costperpage";
			columnDefs[0].IsPrimary = false;
			columnDefs[0].IsIdentity = false;
			columnDefs[0].MaxNumKey = 0;

			columnDefs[1] = new ColumnDefinition( "freepatientpages", DataType.INTEGER );
			columnDefs[1].Property = "_freepatientpages";
			columnDefs[1].IsPrimary = false;
			columnDefs[1].IsIdentity = false;
			columnDefs[1].MaxNumKey = 0;

			columnDefs[2] = new ColumnDefinition( "patientidmethod", DataType.INTEGER );
			columnDefs[2].Property = "_patientidmethod";
			columnDefs[2].IsPrimary = false;
			columnDefs[2].IsIdentity = false;
			columnDefs[2].MaxNumKey = 0;

			columnDefs[3] = new ColumnDefinition( "printflags", DataType.INTEGER );
			columnDefs[3].Property = "_printflags";
			columnDefs[3].IsPrimary = false;
			columnDefs[3].IsIdentity = false;
			columnDefs[3].MaxNumKey = 0;

			columnDefs[4] = new ColumnDefinition( "printbeginsource", DataType.INTEGER );
			columnDefs[4].Property = "_printbeginsource";
			columnDefs[4].IsPrimary = false;
			columnDefs[4].IsIdentity = false;
			columnDefs[4].MaxNumKey = 0;

			columnDefs[5] = new ColumnDefinition( "printendsource", DataType.INTEGER );
			columnDefs[5].Property = "_printendsource";
			columnDefs[5].IsPrimary = false;
			columnDefs[5].IsIdentity = false;
			columnDefs[5].MaxNumKey = 0;

			columnDefs[6] = new ColumnDefinition( "filetypeflags", DataType.INTEGER );
			columnDefs[6].Property = "_filetypeflags";
			columnDefs[6].IsPrimary = false;
			columnDefs[6].IsIdentity = false;
			columnDefs[6].MaxNumKey = 0;

			columnDefs[7] = new ColumnDefinition( "billingflags", DataType.INTEGER );
			columnDefs[7].Property = "_billingflags";
			columnDefs[7].IsPrimary = false;
			columnDefs[7].IsIdentity = false;
			columnDefs[7].MaxNumKey = 0;

			columnDefs[8] = new ColumnDefinition( "billitemtypenum", DataType.INTEGER );
			columnDefs[8].Property = "_billitemtypenum";
			columnDefs[8].IsPrimary = false;
			columnDefs[8].IsIdentity = false;
			columnDefs[8].MaxNumKey = 0;

			columnDefs[9] = new ColumnDefinition( "billrequestorkt", DataType.INTEGER );
			columnDefs[9].Property = "_billrequestorkt";
			columnDefs[9].IsPrimary = false;
			columnDefs[9].IsIdentity = false;
			columnDefs[9].MaxNumKey = 0;

			columnDefs[10] = new ColumnDefinition( "billpatientkt", DataType.INTEGER );
			columnDefs[10].Property = "_billpatientkt";
			columnDefs[10].IsPrimary = false;
			columnDefs[10].IsIdentity = false;
			columnDefs[10].MaxNumKey = 0;

			columnDefs[11] = new ColumnDefinition( "billtotalamountkt", DataType.INTEGER );
			columnDefs[11].Property = "_billtotalamountkt";
			columnDefs[11].IsPrimary = false;
			columnDefs[11].IsIdentity = false;
			columnDefs[11].MaxNumKey = 0;

			columnDefs[12] = new ColumnDefinition( "billrequestkt", DataType.INTEGER );
			columnDefs[12].Property = "_billrequestkt";
			columnDefs[12].IsPrimary = false;
			columnDefs[12].IsIdentity = false;
			columnDefs[12].MaxNumKey = 0;

			columnDefs[13] = new ColumnDefinition( "shipoverlaynum", DataType.INTEGER );
			columnDefs[13].Property = "_shipoverlaynum";
			columnDefs[13].IsPrimary = false;
			columnDefs[13].IsIdentity = false;
			columnDefs[13].MaxNumKey = 0;

			columnDefs[14] = new ColumnDefinition( "itemtypenamekt", DataType.INTEGER );
			columnDefs[14].Property = "_itemtypenamekt";
			columnDefs[14].IsPrimary = false;
			columnDefs[14].IsIdentity = false;
			columnDefs[14].MaxNumKey = 0;

			// Declared as an integer like the other columns, so any meaning of its bits is not
			// described here.
			columnDefs[15] = new ColumnDefinition( "flags", DataType.INTEGER );
			columnDefs[15].Property = "_flags";
			columnDefs[15].IsPrimary = false;
			columnDefs[15].IsIdentity = false;
			columnDefs[15].MaxNumKey = 0;

			columnDefs[16] = new ColumnDefinition( "billformatnum", DataType.INTEGER );
			columnDefs[16].Property = "_billformatnum";
			columnDefs[16].IsPrimary = false;
			columnDefs[16].IsIdentity = false;
			columnDefs[16].MaxNumKey = 0;

			columnDefs[17] = new ColumnDefinition( "coverformatnum", DataType.INTEGER );
			columnDefs[17].Property = "_coverformatnum";
			columnDefs[17].IsPrimary = false;
			columnDefs[17].IsIdentity = false;
			columnDefs[17].MaxNumKey = 0;

			columnDefs[18] = new ColumnDefinition( "inventoryfmtnum", DataType.INTEGER );
			columnDefs[18].Property = "_inventoryfmtnum";
			columnDefs[18].IsPrimary = false;
			columnDefs[18].IsIdentity = false;
			columnDefs[18].MaxNumKey = 0;

			columnDefs[19] = new ColumnDefinition( "billrequestdatekt", DataType.INTEGER );
			columnDefs[19].Property = "_billrequestdatekt";
			columnDefs[19].IsPrimary = false;
			columnDefs[19].IsIdentity = false;
			columnDefs[19].MaxNumKey = 0;

			columnDefs[20] = new ColumnDefinition( "printitemtypenum", DataType.INTEGER );
			columnDefs[20].Property = "_printitemtypenum";
			columnDefs[20].IsPrimary = false;
			columnDefs[20].IsIdentity = false;
			columnDefs[20].MaxNumKey = 0;

			columnDefs[21] = new ColumnDefinition( "tocoverlay", DataType.INTEGER );
			columnDefs[21].Property = "_tocoverlay";
			columnDefs[21].IsPrimary = false;
			columnDefs[21].IsIdentity = false;
			columnDefs[21].MaxNumKey = 0;

			columnDefs[22] = new ColumnDefinition( "roirequestnumkt", DataType.INTEGER );
			columnDefs[22].Property = "_roirequestnumkt";
			columnDefs[22].IsPrimary = false;
			columnDefs[22].IsIdentity = false;
			columnDefs[22].MaxNumKey = 0;

			columnDefs[23] = new ColumnDefinition( "wcalnum", DataType.INTEGER );
			columnDefs[23].Property = "_wcalnum";
			columnDefs[23].IsPrimary = false;
			columnDefs[23].IsIdentity = false;
			columnDefs[23].MaxNumKey = 0;

			// The first of three CHAR columns. It is the only kind of entry that passes a third
			// constructor argument, here a length of 100.
			columnDefs[24] = new ColumnDefinition( "roipatientidtitle", DataType.CHAR, 100 );
			columnDefs[24].Property = "_roipatientidtitle";
			columnDefs[24].IsPrimary = false;
			columnDefs[24].IsIdentity = false;
			columnDefs[24].MaxNumKey = 0;

			columnDefs[25] = new ColumnDefinition( "rejectitemtypenum", DataType.INTEGER );
			columnDefs[25].Property = "_rejectitemtypenum";
			columnDefs[25].IsPrimary = false;
			columnDefs[25].IsIdentity = false;
			columnDefs[25].MaxNumKey = 0;

			columnDefs[26] = new ColumnDefinition( "rejectrequestkt", DataType.INTEGER );
			columnDefs[26].Property = "_rejectrequestkt";
			columnDefs[26].IsPrimary = false;
			columnDefs[26].IsIdentity = false;
			columnDefs[26].MaxNumKey = 0;

			// Declared with length 51, which is the size the data layer is told to expect for this
			// text.
			columnDefs[27] = new ColumnDefinition( "phonemask", DataType.CHAR, 51 );
			columnDefs[27].Property = "_phonemask";
			columnDefs[27].IsPrimary = false;
			columnDefs[27].IsIdentity = false;
			columnDefs[27].MaxNumKey = 0;

			// Declared with length 151. It is the last slot, index 28, which fills the array of
			// 29.
			columnDefs[28] = new ColumnDefinition( "staticstring", DataType.CHAR, 151 );
			columnDefs[28].Property = "_staticstring";
			columnDefs[28].IsPrimary = false;
			columnDefs[28].IsIdentity = false;
			columnDefs[28].MaxNumKey = 0;


			// Wraps the columns in a TableDefinition. It passes the table name, an empty index
			// array (so no indexes are defined), the default DbSpace, this class's type, and the
			// string "dranerel" as the last argument.
			return new TableDefinition( "roisystemsettings", columnDefs, new IndexDefinition[0], Meldanix.Data.DbSpace.DEFAULT, typeof( roisystemsettings ), "dranerel" );
		}
		#endregion
	}
}
