namespace FenteLor
{
    using System;
    using Meldanix.Data;
    using FenteLor.Common;
    
    
    /// <summary>
    /// Database object for the externalconfigsqlparam table.
    /// </summary>
    [System.Serializable()]
    public sealed class externalconfigsqlparam : DataObject
    {
        /// <summary>
        /// Inner class providing column references for externalconfigsqlparam.
        /// </summary>
        public static class Columns
        {
            /// <summary>
            /// Gets a reference to the externalconfignum column. This member is read-only.
            /// </summary>
            /// <value>A <see cref="Meldanix.Data.IntegerColumn" /> reference</value>
            public static readonly IntegerColumn EXTERNALCONFIGNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.EXTERNALCONFIGNUM, _tableDef);

            /// <summary>
            /// Gets a reference to the tokenvalue column. This member is read-only.
            /// </summary>
            /// <value>A <see cref="Meldanix.Data.CharColumn" /> reference</value>
            public static readonly CharColumn TOKENVALUE = DatabaseColumn.Create<CharColumn>(ColumnNames.TOKENVALUE, _tableDef);

            /// <summary>
            /// Gets a reference to the paramdatatype column. This member is read-only.
            /// </summary>
            /// <value>A <see cref="Meldanix.Data.IntegerColumn" /> reference</value>
            public static readonly IntegerColumn PARAMDATATYPE = DatabaseColumn.Create<IntegerColumn>(ColumnNames.PARAMDATATYPE, _tableDef);

            /// <summary>
            /// Gets a reference to the paramcolumnlen column. This member is read-only.
            /// </summary>
            /// <value>A <see cref="Meldanix.Data.IntegerColumn" /> reference</value>
            public static readonly IntegerColumn PARAMCOLUMNLEN = DatabaseColumn.Create<IntegerColumn>(ColumnNames.PARAMCOLUMNLEN, _tableDef);

            /// <summary>
            /// Gets a reference to the flags column. This member is read-only.
            /// </summary>
            /// <value>A <see cref="Meldanix.Data.IntegerColumn" /> reference</value>
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>(ColumnNames.FLAGS, _tableDef);

