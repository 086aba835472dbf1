/*
 * Maps rows of the queuextitle table, three integer columns, onto a data object. The statenum and
 * windownum pair forms the primary key, and titlenum is the only non-key value. An index named
 * queuextitle1 covers the same two columns. SetMaxnumKey does nothing, so callers must supply both
 * key values themselves.
 */
using System;
using Meldanix.Data;
using Meldanix.Data.SqlServer;
using Meldanix.Types;



namespace FenteLor {
    [Serializable]
    public sealed class queuextitle : DataObject
    {
        /// <summary>
        /// Static table definition, do not modify.
        /// </summary>
        [NonSerialized]
        private static Meldanix.Data.TableDefinition _tableDef = initTableDef();

        private static string _tableName;

        public static class Columns
        {
            /// <summary>
            /// Creating these handles reads _tableDef, which forces the outer type's static
            /// definition to be built first.
            /// </summary>
            public static readonly Meldanix.Data.IntegerColumn STATENUM = DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("statenum", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn WINDOWNUM = DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("windownum", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn TITLENUM = DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("titlenum", _tableDef);

            /// <summary>
            /// Must stay below the three handles it lists, because static initializers run in
            /// textual order.
            /// </summary>
            public static readonly Meldanix.Data.AllColumns All = DatabaseColumn.Create(new DatabaseColumn[]
            {
                STATENUM,
                WINDOWNUM,
                TITLENUM
            });
        }

        /// <summary>
        /// These names must be kept equal to the ones in Columns and initTableDef by hand.
        /// </summary>
        public static class ColumnNames
        {
            public const string STATENUM = "statenum";
            public const string WINDOWNUM = "windownum";
            public const string TITLENUM = "titlenum";
        }
        #region fields
        /// <summary>
        /// All three fields start at zero, so an object whose keys are never set carries the key
        /// pair 0 and 0.
        /// </summary>
        private long _statenum;
        private long _windownum;
        private long _titlenum;
        #endregion

        /// <summary>
        /// Left empty because neither key column carries a key counter. Both key values come from
        /// the caller, and new rows left unset would all share the pair 0 and 0.
        /// </summary>
        public override void SetMaxnumKey(String dataSourceName)
        {}


        public override bool UseNonStandardKeyGeneration
        {
           get { return false;}
        }

        #region Structural settings
        /// <summary>
        /// Get the static table definition object.
        /// </summary>
        protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }
        /// <summary>
        /// Initializes the TableDefinition object.
        /// </summary>
        /// <remarks>
        /// Do not modify this generated list without the express consent from the schema team.
        /// </remarks>
        internal static TableDefinition initTableDef()
        {
            // Two entries are marked primary, which makes statenum and windownum a composite key;
            // no column has a key counter.
            var  columnList = new ColumnDefinition[]
            {
                new ColumnDefinition("statenum",DataType.Integer) { Property = "_statenum", IsPrimary = true, IsIdentity = false, MaxNumKey = 0 },
                new ColumnDefinition("windownum",DataType.Integer) { Property = "_windownum", IsPrimary = true, IsIdentity = false, MaxNumKey = 0 },
                new ColumnDefinition("titlenum",DataType.Integer) { Property = "_titlenum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
            };

            // The index picks its columns by position, so columnList[0] and columnList[1] are
            // statenum and windownum. Reordering the column list would silently change which
            // columns the index covers.
            var indexList = new IndexDefinition[]
            {
                new IndexDefinition("queuextitle1", new ColumnDefinition[]{columnList[0], columnList[1]}, Meldanix.Data.DbSpace.Document ),
            };

            // The table name here equals the class name returned by TableName.
            return new TableDefinition("queuextitle", columnList, indexList, Meldanix.Data.DbSpace.Document, typeof(queuextitle), "dranerel" );
        }
        #endregion

        #region properties
        /// <summary>
        /// Gets or sets the value for statenum.
        /// </summary>
        public long statenum
        {
            get {
                return _statenum;
            }
            set {
                // The field is passed by reference so the base helper performs the write.
                setFieldIfDifferent(ref _statenum, value);
            }
        }
        /// <summary>
        /// Gets or sets the value for windownum.
        /// </summary>
        public long windownum
        {
            get {
                return _windownum;
            }
            set {
                setFieldIfDifferent(ref _windownum, value);
            }
        }
        /// <summary>
        /// Gets or sets the value for titlenum.
        /// </summary>
        public long titlenum
        {
            get {
                return _titlenum;
            }
            set {
                setFieldIfDifferent(ref _titlenum, value);
            }
        }
        /// <summary>
        /// Returns the name of the database table used to store this DataObject.
        /// </summary>
        public static new string TableName
        {
            get
            {
                if (_tableName == null)
                {
                    // Filled once without a lock; racing first reads all store the string
                    // queuextitle.
                    _tableName = typeof(queuextitle).Name;
                }

                return _tableName;
            }
        }

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // Binds both key fields and titlenum by reference to their column handles, in the same
            // order as the definition.
            builder.SetMapAction( objectMapper =>
            {
                objectMapper.MapColumn( ref _statenum, Columns.STATENUM );
                objectMapper.MapColumn( ref _windownum, Columns.WINDOWNUM );
                objectMapper.MapColumn( ref _titlenum, Columns.TITLENUM );
            } );
        }
        #endregion
    }
}
