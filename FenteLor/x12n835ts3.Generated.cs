/*
 * Binds rows of the x12n835ts3 table to a sealed DataObject whose twenty private fields each back
 * one column. When the type is initialized, initTableDef builds one TableDefinition, and the
 * nested Columns class wraps it in typed column objects that also feed the All list.
 * GetTableDefinition hands that same definition to every instance. InitializeColumns registers a
 * map action that passes each backing field by reference to the mapper, while the public property
 * setters route through setFieldIfDifferent with the matching ColumnNames constant. Column names
 * are written out as literals in Columns, ColumnNames and initTableDef, so renaming a column means
 * changing all three.
 */
namespace FenteLor
{
    using Meldanix.Data;
    using System;
    
    
    /// <summary>
    /// This class is Serializable to allow either implicit or explicit serialization into all .NET supported formats.
    /// Note that deserialization requires all fields be both readable and writable; however, data access will not enforce this restriction.
    /// </summary>
    [Serializable()]
    public sealed class x12n835ts3 : DataObject
    {
        
        /// <summary>
        /// This is the static TableDefinition that provides all table metadata to this data object as well as all other data objects in this solution.
        /// </summary>
        [NonSerializedAttribute()]
        private static TableDefinition _tableDef = initTableDef();
        
        
        /// <summary>
        /// This class provides matching property names for automatically generating strongly-typed column collections.
        /// </summary>
        public static class Columns
        {
            
            /// <summary>
            /// Each column object is created against the outer type's static _tableDef, which the
            /// runtime fills through initTableDef before this read; the name string must match a
            /// ColumnDefinition name in initTableDef.
            /// </summary>
            public static readonly IntegerColumn BATCHNUM = DatabaseColumn.Create<IntegerColumn>("batchnum", _tableDef);
            
            public static readonly IntegerColumn ST835NUM = DatabaseColumn.Create<IntegerColumn>("st835num", _tableDef);
            
            public static readonly IntegerColumn LX835NUM = DatabaseColumn.Create<IntegerColumn>("lx835num", _tableDef);
            
            /// <summary>
            /// loopid is a CharColumn backed by a string field; its ColumnDefinition in
            /// initTableDef is CHAR with a size argument of 5.
            /// </summary>
            public static readonly CharColumn LOOPID = DatabaseColumn.Create<CharColumn>("loopid", _tableDef);
            
            public static readonly IntegerColumn SEGPOSITION = DatabaseColumn.Create<IntegerColumn>("segposition", _tableDef);
            
            public static readonly IntegerColumn SETPOSITION = DatabaseColumn.Create<IntegerColumn>("setposition", _tableDef);
            
            /// <summary>
            /// ts301refid is CHAR with a size argument of 30 in initTableDef.
            /// </summary>
            public static readonly CharColumn TS301REFID = DatabaseColumn.Create<CharColumn>("ts301refid", _tableDef);
            
            /// <summary>
            /// ts302facilitycode is CHAR with a size argument of 2 in initTableDef.
            /// </summary>
            public static readonly CharColumn TS302FACILITYCODE = DatabaseColumn.Create<CharColumn>("ts302facilitycode", _tableDef);
            
            /// <summary>
            /// ts303date is a CharColumn backed by a string, not a date type, so no parsing or
            /// format check happens in this class.
            /// </summary>
            public static readonly CharColumn TS303DATE = DatabaseColumn.Create<CharColumn>("ts303date", _tableDef);
            
            /// <summary>
            /// ts304claimcount is an IntegerColumn, backed like the other INTEGER columns by a long
            /// field.
            /// </summary>
            public static readonly IntegerColumn TS304CLAIMCOUNT = DatabaseColumn.Create<IntegerColumn>("ts304claimcount", _tableDef);
            
            /// <summary>
            /// CurrencyColumn entries pair with decimal fields and DECIMAL column definitions.
            /// </summary>
            public static readonly CurrencyColumn TS305CLAIMAMT = DatabaseColumn.Create<CurrencyColumn>("ts305claimamt", _tableDef);
            
            public static readonly CurrencyColumn TS313AMOUNT = DatabaseColumn.Create<CurrencyColumn>("ts313amount", _tableDef);
            
            public static readonly CurrencyColumn TS315AMOUNT = DatabaseColumn.Create<CurrencyColumn>("ts315amount", _tableDef);
            
            public static readonly CurrencyColumn TS317AMOUNT = DatabaseColumn.Create<CurrencyColumn>("ts317amount", _tableDef);
            
            public static readonly CurrencyColumn TS318AMOUNT = DatabaseColumn.Create<CurrencyColumn>("ts318amount", _tableDef);
            
