namespace FenteLor {
    using System;
    using Meldanix.Data;
    
    
    /// <summary>
    /// Represents the [dranerel].[folio] table.
    /// </summary>
    [SerializableAttribute()]
    public sealed class folio : DataObject  {
        
        /// <summary>
        /// One table definition shared by all folio records and kept out of serialization.
        /// </summary>
        [System.NonSerializedAttribute()]
        private static TableDefinition _tableDef = initTableDef();
        
        private Int64 _folionum;
        
        /// <summary>
        /// New folders start with the shared default string rather than null, so an unset name
        /// still maps to a value.
        /// </summary>
        private String _folioname = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        
        private Int64 _iconnum;
        
        private Int64 _usernum;
        
        private Int64 _flags;
        
        private static String _tableName;
        
        protected internal override TableDefinition GetTableDefinition() {
            return _tableDef;
        }
        
        /// <summary>
        /// Int32, 1.
        /// Primary Key.
        /// </summary>
        public Int64 folionum {
            get {
                return _folionum;
            }
            set {
                // Assigning folionum directly before saving bypasses SetMaxnumKey, because that
                // method only fills a zero key.
                this.setFieldIfDifferent(ref this._folionum, value, "folionum");
            }
        }
        
        /// <summary>
        /// Char, can hold up to 200 chars in length. The ONBASE_DEFAULT_STRING value is FenteLor.Common.Default.ONBASE_DEFAULT_STRING.
        /// </summary>
        public String folioname {
            get {
                return this._folioname;
            }
            set {
                this.setFieldIfDifferent(ref this._folioname, value, "folioname");
            }
        }
        
        /// <summary>
        /// Int32, 1.
        /// </summary>
        public Int64 iconnum {
            get {
                return _iconnum;
            }
            set {
                this.setFieldIfDifferent(ref this._iconnum, value, "iconnum");
            }
        }
        
        /// <summary>
        /// Int32, 1.
        /// </summary>
        public Int64 usernum {
            get {
                return _usernum;
            }
            set {
                this.setFieldIfDifferent(ref this._usernum, value, "usernum");
            }
        }
        
        /// <summary>
        /// Int32, 1.
        /// </summary>
        public Int64 flags {
            get {
                return _flags;
            }
            set {
                this.setFieldIfDifferent(ref this._flags, value, "flags");
            }
        }
        
        public static String TableName {
            get {
                if (((_tableName) == (null))) {
                    // Returns the type name, cached after the first read.
                    _tableName = typeof(@folio).Name;
                }
                return _tableName;
            }
        }
        
        /// <summary>
        /// Describes the database [dranerel].[folio] table to the system.
        /// <para />
        /// Columns:
        /// folionum,
        /// folioname,
        /// iconnum,
        /// usernum,
        /// flags.
        /// <para /> Constraints:
        /// folionum is Primary.
        /// <para />Indices: folio1 (unique).
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder) {
            
            // define how to map between the class fields and database columns
            
            builder.SetMapAction(objectMapper => {
                    // Column order here matches the column list in initTableDef; keep both and
                    // Columns.All aligned when adding fields.
                    objectMapper.MapColumn(ref _folionum, Columns.FOLIONUM);
                    objectMapper.MapColumn(ref _folioname, Columns.FOLIONAME);
                    objectMapper.MapColumn(ref _iconnum, Columns.ICONNUM);
                    objectMapper.MapColumn(ref _usernum, Columns.USERNUM);
                    objectMapper.MapColumn(ref _flags, Columns.FLAGS);
                });
        }
        
