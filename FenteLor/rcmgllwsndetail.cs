/*
 * Maps one row of the rcmgllwsndetail table onto a serializable DataObject with ten columns: nine
 * long integers and one DateTime. initTableDef runs once during static initialization and builds
 * the column list, a unique index on the key and three plain indexes. The nested Columns class
 * creates typed column objects against that shared definition, and ColumnNames repeats the names
 * as constants for the setters. InitializeColumns gives the mapper references to every backing
 * field for loading, while the public properties send each write through setFieldIfDifferent.
 * SetMaxnumKey assigns rcmgllwsnnum from KeyGenerator only if it is still zero.
 */
using System;
using Meldanix.Data;
using FenteLor;
using FenteLor.Common;

namespace FenteLor
{
	[Serializable]
public sealed class rcmgllwsndetail
				: DataObject				{
						
		/// <summary>
		/// All instances return the same static definition built by initTableDef.
		/// </summary>
		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}

		#region Columns Interface
		private long _rcmgllwsnnum;
		/// <summary>
		/// The long fields start at 0 unless a setter or the mapper changes them, and the key
		/// field's 0 is what SetMaxnumKey tests for.
		/// </summary>
		private long _sequencenum;
		private long _itemnum;
		private long _rcmtwfinancenum;
		private long _rcmfacilitynum;
		/// <summary>
		/// The date starts at the library's default DateTime rather than DateTime.MinValue, so an
		/// unset date holds that default.
		/// </summary>
		private DateTime _rcmglprocesseddate = Default.ONBASE_DEFAULT_DATETIME;
		private long _rcmglversionnumber;
		private long _rcmtwfinancdtlnum;
		private long _rcmtwgldtlnum;
		private long _rcmtwglnum;
		/// <summary>
		/// Cache for TableName; null until first read.
		/// </summary>
		private static string _tableName;
		
		public long rcmgllwsnnum {
			get {
				return _rcmgllwsnnum;
			}
			set {
				// Writes go through setFieldIfDifferent with the column's name instead of
				// assigning the field directly; all ten setters follow this pattern.
				setFieldIfDifferent(ref _rcmgllwsnnum, value, ColumnNames.RCMGLLWSNNUM);
			}
		}
		
		public long sequencenum {
			get {
				return _sequencenum;
			}
			set {
				setFieldIfDifferent(ref _sequencenum, value, ColumnNames.SEQUENCENUM);
			}
		}
		
		public long itemnum {
			get {
				return _itemnum;
			}
			set {
				setFieldIfDifferent(ref _itemnum, value, ColumnNames.ITEMNUM);
			}
		}
		
		public long rcmtwfinancenum {
			get {
				return _rcmtwfinancenum;
			}
			set {
				setFieldIfDifferent(ref _rcmtwfinancenum, value, ColumnNames.RCMTWFINANCENUM);
			}
		}
		
		public long rcmfacilitynum {
			get {
				return _rcmfacilitynum;
			}
			set {
				setFieldIfDifferent(ref _rcmfacilitynum, value, ColumnNames.RCMFACILITYNUM);
			}
		}
		
		public DateTime rcmglprocesseddate {
			get {
				return this._rcmglprocesseddate;
			}
			set {
				// The DateTime setter uses the same call as the long ones, passing its value and
				// column name to setFieldIfDifferent.
				setFieldIfDifferent(ref this._rcmglprocesseddate, value, ColumnNames.RCMGLPROCESSEDDATE);
			}
		}
		
		public long rcmglversionnumber {
			get {
				return _rcmglversionnumber;
			}
			set {
				setFieldIfDifferent(ref _rcmglversionnumber, value, ColumnNames.RCMGLVERSIONNUMBER);
			}
		}
		
		public long rcmtwfinancdtlnum {
			get {
				return _rcmtwfinancdtlnum;
			}
			set {
				setFieldIfDifferent(ref _rcmtwfinancdtlnum, value, ColumnNames.RCMTWFINANCDTLNUM);
			}
		}
		
