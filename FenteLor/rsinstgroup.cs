/*
 * Maps one row of the rsinstgroup table to an object, following the same pattern as rsggindex. It
 * uses one backing field per column, setters that report changes by column name, a map action
 * binding fields to Columns objects, and a static TableDefinition from initTableDef. New rows get
 * rsgroupnum from KeyGenerator in SetMaxnumKey while it is still 0. The table and both of its
 * indexes are placed in DbSpace.Instrument instead of DbSpace.Primary.
 */
using System;
using Microsoft.Extensions.Logging;
using System.Runtime.ExceptionServices;
using Meldanix.Data;
namespace FenteLor 
{
	[Serializable]
	public sealed class rsinstgroup : DataObject	{
		#region "Column Property Variables"
		/// <summary>
		/// Primary key; 0 means no key has been assigned yet.
		/// </summary>
		private long _rsgroupnum;

		/// <summary>
		/// beginstnumui and endinstnumui are fixed 50-character strings, not numbers, and nothing
		/// in this class checks them against numinstruments.
		/// </summary>
		private string? _beginstnumui = Common.Default.ONBASE_DEFAULT_STRING;

		private string? _endinstnumui = Common.Default.ONBASE_DEFAULT_STRING;

		private long _numinstruments;

		private long _usernum;

		/// <summary>
		/// status is the only column of the rsinstgroup2 index.
		/// </summary>
		private long _status;

		/// <summary>
		/// Both dates start at the shared default DateTime from Common.Default. Nothing in this
		/// class sets datemodified automatically, so callers must assign it.
		/// </summary>
		private DateTime _reserveddate = Common.Default.ONBASE_DEFAULT_DATETIME;

		// Column Documentation rsinstgroup.datemodified : Date and time the instrument was last modified
		private DateTime _datemodified = Common.Default.ONBASE_DEFAULT_DATETIME;

        #endregion
		
		#region "Private Variables"
		private static string? _tableName;
		/// <summary>
		/// Built once, when the type is initialized; the Columns objects and GetTableDefinition all
		/// share it.
		/// </summary>
		[NonSerialized] 
		private static TableDefinition _tableDef = initTableDef();
		#endregion

		#region "Constructors"
		/// <summary>
		/// Leaves rsgroupnum at 0, so SetMaxnumKey will assign a key.
		/// </summary>
		public rsinstgroup() {}
		#endregion

		#region "Abstract Overrides"
		protected internal override TableDefinition GetTableDefinition() {
			return _tableDef;
		}

        #region "Properties"
		/// <summary>
		/// Each setter routes the change through setFieldIfDifferent under its ColumnNames
		/// constant; none of them validates the value.
		/// </summary>
		public long rsgroupnum  { 
			get { return _rsgroupnum; } 
			set { setFieldIfDifferent<long>(ref _rsgroupnum, value, ColumnNames.RSGROUPNUM); }
		}

		public string? beginstnumui  { 
			get { return _beginstnumui; } 
			set { setFieldIfDifferent<string?>(ref _beginstnumui, value, ColumnNames.BEGINSTNUMUI); }
		}

		public string? endinstnumui  { 
			get { return _endinstnumui; } 
			set { setFieldIfDifferent<string?>(ref _endinstnumui, value, ColumnNames.ENDINSTNUMUI); }
		}

		public long numinstruments  { 
			get { return _numinstruments; } 
			set { setFieldIfDifferent<long>(ref _numinstruments, value, ColumnNames.NUMINSTRUMENTS); }
		}

		public long usernum  { 
			get { return _usernum; } 
			set { setFieldIfDifferent<long>(ref _usernum, value, ColumnNames.USERNUM); }
		}

		public long status  { 
			get { return _status; } 
			set { setFieldIfDifferent<long>(ref _status, value, ColumnNames.STATUS); }
		}

		public DateTime reserveddate  { 
			get { return _reserveddate; } 
			set { setFieldIfDifferent<DateTime>(ref _reserveddate, value, ColumnNames.RESERVEDDATE); }
		}

		public DateTime datemodified  { 
			get { return _datemodified; } 
			set { setFieldIfDifferent<DateTime>(ref _datemodified, value, ColumnNames.DATEMODIFIED); }
		}
		#endregion	
		#endregion

		#region "Public Methods"
		#region "Static Methods/Members"
        /// <summary>
        /// Columns provides the properties to get the Column objects from a DatabaseColumns instance.
        /// </summary> 
        public static class Columns 
		{	
			// rsinstgroup
			public static readonly Meldanix.Data.IntegerColumn RSGROUPNUM = DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("rsgroupnum", _tableDef);
			public static readonly Meldanix.Data.CharColumn BEGINSTNUMUI = DatabaseColumn.Create<Meldanix.Data.CharColumn>("beginstnumui", _tableDef);
			public static readonly Meldanix.Data.CharColumn ENDINSTNUMUI = DatabaseColumn.Create<Meldanix.Data.CharColumn>("endinstnumui", _tableDef);
			public static readonly Meldanix.Data.IntegerColumn NUMINSTRUMENTS = DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("numinstruments", _tableDef);
			public static readonly Meldanix.Data.IntegerColumn USERNUM = DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("usernum", _tableDef);
			public static readonly Meldanix.Data.IntegerColumn STATUS = DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("status", _tableDef);
			public static readonly Meldanix.Data.DateTimeColumn RESERVEDDATE = DatabaseColumn.Create<Meldanix.Data.DateTimeColumn>("reserveddate", _tableDef);
			public static readonly Meldanix.Data.DateTimeColumn DATEMODIFIED = DatabaseColumn.Create<Meldanix.Data.DateTimeColumn>("datemodified", _tableDef);
			// All
			public static readonly Meldanix.Data.AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { RSGROUPNUM, BEGINSTNUMUI, ENDINSTNUMUI, NUMINSTRUMENTS, USERNUM, STATUS, RESERVEDDATE, DATEMODIFIED, });
		}

