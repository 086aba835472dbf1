using System;
using Meldanix.Data;
using FenteLor.Common;
using LegacyKeys = FenteLor.LegacyKeys;

namespace FenteLor
{
    /// <summary>
    /// Defines a scheduler schedule table
    ///
    /// </summary>
    [Serializable]
    public sealed class schedulerschedule : DataObject
    {
        
        /// <summary>
        /// Provides a list of default PropertyNames and ColumnNames
        /// </summary>
        public static class Columns
        {
            /// <summary>
            /// The schedulenum column.
            /// </summary>
            public static readonly IntegerColumn SCHEDULENUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.SCHEDULENUM, _tableDef);
            
            /// <summary>
            /// The schedulename column.
            /// </summary>
            public static readonly CharColumn SCHEDULENAME = DatabaseColumn.Create<CharColumn>(ColumnNames.SCHEDULENAME, _tableDef);
            
            /// <summary>
            /// The scheduledesc column.
            /// </summary>
            public static readonly CharColumn SCHEDULEDESC = DatabaseColumn.Create<CharColumn>(ColumnNames.SCHEDULEDESC, _tableDef);
            
            /// <summary>
            /// The schedulestatus column.
            /// </summary>
            public static readonly IntegerColumn SCHEDULESTATUS = DatabaseColumn.Create<IntegerColumn>(ColumnNames.SCHEDULESTATUS, _tableDef);
            
            /// <summary>
            /// The wcalnum column.
            /// </summary>
            public static readonly IntegerColumn WCALNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.WCALNUM, _tableDef);
            
            /// <summary>
            /// The effectivedatestart column.
            /// </summary>
            public static readonly DateTimeColumn EFFECTIVEDATESTART = DatabaseColumn.Create<DateTimeColumn>(ColumnNames.EFFECTIVEDATESTART, _tableDef);
            
            /// <summary>
            /// The effectivedateend column.
            /// </summary>
            public static readonly DateTimeColumn EFFECTIVEDATEEND = DatabaseColumn.Create<DateTimeColumn>(ColumnNames.EFFECTIVEDATEEND, _tableDef);
            
            /// <summary>
            /// The flags column.
            /// </summary>
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>(ColumnNames.FLAGS, _tableDef);
            
            /// <summary>
            /// The createduser column.
            /// </summary>
            public static readonly IntegerColumn CREATEDUSER = DatabaseColumn.Create<IntegerColumn>(ColumnNames.CREATEDUSER, _tableDef);
            
            /// <summary>
            /// The createddate column.
            /// </summary>
            public static readonly DateTimeColumn CREATEDDATE = DatabaseColumn.Create<DateTimeColumn>(ColumnNames.CREATEDDATE, _tableDef);
            
            /// <summary>
            /// The updateduser column.
            /// </summary>
            public static readonly IntegerColumn UPDATEDUSER = DatabaseColumn.Create<IntegerColumn>(ColumnNames.UPDATEDUSER, _tableDef);
            
            /// <summary>
            /// The updateddate column.
            /// </summary>
            public static readonly DateTimeColumn UPDATEDDATE = DatabaseColumn.Create<DateTimeColumn>(ColumnNames.UPDATEDDATE, _tableDef);
            