        /// <summary>
        /// Assigns a new legacy key to folionum when it is not yet set.
        /// <para />
        /// <param name="dataSourceName">Source database name</param>
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName) {
            // Zero marks an unsaved folder; a record that already has a key keeps it, so calling
            // this twice does not consume a second key.
            if ((folionum == 0)) {
                // The key is drawn per data source under LegacyKeys.FolioNum, so records saved to
                // different sources draw from separate ranges.
                folionum = FenteLor.KeyGenerator.GenerateLegacyKey(dataSourceName, FenteLor.LegacyKeys.FolioNum);
            }
        }
        
        public override System.Boolean UseNonStandardKeyGeneration {
            get {
                return false;
            }
        }
        
        /// <summary>
        /// Retrieves the Table Definition for the folio table.
        /// </summary>
        internal static TableDefinition initTableDef() {
            var folionumDef = new Meldanix.Data.ColumnDefinition("folionum", Meldanix.Data.DataType.INTEGER);
            folionumDef.Property = "_folionum";
            folionumDef.IsPrimary = true;
            folionumDef.IsIdentity = false;
            // This nonzero MaxNumKey ties folionum to the legacy key range; the other columns use
            // 0 because they take no generated key.
            folionumDef.MaxNumKey = 522;
            // Fixed-width CHAR of 200; names longer than 200 characters do not fit the column.
            var folionameDef = new Meldanix.Data.ColumnDefinition("folioname", Meldanix.Data.DataType.CHAR, 200);
            folionameDef.Property = "_folioname";
            folionameDef.IsPrimary = false;
            folionameDef.IsIdentity = false;
            folionameDef.MaxNumKey = 0;
            var iconnumDef = new Meldanix.Data.ColumnDefinition("iconnum", Meldanix.Data.DataType.INTEGER);
            iconnumDef.Property = "_iconnum";
            iconnumDef.IsPrimary = false;
            iconnumDef.IsIdentity = false;
            iconnumDef.MaxNumKey = 0;
            var usernumDef = new Meldanix.Data.ColumnDefinition("usernum", Meldanix.Data.DataType.INTEGER);
            usernumDef.Property = "_usernum";
            usernumDef.IsPrimary = false;
            usernumDef.IsIdentity = false;
            usernumDef.MaxNumKey = 0;
            var flagsDef = new Meldanix.Data.ColumnDefinition("flags", Meldanix.Data.DataType.INTEGER);
            flagsDef.Property = "_flags";
            flagsDef.IsPrimary = false;
            flagsDef.IsIdentity = false;
            flagsDef.MaxNumKey = 0;
            
            // folio1 declaration for table create
            var folio1 = new Meldanix.Data.IndexDefinition("folio1", new Meldanix.Data.ColumnDefinition[] {folionumDef}, Meldanix.Data.DbSpace.Index);
            // The unique index on the primary key rejects a second folio with the same folionum,
            // which SetMaxnumKey avoids by drawing a fresh key.
            folio1.IsUnique = true;
            
            // build TableDef list
            
            return new Meldanix.Data.TableDefinition("folio", new Meldanix.Data.ColumnDefinition[] {folionumDef, folionameDef, iconnumDef,
                usernumDef, flagsDef}, new Meldanix.Data.IndexDefinition[] {folio1}, Meldanix.Data.DbSpace.Index, typeof(@folio), "dranerel");
        }
        
        /// <summary>
        /// Column names for the [dranerel].[folio] database table.
        /// </summary>
        public static class Columns {
            
            /// <summary>
            /// Int32, 1.
            /// Primary Key.
            /// </summary>
            public static readonly Meldanix.Data.IntegerColumn FOLIONUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("folionum", _tableDef);
            
            /// <summary>
            /// Char, can hold up to 200 chars in length. The ONBASE_DEFAULT_STRING value is FenteLor.Common.Default.ONBASE_DEFAULT_STRING.
            /// </summary>
            public static readonly Meldanix.Data.CharColumn FOLIONAME = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("folioname", _tableDef);
            
            /// <summary>
            /// Int32, 1.
            /// </summary>
            public static readonly Meldanix.Data.IntegerColumn ICONNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("iconnum", _tableDef);
            
            /// <summary>
            /// Int32, 1.
            /// </summary>
            public static readonly Meldanix.Data.IntegerColumn USERNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("usernum", _tableDef);
            
            /// <summary>
            /// Int32, 1.
            /// </summary>
            public static readonly Meldanix.Data.IntegerColumn FLAGS = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("flags", _tableDef);
            
            /// <summary>
            /// All columns for table [dranerel].[folio].
            /// </summary>
            public static readonly Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create(new Meldanix.Data.DatabaseColumn[] {
                        FOLIONUM,
                        FOLIONAME,
                        ICONNUM,
                        USERNUM,
                        FLAGS});
        }
        
        /// <summary>
        /// Contains string representations of column names in the [dranerel].[folio] database table.
        /// </summary>
        public static class ColumnNames {
            
            public const string FOLIONUM = "folionum";
            
            public const string FOLIONAME = "folioname";
            
            public const string ICONNUM = "iconnum";
            
            public const string USERNUM = "usernum";
            
            public const string FLAGS = "flags";
        }
    }
}
