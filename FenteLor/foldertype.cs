using Meldanix.Data;
using System;
namespace FenteLor
{
	/// <summary>
	/// Maps one row of the foldertype configuration table. Every setter goes through
	/// setFieldIfDifferent with the matching ColumnNames constant, so assigning a value equal to
	/// the current one does not record a change.
	/// </summary>
	[Serializable]
	public sealed class foldertype : Meldanix.Data.DataObject 
	{
			
		private long _foldertypenum;
		/// <summary>
		/// String columns start from the shared default string rather than null, so a new record
		/// that never sets them still has a value for each char column.
		/// </summary>
		private string _foldertypename = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		private long _prntfoldertypenum;
		private long _subfolders;
		private string _autonamestring = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		private long _foldertypeflags;
		private long _bitmapnum;
		private long _iconnum;
		private long _keysettablenum;
		private long _keygrouptablenum;
		private long _ordercolumn;
		private long _foldercolor;
		private string _reservename = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		private string _newtemplate = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		private long _templatenum;
		private long _intervalflags;
		private long _folderorder;
		private long _seqnum;
		private long _flags2;
		private long _cqnum;
		private long _mincharspopup;
		private long _noteorder;
		
		/// <summary>
		/// The table definition is static and shared by every instance, so it is kept out of
		/// serialized state and rebuilt when the type loads.
		/// </summary>
		[NonSerialized]
		private static Meldanix.Data.TableDefinition _tableDef = initTableDef();

		/// <summary>
		/// Hands the base class the shared static definition, so every instance reports the same
		/// columns and indexes.
		/// </summary>
		protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}

		/// <summary>
		/// foldertypenum Property
		/// </summary>
		public long foldertypenum
		{
			get
			{
				return _foldertypenum;
			}
			set
			{
				// foldertypenum is the primary key and the id that SetMaxnumKey fills in when it
				// is 0, so setting it to a nonzero value before saving stops a new id being
				// generated.
				setFieldIfDifferent(ref _foldertypenum, value, ColumnNames.FOLDERTYPENUM);
			}
		} // public long foldertypenum

		/// <summary>
		/// foldertypename Property
		/// Max Length of 61 Bytes
		/// </summary>
		public string foldertypename
		{
			get
			{
				return _foldertypename;
			}
			set
			{
				// The column holds at most 61 characters as declared in the table definition;
				// nothing here trims or checks longer values.
				setFieldIfDifferent(ref _foldertypename, value, ColumnNames.FOLDERTYPENAME);
			}
		} // public string foldertypename

		/// <summary>
		/// prntfoldertypenum Property
		/// </summary>
		public long prntfoldertypenum
		{
			get
			{
				return _prntfoldertypenum;
			}
			set
			{
				setFieldIfDifferent(ref _prntfoldertypenum, value, ColumnNames.PRNTFOLDERTYPENUM);
			}
		} // public long prntfoldertypenum

		/// <summary>
		/// subfolders Property
		/// </summary>
		public long subfolders
		{
			get
			{
				return _subfolders;
			}
			set
			{
				setFieldIfDifferent(ref _subfolders, value, ColumnNames.SUBFOLDERS);
			}
		} // public long subfolders

		/// <summary>
		/// autonamestring Property
		/// Max Length of 150 Bytes
		/// </summary>
		public string autonamestring
		{
			get
			{
				return _autonamestring;
			}
			set
			{
				// Declared as a 150 character column in initTableDef; the setter does not enforce
				// the length.
				setFieldIfDifferent(ref _autonamestring, value, ColumnNames.AUTONAMESTRING);
			}
		} // public string autonamestring

		/// <summary>
		/// foldertypeflags Property
		/// </summary>
		public long foldertypeflags
		{
			get
			{
				return _foldertypeflags;
			}
			set
			{
				setFieldIfDifferent(ref _foldertypeflags, value, ColumnNames.FOLDERTYPEFLAGS);
			}
		} // public long foldertypeflags

		/// <summary>
		/// bitmapnum Property
		/// </summary>
		public long bitmapnum
		{
			get
			{
				return _bitmapnum;
			}
			set
			{
				setFieldIfDifferent(ref _bitmapnum, value, ColumnNames.BITMAPNUM);
			}
		} // public long bitmapnum

