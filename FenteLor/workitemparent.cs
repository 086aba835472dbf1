/*
 * Maps the workitemparent table to a serializable data object whose twelve private fields hold one
 * row. Public properties read the fields and route writes through setFieldIfDifferent with the
 * column name, and InitializeColumns registers a delegate that binds each field by reference to
 * its column object. One static TableDefinition, built by initTableDef during type initialization,
 * declares wfchildbatchnum as the single-column primary key plus two indexes; GetTableDefinition
 * and the nested Columns class both read it. Unlike the other columns, the key is filled by
 * SetMaxnumKey, which draws a number from KeyGenerator while the field is still zero. Column names
 * repeat as literals in Columns, ColumnNames and initTableDef, and Columns.All must stay below the
 * column fields it lists because static initializers run in text order.
 */
using System;
using Meldanix.Data;

namespace FenteLor
{
    /// <summary>

    /// Represents the workitemparent database table.
    /// </summary>
    [Serializable]
    public sealed class workitemparent : DataObject
    {
        #region Private Instance Fields
        // Serializable fields
        private long _wfchildbatchnum;
        /// <summary>
        /// _contentnum, _contentclassnum and _wfcontenttype are not key columns in this table, but
        /// with _lcnum they make up the non-unique index workitemparent2.
        /// </summary>
        private long _contentnum;
        private long _contentclassnum;
        private long _wfcontenttype;
        /// <summary>
        /// Starts at the shared default date from Common.Default instead of the DateTime default,
        /// so a new object keeps that value until createddatetime is set; nothing in this class
        /// sets it.
        /// </summary>
        private DateTime _createddatetime = Common.Default.ONBASE_DEFAULT_DATETIME;
        private long _usernum;
        /// <summary>
        /// Fourth and last column of workitemparent2, placed after the three content columns even
        /// though it is declared later.
        /// </summary>
        private long _lcnum;
        private long _statenum;
        /// <summary>
        /// Held as a column separate from _statenum; neither of them is indexed or part of the key.
        /// </summary>
        private long _statenumto;
        private long _actionnum;
        /// <summary>
        /// Plain integer column with no index; no code in this class computes or checks it.
        /// </summary>
        private long _initialchildcount;
        private long _flags;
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
            // Returns the one shared static definition, not a per-instance copy.
            return _tableDef;
        }
        #endregion
        #region Public Properties

        /// <value>wfchildbatchnum Column. Default: null</value>
        public long wfchildbatchnum
        {
            get { return _wfchildbatchnum; }
            // SetMaxnumKey writes the generated key through this setter, so the same column-name
            // string is used there as for any caller's edit.
            set { setFieldIfDifferent(ref _wfchildbatchnum, value, "wfchildbatchnum"); }
        }

        /// <value>contentnum Column. Default: null</value>
        public long contentnum
        {
            get { return _contentnum; }
            // Setters pass the field by reference and the column name as an unchecked string; that
            // string must match the literal in Columns, ColumnNames and initTableDef.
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

        /// <value>createddatetime Column. Default: null</value>
        public DateTime createddatetime
        {
            get { return _createddatetime; }
            set { setFieldIfDifferent(ref _createddatetime, value, "createddatetime"); }
        }

        /// <value>usernum Column. Default: null</value>
        public long usernum
        {
            get { return _usernum; }
            set { setFieldIfDifferent(ref _usernum, value, "usernum"); }
        }

        /// <value>lcnum Column. Default: null</value>
        public long lcnum
        {
            get { return _lcnum; }
            set { setFieldIfDifferent(ref _lcnum, value, "lcnum"); }
        }

        /// <value>statenum Column. Default: null</value>
        public long statenum
        {
            get { return _statenum; }
            set { setFieldIfDifferent(ref _statenum, value, "statenum"); }
        }

        /// <value>statenumto Column. Default: null</value>
        public long statenumto
        {
            get { return _statenumto; }
            set { setFieldIfDifferent(ref _statenumto, value, "statenumto"); }
        }

        /// <value>actionnum Column. Default: null</value>
        public long actionnum
        {
            get { return _actionnum; }
            set { setFieldIfDifferent(ref _actionnum, value, "actionnum"); }
        }

        /// <value>initialchildcount Column. Default: null</value>
        public long initialchildcount
        {
            get { return _initialchildcount; }
            set { setFieldIfDifferent(ref _initialchildcount, value, "initialchildcount"); }
        }

        /// <value>flags Column. Default: null</value>
        public long flags
        {
            get { return _flags; }
            set { setFieldIfDifferent(ref _flags, value, "flags"); }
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
                // Computed on the first read and cached; later reads skip the typeof lookup.
                if (_tableName == null)
                {
                    // Type.Name drops the namespace, giving "workitemparent", which equals the
                    // literal given to TableDefinition only while the class keeps that name.
                    _tableName = typeof(workitemparent).Name;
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
            /// <value>wfchildbatchnum Column.</value>
            public static readonly IntegerColumn WFCHILDBATCHNUM = DatabaseColumn.Create<IntegerColumn>(
                "wfchildbatchnum", 
                _tableDef
            );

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

            /// <value>createddatetime Column.</value>
            public static readonly DateTimeColumn CREATEDDATETIME = DatabaseColumn.Create<DateTimeColumn>(
                "createddatetime", 
                _tableDef
            );

            /// <value>usernum Column.</value>
            public static readonly IntegerColumn USERNUM = DatabaseColumn.Create<IntegerColumn>(
                "usernum", 
                _tableDef
            );

            /// <value>lcnum Column.</value>
            public static readonly IntegerColumn LCNUM = DatabaseColumn.Create<IntegerColumn>(
                "lcnum", 
                _tableDef
            );

            /// <value>statenum Column.</value>
            public static readonly IntegerColumn STATENUM = DatabaseColumn.Create<IntegerColumn>(
                "statenum", 
                _tableDef
            );

            /// <value>statenumto Column.</value>
            public static readonly IntegerColumn STATENUMTO = DatabaseColumn.Create<IntegerColumn>(
                "statenumto", 
                _tableDef
            );

            /// <value>actionnum Column.</value>
            public static readonly IntegerColumn ACTIONNUM = DatabaseColumn.Create<IntegerColumn>(
                "actionnum", 
                _tableDef
            );

            /// <value>initialchildcount Column.</value>
            public static readonly IntegerColumn INITIALCHILDCOUNT = DatabaseColumn.Create<IntegerColumn>(
                "initialchildcount", 
                _tableDef
            );

            /// <value>flags Column.</value>
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>(
                "flags", 
                _tableDef
            );

            /// <value>All Columns.</value>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {
                WFCHILDBATCHNUM, 
                CONTENTNUM, 
                CONTENTCLASSNUM, 
                WFCONTENTTYPE, 
                CREATEDDATETIME, 
                USERNUM, 
                LCNUM, 
                STATENUM, 
                STATENUMTO, 
                ACTIONNUM, 
                INITIALCHILDCOUNT, 
                FLAGS}
            );

        }

