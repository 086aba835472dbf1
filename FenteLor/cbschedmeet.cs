/*
 * Describes the cbschedmeet table for the data layer and holds one meeting row in memory.
 * initTableDef builds the column and index definitions once, and the Columns class turns them into
 * typed column objects. InitializeColumns links each private field to its column, so the mapper
 * can move values between a row and the object. Before insert, SetMaxnumKey fills in schedmeetnum
 * from a key counter, but only while it is still zero. The public properties route every change
 * through setFieldIfDifferent, passing a name string that matches the ColumnNames constant.
 */
using Meldanix.Data;
using FenteLor.Common;
using System;

namespace FenteLor
{
    /// <summary>
    /// Maps one row of cbschedmeet; schedmeetnum is the only primary key column and is filled in by
    /// SetMaxnumKey when it is still zero.
    /// </summary>
    [Serializable]
    public sealed class cbschedmeet : DataObject
    {
        /// <summary>
        /// Starts at 0, the value SetMaxnumKey reads as "no key yet". Setting it to any non-zero
        /// number before insert keeps that number as the key.
        /// </summary>
        private long _schedmeetnum;
        /// <summary>
        /// String and date fields start at the library defaults rather than null, so a new object
        /// that is saved without setting them writes those defaults.
        /// </summary>
        private string _hostschedmeetnum = Default.ONBASE_DEFAULT_STRING;
        /// <summary>
        /// Numeric fields take the language default of 0 instead of a library default, so an unset
        /// organizer, type, flag or count is saved as 0.
        /// </summary>
        private long _organizernum;
        private string _meetsubject = Default.ONBASE_DEFAULT_STRING;
        private long _meettype;
        private DateTime _meettime = Default.ONBASE_DEFAULT_DATETIME;
        private long _dayofweek;
        private DateTime _timeofday = Default.ONBASE_DEFAULT_DATETIME;
        private long _workspacenum;
        private long _meetflags;
        private string _meetpassword = Default.ONBASE_DEFAULT_STRING;
        private string _joinurl = Default.ONBASE_DEFAULT_STRING;
        private string _conferencecall = Default.ONBASE_DEFAULT_STRING;
        private long _maxparticipants;
        private long _duration;
        private long _active;

        /// <summary>
        /// Built once per type and excluded from serialization; shared by all instances and by the
        /// Columns class.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// Stays null until TableName is first read, then holds the cached type name.
        /// </summary>
        private static string _tableName;
        /// <summary>
        /// Returns the single static definition, so every instance reports the same object.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        public long schedmeetnum
        {
            get { return _schedmeetnum; }
            // The name passed here is the same text as ColumnNames.SCHEDMEETNUM. Each setter below
            // follows this pattern with its own column name.
            set { setFieldIfDifferent(ref _schedmeetnum, value, "schedmeetnum"); }
        }
        public string hostschedmeetnum
        {
            get { return _hostschedmeetnum; }
            // The setter does not check length. The 50-character limit exists only in the column
            // definition built in initTableDef.
            set { setFieldIfDifferent(ref _hostschedmeetnum, value, "hostschedmeetnum"); }
        }
        public long organizernum
        {
            get { return _organizernum; }
            set { setFieldIfDifferent(ref _organizernum, value, "organizernum"); }
        }
        public string meetsubject
        {
            get { return _meetsubject; }
            set { setFieldIfDifferent(ref _meetsubject, value, "meetsubject"); }
        }
        public long meettype
        {
            get { return _meettype; }
            set { setFieldIfDifferent(ref _meettype, value, "meettype"); }
        }
        /// <summary>
        /// meettime holds a full date and time. dayofweek and timeofday below are stored as
        /// separate columns next to it.
        /// </summary>
        public DateTime meettime
        {
            get { return _meettime; }
            set { setFieldIfDifferent(ref _meettime, value, "meettime"); }
        }
        public long dayofweek
        {
            get { return _dayofweek; }
            set { setFieldIfDifferent(ref _dayofweek, value, "dayofweek"); }
        }
        public DateTime timeofday
        {
            get { return _timeofday; }
            set { setFieldIfDifferent(ref _timeofday, value, "timeofday"); }
        }
        public long workspacenum
        {
            get { return _workspacenum; }
            set { setFieldIfDifferent(ref _workspacenum, value, "workspacenum"); }
        }
        public long meetflags
        {
            get { return _meetflags; }
            set { setFieldIfDifferent(ref _meetflags, value, "meetflags"); }
        }
        public string meetpassword
        {
            get { return _meetpassword; }
            set { setFieldIfDifferent(ref _meetpassword, value, "meetpassword"); }
        }
        public string joinurl
        {
            get { return _joinurl; }
            set { setFieldIfDifferent(ref _joinurl, value, "joinurl"); }
        }
        public string conferencecall
        {
            get { return _conferencecall; }
            set { setFieldIfDifferent(ref _conferencecall, value, "conferencecall"); }
        }
        public long maxparticipants
        {
            get { return _maxparticipants; }
            set { setFieldIfDifferent(ref _maxparticipants, value, "maxparticipants"); }
        }
        public long duration
        {
            get { return _duration; }
            set { setFieldIfDifferent(ref _duration, value, "duration"); }
        }
        /// <summary>
        /// Held as a long and stored in an Integer column. Like the other numbers, it is 0 until
        /// set.
        /// </summary>
        public long active
        {
            get { return _active; }
            set { setFieldIfDifferent(ref _active, value, "active"); }
        }
        public static string TableName
        {
            // Computes typeof(cbschedmeet).Name on first read and caches it. For this class that
            // gives "cbschedmeet", the same text initTableDef passes to TableDefinition.
            get { return _tableName ?? (_tableName = typeof(cbschedmeet).Name); }
        }

