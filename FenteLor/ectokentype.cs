/*
 * Maps one row of the ectokentype table onto a serializable data object with nine columns. Each
 * column is held in a private field and exposed through a property whose setter calls
 * setFieldIfDifferent with the column's name. A static table definition is built once by
 * initTableDef when the type is first initialized, and every instance shares it. That definition
 * is the source for the typed column objects in Columns, and InitializeColumns binds each field to
 * one of those columns by reference so a mapper can reach the fields directly. SetMaxnumKey
 * assigns the primary key from a legacy key generator only while the key is still zero, so a key
 * the caller set is kept.
 */
namespace FenteLor {
    using System;
    using Meldanix.Data;
    
    
    [Serializable()]
    public sealed class ectokentype : DataObject {
        
        // Column: ectokentypenum (primary key).
        private long _ectokentypenum;
        
        // Column: ecstorenum.
        private long _ecstorenum;
        
        // Column: ecname.
        private string _ecname = Common.Default.ONBASE_DEFAULT_STRING;
        
        // Column: ecdesc.
        private string _ecdesc = Common.Default.ONBASE_DEFAULT_STRING;
        
        // Column: ectokencount.
        private long _ectokencount;
        
        // Column: ecprice.
        private decimal _ecprice;
        
        // Column: canview.
        private long _canview;
        
        // Column: seqnum.
        private long _seqnum;
        
        // Column: flags.
        private long _flags;
        
        // Pre-computed table name.
        private static string _tableName;
        
        // Pre-initialized index and table definition.
        [NonSerialized()]
        private static TableDefinition _tableDef = initTableDef();
        
        /// <summary>
        /// Leaves every field at its initializer value: keys, token count, price, canview, seqnum
        /// and flags at zero, and name and description at the default string.
        /// </summary>
        public ectokentype() {
        }

        /// <summary>
        /// Returns the one static definition built by initTableDef, so every instance reports the
        /// same table, columns and index.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition() {
            return _tableDef;
        }
        
        /// <summary>
        /// Key number
        /// </summary>
        public long ectokentypenum {
            get {
                return this._ectokentypenum;
            }
            set {
                // Writes go through setFieldIfDifferent with the column name instead of assigning
                // the field directly; SetMaxnumKey also sets the key through this setter, so a
                // generated key takes the same path as a caller's.
                this.setFieldIfDifferent(ref this._ectokentypenum, value, @"ectokentypenum");
            }
        }
        
        /// <summary>
        /// Store key number
        /// </summary>
        public long ecstorenum {
            get {
                return this._ecstorenum;
            }
            set {
                this.setFieldIfDifferent(ref this._ecstorenum, value, @"ecstorenum");
            }
        }
        
        public string ecname {
            get {
                return this._ecname;
            }
            set {
                this.setFieldIfDifferent(ref this._ecname, value, @"ecname");
            }
        }
        
        public string ecdesc {
            get {
                return this._ecdesc;
            }
            set {
                this.setFieldIfDifferent(ref this._ecdesc, value, @"ecdesc");
            }
        }
        
        public long ectokencount {
            get {
                return this._ectokencount;
            }
            set {
                this.setFieldIfDifferent(ref this._ectokencount, value, @"ectokencount");
            }
        }
        
        public decimal ecprice {
            get {
                return this._ecprice;
            }
            set {
                this.setFieldIfDifferent(ref this._ecprice, value, @"ecprice");
            }
        }
        
        /// <summary>
        /// If the type can be viewed or not.
        /// </summary>
        public long canview {
            get {
                return this._canview;
            }
            set {
                // Stored as a long to match its Integer column, not as a bool.
                this.setFieldIfDifferent(ref this._canview, value, @"canview");
            }
        }
        
        /// <summary>
        /// Sort order number.
        /// </summary>
        public long seqnum {
            get {
                return this._seqnum;
            }
            set {
                // Stored as a plain number; this class does no ordering itself.
                this.setFieldIfDifferent(ref this._seqnum, value, @"seqnum");
            }
        }
        
        public long flags {
            get {
                return this._flags;
            }
            set {
                // Kept as a single long; this class defines no meanings for individual bits.
                this.setFieldIfDifferent(ref this._flags, value, @"flags");
            }
        }

        /// <summary>
        /// Derives the name from the class's own name, "ectokentype", which matches the table name
        /// literal passed to TableDefinition in initTableDef; renaming the class would change this
        /// value but not that literal.
        /// </summary>
        public static string TableName {
            get {
                if ((_tableName == null)) {
                    _tableName = typeof(ectokentype).Name;
                }
                return _tableName;
            }
        }