		/// <summary>
		/// iconnum Property
		/// </summary>
		public long iconnum
		{
			get
			{
				return _iconnum;
			}
			set
			{
				setFieldIfDifferent(ref _iconnum, value, ColumnNames.ICONNUM);
			}
		} // public long iconnum

		/// <summary>
		/// keysettablenum Property
		/// </summary>
		public long keysettablenum
		{
			get
			{
				return _keysettablenum;
			}
			set
			{
				setFieldIfDifferent(ref _keysettablenum, value, ColumnNames.KEYSETTABLENUM);
			}
		} // public long keysettablenum

		/// <summary>
		/// keygrouptablenum Property
		/// </summary>
		public long keygrouptablenum
		{
			get
			{
				return _keygrouptablenum;
			}
			set
			{
				setFieldIfDifferent(ref _keygrouptablenum, value, ColumnNames.KEYGROUPTABLENUM);
			}
		} // public long keygrouptablenum

		/// <summary>
		/// ordercolumn Property
		/// </summary>
		public long ordercolumn
		{
			get
			{
				return _ordercolumn;
			}
			set
			{
				setFieldIfDifferent(ref _ordercolumn, value, ColumnNames.ORDERCOLUMN);
			}
		} // public long ordercolumn

		/// <summary>
		/// foldercolor Property
		/// </summary>
		public long foldercolor
		{
			get
			{
				return _foldercolor;
			}
			set
			{
				setFieldIfDifferent(ref _foldercolor, value, ColumnNames.FOLDERCOLOR);
			}
		} // public long foldercolor

		/// <summary>
		/// reservename Property
		/// Max Length of 150 Bytes
		/// </summary>
		public string reservename
		{
			get
			{
				return _reservename;
			}
			set
			{
				setFieldIfDifferent(ref _reservename, value, ColumnNames.RESERVENAME);
			}
		} // public string reservename

		/// <summary>
		/// newtemplate Property
		/// Max Length of 20 Bytes
		/// </summary>
		public string newtemplate
		{
			get
			{
				return _newtemplate;
			}
			set
			{
				// Declared as a 20 character column, the shortest string field in this table; the
				// setter does not enforce it.
				setFieldIfDifferent(ref _newtemplate, value, ColumnNames.NEWTEMPLATE);
			}
		} // public string newtemplate

		/// <summary>
		/// templatenum Property
		/// </summary>
		public long templatenum
		{
			get
			{
				return _templatenum;
			}
			set
			{
				setFieldIfDifferent(ref _templatenum, value, ColumnNames.TEMPLATENUM);
			}
		} // public long templatenum

		/// <summary>
		/// intervalflags Property
		/// </summary>
		public long intervalflags
		{
			get
			{
				return _intervalflags;
			}
			set
			{
				setFieldIfDifferent(ref _intervalflags, value, ColumnNames.INTERVALFLAGS);
			}
		} // public long intervalflags

		/// <summary>
		/// folderorder Property
		/// </summary>
		public long folderorder
		{
			get
			{
				return _folderorder;
			}
			set
			{
				setFieldIfDifferent(ref _folderorder, value, ColumnNames.FOLDERORDER);
			}
		} // public long folderorder

		/// <summary>
		/// seqnum Property
		/// </summary>
		public long seqnum
		{
			get
			{
				return _seqnum;
			}
			set
			{
				setFieldIfDifferent(ref _seqnum, value, ColumnNames.SEQNUM);
			}
		} // public long seqnum

		/// <summary>
		/// flags2 Property
		/// </summary>
		public long flags2
		{
			get
			{
				return _flags2;
			}
			set
			{
				setFieldIfDifferent(ref _flags2, value, ColumnNames.FLAGS2);
			}
		} // public long flags2

		/// <summary>
		/// cqnum Property
		/// </summary>
		public long cqnum
		{
			get
			{
				return _cqnum;
			}
			set
			{
				setFieldIfDifferent(ref _cqnum, value, ColumnNames.CQNUM);
			}
		} // public long cqnum

		/// <summary>
		/// mincharspopup Property
		/// </summary>
		public long mincharspopup
		{
			get
			{
				return _mincharspopup;
			}
			set
			{
				setFieldIfDifferent(ref _mincharspopup, value, ColumnNames.MINCHARSPOPUP);
			}
		} // public long mincharspopup