        /// <summary>
        /// Each field is mapped to the column of the same name; the order matches the column order
        /// in initTableDef.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // The lambda captures this instance. Because each field is passed by ref, the mapper
            // reads and writes the fields directly, and values it loads do not go through the
            // property setters.
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref _schedmeetnum, Columns.SCHEDMEETNUM);
                objectMapper.MapColumn(ref _hostschedmeetnum, Columns.HOSTSCHEDMEETNUM);
                objectMapper.MapColumn(ref _organizernum, Columns.ORGANIZERNUM);
                objectMapper.MapColumn(ref _meetsubject, Columns.MEETSUBJECT);
                objectMapper.MapColumn(ref _meettype, Columns.MEETTYPE);
                // MapColumn is called with long, string and DateTime fields, each paired with the
                // column type that matches in Columns: Integer, Char or Varchar, and DateTime.
                objectMapper.MapColumn(ref _meettime, Columns.MEETTIME);
                objectMapper.MapColumn(ref _dayofweek, Columns.DAYOFWEEK);
                objectMapper.MapColumn(ref _timeofday, Columns.TIMEOFDAY);
                objectMapper.MapColumn(ref _workspacenum, Columns.WORKSPACENUM);
                objectMapper.MapColumn(ref _meetflags, Columns.MEETFLAGS);
                objectMapper.MapColumn(ref _meetpassword, Columns.MEETPASSWORD);
                objectMapper.MapColumn(ref _joinurl, Columns.JOINURL);
                objectMapper.MapColumn(ref _conferencecall, Columns.CONFERENCECALL);
                objectMapper.MapColumn(ref _maxparticipants, Columns.MAXPARTICIPANTS);
                objectMapper.MapColumn(ref _duration, Columns.DURATION);
                objectMapper.MapColumn(ref _active, Columns.ACTIVE);
            });
        }

        /// <summary>
        /// These column objects are created from _tableDef, so they rely on the static field above
        /// being initialized first.
        /// </summary>
        public static class Columns
        {
            /// <summary>
            /// Reading _tableDef here makes sure the outer class's static initializer has run, so
            /// initTableDef has finished before any column object is created.
            /// </summary>
            public static readonly IntegerColumn SCHEDMEETNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.SCHEDMEETNUM, _tableDef);
            public static readonly CharColumn HOSTSCHEDMEETNUM = DatabaseColumn.Create<CharColumn>(ColumnNames.HOSTSCHEDMEETNUM, _tableDef);
            public static readonly IntegerColumn ORGANIZERNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.ORGANIZERNUM, _tableDef);
            public static readonly CharColumn MEETSUBJECT = DatabaseColumn.Create<CharColumn>(ColumnNames.MEETSUBJECT, _tableDef);
            public static readonly IntegerColumn MEETTYPE = DatabaseColumn.Create<IntegerColumn>(ColumnNames.MEETTYPE, _tableDef);
            public static readonly DateTimeColumn MEETTIME = DatabaseColumn.Create<DateTimeColumn>(ColumnNames.MEETTIME, _tableDef);
            public static readonly IntegerColumn DAYOFWEEK = DatabaseColumn.Create<IntegerColumn>(ColumnNames.DAYOFWEEK, _tableDef);
            public static readonly DateTimeColumn TIMEOFDAY = DatabaseColumn.Create<DateTimeColumn>(ColumnNames.TIMEOFDAY, _tableDef);
            public static readonly IntegerColumn WORKSPACENUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.WORKSPACENUM, _tableDef);
            public static readonly IntegerColumn MEETFLAGS = DatabaseColumn.Create<IntegerColumn>(ColumnNames.MEETFLAGS, _tableDef);
            public static readonly CharColumn MEETPASSWORD = DatabaseColumn.Create<CharColumn>(ColumnNames.MEETPASSWORD, _tableDef);
            public static readonly CharColumn JOINURL = DatabaseColumn.Create<CharColumn>(ColumnNames.JOINURL, _tableDef);
            /// <summary>
            /// conferencecall is the only variable-length text column; the other text columns are
            /// fixed-length Char.
            /// </summary>
            public static readonly VarcharColumn CONFERENCECALL = DatabaseColumn.Create<VarcharColumn>(ColumnNames.CONFERENCECALL, _tableDef);
            public static readonly IntegerColumn MAXPARTICIPANTS = DatabaseColumn.Create<IntegerColumn>(ColumnNames.MAXPARTICIPANTS, _tableDef);
            public static readonly IntegerColumn DURATION = DatabaseColumn.Create<IntegerColumn>(ColumnNames.DURATION, _tableDef);
            public static readonly IntegerColumn ACTIVE = DatabaseColumn.Create<IntegerColumn>(ColumnNames.ACTIVE, _tableDef);
            /// <summary>
            /// Lists all sixteen columns in the same order as initTableDef and the map action,
            /// which makes All a full-row selection.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { SCHEDMEETNUM, HOSTSCHEDMEETNUM, ORGANIZERNUM, MEETSUBJECT, MEETTYPE, MEETTIME, DAYOFWEEK, TIMEOFDAY, WORKSPACENUM, MEETFLAGS, MEETPASSWORD, JOINURL, CONFERENCECALL, MAXPARTICIPANTS, DURATION, ACTIVE });
        }

        /// <summary>
        /// Each constant is used by both initTableDef and Columns, so a column name is written as
        /// text in only one place.
        /// </summary>
        public static class ColumnNames
        {
            public const string SCHEDMEETNUM = "schedmeetnum";
            public const string HOSTSCHEDMEETNUM = "hostschedmeetnum";
            public const string ORGANIZERNUM = "organizernum";
            public const string MEETSUBJECT = "meetsubject";
            public const string MEETTYPE = "meettype";
            public const string MEETTIME = "meettime";
            public const string DAYOFWEEK = "dayofweek";
            public const string TIMEOFDAY = "timeofday";
            public const string WORKSPACENUM = "workspacenum";
            public const string MEETFLAGS = "meetflags";
            public const string MEETPASSWORD = "meetpassword";
            public const string JOINURL = "joinurl";
            public const string CONFERENCECALL = "conferencecall";
            public const string MAXPARTICIPANTS = "maxparticipants";
            public const string DURATION = "duration";
            public const string ACTIVE = "active";
        }

        /// <summary>
        /// Assigns a new meeting number only when none is set, so calling this on a row that
        /// already has a number leaves it unchanged. A value of zero is therefore treated as
        /// unassigned and can never be kept as a real key.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
            // For example, a new object whose schedmeetnum is still 0 gets a generated number. An
            // object set to 57 keeps 57, and a second call on the first object changes nothing
            // because its number is no longer 0.
            if (schedmeetnum == 0)
            {
                // The number comes from the legacy key counter for the given data source, not from
                // a database identity column.
                this.schedmeetnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.SchedMeetNum);
            }
        }

        /// <summary>
        /// Returning false leaves key assignment to the standard path, which here means the
        /// MaxNumKey column and SetMaxnumKey.
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            get { return false; }
        }

        /// <summary>
        /// Column lengths set here limit the stored text: 50 for hostschedmeetnum, 255 for subject
        /// and join link, 100 for password and 512 for conferencecall.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            // The array size must equal the number of columns assigned below, slots 0 through 15.
            // A smaller size would throw at the first slot past the end, and that would happen
            // during static initialization of the type.
            ColumnDefinition[] columns = new ColumnDefinition[16];
            columns[0] = new ColumnDefinition(ColumnNames.SCHEDMEETNUM, DataType.Integer);
            columns[0].Property = "_schedmeetnum";
            // schedmeetnum is the only column marked primary, so one number identifies a row. In
            // cbpostsecurity, by contrast, all four columns make up the key.
            columns[0].IsPrimary = true;
            columns[0].IsIdentity = false;
            // The non-zero MaxNumKey marks this as the column whose value is generated by
            // SetMaxnumKey; all other columns use 0.
            columns[0].MaxNumKey = 245;
            // Each text column passes a third argument with its length. Integer and DateTime
            // columns omit it.
            columns[1] = new ColumnDefinition(ColumnNames.HOSTSCHEDMEETNUM, DataType.Char, 50);
            columns[1].Property = "_hostschedmeetnum";
            columns[1].IsPrimary = false;
            columns[1].IsIdentity = false;
            columns[1].MaxNumKey = 0;
            columns[2] = new ColumnDefinition(ColumnNames.ORGANIZERNUM, DataType.Integer);
            columns[2].Property = "_organizernum";
            columns[2].IsPrimary = false;
            columns[2].IsIdentity = false;
            columns[2].MaxNumKey = 0;
            columns[3] = new ColumnDefinition(ColumnNames.MEETSUBJECT, DataType.Char, 255);
            columns[3].Property = "_meetsubject";
            columns[3].IsPrimary = false;
            columns[3].IsIdentity = false;
            columns[3].MaxNumKey = 0;
            columns[4] = new ColumnDefinition(ColumnNames.MEETTYPE, DataType.Integer);
            columns[4].Property = "_meettype";
            columns[4].IsPrimary = false;
            columns[4].IsIdentity = false;
            columns[4].MaxNumKey = 0;
            // Both DateTime columns start from Default.ONBASE_DEFAULT_DATETIME in the field
            // initializers, so an unset time is saved as that default rather than as
            // DateTime.MinValue.
            columns[5] = new ColumnDefinition(ColumnNames.MEETTIME, DataType.DateTime);
            columns[5].Property = "_meettime";
            columns[5].IsPrimary = false;
            columns[5].IsIdentity = false;
            columns[5].MaxNumKey = 0;
            columns[6] = new ColumnDefinition(ColumnNames.DAYOFWEEK, DataType.Integer);
            columns[6].Property = "_dayofweek";
            columns[6].IsPrimary = false;
            columns[6].IsIdentity = false;
            columns[6].MaxNumKey = 0;
            columns[7] = new ColumnDefinition(ColumnNames.TIMEOFDAY, DataType.DateTime);
            columns[7].Property = "_timeofday";
            columns[7].IsPrimary = false;
            columns[7].IsIdentity = false;
            columns[7].MaxNumKey = 0;
            columns[8] = new ColumnDefinition(ColumnNames.WORKSPACENUM, DataType.Integer);
            columns[8].Property = "_workspacenum";
            columns[8].IsPrimary = false;
            columns[8].IsIdentity = false;
            columns[8].MaxNumKey = 0;
            columns[9] = new ColumnDefinition(ColumnNames.MEETFLAGS, DataType.Integer);
            columns[9].Property = "_meetflags";
            columns[9].IsPrimary = false;
            columns[9].IsIdentity = false;
            columns[9].MaxNumKey = 0;
            columns[10] = new ColumnDefinition(ColumnNames.MEETPASSWORD, DataType.Char, 100);
            columns[10].Property = "_meetpassword";
            columns[10].IsPrimary = false;
            columns[10].IsIdentity = false;
            columns[10].MaxNumKey = 0;
            columns[11] = new ColumnDefinition(ColumnNames.JOINURL, DataType.Char, 255);
            columns[11].Property = "_joinurl";
            columns[11].IsPrimary = false;
            columns[11].IsIdentity = false;
            columns[11].MaxNumKey = 0;
            // The only column with DataType.Varchar, and the longest limit in the table at 512.
            columns[12] = new ColumnDefinition(ColumnNames.CONFERENCECALL, DataType.Varchar, 512);
            columns[12].Property = "_conferencecall";
            columns[12].IsPrimary = false;
            columns[12].IsIdentity = false;
            columns[12].MaxNumKey = 0;
            columns[13] = new ColumnDefinition(ColumnNames.MAXPARTICIPANTS, DataType.Integer);
            columns[13].Property = "_maxparticipants";
            columns[13].IsPrimary = false;
            columns[13].IsIdentity = false;
            columns[13].MaxNumKey = 0;
            columns[14] = new ColumnDefinition(ColumnNames.DURATION, DataType.Integer);
            columns[14].Property = "_duration";
            columns[14].IsPrimary = false;
            columns[14].IsIdentity = false;
            columns[14].MaxNumKey = 0;
            // Last slot, index 15. Adding a column means growing the array, adding a ColumnNames
            // constant, a Columns entry, a field, a property and a MapColumn call, and keeping All
            // in the same order.
            columns[15] = new ColumnDefinition(ColumnNames.ACTIVE, DataType.Integer);
            columns[15].Property = "_active";
            columns[15].IsPrimary = false;
            columns[15].IsIdentity = false;
            columns[15].MaxNumKey = 0;
            // One index, unlike cbreadpost's two and cbpostsecurity's empty array.
            IndexDefinition[] indices = new IndexDefinition[1];
            // This index covers only the primary key column, schedmeetnum.
            indices[0] = new IndexDefinition("cbschedmeet1", new ColumnDefinition[] { columns[0] }, DbSpace.Data);
            // The table and its index are placed in DbSpace.Data, while cbpostsecurity places its
            // table in DbSpace.Index.
            return new TableDefinition("cbschedmeet", columns, indices, DbSpace.Data, typeof(cbschedmeet), "dranerel");
        }
    }
}
