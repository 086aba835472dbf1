/*
 * Defines four sealed DataObject record classes, each describing one database table: its column
 * definitions and indexes, typed column handles for queries, string column names, and properties
 * over private backing fields. Each class builds its TableDefinition once, in initTableDef, during
 * static initialization. GetTableDefinition returns that definition, and the nested Columns
 * handles are created against it. InitializeColumns registers a mapping action that pairs every
 * backing field with its column by reference, and each property setter passes its field and column
 * name to setFieldIfDifferent. Two classes fill an unset primary key through KeyGenerator in
 * SetMaxnumKey; the other two leave that method empty.
 */
using System;
using Meldanix.Data;

namespace FenteLor
{
	/// <summary>
   /// This class is part of the metadata generation classes for the project: FenteLor
	/// </summary>
	[Serializable]
	public sealed class roipricingpolicyrule  :  DataObject 
	{
		public roipricingpolicyrule() { }

		/// <summary>
		/// Returns the definition that initTableDef built once during static initialization, so
		/// every instance of this class shares the same object.
		/// </summary>
		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}
		/// <summary>
		/// Set by the static initializer before any instance or Columns handle reads it.
		/// initTableDef must not touch Columns: Columns reads _tableDef, and while the outer static
		/// initializer is still running it would see null.
		/// </summary>
		[NonSerialized()]
		static  TableDefinition _tableDef = initTableDef();
		#region field variables

		/// <summary>
		/// Defines a table column which can be referenced as a database criteria object, for use in queries.
		/// </summary>
		public static class Columns 
		{
			/// <summary>
			/// Each handle is bound to _tableDef by its column name, so every string here must
			/// match a name in initTableDef. For example, "pricingrulenum" pairs with the first
			/// ColumnDefinition.
			/// </summary>
			public static  readonly IntegerColumn PRICINGRULENUM = DatabaseColumn.Create<IntegerColumn>("pricingrulenum", _tableDef);
			public static  readonly IntegerColumn PRICINGPOLICYNUM = DatabaseColumn.Create<IntegerColumn>("pricingpolicynum", _tableDef);
			public static  readonly CharColumn PRICINGRULENAME = DatabaseColumn.Create<CharColumn>("pricingrulename", _tableDef);
			public static  readonly IntegerColumn PRICINGRULETYPE = DatabaseColumn.Create<IntegerColumn>("pricingruletype", _tableDef);
			public static  readonly IntegerColumn PRICINGCOST = DatabaseColumn.Create<IntegerColumn>("pricingcost", _tableDef);
			public static  readonly IntegerColumn STARTPAGE = DatabaseColumn.Create<IntegerColumn>("startpage", _tableDef);
			public static  readonly IntegerColumn ENDPAGE = DatabaseColumn.Create<IntegerColumn>("endpage", _tableDef);
			public static  readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);