		/// <summary>
		/// noteorder Property
		/// </summary>
		public long noteorder
		{
			get
			{
				return _noteorder;
			}
			set
			{
				setFieldIfDifferent(ref _noteorder, value, ColumnNames.NOTEORDER);
			}
		} // public long noteorder

		/// <summary>
		/// The table name in the database.
		/// </summary>
		private static string _tableName;
		
		/// <summary>
		/// Gets the table name, taken from the type name.
		/// </summary>
		public static string TableName
		{
			get
			{
				// Lazily caches the type name; the table name string passed to initTableDef is
				// written separately, so renaming the class changes this value but not the
				// definition.
				if(_tableName == null)
					_tableName = typeof(FenteLor.foldertype).Name;
					
				return _tableName;
			}
		}

		public foldertype():base()
		{
		}
		
		/// <summary>
		/// The order of MapColumn calls pairs each backing field with its column object; adding a
		/// column needs a field, a property, a mapping here, an entry in initTableDef and entries
		/// in Columns and ColumnNames.
		/// </summary>
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{ 
			builder.SetMapAction((objectMapper) => { 
				objectMapper.MapColumn(ref _foldertypenum, Columns.FOLDERTYPENUM);
				objectMapper.MapColumn(ref _foldertypename, Columns.FOLDERTYPENAME);
				objectMapper.MapColumn(ref _prntfoldertypenum, Columns.PRNTFOLDERTYPENUM);
				objectMapper.MapColumn(ref _subfolders, Columns.SUBFOLDERS);
				objectMapper.MapColumn(ref _autonamestring, Columns.AUTONAMESTRING);
				objectMapper.MapColumn(ref _foldertypeflags, Columns.FOLDERTYPEFLAGS);
				objectMapper.MapColumn(ref _bitmapnum, Columns.BITMAPNUM);
				objectMapper.MapColumn(ref _iconnum, Columns.ICONNUM);
				objectMapper.MapColumn(ref _keysettablenum, Columns.KEYSETTABLENUM);
				objectMapper.MapColumn(ref _keygrouptablenum, Columns.KEYGROUPTABLENUM);
				objectMapper.MapColumn(ref _ordercolumn, Columns.ORDERCOLUMN);
				objectMapper.MapColumn(ref _foldercolor, Columns.FOLDERCOLOR);
				objectMapper.MapColumn(ref _reservename, Columns.RESERVENAME);
				objectMapper.MapColumn(ref _newtemplate, Columns.NEWTEMPLATE);
				objectMapper.MapColumn(ref _templatenum, Columns.TEMPLATENUM);
				objectMapper.MapColumn(ref _intervalflags, Columns.INTERVALFLAGS);
				objectMapper.MapColumn(ref _folderorder, Columns.FOLDERORDER);
				objectMapper.MapColumn(ref _seqnum, Columns.SEQNUM);
				objectMapper.MapColumn(ref _flags2, Columns.FLAGS2);
				objectMapper.MapColumn(ref _cqnum, Columns.CQNUM);
				objectMapper.MapColumn(ref _mincharspopup, Columns.MINCHARSPOPUP);
				objectMapper.MapColumn(ref _noteorder, Columns.NOTEORDER);
				});
		} // protected override void InitializeColumns(DatabaseColumnBuilder builder)
		
