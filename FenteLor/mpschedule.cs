/*
 * Maps one row of the mpschedule table to an object. Seven columns are declared once in
 * initTableDef, exposed as typed column handles and name constants, held in private fields, and
 * read or written through properties whose setters go through setFieldIfDifferent.
 * InitializeColumns gives the framework a delegate that binds each field by reference to its
 * column. SetMaxnumKey fills a zero primary key from the legacy key generator. The table
 * definition must exist before any Columns member is built; C# guarantees this, because reading
 * _tableDef from Columns runs this class's static initializer first.
 */
using System;
using Meldanix.Data;
namespace FenteLor{
    /// <summary>
    /// The mpschedule class.
    /// </summary>
    /// <remarks>Create a new mpschedule object that contains each column as a property.</remarks>
    [Serializable]
    public sealed class mpschedule : DataObject
    {
        /// <summary>
        /// Built once per type by initTableDef, so every instance returns this same shared
        /// definition from GetTableDefinition.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }
        /// <summary>
        /// Each handle is looked up by its column name in _tableDef, so these strings must match
        /// the names in initTableDef; All lists the seven handles in the same order as the
        /// definition.
        /// </summary>
        public static class Columns
        {
            public static readonly IntegerColumn MPSCHEDULENUM = DatabaseColumn.Create<IntegerColumn>("mpschedulenum", _tableDef);
            public static readonly CharColumn MPSCHEDULENAME = DatabaseColumn.Create<CharColumn>("mpschedulename", _tableDef);
            public static readonly CharColumn MPSCHEDULEDESCRIPTION = DatabaseColumn.Create<CharColumn>("mpscheduledescription", _tableDef);
            public static readonly IntegerColumn ISENABLED = DatabaseColumn.Create<IntegerColumn>("isenabled", _tableDef);
            public static readonly DateTimeColumn STARTTIME = DatabaseColumn.Create<DateTimeColumn>("starttime", _tableDef);
            public static readonly DateTimeColumn ENDTIME = DatabaseColumn.Create<DateTimeColumn>("endtime", _tableDef);
            public static readonly IntegerColumn STATUS = DatabaseColumn.Create<IntegerColumn>("status", _tableDef);
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] 
            {
                 MPSCHEDULENUM,
                 MPSCHEDULENAME,
                 MPSCHEDULEDESCRIPTION,
                 ISENABLED,
                 STARTTIME,
                 ENDTIME,
                 STATUS,
            });
        }
        
        /// <summary>
        /// Plain compile-time constants that repeat the column names used by the Columns handles,
        /// for code that needs a name string rather than a handle.
        /// </summary>
        public static class ColumnNames
        {
            public const string MPSCHEDULENUM = "mpschedulenum";
            public const string MPSCHEDULENAME = "mpschedulename";
            public const string MPSCHEDULEDESCRIPTION = "mpscheduledescription";
            public const string ISENABLED = "isenabled";
            public const string STARTTIME = "starttime";
            public const string ENDTIME = "endtime";
            public const string STATUS = "status";
        }
        
        /// <summary>
        /// Long fields start at 0, and SetMaxnumKey treats 0 in this field as having no key yet.
        /// </summary>
        private long _mpschedulenum;
        /// <summary>
        /// Held as a long to match its Integer column type, not as a bool.
        /// </summary>
        private long _isenabled;
        private long _status;
        
        // These public properties wrap the underlying private fields.
        // The underlying fields hold the current state of the database row and are used
        // to submit the updates back to the database when SaveChanges() gets called.
        
        // Gets and sets a long value representing the value of mpschedulenum column.
        public long mpschedulenum
        {
            get
            {
                return _mpschedulenum;
            }
            set
            {
                // Every setter here writes through setFieldIfDifferent with the property's name
                // instead of assigning the field directly, and SetMaxnumKey assigns through this
                // property too.
                this.setFieldIfDifferent(ref this._mpschedulenum, value, nameof(this.mpschedulenum));
            }
        }
        
        // Gets and sets a string value representing the value of mpschedulename column.
        public string mpschedulename
        {
            get
            {
                return _mpschedulename;
            }
            set
            {
                this.setFieldIfDifferent(ref this._mpschedulename, value, nameof(this.mpschedulename));
            }
        }
        
        // Gets and sets a string value representing the value of mpscheduledescription column.
        public string mpscheduledescription
        {
            get
            {
                return _mpscheduledescription;
            }
            set
            {
                this.setFieldIfDifferent(ref this._mpscheduledescription, value, nameof(this.mpscheduledescription));
            }
        }
        
        // Gets and sets a long value representing the value of isenabled column.
        public long isenabled
        {
            get
            {
                return _isenabled;
            }
            set
            {
                this.setFieldIfDifferent(ref this._isenabled, value, nameof(this.isenabled));
            }
        }
        
        // Gets and sets a DateTime value representing the value of starttime column.
        public DateTime starttime
        {
            get
            {
                return _starttime;
            }
            set
            {
                this.setFieldIfDifferent(ref this._starttime, value, nameof(this.starttime));
            }
        }
        
        // Gets and sets a DateTime value representing the value of endtime column.
        public DateTime endtime
        {
            get
            {
                return _endtime;
            }
            set
            {
                this.setFieldIfDifferent(ref this._endtime, value, nameof(this.endtime));
            }
        }
        
        // Gets and sets a long value representing the value of status column.
        public long status
        {
            get
            {
                return _status;
            }
            set
            {
                this.setFieldIfDifferent(ref this._status, value, nameof(this.status));
            }
        }
        
        private static string _tableName;
        /// <summary>
        /// Caches the class name on first read, which is "mpschedule" and so matches the literal
        /// passed to TableDefinition in initTableDef; renaming the class would change this value
        /// but not the registered table name.
        /// </summary>
        public static string TableName
        {
            get
            {
                if( (_tableName == null ) )
                {
                    _tableName = typeof(mpschedule).Name;
                }
                
                return _tableName;
            }
        }
        
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // The delegate takes this instance's fields by reference, so the mapper can read and
            // fill them directly; each field must be paired with a column of matching type: long
            // with Integer, string with Char, DateTime with DateTime.
            builder.SetMapAction(
                delegate(IDataObjectMapper objectMapper)
                {
                    objectMapper.MapColumn(ref _mpschedulenum, Columns.MPSCHEDULENUM);
                    objectMapper.MapColumn(ref _mpschedulename, Columns.MPSCHEDULENAME);
                    objectMapper.MapColumn(ref _mpscheduledescription, Columns.MPSCHEDULEDESCRIPTION);
                    objectMapper.MapColumn(ref _isenabled, Columns.ISENABLED);
                    objectMapper.MapColumn(ref _starttime, Columns.STARTTIME);
                    objectMapper.MapColumn(ref _endtime, Columns.ENDTIME);
                    objectMapper.MapColumn(ref _status, Columns.STATUS);
                }
            );
        }
        
        // This method assigns a newly generated legacy key to the primary key when it is still zero.
        public override void SetMaxnumKey(string dataSourceName)
        {
            // A new object has mpschedulenum 0, so it gets a generated key; an object loaded with
            // key 42 keeps 42, and a second call after a key was assigned does nothing.
            if( (this.mpschedulenum == 0) )
            {
                // Draws from the MPScheduleNum counter for the named data source, a separate
                // counter from those the other tables use.
                this.mpschedulenum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.MPScheduleNum);
            }
        }
        
        // Indicates that this object uses standard key generation.
        public override bool UseNonStandardKeyGeneration
        {
            get
            {
                return false;
            }
        }
        
        internal static TableDefinition initTableDef()
        {
            // Order matters here: the index below picks the primary key by position cols[0], and
            // each Property string names the private field that backs the column, so renaming a
            // field needs the matching string changed. MaxNumKey is set only on the primary key
            // column.
            ColumnDefinition[] cols = new ColumnDefinition[]{
                new ColumnDefinition("mpschedulenum", DataType.Integer) {IsPrimary = true, IsIdentity = false, MaxNumKey = 864, Property = "_mpschedulenum"}, 
                new ColumnDefinition("mpschedulename", DataType.Char, 50) {IsPrimary = false, IsIdentity = false, Property = "_mpschedulename"}, 
                new ColumnDefinition("mpscheduledescription", DataType.Char, 250) {IsPrimary = false, IsIdentity = false, Property = "_mpscheduledescription"}, 
                new ColumnDefinition("isenabled", DataType.Integer) {IsPrimary = false, IsIdentity = false, Property = "_isenabled"}, 
                new ColumnDefinition("starttime", DataType.DateTime) {IsPrimary = false, IsIdentity = false, Property = "_starttime"}, 
                new ColumnDefinition("endtime", DataType.DateTime) {IsPrimary = false, IsIdentity = false, Property = "_endtime"}, 
                new ColumnDefinition("status", DataType.Integer) {IsPrimary = false, IsIdentity = false, Property = "_status"}
            };
            // A single unique index on mpschedulenum; no other column of this table is indexed.
            IndexDefinition[] indexes = new IndexDefinition[]{
                new IndexDefinition("mpschedule1", new ColumnDefinition[]{cols[0]}, DbSpace.Table8) {IsUnique = true}};
            // Registers the table under the "dranerel" qualifier in the same DbSpace.Table8
            // storage space as its index.
            return new TableDefinition("mpschedule", cols, indexes, DbSpace.Table8, typeof(mpschedule), "dranerel");
        }
        
        /// <summary>
        /// String and DateTime fields start from shared defaults rather than null or
        /// DateTime.MinValue, so a new object reports these values until one is set or loaded.
        /// </summary>
        private string _mpschedulename = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private string _mpscheduledescription = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private DateTime _starttime = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;
        private DateTime _endtime = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;
        
        /// <summary>
        /// Takes no arguments; every field keeps its declared default until the mapper fills it or
        /// a setter changes it.
        /// </summary>
        public mpschedule() : 
                base()
        {
        }
    }
}
