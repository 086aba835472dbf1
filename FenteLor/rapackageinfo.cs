/*
 * Maps rows of the rapackageinfo table onto objects holding a numeric key, a description, a
 * tracking number and four further numeric references: racarriernum, racontactnum, lettertype and
 * letterid. initTableDef builds one static TableDefinition, and both GetTableDefinition and the
 * nested Columns objects rely on it. Each property setter reports changes through
 * setFieldIfDifferent with its column name. InitializeColumns registers a mapper that binds all
 * seven backing fields by reference. SetMaxnumKey fills the primary key from the legacy key
 * generator only while it is zero. Only the key column is indexed.
 */
namespace FenteLor
{
    using System;
    using Meldanix.Data;

    [Serializable]
    public sealed class rapackageinfo : DataObject
    {
        #region Private Fields
        /// <summary>
        /// Zero marks an unassigned key; SetMaxnumKey overwrites only that value.
        /// </summary>
        private long                                       _rapackageinfonum;
        /// <summary>
        /// Text fields start at the shared default string rather than null; initTableDef declares
        /// radescription as CHARACTER 250 and trackingnumber as CHARACTER 100.
        /// </summary>
        private string                                     _radescription = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private string                                     _trackingnumber = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        /// <summary>
        /// The four numeric references default to 0 and are stored as WIDE_INTEGER columns with no
        /// index of their own in this definition.
        /// </summary>
        private long                                       _racarriernum;
        private long                                       _racontactnum;
        private long                                       _lettertype;
        private long                                       _letterid;
        private static string                              _tableName;

        /// <summary>
        /// Shared by every instance, and built once by initTableDef when the type's statics
        /// initialize.
        /// </summary>
        [NonSerialized]
        private static Meldanix.Data.TableDefinition         _tableDef = initTableDef();
        #endregion

        protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
        {
            return rapackageinfo._tableDef;
        }

        #region Properties
        public  long                        rapackageinfonum
        { 
            get { 
                    return _rapackageinfonum;  
                } 
            set { 
                    // The literal "rapackageinfonum" must stay identical to
                    // ColumnNames.RAPACKAGEINFONUM and the ColumnDefinition name; each setter
                    // below follows the same rule.
                    base.setFieldIfDifferent(ref _rapackageinfonum, value, "rapackageinfonum"); 
                } 
        }


        public  string                      radescription
        { 
            get { 
                    return _radescription;  
                } 
            set { 
                    base.setFieldIfDifferent(ref _radescription, value, "radescription"); 
                } 
        }


        public  string                      trackingnumber
        { 
            get { 
                    return _trackingnumber;  
                } 
            set { 
                    base.setFieldIfDifferent(ref _trackingnumber, value, "trackingnumber"); 
                } 
        }


        /// <summary>
        /// Int64 is the same type as the long backing field, so no conversion takes place.
        /// </summary>
        public  Int64                       racarriernum
        { 
            get { 
                    return _racarriernum;  
                } 
            set { 
                    base.setFieldIfDifferent(ref _racarriernum, value, "racarriernum"); 
                } 
        }


        public  Int64                       racontactnum
        { 
            get { 
                    return _racontactnum;  
                } 
            set { 
                    base.setFieldIfDifferent(ref _racontactnum, value, "racontactnum"); 
                } 
        }


        public  Int64                       lettertype
        { 
            get { 
                    return _lettertype;  
                } 
            set { 
                    base.setFieldIfDifferent(ref _lettertype, value, "lettertype"); 
                } 
        }


        public  Int64                       letterid
        { 
            get { 
                    return _letterid;  
                } 
            set { 
                    base.setFieldIfDifferent(ref _letterid, value, "letterid"); 
                } 
        }

        public static string TableName
        {
            get
            {
                // Computed on first read from the class name, giving "rapackageinfo", the table
                // name also used in initTableDef.
                if (_tableName == null)
                    _tableName = typeof(rapackageinfo).Name;
            
                return _tableName;
            }
        }

        #endregion

        #region Protected Methods
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // The lambda captures this instance; each MapColumn call binds one backing field by
            // reference, in the order used by Columns.All and initTableDef.
            builder.SetMapAction((Meldanix.Data.IDataObjectMapper objectMapper) =>
            {
                objectMapper.MapColumn(ref this._rapackageinfonum, Columns.RAPACKAGEINFONUM);
                objectMapper.MapColumn(ref this._radescription, Columns.RADESCRIPTION);
                objectMapper.MapColumn(ref this._trackingnumber, Columns.TRACKINGNUMBER);
                objectMapper.MapColumn(ref this._racarriernum, Columns.RACARRIERNUM);
                objectMapper.MapColumn(ref this._racontactnum, Columns.RACONTACTNUM);
                objectMapper.MapColumn(ref this._lettertype, Columns.LETTERTYPE);
                objectMapper.MapColumn(ref this._letterid, Columns.LETTERID);
            });
        }