		public override void SetMaxnumKey(string dataSourceName)
		{
			if(foldertypenum == 0)
			{
				// Only an unset id of 0 draws a new value from the legacy folder type counter, so
				// an id assigned before saving is kept and no counter value is used for it.
				// Calling this again after an id is set does nothing, and a stored type is never
				// renumbered.
				this.foldertypenum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.FolderTypeNum);
			}
		} // public override void SetMaxnumKey(string dataSourceName)
		
		/// <summary>
		/// Returning false leaves key assignment to the standard path, which for this table means
		/// the SetMaxnumKey override.
		/// </summary>
		public override bool UseNonStandardKeyGeneration 
		{ 
			get { return false; } 
		}

		internal static Meldanix.Data.TableDefinition initTableDef()
		{
			// The array length must equal the number of entries, 22 here, and the indexes below
			// refer to entries by position, so inserting a column before prntfoldertypenum shifts
			// what foldertype2 covers.
			var columns = new Meldanix.Data.ColumnDefinition[22] {
				new Meldanix.Data.ColumnDefinition ( "foldertypenum", Meldanix.Data.DataType.Integer ) { Property = "_foldertypenum", IsPrimary = true, IsIdentity = false, MaxNumKey = 23 },
				new Meldanix.Data.ColumnDefinition ( "foldertypename", Meldanix.Data.DataType.Char, 61 ) { Property = "_foldertypename", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new Meldanix.Data.ColumnDefinition ( "prntfoldertypenum", Meldanix.Data.DataType.Integer ) { Property = "_prntfoldertypenum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new Meldanix.Data.ColumnDefinition ( "subfolders", Meldanix.Data.DataType.Integer ) { Property = "_subfolders", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new Meldanix.Data.ColumnDefinition ( "autonamestring", Meldanix.Data.DataType.Char, 150 ) { Property = "_autonamestring", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new Meldanix.Data.ColumnDefinition ( "foldertypeflags", Meldanix.Data.DataType.Integer ) { Property = "_foldertypeflags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new Meldanix.Data.ColumnDefinition ( "bitmapnum", Meldanix.Data.DataType.Integer ) { Property = "_bitmapnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new Meldanix.Data.ColumnDefinition ( "iconnum", Meldanix.Data.DataType.Integer ) { Property = "_iconnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new Meldanix.Data.ColumnDefinition ( "keysettablenum", Meldanix.Data.DataType.Integer ) { Property = "_keysettablenum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new Meldanix.Data.ColumnDefinition ( "keygrouptablenum", Meldanix.Data.DataType.Integer ) { Property = "_keygrouptablenum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new Meldanix.Data.ColumnDefinition ( "ordercolumn", Meldanix.Data.DataType.Integer ) { Property = "_ordercolumn", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new Meldanix.Data.ColumnDefinition ( "foldercolor", Meldanix.Data.DataType.Integer ) { Property = "_foldercolor", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new Meldanix.Data.ColumnDefinition ( "reservename", Meldanix.Data.DataType.Char, 150 ) { Property = "_reservename", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new Meldanix.Data.ColumnDefinition ( "newtemplate", Meldanix.Data.DataType.Char, 20 ) { Property = "_newtemplate", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new Meldanix.Data.ColumnDefinition ( "templatenum", Meldanix.Data.DataType.Integer ) { Property = "_templatenum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new Meldanix.Data.ColumnDefinition ( "intervalflags", Meldanix.Data.DataType.Integer ) { Property = "_intervalflags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new Meldanix.Data.ColumnDefinition ( "folderorder", Meldanix.Data.DataType.Integer ) { Property = "_folderorder", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new Meldanix.Data.ColumnDefinition ( "seqnum", Meldanix.Data.DataType.Integer ) { Property = "_seqnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new Meldanix.Data.ColumnDefinition ( "flags2", Meldanix.Data.DataType.Integer ) { Property = "_flags2", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new Meldanix.Data.ColumnDefinition ( "cqnum", Meldanix.Data.DataType.Integer ) { Property = "_cqnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new Meldanix.Data.ColumnDefinition ( "mincharspopup", Meldanix.Data.DataType.Integer ) { Property = "_mincharspopup", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new Meldanix.Data.ColumnDefinition ( "noteorder", Meldanix.Data.DataType.Integer ) { Property = "_noteorder", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
			};
			// foldertype1 covers foldertypenum at position 0 and foldertype2 covers
			// prntfoldertypenum at position 2; both live in the configuration space like the
			// table.
			var indexes = new Meldanix.Data.IndexDefinition[2] {
				new Meldanix.Data.IndexDefinition("foldertype1", new[] { columns[0] }, Meldanix.Data.DbSpace.Configuration) ,
				new Meldanix.Data.IndexDefinition("foldertype2", new[] { columns[2] }, Meldanix.Data.DbSpace.Configuration) ,
			};
			// The last argument is passed through to the table definition unchanged.
			return new Meldanix.Data.TableDefinition("foldertype", columns , indexes , Meldanix.Data.DbSpace.Configuration, typeof(FenteLor.foldertype), "dranerel");
		}
		/// <summary>
		/// Static helper class with strongly typed column names.
		/// </summary>
		public static class Columns {
			/// <summary>
			///  Column object for foldertypenum
			/// </summary>
			public static readonly Meldanix.Data.IntegerColumn FOLDERTYPENUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("foldertypenum", _tableDef);
			/// <summary>
			/// Column object for foldertypename
			/// </summary>
			public static readonly Meldanix.Data.CharColumn FOLDERTYPENAME = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("foldertypename", _tableDef);
			/// <summary>
			/// Column object for prntfoldertypenum
			/// </summary>
			public static readonly Meldanix.Data.IntegerColumn PRNTFOLDERTYPENUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("prntfoldertypenum", _tableDef);
			/// <summary>
			/// Column object for subfolders
			/// </summary>
			public static readonly Meldanix.Data.IntegerColumn SUBFOLDERS = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("subfolders", _tableDef);
			/// <summary>
			/// Column object for autonamestring
			/// </summary>
			public static readonly Meldanix.Data.CharColumn AUTONAMESTRING = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("autonamestring", _tableDef);
			/// <summary>
			/// Column object for foldertypeflags
			/// </summary>
			public static readonly Meldanix.Data.IntegerColumn FOLDERTYPEFLAGS = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("foldertypeflags", _tableDef);
			/// <summary>
			/// Column object for bitmapnum
			/// </summary>
			public static readonly Meldanix.Data.IntegerColumn BITMAPNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("bitmapnum", _tableDef);
			/// <summary>
			/// Column object for iconnum
			/// </summary>
			public static readonly Meldanix.Data.IntegerColumn ICONNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("iconnum", _tableDef);
			/// <summary>
			/// Column object for keysettablenum
			/// </summary>
			public static readonly Meldanix.Data.IntegerColumn KEYSETTABLENUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("keysettablenum", _tableDef);
			/// <summary>
			/// Column object for keygrouptablenum
			/// </summary>
			public static readonly Meldanix.Data.IntegerColumn KEYGROUPTABLENUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("keygrouptablenum", _tableDef);
			/// <summary>
			/// Column object for ordercolumn
			/// </summary>
			public static readonly Meldanix.Data.IntegerColumn ORDERCOLUMN = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("ordercolumn", _tableDef);
			/// <summary>
			/// Column object for foldercolor
			/// </summary>
			public static readonly Meldanix.Data.IntegerColumn FOLDERCOLOR = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("foldercolor", _tableDef);
			/// <summary>
			/// Column object for reservename
			/// </summary>
			public static readonly Meldanix.Data.CharColumn RESERVENAME = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("reservename", _tableDef);
			/// <summary>
			/// Column object for newtemplate
			/// </summary>
			public static readonly Meldanix.Data.CharColumn NEWTEMPLATE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("newtemplate", _tableDef);
			/// <summary>
			/// Column object for templatenum
			/// </summary>
			public static readonly Meldanix.Data.IntegerColumn TEMPLATENUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("templatenum", _tableDef);
			/// <summary>
			/// Column object for intervalflags
			/// </summary>
			public static readonly Meldanix.Data.IntegerColumn INTERVALFLAGS = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("intervalflags", _tableDef);
			/// <summary>
			/// Column object for folderorder
			/// </summary>
			public static readonly Meldanix.Data.IntegerColumn FOLDERORDER = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("folderorder", _tableDef);
			/// <summary>
			/// Column object for seqnum
			/// </summary>
			public static readonly Meldanix.Data.IntegerColumn SEQNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("seqnum", _tableDef);
			/// <summary>
			/// Column object for flags2
			/// </summary>
			public static readonly Meldanix.Data.IntegerColumn FLAGS2 = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("flags2", _tableDef);
			/// <summary>
			/// Column object for cqnum
			/// </summary>
			public static readonly Meldanix.Data.IntegerColumn CQNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("cqnum", _tableDef);
			/// <summary>
			/// Column object for mincharspopup
			/// </summary>
			public static readonly Meldanix.Data.IntegerColumn MINCHARSPOPUP = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("mincharspopup", _tableDef);
			/// <summary>
			/// Column object for noteorder
			/// </summary>
			public static readonly Meldanix.Data.IntegerColumn NOTEORDER = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("noteorder", _tableDef);
			/// <summary>
			/// Column object for All
			/// </summary>
			public static readonly Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create(new Meldanix.Data.DatabaseColumn[] {
				FOLDERTYPENUM,
				FOLDERTYPENAME,
				PRNTFOLDERTYPENUM,
				SUBFOLDERS,
				AUTONAMESTRING,
				FOLDERTYPEFLAGS,
				BITMAPNUM,
				ICONNUM,
				KEYSETTABLENUM,
				KEYGROUPTABLENUM,
				ORDERCOLUMN,
				FOLDERCOLOR,
				RESERVENAME,
				NEWTEMPLATE,
				TEMPLATENUM,
				INTERVALFLAGS,
				FOLDERORDER,
				SEQNUM,
				FLAGS2,
				CQNUM,
				MINCHARSPOPUP,
				NOTEORDER
			});
		} // public static class Columns

		/// <summary>
		/// Static helper class with constants containing the column names.
		/// </summary>
		public static class ColumnNames {
			/// <summary>
			///  ColumnName object for foldertypenum
			/// </summary>
			public const string FOLDERTYPENUM = "foldertypenum";
			/// <summary>
			/// ColumnName object for foldertypename
			/// </summary>
			public const string FOLDERTYPENAME = "foldertypename";
			/// <summary>
			/// ColumnName object for prntfoldertypenum
			/// </summary>
			public const string PRNTFOLDERTYPENUM = "prntfoldertypenum";
			/// <summary>
			/// ColumnName object for subfolders
			/// </summary>
			public const string SUBFOLDERS = "subfolders";
			/// <summary>
			/// ColumnName object for autonamestring
			/// </summary>
			public const string AUTONAMESTRING = "autonamestring";
			/// <summary>
			/// ColumnName object for foldertypeflags
			/// </summary>
			public const string FOLDERTYPEFLAGS = "foldertypeflags";
			/// <summary>
			/// ColumnName object for bitmapnum
			/// </summary>
			public const string BITMAPNUM = "bitmapnum";
			/// <summary>
			/// ColumnName object for iconnum
			/// </summary>
			public const string ICONNUM = "iconnum";
			/// <summary>
			/// ColumnName object for keysettablenum
			/// </summary>
			public const string KEYSETTABLENUM = "keysettablenum";
			/// <summary>
			/// ColumnName object for keygrouptablenum
			/// </summary>
			public const string KEYGROUPTABLENUM = "keygrouptablenum";
			/// <summary>
			/// ColumnName object for ordercolumn
			/// </summary>
			public const string ORDERCOLUMN = "ordercolumn";
			/// <summary>
			/// ColumnName object for foldercolor
			/// </summary>
			public const string FOLDERCOLOR = "foldercolor";
			/// <summary>
			/// ColumnName object for reservename
			/// </summary>
			public const string RESERVENAME = "reservename";
			/// <summary>
			/// ColumnName object for newtemplate
			/// </summary>
			public const string NEWTEMPLATE = "newtemplate";
			/// <summary>
			/// ColumnName object for templatenum
			/// </summary>
			public const string TEMPLATENUM = "templatenum";
			/// <summary>
			/// ColumnName object for intervalflags
			/// </summary>
			public const string INTERVALFLAGS = "intervalflags";
			/// <summary>
			/// ColumnName object for folderorder
			/// </summary>
			public const string FOLDERORDER = "folderorder";
			/// <summary>
			/// ColumnName object for seqnum
			/// </summary>
			public const string SEQNUM = "seqnum";
			/// <summary>
			/// ColumnName object for flags2
			/// </summary>
			public const string FLAGS2 = "flags2";
			/// <summary>
			/// ColumnName object for cqnum
			/// </summary>
			public const string CQNUM = "cqnum";
			/// <summary>
			/// ColumnName object for mincharspopup
			/// </summary>
			public const string MINCHARSPOPUP = "mincharspopup";
			/// <summary>
			/// ColumnName object for noteorder
			/// </summary>
			public const string NOTEORDER = "noteorder";
		} // public static class ColumnNames
	}
} // namespace FenteLor