            /// <summary>
            /// Gets a list containing references to the columns in this table. This member is read-only.
            /// </summary>
            /// <value>A <see cref="Meldanix.Data.AllColumns" /> reference</value>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {
                        EXTERNALCONFIGNUM,
                        TOKENVALUE,
                        PARAMDATATYPE,
                        PARAMCOLUMNLEN,
                        FLAGS});
        }
        
        /// <summary>
        /// Inner class providing names of columns in externalconfigsqlparam.
        /// </summary>
        public static class ColumnNames
        {
            /// <summary>
            /// The name of the externalconfignum column.
            /// </summary>
            public const string EXTERNALCONFIGNUM = "externalconfignum";

            /// <summary>
            /// The name of the tokenvalue column.
            /// </summary>
            public const string TOKENVALUE = "tokenvalue";

            /// <summary>
            /// The name of the paramdatatype column.
            /// </summary>
            public const string PARAMDATATYPE = "paramdatatype";

            /// <summary>
            /// The name of the paramcolumnlen column.
            /// </summary>
            public const string PARAMCOLUMNLEN = "paramcolumnlen";

            /// <summary>
            /// The name of the flags column.
            /// </summary>
            public const string FLAGS = "flags";
        }
        

        #region Private variables and internal TableDefinition
        /// <summary>
        /// No column in this table is marked primary, so externalconfignum is an ordinary column
        /// here, and several rows can share one value.
        /// </summary>
        private long _externalconfignum;
        
        /// <summary>
        /// The column is declared Char(64). Starts at the shared default string, not null.
        /// </summary>
        private string _tokenvalue = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        
        private long _paramdatatype;
        
        /// <summary>
        /// Stored as an integer column like paramdatatype and flags. This class does not check the
        /// range.
        /// </summary>
        private long _paramcolumnlen;
        
        private long _flags;
        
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
        /// Gets and sets the externalconfignum property.
        /// </summary>
        /// <value>A long value.</value>
        public long externalconfignum
        {
            get
            {
                return this._externalconfignum;
            }
            set
            {
                this.setFieldIfDifferent(ref this._externalconfignum, value, ColumnNames.EXTERNALCONFIGNUM);
            }
        }
        
        /// <summary>
        /// Gets and sets the tokenvalue property.
        /// </summary>
        /// <value>A string value.</value>
        public string tokenvalue
        {
            get
            {
                return this._tokenvalue;
            }
            set
            {
                // This setter does not check the Char(64) length.
                this.setFieldIfDifferent(ref this._tokenvalue, value, ColumnNames.TOKENVALUE);
            }
        }
        
        /// <summary>
        /// Gets and sets the paramdatatype property.
        /// </summary>
        /// <value>A long value.</value>
        public long paramdatatype
        {
            get
            {
                return this._paramdatatype;
            }
            set
            {
                this.setFieldIfDifferent(ref this._paramdatatype, value, ColumnNames.PARAMDATATYPE);
            }
        }
        
        /// <summary>
        /// Gets and sets the paramcolumnlen property.
        /// </summary>
        /// <value>A long value.</value>
        public long paramcolumnlen
        {
            get
            {
                return this._paramcolumnlen;
            }
            set
            {
                this.setFieldIfDifferent(ref this._paramcolumnlen, value, ColumnNames.PARAMCOLUMNLEN);
            }
        }
        
        /// <summary>
        /// Gets and sets the flags property.
        /// </summary>
        /// <value>A long value.</value>
        public long flags
        {
            get
            {
                return this._flags;
            }
            set
            {
                this.setFieldIfDifferent(ref this._flags, value, ColumnNames.FLAGS);
            }
        }
        
        /// <summary>
        /// Gets the table name specified in code.  <seealso cref="CodeGenTableNameAttribute" />
        /// </summary>
        public static string TableName
        {
            get
            {
                // Lazy, lock-free initialization. Concurrent first calls store the same string.
                if ((_tableName == null))
                {
                    _tableName = "" + typeof(externalconfigsqlparam).Name;
                }
                return _tableName;
            }
        }
        #endregion
        
        #region Database mapping methods
        protected override void InitializeColumns(Meldanix.Data.DatabaseColumnBuilder builder)
        {
            // Maps all five backing fields by ref. The order matches Columns.All and initTableDef.
            builder.SetMapAction((Meldanix.Data.IDataObjectMapper objectMapper) =>
            {
                objectMapper.MapColumn(ref this._externalconfignum, Columns.EXTERNALCONFIGNUM);
                objectMapper.MapColumn(ref this._tokenvalue, Columns.TOKENVALUE);
                objectMapper.MapColumn(ref this._paramdatatype, Columns.PARAMDATATYPE);
                objectMapper.MapColumn(ref this._paramcolumnlen, Columns.PARAMCOLUMNLEN);
                objectMapper.MapColumn(ref this._flags, Columns.FLAGS);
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
                // Reports standard key generation, but this table has no primary or generated key.
                // SetMaxnumKey does nothing and every MaxNumKey is 0.
                return false;
            }
        }
        
        internal static TableDefinition initTableDef()
        {
            ColumnDefinition[] colDefs = new ColumnDefinition[5];
            colDefs[0] = new ColumnDefinition("externalconfignum", DataType.Integer);
            colDefs[0].Property = "_externalconfignum";
            // IsPrimary is false on every column of this table, so the definition enforces no row
            // identity.
            colDefs[0].IsPrimary = false;
            colDefs[0].IsIdentity = false;
            colDefs[0].MaxNumKey = 0;
            colDefs[1] = new ColumnDefinition("tokenvalue", DataType.Char, 64);
            colDefs[1].Property = "_tokenvalue";
            colDefs[1].IsPrimary = false;
            colDefs[1].IsIdentity = false;
            colDefs[1].MaxNumKey = 0;
            colDefs[2] = new ColumnDefinition("paramdatatype", DataType.Integer);
            colDefs[2].Property = "_paramdatatype";
            colDefs[2].IsPrimary = false;
            colDefs[2].IsIdentity = false;
            colDefs[2].MaxNumKey = 0;
            colDefs[3] = new ColumnDefinition("paramcolumnlen", DataType.Integer);
            colDefs[3].Property = "_paramcolumnlen";
            colDefs[3].IsPrimary = false;
            colDefs[3].IsIdentity = false;
            colDefs[3].MaxNumKey = 0;
            colDefs[4] = new ColumnDefinition("flags", DataType.Integer);
            colDefs[4].Property = "_flags";
            colDefs[4].IsPrimary = false;
            colDefs[4].IsIdentity = false;
            colDefs[4].MaxNumKey = 0;
            // The only index, non-unique on externalconfignum, for fetching all parameter rows
            // that share one externalconfignum.
            IndexDefinition[] idxDefs = new IndexDefinition[1];
            idxDefs[0] = new IndexDefinition("externalconfigsqlparam1", new ColumnDefinition[] {
                        colDefs[0]}, DbSpace.Compile);
            // Same db space and "dranerel" schema argument as the other tables.
            return new TableDefinition("externalconfigsqlparam", colDefs, idxDefs, DbSpace.Compile, typeof(externalconfigsqlparam), "dranerel");
        }
    }
}