        /// <summary>
        /// Compile-time constants for the column names, usable where a constant expression is
        /// required, such as attribute arguments or switch cases. Every value repeats a literal
        /// from Columns and initTableDef.
        /// </summary>
        public static class ColumnNames
        {

            /// <value>wfchildbatchnum.</value>
            public const string WFCHILDBATCHNUM = "wfchildbatchnum";

            /// <value>contentnum.</value>
            public const string CONTENTNUM = "contentnum";

            /// <value>contentclassnum.</value>
            public const string CONTENTCLASSNUM = "contentclassnum";

            /// <value>wfcontenttype.</value>
            public const string WFCONTENTTYPE = "wfcontenttype";

            /// <value>createddatetime.</value>
            public const string CREATEDDATETIME = "createddatetime";

            /// <value>usernum.</value>
            public const string USERNUM = "usernum";

            /// <value>lcnum.</value>
            public const string LCNUM = "lcnum";

            /// <value>statenum.</value>
            public const string STATENUM = "statenum";

            /// <value>statenumto.</value>
            public const string STATENUMTO = "statenumto";

            /// <value>actionnum.</value>
            public const string ACTIONNUM = "actionnum";

            /// <value>initialchildcount.</value>
            public const string INITIALCHILDCOUNT = "initialchildcount";

            /// <value>flags.</value>
            public const string FLAGS = "flags";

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
            // instance, and each MapColumn call receives a field by reference, so the mapper works
            // directly on this object's fields each time it runs the delegate.
            builder.SetMapAction(
                delegate(IDataObjectMapper objectMapper)
                {

                    // One call per field, in the same order as initTableDef and Columns.All; a
                    // field left out here would not be paired with its column by this delegate.
                    objectMapper.MapColumn(ref _wfchildbatchnum, Columns.WFCHILDBATCHNUM);
                    objectMapper.MapColumn(ref _contentnum, Columns.CONTENTNUM);
                    objectMapper.MapColumn(ref _contentclassnum, Columns.CONTENTCLASSNUM);
                    objectMapper.MapColumn(ref _wfcontenttype, Columns.WFCONTENTTYPE);
                    objectMapper.MapColumn(ref _createddatetime, Columns.CREATEDDATETIME);
                    objectMapper.MapColumn(ref _usernum, Columns.USERNUM);
                    objectMapper.MapColumn(ref _lcnum, Columns.LCNUM);
                    objectMapper.MapColumn(ref _statenum, Columns.STATENUM);
                    objectMapper.MapColumn(ref _statenumto, Columns.STATENUMTO);
                    objectMapper.MapColumn(ref _actionnum, Columns.ACTIONNUM);
                    objectMapper.MapColumn(ref _initialchildcount, Columns.INITIALCHILDCOUNT);
                    objectMapper.MapColumn(ref _flags, Columns.FLAGS);
                }
            );
        }

