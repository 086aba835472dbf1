namespace FenteLor
{
    using System;
    using Meldanix.Data;
    using FenteLor.Common;
    
    
    /// <summary>
    /// Database object for the externalconfigex table.
    /// </summary>
    [System.Serializable()]
    public sealed class externalconfigex : DataObject
    {
        /// <summary>
        /// Inner class providing column references for externalconfigex.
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
                        FLAGS});
        }
        
        /// <summary>
        /// Inner class providing names of columns in externalconfigex.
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
            /// The name of the flags column.
            /// </summary>
            public const string FLAGS = "flags";
        }
        

        #region Private variables and internal TableDefinition
        /// <summary>
        /// Primary key for this table. It uses the same column name, and the same
        /// LegacyKeys.ExternalConfigNum generator, as the externalconfig table.
        /// </summary>
        private long _externalconfignum;
        
        private long _configtype;
        
        /// <summary>
        /// This table has no configxml or seqnum columns. It holds only the key, configtype and
        /// flags.
        /// </summary>
        private long _flags;
        
        private static string _tableName;
        
        /// <summary>
        /// Built once by the static initializer. The nested Columns class reads this field when its
        /// own static fields are created.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();
        #endregion
        
        #region External Data Object Methods
        /// <summary>
        /// Every instance returns the same shared definition.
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
                // Setters pass the column name to the base helper together with the value.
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
                // Lazy, lock-free initialization. A race on the first read can only store the same
                // type-name string twice.
                if ((_tableName == null))
                {
                    _tableName = "" + typeof(externalconfigex).Name;
                }
                return _tableName;
            }
        }
        #endregion
        
        #region Database mapping methods
        protected override void InitializeColumns(Meldanix.Data.DatabaseColumnBuilder builder)
        {
            // Backing fields are mapped by ref, so loading a row skips the property setters. The
            // list must stay aligned with Columns.All and initTableDef.
            builder.SetMapAction((Meldanix.Data.IDataObjectMapper objectMapper) =>
            {
                objectMapper.MapColumn(ref this._externalconfignum, Columns.EXTERNALCONFIGNUM);
                objectMapper.MapColumn(ref this._configtype, Columns.CONFIGTYPE);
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
                // Draws from the same LegacyKeys.ExternalConfigNum sequence as externalconfig.
                // Only reached when the key is still 0. A key the caller set beforehand is never
                // replaced.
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
                // Standard key generation, using SetMaxnumKey above together with MaxNumKey on
                // column 0.
                return false;
            }
        }
        
        internal static TableDefinition initTableDef()
        {
            ColumnDefinition[] colDefs = new ColumnDefinition[3];
            colDefs[0] = new ColumnDefinition("externalconfignum", DataType.Integer);
            colDefs[0].Property = "_externalconfignum";
            colDefs[0].IsPrimary = true;
            colDefs[0].IsIdentity = false;
            // Same MaxNumKey value as externalconfig's primary column.
            colDefs[0].MaxNumKey = 808;
            colDefs[1] = new ColumnDefinition("configtype", DataType.Integer);
            colDefs[1].Property = "_configtype";
            colDefs[1].IsPrimary = false;
            colDefs[1].IsIdentity = false;
            colDefs[1].MaxNumKey = 0;
            colDefs[2] = new ColumnDefinition("flags", DataType.Integer);
            colDefs[2].Property = "_flags";
            colDefs[2].IsPrimary = false;
            colDefs[2].IsIdentity = false;
            colDefs[2].MaxNumKey = 0;
            // A single index, unique on the primary key, and no index on configtype.
            IndexDefinition[] idxDefs = new IndexDefinition[1];
            idxDefs[0] = new IndexDefinition("externalconfigex1", new ColumnDefinition[] {
                        colDefs[0]}, DbSpace.Compile);
            idxDefs[0].IsUnique = true;
            // Same db space and "dranerel" schema argument as the other tables here.
            return new TableDefinition("externalconfigex", colDefs, idxDefs, DbSpace.Compile, typeof(externalconfigex), "dranerel");
        }
    }
}
