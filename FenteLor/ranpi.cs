/*
 * Maps rows of the ranpi table onto objects holding a numeric key and four text fields: npinumber,
 * npiname, hicid and facilitytaxid. The static TableDefinition from initTableDef is shared by
 * every instance and by the nested Columns objects. Setters pass each change to
 * setFieldIfDifferent under its column name, and InitializeColumns binds the same fields by
 * reference for reading and writing. SetMaxnumKey assigns the key from the legacy generator only
 * when it is zero, so that step has to run before an insert that depends on a generated key.
 */
namespace FenteLor
{
    using System;
    using Meldanix.Data;

    [Serializable]
    public sealed class ranpi : DataObject
    {
        #region Private Fields
        /// <summary>
        /// Zero stands for unassigned; SetMaxnumKey replaces only zero.
        /// </summary>
        private long                                       _ranpinum;
        /// <summary>
        /// Text fields start at the shared default string, not null. Their declared widths in
        /// initTableDef are 10 for npinumber, 255 for npiname, 15 for hicid and 50 for
        /// facilitytaxid.
        /// </summary>
        private string                                     _npinumber = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private string                                     _npiname = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private string                                     _hicid = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private string                                     _facilitytaxid = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private static string                              _tableName;

        /// <summary>
        /// Created once by initTableDef and returned by GetTableDefinition for every instance.
        /// </summary>
        [NonSerialized]
        private static Meldanix.Data.TableDefinition         _tableDef = initTableDef();
        #endregion

        protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
        {
            return ranpi._tableDef;
        }

        #region Properties
        public  long                        ranpinum
        { 
            get { 
                    return _ranpinum;  
                } 
            set { 
                    base.setFieldIfDifferent(ref _ranpinum, value, "ranpinum"); 
                } 
        }


        public  string                      npinumber
        { 
            get { 
                    return _npinumber;  
                } 
            set { 
                    // The column-name argument must match ColumnNames.NPINUMBER and the
                    // ColumnDefinition name; the other setters follow the same rule.
                    base.setFieldIfDifferent(ref _npinumber, value, "npinumber"); 
                } 
        }


        public  string                      npiname
        { 
            get { 
                    return _npiname;  
                } 
            set { 
                    base.setFieldIfDifferent(ref _npiname, value, "npiname"); 
                } 
        }


        public  string                      hicid
        { 
            get { 
                    return _hicid;  
                } 
            set { 
                    base.setFieldIfDifferent(ref _hicid, value, "hicid"); 
                } 
        }


        public  string                      facilitytaxid
        { 
            get { 
                    return _facilitytaxid;  
                } 
            set { 
                    base.setFieldIfDifferent(ref _facilitytaxid, value, "facilitytaxid"); 
                } 
        }

        public static string TableName
        {
            get
            {
                // Computed lazily from the class name, giving "ranpi", the same string
                // initTableDef passes as the table name.
                if (_tableName == null)
                    _tableName = typeof(ranpi).Name;
            
                return _tableName;
            }
        }

        #endregion

        #region Protected Methods
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // Each MapColumn call pairs a backing field of this instance with its column, in the
            // order used by Columns.All and initTableDef.
            builder.SetMapAction((Meldanix.Data.IDataObjectMapper objectMapper) =>
            {
                objectMapper.MapColumn(ref this._ranpinum, Columns.RANPINUM);
                objectMapper.MapColumn(ref this._npinumber, Columns.NPINUMBER);
                objectMapper.MapColumn(ref this._npiname, Columns.NPINAME);
                objectMapper.MapColumn(ref this._hicid, Columns.HICID);
                objectMapper.MapColumn(ref this._facilitytaxid, Columns.FACILITYTAXID);
            });
        }

