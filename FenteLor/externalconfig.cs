namespace FenteLor
{
    using System;
    using Meldanix.Data;
    using FenteLor.Common;
    
    
    /// <summary>
    /// Database object for the externalconfig table.
    /// </summary>
    [System.Serializable()]
    public sealed class externalconfig : DataObject
    {
        /// <summary>
        /// Inner class providing column references for externalconfig.
        /// </summary>
        public static class Columns
        {
            /// <summary>
            /// Gets a reference to the externalconfignum column. This member is read-only.
            /// </summary>
            /// <value>A <see cref="Meldanix.Data.IntegerColumn" /> reference</value>
            public static readonly IntegerColumn EXTERNALCONFIGNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.EXTERNALCONFIGNUM, _tableDef);

            /// <summary>
            /// Gets a reference to the configtype column. This member is read-only.
            /// </summary>
            /// <value>A <see cref="Meldanix.Data.IntegerColumn" /> reference</value>
            public static readonly IntegerColumn CONFIGTYPE = DatabaseColumn.Create<IntegerColumn>(ColumnNames.CONFIGTYPE, _tableDef);

            /// <summary>
            /// Gets a reference to the configxml column. This member is read-only.
            /// </summary>
            /// <value>A <see cref="Meldanix.Data.VarcharColumn" /> reference</value>
            public static readonly VarcharColumn CONFIGXML = DatabaseColumn.Create<VarcharColumn>(ColumnNames.CONFIGXML, _tableDef);

            /// <summary>
            /// Gets a reference to the seqnum column. This member is read-only.
            /// </summary>
            /// <value>A <see cref="Meldanix.Data.IntegerColumn" /> reference</value>
            public static readonly IntegerColumn SEQNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.SEQNUM, _tableDef);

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
                        CONFIGTYPE,
                        CONFIGXML,
                        SEQNUM,
                        FLAGS});
        }
        
        /// <summary>
        /// Inner class providing names of columns in externalconfig.
        /// </summary>
        public static class ColumnNames
        {
            /// <summary>
            /// The name of the externalconfignum column.
            /// </summary>
            public const string EXTERNALCONFIGNUM = "externalconfignum";

            /// <summary>
            /// The name of the configtype column.
            /// </summary>
            public const string CONFIGTYPE = "configtype";

            /// <summary>
            /// The name of the configxml column.
            /// </summary>
            public const string CONFIGXML = "configxml";

            /// <summary>
            /// The name of the seqnum column.
            /// </summary>
            public const string SEQNUM = "seqnum";

            /// <summary>
            /// The name of the flags column.
            /// </summary>
            public const string FLAGS = "flags";
        }
        

        #region Private variables and internal TableDefinition
        /// <summary>
        /// Primary key for this table. It stays 0 until SetMaxnumKey runs, and 0 is the value that
        /// makes SetMaxnumKey generate a new key.
        /// </summary>
        private long _externalconfignum;
        
        /// <summary>
        /// configtype is the second column of index externalconfig1, which leads with
        /// externalconfignum.
        /// </summary>
        private long _configtype;
        
        /// <summary>
        /// Starts at the shared default string from Schema.Common, not null. A record built in code
        /// but never loaded still has a defined configxml value to map.
        /// </summary>
        private string _configxml = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        
        private long _seqnum;
        
        /// <summary>
        /// Stored as an integer column and held here as a long, like every other integer column in
        /// this file.
        /// </summary>
        private long _flags;
        
        private static string _tableName;
        
        /// <summary>
        /// The definition is built once per type by the static initializer. The nested Columns
        /// class reads it, so the Columns fields depend on this field being initialized first.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();
        #endregion
        
        #region External Data Object Methods
        /// <summary>
        /// Hands the base class the single shared definition built by initTableDef. Every instance
        /// of this type reports the same table layout.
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
                // Every setter passes the column name with the value. The base helper can then tie
                // a change to the column it came from, and an equal value goes through the same
                // call.
                this.setFieldIfDifferent(ref this._externalconfignum, value, ColumnNames.EXTERNALCONFIGNUM);
            }
        }
        
        /// <summary>
        /// Gets and sets the configtype property.
        /// </summary>
        /// <value>A long value.</value>
        public long configtype
        {
            get
            {
                return this._configtype;
            }
            set
            {
                this.setFieldIfDifferent(ref this._configtype, value, ColumnNames.CONFIGTYPE);
            }
        }
        
        /// <summary>
        /// Gets and sets the configxml property.
        /// </summary>
        /// <value>A string value.</value>
        public string configxml
        {
            get
            {
                return this._configxml;
            }
            set
            {
                this.setFieldIfDifferent(ref this._configxml, value, ColumnNames.CONFIGXML);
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
                // Lazy initialization with no lock. Two threads arriving here first can both
                // assign the field, but they write the same string, so the result does not change.
                if ((_tableName == null))
                {
                    // The name comes from the CLR type name, so renaming the class renames what
                    // TableName returns. The table name passed to TableDefinition in initTableDef
                    // is a separate literal and is not affected.
                    _tableName = "" + typeof(externalconfig).Name;
                }
                return _tableName;
            }
        }
        #endregion
        
        #region Database mapping methods
        /// <summary>
        /// The mapper receives each backing field by ref, so reads and writes go straight into the
        /// fields and skip the property setters. The five calls cover the same columns, in the same
        /// order, as Columns.All and initTableDef.
        /// </summary>
        protected override void InitializeColumns(Meldanix.Data.DatabaseColumnBuilder builder)
        {
            builder.SetMapAction((Meldanix.Data.IDataObjectMapper objectMapper) =>
            {
                objectMapper.MapColumn(ref this._externalconfignum, Columns.EXTERNALCONFIGNUM);
                objectMapper.MapColumn(ref this._configtype, Columns.CONFIGTYPE);
                objectMapper.MapColumn(ref this._configxml, Columns.CONFIGXML);
                objectMapper.MapColumn(ref this._seqnum, Columns.SEQNUM);
                objectMapper.MapColumn(ref this._flags, Columns.FLAGS);
            });
        }
        
        /// <summary>
        /// Set the key when Adding the object
        /// </summary>
        /// <param name='dataSourceName'>The datasoure which this respository is connected to</param>
        public override void SetMaxnumKey(string dataSourceName)
        {
            // Not allowed to have null primary key
            if (externalconfignum == 0L)
            {
                // Only a record whose key is still 0 gets a generated key. A caller that has
                // already set externalconfignum keeps its value, so calling this twice does not
                // replace the key.
                // Assigns through the property, not the field, so the new key goes through
                // setFieldIfDifferent like any other change.
                this.externalconfignum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.ExternalConfigNum);
            }
        }
        #endregion
        
        /// <summary>
        /// Gets a value indicating if the table uses the standard maxnum key generation method
        /// </summary>
        public override System.Boolean UseNonStandardKeyGeneration
        {
            get
            {
                // false means key generation follows the standard path through SetMaxnumKey and
                // the MaxNumKey value on the primary column.
                return false;
            }
        }
        
        /// <summary>
        /// The column order here (0 to 4) must match the order of Columns.All and of the map
        /// action. Index definitions refer to columns by array position.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            ColumnDefinition[] colDefs = new ColumnDefinition[5];
            colDefs[0] = new ColumnDefinition("externalconfignum", DataType.Integer);
            colDefs[0].Property = "_externalconfignum";
            colDefs[0].IsPrimary = true;
            colDefs[0].IsIdentity = false;
            // A non-zero MaxNumKey is set only on the primary key column. Every other column uses
            // 0.
            colDefs[0].MaxNumKey = 808;
            colDefs[1] = new ColumnDefinition("configtype", DataType.Integer);
            colDefs[1].Property = "_configtype";
            colDefs[1].IsPrimary = false;
            colDefs[1].IsIdentity = false;
            colDefs[1].MaxNumKey = 0;
            // configxml is the only variable-length column here, with a declared length of 64000.
            // Every other column is an integer.
            colDefs[2] = new ColumnDefinition("configxml", DataType.Varchar, 64000);
            colDefs[2].Property = "_configxml";
            colDefs[2].IsPrimary = false;
            colDefs[2].IsIdentity = false;
            colDefs[2].MaxNumKey = 0;
            colDefs[3] = new ColumnDefinition("seqnum", DataType.Integer);
            colDefs[3].Property = "_seqnum";
            colDefs[3].IsPrimary = false;
            colDefs[3].IsIdentity = false;
            colDefs[3].MaxNumKey = 0;
            colDefs[4] = new ColumnDefinition("flags", DataType.Integer);
            colDefs[4].Property = "_flags";
            colDefs[4].IsPrimary = false;
            colDefs[4].IsIdentity = false;
            colDefs[4].MaxNumKey = 0;
            IndexDefinition[] idxDefs = new IndexDefinition[2];
            // This composite index leads with the primary key, so any lookup by externalconfignum
            // alone can also use it.
            idxDefs[0] = new IndexDefinition("externalconfig1", new ColumnDefinition[] {
                        colDefs[0],
                        colDefs[1]}, DbSpace.Compile);
            // This is the only unique index, and it covers the primary key by itself. It is what
            // enforces one row per externalconfignum at the index level.
            idxDefs[1] = new IndexDefinition("externalconfig2", new ColumnDefinition[] {
                        colDefs[0]}, DbSpace.Compile);
            idxDefs[1].IsUnique = true;
            // The table is created in the Compile db space and tagged with the "dranerel" schema
            // argument, the same as its indexes and every other table in this set.
            return new TableDefinition("externalconfig", colDefs, idxDefs, DbSpace.Compile, typeof(externalconfig), "dranerel");
        }
    }
}
