/*
 * Maps the workitemlock table to a serializable data object: ten private fields hold one row,
 * public properties read them and route writes through setFieldIfDifferent with the column's name,
 * and InitializeColumns registers a delegate that binds each field by reference to its column
 * object. One static TableDefinition, built by initTableDef when the type is initialized,
 * describes the columns, a four-column primary key and two indexes. GetTableDefinition and the
 * nested Columns class both read that one object. Column names appear as literals in Columns,
 * ColumnNames and initTableDef, so a renamed column has to be changed in all three. Columns.All
 * lists the column objects declared before it, and static initializers run in text order, so All
 * must stay below them.
 */
using System;
using Meldanix.Data;

namespace FenteLor
{
    /// <summary>

    /// Represents the workitemlock database table.
    /// </summary>
    [Serializable]
    public sealed class workitemlock : DataObject
    {
        #region Private Instance Fields
        // Serializable fields
        private long _contentnum;
        /// <summary>
        /// Together with _contentnum, _wfcontenttype and _statenum, this field is one of the four
        /// columns marked IsPrimary in initTableDef, so the four values jointly identify a row;
        /// nothing in this class generates any of them.
        /// </summary>
        private long _contentclassnum;
        private long _wfcontenttype;
        private long _statenum;
        /// <summary>
        /// Not part of the primary key, but initTableDef adds it as the fifth column of the unique
        /// index workitemlock2, after the four key columns.
        /// </summary>
        private long _locktype;
        /// <summary>
        /// Second column of the index workitemlock3, which lists _sessionid first.
        /// </summary>
        private long _usernum;
        private long _sessionid;
        /// <summary>
        /// Starts at the shared default date from Common.Default instead of the DateTime default,
        /// so a new object holds that value until a caller sets locktime.
        /// </summary>
        private DateTime _locktime = Common.Default.ONBASE_DEFAULT_DATETIME;
        private long _flags;
        /// <summary>
        /// The last field; it belongs to neither index, and like every non-key column here it has
        /// MaxNumKey 0.
        /// </summary>
        private long _registernum;
        #endregion
        #region Table Definition
        /// <summary>
        /// Built once by initTableDef during type initialization and shared by every instance. The
        /// nested Columns class reads this field, and that access makes the outer type's static
        /// initializers run first, so Columns always receives the finished definition.
        /// </summary>
        [NonSerialized] private static TableDefinition _tableDef = initTableDef();

        /// <returns>The table definition for this table.</returns>
        protected internal override TableDefinition GetTableDefinition()
        {
            // Returns the one static definition shared by every instance rather than building a
            // new one per object.
            return _tableDef;
        }
        #endregion
        #region Public Properties

        /// <value>contentnum Column. Default: null</value>
        public long contentnum
        {
            get { return _contentnum; }
            // Each setter passes the backing field by reference together with the column's name as
            // a plain string. The compiler does not check that string against ColumnNames, so it
            // must be kept matching the column literal whenever either changes.
            set { setFieldIfDifferent(ref _contentnum, value, "contentnum"); }
        }

        /// <value>contentclassnum Column. Default: null</value>
        public long contentclassnum
        {
            get { return _contentclassnum; }
            set { setFieldIfDifferent(ref _contentclassnum, value, "contentclassnum"); }
        }

        /// <value>wfcontenttype Column. Default: null</value>
        public long wfcontenttype
        {
            get { return _wfcontenttype; }
            set { setFieldIfDifferent(ref _wfcontenttype, value, "wfcontenttype"); }
        }

        /// <value>statenum Column. Default: null</value>
        public long statenum
        {
            get { return _statenum; }
            set { setFieldIfDifferent(ref _statenum, value, "statenum"); }
        }

        /// <value>locktype Column. Default: null</value>
        public long locktype
        {
            get { return _locktype; }
            set { setFieldIfDifferent(ref _locktype, value, "locktype"); }
        }

        /// <value>usernum Column. Default: null</value>
        public long usernum
        {
            get { return _usernum; }
            set { setFieldIfDifferent(ref _usernum, value, "usernum"); }
        }

        /// <value>sessionid Column. Default: null</value>
        public long sessionid
        {
            get { return _sessionid; }
            set { setFieldIfDifferent(ref _sessionid, value, "sessionid"); }
        }

        /// <value>locktime Column. Default: null</value>
        public DateTime locktime
        {
            get { return _locktime; }
            set { setFieldIfDifferent(ref _locktime, value, "locktime"); }
        }

        /// <value>flags Column. Default: null</value>
        public long flags
        {
            get { return _flags; }
            set { setFieldIfDifferent(ref _flags, value, "flags"); }
        }

        /// <value>registernum Column. Default: null</value>
        public long registernum
        {
            get { return _registernum; }
            set { setFieldIfDifferent(ref _registernum, value, "registernum"); }
        }
        #endregion

        #region Table Name
        private static string _tableName;

