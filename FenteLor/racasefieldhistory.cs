/*
 * Maps the racasefieldhistory table to a row object with thirteen fields: a numeric key, several
 * numeric codes, a log date, message text, and columns named for a changed field with its previous
 * and new values. initTableDef builds the table schema once in a static initializer. The Columns
 * singletons and the ColumnNames constants repeat the same thirteen column names.
 * InitializeColumns binds each private backing field by reference to its column singleton, and
 * every public setter passes its column name to setFieldIfDifferent. SetMaxnumKey fills the
 * primary key from KeyGenerator only while the key is still zero.
 */
using System;
using Meldanix.Data;

namespace FenteLor
{
    /// <summary>
    /// DataObject definition for the racasefieldhistory table
    /// </summary>
    [Serializable]
    public sealed class racasefieldhistory : DataObject
    {
        #region static members
        /// <summary>
        /// Static collection of database column singletons
        /// </summary>
        public static class Columns
        {
            /// <summary>
            /// Each singleton is created against _tableDef of the enclosing class. Reading that
            /// static field forces the outer type's static initializer to run, so initTableDef has
            /// finished before any column singleton exists.
            /// </summary>
            public static readonly IntegerColumn RACASEFIELDHISNUM = DatabaseColumn.Create<IntegerColumn>("racasefieldhisnum", _tableDef); 
            public static readonly IntegerColumn USERNUM = DatabaseColumn.Create<IntegerColumn>("usernum", _tableDef); 
            public static readonly IntegerColumn REGISTERNUM = DatabaseColumn.Create<IntegerColumn>("registernum", _tableDef); 
            public static readonly DateTimeColumn LOGDATE = DatabaseColumn.Create<DateTimeColumn>("logdate", _tableDef); 
            public static readonly CharColumn MESSAGETEXT = DatabaseColumn.Create<CharColumn>("messagetext", _tableDef); 
            public static readonly IntegerColumn ACTIONNUM = DatabaseColumn.Create<IntegerColumn>("actionnum", _tableDef); 
            public static readonly IntegerColumn SUBACTIONNUM = DatabaseColumn.Create<IntegerColumn>("subactionnum", _tableDef); 
            public static readonly IntegerColumn SEVERITYFLAG = DatabaseColumn.Create<IntegerColumn>("severityflag", _tableDef); 
            public static readonly IntegerColumn RACCLAIMNUM = DatabaseColumn.Create<IntegerColumn>("racclaimnum", _tableDef); 
            public static readonly CharColumn RAFIELDCHANGED = DatabaseColumn.Create<CharColumn>("rafieldchanged", _tableDef); 
            public static readonly CharColumn RAPREVIOUSVALUE = DatabaseColumn.Create<CharColumn>("rapreviousvalue", _tableDef); 
            public static readonly CharColumn RANEWVALUE = DatabaseColumn.Create<CharColumn>("ranewvalue", _tableDef); 
            public static readonly IntegerColumn TRACELEVEL = DatabaseColumn.Create<IntegerColumn>("tracelevel", _tableDef); 
            /// <summary>
            /// All lists the thirteen singletons in the same order as the column definitions in
            /// initTableDef. A column added to the table must be added here as well as to Columns.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {RACASEFIELDHISNUM, USERNUM, REGISTERNUM, LOGDATE, MESSAGETEXT, ACTIONNUM, SUBACTIONNUM, SEVERITYFLAG, RACCLAIMNUM, RAFIELDCHANGED, RAPREVIOUSVALUE, RANEWVALUE, TRACELEVEL});
        }

        /// <summary>
        /// String constants of column names
        /// </summary>
        public static class ColumnNames
        {
            /// <summary>
            /// These constants repeat the literals passed to DatabaseColumn.Create, to
            /// ColumnDefinition and to each setter. A rename has to change every one of those
            /// places together.
            /// </summary>
            public const string RACASEFIELDHISNUM = "racasefieldhisnum";
            public const string USERNUM = "usernum";
            public const string REGISTERNUM = "registernum";
            public const string LOGDATE = "logdate";
            public const string MESSAGETEXT = "messagetext";
            public const string ACTIONNUM = "actionnum";
            public const string SUBACTIONNUM = "subactionnum";
            public const string SEVERITYFLAG = "severityflag";
            public const string RACCLAIMNUM = "racclaimnum";
            public const string RAFIELDCHANGED = "rafieldchanged";
            public const string RAPREVIOUSVALUE = "rapreviousvalue";
            public const string RANEWVALUE = "ranewvalue";
            public const string TRACELEVEL = "tracelevel";
        }

