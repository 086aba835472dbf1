/*
 * Maps one row of the adminlog table to a serializable object holding ten values: eight whole
 * numbers as Int64, a date and a text message. initTableDef builds one shared static
 * TableDefinition describing the columns, the primary key and three indexes. The nested Columns
 * class creates typed column handles against that same definition, and InitializeColumns ties each
 * backing field to its handle by reference. Every property setter sends its write through
 * setFieldIfDifferent together with the column name. SetMaxnumKey fills the primary key only while
 * it is still zero.
 */
using System;
using Meldanix.Data;
using Meldanix.Types;
using Meldanix.ADCU;
using FenteLor.Common;

namespace FenteLor
{
    [System.Serializable]
    public sealed class adminlog : DataObject 
    {
        #region Columns
        /// <summary>
        /// Typed column handles built against _tableDef. Reading any of them forces adminlog's
        /// static initializer to run first, so _tableDef has already been built by initTableDef
        /// when these initializers execute.
        /// </summary>
        public static class Columns
        {
            public static readonly IntegerColumn ADMINLOGNUM = DatabaseColumn.Create<IntegerColumn>("adminlognum", _tableDef);
            public static readonly IntegerColumn USERNUM = DatabaseColumn.Create<IntegerColumn>("usernum", _tableDef);
            public static readonly IntegerColumn REGISTERNUM = DatabaseColumn.Create<IntegerColumn>("registernum", _tableDef);
            public static readonly DateTimeColumn LOGDATE = DatabaseColumn.Create<DateTimeColumn>("logdate", _tableDef);
            public static readonly IntegerColumn SEVERITYFLAG = DatabaseColumn.Create<IntegerColumn>("severityflag", _tableDef);
            public static readonly CharColumn MESSAGETEXT = DatabaseColumn.Create<CharColumn>("messagetext", _tableDef);
            public static readonly IntegerColumn ACTIONNUM = DatabaseColumn.Create<IntegerColumn>("actionnum", _tableDef);
            public static readonly IntegerColumn SUBACTIONNUM = DatabaseColumn.Create<IntegerColumn>("subactionnum", _tableDef);
            public static readonly IntegerColumn EXTRAINFO1 = DatabaseColumn.Create<IntegerColumn>("extrainfo1", _tableDef);
            public static readonly IntegerColumn TRACELVL = DatabaseColumn.Create<IntegerColumn>("tracelvl", _tableDef);

