/*
 * Maps one row of the rmlobinfoblob table, keyed on the pair obblobnum and seqnum, with an
 * obblobdata varchar column of length 64000. As in rmlobinfo, initTableDef builds the schema once
 * at static initialization, and the Columns objects are created from that definition.
 * InitializeColumns binds each field by reference, and every setter goes through
 * setFieldIfDifferent. Because the key is composite, many rows can share one obblobnum and are
 * told apart by seqnum.
 */
namespace FenteLor
{
    using System;
    using Meldanix.Data;
    
    
    /// <summary>
    /// This class is used to save a rmlobinfoblob record to the database
    /// </summary>
    [Serializable()]
    public  sealed class rmlobinfoblob : DataObject
    {
        
        /// <summary>
        /// BLOB number
        /// </summary>
        private long _obblobnum;
        
        /// <summary>
        /// Sequence number
        /// </summary>
        private long _seqnum;
        
        /// <summary>
        /// Starts from the shared Common.Default value rather than the type's default.
        /// </summary>
        private string _obblobdata = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        
        /// <summary>
        /// Set before any Columns entry reads it, since touching Columns first runs this class's
        /// static initializer.
        /// </summary>
        [NonSerialized()]
        private static TableDefinition _tableDef = initTableDef();
        
        /// <summary>
        /// No initializer, so the name cached while _tableDef is built is kept after static
        /// initialization.
        /// </summary>
        private static string _tableName;
        
        /// <summary>
        /// Query column objects created from _tableDef; All lists the three columns in schema
        /// order.
        /// </summary>
        public static class Columns
        {
            public static readonly IntegerColumn OBBLOBNUM = DatabaseColumn.Create<IntegerColumn>("obblobnum", _tableDef);
            public static readonly IntegerColumn SEQNUM = DatabaseColumn.Create<IntegerColumn>("seqnum", _tableDef);
            public static readonly VarcharColumn OBBLOBDATA = DatabaseColumn.Create<VarcharColumn>("obblobdata", _tableDef);
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {OBBLOBNUM, SEQNUM, OBBLOBDATA});
        }
        
        /// <summary>
        /// String constants matching the names in initTableDef and Columns; all of them change
        /// together when a column is renamed.
        /// </summary>
        public static class ColumnNames
        {
            public const string OBBLOBNUM = "obblobnum";
            public const string SEQNUM = "seqnum";
            public const string OBBLOBDATA = "obblobdata";
        }
        
        public rmlobinfoblob()
        {
        }
        
        /// <inheritdoc//>
        protected internal override TableDefinition GetTableDefinition()
        {
            // Every instance returns the same static definition.
            return _tableDef;
        }
        
        /// <summary>
        /// BLOB number
        /// </summary>
        public long obblobnum
        {
            get
            {
                return this._obblobnum;
            }
            set
            {
                this.setFieldIfDifferent<long>(ref this._obblobnum, value, "obblobnum");
            }
        }
        
        /// <summary>
        /// Sequence number
        /// </summary>
        public long seqnum
        {
            get
            {
                return this._seqnum;
            }
            set
            {
                this.setFieldIfDifferent<long>(ref this._seqnum, value, "seqnum");
            }
        }
        
        /// <summary>
        /// Backed by the varchar column of length 64000.
        /// </summary>
        public string obblobdata
        {
            get
            {
                return this._obblobdata;
            }
            set
            {
                this.setFieldIfDifferent<string>(ref this._obblobdata, value, "obblobdata");
            }
        }
        
        public static string TableName
        {
            get
            {
                if ((_tableName == null))
                {
                    // Yields rmlobinfoblob, which also forms the index name rmlobinfoblob1.
                    _tableName = typeof(rmlobinfoblob).Name;
                }
                return _tableName;
            }
        }

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // Binds the three fields by reference, in the same order as the schema.
            builder.SetMapAction(objectMapper => 
            {
                objectMapper.MapColumn(ref _obblobnum, Columns.OBBLOBNUM);
                objectMapper.MapColumn(ref _seqnum, Columns.SEQNUM);
                objectMapper.MapColumn(ref _obblobdata, Columns.OBBLOBDATA);
            });
        }

        /// <summary>
        /// Empty, so no key value is generated here; both key columns take whatever was set on
        /// obblobnum and seqnum.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }

        public override bool UseNonStandardKeyGeneration => true;

        /// <summary>
        /// Returns a TableDefinition object describing this database table.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            ColumnDefinition[] columns = new ColumnDefinition[3];
            columns[0] = new ColumnDefinition("obblobnum", DataType.Integer);
            columns[0].Property = "_obblobnum";
            // obblobnum and seqnum are both marked primary, forming a composite key.
            columns[0].IsPrimary = true;
            columns[0].IsIdentity = false;
            columns[0].MaxNumKey = 0;
            columns[1] = new ColumnDefinition("seqnum", DataType.Integer);
            columns[1].Property = "_seqnum";
            columns[1].IsPrimary = true;
            columns[1].IsIdentity = false;
            columns[1].MaxNumKey = 0;
            // The only non-key column, a varchar of length 64000.
            columns[2] = new ColumnDefinition("obblobdata", DataType.Varchar, ((long)(64000)));
            columns[2].Property = "_obblobdata";
            columns[2].IsPrimary = false;
            columns[2].IsIdentity = false;
            columns[2].MaxNumKey = 0;
            // Unique over both key columns together: rows (7, 1) and (7, 2) can coexist, but a
            // second (7, 1) cannot.
            IndexDefinition[] indexes = new IndexDefinition[1];
            indexes[0] = new IndexDefinition(rmlobinfoblob.TableName + "1", new ColumnDefinition[] {
                        columns[0],
                        columns[1]}, DbSpace.Medium);
            indexes[0].IsUnique = true;
            // Uses the same owner and medium storage space as rmlobinfo.
            return new TableDefinition(rmlobinfoblob.TableName, columns, indexes, Meldanix.Data.DbSpace.Medium, typeof(rmlobinfoblob), "dranerel");
        }
    }
}
