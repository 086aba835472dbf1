using System;
using Meldanix.Data;
using FenteLor;

namespace FenteLor 
{
    /// <summary>
    /// This is one row of the scheduler audit log. It carries the event type and date, the user,
    /// task, schedule, execution window template, worker pool and job it relates to, a message,
    /// three numeric parameters and flags.
    /// </summary>
    [Serializable]
    public sealed class schedulerauditlog : DataObject
    {
        #region protected static variables
        /// <summary>
        /// The Columns class below builds every column from _tableDef. initTableDef must therefore
        /// never touch Columns, or those column initializers would run while _tableDef is still
        /// null.
        /// </summary>
        [NonSerialized]
        private static readonly TableDefinition _tableDef = initTableDef();

        #endregion member variables
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        #region private members
        
        /// <summary>
        /// Numeric fields start at 0. For _schedeventnum this is what tells SetMaxnumKey that no
        /// key has been assigned yet.
        /// </summary>
        private long _schedeventnum;
        private long _eventtype;
        /// <summary>
        /// Dates and strings start at the shared defaults instead of null or DateTime.MinValue, so
        /// a new entry saved with those fields unset stores the defaults.
        /// </summary>
        private DateTime _eventdate = Common.Default.ONBASE_DEFAULT_DATETIME;
        private long _usernum;
        private long _schedtasknum;
        private string _schedtaskname = Common.Default.ONBASE_DEFAULT_STRING;
        private long _schedulenum;
        private string _schedulename = Common.Default.ONBASE_DEFAULT_STRING;
        private long _execwindtemplnum;
        private string _execwindtemplname = Common.Default.ONBASE_DEFAULT_STRING;
        private long _workerpoolnum;
        private long _schedjobnum;
        private string _schedeventmessage = Common.Default.ONBASE_DEFAULT_STRING;
        private long _param1;
        private long _param2;
        private long _param3;
        /// <summary>
        /// flags and param1 to param3 are plain integers here. Nothing in this class gives them a
        /// fixed meaning.
        /// </summary>
        private long _flags;
        private static string _tableName;

        #endregion member variables

        #region public members
        public long schedeventnum
        {
            get { return this._schedeventnum;}
            // The string passed to setFieldIfDifferent is the column name, and it matches
            // ColumnNames. The field is only written when the new value differs from the current
            // one.
            set { setFieldIfDifferent(ref _schedeventnum, value, "schedeventnum"); }
        }
        public long eventtype
        {
            get { return this._eventtype;}
            set { setFieldIfDifferent(ref _eventtype, value, "eventtype"); }
        }
        public DateTime eventdate
        {
            get { return this._eventdate;}
            set { setFieldIfDifferent(ref _eventdate, value, "eventdate"); }
        }
        public long usernum
        {
            get { return this._usernum;}
            set { setFieldIfDifferent(ref _usernum, value, "usernum"); }
        }
        public long schedtasknum
        {
            get { return this._schedtasknum;}
            set { setFieldIfDifferent(ref _schedtasknum, value, "schedtasknum"); }
        }
        public string schedtaskname
        {
            get { return this._schedtaskname;}
            set { setFieldIfDifferent(ref _schedtaskname, value, "schedtaskname"); }
        }
        public long schedulenum
        {
            get { return this._schedulenum;}
            set { setFieldIfDifferent(ref _schedulenum, value, "schedulenum"); }
        }
        public string schedulename
        {
            get { return this._schedulename;}
            set { setFieldIfDifferent(ref _schedulename, value, "schedulename"); }
        }
        public long execwindtemplnum
        {
            get { return this._execwindtemplnum;}
            set { setFieldIfDifferent(ref _execwindtemplnum, value, "execwindtemplnum"); }
        }
        public string execwindtemplname
        {
            get { return this._execwindtemplname;}
            set { setFieldIfDifferent(ref _execwindtemplname, value, "execwindtemplname"); }
        }
        public long workerpoolnum
        {
            get { return this._workerpoolnum;}
            set { setFieldIfDifferent(ref _workerpoolnum, value, "workerpoolnum"); }
        }
        public long schedjobnum
        {
            get { return this._schedjobnum;}
            set { setFieldIfDifferent(ref _schedjobnum, value, "schedjobnum"); }
        }
        public string schedeventmessage
        {
            get { return this._schedeventmessage;}
            set { setFieldIfDifferent(ref _schedeventmessage, value, "schedeventmessage"); }
        }
        public long param1
        {
            get { return this._param1;}
            set { setFieldIfDifferent(ref _param1, value, "param1"); }
        }
        public long param2
        {
            get { return this._param2;}
            set { setFieldIfDifferent(ref _param2, value, "param2"); }
        }
        public long param3
        {
            get { return this._param3;}
            set { setFieldIfDifferent(ref _param3, value, "param3"); }
        }
        public long flags
        {
            get { return this._flags;}
            set { setFieldIfDifferent(ref _flags, value, "flags"); }
        }
        /// <summary>
        /// The table name is taken from the class name, which matches the "schedulerauditlog"
        /// passed to TableDefinition. Renaming the class would change this value but not the
        /// definition.
        /// </summary>
        public static string TableName
        {
            get 
            {
                // The name is computed lazily. Concurrent first calls would each compute the same
                // string, so the stored result is the same either way.
                if (_tableName == null)
                {
                    _tableName = typeof(schedulerauditlog).Name;
                }
                return _tableName;
            }
        }
        #endregion public members

        
        #region methods
        public static class Columns
        {
            #region classes
            