        /// <summary>
        /// A new package with rapackageinfonum 0 gets its key from
        /// GenerateLegacyKey(dataSourceName, LegacyKeys.RAPackageInfoNum). The key is assigned
        /// through the property, so the change is reported like any other edit. A nonzero key, such
        /// as one loaded from the table, is not replaced.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
            if (this.rapackageinfonum == 0)
            {
                this.rapackageinfonum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.RAPackageInfoNum);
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
            // Always false, so this type does not request insertion-order key sequencing.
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
            /// Creating these columns reads _tableDef, which forces the outer type's static
            /// initializer to run first, so every column binds to the finished definition.
            /// IntegerColumn pairs with WIDE_INTEGER and CharColumn with CHARACTER.
            /// </summary>
            public static readonly IntegerColumn RAPACKAGEINFONUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.RAPACKAGEINFONUM, _tableDef);
            public static readonly CharColumn RADESCRIPTION = DatabaseColumn.Create<CharColumn>(ColumnNames.RADESCRIPTION, _tableDef);
            public static readonly CharColumn TRACKINGNUMBER = DatabaseColumn.Create<CharColumn>(ColumnNames.TRACKINGNUMBER, _tableDef);
            public static readonly IntegerColumn RACARRIERNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.RACARRIERNUM, _tableDef);
            public static readonly IntegerColumn RACONTACTNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.RACONTACTNUM, _tableDef);
            public static readonly IntegerColumn LETTERTYPE = DatabaseColumn.Create<IntegerColumn>(ColumnNames.LETTERTYPE, _tableDef);
            public static readonly IntegerColumn LETTERID = DatabaseColumn.Create<IntegerColumn>(ColumnNames.LETTERID, _tableDef);

            /// <summary>
            /// Lists all seven columns in definition order; a new column must also be added to the
            /// mapper, to ColumnNames and to initTableDef.
            /// </summary>
            public static readonly AllColumns   All = DatabaseColumn.Create(new DatabaseColumn[] {   
                RAPACKAGEINFONUM,
                RADESCRIPTION,
                TRACKINGNUMBER,
                RACARRIERNUM,
                RACONTACTNUM,
                LETTERTYPE,
                LETTERID,});
        }
        
        public static class ColumnNames
        {
            /// <summary>
            /// These names must match the setter arguments and the ColumnDefinition names exactly.
            /// </summary>
            public const string RAPACKAGEINFONUM = "rapackageinfonum";
            public const string RADESCRIPTION = "radescription";
            public const string TRACKINGNUMBER = "trackingnumber";
            public const string RACARRIERNUM = "racarriernum";
            public const string RACONTACTNUM = "racontactnum";
            public const string LETTERTYPE = "lettertype";
            public const string LETTERID = "letterid";
        }

        /// <summary>
        /// rapackageinfonum is the only primary column and the only one with a nonzero MaxNumKey;
        /// every other column is neither primary nor identity. Each Property string names the
        /// backing field that the column maps to.
        /// </summary>
        internal static Meldanix.Data.TableDefinition initTableDef()
        {
            // ---------- ColumnDefinition ----------
            ColumnDefinition[]   result_cols = new ColumnDefinition[] {
                new ColumnDefinition("rapackageinfonum", DataType.WIDE_INTEGER ) {Property="_rapackageinfonum",IsPrimary=true,IsIdentity=false,MaxNumKey=462},
                new ColumnDefinition("radescription", DataType.CHARACTER, 250){Property="_radescription",IsPrimary=false,IsIdentity=false,MaxNumKey=0},
                new ColumnDefinition("trackingnumber", DataType.CHARACTER, 100){Property="_trackingnumber",IsPrimary=false,IsIdentity=false,MaxNumKey=0},
                new ColumnDefinition("racarriernum", DataType.WIDE_INTEGER){Property="_racarriernum",IsPrimary=false,IsIdentity=false,MaxNumKey=0},
                new ColumnDefinition("racontactnum", DataType.WIDE_INTEGER){Property="_racontactnum",IsPrimary=false,IsIdentity=false,MaxNumKey=0},
                new ColumnDefinition("lettertype", DataType.WIDE_INTEGER){Property="_lettertype",IsPrimary=false,IsIdentity=false,MaxNumKey=0},
                new ColumnDefinition("letterid", DataType.WIDE_INTEGER){Property="_letterid",IsPrimary=false,IsIdentity=false,MaxNumKey=0},

            };

            // ---------- IndexDefinition ----------
            IndexDefinition[] result_indexes = new IndexDefinition[] {
                new IndexDefinition("rapackageinfo1", new ColumnDefinition[] {result_cols[0]},  DbSpace.DRANEREL_FIXED_DATA){IsUnique=true},
            };

            // The single index, rapackageinfo1, is unique on result_cols[0] (rapackageinfonum), so
            // moving that column within the array would change what the index covers. The table
            // and its index both use DbSpace.DRANEREL_FIXED_DATA.
            return new TableDefinition("rapackageinfo", result_cols, result_indexes, DbSpace.DRANEREL_FIXED_DATA, typeof(FenteLor.rapackageinfo), "dranerel");
        }
        #endregion
    }
}