        /// <summary>
        /// Each column object is created from the shared _tableDef by name. Touching any of them
        /// first forces the outer type's static initialization, which runs initTableDef, so
        /// _tableDef is already set. All lists the nine columns in the same order as the definition
        /// array in initTableDef.
        /// </summary>
        public new static class Columns {
            
            /// <summary>
            /// Column definition for [ectokentypenum].
            /// </summary>
            public static readonly IntegerColumn ECTOKENTYPENUM = DatabaseColumn.Create<IntegerColumn>("ectokentypenum", ectokentype._tableDef);
            
            /// <summary>
            /// Column definition for [ecstorenum].
            /// </summary>
            public static readonly IntegerColumn ECSTORENUM = DatabaseColumn.Create<IntegerColumn>("ecstorenum", ectokentype._tableDef);
            
            /// <summary>
            /// Column definition for [ecname].
            /// </summary>
            public static readonly CharColumn ECNAME = DatabaseColumn.Create<CharColumn>("ecname", ectokentype._tableDef);
            
            /// <summary>
            /// Column definition for [ecdesc].
            /// </summary>
            public static readonly CharColumn ECDESC = DatabaseColumn.Create<CharColumn>("ecdesc", ectokentype._tableDef);
            
            /// <summary>
            /// Column definition for [ectokencount].
            /// </summary>
            public static readonly IntegerColumn ECTOKENCOUNT = DatabaseColumn.Create<IntegerColumn>("ectokencount", ectokentype._tableDef);
            
            /// <summary>
            /// Column definition for [ecprice].
            /// </summary>
            public static readonly CurrencyColumn ECPRICE = DatabaseColumn.Create<CurrencyColumn>("ecprice", ectokentype._tableDef);
            
            /// <summary>
            /// Column definition for [canview].
            /// </summary>
            public static readonly IntegerColumn CANVIEW = DatabaseColumn.Create<IntegerColumn>("canview", ectokentype._tableDef);
            
            /// <summary>
            /// Column definition for [seqnum].
            /// </summary>
            public static readonly IntegerColumn SEQNUM = DatabaseColumn.Create<IntegerColumn>("seqnum", ectokentype._tableDef);
            
            /// <summary>
            /// Column definition for [flags].
            /// </summary>
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", ectokentype._tableDef);
            
            /// <summary>
            /// Object representing columns [ectokentypenum, ecstorenum, ecname, ecdesc, ectokencount, ecprice,
            /// canview, seqnum, flags].
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { ECTOKENTYPENUM, ECSTORENUM, ECNAME, ECDESC, ECTOKENCOUNT, ECPRICE, CANVIEW, SEQNUM, FLAGS });
        }
        
        /// <summary>
        /// Compile-time string constants for the same nine columns, usable where a constant is
        /// required, such as attribute arguments or switch cases; each must stay equal to the name
        /// given in initTableDef.
        /// </summary>
        public new static class ColumnNames {
            
            /// <summary>
            /// Defines the column name for [ectokentypenum].
            /// </summary>
            public const string ECTOKENTYPENUM = "ectokentypenum";
            
            /// <summary>
            /// Defines the column name for [ecstorenum].
            /// </summary>
            public const string ECSTORENUM = "ecstorenum";
            
            /// <summary>
            /// Defines the column name for [ecname].
            /// </summary>
            public const string ECNAME = "ecname";
            
            /// <summary>
            /// Defines the column name for [ecdesc].
            /// </summary>
            public const string ECDESC = "ecdesc";
            
            /// <summary>
            /// Defines the column name for [ectokencount].
            /// </summary>
            public const string ECTOKENCOUNT = "ectokencount";
            
            /// <summary>
            /// Defines the column name for [ecprice].
            /// </summary>
            public const string ECPRICE = "ecprice";
            
            /// <summary>
            /// Defines the column name for [canview].
            /// </summary>
            public const string CANVIEW = "canview";
            
            /// <summary>
            /// Defines the column name for [seqnum].
            /// </summary>
            public const string SEQNUM = "seqnum";
            
            /// <summary>
            /// Defines the column name for [flags].
            /// </summary>
            public const string FLAGS = "flags";
        }

        /// <summary>
        /// Registers a map action rather than mapping now; the action passes each private field by
        /// ref with its column, so whatever mapper runs it can read or fill the fields without
        /// going through the property setters.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder) {
            builder.SetMapAction((IDataObjectMapper objectMapper) => {
                objectMapper.MapColumn(ref _ectokentypenum, ectokentype.Columns.ECTOKENTYPENUM);
                objectMapper.MapColumn(ref _ecstorenum, ectokentype.Columns.ECSTORENUM);
                objectMapper.MapColumn(ref _ecname, ectokentype.Columns.ECNAME);
                objectMapper.MapColumn(ref _ecdesc, ectokentype.Columns.ECDESC);
                objectMapper.MapColumn(ref _ectokencount, ectokentype.Columns.ECTOKENCOUNT);
                objectMapper.MapColumn(ref _ecprice, ectokentype.Columns.ECPRICE);
                objectMapper.MapColumn(ref _canview, ectokentype.Columns.CANVIEW);
                objectMapper.MapColumn(ref _seqnum, ectokentype.Columns.SEQNUM);
                objectMapper.MapColumn(ref _flags, ectokentype.Columns.FLAGS);
            });
        }

        /// <summary>
        /// Entity responsible for defining the key generation method.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName) {
            // Zero means no key yet: with ectokentypenum at 0 a new key is drawn for the given
            // data source, and with a key of, say, 15 already set, the method changes nothing.
            if ((ectokentypenum == 0)) {
                this.ectokentypenum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.ECTokenTypeNum);
            }
        }

        public override bool UseNonStandardKeyGeneration {
            get {
                return false;
            }
        }

        /// <summary>
        /// Builds the metadata once for the static _tableDef: nine column definitions in the same
        /// order as the fields, each naming its backing field through Property, followed by one
        /// index.
        /// </summary>
        internal static TableDefinition initTableDef() {
            ColumnDefinition[] colDef_ectokentype_all = new ColumnDefinition[9];
            colDef_ectokentype_all[0] = new ColumnDefinition("ectokentypenum", DataType.Integer);
            colDef_ectokentype_all[0].Property = "_ectokentypenum";
            colDef_ectokentype_all[0].IsPrimary = true;
            colDef_ectokentype_all[0].IsIdentity = false;
            // Only the primary key column gets a nonzero MaxNumKey; every other column in this
            // array sets it to 0.
            colDef_ectokentype_all[0].MaxNumKey = 604;
            colDef_ectokentype_all[1] = new ColumnDefinition("ecstorenum", DataType.Integer);
            colDef_ectokentype_all[1].Property = "_ecstorenum";
            colDef_ectokentype_all[1].IsPrimary = false;
            colDef_ectokentype_all[1].IsIdentity = false;
            colDef_ectokentype_all[1].MaxNumKey = 0;
            // ecname and ecdesc are the only columns with a declared length, 50 and 250
            // characters; the properties themselves do not check length.
            colDef_ectokentype_all[2] = new ColumnDefinition("ecname", DataType.Char, 50);
            colDef_ectokentype_all[2].Property = "_ecname";
            colDef_ectokentype_all[2].IsPrimary = false;
            colDef_ectokentype_all[2].IsIdentity = false;
            colDef_ectokentype_all[2].MaxNumKey = 0;
            colDef_ectokentype_all[3] = new ColumnDefinition("ecdesc", DataType.Char, 250);
            colDef_ectokentype_all[3].Property = "_ecdesc";
            colDef_ectokentype_all[3].IsPrimary = false;
            colDef_ectokentype_all[3].IsIdentity = false;
            colDef_ectokentype_all[3].MaxNumKey = 0;
            colDef_ectokentype_all[4] = new ColumnDefinition("ectokencount", DataType.Integer);
            colDef_ectokentype_all[4].Property = "_ectokencount";
            colDef_ectokentype_all[4].IsPrimary = false;
            colDef_ectokentype_all[4].IsIdentity = false;
            colDef_ectokentype_all[4].MaxNumKey = 0;
            colDef_ectokentype_all[5] = new ColumnDefinition("ecprice", DataType.Currency);
            colDef_ectokentype_all[5].Property = "_ecprice";
            colDef_ectokentype_all[5].IsPrimary = false;
            colDef_ectokentype_all[5].IsIdentity = false;
            colDef_ectokentype_all[5].MaxNumKey = 0;
            colDef_ectokentype_all[6] = new ColumnDefinition("canview", DataType.Integer);
            colDef_ectokentype_all[6].Property = "_canview";
            colDef_ectokentype_all[6].IsPrimary = false;
            colDef_ectokentype_all[6].IsIdentity = false;
            colDef_ectokentype_all[6].MaxNumKey = 0;
            colDef_ectokentype_all[7] = new ColumnDefinition("seqnum", DataType.Integer);
            colDef_ectokentype_all[7].Property = "_seqnum";
            colDef_ectokentype_all[7].IsPrimary = false;
            colDef_ectokentype_all[7].IsIdentity = false;
            colDef_ectokentype_all[7].MaxNumKey = 0;
            colDef_ectokentype_all[8] = new ColumnDefinition("flags", DataType.Integer);
            colDef_ectokentype_all[8].Property = "_flags";
            colDef_ectokentype_all[8].IsPrimary = false;
            colDef_ectokentype_all[8].IsIdentity = false;
            colDef_ectokentype_all[8].MaxNumKey = 0;
            // A single unique index over the primary key column alone, so two rows cannot share an
            // ectokentypenum.
            IndexDefinition[] indexDefs = new IndexDefinition[1];
            indexDefs[0] = new IndexDefinition("ectokentype1", new ColumnDefinition[] {
                        colDef_ectokentype_all[0]}, DbSpace.dranerel);
            indexDefs[0].IsUnique = true;
            // The table name literal, the column and index arrays and this class's type are joined
            // here, with the same storage space given for the table as for its index.
            return new TableDefinition("ectokentype", colDef_ectokentype_all, indexDefs, DbSpace.dranerel, typeof(ectokentype), "dranerel");
        }
    }
}