        /// <summary>
        /// The name of the database table that this class represents.
        /// </summary>
        public static string TableName
        {
            get
            {
                // Computed on first read and cached in _tableName; later reads return the cached
                // string.
                if (_tableName == null)
                {
                    // Type.Name gives the class name without its namespace, here "workitemlock",
                    // which equals the literal passed to TableDefinition; renaming the class
                    // changes this value but not that literal.
                    _tableName = typeof(workitemlock).Name;
                }
                return _tableName;
            }
        }
        #endregion

        #region Table Column Static References
        /// <summary>
        /// Convenience class that allows dot-syntax access to database columns.
        /// Using Columns class allows type-safety when passing column names to methods.
        /// </summary>
        public static class Columns
        {
            /// <value>contentnum Column.</value>
            public static readonly IntegerColumn CONTENTNUM = DatabaseColumn.Create<IntegerColumn>(
                "contentnum", 
                _tableDef
            );

            /// <value>contentclassnum Column.</value>
            public static readonly IntegerColumn CONTENTCLASSNUM = DatabaseColumn.Create<IntegerColumn>(
                "contentclassnum", 
                _tableDef
            );

            /// <value>wfcontenttype Column.</value>
            public static readonly IntegerColumn WFCONTENTTYPE = DatabaseColumn.Create<IntegerColumn>(
                "wfcontenttype", 
                _tableDef
            );

            /// <value>statenum Column.</value>
            public static readonly IntegerColumn STATENUM = DatabaseColumn.Create<IntegerColumn>(
                "statenum", 
                _tableDef
            );

            /// <value>locktype Column.</value>
            public static readonly IntegerColumn LOCKTYPE = DatabaseColumn.Create<IntegerColumn>(
                "locktype", 
                _tableDef
            );

            /// <value>usernum Column.</value>
            public static readonly IntegerColumn USERNUM = DatabaseColumn.Create<IntegerColumn>(
                "usernum", 
                _tableDef
            );

            /// <value>sessionid Column.</value>
            public static readonly IntegerColumn SESSIONID = DatabaseColumn.Create<IntegerColumn>(
                "sessionid", 
                _tableDef
            );

            /// <value>locktime Column.</value>
            public static readonly DateTimeColumn LOCKTIME = DatabaseColumn.Create<DateTimeColumn>(
                "locktime", 
                _tableDef
            );

            /// <value>flags Column.</value>
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>(
                "flags", 
                _tableDef
            );

            /// <value>registernum Column.</value>
            public static readonly IntegerColumn REGISTERNUM = DatabaseColumn.Create<IntegerColumn>(
                "registernum", 
                _tableDef
            );

