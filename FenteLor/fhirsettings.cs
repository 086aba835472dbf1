/*
 * Maps one row of the fhirsettings table to a DataObject whose fields are loaded and saved through
 * the map action set in InitializeColumns. The static initializer runs initTableDef once, and the
 * Columns fields are built against that same definition. As a result, the column objects, the
 * ColumnNames constants, the map action and the definition all name the same five columns in the
 * same order. SetMaxnumKey draws fhirsettingnum from the legacy key counter only while it is still
 * 0. The other fields hold whatever the caller set.
 */
namespace FenteLor {
    using System;
    using Meldanix.Data;
    using FenteLor;
    
    /// <summary>
    /// Setting row; a short value sits in fhirsettingvalue and a longer one is kept in
    /// fhirsettingsblob rows found by obblobnum.
    /// </summary>
    [System.Serializable()]
    public sealed class fhirsettings : DataObject {
        public static class Columns {
            
            /// <summary>
            /// Primary key column; a value of 0 marks a row that has no key yet, which is what
            /// SetMaxnumKey checks.
            /// </summary>
            public static readonly IntegerColumn FHIRSETTINGNUM = DatabaseColumn.Create<IntegerColumn>("fhirsettingnum", _tableDef);
            public static readonly IntegerColumn FHIRSETTINGTYPE = DatabaseColumn.Create<IntegerColumn>("fhirsettingtype", _tableDef);
            /// <summary>
            /// Fixed char of 255, so values may come back padded with trailing spaces depending on
            /// the database, and longer values need the blob rows.
            /// </summary>
            public static readonly CharColumn FHIRSETTINGVALUE = DatabaseColumn.Create<CharColumn>("fhirsettingvalue", _tableDef);
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
            /// <summary>
            /// Links to fhirsettingsblob.obblobnum; nothing here sets it, so the caller must save
            /// the blob rows and copy their number in.
            /// </summary>
            public static readonly IntegerColumn OBBLOBNUM = DatabaseColumn.Create<IntegerColumn>("obblobnum", _tableDef);
            /// <summary>
            /// Same order as columns_local in initTableDef and as the MapColumn calls; a column
            /// added in one place must be added to the others.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {
                        FHIRSETTINGNUM,
                        FHIRSETTINGTYPE,
                        FHIRSETTINGVALUE,
                        FLAGS,
                        OBBLOBNUM});
        }

        /// <summary>
        /// Each constant equals the text passed to DatabaseColumn.Create and ColumnDefinition, and
        /// the setters pass these constants as the changed field's name.
        /// </summary>
        public static class ColumnNames {
            
            public const string FHIRSETTINGNUM = "fhirsettingnum";
            public const string FHIRSETTINGTYPE = "fhirsettingtype";
            public const string FHIRSETTINGVALUE = "fhirsettingvalue";
            public const string FLAGS = "flags";
            public const string OBBLOBNUM = "obblobnum";
        }
        
        /// <summary>
        /// Zero until assigned; SetMaxnumKey replaces 0 with a generated key.
        /// </summary>
        private long _fhirsettingnum;
        private long _fhirsettingtype;
        /// <summary>
        /// Starts at the shared default string rather than null.
        /// </summary>
        private string _fhirsettingvalue = Common.Default.ONBASE_DEFAULT_STRING;
        private long _flags;
        private long _obblobnum;
        private static string _tableName;


        /// <summary>
        /// Returns the single static definition, so every instance describes the same table.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition() {
            return _tableDef;
        }
        
        public long fhirsettingnum {
            get {
                return _fhirsettingnum;
            }
            set {
                setFieldIfDifferent<long>(ref _fhirsettingnum, value, ColumnNames.FHIRSETTINGNUM);
            }
        }
        
        public long fhirsettingtype {
            get {
                return _fhirsettingtype;
            }
            set {
                setFieldIfDifferent<long>(ref _fhirsettingtype, value, ColumnNames.FHIRSETTINGTYPE);
            }
        }
        
        public string fhirsettingvalue {
            get {
                return _fhirsettingvalue;
            }
            set {
                // Passing the ColumnNames constant keeps the reported field name equal to the
                // database column name.
                setFieldIfDifferent<string>(ref _fhirsettingvalue, value, ColumnNames.FHIRSETTINGVALUE);
            }
        }
        
        public long flags {
            get {
                return _flags;
            }
            set {
                setFieldIfDifferent<long>(ref _flags, value, ColumnNames.FLAGS);
            }
        }
        
        public long obblobnum {
            get {
                return _obblobnum;
            }
            set {
                setFieldIfDifferent<long>(ref _obblobnum, value, ColumnNames.OBBLOBNUM);
            }
        }
        
        /// <summary>
        /// The new modifier hides an inherited TableName, so code that names the base type gets the
        /// inherited member. Through this type it yields "fhirsettings", the same name given to the
        /// TableDefinition.
        /// </summary>
        public new static string TableName {
            get {
                if ((_tableName == null)) {
                    _tableName = typeof(fhirsettings).Name;
                }
                return _tableName;
            }
        }

        /// <summary>
        /// Each field is passed by ref, so the mapper can read and write the backing field directly
        /// rather than going through the property setters.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder) {
            builder.SetMapAction(delegate(IDataObjectMapper objectMapper) {
                        objectMapper.MapColumn(ref _fhirsettingnum, Columns.FHIRSETTINGNUM);
                        objectMapper.MapColumn(ref _fhirsettingtype, Columns.FHIRSETTINGTYPE);
                        objectMapper.MapColumn(ref _fhirsettingvalue, Columns.FHIRSETTINGVALUE);
                        objectMapper.MapColumn(ref _flags, Columns.FLAGS);
                        objectMapper.MapColumn(ref _obblobnum, Columns.OBBLOBNUM);
            });
        }
        
        /// <summary>
        /// Only the setting key is drawn here; obblobnum is never filled by this method, even when
        /// it is zero.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName) {
            // Only a key of 0 is replaced. For example, a caller that sets fhirsettingnum to 42
            // first keeps 42, and no key is drawn.
            if ((this.fhirsettingnum == 0)) {
                long maxNum;
                maxNum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.FHIRSettingsNum);
                this.fhirsettingnum = maxNum;
            }
        }
        
        /// <summary>
        /// Returns false for every instance.
        /// </summary>
        public override bool UseNonStandardKeyGeneration {
            get {
                return false;
            }
        }

        /// <summary>
        /// Built once when the type is initialized and shared by every instance and by the Columns
        /// fields.
        /// </summary>
        [System.NonSerialized()]
        private static TableDefinition _tableDef = initTableDef();

        internal static Meldanix.Data.TableDefinition initTableDef() {
// Array positions matter: the indexes below refer to columns_local[0], [1] and [4] by position, so
// reordering the columns means updating them too.
ColumnDefinition[] columns_local = new ColumnDefinition[5];
columns_local[0] = new ColumnDefinition("fhirsettingnum", Meldanix.Data.DataType.Integer);
columns_local[0].Property = "_fhirsettingnum";
columns_local[0].IsPrimary = true;
columns_local[0].IsIdentity = false;
// Counter slot 1363 feeds the setting key.
columns_local[0].MaxNumKey = 1363;
columns_local[1] = new ColumnDefinition("fhirsettingtype", Meldanix.Data.DataType.Integer);
columns_local[1].Property = "_fhirsettingtype";
columns_local[1].IsPrimary = false;
columns_local[1].IsIdentity = false;
columns_local[1].MaxNumKey = 0;
// The width of 255 sets the most text fhirsettingvalue can hold in this column.
columns_local[2] = new ColumnDefinition("fhirsettingvalue", Meldanix.Data.DataType.Char, 255);
columns_local[2].Property = "_fhirsettingvalue";
columns_local[2].IsPrimary = false;
columns_local[2].IsIdentity = false;
columns_local[2].MaxNumKey = 0;
columns_local[3] = new ColumnDefinition("flags", Meldanix.Data.DataType.Integer);
columns_local[3].Property = "_flags";
columns_local[3].IsPrimary = false;
columns_local[3].IsIdentity = false;
columns_local[3].MaxNumKey = 0;
columns_local[4] = new ColumnDefinition("obblobnum", Meldanix.Data.DataType.Integer);
columns_local[4].Property = "_obblobnum";
columns_local[4].IsPrimary = false;
columns_local[4].IsIdentity = false;
columns_local[4].MaxNumKey = 0;
// Three indexes, each placed in DbSpace.S256 like the table itself.
IndexDefinition[] indexes_local = new IndexDefinition[3];
// Unique index on the key alone, so no two rows share a fhirsettingnum.
indexes_local[0] = new IndexDefinition("fhirsettings1", new ColumnDefinition[] {
                columns_local[0]}, Meldanix.Data.DbSpace.S256);
indexes_local[0].IsUnique = true;
// Non-unique indexes on the setting type and on obblobnum, so several settings may share a type,
// and lookups from a blob back to its setting stay indexed.
indexes_local[1] = new IndexDefinition("fhirsettings2", new ColumnDefinition[] {
                columns_local[1]}, Meldanix.Data.DbSpace.S256);
indexes_local[2] = new IndexDefinition("fhirsettings3", new ColumnDefinition[] {
                columns_local[4]}, Meldanix.Data.DbSpace.S256);
// The name "fhirsettings" matches what TableName returns; the columns and indexes are passed
// exactly as built above.
return new Meldanix.Data.TableDefinition("fhirsettings", columns_local, indexes_local, Meldanix.Data.DbSpace.S256, typeof(FenteLor.fhirsettings), "dranerel");
}
}

}
