/*
 * Maps one row of the schedulertaskhistory table to an object with twelve columns: ten long
 * values, including the primary key sthistentrynum, and two DateTime values for execution start
 * and end. The shared table definition is built once by initTableDef while the type initializes.
 * The nested Columns class then builds column objects against that definition. Every property
 * change goes through the inherited setFieldIfDifferent, and InitializeColumns binds each private
 * field to its column for row mapping. SetMaxnumKey fills the primary key from the legacy key
 * generator only while it is still 0.
 */
using System;
using System.Xml.Serialization;
using Meldanix.Data;
using Meldanix.ADCU;

namespace FenteLor
{

    /// <summary>
    /// This class was generated from a table named schedulertaskhistory
    /// </summary>
    [Serializable]
    public sealed class schedulertaskhistory : DataObject
    {
    #region Private fields.
        /// <summary>
        /// Primary key backing field. A new object leaves it at 0, and 0 is the value SetMaxnumKey
        /// treats as "no key yet".
        /// </summary>
        private long _sthistentrynum;
        private long _schedjobnum;
        private long _schedtasknum;
        private long _schedulenum;
        private long _workerpoolnum;
        private long _schedservicenum;
        private long _usernum;
        /// <summary>
        /// Both timestamps start at the shared Common.Default datetime value rather than
        /// default(DateTime). An unsaved row carries that value until a setter or the row mapper
        /// overwrites it.
        /// </summary>
        private DateTime _schedexecutionstart = Common.Default.ONBASE_DEFAULT_DATETIME;
        private DateTime _schedexecutionend = Common.Default.ONBASE_DEFAULT_DATETIME;
        private long _jobstatus;
        private long _flags;
        private long _processedcount;
    #endregion


    #region Table Definition section.

        /// <summary>
        /// Static initializers run in textual order, so this runs before _tableName's initializer.
        /// initTableDef reads TableName, which fills _tableName, and the later null initializer
        /// then clears it again. The getter just recomputes the same name on its next use.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = schedulertaskhistory.initTableDef();
        
        /// <summary>
        /// Every instance returns the one shared definition object rather than building its own.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef ;
        }

        /// <summary>
        /// This class holds all the tables definition for the table
        /// </summary>
        public static class Columns
        {
            /// <summary>
            /// Each column object is created against the outer _tableDef. Reading that field forces
            /// the outer class to finish its static initialization first, so these columns see the
            /// built definition. Each name string must match the ColumnDefinition name used in
            /// initTableDef.
            /// </summary>
            public static readonly IntegerColumn STHISTENTRYNUM = DatabaseColumn.Create<IntegerColumn> ("sthistentrynum", _tableDef);
            public static readonly IntegerColumn SCHEDJOBNUM = DatabaseColumn.Create<IntegerColumn> ("schedjobnum", _tableDef);
            public static readonly IntegerColumn SCHEDTASKNUM = DatabaseColumn.Create<IntegerColumn> ("schedtasknum", _tableDef);
            public static readonly IntegerColumn SCHEDULENUM = DatabaseColumn.Create<IntegerColumn> ("schedulenum", _tableDef);
            public static readonly IntegerColumn WORKERPOOLNUM = DatabaseColumn.Create<IntegerColumn> ("workerpoolnum", _tableDef);
            public static readonly IntegerColumn SCHEDSERVICENUM = DatabaseColumn.Create<IntegerColumn> ("schedservicenum", _tableDef);
            public static readonly IntegerColumn USERNUM = DatabaseColumn.Create<IntegerColumn> ("usernum", _tableDef);
            public static readonly DateTimeColumn SCHEDEXECUTIONSTART = DatabaseColumn.Create<DateTimeColumn> ("schedexecutionstart", _tableDef);
            public static readonly DateTimeColumn SCHEDEXECUTIONEND = DatabaseColumn.Create<DateTimeColumn> ("schedexecutionend", _tableDef);
            public static readonly IntegerColumn JOBSTATUS = DatabaseColumn.Create<IntegerColumn> ("jobstatus", _tableDef);
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn> ("flags", _tableDef);
            public static readonly IntegerColumn PROCESSEDCOUNT = DatabaseColumn.Create<IntegerColumn> ("processedcount", _tableDef);

