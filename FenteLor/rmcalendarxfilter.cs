/*
 * Maps one row of the rmcalendarxfilter table onto an object with four long fields: its own key
 * plus a calendar view id, a filter id and a sequence id. A single static TableDefinition is built
 * by initTableDef and shared by every instance. The Columns objects are created against that
 * definition, and InitializeColumns binds each backing field to its column. Property setters route
 * changes through setFieldIfDifferent, while key assignment is left to callers because maxnum
 * handling is switched off.
 */
using System;
using Meldanix.Data;
namespace FenteLor
{
    [Serializable()]
    public sealed class rmcalendarxfilter : DataObject
    {		
	
    	/// <summary>
    	/// Primary key column, which is not an identity column, so nothing in this class fills it
    	/// in.
    	/// </summary>
    	private long _calendarviewfilterid;
	
    	private long _calendarviewid;
	
    	private long _filterid;
	
    	private long _sequenceid;
		
        /// <summary>
        /// Every instance returns the same static definition object.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }
		
		public long calendarviewfilterid
        {
            get
            {
                return _calendarviewfilterid;
            }
            set
            {
                // The string passed here must match the column name used in ColumnNames and
                // initTableDef.
                this.setFieldIfDifferent<long>(ref _calendarviewfilterid, value, "calendarviewfilterid");
            }
        }
		
		public long calendarviewid
        {
            get
            {
                return _calendarviewid;
            }
            set
            {
                this.setFieldIfDifferent<long>(ref _calendarviewid, value, "calendarviewid");
            }
        }
		
		public long filterid
        {
            get
            {
                return _filterid;
            }
            set
            {
                this.setFieldIfDifferent<long>(ref _filterid, value, "filterid");
            }
        }
		
		public long sequenceid
        {
            get
            {
                return _sequenceid;
            }
            set
            {
                this.setFieldIfDifferent<long>(ref _sequenceid, value, "sequenceid");
            }
        }
		
		private static string _tableName;
		
		public static string TableName
		{
		    get 
		    {
				// The table name is computed once and cached, so it always equals the class name,
				// which is the same string initTableDef uses for the table.
				if (_tableName == null)
				{
				    _tableName = typeof(rmcalendarxfilter).Name;
				}
				return _tableName;
			}
		}
		
		/// <summary>
        /// Initializes the columns.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // The mapper takes the backing fields by ref, so values loaded or saved through it
            // bypass the property setters and their change checks.
            builder.SetMapAction(objectMapper =>
            {
				objectMapper.MapColumn(ref _calendarviewfilterid, Columns.CALENDARVIEWFILTERID);
				objectMapper.MapColumn(ref _calendarviewid, Columns.CALENDARVIEWID);
				objectMapper.MapColumn(ref _filterid, Columns.FILTERID);
				objectMapper.MapColumn(ref _sequenceid, Columns.SEQUENCEID);
			});
        }
		
        [NonSerialized()]
        private static TableDefinition _tableDef = initTableDef();
        
        public static class Columns
        {		
			public static readonly IntegerColumn CALENDARVIEWFILTERID = DatabaseColumn.Create<IntegerColumn>("calendarviewfilterid", _tableDef);
			public static readonly IntegerColumn CALENDARVIEWID = DatabaseColumn.Create<IntegerColumn>("calendarviewid", _tableDef);
			public static readonly IntegerColumn FILTERID = DatabaseColumn.Create<IntegerColumn>("filterid", _tableDef);
			public static readonly IntegerColumn SEQUENCEID = DatabaseColumn.Create<IntegerColumn>("sequenceid", _tableDef);
			/// <summary>
			/// Lists the four columns in the same order as the column definitions in initTableDef.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {CALENDARVIEWFILTERID, CALENDARVIEWID, FILTERID, SEQUENCEID});
        }
		
		/// <summary>
        /// Column names of table rmcalendarxfilter
        /// </summary>
        public static class ColumnNames
        {		
			/// <summary>
			/// These constants repeat the strings used for the column objects and definitions, so a
			/// rename has to change all three places.
			/// </summary>
			public const string CALENDARVIEWFILTERID = "calendarviewfilterid"; 
			public const string CALENDARVIEWID = "calendarviewid"; 
			public const string FILTERID = "filterid"; 
			public const string SEQUENCEID = "sequenceid"; 
        }
		
		/// <summary>
        /// Sets the max value from the database for the primary key to the data object.
        /// dataSourceName must be the name of a Meldanix.Data.DatabaseSource as defined in the
        /// configuration file.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }
        
        /// <summary>
        /// Indicates whether this data object requires special primary key handling instead
        /// of using the maxnum table.
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            // Returning true disables maxnum key generation, and SetMaxnumKey is empty, so
            // calendarviewfilterid keeps whatever value the caller sets, 0 by default.
            get { return true; }
        }

        internal static TableDefinition initTableDef()
        {
            // Property names the private field each column is bound to, and MaxNumKey is 0 for
            // every column.
            var cols = new[]
            {
				new ColumnDefinition("calendarviewfilterid", (DataType)DataType.Integer) {Property = "_calendarviewfilterid", IsPrimary = true, IsIdentity = false, MaxNumKey = 0, } ,
				new ColumnDefinition("calendarviewid", (DataType)DataType.Integer) {Property = "_calendarviewid", IsPrimary = false, IsIdentity = false, MaxNumKey = 0, } ,
				new ColumnDefinition("filterid", (DataType)DataType.Integer) {Property = "_filterid", IsPrimary = false, IsIdentity = false, MaxNumKey = 0, } ,
				new ColumnDefinition("sequenceid", (DataType)DataType.Integer) {Property = "_sequenceid", IsPrimary = false, IsIdentity = false, MaxNumKey = 0, } 
			};
            // The only index, rmcalendarxfilter1, covers cols[0], the primary key column.
            var indexes = new[]
            {
				new IndexDefinition("rmcalendarxfilter1", new[]{ cols[0] }, DbSpace.Data) 
			};
            return new TableDefinition("rmcalendarxfilter", cols, indexes, DbSpace.Data, typeof(rmcalendarxfilter), "dranerel");
        }
    }
}
