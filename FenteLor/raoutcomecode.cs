namespace FenteLor
{
    using System;
    using Meldanix.Data;

    /// <summary>
    /// Record for one row of the raoutcomecode table, a lookup pairing a numeric key with an
    /// outcome name.
    /// </summary>
    [Serializable]
    public sealed class raoutcomecode : DataObject
    {
        #region Private Fields
        private long                                       _raoutcomecodenum;
        /// <summary>
        /// The name starts at the shared default rather than null.
        /// </summary>
        private string                                     _raoutcomecodename = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private static string                              _tableName;

        /// <summary>
        /// The definition is built once and shared by all instances. Columns reads it, so
        /// initTableDef must not read Columns.
        /// </summary>
        [NonSerialized]
        private static Meldanix.Data.TableDefinition         _tableDef = initTableDef();
        #endregion

        protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
        {
            return raoutcomecode._tableDef;
        }

        #region Properties
        public  long                        raoutcomecodenum
        { 
            get { 
                    return _raoutcomecodenum;  
                } 
            set { 
                    base.setFieldIfDifferent(ref _raoutcomecodenum, value, "raoutcomecodenum"); 
                } 
        }


        public  string                      raoutcomecodename
        { 
            get { 
                    return _raoutcomecodename;  
                } 
            set { 
                    base.setFieldIfDifferent(ref _raoutcomecodename, value, "raoutcomecodename"); 
                } 
        }

        public static string TableName
        {
            get
            {
                // Racing threads all cache the same class name, so no lock is needed. The name
                // must keep matching "raoutcomecode".
                if (_tableName == null)
                    _tableName = typeof(raoutcomecode).Name;
            
                return _tableName;
            }
        }

        #endregion

        #region Protected Methods
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // Only the fields mapped here are loaded and saved.
            builder.SetMapAction((Meldanix.Data.IDataObjectMapper objectMapper) =>
            {
                objectMapper.MapColumn(ref this._raoutcomecodenum, Columns.RAOUTCOMECODENUM);
                objectMapper.MapColumn(ref this._raoutcomecodename, Columns.RAOUTCOMECODENAME);
            });
        }

        public override void SetMaxnumKey(string dataSourceName)
        {
            // Zero means unassigned. A nonzero key is kept, so calling this again does not draw a
            // second key.
            if (this.raoutcomecodenum == 0)
            {
                // Keys come from the legacy counter for outcome codes, not from a database
                // identity.
                this.raoutcomecodenum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.RAOutcomeCodeNum);
            }
        }
        #endregion

        /// <summary>
        ///     Indicates that if multiple objects are inserted at the same time, whether or not they will receive sequential 
        ///         key values based on the order in which they were inserted.  If this value is TRUE, bulk inserting operations
        ///         cannot be used.
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            get { return false; }
        }

        #region TableDef Stuff
        /// <summary>Specify the column names used to create the Columns variable, so that it can be used
        ///          to build up the table definition column.
        /// </summary>
        /// <remarks>This is very important.  The normal use of database tables is that setFieldIfDifferent is used
        /// to update values before  Insert/Update/Delete being called to save the changes.  setFieldIfDifferent 
        /// uses the DatabaseColumn within the Table Definition to record which fields need to be updated, so having
        /// it properly specified is very important.
        /// </remarks>
        public static class Columns
        {
            /// <summary>
            /// These names must match initTableDef for change tracking to work.
            /// </summary>
            public static readonly IntegerColumn RAOUTCOMECODENUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.RAOUTCOMECODENUM, _tableDef);
            public static readonly CharColumn RAOUTCOMECODENAME = DatabaseColumn.Create<CharColumn>(ColumnNames.RAOUTCOMECODENAME, _tableDef);

            public static readonly AllColumns   All = DatabaseColumn.Create(new DatabaseColumn[] {   
                RAOUTCOMECODENUM,
                RAOUTCOMECODENAME,});
        }
        
        public static class ColumnNames
        {
            public const string RAOUTCOMECODENUM = "raoutcomecodenum";
            public const string RAOUTCOMECODENAME = "raoutcomecodename";
        }

        internal static Meldanix.Data.TableDefinition initTableDef()
        {
            // ---------- ColumnDefinition ----------
            ColumnDefinition[]   result_cols = new ColumnDefinition[] {
                new ColumnDefinition("raoutcomecodenum", DataType.WIDE_INTEGER ) {Property="_raoutcomecodenum",IsPrimary=true,IsIdentity=false,MaxNumKey=455},
                new ColumnDefinition("raoutcomecodename", DataType.CHARACTER, 100){Property="_raoutcomecodename",IsPrimary=false,IsIdentity=false,MaxNumKey=0},

            };

            // ---------- IndexDefinition ----------
            IndexDefinition[] result_indexes = new IndexDefinition[] {
                new IndexDefinition("raoutcomecode1", new ColumnDefinition[] {result_cols[0]},  DbSpace.DRANEREL_FIXED_DATA_SB){IsUnique=true},
            };

            return new TableDefinition("raoutcomecode", result_cols, result_indexes, DbSpace.DRANEREL_FIXED_DATA_SB, typeof(FenteLor.raoutcomecode), "dranerel");
        }
        #endregion
    }
}
