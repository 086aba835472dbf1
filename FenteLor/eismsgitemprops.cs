/*
 * Maps rows of the eismsgitemprops table onto a serializable data object holding four integer
 * columns, a name and a long value. A static TableDefinition, built once by initTableDef, feeds
 * GetTableDefinition and the nested Columns descriptors. InitializeColumns binds each private
 * field to its descriptor by reference, while the public properties route writes through
 * setFieldIfDifferent. No column is primary, SetMaxnumKey does nothing, and the only index is
 * non-unique, so callers set eismsgitemnum themselves and many rows may share one eismsgitemnum.
 * Both the table and its index are placed in DbSpace.Default, not in the Onbase space used by the
 * other three tables.
 */
using Meldanix.Data;
using System;
using System.Linq;


namespace FenteLor
{
    [Serializable()]
    public sealed class eismsgitemprops : DataObject
    {
        #region Table definition
        protected internal override TableDefinition GetTableDefinition()
        {
            // Returns the shared static definition, identical for every instance.
            return _tableDef;
        }
        #endregion
        #region Columns
        private long _eismsgitemnum;
        public long eismsgitemnum
        {
            get { return _eismsgitemnum; }
            // Like every setter here, passes the column name to the helper; it must match
            // ColumnNames.EISMSGITEMNUM.
            set { setFieldIfDifferent(ref _eismsgitemnum, value, "eismsgitemnum"); }
        }
        private long _propusage;
        public long propusage
        {
            get { return _propusage; }
            set { setFieldIfDifferent(ref _propusage, value, "propusage"); }
        }
        private long _seqnum;
        public long seqnum
        {
            get { return _seqnum; }
            set { setFieldIfDifferent(ref _seqnum, value, "seqnum"); }
        }
        private long _proptype;
        public long proptype
        {
            get { return _proptype; }
            set { setFieldIfDifferent(ref _proptype, value, "proptype"); }
        }
        /// <summary>
        /// Both string columns start at the shared default string, so neither is null before
        /// mapping or assignment.
        /// </summary>
        private string _msgitempropname = Common.Default.ONBASE_DEFAULT_STRING;
        public string msgitempropname
        {
            get { return _msgitempropname; }
            set { setFieldIfDifferent(ref _msgitempropname, value, "msgitempropname"); }
        }
        /// <summary>
        /// Definition gives this value a length of 64000 as DataType.String, against 255 as Char
        /// for the name above.
        /// </summary>
        private string _msgitempropvalue = Common.Default.ONBASE_DEFAULT_STRING;
        public string msgitempropvalue
        {
            get { return _msgitempropvalue; }
            set { setFieldIfDifferent(ref _msgitempropvalue, value, "msgitempropvalue"); }
        }
        #endregion
        #region Table and column aliases
        // Gets the table name referenced by these data objects
        private static string _tableName;
        public static string TableName
        {
            get
            {
                // Derived from the class name, giving "eismsgitemprops", the same text passed as
                // the table name to TableDefinition.
                if (_tableName == null)
                    _tableName = typeof(eismsgitemprops).Name;
                return _tableName;
            }
        }
        #region Column fields
        public static class Columns
        {
            /// <summary>
            /// Reading eismsgitemprops._tableDef runs the outer class's static initializer first,
            /// so the definition is ready before the descriptors are created.
            /// </summary>
            public static readonly IntegerColumn EISMSGITEMNUM = DatabaseColumn.Create<IntegerColumn>("eismsgitemnum", eismsgitemprops._tableDef);
            public static readonly IntegerColumn PROPUSAGE = DatabaseColumn.Create<IntegerColumn>("propusage", eismsgitemprops._tableDef);
            public static readonly IntegerColumn SEQNUM = DatabaseColumn.Create<IntegerColumn>("seqnum", eismsgitemprops._tableDef);
            public static readonly IntegerColumn PROPTYPE = DatabaseColumn.Create<IntegerColumn>("proptype", eismsgitemprops._tableDef);
            /// <summary>
            /// The name uses a CharColumn and the value a VarcharColumn, matching DataType.Char and
            /// DataType.String in the definition; keep each pair in step.
            /// </summary>
            public static readonly CharColumn MSGITEMPROPNAME = DatabaseColumn.Create<CharColumn>("msgitempropname", eismsgitemprops._tableDef);
            public static readonly VarcharColumn MSGITEMPROPVALUE = DatabaseColumn.Create<VarcharColumn>("msgitempropvalue", eismsgitemprops._tableDef);
            /// <summary>
            /// Gathers all six descriptors in the same order as the column definitions.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { EISMSGITEMNUM, PROPUSAGE, SEQNUM, PROPTYPE, MSGITEMPROPNAME, MSGITEMPROPVALUE });
        }
        #endregion
        #region Column names
        public static class ColumnNames {
            public const string EISMSGITEMNUM = "eismsgitemnum";
            public const string PROPUSAGE = "propusage";
            public const string SEQNUM = "seqnum";
            public const string PROPTYPE = "proptype";
            public const string MSGITEMPROPNAME = "msgitempropname";
            public const string MSGITEMPROPVALUE = "msgitempropvalue";
        }
        #endregion
        #endregion
        #region Constructors
        public eismsgitemprops()
        {
        }
        #endregion
        #region Table definition methods
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(objectMapper =>
            {
                // Mapping writes straight into the backing fields by ref and so does not pass
                // through setFieldIfDifferent.
                objectMapper.MapColumn(ref _eismsgitemnum, Columns.EISMSGITEMNUM);
                objectMapper.MapColumn(ref _propusage, Columns.PROPUSAGE);
                objectMapper.MapColumn(ref _seqnum, Columns.SEQNUM);
                objectMapper.MapColumn(ref _proptype, Columns.PROPTYPE);
                objectMapper.MapColumn(ref _msgitempropname, Columns.MSGITEMPROPNAME);
                objectMapper.MapColumn(ref _msgitempropvalue, Columns.MSGITEMPROPVALUE);
            });
        }