        /// <summary>
        /// Built once when the type initializes and shared by every instance through
        /// GetTableDefinition.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();
        
        private static string _tableName;
        internal static TableDefinition initTableDef()
        {
            // Each definition pairs a column name with its database type, plus a length for
            // fixed-length strings: 200 for messagetext, rapreviousvalue and ranewvalue, and 100
            // for rafieldchanged. Property names the private backing field, so each string must
            // match the field names declared below. Only racasefieldhisnum is primary. No column
            // is an identity, and only the key carries a nonzero MaxNumKey.
            ColumnDefinition[] columns = new ColumnDefinition[] {
                new ColumnDefinition("racasefieldhisnum", DataType.Int) { Property = "_racasefieldhisnum", IsPrimary = true, IsIdentity = false, MaxNumKey = 457 }, 
                new ColumnDefinition("usernum", DataType.Int) { Property = "_usernum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }, 
                new ColumnDefinition("registernum", DataType.Int) { Property = "_registernum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }, 
                new ColumnDefinition("logdate", DataType.DateTime) { Property = "_logdate", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }, 
                new ColumnDefinition("messagetext", DataType.StringFixedLength, 200) { Property = "_messagetext", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }, 
                new ColumnDefinition("actionnum", DataType.Int) { Property = "_actionnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }, 
                new ColumnDefinition("subactionnum", DataType.Int) { Property = "_subactionnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }, 
                new ColumnDefinition("severityflag", DataType.Int) { Property = "_severityflag", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }, 
                new ColumnDefinition("racclaimnum", DataType.Int) { Property = "_racclaimnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }, 
                new ColumnDefinition("rafieldchanged", DataType.StringFixedLength, 100) { Property = "_rafieldchanged", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }, 
                new ColumnDefinition("rapreviousvalue", DataType.StringFixedLength, 200) { Property = "_rapreviousvalue", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }, 
                new ColumnDefinition("ranewvalue", DataType.StringFixedLength, 200) { Property = "_ranewvalue", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }, 
                new ColumnDefinition("tracelevel", DataType.Int) { Property = "_tracelevel", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }
            };
            // The indexes select columns by array position: columns[0] is racasefieldhisnum,
            // indexed as unique, and columns[1] is usernum, indexed without uniqueness. Reordering
            // the column array would silently move both indexes to other columns.
            IndexDefinition[] indices = new IndexDefinition[] {
                new IndexDefinition("racasefieldhistory1", new[] {columns[0]}, DbSpace.Dat001) { IsUnique = true },
                new IndexDefinition("racasefieldhistory2", new[] {columns[1]}, DbSpace.Dat001)
            };
            // Passes the table name literal, the column and index arrays, the storage space, the
            // mapped CLR type and a further string argument, taken as given.
            return new TableDefinition("racasefieldhistory", columns, indices, DbSpace.Dat001, typeof(racasefieldhistory), "dranerel");
        }

        #region Table Name

        /// <summary>
        /// The Table this DataObject represents. Use this to avoid string literals.
        /// </summary>
        public static string TableName
        {
            get
            {
                // Computed on first read and cached. The result is the class name,
                // racasefieldhistory, which equals the table name because the class is named after
                // the table.
                if (null == _tableName)
                {
                    _tableName = typeof(racasefieldhistory).Name;
                }
                return _tableName;
            }
        }

        public override bool UseNonStandardKeyGeneration => false;
        #endregion

        #endregion
        #region constructors
        
        public racasefieldhistory() : base() { }

        /// <summary>
        /// Returns the shared static definition; no instance builds its own.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition() => _tableDef;

        #endregion

        #region members

        /// <summary>
        /// Held as long even though the column is declared DataType.Int and mapped through
        /// IntegerColumn. With no initializer it starts at 0, which SetMaxnumKey treats as having
        /// no key yet.
        /// </summary>
        private long _racasefieldhisnum;

        public long racasefieldhisnum
        {
            get { return _racasefieldhisnum; }
            // The string argument is the column name and matches ColumnNames.RACASEFIELDHISNUM.
            // Every setter below follows the same pattern with its own column name.
            set { setFieldIfDifferent(ref _racasefieldhisnum, value, "racasefieldhisnum"); }
        }

        private long _usernum;

        public long usernum
        {
            get { return _usernum; }
            set { setFieldIfDifferent(ref _usernum, value, "usernum"); }
        }

        private long _registernum;

        public long registernum
        {
            get { return _registernum; }
            set { setFieldIfDifferent(ref _registernum, value, "registernum"); }
        }

        /// <summary>
        /// Starts at the shared default date constant instead of default(DateTime).
        /// </summary>
        private DateTime _logdate = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;

        public DateTime logdate
        {
            get { return _logdate; }
            set { setFieldIfDifferent(ref _logdate, value, "logdate"); }
        }

        /// <summary>
        /// Each string backing field starts at the shared default string constant instead of the
        /// language default.
        /// </summary>
        private string _messagetext = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;

        public string messagetext
        {
            get { return _messagetext; }
            set { setFieldIfDifferent(ref _messagetext, value, "messagetext"); }
        }

        private long _actionnum;

        public long actionnum
        {
            get { return _actionnum; }
            set { setFieldIfDifferent(ref _actionnum, value, "actionnum"); }
        }

        private long _subactionnum;

        public long subactionnum
        {
            get { return _subactionnum; }
            set { setFieldIfDifferent(ref _subactionnum, value, "subactionnum"); }
        }

        private long _severityflag;

        public long severityflag
        {
            get { return _severityflag; }
            set { setFieldIfDifferent(ref _severityflag, value, "severityflag"); }
        }

        private long _racclaimnum;

        public long racclaimnum
        {
            get { return _racclaimnum; }
            set { setFieldIfDifferent(ref _racclaimnum, value, "racclaimnum"); }
        }

        private string _rafieldchanged = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;

        public string rafieldchanged
        {
            get { return _rafieldchanged; }
            set { setFieldIfDifferent(ref _rafieldchanged, value, "rafieldchanged"); }
        }

        private string _rapreviousvalue = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;

        public string rapreviousvalue
        {
            get { return _rapreviousvalue; }
            set { setFieldIfDifferent(ref _rapreviousvalue, value, "rapreviousvalue"); }
        }

        private string _ranewvalue = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;

        public string ranewvalue
        {
            get { return _ranewvalue; }
            set { setFieldIfDifferent(ref _ranewvalue, value, "ranewvalue"); }
        }

        private long _tracelevel;

        public long tracelevel
        {
            get { return _tracelevel; }
            set { setFieldIfDifferent(ref _tracelevel, value, "tracelevel"); }
        }

        #endregion
        #region overrides

        /// <summary>
        /// SetMapAction receives a lambda that captures this instance. Each MapColumn call hands
        /// over a backing field by reference, so the mapper reads and writes the field directly
        /// without going through the property setter. The calls follow the same column order as
        /// initTableDef and Columns.All.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction((objectMapper) =>
            {
                objectMapper.MapColumn(ref _racasefieldhisnum, Columns.RACASEFIELDHISNUM);
                objectMapper.MapColumn(ref _usernum, Columns.USERNUM);
                objectMapper.MapColumn(ref _registernum, Columns.REGISTERNUM);
                objectMapper.MapColumn(ref _logdate, Columns.LOGDATE);
                objectMapper.MapColumn(ref _messagetext, Columns.MESSAGETEXT);
                objectMapper.MapColumn(ref _actionnum, Columns.ACTIONNUM);
                objectMapper.MapColumn(ref _subactionnum, Columns.SUBACTIONNUM);
                objectMapper.MapColumn(ref _severityflag, Columns.SEVERITYFLAG);
                objectMapper.MapColumn(ref _racclaimnum, Columns.RACCLAIMNUM);
                objectMapper.MapColumn(ref _rafieldchanged, Columns.RAFIELDCHANGED);
                objectMapper.MapColumn(ref _rapreviousvalue, Columns.RAPREVIOUSVALUE);
                objectMapper.MapColumn(ref _ranewvalue, Columns.RANEWVALUE);
                objectMapper.MapColumn(ref _tracelevel, Columns.TRACELEVEL);
            });
        }

        public override void SetMaxnumKey(string dataSourceName)
        {
            // Only a zero key is replaced. A row whose key is already set keeps it, so calling
            // this again does not draw a new key. The assignment goes through the property setter,
            // not the backing field.
            if (racasefieldhisnum == 0)
            {
                racasefieldhisnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.RACaseFieldHisNum);
            }
        }

        #endregion
    }
}
