/*
 * Maps one row of the ihependingitem table: ten columns, with ihependingitemnum as the primary key
 * and lastmodifieddate as the only DateTime column. initTableDef builds the schema once into a
 * static field that the nested Columns objects are bound to. Properties expose private fields and
 * send writes through setFieldIfDifferent, using names from ColumnNames. InitializeColumns ties
 * the same fields to the typed columns by reference for loading and saving, and SetMaxnumKey
 * assigns the key from the legacy generator only while it is zero. Unlike iheorphanitem, the key
 * is the first column and the table sits in DbSpace.Default.
 */
namespace FenteLor
{
    //
    // This file was content generated. 
    //
	using Meldanix.Data;
    
    [System.Serializable]
    public sealed class ihependingitem : DataObject
    {
#region Schema

		/// <summary>
		/// Set once during type initialization. The Columns initializers read this field, which
		/// runs this initializer first, so they get the built schema and not null.
		/// </summary>
		[System.NonSerialized]
		static TableDefinition _tableDef = initTableDef();

		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}

        /// <summary>
        /// All starts with the key column and keeps the order used in InitializeColumns and
        /// initTableDef.
        /// </summary>
        public static class Columns
        {
			public static readonly IntegerColumn IHEPENDINGITEMNUM = DatabaseColumn.Create<IntegerColumn>("ihependingitemnum", _tableDef);
			public static readonly IntegerColumn ITEMNUM = DatabaseColumn.Create<IntegerColumn>("itemnum", _tableDef);
			public static readonly IntegerColumn FILETYPENUM = DatabaseColumn.Create<IntegerColumn>("filetypenum", _tableDef);
			public static readonly IntegerColumn DOCREVNUM = DatabaseColumn.Create<IntegerColumn>("docrevnum", _tableDef);
			public static readonly IntegerColumn EVENTTYPE = DatabaseColumn.Create<IntegerColumn>("eventtype", _tableDef);
			public static readonly IntegerColumn STATUS = DatabaseColumn.Create<IntegerColumn>("status", _tableDef);
			public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
			public static readonly IntegerColumn IHECOMMUNITYNUM = DatabaseColumn.Create<IntegerColumn>("ihecommunitynum", _tableDef);
			public static readonly IntegerColumn IHEENDPOINTNUM = DatabaseColumn.Create<IntegerColumn>("iheendpointnum", _tableDef);
			public static readonly DateTimeColumn LASTMODIFIEDDATE = DatabaseColumn.Create<DateTimeColumn>("lastmodifieddate", _tableDef);
            public static readonly AllColumns All = DatabaseColumn.Create(
				IHEPENDINGITEMNUM,
				ITEMNUM,
				FILETYPENUM,
				DOCREVNUM,
				EVENTTYPE,
				STATUS,
				FLAGS,
				IHECOMMUNITYNUM,
				IHEENDPOINTNUM,
				LASTMODIFIEDDATE);
        }
		
        /// <summary>
        /// Plain-string copies of the column names, used as the third argument of every
        /// setFieldIfDifferent call below.
        /// </summary>
        public static class ColumnNames
        {
			public const string IHEPENDINGITEMNUM = "ihependingitemnum";
			public const string ITEMNUM = "itemnum";
			public const string FILETYPENUM = "filetypenum";
			public const string DOCREVNUM = "docrevnum";
			public const string EVENTTYPE = "eventtype";
			public const string STATUS = "status";
			public const string FLAGS = "flags";
			public const string IHECOMMUNITYNUM = "ihecommunitynum";
			public const string IHEENDPOINTNUM = "iheendpointnum";
			public const string LASTMODIFIEDDATE = "lastmodifieddate";
        }

		/// <summary>
		/// Initializes column values for new objects from DefaultValue attributes.
		/// Uses default datetime to allow server side override. 
		/// </summary>
		public ihependingitem()
		{
			// lastmodifieddate starts at the shared default datetime, assigned to the field
			// without going through setFieldIfDifferent. The long fields stay zero, so the key is
			// unassigned until SetMaxnumKey runs.
			_lastmodifieddate = Common.Default.ONBASE_DEFAULT_DATETIME;
		}

		private long _ihependingitemnum;

		private long _itemnum;

		private long _filetypenum;

		private long _docrevnum;

		private long _eventtype;

		private long _status;

		private long _flags;

		private long _ihecommunitynum;

		private long _iheendpointnum;

		private System.DateTime _lastmodifieddate;

