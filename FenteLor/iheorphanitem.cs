/*
 * Describes one row of the iheorphanitem table to the data layer. A static TableDefinition built
 * once by initTableDef gives ten columns and three indexes, and the nested Columns and ColumnNames
 * classes expose those columns as typed objects and as plain strings. Each public property reads a
 * private long or DateTime field and sends writes through setFieldIfDifferent with the matching
 * column name. InitializeColumns binds the same fields to the typed columns by reference, so rows
 * can be loaded into and saved from the object. Before an insert, SetMaxnumKey fills the primary
 * key iheorphanitemnum from the legacy key generator while it is still zero.
 */
namespace FenteLor
{
    //
    // This file was content generated. 
    //
	using Meldanix.Data;
    
    [System.Serializable]
    public sealed class iheorphanitem : DataObject
    {
#region Schema

		/// <summary>
		/// Built once when the type is initialized. The Columns initializers read this field, and
		/// reading a static field of this class runs this initializer first, so those columns never
		/// see a null schema.
		/// </summary>
		[System.NonSerialized]
		static TableDefinition _tableDef = initTableDef();

		/// <summary>
		/// Every instance returns the same shared schema object; no per-instance copy is made here.
		/// </summary>
		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}

        /// <summary>
        /// Typed column objects bound to the shared schema. All lists the ten columns in the same
        /// order as the map action in InitializeColumns and the definitions in initTableDef.
        /// </summary>
        public static class Columns
        {
			public static readonly IntegerColumn ITEMNUM = DatabaseColumn.Create<IntegerColumn>("itemnum", _tableDef);
			public static readonly IntegerColumn FILETYPENUM = DatabaseColumn.Create<IntegerColumn>("filetypenum", _tableDef);
			public static readonly IntegerColumn DOCREVNUM = DatabaseColumn.Create<IntegerColumn>("docrevnum", _tableDef);
			public static readonly IntegerColumn EVENTTYPE = DatabaseColumn.Create<IntegerColumn>("eventtype", _tableDef);
			public static readonly IntegerColumn STATUS = DatabaseColumn.Create<IntegerColumn>("status", _tableDef);
			public static readonly DateTimeColumn LASTFAILEDDATE = DatabaseColumn.Create<DateTimeColumn>("lastfaileddate", _tableDef);
			public static readonly IntegerColumn IHECOMMUNITYNUM = DatabaseColumn.Create<IntegerColumn>("ihecommunitynum", _tableDef);
			public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
			public static readonly IntegerColumn IHEENDPOINTNUM = DatabaseColumn.Create<IntegerColumn>("iheendpointnum", _tableDef);
			public static readonly IntegerColumn IHEORPHANITEMNUM = DatabaseColumn.Create<IntegerColumn>("iheorphanitemnum", _tableDef);
            public static readonly AllColumns All = DatabaseColumn.Create(
				ITEMNUM,
				FILETYPENUM,
				DOCREVNUM,
				EVENTTYPE,
				STATUS,
				LASTFAILEDDATE,
				IHECOMMUNITYNUM,
				FLAGS,
				IHEENDPOINTNUM,
				IHEORPHANITEMNUM);
        }
		
        /// <summary>
        /// The same ten names as compile-time strings. The setters pass these to
        /// setFieldIfDifferent, and each one is spelled the same as the name given in initTableDef.
        /// </summary>
        public static class ColumnNames
        {
			public const string ITEMNUM = "itemnum";
			public const string FILETYPENUM = "filetypenum";
			public const string DOCREVNUM = "docrevnum";
			public const string EVENTTYPE = "eventtype";
			public const string STATUS = "status";
			public const string LASTFAILEDDATE = "lastfaileddate";
			public const string IHECOMMUNITYNUM = "ihecommunitynum";
			public const string FLAGS = "flags";
			public const string IHEENDPOINTNUM = "iheendpointnum";
			public const string IHEORPHANITEMNUM = "iheorphanitemnum";
        }