			/// <summary>
			/// All lists the handles in the same order as the column definitions and the mapping
			/// calls in InitializeColumns.
			/// </summary>
			public static  readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { PRICINGRULENUM, PRICINGPOLICYNUM, PRICINGRULENAME, PRICINGRULETYPE, PRICINGCOST, STARTPAGE, ENDPAGE, FLAGS });
		}
	/// <summary>
	/// String names for all of the columns in the object.  This is for documentation purposes only, each of the
	/// following strings should be used in place of the const that a new feature would have previously
	/// defined.  You can still use the Class.Columns.ColumnName DatabaseColumn constants via its DataObject inheritance.
	/// </summary>
		public static  class ColumnNames 
		{
			/// <summary>
			/// These constants repeat the name strings used by Columns, initTableDef and the
			/// property setters. Changing one without the others leaves them out of step.
			/// </summary>
			public const string PRICINGRULENUM = "pricingrulenum";
			public const string PRICINGPOLICYNUM = "pricingpolicynum";
			public const string PRICINGRULENAME = "pricingrulename";
			public const string PRICINGRULETYPE = "pricingruletype";
			public const string PRICINGCOST = "pricingcost";
			public const string STARTPAGE = "startpage";
			public const string ENDPAGE = "endpage";
			public const string FLAGS = "flags";
		}

		#endregion

		#region field properties

		/// <summary>
		/// Primary key. Zero means no key is assigned yet, and SetMaxnumKey checks for zero before
		/// generating one.
		/// </summary>
		public long pricingrulenum
		{
			get { return _pricingrulenum; }
			// Each setter passes the backing field by reference, plus the column name, to
			// setFieldIfDifferent in the DataObject base, instead of assigning the field directly.
			set { setFieldIfDifferent(ref _pricingrulenum, value, "pricingrulenum"); }
		}

		public long pricingpolicynum
		{
			get { return _pricingpolicynum; }
			set { setFieldIfDifferent(ref _pricingpolicynum, value, "pricingpolicynum"); }
		}

		/// <summary>
		/// Stored in a CHAR column declared with length 100 in initTableDef. The backing field
		/// starts from a shared default string constant rather than being left unassigned.
		/// </summary>
		public string pricingrulename
		{
			get { return _pricingrulename; }
			set { setFieldIfDifferent(ref _pricingrulename, value, "pricingrulename"); }
		}

		public long pricingruletype
		{
			get { return _pricingruletype; }
			set { setFieldIfDifferent(ref _pricingruletype, value, "pricingruletype"); }
		}

		public long pricingcost
		{
			get { return _pricingcost; }
			set { setFieldIfDifferent(ref _pricingcost, value, "pricingcost"); }
		}

		public long startpage
		{
			get { return _startpage; }
			set { setFieldIfDifferent(ref _startpage, value, "startpage"); }
		}

		public long endpage
		{
			get { return _endpage; }
			set { setFieldIfDifferent(ref _endpage, value, "endpage"); }
		}

		public long flags
		{
			get { return _flags; }
			set { setFieldIfDifferent(ref _flags, value, "flags"); }
		}

		#endregion

		/// <summary>
		/// Cache for TableName, filled on first read.
		/// </summary>
		static  string _tableName; 
		/// <summary>
		/// Yields the class name via typeof, which here equals the table name passed to
		/// TableDefinition ("roipricingpolicyrule"). Renaming the class would change this value but
		/// not the name inside the definition.
		/// </summary>
		public static string TableName 
		{
			get 
			{
				if (_tableName == null) 
				{
					_tableName = typeof(roipricingpolicyrule).Name;
				}
				return _tableName;
			}
		}

		/// <summary>
		/// Registers a lambda rather than mapping immediately. The lambda captures this instance
		/// and pairs each backing field, passed by ref, with its typed column handle, so the mapper
		/// can read or write the field itself.
		/// </summary>
		protected override void InitializeColumns( DatabaseColumnBuilder builder )
		{
			builder.SetMapAction( ( IDataObjectMapper objectMapper ) =>
			{
				objectMapper.MapColumn( ref _pricingrulenum, Columns.PRICINGRULENUM );
				objectMapper.MapColumn( ref _pricingpolicynum, Columns.PRICINGPOLICYNUM );
				objectMapper.MapColumn( ref _pricingrulename, Columns.PRICINGRULENAME );
				objectMapper.MapColumn( ref _pricingruletype, Columns.PRICINGRULETYPE );
				objectMapper.MapColumn( ref _pricingcost, Columns.PRICINGCOST );
				objectMapper.MapColumn( ref _startpage, Columns.STARTPAGE );
				objectMapper.MapColumn( ref _endpage, Columns.ENDPAGE );
				objectMapper.MapColumn( ref _flags, Columns.FLAGS );
			});
		}

		/// <summary>
		/// Fills the primary key only while it is still 0, so a key set by the caller is kept.
		/// Example: a new rule with pricingrulenum 0 gets a value from KeyGenerator for the given
		/// data source under LegacyKeys.PricingRuleNum. A rule already holding 17 stays at 17.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{
			if (pricingrulenum == 0)
			{
				pricingrulenum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.PricingRuleNum);
			}
		}

		/// <summary>
		/// Returns false, telling the base class that this type does not use non-standard key
		/// generation.
		/// </summary>
		public override bool UseNonStandardKeyGeneration
		{
			get { return false; }
		}

		#region TableDefinitionCode

		/// <summary>
		/// Builds the schema of eight columns. pricingrulenum is the only primary column and the
		/// only one with a non-zero MaxNumKey. Each Property string holds a backing field's name as
		/// plain text, which the compiler will not update if the field is renamed.
		/// </summary>
		internal static TableDefinition initTableDef()
		{
			ColumnDefinition[] columnDefs = new ColumnDefinition[] {new ColumnDefinition("pricingrulenum", DataType.INTEGER) {Property = "_pricingrulenum", IsPrimary = true, IsIdentity = false, MaxNumKey = 852 }, 
				new ColumnDefinition("pricingpolicynum", DataType.INTEGER) {Property = "_pricingpolicynum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }, 
				new ColumnDefinition("pricingrulename", DataType.CHAR, 100) {Property = "_pricingrulename", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }, 
				new ColumnDefinition("pricingruletype", DataType.INTEGER) {Property = "_pricingruletype", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }, 
				new ColumnDefinition("pricingcost", DataType.INTEGER) {Property = "_pricingcost", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }, 
				new ColumnDefinition("startpage", DataType.INTEGER) {Property = "_startpage", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }, 
				new ColumnDefinition("endpage", DataType.INTEGER) {Property = "_endpage", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }, 
				new ColumnDefinition("flags", DataType.INTEGER) {Property = "_flags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }};

			// The first index is unique over the primary key; the second is over pricingpolicynum
			// without IsUnique. Columns are chosen by array position, so reordering columnDefs
			// changes which columns get indexed.
			IndexDefinition[] indexDefs = new IndexDefinition[] {new IndexDefinition("roipricingpolicyrule1", new ColumnDefinition[] {columnDefs[0]}, DbSpace.Tables) { IsUnique = true }, 
				new IndexDefinition("roipricingpolicyrule2", new ColumnDefinition[] {columnDefs[1]}, DbSpace.Tables) };

			// Combines table name, columns, indexes, storage space and this CLR type into one
			// definition. The last argument is passed through as written.
			return new TableDefinition("roipricingpolicyrule", columnDefs, indexDefs, DbSpace.Tables, typeof(roipricingpolicyrule), "dranerel" );
		}
		#endregion
		#region field variables

		/// <summary>
		/// Backing fields for the properties above. Their names must match the Property strings in
		/// initTableDef and the fields referenced in InitializeColumns.
		/// </summary>
		private long _pricingrulenum;
		private long _pricingpolicynum;
		private string _pricingrulename = Common.Default.ONBASE_DEFAULT_STRING;
		private long _pricingruletype;
		private long _pricingcost;
		private long _startpage;
		private long _endpage;
		private long _flags;

		#endregion
	}

	/// <summary>
   /// This class is part of the metadata generation classes for the project: FenteLor
	/// </summary>
	[Serializable]
	public sealed class roipricpolicyxfacility  :  DataObject 
	{
		public roipricpolicyxfacility() { }

		protected internal override TableDefinition GetTableDefinition()
		{
			// Returns the shared definition built once by this class's own initTableDef.
			return _tableDef;
		}
		[NonSerialized()]
		static  TableDefinition _tableDef = initTableDef();
		#region field variables

		/// <summary>
		/// Defines a table column which can be referenced as a database criteria object, for use in queries.
		/// </summary>
		public static class Columns 
		{
			/// <summary>
			/// Three columns, none of which initTableDef marks as primary.
			/// </summary>
			public static  readonly IntegerColumn FACILITYNUM = DatabaseColumn.Create<IntegerColumn>("facilitynum", _tableDef);
			public static  readonly IntegerColumn PRICINGPOLICYNUM = DatabaseColumn.Create<IntegerColumn>("pricingpolicynum", _tableDef);
			public static  readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);

			/// <summary>
			/// Same order as the column definitions and the mapping calls below.
			/// </summary>
			public static  readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { FACILITYNUM, PRICINGPOLICYNUM, FLAGS });
		}
	/// <summary>
	/// String names for all of the columns in the object.  This is for documentation purposes only, each of the
	/// following strings should be used in place of the const that a new feature would have previously
	/// defined.  You can still use the Class.Columns.ColumnName DatabaseColumn constants via its DataObject inheritance.
	/// </summary>
		public static  class ColumnNames 
		{
			public const string FACILITYNUM = "facilitynum";
			public const string PRICINGPOLICYNUM = "pricingpolicynum";
			public const string FLAGS = "flags";
		}

		#endregion

		#region field properties

		/// <summary>
		/// None of this class's three properties is a generated key, so callers must set every
		/// value themselves.
		/// </summary>
		public long facilitynum
		{
			get { return _facilitynum; }
			set { setFieldIfDifferent(ref _facilitynum, value, "facilitynum"); }
		}

		public long pricingpolicynum
		{
			get { return _pricingpolicynum; }
			set { setFieldIfDifferent(ref _pricingpolicynum, value, "pricingpolicynum"); }
		}

		public long flags
		{
			get { return _flags; }
			set { setFieldIfDifferent(ref _flags, value, "flags"); }
		}

		#endregion

		/// <summary>
		/// Lazily cached like the other classes' TableName; it yields "roipricpolicyxfacility",
		/// matching the name passed to TableDefinition.
		/// </summary>
		static  string _tableName; 
		public static string TableName 
		{
			get 
			{
				if (_tableName == null) 
				{
					_tableName = typeof(roipricpolicyxfacility).Name;
				}
				return _tableName;
			}
		}

		protected override void InitializeColumns( DatabaseColumnBuilder builder )
		{
			// Maps the three fields in the same order as Columns.All. A new field also needs a
			// ColumnDefinition, a Columns handle and a MapColumn call here to stay in step.
			builder.SetMapAction( ( IDataObjectMapper objectMapper ) =>
			{
				objectMapper.MapColumn( ref _facilitynum, Columns.FACILITYNUM );
				objectMapper.MapColumn( ref _pricingpolicynum, Columns.PRICINGPOLICYNUM );
				objectMapper.MapColumn( ref _flags, Columns.FLAGS );
			});
		}

		/// <summary>
		/// Empty: this table declares no primary column, so there is no key for this method to
		/// generate.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{
		}

		public override bool UseNonStandardKeyGeneration
		{
			get { return false; }
		}

		#region TableDefinitionCode

		internal static TableDefinition initTableDef()
		{
			// All three columns have IsPrimary false and MaxNumKey 0.
			ColumnDefinition[] columnDefs = new ColumnDefinition[] {new ColumnDefinition("facilitynum", DataType.INTEGER) {Property = "_facilitynum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }, 
				new ColumnDefinition("pricingpolicynum", DataType.INTEGER) {Property = "_pricingpolicynum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }, 
				new ColumnDefinition("flags", DataType.INTEGER) {Property = "_flags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }};

			// A single index on facilitynum. IsUnique is not set here, unlike the primary-key
			// indexes in roipricingpolicyrule and roirejectreason.
			IndexDefinition[] indexDefs = new IndexDefinition[] {new IndexDefinition("roipricpolicyxfacility1", new ColumnDefinition[] {columnDefs[0]}, DbSpace.Tables) };

			return new TableDefinition("roipricpolicyxfacility", columnDefs, indexDefs, DbSpace.Tables, typeof(roipricpolicyxfacility), "dranerel" );
		}
		#endregion
		#region field variables

		/// <summary>
		/// Backing fields whose names must match the Property strings in initTableDef.
		/// </summary>
		private long _facilitynum;
		private long _pricingpolicynum;
		private long _flags;

		#endregion
	}

	/// <summary>
   /// This class is part of the metadata generation classes for the project: FenteLor
	/// </summary>
	[Serializable]
	public sealed class roiprivs  :  DataObject 
	{
		public roiprivs() { }

		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}
		[NonSerialized()]
		static  TableDefinition _tableDef = initTableDef();
		#region field variables

		/// <summary>
		/// Defines a table column which can be referenced as a database criteria object, for use in queries.
		/// </summary>
		public static class Columns 
		{
			/// <summary>
			/// Both handles are bound to roiprivs' own _tableDef, not the definitions of the other
			/// classes in this file.
			/// </summary>
			public static  readonly IntegerColumn USERGROUPNUM = DatabaseColumn.Create<IntegerColumn>("usergroupnum", _tableDef);
			public static  readonly IntegerColumn USERPRIVILEGE0 = DatabaseColumn.Create<IntegerColumn>("userprivilege0", _tableDef);

			public static  readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { USERGROUPNUM, USERPRIVILEGE0 });
		}
	/// <summary>
	/// String names for all of the columns in the object.  This is for documentation purposes only, each of the
	/// following strings should be used in place of the const that a new feature would have previously
	/// defined.  You can still use the Class.Columns.ColumnName DatabaseColumn constants via its DataObject inheritance.
	/// </summary>
		public static  class ColumnNames 
		{
			public const string USERGROUPNUM = "usergroupnum";
			public const string USERPRIVILEGE0 = "userprivilege0";
		}

		#endregion

		#region field properties

		/// <summary>
		/// Neither property is a generated key; both values come from the caller.
		/// </summary>
		public long usergroupnum
		{
			get { return _usergroupnum; }
			set { setFieldIfDifferent(ref _usergroupnum, value, "usergroupnum"); }
		}

		public long userprivilege0
		{
			get { return _userprivilege0; }
			set { setFieldIfDifferent(ref _userprivilege0, value, "userprivilege0"); }
		}

		#endregion

		static  string _tableName; 
		/// <summary>
		/// Lazily cached; yields "roiprivs", the same name passed to TableDefinition.
		/// </summary>
		public static string TableName 
		{
			get 
			{
				if (_tableName == null) 
				{
					_tableName = typeof(roiprivs).Name;
				}
				return _tableName;
			}
		}

		protected override void InitializeColumns( DatabaseColumnBuilder builder )
		{
			// Pairs the two backing fields with their handles by reference. The order matches
			// Columns.All and initTableDef.
			builder.SetMapAction( ( IDataObjectMapper objectMapper ) =>
			{
				objectMapper.MapColumn( ref _usergroupnum, Columns.USERGROUPNUM );
				objectMapper.MapColumn( ref _userprivilege0, Columns.USERPRIVILEGE0 );
			});
		}

		/// <summary>
		/// Empty, as in roipricpolicyxfacility: neither column is primary, so there is nothing to
		/// generate.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{
		}

		public override bool UseNonStandardKeyGeneration
		{
			get { return false; }
		}

		#region TableDefinitionCode

		internal static TableDefinition initTableDef()
		{
			// Two integer columns, with no primary column and no non-zero MaxNumKey.
			ColumnDefinition[] columnDefs = new ColumnDefinition[] {new ColumnDefinition("usergroupnum", DataType.INTEGER) {Property = "_usergroupnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }, 
				new ColumnDefinition("userprivilege0", DataType.INTEGER) {Property = "_userprivilege0", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }};

			// A single index on usergroupnum, without IsUnique.
			IndexDefinition[] indexDefs = new IndexDefinition[] {new IndexDefinition("roiprivs1", new ColumnDefinition[] {columnDefs[0]}, DbSpace.Tables) };

			return new TableDefinition("roiprivs", columnDefs, indexDefs, DbSpace.Tables, typeof(roiprivs), "dranerel" );
		}
		#endregion
		#region field variables

		/// <summary>
		/// Field names must match the Property strings in initTableDef.
		/// </summary>
		private long _usergroupnum;
		private long _userprivilege0;

		#endregion
	}

	/// <summary>
   /// This class is part of the metadata generation classes for the project: FenteLor
	/// </summary>
	[Serializable]
	public sealed class roirejectreason  :  DataObject 
	{
		public roirejectreason() { }

		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}
		[NonSerialized()]
		static  TableDefinition _tableDef = initTableDef();
		#region field variables

		/// <summary>
		/// Defines a table column which can be referenced as a database criteria object, for use in queries.
		/// </summary>
		public static class Columns 
		{
			/// <summary>
			/// Two of these handles are CharColumn, matching the CHAR types declared for
			/// rejectreason and rejectreasonname in initTableDef.
			/// </summary>
			public static  readonly IntegerColumn REJECTREASONNUM = DatabaseColumn.Create<IntegerColumn>("rejectreasonnum", _tableDef);
			public static  readonly CharColumn REJECTREASON = DatabaseColumn.Create<CharColumn>("rejectreason", _tableDef);
			public static  readonly IntegerColumn FORMATNUM = DatabaseColumn.Create<IntegerColumn>("formatnum", _tableDef);
			public static  readonly CharColumn REJECTREASONNAME = DatabaseColumn.Create<CharColumn>("rejectreasonname", _tableDef);
			public static  readonly IntegerColumn FACILITYNUM = DatabaseColumn.Create<IntegerColumn>("facilitynum", _tableDef);

			public static  readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { REJECTREASONNUM, REJECTREASON, FORMATNUM, REJECTREASONNAME, FACILITYNUM });
		}
	/// <summary>
	/// String names for all of the columns in the object.  This is for documentation purposes only, each of the
	/// following strings should be used in place of the const that a new feature would have previously
	/// defined.  You can still use the Class.Columns.ColumnName DatabaseColumn constants via its DataObject inheritance.
	/// </summary>
		public static  class ColumnNames 
		{
			public const string REJECTREASONNUM = "rejectreasonnum";
			public const string REJECTREASON = "rejectreason";
			public const string FORMATNUM = "formatnum";
			public const string REJECTREASONNAME = "rejectreasonname";
			public const string FACILITYNUM = "facilitynum";
		}

		#endregion

		#region field properties

		/// <summary>
		/// Primary key. SetMaxnumKey treats 0 as unassigned.
		/// </summary>
		public long rejectreasonnum
		{
			get { return _rejectreasonnum; }
			set { setFieldIfDifferent(ref _rejectreasonnum, value, "rejectreasonnum"); }
		}

		/// <summary>
		/// Both string properties map to CHAR columns of length 250, and their backing fields start
		/// from the shared default string constant.
		/// </summary>
		public string rejectreason
		{
			get { return _rejectreason; }
			set { setFieldIfDifferent(ref _rejectreason, value, "rejectreason"); }
		}

		public long formatnum
		{
			get { return _formatnum; }
			set { setFieldIfDifferent(ref _formatnum, value, "formatnum"); }
		}

		public string rejectreasonname
		{
			get { return _rejectreasonname; }
			set { setFieldIfDifferent(ref _rejectreasonname, value, "rejectreasonname"); }
		}

		public long facilitynum
		{
			get { return _facilitynum; }
			set { setFieldIfDifferent(ref _facilitynum, value, "facilitynum"); }
		}

		#endregion

		static  string _tableName; 
		/// <summary>
		/// Lazily cached; yields "roirejectreason", the same name passed to TableDefinition.
		/// </summary>
		public static string TableName 
		{
			get 
			{
				if (_tableName == null) 
				{
					_tableName = typeof(roirejectreason).Name;
				}
				return _tableName;
			}
		}

		protected override void InitializeColumns( DatabaseColumnBuilder builder )
		{
			// Maps five fields in the same order as Columns.All, each passed by ref so the mapper
			// works on the field itself.
			builder.SetMapAction( ( IDataObjectMapper objectMapper ) =>
			{
				objectMapper.MapColumn( ref _rejectreasonnum, Columns.REJECTREASONNUM );
				objectMapper.MapColumn( ref _rejectreason, Columns.REJECTREASON );
				objectMapper.MapColumn( ref _formatnum, Columns.FORMATNUM );
				objectMapper.MapColumn( ref _rejectreasonname, Columns.REJECTREASONNAME );
				objectMapper.MapColumn( ref _facilitynum, Columns.FACILITYNUM );
			});
		}

		/// <summary>
		/// Same rule as in roipricingpolicyrule, but the key comes from LegacyKeys.RejectReasonNum.
		/// A reason with rejectreasonnum 0 gets a generated key; any non-zero value is kept.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{
			if (rejectreasonnum == 0)
			{
				rejectreasonnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.RejectReasonNum);
			}
		}

		/// <summary>
		/// Returns false, so this type also reports standard key generation to the base class.
		/// </summary>
		public override bool UseNonStandardKeyGeneration
		{
			get { return false; }
		}

		#region TableDefinitionCode

		internal static TableDefinition initTableDef()
		{
			// Five columns. rejectreasonnum is primary and the only column with a non-zero
			// MaxNumKey; both text columns are CHAR 250.
			ColumnDefinition[] columnDefs = new ColumnDefinition[] {new ColumnDefinition("rejectreasonnum", DataType.INTEGER) {Property = "_rejectreasonnum", IsPrimary = true, IsIdentity = false, MaxNumKey = 310 }, 
				new ColumnDefinition("rejectreason", DataType.CHAR, 250) {Property = "_rejectreason", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }, 
				new ColumnDefinition("formatnum", DataType.INTEGER) {Property = "_formatnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }, 
				new ColumnDefinition("rejectreasonname", DataType.CHAR, 250) {Property = "_rejectreasonname", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }, 
				new ColumnDefinition("facilitynum", DataType.INTEGER) {Property = "_facilitynum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }};

			// columnDefs[4] is facilitynum, so the second index covers the facility column.
			// Inserting a column before it in the array would quietly move that index to a
			// different column.
			IndexDefinition[] indexDefs = new IndexDefinition[] {new IndexDefinition("roirejectreason1", new ColumnDefinition[] {columnDefs[0]}, DbSpace.Tables) { IsUnique = true }, 
				new IndexDefinition("roirejectreason2", new ColumnDefinition[] {columnDefs[4]}, DbSpace.Tables) };

			// Table name, columns, indexes, storage space and CLR type, with the same trailing
			// argument as the other classes.
			return new TableDefinition("roirejectreason", columnDefs, indexDefs, DbSpace.Tables, typeof(roirejectreason), "dranerel" );
		}
		#endregion
		#region field variables

		/// <summary>
		/// Backing fields whose names must match the Property strings in initTableDef; the two
		/// string fields start from the shared default constant.
		/// </summary>
		private long _rejectreasonnum;
		private string _rejectreason = Common.Default.ONBASE_DEFAULT_STRING;
		private long _formatnum;
		private string _rejectreasonname = Common.Default.ONBASE_DEFAULT_STRING;
		private long _facilitynum;

		#endregion
	}
}