            /// <value>All Columns.</value>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {
                CONTENTNUM, 
                CONTENTCLASSNUM, 
                WFCONTENTTYPE, 
                STATENUM, 
                LOCKTYPE, 
                USERNUM, 
                SESSIONID, 
                LOCKTIME, 
                FLAGS, 
                REGISTERNUM}
            );

        }

        /// <summary>
        /// Holds the column names as compile-time constants, so they can be used where a constant
        /// expression is required, such as attribute arguments or switch cases, where the Columns
        /// objects cannot go. Each value repeats a literal from Columns and initTableDef.
        /// </summary>
        public static class ColumnNames
        {

            /// <value>contentnum.</value>
            public const string CONTENTNUM = "contentnum";

            /// <value>contentclassnum.</value>
            public const string CONTENTCLASSNUM = "contentclassnum";

            /// <value>wfcontenttype.</value>
            public const string WFCONTENTTYPE = "wfcontenttype";

            /// <value>statenum.</value>
            public const string STATENUM = "statenum";

            /// <value>locktype.</value>
            public const string LOCKTYPE = "locktype";

            /// <value>usernum.</value>
            public const string USERNUM = "usernum";

            /// <value>sessionid.</value>
            public const string SESSIONID = "sessionid";

            /// <value>locktime.</value>
            public const string LOCKTIME = "locktime";

            /// <value>flags.</value>
            public const string FLAGS = "flags";

            /// <value>registernum.</value>
            public const string REGISTERNUM = "registernum";

        }
        #endregion

        #region Column/Property Mapping
        /// <summary>
        /// Initializes the Column information for this data object.
        /// </summary>
        /// <param name="builder">The column builder.</param>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // Registers a delegate instead of mapping at once. The delegate captures this
            // instance, and each MapColumn call takes a field by reference, so the mapper works
            // directly on this object's own fields whenever it runs the delegate.
            builder.SetMapAction(
                delegate(IDataObjectMapper objectMapper)
                {

                    // Fields are mapped in the same order as the columns in initTableDef and
                    // Columns.All, one call per field, each pairing a field with the column object
                    // of the same name.
                    objectMapper.MapColumn(ref _contentnum, Columns.CONTENTNUM);
                    objectMapper.MapColumn(ref _contentclassnum, Columns.CONTENTCLASSNUM);
                    objectMapper.MapColumn(ref _wfcontenttype, Columns.WFCONTENTTYPE);
                    objectMapper.MapColumn(ref _statenum, Columns.STATENUM);
                    objectMapper.MapColumn(ref _locktype, Columns.LOCKTYPE);
                    objectMapper.MapColumn(ref _usernum, Columns.USERNUM);
                    objectMapper.MapColumn(ref _sessionid, Columns.SESSIONID);
                    objectMapper.MapColumn(ref _locktime, Columns.LOCKTIME);
                    objectMapper.MapColumn(ref _flags, Columns.FLAGS);
                    objectMapper.MapColumn(ref _registernum, Columns.REGISTERNUM);
                }
            );
        }

        /// <summary>
        /// Update Maxnum Key.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }

        /// <summary>
        /// Gets a value indicating if keys should be used for key generation instead of maxnum.
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            // Returns false. SetMaxnumKey above does nothing and every column has MaxNumKey 0, so
            // no key value is produced in this class; the four key fields hold whatever the caller
            // or mapper puts there.
            get { return false; }
        }
        #endregion

        /// <summary>
        /// Factory method to create and return an instance of TableDefinition.
        /// </summary>
        internal static TableDefinition initTableDef()
        {

            // The first of four definitions with IsPrimary set; with contentclassnum,
            // wfcontenttype and statenum it forms a composite key. Property holds the backing
            // field's name as a string, which must match the field declared above.
            ColumnDefinition columnDef0 = new ColumnDefinition("contentnum", DataType.Integer)
            {
                Property = "_contentnum",
                IsPrimary = true,
                IsIdentity = false,
                MaxNumKey = 0
            };
            ColumnDefinition columnDef1 = new ColumnDefinition("contentclassnum", DataType.Integer)
            {
                Property = "_contentclassnum",
                IsPrimary = true,
                IsIdentity = false,
                MaxNumKey = 0
            };
            ColumnDefinition columnDef2 = new ColumnDefinition("wfcontenttype", DataType.Integer)
            {
                Property = "_wfcontenttype",
                IsPrimary = true,
                IsIdentity = false,
                MaxNumKey = 0
            };
            ColumnDefinition columnDef3 = new ColumnDefinition("statenum", DataType.Integer)
            {
                Property = "_statenum",
                IsPrimary = true,
                IsIdentity = false,
                MaxNumKey = 0
            };
            // locktype is the first non-key column; from here on, IsPrimary is false for every
            // definition.
            ColumnDefinition columnDef4 = new ColumnDefinition("locktype", DataType.Integer)
            {
                Property = "_locktype",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0
            };
            ColumnDefinition columnDef5 = new ColumnDefinition("usernum", DataType.Integer)
            {
                Property = "_usernum",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0
            };
            ColumnDefinition columnDef6 = new ColumnDefinition("sessionid", DataType.Integer)
            {
                Property = "_sessionid",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0
            };
            // The only definition with DataType.DateTime, matching the DateTime field and the
            // DateTimeColumn in Columns.
            ColumnDefinition columnDef7 = new ColumnDefinition("locktime", DataType.DateTime)
            {
                Property = "_locktime",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0
            };
            ColumnDefinition columnDef8 = new ColumnDefinition("flags", DataType.Integer)
            {
                Property = "_flags",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0
            };
            ColumnDefinition columnDef9 = new ColumnDefinition("registernum", DataType.Integer)
            {
                Property = "_registernum",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0
            };

            // Unique index over the four key columns plus locktype, in that order.
            IndexDefinition indexDef0 = new IndexDefinition("workitemlock2",
                new ColumnDefinition[] {columnDef0, columnDef1, columnDef2, columnDef3, columnDef4  }, DbSpace.Default) { IsUnique = true };
            // Non-unique index listing sessionid before usernum, the reverse of their declaration
            // order. The array order is the order passed to IndexDefinition, so swapping the two
            // entries changes the index's column order.
            IndexDefinition indexDef1 = new IndexDefinition("workitemlock3",
                new ColumnDefinition[] {columnDef6, columnDef5  }, DbSpace.Default);

            // Columns are passed in the same order as the fields and Columns.All, followed by both
            // indexes, the default space and this class's type.
            TableDefinition tableDef = new TableDefinition(
                "workitemlock",
                new ColumnDefinition[] {
                    columnDef0,
                    columnDef1,
                    columnDef2,
                    columnDef3,
                    columnDef4,
                    columnDef5,
                    columnDef6,
                    columnDef7,
                    columnDef8,
                    columnDef9
                },
                new IndexDefinition[] {
                    indexDef0,
                    indexDef1
                    },
                DbSpace.Default,
                typeof(workitemlock),
                "dranerel"
            );

            // Returned to the static initializer of _tableDef. initTableDef is internal, so any
            // other call builds a separate definition rather than reusing the cached one.
            return tableDef;
        }
        #region Constructors and Factory Methods
        /// <summary>
        /// Default constructor.  Initializes default values.
        /// </summary>
        public workitemlock() {}
        #endregion
    }
}