            /// <summary>
            /// All lists the twelve columns in the same order as initTableDef and the map action in
            /// InitializeColumns. A new column has to be added here as well as in those two places.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create (new DatabaseColumn[] {
                STHISTENTRYNUM, 
                SCHEDJOBNUM, 
                SCHEDTASKNUM, 
                SCHEDULENUM, 
                WORKERPOOLNUM, 
                SCHEDSERVICENUM, 
                USERNUM, 
                SCHEDEXECUTIONSTART, 
                SCHEDEXECUTIONEND, 
                JOBSTATUS, 
                FLAGS, 
                PROCESSEDCOUNT});

        }

        /// <summary>
        /// These compile-time constants repeat the column names for places that need a constant
        /// expression, such as switch labels or attribute arguments. They are not tied to
        /// initTableDef, so a rename must be made in both.
        /// </summary>
        public static class ColumnNames
        {
            public const string STHISTENTRYNUM = "sthistentrynum";
            public const string SCHEDJOBNUM = "schedjobnum";
            public const string SCHEDTASKNUM = "schedtasknum";
            public const string SCHEDULENUM = "schedulenum";
            public const string WORKERPOOLNUM = "workerpoolnum";
            public const string SCHEDSERVICENUM = "schedservicenum";
            public const string USERNUM = "usernum";
            public const string SCHEDEXECUTIONSTART = "schedexecutionstart";
            public const string SCHEDEXECUTIONEND = "schedexecutionend";
            public const string JOBSTATUS = "jobstatus";
            public const string FLAGS = "flags";
            public const string PROCESSEDCOUNT = "processedcount";
        }

    #endregion

    #region Static strings

        /// <summary>
        /// Cache for TableName; null means the name has not been computed yet.
        /// </summary>
        private static string _tableName = null;
    #endregion

        internal static TableDefinition initTableDef()
        {
			// The array length must equal the number of definitions filled in below: 12 slots,
			// indexes 0 to 11, each assigned exactly once.
			ColumnDefinition[] columns = new ColumnDefinition[12];
			columns[0] = new ColumnDefinition("sthistentrynum", DataType.Integer);
			// Property holds the backing field's name as a plain string, so renaming the private
			// field does not update it.
			columns[0].Property = "_sthistentrynum";
			// Only this first column is primary, and it is the only column given a nonzero
			// MaxNumKey (1018). Every other column uses 0.
			columns[0].IsPrimary = true;
			columns[0].IsIdentity = false;
			columns[0].MaxNumKey = 1018;
			columns[1] = new ColumnDefinition("schedjobnum", DataType.Integer);
			columns[1].Property = "_schedjobnum";
			columns[1].IsPrimary = false;
			columns[1].IsIdentity = false;
			columns[1].MaxNumKey = 0;
			columns[2] = new ColumnDefinition("schedtasknum", DataType.Integer);
			columns[2].Property = "_schedtasknum";
			columns[2].IsPrimary = false;
			columns[2].IsIdentity = false;
			columns[2].MaxNumKey = 0;
			columns[3] = new ColumnDefinition("schedulenum", DataType.Integer);
			columns[3].Property = "_schedulenum";
			columns[3].IsPrimary = false;
			columns[3].IsIdentity = false;
			columns[3].MaxNumKey = 0;
			columns[4] = new ColumnDefinition("workerpoolnum", DataType.Integer);
			columns[4].Property = "_workerpoolnum";
			columns[4].IsPrimary = false;
			columns[4].IsIdentity = false;
			columns[4].MaxNumKey = 0;
			columns[5] = new ColumnDefinition("schedservicenum", DataType.Integer);
			columns[5].Property = "_schedservicenum";
			columns[5].IsPrimary = false;
			columns[5].IsIdentity = false;
			columns[5].MaxNumKey = 0;
			columns[6] = new ColumnDefinition("usernum", DataType.Integer);
			columns[6].Property = "_usernum";
			columns[6].IsPrimary = false;
			columns[6].IsIdentity = false;
			columns[6].MaxNumKey = 0;
			// The two timestamp columns are DataType.DateTime to match their DateTime fields. All
			// other columns are DataType.Integer backed by long.
			columns[7] = new ColumnDefinition("schedexecutionstart", DataType.DateTime);
			columns[7].Property = "_schedexecutionstart";
			columns[7].IsPrimary = false;
			columns[7].IsIdentity = false;
			columns[7].MaxNumKey = 0;
			columns[8] = new ColumnDefinition("schedexecutionend", DataType.DateTime);
			columns[8].Property = "_schedexecutionend";
			columns[8].IsPrimary = false;
			columns[8].IsIdentity = false;
			columns[8].MaxNumKey = 0;
			columns[9] = new ColumnDefinition("jobstatus", DataType.Integer);
			columns[9].Property = "_jobstatus";
			columns[9].IsPrimary = false;
			columns[9].IsIdentity = false;
			columns[9].MaxNumKey = 0;
			columns[10] = new ColumnDefinition("flags", DataType.Integer);
			columns[10].Property = "_flags";
			columns[10].IsPrimary = false;
			columns[10].IsIdentity = false;
			columns[10].MaxNumKey = 0;
			columns[11] = new ColumnDefinition("processedcount", DataType.Integer);
			columns[11].Property = "_processedcount";
			columns[11].IsPrimary = false;
			columns[11].IsIdentity = false;
			columns[11].MaxNumKey = 0;
			// Three indexes are declared: a unique one on the primary key and non-unique ones on
			// schedjobnum and schedtasknum. All three sit in DbSpace.BigppData, like the table
			// itself. No other column gets an index here.
			IndexDefinition[] indexes = new IndexDefinition[3];
			indexes[0] = new IndexDefinition("schedulertaskhistory1", new ColumnDefinition[] {columns[0]}, DbSpace.BigppData);
			indexes[0].IsUnique = true;
			indexes[1] = new IndexDefinition("schedulertaskhistory2", new ColumnDefinition[] {columns[1]}, DbSpace.BigppData);
			indexes[2] = new IndexDefinition("schedulertaskhistory3", new ColumnDefinition[] {columns[2]}, DbSpace.BigppData);
			// TableName is read here during static initialization, which is the first point at
			// which _tableName gets filled.
			return new TableDefinition(TableName, columns, indexes, DbSpace.BigppData, typeof(schedulertaskhistory), "dranerel");
        }


    #region Constructors


        public schedulertaskhistory()
        {
        }
    #endregion

    #region Public Properties


        /// <summary>
        /// Each setter passes its backing field by ref, with the column name, to the inherited
        /// setFieldIfDifferent instead of assigning directly, so every change goes through the base
        /// class. Getters just return the field.
        /// </summary>
        public long sthistentrynum 
        {
            get
            {
                return this._sthistentrynum;
            }
            set
            {
                setFieldIfDifferent (ref this._sthistentrynum, value, "sthistentrynum");
            }
        }

        public long schedjobnum 
        {
            get
            {
                return this._schedjobnum;
            }
            set
            {
                setFieldIfDifferent (ref this._schedjobnum, value, "schedjobnum");
            }
        }


        public long schedtasknum 
        {
            get
            {
                return this._schedtasknum;
            }
            set
            {
                setFieldIfDifferent (ref this._schedtasknum, value, "schedtasknum");
            }
        }


        public long schedulenum 
        {
            get
            {
                return this._schedulenum;
            }
            set
            {
                setFieldIfDifferent (ref this._schedulenum, value, "schedulenum");
            }
        }


        public long workerpoolnum 
        {
            get
            {
                return this._workerpoolnum;
            }
            set
            {
                setFieldIfDifferent (ref this._workerpoolnum, value, "workerpoolnum");
            }
        }


        public long schedservicenum 
        {
            get
            {
                return this._schedservicenum;
            }
            set
            {
                setFieldIfDifferent (ref this._schedservicenum, value, "schedservicenum");
            }
        }


        public long usernum 
        {
            get
            {
                return this._usernum;
            }
            set
            {
                setFieldIfDifferent (ref this._usernum, value, "usernum");
            }
        }


        /// <summary>
        /// The DateTime properties follow the same setter pattern as the long ones.
        /// </summary>
        public DateTime schedexecutionstart 
        {
            get
            {
                return this._schedexecutionstart;
            }
            set
            {
                setFieldIfDifferent (ref this._schedexecutionstart, value, "schedexecutionstart");
            }
        }


        public DateTime schedexecutionend 
        {
            get
            {
                return this._schedexecutionend;
            }
            set
            {
                setFieldIfDifferent (ref this._schedexecutionend, value, "schedexecutionend");
            }
        }


        public long jobstatus 
        {
            get
            {
                return this._jobstatus;
            }
            set
            {
                setFieldIfDifferent (ref this._jobstatus, value, "jobstatus");
            }
        }


        public long flags 
        {
            get
            {
                return this._flags;
            }
            set
            {
                setFieldIfDifferent (ref this._flags, value, "flags");
            }
        }


        public long processedcount 
        {
            get
            {
                return this._processedcount;
            }
            set
            {
                setFieldIfDifferent (ref this._processedcount, value, "processedcount");
            }
        }

        /// <summary>
        /// Static accessor property that gets the name of the table.
        /// </summary>
        public static string TableName
        {
            get
            {
                // Lazy fill: the table name is the class's own type name, so renaming the class
                // changes the table it maps to.
                if (_tableName == null)
                {
                    _tableName = typeof (schedulertaskhistory).Name;
                }

                return _tableName;
            }
        }
	#endregion

        /// <summary>
        /// Initialize the database columns and set the object mapper function
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // The map action captures this instance and binds each private field by ref to its
            // column object, so the mapper can read and write the fields directly. The pairs are
            // listed in the same order as Columns.All.
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref _sthistentrynum, Columns.STHISTENTRYNUM);
                objectMapper.MapColumn(ref _schedjobnum, Columns.SCHEDJOBNUM);
                objectMapper.MapColumn(ref _schedtasknum, Columns.SCHEDTASKNUM);
                objectMapper.MapColumn(ref _schedulenum, Columns.SCHEDULENUM);
                objectMapper.MapColumn(ref _workerpoolnum, Columns.WORKERPOOLNUM);
                objectMapper.MapColumn(ref _schedservicenum, Columns.SCHEDSERVICENUM);
                objectMapper.MapColumn(ref _usernum, Columns.USERNUM);
                objectMapper.MapColumn(ref _schedexecutionstart, Columns.SCHEDEXECUTIONSTART);
                objectMapper.MapColumn(ref _schedexecutionend, Columns.SCHEDEXECUTIONEND);
                objectMapper.MapColumn(ref _jobstatus, Columns.JOBSTATUS);
                objectMapper.MapColumn(ref _flags, Columns.FLAGS);
                objectMapper.MapColumn(ref _processedcount, Columns.PROCESSEDCOUNT);
            });
        }

        /// <summary>
        /// Sets the MaxNum primary key.
        /// </summary>
        public override void SetMaxnumKey (string dataSourceName)
        {
            // A key is generated only while the field is still 0. An object given sthistentrynum
            // 42 keeps 42, and a second call after generation sees a nonzero value and leaves it
            // as is.
            if (this.sthistentrynum == 0)
            {
                // The new key comes from the legacy generator for the data source named by
                // dataSourceName. It is assigned through the property, so it passes through
                // setFieldIfDifferent like any other change.
                this.sthistentrynum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.SchedulerTaskHistoryEntryNum);
            }
        }

        /// <summary>
        /// Uses MaxNum Key generation for primary keys of this data object.
        /// </summary>
        public override bool UseNonStandardKeyGeneration { get { return false; } }
    }
}
