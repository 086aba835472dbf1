namespace FenteLor
{
    using System;
    using Meldanix.Data;
    using FenteLor.Common;
    
    
    /// <summary>
    /// Database object for the externalconfigsqldata table.
    /// </summary>
    [System.Serializable()]
    public sealed class externalconfigsqldata : DataObject
    {
        /// <summary>
        /// Inner class providing column references for externalconfigsqldata.
        /// </summary>
        public static class Columns
        {
            /// <summary>
            /// Gets a reference to the obblobnum column. This member is read-only.
            /// </summary>
            /// <value>A <see cref="Meldanix.Data.IntegerColumn" /> reference</value>
            public static readonly IntegerColumn OBBLOBNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.OBBLOBNUM, _tableDef);

            /// <summary>
            /// Gets a reference to the seqnum column. This member is read-only.
            /// </summary>
            /// <value>A <see cref="Meldanix.Data.IntegerColumn" /> reference</value>
            public static readonly IntegerColumn SEQNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.SEQNUM, _tableDef);

            /// <summary>
            /// Gets a reference to the obblobdata column. This member is read-only.
            /// </summary>
            /// <value>A <see cref="Meldanix.Data.VarcharColumn" /> reference</value>
            public static readonly VarcharColumn OBBLOBDATA = DatabaseColumn.Create<VarcharColumn>(ColumnNames.OBBLOBDATA, _tableDef);

            /// <summary>
            /// Gets a list containing references to the columns in this table. This member is read-only.
            /// </summary>
            /// <value>A <see cref="Meldanix.Data.AllColumns" /> reference</value>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {
                        OBBLOBNUM,
                        SEQNUM,
                        OBBLOBDATA});
        }
        
        /// <summary>
        /// Inner class providing names of columns in externalconfigsqldata.
        /// </summary>
        public static class ColumnNames
        {
            /// <summary>
            /// The name of the obblobnum column.
            /// </summary>
            public const string OBBLOBNUM = "obblobnum";

            /// <summary>
            /// The name of the seqnum column.
            /// </summary>
            public const string SEQNUM = "seqnum";

            /// <summary>
            /// The name of the obblobdata column.
            /// </summary>
            public const string OBBLOBDATA = "obblobdata";
        }
        

        #region Private variables and internal TableDefinition
        /// <summary>
        /// First half of the composite primary key (obblobnum, seqnum). One obblobnum can own many
        /// rows, one per seqnum.
        /// </summary>
        private long _obblobnum;
        
        /// <summary>
        /// Second half of the primary key. It separates the rows that share one obblobnum.
        /// </summary>
        private long _seqnum;
        
        /// <summary>
        /// Starts at the shared default string, not null.
        /// </summary>
        private string _obblobdata = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        
        private static string _tableName;
        
        /// <summary>
        /// Built once per type by the static initializer and read by the nested Columns class.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();
        #endregion
        
        #region External Data Object Methods
        /// <summary>
        /// Every instance shares one table definition.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }
        #endregion
        
        #region Public properties
        /// <summary>
        /// Gets and sets the obblobnum property.
        /// </summary>
        /// <value>A long value.</value>
        public long obblobnum
        {
            get
            {
                return this._obblobnum;
            }
            set
            {
                // Neither key column is generated here. The caller must set both obblobnum and
                // seqnum.
                this.setFieldIfDifferent(ref this._obblobnum, value, ColumnNames.OBBLOBNUM);
            }
        }
        
        /// <summary>
        /// Gets and sets the seqnum property.
        /// </summary>
        /// <value>A long value.</value>
        public long seqnum
        {
            get
            {
                return this._seqnum;
            }
            set
            {
                this.setFieldIfDifferent(ref this._seqnum, value, ColumnNames.SEQNUM);
            }
        }
        
        /// <summary>
        /// Gets and sets the obblobdata property.
        /// </summary>
        /// <value>A string value.</value>
        public string obblobdata
        {
            get
            {
                return this._obblobdata;
            }
            set
            {
                this.setFieldIfDifferent(ref this._obblobdata, value, ColumnNames.OBBLOBDATA);
            }
        }
        
        /// <summary>
        /// Gets the table name specified in code.  <seealso cref="CodeGenTableNameAttribute" />
        /// </summary>
        public static string TableName
        {
            get
            {
                // Lazy, lock-free initialization. A race only repeats the same assignment.
                if ((_tableName == null))
                {
                    _tableName = "" + typeof(externalconfigsqldata).Name;
                }
                return _tableName;
            }
        }
        #endregion
        
        #region Database mapping methods
        protected override void InitializeColumns(Meldanix.Data.DatabaseColumnBuilder builder)
        {
            // Maps the two key columns and the data column by ref, in initTableDef order.
            builder.SetMapAction((Meldanix.Data.IDataObjectMapper objectMapper) =>
            {
                objectMapper.MapColumn(ref this._obblobnum, Columns.OBBLOBNUM);
                objectMapper.MapColumn(ref this._seqnum, Columns.SEQNUM);
                objectMapper.MapColumn(ref this._obblobdata, Columns.OBBLOBDATA);
            });
        }
        
        /// <summary>
        /// Set the key when Adding the object
        /// </summary>
        /// <param name='dataSourceName'>The datasoure which this respository is connected to</param>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }
        #endregion
        
        /// <summary>
        /// Gets a value indicating if the table uses the standard maxnum key generation method
        /// </summary>
        public override System.Boolean UseNonStandardKeyGeneration
        {
            get
            {
                // Standard key generation is reported, but SetMaxnumKey is empty and no column has
                // a MaxNumKey, so keys come from the caller.
                return false;
            }
        }
        
        internal static TableDefinition initTableDef()
        {
            ColumnDefinition[] colDefs = new ColumnDefinition[3];
            colDefs[0] = new ColumnDefinition("obblobnum", DataType.Integer);
            colDefs[0].Property = "_obblobnum";
            colDefs[0].IsPrimary = true;
            colDefs[0].IsIdentity = false;
            colDefs[0].MaxNumKey = 0;
            colDefs[1] = new ColumnDefinition("seqnum", DataType.Integer);
            colDefs[1].Property = "_seqnum";
            // Both column 0 and column 1 are marked IsPrimary, which makes the key composite.
            colDefs[1].IsPrimary = true;
            colDefs[1].IsIdentity = false;
            colDefs[1].MaxNumKey = 0;
            // Each row holds up to 64000 in obblobdata. A value for one obblobnum can span several
            // rows ordered by seqnum.
            colDefs[2] = new ColumnDefinition("obblobdata", DataType.Varchar, 64000);
            colDefs[2].Property = "_obblobdata";
            colDefs[2].IsPrimary = false;
            colDefs[2].IsIdentity = false;
            colDefs[2].MaxNumKey = 0;
            IndexDefinition[] idxDefs = new IndexDefinition[1];
            // Non-unique index on obblobnum alone, for fetching every row that belongs to one
            // obblobnum.
            idxDefs[0] = new IndexDefinition("externalconfigsqldata1", new ColumnDefinition[] {
                        colDefs[0]}, DbSpace.Compile);
            // Same db space and "dranerel" schema argument as the other tables.
            return new TableDefinition("externalconfigsqldata", colDefs, idxDefs, DbSpace.Compile, typeof(externalconfigsqldata), "dranerel");
        }
    }
}