            public static readonly CurrencyColumn TS320AMOUNT = DatabaseColumn.Create<CurrencyColumn>("ts320amount", _tableDef);
            
            public static readonly CurrencyColumn TS321AMOUNT = DatabaseColumn.Create<CurrencyColumn>("ts321amount", _tableDef);
            
            public static readonly CurrencyColumn TS322AMOUNT = DatabaseColumn.Create<CurrencyColumn>("ts322amount", _tableDef);
            
            /// <summary>
            /// ts323pipclaimcount is typed like the amount columns (CurrencyColumn, decimal field,
            /// DECIMAL definition), not like ts304claimcount; changing its type means changing this
            /// line, its property, its field and its ColumnDefinition together.
            /// </summary>
            public static readonly CurrencyColumn TS323PIPCLAIMCOUNT = DatabaseColumn.Create<CurrencyColumn>("ts323pipclaimcount", _tableDef);
            
            public static readonly CurrencyColumn TS324PIPCLAIMAMT = DatabaseColumn.Create<CurrencyColumn>("ts324pipclaimamt", _tableDef);
            
            /// <summary>
            /// All lists the twenty columns in the same order as colDefs. Static field initializers
            /// run in textual order, so All must stay after the fields it references; placed above
            /// them it would capture nulls.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {
                        BATCHNUM,
                        ST835NUM,
                        LX835NUM,
                        LOOPID,
                        SEGPOSITION,
                        SETPOSITION,
                        TS301REFID,
                        TS302FACILITYCODE,
                        TS303DATE,
                        TS304CLAIMCOUNT,
                        TS305CLAIMAMT,
                        TS313AMOUNT,
                        TS315AMOUNT,
                        TS317AMOUNT,
                        TS318AMOUNT,
                        TS320AMOUNT,
                        TS321AMOUNT,
                        TS322AMOUNT,
                        TS323PIPCLAIMCOUNT,
                        TS324PIPCLAIMAMT});
        }
        
        /// <summary>
        /// This class provides constants to allow passing columns into data access methods in a type-safe way.
        /// </summary>
        public static class ColumnNames
        {
            
            /// <summary>
            /// These constants repeat the strings used in Columns and initTableDef; each property
            /// setter passes one of them to setFieldIfDifferent along with the field and the new
            /// value.
            /// </summary>
            public const string BATCHNUM = "batchnum";
            
            public const string ST835NUM = "st835num";
            
            public const string LX835NUM = "lx835num";
            
            public const string LOOPID = "loopid";
            
            public const string SEGPOSITION = "segposition";
            
            public const string SETPOSITION = "setposition";
            
            public const string TS301REFID = "ts301refid";
            
            public const string TS302FACILITYCODE = "ts302facilitycode";
            
            public const string TS303DATE = "ts303date";
            
            public const string TS304CLAIMCOUNT = "ts304claimcount";
            
            public const string TS305CLAIMAMT = "ts305claimamt";
            
            public const string TS313AMOUNT = "ts313amount";
            
            public const string TS315AMOUNT = "ts315amount";
            
            public const string TS317AMOUNT = "ts317amount";
            
            public const string TS318AMOUNT = "ts318amount";
            
            public const string TS320AMOUNT = "ts320amount";
            
            public const string TS321AMOUNT = "ts321amount";
            
            public const string TS322AMOUNT = "ts322amount";
            
            public const string TS323PIPCLAIMCOUNT = "ts323pipclaimcount";
            
            public const string TS324PIPCLAIMAMT = "ts324pipclaimamt";
        }
        
        /// <summary>
        /// Returns the single static definition, so every instance shares one table layout and
        /// holds none of its own.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }
        
        /// <summary>
        /// Each getter returns its backing field directly; each setter passes the field by
        /// reference, the new value and the column's name constant to setFieldIfDifferent rather
        /// than assigning the field itself.
        /// </summary>
        public long batchnum
        {
            get
            {
                return _batchnum;
            }
            set
            {
                setFieldIfDifferent(ref _batchnum, value, ColumnNames.BATCHNUM);
            }
        }
        
        public long st835num
        {
            get
            {
                return _st835num;
            }
            set
            {
                setFieldIfDifferent(ref _st835num, value, ColumnNames.ST835NUM);
            }
        }
        
        public long lx835num
        {
            get
            {
                return _lx835num;
            }
            set
            {
                setFieldIfDifferent(ref _lx835num, value, ColumnNames.LX835NUM);
            }
        }
        
        /// <summary>
        /// The backing field for loopid starts at the shared default string constant, so reading it
        /// before any set or load returns that constant, not null.
        /// </summary>
        public string loopid
        {
            get
            {
                return _loopid;
            }
            set
            {
                setFieldIfDifferent(ref _loopid, value, ColumnNames.LOOPID);
            }
        }
        
        public long segposition
        {
            get
            {
                return _segposition;
            }
            set
            {
                setFieldIfDifferent(ref _segposition, value, ColumnNames.SEGPOSITION);
            }
        }
        
        public long setposition
        {
            get
            {
                return _setposition;
            }
            set
            {
                setFieldIfDifferent(ref _setposition, value, ColumnNames.SETPOSITION);
            }
        }
        
        public string ts301refid
        {
            get
            {
                return _ts301refid;
            }
            set
            {
                setFieldIfDifferent(ref _ts301refid, value, ColumnNames.TS301REFID);
            }
        }
        
        public string ts302facilitycode
        {
            get
            {
                return _ts302facilitycode;
            }
            set
            {
                setFieldIfDifferent(ref _ts302facilitycode, value, ColumnNames.TS302FACILITYCODE);
            }
        }
        
        /// <summary>
        /// Held as a plain string of the CHAR column, so callers supply and read the text form
        /// themselves.
        /// </summary>
        public string ts303date
        {
            get
            {
                return _ts303date;
            }
            set
            {
                setFieldIfDifferent(ref _ts303date, value, ColumnNames.TS303DATE);
            }
        }
        
        /// <summary>
        /// INTEGER columns surface as long properties; ts304claimcount reads 0 until it is set or
        /// mapped.
        /// </summary>
        public long ts304claimcount
        {
            get
            {
                return _ts304claimcount;
            }
            set
            {
                setFieldIfDifferent(ref _ts304claimcount, value, ColumnNames.TS304CLAIMCOUNT);
            }
        }
        
        /// <summary>
        /// Decimal properties read 0m until set or mapped.
        /// </summary>
        public decimal ts305claimamt
        {
            get
            {
                return _ts305claimamt;
            }
            set
            {
                setFieldIfDifferent(ref _ts305claimamt, value, ColumnNames.TS305CLAIMAMT);
            }
        }
        
        public decimal ts313amount
        {
            get
            {
                return _ts313amount;
            }
            set
            {
                setFieldIfDifferent(ref _ts313amount, value, ColumnNames.TS313AMOUNT);
            }
        }
        
        public decimal ts315amount
        {
            get
            {
                return _ts315amount;
            }
            set
            {
                setFieldIfDifferent(ref _ts315amount, value, ColumnNames.TS315AMOUNT);
            }
        }
        
        public decimal ts317amount
        {
            get
            {
                return _ts317amount;
            }
            set
            {
                setFieldIfDifferent(ref _ts317amount, value, ColumnNames.TS317AMOUNT);
            }
        }
        
        public decimal ts318amount
        {
            get
            {
                return _ts318amount;
            }
            set
            {
                setFieldIfDifferent(ref _ts318amount, value, ColumnNames.TS318AMOUNT);
            }
        }
        
        public decimal ts320amount
        {
            get
            {
                return _ts320amount;
            }
            set
            {
                setFieldIfDifferent(ref _ts320amount, value, ColumnNames.TS320AMOUNT);
            }
        }
        
        public decimal ts321amount
        {
            get
            {
                return _ts321amount;
            }
            set
            {
                setFieldIfDifferent(ref _ts321amount, value, ColumnNames.TS321AMOUNT);
            }
        }
        
        public decimal ts322amount
        {
            get
            {
                return _ts322amount;
            }
            set
            {
                setFieldIfDifferent(ref _ts322amount, value, ColumnNames.TS322AMOUNT);
            }
        }
        
        /// <summary>
        /// Exposed as decimal, matching the CurrencyColumn and DECIMAL definition chosen for this
        /// column.
        /// </summary>
        public decimal ts323pipclaimcount
        {
            get
            {
                return _ts323pipclaimcount;
            }
            set
            {
                setFieldIfDifferent(ref _ts323pipclaimcount, value, ColumnNames.TS323PIPCLAIMCOUNT);
            }
        }
        
        public decimal ts324pipclaimamt
        {
            get
            {
                return _ts324pipclaimamt;
            }
            set
            {
                setFieldIfDifferent(ref _ts324pipclaimamt, value, ColumnNames.TS324PIPCLAIMAMT);
            }
        }

        /// <summary>
        /// The four string fields start at a shared default string constant instead of null, so a
        /// new object that is never loaded or set still carries that value for loopid, ts301refid,
        /// ts302facilitycode and ts303date.
        /// </summary>
        private string _loopid = Common.Default.ONBASE_DEFAULT_STRING;
        private string _ts301refid = Common.Default.ONBASE_DEFAULT_STRING;
        private string _ts302facilitycode = Common.Default.ONBASE_DEFAULT_STRING;
        private string _ts303date = Common.Default.ONBASE_DEFAULT_STRING;
        /// <summary>
        /// The numeric fields take the CLR defaults: 0 for the long fields and 0m for the decimal
        /// fields.
        /// </summary>
        private long _batchnum;
        private long _st835num;
        private long _lx835num;
        private long _segposition;
        private long _setposition;
        private long _ts304claimcount;
        private decimal _ts305claimamt;
        private decimal _ts313amount;
        private decimal _ts315amount;
        private decimal _ts317amount;
        private decimal _ts318amount;
        private decimal _ts320amount;
        private decimal _ts321amount;
        private decimal _ts322amount;
        private decimal _ts323pipclaimcount;
        private decimal _ts324pipclaimamt;
        /// <summary>
        /// Cache for TableName; being static, it is shared by all instances and is not part of an
        /// instance's serialized state.
        /// </summary>
        private static string _tableName;
        
        /// <summary>
        /// This property defines the table name for this data object.
        /// </summary>
        public static string TableName
        {
            get
            {
                // On the first read the cache is null and is filled from the CLR type name, giving
                // x12n835ts3, the same text initTableDef passes as the table name. Renaming the
                // class would change this value but not the name in the definition.
                if ((_tableName == null))
                {
                    // In this case, we can just take the name of the CLR type that was generated.
                    _tableName = typeof(x12n835ts3).Name;
                }
                // Later reads return the cached string without touching reflection again.
                return _tableName;
            }
        }
        
        /// <summary>
        /// This method initializes the mapping behavior with data store columns that back this object.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // The lambda captures this instance, so the registered action maps this object's own
            // fields. Each MapColumn call receives the backing field itself by ref, so any value
            // the mapper stores there does not pass through setFieldIfDifferent.
            builder.SetMapAction((IDataObjectMapper objectMapper) =>
            {
                // The calls follow the colDefs order; each pairs a field with the column whose
                // ColumnDefinition names that same field in its Property string.
                objectMapper.MapColumn(ref _batchnum, Columns.BATCHNUM);
                objectMapper.MapColumn(ref _st835num, Columns.ST835NUM);
                objectMapper.MapColumn(ref _lx835num, Columns.LX835NUM);
                objectMapper.MapColumn(ref _loopid, Columns.LOOPID);
                objectMapper.MapColumn(ref _segposition, Columns.SEGPOSITION);
                objectMapper.MapColumn(ref _setposition, Columns.SETPOSITION);
                objectMapper.MapColumn(ref _ts301refid, Columns.TS301REFID);
                objectMapper.MapColumn(ref _ts302facilitycode, Columns.TS302FACILITYCODE);
                objectMapper.MapColumn(ref _ts303date, Columns.TS303DATE);
                objectMapper.MapColumn(ref _ts304claimcount, Columns.TS304CLAIMCOUNT);
                objectMapper.MapColumn(ref _ts305claimamt, Columns.TS305CLAIMAMT);
                objectMapper.MapColumn(ref _ts313amount, Columns.TS313AMOUNT);
                objectMapper.MapColumn(ref _ts315amount, Columns.TS315AMOUNT);
                objectMapper.MapColumn(ref _ts317amount, Columns.TS317AMOUNT);
                objectMapper.MapColumn(ref _ts318amount, Columns.TS318AMOUNT);
                objectMapper.MapColumn(ref _ts320amount, Columns.TS320AMOUNT);
                objectMapper.MapColumn(ref _ts321amount, Columns.TS321AMOUNT);
                objectMapper.MapColumn(ref _ts322amount, Columns.TS322AMOUNT);
                // Field type must agree with the column type: this decimal field pairs with a
                // CurrencyColumn, as the amount fields do.
                objectMapper.MapColumn(ref _ts323pipclaimcount, Columns.TS323PIPCLAIMCOUNT);
                objectMapper.MapColumn(ref _ts324pipclaimamt, Columns.TS324PIPCLAIMAMT);
            });
        }
        
        /// <summary>
        /// This method initializes MaxnumKey for columns that use non-standard key sources.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }
        
        /// <summary>
        /// This property indicates if nonstandard key generation is used.
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            // Returns false, in line with every ColumnDefinition having MaxNumKey set to 0 and
            // with SetMaxnumKey doing nothing.
            get
            {
                return false;
            }
        }
        
        
        /// <summary>
        /// This method initialized the static TableDefinition instance used by all data objects to persist this type.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            // Position in this array matters: the index definitions below pick columns by index,
            // and the Property strings must match the private field names exactly, since they are
            // plain text the compiler does not check.
            ColumnDefinition[] colDefs = new ColumnDefinition[] {
                    new ColumnDefinition("batchnum", DataType.INTEGER) {
                            // Every one of the twenty definitions sets IsPrimary and IsIdentity to
                            // false and MaxNumKey to 0, so no primary key or identity column is
                            // declared for this table.
                            Property = "_batchnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
                    new ColumnDefinition("st835num", DataType.INTEGER) {
                            Property = "_st835num", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
                    new ColumnDefinition("lx835num", DataType.INTEGER) {
                            Property = "_lx835num", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
                    new ColumnDefinition("loopid", DataType.CHAR, (long.Parse("5"))) {
                            // The third constructor argument is a long parsed from a fixed digit
                            // literal when the type initializes; loopid gets 5 here, and the CHAR
                            // columns below get 30, 2 and 8.
                            Property = "_loopid", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
                    new ColumnDefinition("segposition", DataType.INTEGER) {
                            Property = "_segposition", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
                    new ColumnDefinition("setposition", DataType.INTEGER) {
                            Property = "_setposition", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
                    new ColumnDefinition("ts301refid", DataType.CHAR, (long.Parse("30"))) {
                            // ts301refid gets a size argument of 30, the largest of the four CHAR
                            // columns.
                            Property = "_ts301refid", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
                    new ColumnDefinition("ts302facilitycode", DataType.CHAR, (long.Parse("2"))) {
                            // ts302facilitycode gets a size argument of 2.
                            Property = "_ts302facilitycode", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
                    new ColumnDefinition("ts303date", DataType.CHAR, (long.Parse("8"))) {
                            // ts303date is declared CHAR with a size argument of 8, so it stays
                            // text rather than a date type in the table definition.
                            Property = "_ts303date", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
                    new ColumnDefinition("ts304claimcount", DataType.INTEGER) {
                            Property = "_ts304claimcount", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
                    new ColumnDefinition("ts305claimamt", DataType.DECIMAL) {
                            Property = "_ts305claimamt", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
                    new ColumnDefinition("ts313amount", DataType.DECIMAL) {
                            Property = "_ts313amount", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
                    new ColumnDefinition("ts315amount", DataType.DECIMAL) {
                            Property = "_ts315amount", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
                    new ColumnDefinition("ts317amount", DataType.DECIMAL) {
                            Property = "_ts317amount", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
                    new ColumnDefinition("ts318amount", DataType.DECIMAL) {
                            Property = "_ts318amount", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
                    new ColumnDefinition("ts320amount", DataType.DECIMAL) {
                            Property = "_ts320amount", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
                    new ColumnDefinition("ts321amount", DataType.DECIMAL) {
                            Property = "_ts321amount", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
                    new ColumnDefinition("ts322amount", DataType.DECIMAL) {
                            Property = "_ts322amount", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
                    new ColumnDefinition("ts323pipclaimcount", DataType.DECIMAL) {
                            Property = "_ts323pipclaimcount", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
                    new ColumnDefinition("ts324pipclaimamt", DataType.DECIMAL) {
                            Property = "_ts324pipclaimamt", IsPrimary = false, IsIdentity = false, MaxNumKey = 0}};
            // Each index covers one column chosen by array position: colDefs[1] is st835num for
            // x12n835ts31, colDefs[2] is lx835num for x12n835ts32, and colDefs[0] is batchnum for
            // x12n835ts33. Inserting or reordering entries in colDefs would quietly move these
            // indexes onto other columns.
            IndexDefinition[] indexDefs = new IndexDefinition[] {
                    new IndexDefinition("x12n835ts31", new ColumnDefinition[] {
                                    colDefs[1]}, DbSpace.Index),
                    new IndexDefinition("x12n835ts32", new ColumnDefinition[] {
                                    colDefs[2]}, DbSpace.Index),
                    new IndexDefinition("x12n835ts33", new ColumnDefinition[] {
                                    colDefs[0]}, DbSpace.Index)};
            // Ties the table name, the column and index arrays, the data space and the CLR type
            // together; the indexes above go in DbSpace.Index while the table goes in
            // DbSpace.Data, and the final string argument is passed through as written.
            return new TableDefinition("x12n835ts3", colDefs, indexDefs, DbSpace.Data, typeof(x12n835ts3), "dranerel");
        }
    }
}