        /// <summary>
        /// Number (principal key)
		/// </summary>
		public long ihependingitemnum
		{
			get
			{
				return _ihependingitemnum;
			}
			set
			{
				// A nonzero value set here before SetMaxnumKey runs is kept as the key rather than
				// replaced.
				setFieldIfDifferent(ref _ihependingitemnum, value, ColumnNames.IHEPENDINGITEMNUM);
			}			
		}

        /// <summary>
        /// Number
		/// </summary>
		public long itemnum
		{
			get
			{
				return _itemnum;
			}
			set
			{
				// Same setter pattern as the key: the field is passed by reference and the column
				// name is passed as a string.
				setFieldIfDifferent(ref _itemnum, value, ColumnNames.ITEMNUM);
			}			
		}

        /// <summary>
        /// Number
		/// </summary>
		public long filetypenum
		{
			get
			{
				return _filetypenum;
			}
			set
			{
				setFieldIfDifferent(ref _filetypenum, value, ColumnNames.FILETYPENUM);
			}			
		}

        /// <summary>
        /// Number
		/// </summary>
		public long docrevnum
		{
			get
			{
				return _docrevnum;
			}
			set
			{
				setFieldIfDifferent(ref _docrevnum, value, ColumnNames.DOCREVNUM);
			}			
		}

        /// <summary>
        /// Number
		/// </summary>
		public long eventtype
		{
			get
			{
				return _eventtype;
			}
			set
			{
				setFieldIfDifferent(ref _eventtype, value, ColumnNames.EVENTTYPE);
			}			
		}

        /// <summary>
        /// Number
		/// </summary>
		public long status
		{
			get
			{
				return _status;
			}
			set
			{
				setFieldIfDifferent(ref _status, value, ColumnNames.STATUS);
			}			
		}

        /// <summary>
        /// Number
		/// </summary>
		public long flags
		{
			get
			{
				return _flags;
			}
			set
			{
				setFieldIfDifferent(ref _flags, value, ColumnNames.FLAGS);
			}			
		}

        /// <summary>
        /// Number
		/// </summary>
		public long ihecommunitynum
		{
			get
			{
				return _ihecommunitynum;
			}
			set
			{
				setFieldIfDifferent(ref _ihecommunitynum, value, ColumnNames.IHECOMMUNITYNUM);
			}			
		}

        /// <summary>
        /// Number
		/// </summary>
		public long iheendpointnum
		{
			get
			{
				return _iheendpointnum;
			}
			set
			{
				setFieldIfDifferent(ref _iheendpointnum, value, ColumnNames.IHEENDPOINTNUM);
			}			
		}

        /// <summary>
        /// Datetime
		/// </summary>
		public System.DateTime lastmodifieddate
		{
			get
			{
				return _lastmodifieddate;
			}
			set
			{
				setFieldIfDifferent(ref _lastmodifieddate, value, ColumnNames.LASTMODIFIEDDATE);
			}			
		}
#endregion

#region Data Access

		private static string _tableName;

		/// <summary>
		/// Caches "ihependingitem", taken from the type name, on first read. It equals the table
		/// name passed to TableDefinition in initTableDef.
		/// </summary>
		public static string TableName
		{
			get
			{
				if (_tableName == null)
				{
					_tableName = typeof(ihependingitem).Name;
				}

				return _tableName;
			}
		}

		/// <summary>
		/// Binds each private field by reference to its typed column, in the order of Columns.All,
		/// so the mapper reads and writes the fields and not the properties.
		/// </summary>
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{			
			builder.SetMapAction(objectMapper =>
			{
				objectMapper.MapColumn(ref _ihependingitemnum, Columns.IHEPENDINGITEMNUM);
				objectMapper.MapColumn(ref _itemnum, Columns.ITEMNUM);
				objectMapper.MapColumn(ref _filetypenum, Columns.FILETYPENUM);
				objectMapper.MapColumn(ref _docrevnum, Columns.DOCREVNUM);
				objectMapper.MapColumn(ref _eventtype, Columns.EVENTTYPE);
				objectMapper.MapColumn(ref _status, Columns.STATUS);
				objectMapper.MapColumn(ref _flags, Columns.FLAGS);
				objectMapper.MapColumn(ref _ihecommunitynum, Columns.IHECOMMUNITYNUM);
				objectMapper.MapColumn(ref _iheendpointnum, Columns.IHEENDPOINTNUM);
				objectMapper.MapColumn(ref _lastmodifieddate, Columns.LASTMODIFIEDDATE);
			});
		}

