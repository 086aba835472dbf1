/*
 * Defines a table whose rows each hold an obblobnum, a seqnum and a Varchar value of length 64000,
 * and maps each row onto an instance of this class. The static TableDefinition is built once at
 * type initialization, returned by GetTableDefinition and used to create the Columns objects,
 * which InitializeColumns pairs with the private fields.
 */
using System;
using Meldanix.Data;
using Meldanix.ADCU;


namespace FenteLor
{
    #region Header, DBSpaces, Table, keygroup definitions
    [System.SerializableAttribute()]
    public sealed class medpopusersearchdata : DataObject
    {
        /// <summary>
        /// Built before Columns can read it, because Columns touches this field and that triggers
        /// the outer type's static initialization.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        internal static TableDefinition initTableDef()
        {
            ColumnDefinition[] columns = new ColumnDefinition[]
            {
                new ColumnDefinition("obblobnum", DataType.Integer) { Property = "_obblobnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new ColumnDefinition("seqnum", DataType.Integer) { Property = "_seqnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new ColumnDefinition("obblobdata", DataType.Varchar, 64000L) { Property = "_obblobdata", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }
            };

            // The only index covers columns[0], obblobnum; seqnum and obblobdata are not indexed,
            // and unlike medprocedure1 this index is not marked IsUnique.
            IndexDefinition[] indexes = new IndexDefinition[]
            {
                new IndexDefinition("medpopusersearchdata1", new ColumnDefinition[] { columns[0] }, DbSpace.Space1)
            };

            return new TableDefinition("medpopusersearchdata", columns, indexes, DbSpace.Space1, typeof(medpopusersearchdata), "dranerel");
        }

        protected internal override TableDefinition GetTableDefinition() => _tableDef;

        #region database Columns
        private long _obblobnum;
        public long obblobnum
        {
            get
            {
                return _obblobnum;
            }
            set
            {
                // Passes the same column name that ColumnNames.OBBLOBNUM holds.
                setFieldIfDifferent(ref this._obblobnum, value, "obblobnum");
            }
        }
        private long _seqnum;
        public long seqnum
        {
            get
            {
                return _seqnum;
            }
            set
            {
                setFieldIfDifferent(ref this._seqnum, value, "seqnum");
            }
        }
        /// <summary>
        /// Starts at the shared Common.Default string, like every string field in these tables.
        /// </summary>
        private string _obblobdata = Common.Default.ONBASE_DEFAULT_STRING;
        public string obblobdata
        {
            get
            {
                return _obblobdata;
            }
            set
            {
                setFieldIfDifferent(ref this._obblobdata, value, "obblobdata");
            }
        }
        #endregion

        public static class Columns
        {
            public static readonly IntegerColumn OBBLOBNUM = DatabaseColumn.Create<IntegerColumn>("obblobnum", _tableDef);
            public static readonly IntegerColumn SEQNUM = DatabaseColumn.Create<IntegerColumn>("seqnum", _tableDef);
            public static readonly VarcharColumn OBBLOBDATA = DatabaseColumn.Create<VarcharColumn>("obblobdata", _tableDef);

            /// <summary>
            /// Listed in the same order as the definition array: OBBLOBNUM, SEQNUM, OBBLOBDATA.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { OBBLOBNUM, SEQNUM, OBBLOBDATA });
        }

        public static class ColumnNames
        {
            public const string OBBLOBNUM = "obblobnum";
            public const string SEQNUM = "seqnum";
            public const string OBBLOBDATA = "obblobdata";
        }

        private static string _tableName;
        public static string TableName
        {
            get
            {
                // Lazy: the first read stores the CLR type name, which matches the table name
                // passed to TableDefinition.
                if (_tableName == null)
                {
                    _tableName = typeof(medpopusersearchdata).Name;
                }

                return _tableName;
            }
        }

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(delegate (IDataObjectMapper objectMapper)
            {
                // Fields go to the mapper by ref, so writes through these refs skip
                // setFieldIfDifferent.
                objectMapper.MapColumn(ref _obblobnum, Columns.OBBLOBNUM);
                objectMapper.MapColumn(ref _seqnum, Columns.SEQNUM);
                objectMapper.MapColumn(ref _obblobdata, Columns.OBBLOBDATA);
            });
        }

        /// <summary>
        /// Empty: no column here is primary or has a MaxNumKey.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName){}
        public override bool UseNonStandardKeyGeneration => false;
    }
    #endregion
}