		/// <summary>
		/// Each value must equal the matching ColumnDefinition name in initTableDef.
		/// </summary>
		public static class ColumnNames {			
			public const string RSGROUPNUM = "rsgroupnum";
			public const string BEGINSTNUMUI = "beginstnumui";
			public const string ENDINSTNUMUI = "endinstnumui";
			public const string NUMINSTRUMENTS = "numinstruments";
			public const string USERNUM = "usernum";
			public const string STATUS = "status";
			public const string RESERVEDDATE = "reserveddate";
			public const string DATEMODIFIED = "datemodified";
		}

		/// <summary>
		/// Returns and caches the class name, rsinstgroup, which matches the name given to the
		/// TableDefinition.
		/// </summary>
		public static string TableName{ 
			get {
				if (_tableName == null) {
					_tableName = typeof(rsinstgroup).Name;
				}
				return _tableName;
			}
		}
        #endregion
        #endregion
      		
        #region "Protected Methods"
		/// <summary>
		/// Binds every backing field by ref to its column object, in columnDefs order; the mapper
		/// reaches the fields directly, not through the setters.
		/// </summary>
		protected override void InitializeColumns(DatabaseColumnBuilder builder) {
			builder.SetMapAction((IDataObjectMapper objectMapper) =>
				{			
					objectMapper.MapColumn(ref _rsgroupnum, Columns.RSGROUPNUM);
					objectMapper.MapColumn(ref _beginstnumui, Columns.BEGINSTNUMUI);
					objectMapper.MapColumn(ref _endinstnumui, Columns.ENDINSTNUMUI);
					objectMapper.MapColumn(ref _numinstruments, Columns.NUMINSTRUMENTS);
					objectMapper.MapColumn(ref _usernum, Columns.USERNUM);
					objectMapper.MapColumn(ref _status, Columns.STATUS);
					objectMapper.MapColumn(ref _reserveddate, Columns.RESERVEDDATE);
					objectMapper.MapColumn(ref _datemodified, Columns.DATEMODIFIED);
				}
			);
		}

		/// <summary>
		/// Keeps any nonzero rsgroupnum, so only a row still at 0 gets a new key.
		/// </summary>
		public override void SetMaxnumKey( string dataSourceName )
        {
			if (rsgroupnum == 0)
            {
				// Writes through the property, so the generated key is recorded as a change.
				this.rsgroupnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.RSGroupNum);
			}
		}

		/// <summary>
		/// If false, the key generation will use the SetMaxnumKey method above. 
		/// </summary>
		public override bool UseNonStandardKeyGeneration { get { return false; } }

		#endregion

		#region "Private Methods"
		/// <summary>
		/// initTableDef returns the TableDefinition for this data object
		/// </summary>
		internal static TableDefinition initTableDef() {
			// The index definitions below pick columns by array position (0 is rsgroupnum, 5 is
			// status), so reordering entries changes what the indexes cover.
			ColumnDefinition[] columnDefs = new ColumnDefinition[] {		
				new ColumnDefinition("rsgroupnum", DataType.Long) {	
					// The only primary column and the only one with a MaxNumKey value; none is an
					// identity column.
					Property = "_rsgroupnum",
					IsPrimary = true,
					IsIdentity = false,
					MaxNumKey = 420
				},
				new ColumnDefinition("beginstnumui", DataType.StringFixedLength, 50) {	
					Property = "_beginstnumui",
					IsPrimary = false,
					IsIdentity = false
				},
				new ColumnDefinition("endinstnumui", DataType.StringFixedLength, 50) {	
					Property = "_endinstnumui",
					IsPrimary = false,
					IsIdentity = false
				},
				new ColumnDefinition("numinstruments", DataType.Long) {	
					Property = "_numinstruments",
					IsPrimary = false,
					IsIdentity = false
				},
				new ColumnDefinition("usernum", DataType.Long) {	
					Property = "_usernum",
					IsPrimary = false,
					IsIdentity = false
				},
				new ColumnDefinition("status", DataType.Long) {	
					Property = "_status",
					IsPrimary = false,
					IsIdentity = false
				},
				new ColumnDefinition("reserveddate", DataType.DateTime) {	
					Property = "_reserveddate",
					IsPrimary = false,
					IsIdentity = false
				},
				new ColumnDefinition("datemodified", DataType.DateTime) {	
					Property = "_datemodified",
					IsPrimary = false,
					IsIdentity = false
				}
			}; 

			// rsinstgroup1 is unique on rsgroupnum; rsinstgroup2 covers status and sets no
			// IsUnique value.
			IndexDefinition[] indexDefs = new IndexDefinition[] {
				new IndexDefinition("rsinstgroup1", new ColumnDefinition[] { columnDefs[0] }, DbSpace.Instrument)  {			
					IsUnique = true				
				},
				new IndexDefinition("rsinstgroup2", new ColumnDefinition[] { columnDefs[5] }, DbSpace.Instrument) 		
			}; 

			// Places the table in DbSpace.Instrument, the same space as both indexes.
			return new TableDefinition("rsinstgroup", columnDefs, indexDefs, DbSpace.Instrument, typeof(rsinstgroup), "dranerel");
		}		
		#endregion
    }
}