		/// <summary>
		/// Initializes column values for new objects from DefaultValue attributes.
		/// Uses default datetime to allow server side override. 
		/// </summary>
		public iheorphanitem()
		{
			// Only lastfaileddate gets a starting value here, and it is assigned to the field
			// directly, so setFieldIfDifferent is not called. Every long field starts at zero,
			// which leaves iheorphanitemnum unassigned until SetMaxnumKey runs.
			_lastfaileddate = Common.Default.ONBASE_DEFAULT_DATETIME;
		}

		private long _itemnum;

		private long _filetypenum;

		private long _docrevnum;

		private long _eventtype;

		private long _status;

		private System.DateTime _lastfaileddate;

		private long _ihecommunitynum;

		private long _flags;

		private long _iheendpointnum;

		private long _iheorphanitemnum;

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
				// Each setter in the class passes its backing field by reference and its column
				// name to setFieldIfDifferent. Adding a column therefore takes a field, a property
				// like this one, a ColumnNames entry, a Columns entry, a MapColumn call and a
				// ColumnDefinition.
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
        /// Datetime
		/// </summary>
		public System.DateTime lastfaileddate
		{
			get
			{
				return _lastfaileddate;
			}
			set
			{
				setFieldIfDifferent(ref _lastfaileddate, value, ColumnNames.LASTFAILEDDATE);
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
        /// Number (principal key)
		/// </summary>
		public long iheorphanitemnum
		{
			get
			{
				return _iheorphanitemnum;
			}
			set
			{
				// Setting the key to a nonzero value before SetMaxnumKey runs keeps that value
				// instead of a generated one.
				setFieldIfDifferent(ref _iheorphanitemnum, value, ColumnNames.IHEORPHANITEMNUM);
			}			
		}
#endregion

#region Data Access

		private static string _tableName;

		/// <summary>
		/// Lazily caches the class name, "iheorphanitem", which is the same text given as the table
		/// name to TableDefinition. Concurrent first reads all compute the same string.
		/// </summary>
		public static string TableName
		{
			get
			{
				if (_tableName == null)
				{
					_tableName = typeof(iheorphanitem).Name;
				}

				return _tableName;
			}
		}

		/// <summary>
		/// Registers one map action that pairs each private field by reference with its typed
		/// column. The mapper works on the fields themselves rather than on the properties.
		/// </summary>
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{			
			builder.SetMapAction(objectMapper =>
			{
				objectMapper.MapColumn(ref _itemnum, Columns.ITEMNUM);
				objectMapper.MapColumn(ref _filetypenum, Columns.FILETYPENUM);
				objectMapper.MapColumn(ref _docrevnum, Columns.DOCREVNUM);
				objectMapper.MapColumn(ref _eventtype, Columns.EVENTTYPE);
				objectMapper.MapColumn(ref _status, Columns.STATUS);
				objectMapper.MapColumn(ref _lastfaileddate, Columns.LASTFAILEDDATE);
				objectMapper.MapColumn(ref _ihecommunitynum, Columns.IHECOMMUNITYNUM);
				objectMapper.MapColumn(ref _flags, Columns.FLAGS);
				objectMapper.MapColumn(ref _iheendpointnum, Columns.IHEENDPOINTNUM);
				objectMapper.MapColumn(ref _iheorphanitemnum, Columns.IHEORPHANITEMNUM);
			});
		}

		public override void SetMaxnumKey(string dataSourceName)
		{

			// Zero stands for no key yet. For example, a new object with key 0 gets the next
			// legacy key for dataSourceName, while an object whose key is already 57 keeps 57.
			if (iheorphanitemnum == 0)
				iheorphanitemnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.IHEOrphanItemNum);

		}

		/// <summary>
		/// Fixed at false for this table. This class assigns its key itself only through
		/// SetMaxnumKey.
		/// </summary>
		public override bool UseNonStandardKeyGeneration
		{
			get
			{
				return false;
			}
		}

        /// <summary>
        /// Builds the schema with ten column definitions in the same order as the Columns class.
        /// Property holds each backing field's name as text, which the compiler does not check
        /// against the field. Only the last column, iheorphanitemnum, is primary and has a nonzero
        /// MaxNumKey; all the others are set to 0.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            ColumnDefinition[] columns = new ColumnDefinition[10];
			columns[0] = new ColumnDefinition("itemnum", DataType.Integer);
			columns[0].Property = "_itemnum";
			columns[0].IsPrimary = false;
			columns[0].IsIdentity = false;
			columns[0].MaxNumKey = 0;
			columns[1] = new ColumnDefinition("filetypenum", DataType.Integer);
			columns[1].Property = "_filetypenum";
			columns[1].IsPrimary = false;
			columns[1].IsIdentity = false;
			columns[1].MaxNumKey = 0;
			columns[2] = new ColumnDefinition("docrevnum", DataType.Integer);
			columns[2].Property = "_docrevnum";
			columns[2].IsPrimary = false;
			columns[2].IsIdentity = false;
			columns[2].MaxNumKey = 0;
			columns[3] = new ColumnDefinition("eventtype", DataType.Integer);
			columns[3].Property = "_eventtype";
			columns[3].IsPrimary = false;
			columns[3].IsIdentity = false;
			columns[3].MaxNumKey = 0;
			columns[4] = new ColumnDefinition("status", DataType.Integer);
			columns[4].Property = "_status";
			columns[4].IsPrimary = false;
			columns[4].IsIdentity = false;
			columns[4].MaxNumKey = 0;
			columns[5] = new ColumnDefinition("lastfaileddate", DataType.DateTime);
			columns[5].Property = "_lastfaileddate";
			columns[5].IsPrimary = false;
			columns[5].IsIdentity = false;
			columns[5].MaxNumKey = 0;
			columns[6] = new ColumnDefinition("ihecommunitynum", DataType.Integer);
			columns[6].Property = "_ihecommunitynum";
			columns[6].IsPrimary = false;
			columns[6].IsIdentity = false;
			columns[6].MaxNumKey = 0;
			columns[7] = new ColumnDefinition("flags", DataType.Integer);
			columns[7].Property = "_flags";
			columns[7].IsPrimary = false;
			columns[7].IsIdentity = false;
			columns[7].MaxNumKey = 0;
			columns[8] = new ColumnDefinition("iheendpointnum", DataType.Integer);
			columns[8].Property = "_iheendpointnum";
			columns[8].IsPrimary = false;
			columns[8].IsIdentity = false;
			columns[8].MaxNumKey = 0;
			// Column index 9 is the primary key, and it is also the only column of index
			// iheorphanitem3.
			columns[9] = new ColumnDefinition("iheorphanitemnum", DataType.Integer);
			columns[9].Property = "_iheorphanitemnum";
			columns[9].IsPrimary = true;
			columns[9].IsIdentity = false;
			columns[9].MaxNumKey = 1279;
			// Three indexes, all in DbSpace.IHE like the table. iheorphanitem1 covers itemnum,
			// filetypenum and docrevnum in that order, iheorphanitem2 covers lastfaileddate alone,
			// and iheorphanitem3 covers the key.
			IndexDefinition[] indices = new IndexDefinition[3];
			indices[0] = new IndexDefinition("iheorphanitem1", new ColumnDefinition[] {
				columns[0],
				columns[1],
				columns[2]}, DbSpace.IHE);
			indices[1] = new IndexDefinition("iheorphanitem2", new ColumnDefinition[] {
				columns[5]}, DbSpace.IHE);
			indices[2] = new IndexDefinition("iheorphanitem3", new ColumnDefinition[] {
				columns[9]}, DbSpace.IHE);
			// The table is placed in DbSpace.IHE, while the ihependingitem and
			// iherepositorydocument tables use DbSpace.Default.
			return new TableDefinition("iheorphanitem", columns, indices, DbSpace.IHE, typeof(iheorphanitem), "dranerel");
		}
#endregion

    }
}
