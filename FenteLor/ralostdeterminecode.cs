namespace FenteLor
{
    using System;
    using Meldanix.Data;

    /// <summary>
    /// Record for one row of the ralostdeterminecode table. Each lost-determination text is tied to
    /// a final end reason by its numeric value only; this class checks no link to another table.
    /// </summary>
    [Serializable]
    public sealed class ralostdeterminecode : DataObject
    {
        #region Private Fields
        private long                                       _ralostdetcodenum;
        /// <summary>
        /// The string starts at the shared default rather than null, so a new record can be read or
        /// mapped before the text is set.
        /// </summary>
        private string                                     _lostdetermination = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private long                                       _rafinalendreason;
        private static string                              _tableName;

        /// <summary>
        /// The table definition is built once, when the type is first used, and every instance
        /// shares it. The Columns class below reads this field, so initTableDef must never read
        /// Columns or it would see a null definition.
        /// </summary>
        [NonSerialized]
        private static Meldanix.Data.TableDefinition         _tableDef = initTableDef();
        #endregion

        protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
        {
            return ralostdeterminecode._tableDef;
        }

        #region Properties
        public  long                        ralostdetcodenum
        { 
            get { 
                    return _ralostdetcodenum;  
                } 
            set { 
                    // setFieldIfDifferent flags the column as changed only when the value really
                    // differs, so writing the same key again causes no update.
                    base.setFieldIfDifferent(ref _ralostdetcodenum, value, "ralostdetcodenum"); 
                } 
        }


        public  string                      lostdetermination
        { 
            get { 
                    return _lostdetermination;  
                } 
            set { 
                    base.setFieldIfDifferent(ref _lostdetermination, value, "lostdetermination"); 
                } 
        }


        /// <summary>
        /// Int64 and long are the same type, so this column maps to a wide integer just like the
        /// key.
        /// </summary>
        public  Int64                       rafinalendreason
        { 
            get { 
                    return _rafinalendreason;  
                } 
            set { 
                    base.setFieldIfDifferent(ref _rafinalendreason, value, "rafinalendreason"); 
                } 
        }

        public static string TableName
        {
            get
            {
                // Lazy caching is harmless if two threads race here, because both store the same
                // class name. The name matches the table name passed in initTableDef only because
                // the class is named after the table; renaming one breaks TableName.
                if (_tableName == null)
                    _tableName = typeof(ralostdeterminecode).Name;
            
                return _tableName;
            }
        }

        #endregion

        #region Protected Methods
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // Each field is mapped by reference to its column, so a field left out here is never
            // loaded or saved, even though its property still works in memory.
            builder.SetMapAction((Meldanix.Data.IDataObjectMapper objectMapper) =>
            {
                objectMapper.MapColumn(ref this._ralostdetcodenum, Columns.RALOSTDETCODENUM);
                objectMapper.MapColumn(ref this._lostdetermination, Columns.LOSTDETERMINATION);
                objectMapper.MapColumn(ref this._rafinalendreason, Columns.RAFINALENDREASON);
            });
        }

        public override void SetMaxnumKey(string dataSourceName)
        {
            // Zero means no key has been assigned yet. A record that already has a key, loaded or
            // set by hand, keeps it, so calling this twice draws only one key.
            if (this.ralostdetcodenum == 0)
            {
                // Keys come from the legacy counter for this table rather than a database
                // identity, which is why IsIdentity is false below.
                this.ralostdetcodenum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.RALostDetCodeNum);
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
            /// These columns are created against _tableDef by name, so each name must match a
            /// ColumnDefinition in initTableDef exactly, or the change tracking described above
            /// cannot find its column.
            /// </summary>
            public static readonly IntegerColumn RALOSTDETCODENUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.RALOSTDETCODENUM, _tableDef);
            public static readonly CharColumn LOSTDETERMINATION = DatabaseColumn.Create<CharColumn>(ColumnNames.LOSTDETERMINATION, _tableDef);
            public static readonly IntegerColumn RAFINALENDREASON = DatabaseColumn.Create<IntegerColumn>(ColumnNames.RAFINALENDREASON, _tableDef);

            public static readonly AllColumns   All = DatabaseColumn.Create(new DatabaseColumn[] {   
                RALOSTDETCODENUM,
                LOSTDETERMINATION,
                RAFINALENDREASON,});
        }
        
        public static class ColumnNames
        {
            public const string RALOSTDETCODENUM = "ralostdetcodenum";
            public const string LOSTDETERMINATION = "lostdetermination";
            public const string RAFINALENDREASON = "rafinalendreason";
        }

        internal static Meldanix.Data.TableDefinition initTableDef()
        {
            // ---------- ColumnDefinition ----------
            ColumnDefinition[]   result_cols = new ColumnDefinition[] {
                new ColumnDefinition("ralostdetcodenum", DataType.WIDE_INTEGER ) {Property="_ralostdetcodenum",IsPrimary=true,IsIdentity=false,MaxNumKey=448},
                new ColumnDefinition("lostdetermination", DataType.CHARACTER, 100){Property="_lostdetermination",IsPrimary=false,IsIdentity=false,MaxNumKey=0},
                new ColumnDefinition("rafinalendreason", DataType.WIDE_INTEGER){Property="_rafinalendreason",IsPrimary=false,IsIdentity=false,MaxNumKey=0},

            };

            // ---------- IndexDefinition ----------
            IndexDefinition[] result_indexes = new IndexDefinition[] {
                new IndexDefinition("ralostdeterminecode1", new ColumnDefinition[] {result_cols[0]},  DbSpace.DRANEREL_FIXED_DATA_SB){IsUnique=true},
            };

            // The table and its index are both placed in the same DbSpace, so moving one without
            // the other splits their storage.
            return new TableDefinition("ralostdeterminecode", result_cols, result_indexes, DbSpace.DRANEREL_FIXED_DATA_SB, typeof(FenteLor.ralostdeterminecode), "dranerel");
        }
        #endregion
    }
}