        /// <summary>
        /// Example: a new ranpi with ranpinum 0 gets GenerateLegacyKey(dataSourceName,
        /// LegacyKeys.RanPiNum), stored through the setter so the change is reported; an existing
        /// key is kept.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
            if (this.ranpinum == 0)
            {
                this.ranpinum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.RanPiNum);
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
            // Always false, so bulk inserts stay available for this type.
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
            /// The first read of _tableDef triggers the outer type's static initialization, so
            /// these columns bind to a definition that already exists. Key columns use
            /// IntegerColumn for WIDE_INTEGER, and text columns use CharColumn for CHARACTER.
            /// </summary>
            public static readonly IntegerColumn RANPINUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.RANPINUM, _tableDef);
            public static readonly CharColumn NPINUMBER = DatabaseColumn.Create<CharColumn>(ColumnNames.NPINUMBER, _tableDef);
            public static readonly CharColumn NPINAME = DatabaseColumn.Create<CharColumn>(ColumnNames.NPINAME, _tableDef);
            public static readonly CharColumn HICID = DatabaseColumn.Create<CharColumn>(ColumnNames.HICID, _tableDef);
            public static readonly CharColumn FACILITYTAXID = DatabaseColumn.Create<CharColumn>(ColumnNames.FACILITYTAXID, _tableDef);

            /// <summary>
            /// Covers all five columns in definition order; a new column must also be added to the
            /// mapper, to ColumnNames and to initTableDef.
            /// </summary>
            public static readonly AllColumns   All = DatabaseColumn.Create(new DatabaseColumn[] {   
                RANPINUM,
                NPINUMBER,
                NPINAME,
                HICID,
                FACILITYTAXID,});
        }
        
        public static class ColumnNames
        {
            public const string RANPINUM = "ranpinum";
            public const string NPINUMBER = "npinumber";
            public const string NPINAME = "npiname";
            public const string HICID = "hicid";
            public const string FACILITYTAXID = "facilitytaxid";
        }

        /// <summary>
        /// Only ranpinum is primary and carries a nonzero MaxNumKey; each Property string names the
        /// backing field it maps to.
        /// </summary>
        internal static Meldanix.Data.TableDefinition initTableDef()
        {
            // ---------- ColumnDefinition ----------
            ColumnDefinition[]   result_cols = new ColumnDefinition[] {
                new ColumnDefinition("ranpinum", DataType.WIDE_INTEGER ) {Property="_ranpinum",IsPrimary=true,IsIdentity=false,MaxNumKey=509},
                new ColumnDefinition("npinumber", DataType.CHARACTER, 10){Property="_npinumber",IsPrimary=false,IsIdentity=false,MaxNumKey=0},
                new ColumnDefinition("npiname", DataType.CHARACTER, 255){Property="_npiname",IsPrimary=false,IsIdentity=false,MaxNumKey=0},
                new ColumnDefinition("hicid", DataType.CHARACTER, 15){Property="_hicid",IsPrimary=false,IsIdentity=false,MaxNumKey=0},
                new ColumnDefinition("facilitytaxid", DataType.CHARACTER, 50){Property="_facilitytaxid",IsPrimary=false,IsIdentity=false,MaxNumKey=0},

            };

            // ---------- IndexDefinition ----------
            IndexDefinition[] result_indexes = new IndexDefinition[] {
                new IndexDefinition("ranpi1", new ColumnDefinition[] {result_cols[0]},  DbSpace.DRANEREL_FIXED_DATA_SB){IsUnique=true},
                new IndexDefinition("ranpi2", new ColumnDefinition[] {result_cols[1]},  DbSpace.DRANEREL_FIXED_DATA_SB),
            };

            // ranpi1 is unique on result_cols[0] (ranpinum), and ranpi2 covers result_cols[1]
            // (npinumber) without uniqueness, so duplicate npinumber values are allowed. Because
            // indexes refer to array positions, reordering result_cols changes what they cover.
            // All use DbSpace.DRANEREL_FIXED_DATA_SB.
            return new TableDefinition("ranpi", result_cols, result_indexes, DbSpace.DRANEREL_FIXED_DATA_SB, typeof(FenteLor.ranpi), "dranerel");
        }
        #endregion
    }
}