            /// <summary>
            /// Used for searching - <see cref="Meldanix.Data.Queries.SelectQuery"/>
            /// </summary>
            ///  
            /// <example>
            ///  
            /// This example shows how to use this property to do Queries
            /// 
            ///     SelectQuery sq = new SelectQuery();
            ///     sq.Select(TableName.Columns.All);
            ///      
            /// </example>
            public static readonly Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create(
            SCHEDULENUM,SCHEDULENAME,SCHEDULEDESC,SCHEDULESTATUS,WCALNUM,EFFECTIVEDATESTART,
            EFFECTIVEDATEEND,FLAGS,CREATEDUSER,CREATEDDATE,UPDATEDUSER,UPDATEDDATE);
        }
        /// <summary>
        /// Defines the ColumnNames for database table schedulerschedule
        /// </summary>
        public static class ColumnNames
        {
            
            /// <summary>
            /// The non changeable name of the schedulenum column.
            /// </summary>
            public const string SCHEDULENUM = "schedulenum";
            
            /// <summary>
            /// The non changeable name of the schedulename column.
            /// </summary>
            public const string SCHEDULENAME = "schedulename";
            
            /// <summary>
            /// The non changeable name of the scheduledesc column.
            /// </summary>
            public const string SCHEDULEDESC = "scheduledesc";
            
            /// <summary>
            /// The non changeable name of the schedulestatus column.
            /// </summary>
            public const string SCHEDULESTATUS = "schedulestatus";
            
            /// <summary>
            /// The non changeable name of the wcalnum column.
            /// </summary>
            public const string WCALNUM = "wcalnum";
            
            /// <summary>
            /// The non changeable name of the effectivedatestart column.
            /// </summary>
            public const string EFFECTIVEDATESTART = "effectivedatestart";
            
            /// <summary>
            /// The non changeable name of the effectivedateend column.
            /// </summary>
            public const string EFFECTIVEDATEEND = "effectivedateend";
            
            /// <summary>
            /// The non changeable name of the flags column.
            /// </summary>
            public const string FLAGS = "flags";
            
            /// <summary>
            /// The non changeable name of the createduser column.
            /// </summary>
            public const string CREATEDUSER = "createduser";
            
            /// <summary>
            /// The non changeable name of the createddate column.
            /// </summary>
            public const string CREATEDDATE = "createddate";
            
            /// <summary>
            /// The non changeable name of the updateduser column.
            /// </summary>
            public const string UPDATEDUSER = "updateduser";
            
            /// <summary>
            /// The non changeable name of the updateddate column.
            /// </summary>
            public const string UPDATEDDATE = "updateddate";
        }

        private long _schedulenum;
        /// <summary>
        /// Both text fields start from the shared default string. This is not necessarily null, so
        /// code should not test them for null to mean "unset".
        /// </summary>
        private string _schedulename = Common.Default.ONBASE_DEFAULT_STRING;
        private string _scheduledesc = Common.Default.ONBASE_DEFAULT_STRING;
        private long _schedulestatus;
        private long _wcalnum;
        /// <summary>
        /// The effective dates and audit dates start at the shared default DateTime until they are
        /// loaded or assigned.
        /// </summary>
        private DateTime _effectivedatestart = Common.Default.ONBASE_DEFAULT_DATETIME;
        private DateTime _effectivedateend = Common.Default.ONBASE_DEFAULT_DATETIME;
        private long _flags;
        private long _createduser;
        private DateTime _createddate = Common.Default.ONBASE_DEFAULT_DATETIME;
        private long _updateduser;
        private DateTime _updateddate = Common.Default.ONBASE_DEFAULT_DATETIME;

        /// <summary>
        ///  Returns the TableDefinition for this object
        /// </summary>
        protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
        {
            // Returns the single static definition built once by initTableDef, so every instance
            // shares it.
            return _tableDef;
        }

        /// <summary>
        /// Table designates a unique number for each scheduler schedule.
        /// Primary Key.
        /// </summary>
        public long schedulenum
        {
            // Each setter goes through setFieldIfDifferent, so assigning the value a field already
            // holds does not mark it as changed.
            get { return _schedulenum; }
            set
            {setFieldIfDifferent(ref _schedulenum, value, ColumnNames.SCHEDULENUM); }
        }

        /// <summary>
        /// Holds the display name of the scheduler schedule.
        /// </summary>
        public string schedulename
        {
            get { return _schedulename; }
            set
            {setFieldIfDifferent(ref _schedulename, value, ColumnNames.SCHEDULENAME); }
        }

        /// <summary>
        /// Holds a brief description of the the scheduler schedule. In most cases, this description is displayed to users.
        /// </summary>
        public string scheduledesc
        {
            get { return _scheduledesc; }
            set
            {setFieldIfDifferent(ref _scheduledesc, value, ColumnNames.SCHEDULEDESC); }
        }

        /// <summary>
        /// Holds the Current Status Flag of the scheduler schedule.
        /// </summary>
        public long schedulestatus
        {
            get { return _schedulestatus; }
            set
            {setFieldIfDifferent(ref _schedulestatus, value, ColumnNames.SCHEDULESTATUS); }
        }

        /// <summary>
        /// Holds the identifier for the calendar in use.
        /// </summary>
        public long wcalnum
        {
            get { return _wcalnum; }
            set
            {setFieldIfDifferent(ref _wcalnum, value, ColumnNames.WCALNUM); }
        }

        /// <summary>
        /// Holds the effective date start of the scheduler schedule.
        /// </summary>
        public DateTime effectivedatestart
        {
            get { return _effectivedatestart; }
            set
            {setFieldIfDifferent(ref _effectivedatestart, value, ColumnNames.EFFECTIVEDATESTART); }
        }

        /// <summary>
        /// Holds the effective date end of the scheduler schedule.
        /// </summary>
        public DateTime effectivedateend
        {
            get { return _effectivedateend; }
            set
            {setFieldIfDifferent(ref _effectivedateend, value, ColumnNames.EFFECTIVEDATEEND); }
        }

        /// <summary>
        /// Contains bit-flags representing settings of the scheduler schedule.
        /// </summary>
        public long flags
        {
            get { return _flags; }
            set
            {setFieldIfDifferent(ref _flags, value, ColumnNames.FLAGS); }
        }

        /// <summary>
        /// The user who created the scheduler schedule.
        /// </summary>
        public long createduser
        {
            get { return _createduser; }
            set
            {setFieldIfDifferent(ref _createduser, value, ColumnNames.CREATEDUSER); }
        }

        /// <summary>
        /// The date the scheduler schedule was created.
        /// </summary>
        public DateTime createddate
        {
            get { return _createddate; }
            set
            {setFieldIfDifferent(ref _createddate, value, ColumnNames.CREATEDDATE); }
        }

        /// <summary>
        /// Provides the number of the user who last modified the scheduler schedule.
        /// </summary>
        public long updateduser
        {
            get { return _updateduser; }
            set
            {setFieldIfDifferent(ref _updateduser, value, ColumnNames.UPDATEDUSER); }
        }

        /// <summary>
        /// The date of the most recent change.
        /// </summary>
        public DateTime updateddate
        {
            get { return _updateddate; }
            set
            {setFieldIfDifferent(ref _updateddate, value, ColumnNames.UPDATEDDATE); }
        }

        #region DataObject

        /// <summary>
        /// Cached on first read. Two threads racing here would both assign the same type name, so
        /// the race is harmless.
        /// </summary>
        private static string _tableName;

        public static string TableName
        {
            get
            {
                if( _tableName == null )
                {
                    // The table name comes from the class name. It must stay the same as the
                    // "schedulerschedule" string given to TableDefinition.
                    _tableName = typeof(schedulerschedule).Name;
                }
                return _tableName;
            }
        }


        /// <summary>
        /// Every field is paired with its column here. A field left out of this list is not
        /// persisted, even if a ColumnDefinition exists for it.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(objectMapper=>{
                objectMapper.MapColumn( ref _schedulenum,  Columns.SCHEDULENUM );
                objectMapper.MapColumn( ref _schedulename,  Columns.SCHEDULENAME );
                objectMapper.MapColumn( ref _scheduledesc,  Columns.SCHEDULEDESC );
                objectMapper.MapColumn( ref _schedulestatus,  Columns.SCHEDULESTATUS );
                objectMapper.MapColumn( ref _wcalnum,  Columns.WCALNUM );
                objectMapper.MapColumn( ref _effectivedatestart,  Columns.EFFECTIVEDATESTART );
                objectMapper.MapColumn( ref _effectivedateend,  Columns.EFFECTIVEDATEEND );
                objectMapper.MapColumn( ref _flags,  Columns.FLAGS );
                objectMapper.MapColumn( ref _createduser,  Columns.CREATEDUSER );
                objectMapper.MapColumn( ref _createddate,  Columns.CREATEDDATE );
                objectMapper.MapColumn( ref _updateduser,  Columns.UPDATEDUSER );
                objectMapper.MapColumn( ref _updateddate,  Columns.UPDATEDDATE );
            }); 
        }

		/// <summary>
		/// Sets the old maxnum keyed primaries if not explicitly set
		/// </summary>
        public override void SetMaxnumKey(string dataSourceName)
		{
            // A key is generated only while schedulenum is still zero. A value assigned explicitly
            // is kept, and calling this twice does not replace a generated key.
            if( this.schedulenum == 0 )
			{
                // The legacy counter used is ScheduleNum, which is different from the
                // ScheduleJobNum counter used by schedulerjob.
                this.schedulenum = FenteLor.KeyGenerator.GenerateLegacyKey(dataSourceName, global::FenteLor.LegacyKeys.ScheduleNum);
			}
		}

        /// <summary>
        /// Always false, so keys for this table come from the legacy maxnum path in SetMaxnumKey.
        /// </summary>
        public override bool UseNonStandardKeyGeneration
		{
			get { return false; } 
		}
       

        /// <summary>
        ///  Return the Table Definition for this object
        /// </summary>
        [NonSerialized]
        private static Meldanix.Data.TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// Called by the static field initializer. The Columns class also reads _tableDef in its
        /// static initializers, so this definition has to exist before those descriptors are
        /// created.
        /// </summary>
        internal static Meldanix.Data.TableDefinition initTableDef()
        {
            Meldanix.Data.ColumnDefinition schedulenum = new Meldanix.Data.ColumnDefinition("schedulenum", Meldanix.Data.DataType.Integer);
            schedulenum.Property = "_schedulenum";
            schedulenum.IsPrimary = true;
            schedulenum.IsIdentity = false;
            // The primary key is the only column with a non-zero MaxNumKey in this table.
            schedulenum.MaxNumKey = 1013;

            // The Char length limits schedulename to 100 characters.
            Meldanix.Data.ColumnDefinition schedulename = new Meldanix.Data.ColumnDefinition("schedulename", Meldanix.Data.DataType.Char, 100L);
            schedulename.Property = "_schedulename";
            schedulename.IsPrimary = false;
            schedulename.IsIdentity = false;
            schedulename.MaxNumKey = 0;

            // The Char length limits scheduledesc to 255 characters.
            Meldanix.Data.ColumnDefinition scheduledesc = new Meldanix.Data.ColumnDefinition("scheduledesc", Meldanix.Data.DataType.Char, 255L);
            scheduledesc.Property = "_scheduledesc";
            scheduledesc.IsPrimary = false;
            scheduledesc.IsIdentity = false;
            scheduledesc.MaxNumKey = 0;

            Meldanix.Data.ColumnDefinition schedulestatus = new Meldanix.Data.ColumnDefinition("schedulestatus", Meldanix.Data.DataType.Integer);
            schedulestatus.Property = "_schedulestatus";
            schedulestatus.IsPrimary = false;
            schedulestatus.IsIdentity = false;
            schedulestatus.MaxNumKey = 0;

            Meldanix.Data.ColumnDefinition wcalnum = new Meldanix.Data.ColumnDefinition("wcalnum", Meldanix.Data.DataType.Integer);
            wcalnum.Property = "_wcalnum";
            wcalnum.IsPrimary = false;
            wcalnum.IsIdentity = false;
            wcalnum.MaxNumKey = 0;

            Meldanix.Data.ColumnDefinition effectivedatestart = new Meldanix.Data.ColumnDefinition("effectivedatestart", Meldanix.Data.DataType.DateTime);
            effectivedatestart.Property = "_effectivedatestart";
            effectivedatestart.IsPrimary = false;
            effectivedatestart.IsIdentity = false;
            effectivedatestart.MaxNumKey = 0;

            Meldanix.Data.ColumnDefinition effectivedateend = new Meldanix.Data.ColumnDefinition("effectivedateend", Meldanix.Data.DataType.DateTime);
            effectivedateend.Property = "_effectivedateend";
            effectivedateend.IsPrimary = false;
            effectivedateend.IsIdentity = false;
            effectivedateend.MaxNumKey = 0;

            Meldanix.Data.ColumnDefinition flags = new Meldanix.Data.ColumnDefinition("flags", Meldanix.Data.DataType.Integer);
            flags.Property = "_flags";
            flags.IsPrimary = false;
            flags.IsIdentity = false;
            flags.MaxNumKey = 0;

            Meldanix.Data.ColumnDefinition createduser = new Meldanix.Data.ColumnDefinition("createduser", Meldanix.Data.DataType.Integer);
            createduser.Property = "_createduser";
            createduser.IsPrimary = false;
            createduser.IsIdentity = false;
            createduser.MaxNumKey = 0;

            Meldanix.Data.ColumnDefinition createddate = new Meldanix.Data.ColumnDefinition("createddate", Meldanix.Data.DataType.DateTime);
            createddate.Property = "_createddate";
            createddate.IsPrimary = false;
            createddate.IsIdentity = false;
            createddate.MaxNumKey = 0;

            Meldanix.Data.ColumnDefinition updateduser = new Meldanix.Data.ColumnDefinition("updateduser", Meldanix.Data.DataType.Integer);
            updateduser.Property = "_updateduser";
            updateduser.IsPrimary = false;
            updateduser.IsIdentity = false;
            updateduser.MaxNumKey = 0;

            Meldanix.Data.ColumnDefinition updateddate = new Meldanix.Data.ColumnDefinition("updateddate", Meldanix.Data.DataType.DateTime);
            updateddate.Property = "_updateddate";
            updateddate.IsPrimary = false;
            updateddate.IsIdentity = false;
            updateddate.MaxNumKey = 0;

            Meldanix.Data.IndexDefinition[] indexArray_1 = new Meldanix.Data.IndexDefinition[1];
            // This unique index on the primary key is the only index on the table. Lookups by any
            // other column, such as schedulename, have no index.
            indexArray_1[0] = new Meldanix.Data.IndexDefinition("schedulerschedule1", new Meldanix.Data.ColumnDefinition[] {schedulenum}, Meldanix.Data.DbSpace.Scheduler);
            indexArray_1[0].IsUnique = true;
            // This order must match the Columns.All list and the order of MapColumn calls.
            ColumnDefinition[] columns = {
                schedulenum, 
                schedulename, 
                scheduledesc, 
                schedulestatus, 
                wcalnum, 
                effectivedatestart, 
                effectivedateend, 
                flags, 
                createduser, 
                createddate, 
                updateduser, 
                updateddate
            };
            return new Meldanix.Data.TableDefinition("schedulerschedule", columns, indexArray_1, Meldanix.Data.DbSpace.Scheduler, typeof(FenteLor.schedulerschedule), "dranerel");
        }

        #endregion DataObject

        #region DataObject Constructors

        /// <summary>
        /// Default constructor
        /// </summary>
        public schedulerschedule() { }
        #endregion DataObject Constructors
    }
}