		public override void SetMaxnumKey(string dataSourceName)
		{

			// Only a zero key is replaced. For example, a new object with key 0 receives the next
			// legacy key for dataSourceName, while an object already holding 42 keeps 42.
			if (ihependingitemnum == 0)
				ihependingitemnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.IHEPendingItemNum);

		}

		/// <summary>
		/// Fixed at false for this table, like the other two tables here.
		/// </summary>
		public override bool UseNonStandardKeyGeneration
		{
			get
			{
				return false;
			}
		}

        /// <summary>
        /// Builds the ten column definitions in Columns order. Column 0 is the only one marked
        /// primary and the only one with a nonzero MaxNumKey; each Property string names the
        /// backing field as text.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            ColumnDefinition[] columns = new ColumnDefinition[10];
			columns[0] = new ColumnDefinition("ihependingitemnum", DataType.Integer);
			columns[0].Property = "_ihependingitemnum";
			columns[0].IsPrimary = true;
			columns[0].IsIdentity = false;
			columns[0].MaxNumKey = 930;
			columns[1] = new ColumnDefinition("itemnum", DataType.Integer);
			columns[1].Property = "_itemnum";
			columns[1].IsPrimary = false;
			columns[1].IsIdentity = false;
			columns[1].MaxNumKey = 0;
			columns[2] = new ColumnDefinition("filetypenum", DataType.Integer);
			columns[2].Property = "_filetypenum";
			columns[2].IsPrimary = false;
			columns[2].IsIdentity = false;
			columns[2].MaxNumKey = 0;
			columns[3] = new ColumnDefinition("docrevnum", DataType.Integer);
			columns[3].Property = "_docrevnum";
			columns[3].IsPrimary = false;
			columns[3].IsIdentity = false;
			columns[3].MaxNumKey = 0;
			columns[4] = new ColumnDefinition("eventtype", DataType.Integer);
			columns[4].Property = "_eventtype";
			columns[4].IsPrimary = false;
			columns[4].IsIdentity = false;
			columns[4].MaxNumKey = 0;
			columns[5] = new ColumnDefinition("status", DataType.Integer);
			columns[5].Property = "_status";
			columns[5].IsPrimary = false;
			columns[5].IsIdentity = false;
			columns[5].MaxNumKey = 0;
			columns[6] = new ColumnDefinition("flags", DataType.Integer);
			columns[6].Property = "_flags";
			columns[6].IsPrimary = false;
			columns[6].IsIdentity = false;
			columns[6].MaxNumKey = 0;
			columns[7] = new ColumnDefinition("ihecommunitynum", DataType.Integer);
			columns[7].Property = "_ihecommunitynum";
			columns[7].IsPrimary = false;
			columns[7].IsIdentity = false;
			columns[7].MaxNumKey = 0;
			columns[8] = new ColumnDefinition("iheendpointnum", DataType.Integer);
			columns[8].Property = "_iheendpointnum";
			columns[8].IsPrimary = false;
			columns[8].IsIdentity = false;
			columns[8].MaxNumKey = 0;
			columns[9] = new ColumnDefinition("lastmodifieddate", DataType.DateTime);
			columns[9].Property = "_lastmodifieddate";
			columns[9].IsPrimary = false;
			columns[9].IsIdentity = false;
			columns[9].MaxNumKey = 0;
			// Three indexes in DbSpace.Default. ihependingitem1 covers the key alone,
			// ihependingitem2 covers itemnum, filetypenum and docrevnum in that order, and
			// ihependingitem3 covers status first, then ihecommunitynum.
			IndexDefinition[] indices = new IndexDefinition[3];
			indices[0] = new IndexDefinition("ihependingitem1", new ColumnDefinition[] {
				columns[0]}, DbSpace.Default);
			indices[1] = new IndexDefinition("ihependingitem2", new ColumnDefinition[] {
				columns[1],
				columns[2],
				columns[3]}, DbSpace.Default);
			indices[2] = new IndexDefinition("ihependingitem3", new ColumnDefinition[] {
				columns[5],
				columns[7]}, DbSpace.Default);
			// Both the table and its indexes go in DbSpace.Default, unlike iheorphanitem.
			return new TableDefinition("ihependingitem", columns, indices, DbSpace.Default, typeof(ihependingitem), "dranerel");
		}
#endregion

    }
}