        /// <summary>
        /// Update Maxnum Key.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
            // A new object's field holds the long default of zero, so zero marks a key not yet
            // assigned. Any nonzero value, whether set by a caller or earlier by this method, is
            // kept, so repeated calls draw no further number once the key is nonzero.
            if(this.wfchildbatchnum == 0)
            {
                // Draws the next value from the shared legacy counter for child batches. Each call
                // consumes a number, so a value drawn for a row that is never saved leaves a gap.
                // Assigned through the property, so the new key is recorded as a change like any
                // other edit.
                this.wfchildbatchnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.WorkflowChildBatchNum);
            }
        }

        /// <summary>
        /// Gets a value indicating if keys should be used for key generation instead of maxnum.
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            // Returns false for this table, as the lock table does. The only key value produced in
            // this class is wfchildbatchnum, which SetMaxnumKey above fills.
            get { return false; }
        }
        #endregion

        /// <summary>
        /// Factory method to create and return an instance of TableDefinition.
        /// </summary>
        internal static TableDefinition initTableDef()
        {

            // The only definition with IsPrimary set, which makes wfchildbatchnum a single-column
            // key. It is also the only one with a nonzero MaxNumKey, matching the column
            // SetMaxnumKey fills. Property names the backing field as a string that must match the
            // declaration above.
            ColumnDefinition columnDef0 = new ColumnDefinition("wfchildbatchnum", DataType.Integer)
            {
                Property = "_wfchildbatchnum",
                IsPrimary = true,
                IsIdentity = false,
                MaxNumKey = 1219
            };
            // contentnum is not a key column here, unlike in the lock table; every definition from
            // here on has IsPrimary false and MaxNumKey 0.
            ColumnDefinition columnDef1 = new ColumnDefinition("contentnum", DataType.Integer)
            {
                Property = "_contentnum",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0
            };
            ColumnDefinition columnDef2 = new ColumnDefinition("contentclassnum", DataType.Integer)
            {
                Property = "_contentclassnum",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0
            };
            ColumnDefinition columnDef3 = new ColumnDefinition("wfcontenttype", DataType.Integer)
            {
                Property = "_wfcontenttype",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0
            };
            // The only DateTime column, matching the DateTimeColumn in Columns and the DateTime
            // backing field.
            ColumnDefinition columnDef4 = new ColumnDefinition("createddatetime", DataType.DateTime)
            {
                Property = "_createddatetime",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0
            };
            // usernum is not indexed here, unlike in the lock table, where it is paired with
            // sessionid.
            ColumnDefinition columnDef5 = new ColumnDefinition("usernum", DataType.Integer)
            {
                Property = "_usernum",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0
            };
            // lcnum is columnDef6, the definition used as the fourth column of workitemparent2.
            ColumnDefinition columnDef6 = new ColumnDefinition("lcnum", DataType.Integer)
            {
                Property = "_lcnum",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0
            };
            ColumnDefinition columnDef7 = new ColumnDefinition("statenum", DataType.Integer)
            {
                Property = "_statenum",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0
            };
            ColumnDefinition columnDef8 = new ColumnDefinition("statenumto", DataType.Integer)
            {
                Property = "_statenumto",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0
            };
            ColumnDefinition columnDef9 = new ColumnDefinition("actionnum", DataType.Integer)
            {
                Property = "_actionnum",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0
            };
            // initialchildcount is a plain integer column with no index.
            ColumnDefinition columnDef10 = new ColumnDefinition("initialchildcount", DataType.Integer)
            {
                Property = "_initialchildcount",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0
            };
            ColumnDefinition columnDef11 = new ColumnDefinition("flags", DataType.Integer)
            {
                Property = "_flags",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0
            };

            // Unique index on the key column alone, the column that SetMaxnumKey fills.
            IndexDefinition indexDef0 = new IndexDefinition("workitemparent1",
                new ColumnDefinition[] {columnDef0  }, DbSpace.Default) { IsUnique = true };
            // Non-unique index on contentnum, contentclassnum, wfcontenttype and lcnum, in that
            // order; the array order sets the column order passed to IndexDefinition.
            IndexDefinition indexDef1 = new IndexDefinition("workitemparent2",
                new ColumnDefinition[] {columnDef1, columnDef2, columnDef3, columnDef6  }, DbSpace.Default);

            // All twelve definitions in field order, then both indexes, the default space and this
            // class's type.
            TableDefinition tableDef = new TableDefinition(
                "workitemparent",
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
                    columnDef9,
                    columnDef10,
                    columnDef11
                },
                new IndexDefinition[] {
                    indexDef0,
                    indexDef1
                    },
                DbSpace.Default,
                typeof(workitemparent),
                "dranerel"
            );

            // Returned to the static initializer of _tableDef; a direct call to this internal
            // method builds a separate definition and does not replace the cached one.
            return tableDef;
        }
        #region Constructors and Factory Methods
        /// <summary>
        /// Default constructor.  Initializes default values.
        /// </summary>
        public workitemparent() {}
        #endregion
    }
}