		public long rcmtwgldtlnum {
			get {
				return _rcmtwgldtlnum;
			}
			set {
				setFieldIfDifferent(ref _rcmtwgldtlnum, value, ColumnNames.RCMTWGLDTLNUM);
			}
		}
		
		public long rcmtwglnum {
			get {
				return _rcmtwglnum;
			}
			set {
				setFieldIfDifferent(ref _rcmtwglnum, value, ColumnNames.RCMTWGLNUM);
			}
		}
		#endregion

		#region Static Methods
		/// <summary>
		/// Built on first read from the class name and then cached; it matches the table name used
		/// in initTableDef.
		/// </summary>
		public static string TableName
		{
			get 
			{
				if(_tableName == null)
				{
					_tableName = typeof(rcmgllwsndetail).Name;
				}
				return _tableName;
			}
		}
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			// The delegate captures this and passes each of the ten backing fields by ref, so
			// values the mapper stores reach the fields without running the property setters.
			builder.SetMapAction(delegate(IDataObjectMapper objectMapper)
			{
				objectMapper.MapColumn(ref this._rcmgllwsnnum, Columns.RCMGLLWSNNUM);
				objectMapper.MapColumn(ref this._sequencenum, Columns.SEQUENCENUM);
				objectMapper.MapColumn(ref this._itemnum, Columns.ITEMNUM);
				objectMapper.MapColumn(ref this._rcmtwfinancenum, Columns.RCMTWFINANCENUM);
				objectMapper.MapColumn(ref this._rcmfacilitynum, Columns.RCMFACILITYNUM);
				// The only DateTime field is mapped to the DateTimeColumn; the other nine use
				// IntegerColumn, so field and column types line up one to one.
				objectMapper.MapColumn(ref this._rcmglprocesseddate, Columns.RCMGLPROCESSEDDATE);
				objectMapper.MapColumn(ref this._rcmglversionnumber, Columns.RCMGLVERSIONNUMBER);
				objectMapper.MapColumn(ref this._rcmtwfinancdtlnum, Columns.RCMTWFINANCDTLNUM);
				objectMapper.MapColumn(ref this._rcmtwgldtlnum, Columns.RCMTWGLDTLNUM);
				objectMapper.MapColumn(ref this._rcmtwglnum, Columns.RCMTWGLNUM);
			});
		}
		#endregion

		#region Methods
		public rcmgllwsndetail() : base()
		{
		}
		
		/// <summary>
		/// Columns reads this field when it initializes; accessing it from the nested class first
		/// runs this class's static initializer, so the definition is set by then. It is static, so
		/// it is shared by all instances and not stored in their serialized fields.
		/// </summary>
		[NonSerialized()]
		private static TableDefinition _tableDef = initTableDef();
		public static class Columns
		{
			
			public static readonly IntegerColumn RCMGLLWSNNUM = DatabaseColumn.Create<IntegerColumn>("rcmgllwsnnum", _tableDef);
			
			public static readonly IntegerColumn SEQUENCENUM = DatabaseColumn.Create<IntegerColumn>("sequencenum", _tableDef);
			
			public static readonly IntegerColumn ITEMNUM = DatabaseColumn.Create<IntegerColumn>("itemnum", _tableDef);
			
			public static readonly IntegerColumn RCMTWFINANCENUM = DatabaseColumn.Create<IntegerColumn>("rcmtwfinancenum", _tableDef);
			
			public static readonly IntegerColumn RCMFACILITYNUM = DatabaseColumn.Create<IntegerColumn>("rcmfacilitynum", _tableDef);
			
			public static readonly DateTimeColumn RCMGLPROCESSEDDATE = DatabaseColumn.Create<DateTimeColumn>("rcmglprocesseddate", _tableDef);
			
			public static readonly IntegerColumn RCMGLVERSIONNUMBER = DatabaseColumn.Create<IntegerColumn>("rcmglversionnumber", _tableDef);
			
			public static readonly IntegerColumn RCMTWFINANCDTLNUM = DatabaseColumn.Create<IntegerColumn>("rcmtwfinancdtlnum", _tableDef);
			
			public static readonly IntegerColumn RCMTWGLDTLNUM = DatabaseColumn.Create<IntegerColumn>("rcmtwgldtlnum", _tableDef);
			
			public static readonly IntegerColumn RCMTWGLNUM = DatabaseColumn.Create<IntegerColumn>("rcmtwglnum", _tableDef);
			
			/// <summary>
			/// Holds all ten columns in the order of the definition's column array; a new column
			/// has to be added here as well as to Columns, ColumnNames, the map action and
			/// initTableDef.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {RCMGLLWSNNUM, SEQUENCENUM, ITEMNUM, RCMTWFINANCENUM, RCMFACILITYNUM, RCMGLPROCESSEDDATE, RCMGLVERSIONNUMBER, RCMTWFINANCDTLNUM, RCMTWGLDTLNUM, RCMTWGLNUM});
		}
		public static class ColumnNames
		{
			
			public const string RCMGLLWSNNUM = "rcmgllwsnnum";
			
			public const string SEQUENCENUM = "sequencenum";
			
			public const string ITEMNUM = "itemnum";
			
			public const string RCMTWFINANCENUM = "rcmtwfinancenum";
			
			public const string RCMFACILITYNUM = "rcmfacilitynum";
			
			public const string RCMGLPROCESSEDDATE = "rcmglprocesseddate";
			
			public const string RCMGLVERSIONNUMBER = "rcmglversionnumber";
			
			public const string RCMTWFINANCDTLNUM = "rcmtwfinancdtlnum";
			
			public const string RCMTWGLDTLNUM = "rcmtwgldtlnum";
			
			public const string RCMTWGLNUM = "rcmtwglnum";
		}

		#endregion

		#region Table Definition
		/// <summary>
		/// Each column appears as a name string here, in Columns and in ColumnNames, and the copies
		/// must match. Property stores the backing field's name as text, so renaming a field leaves
		/// it unchanged.
		/// </summary>
		internal static TableDefinition initTableDef()
		{
			ColumnDefinition _rcmgllwsnnum = new ColumnDefinition("rcmgllwsnnum", DataType.Integer);
			_rcmgllwsnnum.Property = "_rcmgllwsnnum";
			// The key is primary but not identity; SetMaxnumKey supplies its value in code.
			_rcmgllwsnnum.IsPrimary = true;
			_rcmgllwsnnum.IsIdentity = false;
													_rcmgllwsnnum.MaxNumKey = 1147;
															ColumnDefinition _sequencenum = new ColumnDefinition("sequencenum", DataType.Integer);
			_sequencenum.Property = "_sequencenum";
			_sequencenum.IsPrimary = false;
			_sequencenum.IsIdentity = false;
													_sequencenum.MaxNumKey = 0;
															ColumnDefinition _itemnum = new ColumnDefinition("itemnum", DataType.Integer);
			_itemnum.Property = "_itemnum";
			_itemnum.IsPrimary = false;
			_itemnum.IsIdentity = false;
													_itemnum.MaxNumKey = 0;
															ColumnDefinition _rcmtwfinancenum = new ColumnDefinition("rcmtwfinancenum", DataType.Integer);
			_rcmtwfinancenum.Property = "_rcmtwfinancenum";
			_rcmtwfinancenum.IsPrimary = false;
			_rcmtwfinancenum.IsIdentity = false;
													_rcmtwfinancenum.MaxNumKey = 0;
															ColumnDefinition _rcmfacilitynum = new ColumnDefinition("rcmfacilitynum", DataType.Integer);
			_rcmfacilitynum.Property = "_rcmfacilitynum";
			_rcmfacilitynum.IsPrimary = false;
			_rcmfacilitynum.IsIdentity = false;
													_rcmfacilitynum.MaxNumKey = 0;
															// Declared with DataType.DateTime to match the
															// DateTime field and the DateTimeColumn in Columns.
															ColumnDefinition _rcmglprocesseddate = new ColumnDefinition("rcmglprocesseddate", DataType.DateTime);
			_rcmglprocesseddate.Property = "_rcmglprocesseddate";
			_rcmglprocesseddate.IsPrimary = false;
			_rcmglprocesseddate.IsIdentity = false;
													_rcmglprocesseddate.MaxNumKey = 0;
															ColumnDefinition _rcmglversionnumber = new ColumnDefinition("rcmglversionnumber", DataType.Integer);
			_rcmglversionnumber.Property = "_rcmglversionnumber";
			_rcmglversionnumber.IsPrimary = false;
			_rcmglversionnumber.IsIdentity = false;
													_rcmglversionnumber.MaxNumKey = 0;
															ColumnDefinition _rcmtwfinancdtlnum = new ColumnDefinition("rcmtwfinancdtlnum", DataType.Integer);
			_rcmtwfinancdtlnum.Property = "_rcmtwfinancdtlnum";
			_rcmtwfinancdtlnum.IsPrimary = false;
			_rcmtwfinancdtlnum.IsIdentity = false;
													_rcmtwfinancdtlnum.MaxNumKey = 0;
															ColumnDefinition _rcmtwgldtlnum = new ColumnDefinition("rcmtwgldtlnum", DataType.Integer);
			_rcmtwgldtlnum.Property = "_rcmtwgldtlnum";
			_rcmtwgldtlnum.IsPrimary = false;
			_rcmtwgldtlnum.IsIdentity = false;
													_rcmtwgldtlnum.MaxNumKey = 0;
															ColumnDefinition _rcmtwglnum = new ColumnDefinition("rcmtwglnum", DataType.Integer);
			_rcmtwglnum.Property = "_rcmtwglnum";
			_rcmtwglnum.IsPrimary = false;
			_rcmtwglnum.IsIdentity = false;
													_rcmtwglnum.MaxNumKey = 0;
															
																																							// Unique index on the key column alone, so each key
																																							// value can appear in only one row.
																																							IndexDefinition _IDX_rcmgllwsndetail1 = new IndexDefinition("rcmgllwsndetail1", new ColumnDefinition[] {_rcmgllwsnnum }, DbSpace.DS1);
															_IDX_rcmgllwsndetail1.IsUnique = true;
																					// The three following indexes each cover one column
																					// and do not set IsUnique, so unlike the key index
																					// they are not marked unique.
																					IndexDefinition _IDX_rcmgllwsndetail2 = new IndexDefinition("rcmgllwsndetail2", new ColumnDefinition[] {_rcmfacilitynum }, DbSpace.DS1);
																					IndexDefinition _IDX_rcmgllwsndetail3 = new IndexDefinition("rcmgllwsndetail3", new ColumnDefinition[] {_rcmglprocesseddate }, DbSpace.DS1);
																					IndexDefinition _IDX_rcmgllwsndetail4 = new IndexDefinition("rcmgllwsndetail4", new ColumnDefinition[] {_rcmtwfinancenum }, DbSpace.DS1);
			// All four indexes and the table share the same DbSpace value.
			return new TableDefinition("rcmgllwsndetail", new ColumnDefinition[] {_rcmgllwsnnum, _sequencenum, _itemnum, _rcmtwfinancenum, _rcmfacilitynum, _rcmglprocesseddate, _rcmglversionnumber, _rcmtwfinancdtlnum, _rcmtwgldtlnum, _rcmtwglnum }, new IndexDefinition[] {_IDX_rcmgllwsndetail1, _IDX_rcmgllwsndetail2, _IDX_rcmgllwsndetail3, _IDX_rcmgllwsndetail4 }, DbSpace.DS1, typeof(rcmgllwsndetail), "dranerel");
		}
		
		#endregion

					
		#region HNAC checking code
		/// <summary>
		/// Returns false for every instance.
		/// </summary>
		public override bool UseNonStandardKeyGeneration
		{
			get
			{
				return false;
			}
		}
		#endregion

		#region Maximum Num Key
    public override void SetMaxnumKey(string dataSourceName)
    {
      // The key is generated only when it is still 0. A new object gets one on the first call, and
      // a later call or an object loaded with, say, 15 keeps its existing value.
      if(this.rcmgllwsnnum == 0)
      {
        this.rcmgllwsnnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.RevenueCycleManagementGeneralLedgerLawsonNum);
      }
		
    }
    #endregion

	}

}