        // Because Unique is not specified in DB_MaxnumKey, we will never set the Maxnum key from here.
        public override void SetMaxnumKey(string dataSourceName)
        {
            // intentionally blank
        }

        /// <summary>
        /// Returns false here as in the other three tables, even though this table has no primary
        /// column.
        /// </summary>
        public override bool UseNonStandardKeyGeneration { get { return false; } }

        #region Table definition
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();
        internal static TableDefinition initTableDef()
        {
            ColumnDefinition[] columnDefs = new ColumnDefinition[] { 
                new ColumnDefinition("eismsgitemnum", DataType.Int32 ) { 
                    // No column here is primary and every MaxNumKey is 0, so nothing in this class
                    // ever generates eismsgitemnum.
                    Property = "_eismsgitemnum",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition("propusage", DataType.Int32 ) { 
                    Property = "_propusage",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition("seqnum", DataType.Int32 ) { 
                    Property = "_seqnum",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition("proptype", DataType.Int32 ) { 
                    Property = "_proptype",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition("msgitempropname", DataType.Char, 255) { 
                    Property = "_msgitempropname",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition("msgitempropvalue", DataType.String, 64000) { 
                    Property = "_msgitempropvalue",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                }
            };

            // Non-unique index on columnDefs[0], eismsgitemnum; reordering the array would move
            // the index to another column.
            IndexDefinition[] indices = new IndexDefinition[] { 
                new IndexDefinition("eismsgitemprops1", new ColumnDefinition[] { columnDefs[0] }, DbSpace.Default)
            };

            // DbSpace.Default is used for both the table and its index here, so a change of space
            // should be made in both places.
            return new TableDefinition("eismsgitemprops", columnDefs, indices, DbSpace.Default, typeof(eismsgitemprops), "dranerel");
        }
        #endregion
        #endregion
    }
}
