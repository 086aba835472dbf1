/*
 * Maps five database tables onto sealed DataObject subclasses, one class per table, all built the
 * same way. Each class keeps one private field per column and exposes it through a property whose
 * setter passes the value and the column name to the base class's setFieldIfDifferent. Each class
 * builds one static TableDefinition per type, on first use of the type. InitializeColumns
 * registers a delegate that binds each field by reference to its column object in the nested
 * Columns class, which is itself created from that same static definition. SetMaxnumKey fills a
 * zero primary key from KeyGenerator in two of the classes and does nothing in the other three.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Meldanix.Data;

namespace FenteLor {
	#region roicostbytype class for table roicostbytype

	/// <summary>
	///		This class represents the properties of the roicostbytype table. 
	///		It is compliant with the base class DataObject.
	/// </summary>
	/// 	
	[Serializable]
	public sealed class roicostbytype : DataObject
	{

		#region Private Instance Fields
		/// <summary>
		/// Primary key of the row. Zero is the value SetMaxnumKey treats as not yet assigned and
		/// replaces with a generated key.
		/// </summary>
		private long _roirequesttypenum;
		/// <summary>
		/// String fields start from the shared default constant instead of null. The setter does
		/// not check the value against the 50-character width declared for this column in
		/// initTableDef.
		/// </summary>
		private string _roirequestname = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		private long _costperpage;
		private long _flags;
		private long _sortkeytypenum;
		private long _facilitynum;
		private string _rtdisplayname = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		private long _freepages;
		private long _defpricingpolicynum;
		#endregion Private Instance Fields
		#region Table Definition
		/// <summary>
		/// One definition is built per type by initTableDef during static initialization and is
		/// shared by every instance. The nested Columns class reads this field through the outer
		/// class, which forces the outer type's initializer to run first, so the field is assigned
		/// before any column object is created.
		/// </summary>
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();
		/// <summary>
		/// Filled by TableName on its first read and reused afterwards.
		/// </summary>
		private static string _tableName;

		/// <summary>
		/// Hands back the shared static instance rather than a copy, so every object of this type
		/// reports the same definition.
		/// </summary>
		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}
		#endregion Table Definition


		#region Properties
		public long roirequesttypenum
		{
			get { return _roirequesttypenum; }
			set { 
				// The column name is a literal string here, not nameof. It has to stay equal to
				// the name in initTableDef and ColumnNames by hand, because the compiler will not
				// catch a mismatch.
				setFieldIfDifferent(ref _roirequesttypenum, value, "roirequesttypenum");
			}
		}

		public string roirequestname
		{
			get { return _roirequestname; }
			set { 
				setFieldIfDifferent(ref _roirequestname, value, "roirequestname");
			}
		}

		public long costperpage
		{
			get { return _costperpage; }
			set { 
				setFieldIfDifferent(ref _costperpage, value, "costperpage");
			}
		}

		public long flags
		{
			get { return _flags; }
			set { 
				setFieldIfDifferent(ref _flags, value, "flags");
			}
		}

		public long sortkeytypenum
		{
			get { return _sortkeytypenum; }
			set { 
				setFieldIfDifferent(ref _sortkeytypenum, value, "sortkeytypenum");
			}
		}

		public long facilitynum
		{
			get { return _facilitynum; }
			set { 
				setFieldIfDifferent(ref _facilitynum, value, "facilitynum");
			}
		}

		public string rtdisplayname
		{
			get { return _rtdisplayname; }
			set { 
				setFieldIfDifferent(ref _rtdisplayname, value, "rtdisplayname");
			}
		}

		public long freepages
		{
			get { return _freepages; }
			set { 
				setFieldIfDifferent(ref _freepages, value, "freepages");
			}
		}

		public long defpricingpolicynum
		{
			get { return _defpricingpolicynum; }
			set { 
				setFieldIfDifferent(ref _defpricingpolicynum, value, "defpricingpolicynum");
			}
		}

		/// <summary>
		/// Yields the CLR type name, which for this class is the same text as the table name passed
		/// to TableDefinition. Renaming the class would change this value but not the table name
		/// written in initTableDef.
		/// </summary>
		public static string TableName
		{
			get
			{
				if(_tableName == null)
				{
					_tableName = typeof(roicostbytype).Name;
				}
				return _tableName;
			}
		}

		#endregion Properties

		#region Column Definitions
		/// <summary>
		/// Registers a mapping delegate instead of mapping at once. The delegate captures this
		/// instance, and the mapper receives each field by ref, so it can read the current value
		/// and write a loaded one straight into the field without going through the property
		/// setters.
		/// </summary>
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			builder.SetMapAction(delegate(IDataObjectMapper objectMapper) {
				// Fields are mapped in the same order as the columns array in initTableDef and the
				// All list. Adding a column means adding it in those places, in ColumnNames, and
				// as a field with a property.
				objectMapper.MapColumn(ref this._roirequesttypenum, Columns.ROIREQUESTTYPENUM);
				objectMapper.MapColumn(ref this._roirequestname, Columns.ROIREQUESTNAME);
				objectMapper.MapColumn(ref this._costperpage, Columns.COSTPERPAGE);
				objectMapper.MapColumn(ref this._flags, Columns.FLAGS);
				objectMapper.MapColumn(ref this._sortkeytypenum, Columns.SORTKEYTYPENUM);
				objectMapper.MapColumn(ref this._facilitynum, Columns.FACILITYNUM);
				objectMapper.MapColumn(ref this._rtdisplayname, Columns.RTDISPLAYNAME);
				objectMapper.MapColumn(ref this._freepages, Columns.FREEPAGES);
				objectMapper.MapColumn(ref this._defpricingpolicynum, Columns.DEFPRICINGPOLICYNUM);
			});
		}
		#endregion Column Definitions

		#region SetMaxnumKey
		/// <summary>
		/// Generates a primary key only when none is set. The key property is read and, if zero,
		/// replaced by GenerateLegacyKey for the given data source, so a caller that already set a
		/// nonzero key keeps it.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName) 
		{
			// Zero is the default value of a long field, so a newly constructed object takes this
			// branch unless its key was assigned first.
			if(roirequesttypenum == 0)
			{
				// The assignment goes through the roirequesttypenum property, so the generated key
				// passes through setFieldIfDifferent like any other write.
				roirequesttypenum = KeyGenerator.GenerateLegacyKey(dataSourceName,
															 LegacyKeys.ROIRequestTypeNum);
			}
		}
		#endregion

		#region UseNonStandardKeyGeneration
		/// <summary>
		/// Returns false for this class, as it does for the other four in this file.
		/// </summary>
		public override bool UseNonStandardKeyGeneration
		{
			get{ return false; }
		}
		#endregion

		#region Table Definition

		/// <summary>
		/// Initializes the table definition static field
		/// </summary>
		internal static TableDefinition initTableDef()
		{
			// The order of this array sets the positions used by the index definitions below:
			// roirequesttypenum is at 0 and facilitynum at 5.
			ColumnDefinition[] columns = new ColumnDefinition[] {
				new ColumnDefinition("roirequesttypenum", DataType.Integer)
				{
					// Property names the backing field, leading underscore included, not the
					// public property. Only this column is primary, and its MaxNumKey is the only
					// nonzero one in the class.
					Property = "_roirequesttypenum",
					IsPrimary = true,
					IsIdentity = false,
					MaxNumKey = 263,
				},
				new ColumnDefinition("roirequestname", DataType.Char, 50)
				{
					Property = "_roirequestname",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0,
				},
				new ColumnDefinition("costperpage", DataType.Integer)
				{
					Property = "_costperpage",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0,
				},
				new ColumnDefinition("flags", DataType.Integer)
				{
					Property = "_flags",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0,
				},
				new ColumnDefinition("sortkeytypenum", DataType.Integer)
				{
					Property = "_sortkeytypenum",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0,
				},
				new ColumnDefinition("facilitynum", DataType.Integer)
				{
					Property = "_facilitynum",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0,
				},
				new ColumnDefinition("rtdisplayname", DataType.Char, 50)
				{
					Property = "_rtdisplayname",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0,
				},
				new ColumnDefinition("freepages", DataType.Integer)
				{
					Property = "_freepages",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0,
				},
				new ColumnDefinition("defpricingpolicynum", DataType.Integer)
				{
					Property = "_defpricingpolicynum",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0,
				},
			};

			// Indexes pick their columns by array position, so reordering the columns array would
			// silently move roicostbytype2 off facilitynum. Neither index here sets IsUnique,
			// unlike the index in roiexternalitem.
			IndexDefinition[] indexes = new IndexDefinition[] {
				new IndexDefinition("roicostbytype1",
					new ColumnDefinition[]{ columns[0] },
					DbSpace.Indexes),
				new IndexDefinition("roicostbytype2",
					new ColumnDefinition[]{ columns[5] },
					DbSpace.Indexes),
			};

			// The table and its indexes are both placed in DbSpace.Indexes, and the table is owned
			// by schema "dranerel".
			return new TableDefinition(
				"roicostbytype",
				columns,
				indexes,
				DbSpace.Indexes,
				typeof(roicostbytype),
				"dranerel");
		}
		#endregion Table Definition

		#region Member Columns
		#region class Columns
		/// <summary>
		/// A class that just contains definitions of all the
		/// column objects for this table.
		/// </summary>
		public static class Columns
		{
			 /// <summary>
			 /// Each column object is created from nameof the matching property, which gives the
			 /// same text as the column name in initTableDef. Creation reads the static _tableDef,
			 /// so initTableDef must not read Columns, because the field is still unassigned while
			 /// it runs.
			 /// </summary>
			 public static readonly IntegerColumn ROIREQUESTTYPENUM = DatabaseColumn.Create<IntegerColumn>(nameof(roirequesttypenum), _tableDef);
			 public static readonly CharColumn ROIREQUESTNAME = DatabaseColumn.Create<CharColumn>(nameof(roirequestname), _tableDef);
			 public static readonly IntegerColumn COSTPERPAGE = DatabaseColumn.Create<IntegerColumn>(nameof(costperpage), _tableDef);
			 public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>(nameof(flags), _tableDef);
			 public static readonly IntegerColumn SORTKEYTYPENUM = DatabaseColumn.Create<IntegerColumn>(nameof(sortkeytypenum), _tableDef);
			 public static readonly IntegerColumn FACILITYNUM = DatabaseColumn.Create<IntegerColumn>(nameof(facilitynum), _tableDef);
			 public static readonly CharColumn RTDISPLAYNAME = DatabaseColumn.Create<CharColumn>(nameof(rtdisplayname), _tableDef);
			 public static readonly IntegerColumn FREEPAGES = DatabaseColumn.Create<IntegerColumn>(nameof(freepages), _tableDef);
			 public static readonly IntegerColumn DEFPRICINGPOLICYNUM = DatabaseColumn.Create<IntegerColumn>(nameof(defpricingpolicynum), _tableDef);
			 /// <summary>
			 /// Lists all nine column objects in the same order as the fields and the definition
			 /// array.
			 /// </summary>
			 public static readonly AllColumns All = DatabaseColumn.Create((IEnumerable<DatabaseColumn>)new DatabaseColumn[] {
				ROIREQUESTTYPENUM,
				ROIREQUESTNAME,
				COSTPERPAGE,
				FLAGS,
				SORTKEYTYPENUM,
				FACILITYNUM,
				RTDISPLAYNAME,
				FREEPAGES,
				DEFPRICINGPOLICYNUM});
		}
		#endregion class Columns

		/// <summary>
		/// Compile-time string constants of the column names. They can be used in attributes and
		/// switch cases, where the Columns objects cannot.
		/// </summary>
		public static class ColumnNames
		{
			/// <summary>
			/// nameof gives the text roirequesttypenum here, so these constants follow a property
			/// rename. The literal strings passed to setFieldIfDifferent and ColumnDefinition do
			/// not follow a rename.
			/// </summary>
			public const string ROIREQUESTTYPENUM = nameof(roirequesttypenum); 
			public const string ROIREQUESTNAME = nameof(roirequestname); 
			public const string COSTPERPAGE = nameof(costperpage); 
			public const string FLAGS = nameof(flags); 
			public const string SORTKEYTYPENUM = nameof(sortkeytypenum); 
			public const string FACILITYNUM = nameof(facilitynum); 
			public const string RTDISPLAYNAME = nameof(rtdisplayname); 
			public const string FREEPAGES = nameof(freepages); 
			public const string DEFPRICINGPOLICYNUM = nameof(defpricingpolicynum); 
		}
		#endregion
	}
	#endregion roicostbytype class for table roicostbytype

	#region roidatafieldconfig class for table roidatafieldconfig

	/// <summary>
	///		This class represents the properties of the roidatafieldconfig table. 
	///		It is compliant with the base class DataObject.
	/// </summary>
	/// 	
	[Serializable]
	public sealed class roidatafieldconfig : DataObject
	{

		#region Private Instance Fields
		/// <summary>
		/// Together with fieldnum this forms the primary key. Both are marked primary with
		/// MaxNumKey 0, and nothing in this class fills them, so the caller supplies both values.
		/// </summary>
		private long _uicontext;
		private long _fieldnum;
		private long _seqnum;
		private long _roidatafieldenabled;
		private long _iskeyword;
		#endregion Private Instance Fields
		#region Table Definition
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();
		private static string _tableName;

		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}
		#endregion Table Definition


		#region Properties
		public long uicontext
		{
			get { return _uicontext; }
			set { 
				setFieldIfDifferent(ref _uicontext, value, "uicontext");
			}
		}

		public long fieldnum
		{
			get { return _fieldnum; }
			set { 
				setFieldIfDifferent(ref _fieldnum, value, "fieldnum");
			}
		}

		public long seqnum
		{
			get { return _seqnum; }
			set { 
				setFieldIfDifferent(ref _seqnum, value, "seqnum");
			}
		}

		public long roidatafieldenabled
		{
			get { return _roidatafieldenabled; }
			set { 
				setFieldIfDifferent(ref _roidatafieldenabled, value, "roidatafieldenabled");
			}
		}

		public long iskeyword
		{
			get { return _iskeyword; }
			set { 
				setFieldIfDifferent(ref _iskeyword, value, "iskeyword");
			}
		}

		public static string TableName
		{
			get
			{
				if(_tableName == null)
				{
					_tableName = typeof(roidatafieldconfig).Name;
				}
				return _tableName;
			}
		}

		#endregion Properties

		#region Column Definitions
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			// Maps five fields, the two key columns first, in the order of the definition array.
			builder.SetMapAction(delegate(IDataObjectMapper objectMapper) {
				objectMapper.MapColumn(ref this._uicontext, Columns.UICONTEXT);
				objectMapper.MapColumn(ref this._fieldnum, Columns.FIELDNUM);
				objectMapper.MapColumn(ref this._seqnum, Columns.SEQNUM);
				objectMapper.MapColumn(ref this._roidatafieldenabled, Columns.ROIDATAFIELDENABLED);
				objectMapper.MapColumn(ref this._iskeyword, Columns.ISKEYWORD);
			});
		}
		#endregion Column Definitions

		#region SetMaxnumKey
		/// <summary>
		/// Does nothing: the key is the pair uicontext and fieldnum, neither has a nonzero
		/// MaxNumKey, and a zero in either is kept as it is.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName) 
		{
		}
		#endregion

		#region UseNonStandardKeyGeneration
		public override bool UseNonStandardKeyGeneration
		{
			get{ return false; }
		}
		#endregion

		#region Table Definition

		/// <summary>
		/// Initializes the table definition static field
		/// </summary>
		internal static TableDefinition initTableDef()
		{
			// Two columns are marked primary here, giving a composite key. The indexes below refer
			// to them by positions 1 and 0.
			ColumnDefinition[] columns = new ColumnDefinition[] {
				new ColumnDefinition("uicontext", DataType.Integer)
				{
					Property = "_uicontext",
					IsPrimary = true,
					IsIdentity = false,
					MaxNumKey = 0,
				},
				new ColumnDefinition("fieldnum", DataType.Integer)
				{
					Property = "_fieldnum",
					IsPrimary = true,
					IsIdentity = false,
					MaxNumKey = 0,
				},
				new ColumnDefinition("seqnum", DataType.Integer)
				{
					Property = "_seqnum",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0,
				},
				new ColumnDefinition("roidatafieldenabled", DataType.Integer)
				{
					Property = "_roidatafieldenabled",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0,
				},
				new ColumnDefinition("iskeyword", DataType.Integer)
				{
					Property = "_iskeyword",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0,
				},
			};

			// Each index covers one key column on its own, fieldnum in the first and uicontext in
			// the second. Neither sets IsUnique, which fits a composite key where one value of
			// either column can appear in many rows.
			IndexDefinition[] indexes = new IndexDefinition[] {
				new IndexDefinition("roidatafieldconfig1",
					new ColumnDefinition[]{ columns[1] },
					DbSpace.Indexes),
				new IndexDefinition("roidatafieldconfig2",
					new ColumnDefinition[]{ columns[0] },
					DbSpace.Indexes),
			};

			// Uses the same dbspace and owning schema as roicostbytype.
			return new TableDefinition(
				"roidatafieldconfig",
				columns,
				indexes,
				DbSpace.Indexes,
				typeof(roidatafieldconfig),
				"dranerel");
		}
		#endregion Table Definition

		#region Member Columns
		#region class Columns
		/// <summary>
		/// A class that just contains definitions of all the
		/// column objects for this table.
		/// </summary>
		public static class Columns
		{
			 public static readonly IntegerColumn UICONTEXT = DatabaseColumn.Create<IntegerColumn>(nameof(uicontext), _tableDef);
			 public static readonly IntegerColumn FIELDNUM = DatabaseColumn.Create<IntegerColumn>(nameof(fieldnum), _tableDef);
			 public static readonly IntegerColumn SEQNUM = DatabaseColumn.Create<IntegerColumn>(nameof(seqnum), _tableDef);
			 public static readonly IntegerColumn ROIDATAFIELDENABLED = DatabaseColumn.Create<IntegerColumn>(nameof(roidatafieldenabled), _tableDef);
			 public static readonly IntegerColumn ISKEYWORD = DatabaseColumn.Create<IntegerColumn>(nameof(iskeyword), _tableDef);
			 public static readonly AllColumns All = DatabaseColumn.Create((IEnumerable<DatabaseColumn>)new DatabaseColumn[] {
				UICONTEXT,
				FIELDNUM,
				SEQNUM,
				ROIDATAFIELDENABLED,
				ISKEYWORD});
		}
		#endregion class Columns

		public static class ColumnNames
		{
			public const string UICONTEXT = nameof(uicontext); 
			public const string FIELDNUM = nameof(fieldnum); 
			public const string SEQNUM = nameof(seqnum); 
			public const string ROIDATAFIELDENABLED = nameof(roidatafieldenabled); 
			public const string ISKEYWORD = nameof(iskeyword); 
		}
		#endregion
	}
	#endregion roidatafieldconfig class for table roidatafieldconfig

	#region roidctemplatexfacility class for table roidctemplatexfacility

	/// <summary>
	///		This class represents the properties of the roidctemplatexfacility table. 
	///		It is compliant with the base class DataObject.
	/// </summary>
	/// 	
	[Serializable]
	public sealed class roidctemplatexfacility : DataObject
	{

		#region Private Instance Fields
		/// <summary>
		/// No column of this table is marked primary, so its rows carry no key of their own in this
		/// definition. facilitynum is only indexed, not unique.
		/// </summary>
		private long _facilitynum;
		private long _dctemplatenum;
		private long _flags;
		#endregion Private Instance Fields
		#region Table Definition
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();
		private static string _tableName;

		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}
		#endregion Table Definition


		#region Properties
		public long facilitynum
		{
			get { return _facilitynum; }
			set { 
				setFieldIfDifferent(ref _facilitynum, value, "facilitynum");
			}
		}

		public long dctemplatenum
		{
			get { return _dctemplatenum; }
			set { 
				setFieldIfDifferent(ref _dctemplatenum, value, "dctemplatenum");
			}
		}

		public long flags
		{
			get { return _flags; }
			set { 
				setFieldIfDifferent(ref _flags, value, "flags");
			}
		}

		public static string TableName
		{
			get
			{
				if(_tableName == null)
				{
					_tableName = typeof(roidctemplatexfacility).Name;
				}
				return _tableName;
			}
		}

		#endregion Properties

		#region Column Definitions
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			builder.SetMapAction(delegate(IDataObjectMapper objectMapper) {
				objectMapper.MapColumn(ref this._facilitynum, Columns.FACILITYNUM);
				objectMapper.MapColumn(ref this._dctemplatenum, Columns.DCTEMPLATENUM);
				objectMapper.MapColumn(ref this._flags, Columns.FLAGS);
			});
		}
		#endregion Column Definitions

		#region SetMaxnumKey
		/// <summary>
		/// Does nothing, since no column here is primary or has a MaxNumKey. An object keeps
		/// whatever values the caller set.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName) 
		{
		}
		#endregion

		#region UseNonStandardKeyGeneration
		public override bool UseNonStandardKeyGeneration
		{
			get{ return false; }
		}
		#endregion

		#region Table Definition

		/// <summary>
		/// Initializes the table definition static field
		/// </summary>
		internal static TableDefinition initTableDef()
		{
			// The three columns are all plain integers with MaxNumKey 0. The only structure the
			// definition adds is the single index below.
			ColumnDefinition[] columns = new ColumnDefinition[] {
				new ColumnDefinition("facilitynum", DataType.Integer)
				{
					Property = "_facilitynum",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0,
				},
				new ColumnDefinition("dctemplatenum", DataType.Integer)
				{
					Property = "_dctemplatenum",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0,
				},
				new ColumnDefinition("flags", DataType.Integer)
				{
					Property = "_flags",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0,
				},
			};

			// A single non-unique index on facilitynum, position 0 of the columns array. As far as
			// this definition goes, the same facility and template pair may appear in more than
			// one row.
			IndexDefinition[] indexes = new IndexDefinition[] {
				new IndexDefinition("roidctemplatexfacility1",
					new ColumnDefinition[]{ columns[0] },
					DbSpace.Indexes),
			};

			return new TableDefinition(
				"roidctemplatexfacility",
				columns,
				indexes,
				DbSpace.Indexes,
				typeof(roidctemplatexfacility),
				"dranerel");
		}
		#endregion Table Definition

		#region Member Columns
		#region class Columns
		/// <summary>
		/// A class that just contains definitions of all the
		/// column objects for this table.
		/// </summary>
		public static class Columns
		{
			 public static readonly IntegerColumn FACILITYNUM = DatabaseColumn.Create<IntegerColumn>(nameof(facilitynum), _tableDef);
			 public static readonly IntegerColumn DCTEMPLATENUM = DatabaseColumn.Create<IntegerColumn>(nameof(dctemplatenum), _tableDef);
			 public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>(nameof(flags), _tableDef);
			 public static readonly AllColumns All = DatabaseColumn.Create((IEnumerable<DatabaseColumn>)new DatabaseColumn[] {
				FACILITYNUM,
				DCTEMPLATENUM,
				FLAGS});
		}
		#endregion class Columns

		public static class ColumnNames
		{
			public const string FACILITYNUM = nameof(facilitynum); 
			public const string DCTEMPLATENUM = nameof(dctemplatenum); 
			public const string FLAGS = nameof(flags); 
		}
		#endregion
	}
	#endregion roidctemplatexfacility class for table roidctemplatexfacility

	#region roiexternalitem class for table roiexternalitem

	/// <summary>
	///		This class represents the properties of the roiexternalitem table. 
	///		It is compliant with the base class DataObject.
	/// </summary>
	/// 	
	[Serializable]
	public sealed class roiexternalitem : DataObject
	{

		#region Private Instance Fields
		/// <summary>
		/// Primary key, filled by SetMaxnumKey when zero. It is also the only single column in this
		/// file whose index is declared unique.
		/// </summary>
		private long _roiextitemnum;
		/// <summary>
		/// Declared Char with width 100, twice the width of the string columns in roicostbytype.
		/// The setter does not enforce the width.
		/// </summary>
		private string _extdescription = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		private long _extcostperitem;
		#endregion Private Instance Fields
		#region Table Definition
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();
		private static string _tableName;

		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}
		#endregion Table Definition


		#region Properties
		public long roiextitemnum
		{
			get { return _roiextitemnum; }
			set { 
				setFieldIfDifferent(ref _roiextitemnum, value, "roiextitemnum");
			}
		}

		public string extdescription
		{
			get { return _extdescription; }
			set { 
				setFieldIfDifferent(ref _extdescription, value, "extdescription");
			}
		}

		public long extcostperitem
		{
			get { return _extcostperitem; }
			set { 
				setFieldIfDifferent(ref _extcostperitem, value, "extcostperitem");
			}
		}

		public static string TableName
		{
			get
			{
				if(_tableName == null)
				{
					_tableName = typeof(roiexternalitem).Name;
				}
				return _tableName;
			}
		}

		#endregion Properties

		#region Column Definitions
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			builder.SetMapAction(delegate(IDataObjectMapper objectMapper) {
				objectMapper.MapColumn(ref this._roiextitemnum, Columns.ROIEXTITEMNUM);
				objectMapper.MapColumn(ref this._extdescription, Columns.EXTDESCRIPTION);
				objectMapper.MapColumn(ref this._extcostperitem, Columns.EXTCOSTPERITEM);
			});
		}
		#endregion Column Definitions

		#region SetMaxnumKey
		/// <summary>
		/// Same rule as roicostbytype, using LegacyKeys.ROIExtItemNum. Example: a new object with
		/// roiextitemnum 0 gets a generated number through the property setter, while one already
		/// holding 42 keeps 42 and no key is requested.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName) 
		{
			if(roiextitemnum == 0)
			{
				roiextitemnum = KeyGenerator.GenerateLegacyKey(dataSourceName,
															 LegacyKeys.ROIExtItemNum);
			}
		}
		#endregion

		#region UseNonStandardKeyGeneration
		public override bool UseNonStandardKeyGeneration
		{
			get{ return false; }
		}
		#endregion

		#region Table Definition

		/// <summary>
		/// Initializes the table definition static field
		/// </summary>
		internal static TableDefinition initTableDef()
		{
			ColumnDefinition[] columns = new ColumnDefinition[] {
				new ColumnDefinition("roiextitemnum", DataType.Integer)
				{
					// MaxNumKey is set only on this primary column; the other two columns carry 0.
					Property = "_roiextitemnum",
					IsPrimary = true,
					IsIdentity = false,
					MaxNumKey = 311,
				},
				new ColumnDefinition("extdescription", DataType.Char, 100)
				{
					Property = "_extdescription",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0,
				},
				new ColumnDefinition("extcostperitem", DataType.Integer)
				{
					Property = "_extcostperitem",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0,
				},
			};

			// IsUnique is set by an object initializer on the IndexDefinition, so the flag is
			// applied after the constructor has run.
			IndexDefinition[] indexes = new IndexDefinition[] {
				new IndexDefinition("roiexternalitem1",
					new ColumnDefinition[]{ columns[0] },
					DbSpace.Indexes){ IsUnique = true},
			};

			return new TableDefinition(
				"roiexternalitem",
				columns,
				indexes,
				DbSpace.Indexes,
				typeof(roiexternalitem),
				"dranerel");
		}
		#endregion Table Definition

		#region Member Columns
		#region class Columns
		/// <summary>
		/// A class that just contains definitions of all the
		/// column objects for this table.
		/// </summary>
		public static class Columns
		{
			 public static readonly IntegerColumn ROIEXTITEMNUM = DatabaseColumn.Create<IntegerColumn>(nameof(roiextitemnum), _tableDef);
			 public static readonly CharColumn EXTDESCRIPTION = DatabaseColumn.Create<CharColumn>(nameof(extdescription), _tableDef);
			 public static readonly IntegerColumn EXTCOSTPERITEM = DatabaseColumn.Create<IntegerColumn>(nameof(extcostperitem), _tableDef);
			 public static readonly AllColumns All = DatabaseColumn.Create((IEnumerable<DatabaseColumn>)new DatabaseColumn[] {
				ROIEXTITEMNUM,
				EXTDESCRIPTION,
				EXTCOSTPERITEM});
		}
		#endregion class Columns

		public static class ColumnNames
		{
			public const string ROIEXTITEMNUM = nameof(roiextitemnum); 
			public const string EXTDESCRIPTION = nameof(extdescription); 
			public const string EXTCOSTPERITEM = nameof(extcostperitem); 
		}
		#endregion
	}
	#endregion roiexternalitem class for table roiexternalitem

	#region roiextitemxfacility class for table roiextitemxfacility

	/// <summary>
	///		This class represents the properties of the roiextitemxfacility table. 
	///		It is compliant with the base class DataObject.
	/// </summary>
	/// 	
	[Serializable]
	public sealed class roiextitemxfacility : DataObject
	{

		#region Private Instance Fields
		/// <summary>
		/// facilitynum and roiextitemnum form the unique pair of this table. Neither is marked
		/// primary and neither is generated.
		/// </summary>
		private long _facilitynum;
		private long _roiextitemnum;
		/// <summary>
		/// Holds its own cost per item, separate from extcostperitem in roiexternalitem. Nothing in
		/// this file copies one into the other.
		/// </summary>
		private long _extcostperitem;
		#endregion Private Instance Fields
		#region Table Definition
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();
		private static string _tableName;

		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}
		#endregion Table Definition


		#region Properties
		public long facilitynum
		{
			get { return _facilitynum; }
			set { 
				setFieldIfDifferent(ref _facilitynum, value, "facilitynum");
			}
		}

		public long roiextitemnum
		{
			get { return _roiextitemnum; }
			set { 
				setFieldIfDifferent(ref _roiextitemnum, value, "roiextitemnum");
			}
		}

		public long extcostperitem
		{
			get { return _extcostperitem; }
			set { 
				setFieldIfDifferent(ref _extcostperitem, value, "extcostperitem");
			}
		}

		public static string TableName
		{
			get
			{
				if(_tableName == null)
				{
					_tableName = typeof(roiextitemxfacility).Name;
				}
				return _tableName;
			}
		}

		#endregion Properties

		#region Column Definitions
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			builder.SetMapAction(delegate(IDataObjectMapper objectMapper) {
				objectMapper.MapColumn(ref this._facilitynum, Columns.FACILITYNUM);
				objectMapper.MapColumn(ref this._roiextitemnum, Columns.ROIEXTITEMNUM);
				objectMapper.MapColumn(ref this._extcostperitem, Columns.EXTCOSTPERITEM);
			});
		}
		#endregion Column Definitions

		#region SetMaxnumKey
		/// <summary>
		/// Does nothing, so a zero roiextitemnum stays zero here. A key generated for a
		/// roiexternalitem object is not carried over by this class.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName) 
		{
		}
		#endregion

		#region UseNonStandardKeyGeneration
		public override bool UseNonStandardKeyGeneration
		{
			get{ return false; }
		}
		#endregion

		#region Table Definition

		/// <summary>
		/// Initializes the table definition static field
		/// </summary>
		internal static TableDefinition initTableDef()
		{
			// Same column names and types as the first and third columns of roiexternalitem and
			// roiextitemxfacility's own pair. Here none of them is primary or has a MaxNumKey.
			ColumnDefinition[] columns = new ColumnDefinition[] {
				new ColumnDefinition("facilitynum", DataType.Integer)
				{
					Property = "_facilitynum",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0,
				},
				new ColumnDefinition("roiextitemnum", DataType.Integer)
				{
					Property = "_roiextitemnum",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0,
				},
				new ColumnDefinition("extcostperitem", DataType.Integer)
				{
					Property = "_extcostperitem",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0,
				},
			};

			// The only multi-column index in this file: one unique index over facilitynum and
			// roiextitemnum, taken from positions 0 and 1. As declared, each item may appear at
			// most once per facility.
			IndexDefinition[] indexes = new IndexDefinition[] {
				new IndexDefinition("roiextitemxfacility1",
					new ColumnDefinition[]{ columns[0], columns[1] },
					DbSpace.Indexes){ IsUnique = true},
			};

			return new TableDefinition(
				"roiextitemxfacility",
				columns,
				indexes,
				DbSpace.Indexes,
				typeof(roiextitemxfacility),
				"dranerel");
		}
		#endregion Table Definition

		#region Member Columns
		#region class Columns
		/// <summary>
		/// A class that just contains definitions of all the
		/// column objects for this table.
		/// </summary>
		public static class Columns
		{
			 public static readonly IntegerColumn FACILITYNUM = DatabaseColumn.Create<IntegerColumn>(nameof(facilitynum), _tableDef);
			 public static readonly IntegerColumn ROIEXTITEMNUM = DatabaseColumn.Create<IntegerColumn>(nameof(roiextitemnum), _tableDef);
			 public static readonly IntegerColumn EXTCOSTPERITEM = DatabaseColumn.Create<IntegerColumn>(nameof(extcostperitem), _tableDef);
			 /// <summary>
			 /// Lists the three column objects in definition order, matching the mapping order in
			 /// InitializeColumns.
			 /// </summary>
			 public static readonly AllColumns All = DatabaseColumn.Create((IEnumerable<DatabaseColumn>)new DatabaseColumn[] {
				FACILITYNUM,
				ROIEXTITEMNUM,
				EXTCOSTPERITEM});
		}
		#endregion class Columns

		public static class ColumnNames
		{
			public const string FACILITYNUM = nameof(facilitynum); 
			public const string ROIEXTITEMNUM = nameof(roiextitemnum); 
			public const string EXTCOSTPERITEM = nameof(extcostperitem); 
		}
		#endregion
	}
	#endregion roiextitemxfacility class for table roiextitemxfacility

}