            /// <summary>
            /// All lists the ten handles in the same order as the column array in initTableDef and
            /// the mapping delegate in InitializeColumns. A new column needs an entry in each of
            /// these places and in ColumnNames.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {
                ADMINLOGNUM,
                USERNUM,
                REGISTERNUM,
                LOGDATE,
                SEVERITYFLAG,
                MESSAGETEXT,
                ACTIONNUM,
                SUBACTIONNUM,
                EXTRAINFO1,
                TRACELVL
            });
        }

        /// <summary>
        /// Strings representing the names of the columns in the database table.
        /// </summary>
        public static class ColumnNames
        {
            /// <summary>
            /// These literals are separate from the ones passed to Columns and initTableDef, so
            /// renaming a column means editing all three. For example, ColumnNames.LOGDATE and the
            /// name given to Columns.LOGDATE must both stay "logdate".
            /// </summary>
            public const string ADMINLOGNUM = "adminlognum";
            public const string USERNUM = "usernum";
            public const string REGISTERNUM = "registernum";
            public const string LOGDATE = "logdate";
            public const string SEVERITYFLAG = "severityflag";
            public const string MESSAGETEXT = "messagetext";
            public const string ACTIONNUM = "actionnum";
            public const string SUBACTIONNUM = "subactionnum";
            public const string EXTRAINFO1 = "extrainfo1";
            public const string TRACELVL = "tracelvl";
        }
        #endregion
        
        #region Properties
        /// <summary>
        /// Returns the single static definition, so every adminlog instance reports the same
        /// TableDefinition object.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition() { return _tableDef; }
        /// <summary>
        /// Primary key. Zero means no key has been assigned yet, which is the value SetMaxnumKey
        /// checks before generating one. The setter never assigns the field directly; it passes the
        /// field by reference and the column name to setFieldIfDifferent.
        /// </summary>
        public Int64 adminlognum
        {
            get {return _adminlognum;}
            set {setFieldIfDifferent(ref _adminlognum, value, "adminlognum");}
        }
        
        public Int64 usernum
        {
            get {return _usernum;}
            set {setFieldIfDifferent(ref _usernum, value, "usernum");}
        }
        
        public Int64 registernum
        {
            get {return _registernum;}
            set {setFieldIfDifferent(ref _registernum, value, "registernum");}
        }
        
        /// <summary>
        /// logdate is part of all three indexes defined in initTableDef, alone in adminlog1 and as
        /// the second column in adminlog2 and adminlog3.
        /// </summary>
        public DateTime logdate
        {
            get {return _logdate;}
            set {setFieldIfDifferent(ref _logdate, value, "logdate");}
        }
        
        public Int64 severityflag
        {
            get {return _severityflag;}
            set {setFieldIfDifferent(ref _severityflag, value, "severityflag");}
        }
        
        /// <summary>
        /// Declared in initTableDef as a Char column of width 200.
        /// </summary>
        public string messagetext
        {
            get {return _messagetext;}
            set {setFieldIfDifferent(ref _messagetext, value, "messagetext");}
        }
        
        public Int64 actionnum
        {
            get {return _actionnum;}
            set {setFieldIfDifferent(ref _actionnum, value, "actionnum");}
        }
        
        public Int64 subactionnum
        {
            get {return _subactionnum;}
            set {setFieldIfDifferent(ref _subactionnum, value, "subactionnum");}
        }
        
        public Int64 extrainfo1
        {
            get {return _extrainfo1;}
            set {setFieldIfDifferent(ref _extrainfo1, value, "extrainfo1");}
        }
        
        public Int64 tracelvl
        {
            get {return _tracelvl;}
            set {setFieldIfDifferent(ref _tracelvl, value, "tracelvl");}
        }
        
        /// <summary>
        /// Gets the name of the database table associated with this object.
        /// </summary>
        public static string TableName
        {
            get
            {
                // The name is computed on the first read and cached in _tableName.
                // typeof(adminlog).Name yields "adminlog", the same literal initTableDef passes to
                // TableDefinition.
                if (_tableName == null)
                {
                    _tableName = typeof(adminlog).Name;
                }
                return _tableName;
            }
        }
        #endregion
        
        #region Private member variables
        private Int64 _adminlognum;
        private Int64 _usernum;
        private Int64 _registernum;
        /// <summary>
        /// logdate and messagetext start from the Default constants rather than the language
        /// defaults. The Int64 fields start at 0, which is the value SetMaxnumKey treats as an
        /// unassigned key.
        /// </summary>
        private DateTime _logdate = Default.ONBASE_DEFAULT_DATETIME;
        private Int64 _severityflag;
        private string _messagetext = Default.ONBASE_DEFAULT_STRING;
        private Int64 _actionnum;
        private Int64 _subactionnum;
        private Int64 _extrainfo1;
        private Int64 _tracelvl;
        #endregion

        [System.NonSerialized()] 
        private static TableDefinition _tableDef = initTableDef();
        private static string _tableName = null;

        #region Instance Constructors
        public adminlog()
        {
        }
        #endregion

        /// <summary>
        /// Registers a delegate instead of mapping at once. The delegate captures this instance, so
        /// each MapColumn call receives a reference to this object's own backing field paired with
        /// the matching column handle.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(
                delegate(IDataObjectMapper objectMapper)
                {
                    objectMapper.MapColumn(ref _adminlognum, adminlog.Columns.ADMINLOGNUM);
                    objectMapper.MapColumn(ref _usernum, adminlog.Columns.USERNUM);
                    objectMapper.MapColumn(ref _registernum, adminlog.Columns.REGISTERNUM);
                    objectMapper.MapColumn(ref _logdate, adminlog.Columns.LOGDATE);
                    objectMapper.MapColumn(ref _severityflag, adminlog.Columns.SEVERITYFLAG);
                    objectMapper.MapColumn(ref _messagetext, adminlog.Columns.MESSAGETEXT);
                    objectMapper.MapColumn(ref _actionnum, adminlog.Columns.ACTIONNUM);
                    objectMapper.MapColumn(ref _subactionnum, adminlog.Columns.SUBACTIONNUM);
                    objectMapper.MapColumn(ref _extrainfo1, adminlog.Columns.EXTRAINFO1);
                    objectMapper.MapColumn(ref _tracelvl, adminlog.Columns.TRACELVL);
                }
                );
        }

        public override void SetMaxnumKey(string dataSourceName)
        {
            // Only a zero key is replaced, so a key that was already set or loaded is kept. For
            // example, an adminlognum of 0 becomes the value GenerateLegacyKey returns for
            // LegacyKeys.AdminLogNum, while 42 stays 42.
            if (adminlognum == 0)
            {
                adminlognum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.AdminLogNum);
            }
        }

        public override bool UseNonStandardKeyGeneration
        {
            // Returns false, so this type does not request non-standard key generation.
            get { return false; }
        }

        internal static TableDefinition initTableDef()
        {
            ColumnDefinition[] column = new[] {
                new ColumnDefinition("adminlognum", DataType.Integer) {
                    // adminlognum is the only column flagged as both primary and identity, and the
                    // only one with a nonzero MaxNumKey. Every other column uses 0.
                    Property = "_adminlognum",
                    IsPrimary = true,
                    IsIdentity = true,
                    MaxNumKey = 237
                },
                new ColumnDefinition("usernum", DataType.Integer) {
                    Property = "_usernum",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition("registernum", DataType.Integer) {
                    Property = "_registernum",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition("logdate", DataType.DateTime) {
                    Property = "_logdate",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition("severityflag", DataType.Integer) {
                    Property = "_severityflag",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition("messagetext", DataType.Char, 200) {
                    Property = "_messagetext",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition("actionnum", DataType.Integer) {
                    Property = "_actionnum",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition("subactionnum", DataType.Integer) {
                    Property = "_subactionnum",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition("extrainfo1", DataType.Integer) {
                    Property = "_extrainfo1",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition("tracelvl", DataType.Integer) {
                    Property = "_tracelvl",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                }
            };
            // Indexes refer to columns by array position: 3 is logdate, 1 is usernum and 6 is
            // actionnum. So adminlog2 covers (usernum, logdate) and adminlog3 covers (actionnum,
            // logdate). Reordering the column array above silently changes which columns each
            // index covers.
            IndexDefinition[] index = new[] {
                new IndexDefinition("adminlog1", new[] { column[3] }, DbSpace.Medium),
                new IndexDefinition("adminlog2", new[] { column[1], column[3] }, DbSpace.Medium),
                new IndexDefinition("adminlog3", new[] { column[6], column[3] }, DbSpace.Medium)
            };
            // The table name literal matches TableName. The table and all three indexes are placed
            // in DbSpace.Medium.
            return new TableDefinition("adminlog", column, index, DbSpace.Medium, typeof(adminlog), "dranerel");
        }
    }
}