            /// <summary>
            /// Each column is bound to _tableDef, so the names in ColumnNames must match the names
            /// given to the ColumnDefinitions in initTableDef.
            /// </summary>
            public static readonly IntegerColumn SCHEDEVENTNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.SCHEDEVENTNUM, _tableDef);
            public static readonly IntegerColumn EVENTTYPE = DatabaseColumn.Create<IntegerColumn>(ColumnNames.EVENTTYPE, _tableDef);
            public static readonly DateTimeColumn EVENTDATE = DatabaseColumn.Create<DateTimeColumn>(ColumnNames.EVENTDATE, _tableDef);
            public static readonly IntegerColumn USERNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.USERNUM, _tableDef);
            public static readonly IntegerColumn SCHEDTASKNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.SCHEDTASKNUM, _tableDef);
            public static readonly CharColumn SCHEDTASKNAME = DatabaseColumn.Create<CharColumn>(ColumnNames.SCHEDTASKNAME, _tableDef);
            public static readonly IntegerColumn SCHEDULENUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.SCHEDULENUM, _tableDef);
            public static readonly CharColumn SCHEDULENAME = DatabaseColumn.Create<CharColumn>(ColumnNames.SCHEDULENAME, _tableDef);
            public static readonly IntegerColumn EXECWINDTEMPLNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.EXECWINDTEMPLNUM, _tableDef);
            public static readonly CharColumn EXECWINDTEMPLNAME = DatabaseColumn.Create<CharColumn>(ColumnNames.EXECWINDTEMPLNAME, _tableDef);
            public static readonly IntegerColumn WORKERPOOLNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.WORKERPOOLNUM, _tableDef);
            public static readonly IntegerColumn SCHEDJOBNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.SCHEDJOBNUM, _tableDef);
            public static readonly CharColumn SCHEDEVENTMESSAGE = DatabaseColumn.Create<CharColumn>(ColumnNames.SCHEDEVENTMESSAGE, _tableDef);
            public static readonly IntegerColumn PARAM1 = DatabaseColumn.Create<IntegerColumn>(ColumnNames.PARAM1, _tableDef);
            public static readonly IntegerColumn PARAM2 = DatabaseColumn.Create<IntegerColumn>(ColumnNames.PARAM2, _tableDef);
            public static readonly IntegerColumn PARAM3 = DatabaseColumn.Create<IntegerColumn>(ColumnNames.PARAM3, _tableDef);
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>(ColumnNames.FLAGS, _tableDef);
            /// <summary>
            /// All lists every column in table order, col0 through col16. A new column has to be
            /// added here as well as in initTableDef, ColumnNames and the map action.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[]
                {
                    SCHEDEVENTNUM, EVENTTYPE, EVENTDATE, USERNUM, 
                    SCHEDTASKNUM, SCHEDTASKNAME, SCHEDULENUM, SCHEDULENAME, 
                    EXECWINDTEMPLNUM, EXECWINDTEMPLNAME, WORKERPOOLNUM, SCHEDJOBNUM, 
                    SCHEDEVENTMESSAGE, PARAM1, PARAM2, PARAM3, 
                    FLAGS
                });
            #endregion classes
        }
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // The mapper binds each column to a private field by ref, not through the public
            // setters. Loading a row therefore writes the fields directly instead of going through
            // setFieldIfDifferent.
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref _schedeventnum, Columns.SCHEDEVENTNUM);
                objectMapper.MapColumn(ref _eventtype, Columns.EVENTTYPE);
                objectMapper.MapColumn(ref _eventdate, Columns.EVENTDATE);
                objectMapper.MapColumn(ref _usernum, Columns.USERNUM);
                objectMapper.MapColumn(ref _schedtasknum, Columns.SCHEDTASKNUM);
                objectMapper.MapColumn(ref _schedtaskname, Columns.SCHEDTASKNAME);
                objectMapper.MapColumn(ref _schedulenum, Columns.SCHEDULENUM);
                objectMapper.MapColumn(ref _schedulename, Columns.SCHEDULENAME);
                objectMapper.MapColumn(ref _execwindtemplnum, Columns.EXECWINDTEMPLNUM);
                objectMapper.MapColumn(ref _execwindtemplname, Columns.EXECWINDTEMPLNAME);
                objectMapper.MapColumn(ref _workerpoolnum, Columns.WORKERPOOLNUM);
                objectMapper.MapColumn(ref _schedjobnum, Columns.SCHEDJOBNUM);
                objectMapper.MapColumn(ref _schedeventmessage, Columns.SCHEDEVENTMESSAGE);
                objectMapper.MapColumn(ref _param1, Columns.PARAM1);
                objectMapper.MapColumn(ref _param2, Columns.PARAM2);
                objectMapper.MapColumn(ref _param3, Columns.PARAM3);
                objectMapper.MapColumn(ref _flags, Columns.FLAGS);
            });
        }

        /// <summary>
        /// These constants are the column names used by the Columns builders and by
        /// setFieldIfDifferent. Changing one without changing the matching ColumnDefinition name
        /// detaches the property from its column.
        /// </summary>
        public static class ColumnNames
        {
            #region classes
            
            public const string SCHEDEVENTNUM = "schedeventnum";
            public const string EVENTTYPE = "eventtype";
            public const string EVENTDATE = "eventdate";
            public const string USERNUM = "usernum";
            public const string SCHEDTASKNUM = "schedtasknum";
            public const string SCHEDTASKNAME = "schedtaskname";
            public const string SCHEDULENUM = "schedulenum";
            public const string SCHEDULENAME = "schedulename";
            public const string EXECWINDTEMPLNUM = "execwindtemplnum";
            public const string EXECWINDTEMPLNAME = "execwindtemplname";
            public const string WORKERPOOLNUM = "workerpoolnum";
            public const string SCHEDJOBNUM = "schedjobnum";
            public const string SCHEDEVENTMESSAGE = "schedeventmessage";
            public const string PARAM1 = "param1";
            public const string PARAM2 = "param2";
            public const string PARAM3 = "param3";
            public const string FLAGS = "flags";
            #endregion classes
        }
        public override void SetMaxnumKey(string dataSourceName)
        {
            {
                // Zero is the "no key yet" marker, so a key is drawn only on the first save. A
                // record loaded from the table, or one already saved, keeps its number, and
                // calling this again does not use up a second key. A caller that sets
                // schedeventnum to a nonzero value on its own skips the generator completely.
                if (schedeventnum == 0) //never set before
                {
                    long s;
                    // The key comes from the legacy counter named by
                    // LegacyKeys.UnitySchedulerAuditLoggingNum for the given data source, not from
                    // the database. That is why col0 has IsIdentity false.
                    s = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.UnitySchedulerAuditLoggingNum); //get new key
                    schedeventnum = s; //set new key
                }
            }
        }

        #region ctor(s)
        /// <summary>
        /// A new entry has schedeventnum 0 until SetMaxnumKey assigns it a key.
        /// </summary>
        public schedulerauditlog() : base() 
        {
        }

        #endregion ctor(s)
        #region Key Generation
        /// <summary>
        /// Returning false leaves this record on the standard key path rather than a custom one.
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            get { return false; }
        }
        #endregion Key Generation
        #endregion methods

        #region table defintion
        /// <summary>
        /// This builds the schema once, in the static initializer for _tableDef. It defines
        /// seventeen columns, one index and the table, in that order, because the index and the
        /// table refer to the column objects created first.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            #region create columns
            // Integer columns map to long fields. DateTime and Char columns map to DateTime and
            // string fields.
            ColumnDefinition col0 = new ColumnDefinition("schedeventnum", Meldanix.Data.DataType.Integer); //columndef for schedeventnum
            // Property names the private backing field, not the public property. Renaming
            // _schedeventnum, or any field named in these Property strings, breaks the link
            // between the column and the field.
            col0.Property = "_schedeventnum"; //property name for schedeventnum
            // schedeventnum is the sole primary key. Two entries saved with the same nonzero
            // number would clash, and SetMaxnumKey would not replace either number.
            col0.IsPrimary = true; //primary key if true for schedeventnum
            col0.IsIdentity = false; //DB generated value if true for schedeventnum
            // Only the primary key column has a nonzero MaxNumKey. Every other column uses 0,
            // which means no counter is tied to it.
            col0.MaxNumKey = 1048; //MaxNumKey index into MHT #MAXNUM# table (Unity MaxNum reference)

            ColumnDefinition col1 = new ColumnDefinition("eventtype", Meldanix.Data.DataType.Integer); //columndef for eventtype
            col1.Property = "_eventtype"; //property name for eventtype
            col1.IsPrimary = false; //primary key if true for eventtype
            col1.IsIdentity = false; //DB generated value if true for eventtype
            col1.MaxNumKey = (int)0; //MaxNumKey index into MHT #MAXNUM# table (Unity MaxNum reference)

            ColumnDefinition col2 = new ColumnDefinition("eventdate", Meldanix.Data.DataType.DateTime); //columndef for eventdate
            col2.Property = "_eventdate"; //property name for eventdate
            col2.IsPrimary = false; //primary key if true for eventdate
            col2.IsIdentity = false; //DB generated value if true for eventdate
            col2.MaxNumKey = (int)0; //MaxNumKey index into MHT #MAXNUM# table (Unity MaxNum reference)

            ColumnDefinition col3 = new ColumnDefinition("usernum", Meldanix.Data.DataType.Integer); //columndef for usernum
            col3.Property = "_usernum"; //property name for usernum
            col3.IsPrimary = false; //primary key if true for usernum
            col3.IsIdentity = false; //DB generated value if true for usernum
            col3.MaxNumKey = (int)0; //MaxNumKey index into MHT #MAXNUM# table (Unity MaxNum reference)

            ColumnDefinition col4 = new ColumnDefinition("schedtasknum", Meldanix.Data.DataType.Integer); //columndef for schedtasknum
            col4.Property = "_schedtasknum"; //property name for schedtasknum
            col4.IsPrimary = false; //primary key if true for schedtasknum
            col4.IsIdentity = false; //DB generated value if true for schedtasknum
            col4.MaxNumKey = (int)0; //MaxNumKey index into MHT #MAXNUM# table (Unity MaxNum reference)

            // The name columns hold up to 100 characters, and schedeventmessage (col12) holds up
            // to 255.
            ColumnDefinition col5 = new ColumnDefinition("schedtaskname", Meldanix.Data.DataType.Char, 100L); //columndef for schedtaskname
            col5.Property = "_schedtaskname"; //property name for schedtaskname
            col5.IsPrimary = false; //primary key if true for schedtaskname
            col5.IsIdentity = false; //DB generated value if true for schedtaskname
            col5.MaxNumKey = (int)0; //MaxNumKey index into MHT #MAXNUM# table (Unity MaxNum reference)

            ColumnDefinition col6 = new ColumnDefinition("schedulenum", Meldanix.Data.DataType.Integer); //columndef for schedulenum
            col6.Property = "_schedulenum"; //property name for schedulenum
            col6.IsPrimary = false; //primary key if true for schedulenum
            col6.IsIdentity = false; //DB generated value if true for schedulenum
            col6.MaxNumKey = (int)0; //MaxNumKey index into MHT #MAXNUM# table (Unity MaxNum reference)

            ColumnDefinition col7 = new ColumnDefinition("schedulename", Meldanix.Data.DataType.Char, 100L); //columndef for schedulename
            col7.Property = "_schedulename"; //property name for schedulename
            col7.IsPrimary = false; //primary key if true for schedulename
            col7.IsIdentity = false; //DB generated value if true for schedulename
            col7.MaxNumKey = (int)0; //MaxNumKey index into MHT #MAXNUM# table (Unity MaxNum reference)

            ColumnDefinition col8 = new ColumnDefinition("execwindtemplnum", Meldanix.Data.DataType.Integer); //columndef for execwindtemplnum
            col8.Property = "_execwindtemplnum"; //property name for execwindtemplnum
            col8.IsPrimary = false; //primary key if true for execwindtemplnum
            col8.IsIdentity = false; //DB generated value if true for execwindtemplnum
            col8.MaxNumKey = (int)0; //MaxNumKey index into MHT #MAXNUM# table (Unity MaxNum reference)

            ColumnDefinition col9 = new ColumnDefinition("execwindtemplname", Meldanix.Data.DataType.Char, 100L); //columndef for execwindtemplname
            col9.Property = "_execwindtemplname"; //property name for execwindtemplname
            col9.IsPrimary = false; //primary key if true for execwindtemplname
            col9.IsIdentity = false; //DB generated value if true for execwindtemplname
            col9.MaxNumKey = (int)0; //MaxNumKey index into MHT #MAXNUM# table (Unity MaxNum reference)

            ColumnDefinition col10 = new ColumnDefinition("workerpoolnum", Meldanix.Data.DataType.Integer); //columndef for workerpoolnum
            col10.Property = "_workerpoolnum"; //property name for workerpoolnum
            col10.IsPrimary = false; //primary key if true for workerpoolnum
            col10.IsIdentity = false; //DB generated value if true for workerpoolnum
            col10.MaxNumKey = (int)0; //MaxNumKey index into MHT #MAXNUM# table (Unity MaxNum reference)

            ColumnDefinition col11 = new ColumnDefinition("schedjobnum", Meldanix.Data.DataType.Integer); //columndef for schedjobnum
            col11.Property = "_schedjobnum"; //property name for schedjobnum
            col11.IsPrimary = false; //primary key if true for schedjobnum
            col11.IsIdentity = false; //DB generated value if true for schedjobnum
            col11.MaxNumKey = (int)0; //MaxNumKey index into MHT #MAXNUM# table (Unity MaxNum reference)

            ColumnDefinition col12 = new ColumnDefinition("schedeventmessage", Meldanix.Data.DataType.Char, 255L);
            col12.Property = "_schedeventmessage";
            col12.IsPrimary = false;
            col12.IsIdentity = false;
            col12.MaxNumKey = (int)0;

            ColumnDefinition col13 = new ColumnDefinition("param1", Meldanix.Data.DataType.Integer);
            col13.Property = "_param1";
            col13.IsPrimary = false;
            col13.IsIdentity = false;
            col13.MaxNumKey = (int)0;

            ColumnDefinition col14 = new ColumnDefinition("param2", Meldanix.Data.DataType.Integer);
            col14.Property = "_param2";
            col14.IsPrimary = false;
            col14.IsIdentity = false;
            col14.MaxNumKey = (int)0;

            ColumnDefinition col15 = new ColumnDefinition("param3", Meldanix.Data.DataType.Integer);
            col15.Property = "_param3";
            col15.IsPrimary = false;
            col15.IsIdentity = false;
            col15.MaxNumKey = (int)0;

            ColumnDefinition col16 = new ColumnDefinition("flags", Meldanix.Data.DataType.Integer);
            col16.Property = "_flags";
            col16.IsPrimary = false;
            col16.IsIdentity = false;
            col16.MaxNumKey = (int)0;
            #endregion create columns

            #region create indexes
            // The index leads with eventdate (col2), then eventtype (col1). The column order is
            // deliberate: a lookup that filters on the date, or on the date and type together, can
            // use it. A lookup by type alone cannot use it as a leading key.
            IndexDefinition ind0 = new IndexDefinition("schedulerauditlog2", //name of index
                new ColumnDefinition[] {col2, col1}, Meldanix.Data.DbSpace.Data); //columns to include in index
            #endregion create indexes

            #region create table
            // The order of this column array matches the Columns.All list and the mapping order in
            // InitializeColumns. Keep all three aligned when adding or moving a column.
            TableDefinition _table = new TableDefinition("schedulerauditlog", //table name
                new ColumnDefinition[] {col0, col1, col2, col3, col4, col5, col6, col7, col8, col9, col10, col11, col12, col13, col14, col15, col16}, //list of columns
                new IndexDefinition[] { ind0 }, //list of indexes
                Meldanix.Data.DbSpace.Data, //dbspace name
                typeof(schedulerauditlog), //object type
                "dranerel"); //schema name
            #endregion create table

            return _table;
        }
        #endregion table definition
    }
}
