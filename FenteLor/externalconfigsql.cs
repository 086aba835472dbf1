namespace FenteLor
{
    using System;
    using Meldanix.Data;
    using FenteLor.Common;
    
    
    /// <summary>
    /// Database object for the externalconfigsql table.
    /// </summary>
    [System.Serializable()]
    public sealed class externalconfigsql : DataObject
    {
        /// <summary>
        /// Inner class providing column references for externalconfigsql.
        /// </summary>
        public static class Columns
        {
            /// <summary>
            /// Gets a reference to the externalconfignum column. This member is read-only.
            /// </summary>
            /// <value>A <see cref="Meldanix.Data.IntegerColumn" /> reference</value>
            public static readonly IntegerColumn EXTERNALCONFIGNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.EXTERNALCONFIGNUM, _tableDef);

            /// <summary>
            /// Gets a reference to the connectstring column. This member is read-only.
            /// </summary>
            /// <value>A <see cref="Meldanix.Data.CharColumn" /> reference</value>
            public static readonly CharColumn CONNECTSTRING = DatabaseColumn.Create<CharColumn>(ColumnNames.CONNECTSTRING, _tableDef);

            /// <summary>
            /// Gets a reference to the sqlstmt column. This member is read-only.
            /// </summary>
            /// <value>A <see cref="Meldanix.Data.CharColumn" /> reference</value>
            public static readonly CharColumn SQLSTMT = DatabaseColumn.Create<CharColumn>(ColumnNames.SQLSTMT, _tableDef);

            /// <summary>
            /// Gets a reference to the flags column. This member is read-only.
            /// </summary>
            /// <value>A <see cref="Meldanix.Data.IntegerColumn" /> reference</value>
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>(ColumnNames.FLAGS, _tableDef);

            /// <summary>
            /// Gets a reference to the obblobnum column. This member is read-only.
            /// </summary>
            /// <value>A <see cref="Meldanix.Data.IntegerColumn" /> reference</value>
            public static readonly IntegerColumn OBBLOBNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.OBBLOBNUM, _tableDef);

            /// <summary>
            /// Gets a reference to the initvectordata column. This member is read-only.
            /// </summary>
            /// <value>A <see cref="Meldanix.Data.CharColumn" /> reference</value>
            public static readonly CharColumn INITVECTORDATA = DatabaseColumn.Create<CharColumn>(ColumnNames.INITVECTORDATA, _tableDef);

            /// <summary>
            /// Gets a reference to the cryptotype column. This member is read-only.
            /// </summary>
            /// <value>A <see cref="Meldanix.Data.IntegerColumn" /> reference</value>
            public static readonly IntegerColumn CRYPTOTYPE = DatabaseColumn.Create<IntegerColumn>(ColumnNames.CRYPTOTYPE, _tableDef);

            /// <summary>
            /// Gets a list containing references to the columns in this table. This member is read-only.
            /// </summary>
            /// <value>A <see cref="Meldanix.Data.AllColumns" /> reference</value>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {
                        EXTERNALCONFIGNUM,
                        CONNECTSTRING,
                        SQLSTMT,
                        FLAGS,
                        OBBLOBNUM,
                        INITVECTORDATA,
                        CRYPTOTYPE});
        }
        
        /// <summary>
        /// Inner class providing names of columns in externalconfigsql.
        /// </summary>
        public static class ColumnNames
        {
            /// <summary>
            /// The name of the externalconfignum column.
            /// </summary>
            public const string EXTERNALCONFIGNUM = "externalconfignum";

            /// <summary>
            /// The name of the connectstring column.
            /// </summary>
            public const string CONNECTSTRING = "connectstring";

            /// <summary>
            /// The name of the sqlstmt column.
            /// </summary>
            public const string SQLSTMT = "sqlstmt";

            /// <summary>
            /// The name of the flags column.
            /// </summary>
            public const string FLAGS = "flags";

            /// <summary>
            /// The name of the obblobnum column.
            /// </summary>
            public const string OBBLOBNUM = "obblobnum";

            /// <summary>
            /// The name of the initvectordata column.
            /// </summary>
            public const string INITVECTORDATA = "initvectordata";

            /// <summary>
            /// The name of the cryptotype column.
            /// </summary>
            public const string CRYPTOTYPE = "cryptotype";
        }
        

        #region Private variables and internal TableDefinition
        /// <summary>
        /// Primary key, but this class never generates it. SetMaxnumKey below is empty and column 0
        /// has MaxNumKey 0, so the caller must set externalconfignum before adding a record.
        /// </summary>
        private long _externalconfignum;
        
        /// <summary>
        /// connectstring, sqlstmt and initvectordata all start at the shared default string rather
        /// than null, so a new record has a defined value in each text column.
        /// </summary>
        private string _connectstring = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        
        private string _sqlstmt = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        
        private long _flags;
        
        /// <summary>
        /// obblobnum holds a number that matches the primary key column of externalconfigsqldata.
        /// No relation between the two tables is declared in this definition.
        /// </summary>
        private long _obblobnum;
        
        /// <summary>
        /// initvectordata and cryptotype are mapped as plain columns. This class does not transform
        /// their values.
        /// </summary>
        private string _initvectordata = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        
        private long _cryptotype;
        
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
                // The key setter goes through setFieldIfDifferent like every other column. Nothing
                // here stops the key from changing after the record has been added.
                this.setFieldIfDifferent(ref this._externalconfignum, value, ColumnNames.EXTERNALCONFIGNUM);
            }
        }
        
        /// <summary>
        /// Gets and sets the connectstring property.
        /// </summary>
        /// <value>A string value.</value>
        public string connectstring
        {
            get
            {
                return this._connectstring;
            }
            set
            {
                // The column is declared Char(512). Nothing in this setter checks length, so any
                // limit is applied at the data layer or by the database.
                this.setFieldIfDifferent(ref this._connectstring, value, ColumnNames.CONNECTSTRING);
            }
        }
        
        /// <summary>
        /// Gets and sets the sqlstmt property.
        /// </summary>
        /// <value>A string value.</value>
        public string sqlstmt
        {
            get
            {
                return this._sqlstmt;
            }
            set
            {
                // The column is declared Char(255). This setter does not check length.
                this.setFieldIfDifferent(ref this._sqlstmt, value, ColumnNames.SQLSTMT);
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
                this.setFieldIfDifferent(ref this._obblobnum, value, ColumnNames.OBBLOBNUM);
            }
        }
        
        /// <summary>
        /// Gets and sets the initvectordata property.
        /// </summary>
        /// <value>A string value.</value>
        public string initvectordata
        {
            get
            {
                return this._initvectordata;
            }
            set
            {
                this.setFieldIfDifferent(ref this._initvectordata, value, ColumnNames.INITVECTORDATA);
            }
        }
        
        /// <summary>
        /// Gets and sets the cryptotype property.
        /// </summary>
        /// <value>A long value.</value>
        public long cryptotype
        {
            get
            {
                return this._cryptotype;
            }
            set
            {
                this.setFieldIfDifferent(ref this._cryptotype, value, ColumnNames.CRYPTOTYPE);
            }
        }
        
        /// <summary>
        /// Gets the table name specified in code.  <seealso cref="CodeGenTableNameAttribute" />
        /// </summary>
        public static string TableName
        {
            get
            {
                // Lazy, lock-free initialization. Concurrent first calls store the same type-name
                // string.
                if ((_tableName == null))
                {
                    _tableName = "" + typeof(externalconfigsql).Name;
                }
                return _tableName;
            }
        }
        #endregion
        
        #region Database mapping methods
        protected override void InitializeColumns(Meldanix.Data.DatabaseColumnBuilder builder)
        {
            // Maps all seven backing fields by ref, in the column order of initTableDef. Adding a
            // column means updating this list, Columns.All, ColumnNames and initTableDef together.
            builder.SetMapAction((Meldanix.Data.IDataObjectMapper objectMapper) =>
            {
                objectMapper.MapColumn(ref this._externalconfignum, Columns.EXTERNALCONFIGNUM);
                objectMapper.MapColumn(ref this._connectstring, Columns.CONNECTSTRING);
                objectMapper.MapColumn(ref this._sqlstmt, Columns.SQLSTMT);
                objectMapper.MapColumn(ref this._flags, Columns.FLAGS);
                objectMapper.MapColumn(ref this._obblobnum, Columns.OBBLOBNUM);
                objectMapper.MapColumn(ref this._initvectordata, Columns.INITVECTORDATA);
                objectMapper.MapColumn(ref this._cryptotype, Columns.CRYPTOTYPE);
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
                // Reports standard key generation even though SetMaxnumKey does nothing here. With
                // no generated key, the key value comes from whoever builds the record.
                return false;
            }
        }
        
        internal static TableDefinition initTableDef()
        {
            ColumnDefinition[] colDefs = new ColumnDefinition[7];
            colDefs[0] = new ColumnDefinition("externalconfignum", DataType.Integer);
            colDefs[0].Property = "_externalconfignum";
            colDefs[0].IsPrimary = true;
            colDefs[0].IsIdentity = false;
            // MaxNumKey 0 on the primary column, unlike externalconfig and externalconfigex, which
            // use the generator.
            colDefs[0].MaxNumKey = 0;
            // The three text columns here are fixed Char types: 512 for connectstring and 255 for
            // sqlstmt and initvectordata. They are not Varchar.
            colDefs[1] = new ColumnDefinition("connectstring", DataType.Char, 512);
            colDefs[1].Property = "_connectstring";
            colDefs[1].IsPrimary = false;
            colDefs[1].IsIdentity = false;
            colDefs[1].MaxNumKey = 0;
            colDefs[2] = new ColumnDefinition("sqlstmt", DataType.Char, 255);
            colDefs[2].Property = "_sqlstmt";
            colDefs[2].IsPrimary = false;
            colDefs[2].IsIdentity = false;
            colDefs[2].MaxNumKey = 0;
            colDefs[3] = new ColumnDefinition("flags", DataType.Integer);
            colDefs[3].Property = "_flags";
            colDefs[3].IsPrimary = false;
            colDefs[3].IsIdentity = false;
            colDefs[3].MaxNumKey = 0;
            colDefs[4] = new ColumnDefinition("obblobnum", DataType.Integer);
            colDefs[4].Property = "_obblobnum";
            colDefs[4].IsPrimary = false;
            colDefs[4].IsIdentity = false;
            colDefs[4].MaxNumKey = 0;
            colDefs[5] = new ColumnDefinition("initvectordata", DataType.Char, 255);
            colDefs[5].Property = "_initvectordata";
            colDefs[5].IsPrimary = false;
            colDefs[5].IsIdentity = false;
            colDefs[5].MaxNumKey = 0;
            colDefs[6] = new ColumnDefinition("cryptotype", DataType.Integer);
            colDefs[6].Property = "_cryptotype";
            colDefs[6].IsPrimary = false;
            colDefs[6].IsIdentity = false;
            colDefs[6].MaxNumKey = 0;
            // No index definitions at all, including none on the primary key. Any index must come
            // from elsewhere.
            IndexDefinition[] idxDefs = new IndexDefinition[0];
            // Same db space and "dranerel" schema argument as the other tables.
            return new TableDefinition("externalconfigsql", colDefs, idxDefs, DbSpace.Compile, typeof(externalconfigsql), "dranerel");
        }
    }
}
