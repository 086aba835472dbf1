/*
 * Defines five persistent record types on the Meldanix.Data DataObject base, each describing one
 * database table: ufsigfields, ufstring, ufstringref, uftheme and ufthemepart. Every class follows
 * the same pattern: a static TableDefinition built once by initTableDef during type
 * initialization, a nested Columns class of typed column objects bound to that definition, string
 * constants in ColumnNames, and properties whose setters go through the inherited
 * setFieldIfDifferent. InitializeColumns registers a delegate that hands the mapper each private
 * field by reference together with its column object. Only ufstring and uftheme fill their own
 * integer primary key in SetMaxnumKey, and only while it is still zero; the other three classes
 * assign no key values themselves.
 */
namespace FenteLor
{
    using Meldanix.Data;
    using System;
    
    
    /// <summary>
    /// Record for the ufsigfields table. It has no primary-key column, so rows can only be found
    /// through the non-unique ufsigfields1 index built in initTableDef. It stores its table in
    /// DbSpace.EntDef rather than the Groupware space used by the other four classes.
    /// </summary>
    [Serializable()]
    public sealed class ufsigfields : DataObject
    {
        
        /// <summary>
        /// Typed column objects used for query building, each created against _tableDef. Reading
        /// _tableDef from this nested class triggers the outer class's static initialization first,
        /// so the definition exists before any column object is made.
        /// </summary>
        public static class Columns
        {
            
            public static readonly IntegerColumn UFFORMNUM = DatabaseColumn.Create<IntegerColumn>("ufformnum", _tableDef);
            
            public static readonly IntegerColumn FORMREVNUM = DatabaseColumn.Create<IntegerColumn>("formrevnum", _tableDef);
            
            public static readonly IntegerColumn SIGDEFNUM = DatabaseColumn.Create<IntegerColumn>("sigdefnum", _tableDef);
            
            public static readonly CharColumn UFFIELDKEY = DatabaseColumn.Create<CharColumn>("uffieldkey", _tableDef);
            
            public static readonly IntegerColumn SEQNUM = DatabaseColumn.Create<IntegerColumn>("seqnum", _tableDef);
            
            /// <summary>
            /// Aggregate of all five columns, in the same order as the array built by initTableDef.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {
                        UFFORMNUM,
                        FORMREVNUM,
                        SIGDEFNUM,
                        UFFIELDKEY,
                        SEQNUM});
        }
        
        /// <summary>
        /// Plain string constants for the same column names. They repeat the literals used in
        /// Columns and initTableDef, so a rename must touch all three places.
        /// </summary>
        public static class ColumnNames
        {
            
            public const string UFFORMNUM = "ufformnum";
            
            public const string FORMREVNUM = "formrevnum";
            
            public const string SIGDEFNUM = "sigdefnum";
            
            public const string UFFIELDKEY = "uffieldkey";
            
            public const string SEQNUM = "seqnum";
        }
        
        private long _ufformnum;
        
        private long _formrevnum;
        
        private long _sigdefnum;
        
        /// <summary>
        /// Built once per type by initTableDef while the type is initialized. Because it is static,
        /// every instance shares the one definition.
        /// </summary>
        [NonSerializedAttribute()]
        private static TableDefinition _tableDef = initTableDef();
        
        private long _seqnum;
        
        /// <summary>
        /// Cache for TableName, filled lazily on first read.
        /// </summary>
        private static string _tableName;

        /// <summary>
        /// String fields start at the shared default string from Common.Default instead of null, so
        /// a new instance carries that value until a caller assigns one.
        /// </summary>
        private string _uffieldkey = global::FenteLor.Common.Default.ONBASE_DEFAULT_STRING;

        /// <summary>
        /// Hands the base class the same static definition for every instance.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }
        
        public long ufformnum
        {
            get
            {
                return this._ufformnum;
            }
            set
            {
                // Setters do not assign directly: they call the inherited setFieldIfDifferent with
                // the field by reference and the column name. Every property in this file repeats
                // this pattern.
                this.setFieldIfDifferent<long>(ref this._ufformnum, value, "ufformnum");
            }
        }
        
        public long formrevnum
        {
            get
            {
                return this._formrevnum;
            }
            set
            {
                this.setFieldIfDifferent<long>(ref this._formrevnum, value, "formrevnum");
            }
        }
        
        public long sigdefnum
        {
            get
            {
                return this._sigdefnum;
            }
            set
            {
                this.setFieldIfDifferent<long>(ref this._sigdefnum, value, "sigdefnum");
            }
        }
        
        public string uffieldkey
        {
            get
            {
                return this._uffieldkey;
            }
            set
            {
                this.setFieldIfDifferent<string>(ref this._uffieldkey, value, "uffieldkey");
            }
        }
        
        public long seqnum
        {
            get
            {
                return this._seqnum;
            }
            set
            {
                this.setFieldIfDifferent<long>(ref this._seqnum, value, "seqnum");
            }
        }
        
        /// <summary>
        /// Returns the class name via reflection. It matches the literal table name given to
        /// TableDefinition only while the two are spelled alike, and renaming the class changes
        /// this value but not that literal.
        /// </summary>
        public static string TableName
        {
            get
            {
                // This lazy fill is unsynchronized. Concurrent first reads may each compute the
                // name, but they all compute the same string.
                if ((_tableName == null))
                {
                    _tableName = typeof(ufsigfields).Name;
                }
                return _tableName;
            }
        }
        
        /// <summary>
        /// Registers a delegate rather than mapping immediately. The delegate captures this, so
        /// each call maps the fields of the instance that registered it, pairing each field by
        /// reference with its object from Columns.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(delegate(IDataObjectMapper objectMapper)
                        {
                            objectMapper.MapColumn(ref this._ufformnum, ufsigfields.Columns.UFFORMNUM);
                            objectMapper.MapColumn(ref this._formrevnum, ufsigfields.Columns.FORMREVNUM);
                            objectMapper.MapColumn(ref this._sigdefnum, ufsigfields.Columns.SIGDEFNUM);
                            objectMapper.MapColumn(ref this._uffieldkey, ufsigfields.Columns.UFFIELDKEY);
                            objectMapper.MapColumn(ref this._seqnum, ufsigfields.Columns.SEQNUM);
                        });
        }
        
        /// <summary>
        /// Empty. No column of this table has a nonzero MaxNumKey, and nothing here assigns a key
        /// value.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }
        
        /// <summary>
        /// Returns false here, as it does in the other four classes in this file.
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            get
            {
                return false;
            }
        }

        public ufsigfields()
        {
        }
        
        /// <summary>
        /// Builds the five column definitions and the one index. It runs from the _tableDef
        /// initializer, before any instance exists.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            ColumnDefinition[] Columns = new ColumnDefinition[5];
            Columns[0] = new ColumnDefinition("ufformnum", DataType.Integer);
            // Property names the private backing field, not the public property, so renaming a
            // field requires updating this string as well.
            Columns[0].Property = "_ufformnum";
            // No column in this table is primary or identity, and every MaxNumKey is 0, which
            // matches the empty SetMaxnumKey.
            Columns[0].IsPrimary = false;
            Columns[0].IsIdentity = false;
            Columns[0].MaxNumKey = 0;
            Columns[1] = new ColumnDefinition("formrevnum", DataType.Integer);
            Columns[1].Property = "_formrevnum";
            Columns[1].IsPrimary = false;
            Columns[1].IsIdentity = false;
            Columns[1].MaxNumKey = 0;
            Columns[2] = new ColumnDefinition("sigdefnum", DataType.Integer);
            Columns[2].Property = "_sigdefnum";
            Columns[2].IsPrimary = false;
            Columns[2].IsIdentity = false;
            Columns[2].MaxNumKey = 0;
            // The field key is a Char column of length 75. ufstringref declares the same column
            // with the same length.
            Columns[3] = new ColumnDefinition("uffieldkey", DataType.Char, 75L);
            Columns[3].Property = "_uffieldkey";
            Columns[3].IsPrimary = false;
            Columns[3].IsIdentity = false;
            Columns[3].MaxNumKey = 0;
            Columns[4] = new ColumnDefinition("seqnum", DataType.Integer);
            Columns[4].Property = "_seqnum";
            Columns[4].IsPrimary = false;
            Columns[4].IsIdentity = false;
            Columns[4].MaxNumKey = 0;
            // The single index covers ufformnum, formrevnum and sigdefnum, in that order. It is
            // not marked unique, so the definition allows repeated triples, for example several
            // rows sharing one triple that differ only in seqnum or uffieldkey.
            IndexDefinition[] Indexes = new IndexDefinition[1];
            Indexes[0] = new IndexDefinition("ufsigfields1", new ColumnDefinition[] {
                                Columns[0],
                                Columns[1],
                                Columns[2]}, DbSpace.EntDef);
            // The table name literal here is independent of TableName, which reads the class name
            // instead.
            return new TableDefinition("ufsigfields", Columns, Indexes, DbSpace.EntDef, typeof(ufsigfields), "dranerel");
        }
    }
    
    /// <summary>
    /// Record for the ufstring table, keyed by ufstringnum and holding the widest text column in
    /// this file. It is one of the two classes here that generate their own key.
    /// </summary>
    [Serializable()]
    public sealed class ufstring : DataObject
    {
        
        /// <summary>
        /// Column objects bound to this class's own _tableDef. The names Columns and ColumnNames
        /// repeat across all five classes, so references must be qualified by class, as
        /// InitializeColumns does.
        /// </summary>
        public static class Columns
        {
            
            public static readonly IntegerColumn UFSTRINGNUM = DatabaseColumn.Create<IntegerColumn>("ufstringnum", _tableDef);
            
            public static readonly IntegerColumn EXPORTLCID = DatabaseColumn.Create<IntegerColumn>("exportlcid", _tableDef);
            
            public static readonly VarcharColumn UFSTRINGVALUE = DatabaseColumn.Create<VarcharColumn>("ufstringvalue", _tableDef);
            
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
            
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {
                        UFSTRINGNUM,
                        EXPORTLCID,
                        UFSTRINGVALUE,
                        FLAGS});
        }
        
        public static class ColumnNames
        {
            
            public const string UFSTRINGNUM = "ufstringnum";
            
            public const string EXPORTLCID = "exportlcid";
            
            public const string UFSTRINGVALUE = "ufstringvalue";
            
            public const string FLAGS = "flags";
        }
        
        private long _ufstringnum;
        
        private long _exportlcid;
        
        [NonSerializedAttribute()]
        private static TableDefinition _tableDef = initTableDef();
        
        private long _flags;
        
        private static string _tableName;

        private string _ufstringvalue = global::FenteLor.Common.Default.ONBASE_DEFAULT_STRING;

        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }
        
        public long ufstringnum
        {
            get
            {
                return this._ufstringnum;
            }
            set
            {
                this.setFieldIfDifferent<long>(ref this._ufstringnum, value, "ufstringnum");
            }
        }
        
        public long exportlcid
        {
            get
            {
                return this._exportlcid;
            }
            set
            {
                this.setFieldIfDifferent<long>(ref this._exportlcid, value, "exportlcid");
            }
        }
        
        public string ufstringvalue
        {
            get
            {
                return this._ufstringvalue;
            }
            set
            {
                this.setFieldIfDifferent<string>(ref this._ufstringvalue, value, "ufstringvalue");
            }
        }
        
        public long flags
        {
            get
            {
                return this._flags;
            }
            set
            {
                this.setFieldIfDifferent<long>(ref this._flags, value, "flags");
            }
        }
        
        public static string TableName
        {
            get
            {
                if ((_tableName == null))
                {
                    _tableName = typeof(ufstring).Name;
                }
                return _tableName;
            }
        }
        
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // Same delegate pattern as in ufsigfields, mapping four fields to their columns.
            builder.SetMapAction(delegate(IDataObjectMapper objectMapper)
                        {
                            objectMapper.MapColumn(ref this._ufstringnum, ufstring.Columns.UFSTRINGNUM);
                            objectMapper.MapColumn(ref this._exportlcid, ufstring.Columns.EXPORTLCID);
                            objectMapper.MapColumn(ref this._ufstringvalue, ufstring.Columns.UFSTRINGVALUE);
                            objectMapper.MapColumn(ref this._flags, ufstring.Columns.FLAGS);
                        });
        }
        
        /// <summary>
        /// Generates a key only while ufstringnum is still 0, which is the default for a new
        /// instance. A fresh object gets a value from KeyGenerator.GenerateLegacyKey for
        /// LegacyKeys.UFStringNum, while one already holding, say, 42 keeps 42. Calling this twice
        /// therefore never replaces a key.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
            if ((this.ufstringnum == 0))
            {
                // Assigns through the property, so the new key goes through setFieldIfDifferent
                // like any other edit.
                this.ufstringnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.UFStringNum);
            }
        }
        
        public override bool UseNonStandardKeyGeneration
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// The parameterless constructor leaves ufstringnum at 0, which is the condition
        /// SetMaxnumKey tests.
        /// </summary>
        public ufstring()
        {
        }
        
        /// <summary>
        /// Builds four columns and two indexes, all in DbSpace.Groupware.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            ColumnDefinition[] Columns = new ColumnDefinition[4];
            Columns[0] = new ColumnDefinition("ufstringnum", DataType.Integer);
            Columns[0].Property = "_ufstringnum";
            // ufstringnum is the primary column and the only column in this class with a nonzero
            // MaxNumKey.
            Columns[0].IsPrimary = true;
            Columns[0].IsIdentity = false;
            Columns[0].MaxNumKey = 914;
            Columns[1] = new ColumnDefinition("exportlcid", DataType.Integer);
            Columns[1].Property = "_exportlcid";
            Columns[1].IsPrimary = false;
            Columns[1].IsIdentity = false;
            Columns[1].MaxNumKey = 0;
            // Varchar with length 64000, far wider than the Char columns of length 75 or 250
            // elsewhere in this file.
            Columns[2] = new ColumnDefinition("ufstringvalue", DataType.Varchar, 64000L);
            Columns[2].Property = "_ufstringvalue";
            Columns[2].IsPrimary = false;
            Columns[2].IsIdentity = false;
            Columns[2].MaxNumKey = 0;
            Columns[3] = new ColumnDefinition("flags", DataType.Integer);
            Columns[3].Property = "_flags";
            Columns[3].IsPrimary = false;
            Columns[3].IsIdentity = false;
            Columns[3].MaxNumKey = 0;
            // ufstring1 makes ufstringnum unique. ufstring2 orders by exportlcid, then
            // ufstringnum, and is not unique, so many rows may share one exportlcid.
            IndexDefinition[] Indexes = new IndexDefinition[2];
            Indexes[0] = new IndexDefinition("ufstring1", new ColumnDefinition[] {
                                Columns[0]}, DbSpace.Groupware);
            Indexes[0].IsUnique = true;
            Indexes[1] = new IndexDefinition("ufstring2", new ColumnDefinition[] {
                                Columns[1],
                                Columns[0]}, DbSpace.Groupware);
            return new TableDefinition("ufstring", Columns, Indexes, DbSpace.Groupware, typeof(ufstring), "dranerel");
        }
    }
    
    /// <summary>
    /// Record for the ufstringref table, which carries a ufstringnum column alongside form, field
    /// and type columns. It has no primary key and generates no key. The definition declares no
    /// constraint tying its ufstringnum to ufstring's key.
    /// </summary>
    [Serializable()]
    public sealed class ufstringref : DataObject
    {
        
        public static class Columns
        {
            
            public static readonly IntegerColumn UFFORMNUM = DatabaseColumn.Create<IntegerColumn>("ufformnum", _tableDef);
            
            public static readonly IntegerColumn FORMREVNUM = DatabaseColumn.Create<IntegerColumn>("formrevnum", _tableDef);
            
            public static readonly IntegerColumn UFSTRINGTYPE = DatabaseColumn.Create<IntegerColumn>("ufstringtype", _tableDef);
            
            public static readonly CharColumn UFFIELDKEY = DatabaseColumn.Create<CharColumn>("uffieldkey", _tableDef);
            
            public static readonly IntegerColumn UFUSERACTOPTNUM = DatabaseColumn.Create<IntegerColumn>("ufuseractoptnum", _tableDef);
            
            public static readonly IntegerColumn UFATTACHDTNUM = DatabaseColumn.Create<IntegerColumn>("ufattachdtnum", _tableDef);
            
            public static readonly IntegerColumn UFSTRINGNUM = DatabaseColumn.Create<IntegerColumn>("ufstringnum", _tableDef);
            
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
            
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {
                        UFFORMNUM,
                        FORMREVNUM,
                        UFSTRINGTYPE,
                        UFFIELDKEY,
                        UFUSERACTOPTNUM,
                        UFATTACHDTNUM,
                        UFSTRINGNUM,
                        FLAGS});
        }
        
        public static class ColumnNames
        {
            
            public const string UFFORMNUM = "ufformnum";
            
            public const string FORMREVNUM = "formrevnum";
            
            public const string UFSTRINGTYPE = "ufstringtype";
            
            public const string UFFIELDKEY = "uffieldkey";
            
            public const string UFUSERACTOPTNUM = "ufuseractoptnum";
            
            public const string UFATTACHDTNUM = "ufattachdtnum";
            
            public const string UFSTRINGNUM = "ufstringnum";
            
            public const string FLAGS = "flags";
        }
        
        private long _ufformnum;
        
        private long _formrevnum;
        
        private long _ufstringtype;
        
        [NonSerializedAttribute()]
        private static TableDefinition _tableDef = initTableDef();
        
        private long _ufuseractoptnum;
        
        private long _ufattachdtnum;
        
        private long _ufstringnum;
        
        private long _flags;
        
        private static string _tableName;

        private string _uffieldkey = global::FenteLor.Common.Default.ONBASE_DEFAULT_STRING;

        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }
        
        public long ufformnum
        {
            get
            {
                return this._ufformnum;
            }
            set
            {
                this.setFieldIfDifferent<long>(ref this._ufformnum, value, "ufformnum");
            }
        }
        
        public long formrevnum
        {
            get
            {
                return this._formrevnum;
            }
            set
            {
                this.setFieldIfDifferent<long>(ref this._formrevnum, value, "formrevnum");
            }
        }
        
        public long ufstringtype
        {
            get
            {
                return this._ufstringtype;
            }
            set
            {
                this.setFieldIfDifferent<long>(ref this._ufstringtype, value, "ufstringtype");
            }
        }
        
        public string uffieldkey
        {
            get
            {
                return this._uffieldkey;
            }
            set
            {
                this.setFieldIfDifferent<string>(ref this._uffieldkey, value, "uffieldkey");
            }
        }
        
        public long ufuseractoptnum
        {
            get
            {
                return this._ufuseractoptnum;
            }
            set
            {
                this.setFieldIfDifferent<long>(ref this._ufuseractoptnum, value, "ufuseractoptnum");
            }
        }
        
        public long ufattachdtnum
        {
            get
            {
                return this._ufattachdtnum;
            }
            set
            {
                this.setFieldIfDifferent<long>(ref this._ufattachdtnum, value, "ufattachdtnum");
            }
        }
        
        public long ufstringnum
        {
            get
            {
                return this._ufstringnum;
            }
            set
            {
                this.setFieldIfDifferent<long>(ref this._ufstringnum, value, "ufstringnum");
            }
        }
        
        public long flags
        {
            get
            {
                return this._flags;
            }
            set
            {
                this.setFieldIfDifferent<long>(ref this._flags, value, "flags");
            }
        }
        
        /// <summary>
        /// Same lazy class-name cache as in ufsigfields; here it yields ufstringref.
        /// </summary>
        public static string TableName
        {
            get
            {
                if ((_tableName == null))
                {
                    _tableName = typeof(ufstringref).Name;
                }
                return _tableName;
            }
        }
        
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(delegate(IDataObjectMapper objectMapper)
                        {
                            objectMapper.MapColumn(ref this._ufformnum, ufstringref.Columns.UFFORMNUM);
                            objectMapper.MapColumn(ref this._formrevnum, ufstringref.Columns.FORMREVNUM);
                            objectMapper.MapColumn(ref this._ufstringtype, ufstringref.Columns.UFSTRINGTYPE);
                            objectMapper.MapColumn(ref this._uffieldkey, ufstringref.Columns.UFFIELDKEY);
                            objectMapper.MapColumn(ref this._ufuseractoptnum, ufstringref.Columns.UFUSERACTOPTNUM);
                            objectMapper.MapColumn(ref this._ufattachdtnum, ufstringref.Columns.UFATTACHDTNUM);
                            objectMapper.MapColumn(ref this._ufstringnum, ufstringref.Columns.UFSTRINGNUM);
                            objectMapper.MapColumn(ref this._flags, ufstringref.Columns.FLAGS);
                        });
        }
        
        /// <summary>
        /// Empty. ufstringnum here is an ordinary column with MaxNumKey 0, so unlike
        /// ufstring.SetMaxnumKey, nothing in this class assigns it.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }
        
        public override bool UseNonStandardKeyGeneration
        {
            get
            {
                return false;
            }
        }

        public ufstringref()
        {
        }
        
        /// <summary>
        /// Eight columns, none primary, and two non-unique indexes.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            ColumnDefinition[] Columns = new ColumnDefinition[8];
            Columns[0] = new ColumnDefinition("ufformnum", DataType.Integer);
            Columns[0].Property = "_ufformnum";
            Columns[0].IsPrimary = false;
            Columns[0].IsIdentity = false;
            Columns[0].MaxNumKey = 0;
            Columns[1] = new ColumnDefinition("formrevnum", DataType.Integer);
            Columns[1].Property = "_formrevnum";
            Columns[1].IsPrimary = false;
            Columns[1].IsIdentity = false;
            Columns[1].MaxNumKey = 0;
            Columns[2] = new ColumnDefinition("ufstringtype", DataType.Integer);
            Columns[2].Property = "_ufstringtype";
            Columns[2].IsPrimary = false;
            Columns[2].IsIdentity = false;
            Columns[2].MaxNumKey = 0;
            // Same Char length 75 as ufsigfields.uffieldkey, so a value that fits one column fits
            // the other.
            Columns[3] = new ColumnDefinition("uffieldkey", DataType.Char, 75L);
            Columns[3].Property = "_uffieldkey";
            Columns[3].IsPrimary = false;
            Columns[3].IsIdentity = false;
            Columns[3].MaxNumKey = 0;
            Columns[4] = new ColumnDefinition("ufuseractoptnum", DataType.Integer);
            Columns[4].Property = "_ufuseractoptnum";
            Columns[4].IsPrimary = false;
            Columns[4].IsIdentity = false;
            Columns[4].MaxNumKey = 0;
            Columns[5] = new ColumnDefinition("ufattachdtnum", DataType.Integer);
            Columns[5].Property = "_ufattachdtnum";
            Columns[5].IsPrimary = false;
            Columns[5].IsIdentity = false;
            Columns[5].MaxNumKey = 0;
            // Indexed on its own by ufstringref2, but not a primary column.
            Columns[6] = new ColumnDefinition("ufstringnum", DataType.Integer);
            Columns[6].Property = "_ufstringnum";
            Columns[6].IsPrimary = false;
            Columns[6].IsIdentity = false;
            Columns[6].MaxNumKey = 0;
            Columns[7] = new ColumnDefinition("flags", DataType.Integer);
            Columns[7].Property = "_flags";
            Columns[7].IsPrimary = false;
            Columns[7].IsIdentity = false;
            Columns[7].MaxNumKey = 0;
            // ufstringref1 covers ufformnum and formrevnum, and ufstringref2 covers ufstringnum
            // alone. Neither is unique, so several rows may name the same ufformnum and formrevnum
            // pair or the same string number.
            IndexDefinition[] Indexes = new IndexDefinition[2];
            Indexes[0] = new IndexDefinition("ufstringref1", new ColumnDefinition[] {
                                Columns[0],
                                Columns[1]}, DbSpace.Groupware);
            Indexes[1] = new IndexDefinition("ufstringref2", new ColumnDefinition[] {
                                Columns[6]}, DbSpace.Groupware);
            return new TableDefinition("ufstringref", Columns, Indexes, DbSpace.Groupware, typeof(ufstringref), "dranerel");
        }
    }
    
    /// <summary>
    /// Record for the uftheme table, holding a generated number, a name and a last-modified time.
    /// Both the number and the name are declared unique.
    /// </summary>
    [Serializable()]
    public sealed class uftheme : DataObject
    {
        
        public static class Columns
        {
            
            public static readonly IntegerColumn UFTHEMENUM = DatabaseColumn.Create<IntegerColumn>("ufthemenum", _tableDef);
            
            public static readonly CharColumn UFTHEMENAME = DatabaseColumn.Create<CharColumn>("ufthemename", _tableDef);
            
            public static readonly DateTimeColumn LASTMODIFIED = DatabaseColumn.Create<DateTimeColumn>("lastmodified", _tableDef);
            
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {
                        UFTHEMENUM,
                        UFTHEMENAME,
                        LASTMODIFIED});
        }
        
        public static class ColumnNames
        {
            
            public const string UFTHEMENUM = "ufthemenum";
            
            public const string UFTHEMENAME = "ufthemename";
            
            public const string LASTMODIFIED = "lastmodified";
        }
        
        private long _ufthemenum;
        
        [NonSerializedAttribute()]
        private static TableDefinition _tableDef = initTableDef();
        
        private static string _tableName;
        /// <summary>
        /// Initialized explicitly from Common.Default, like the string fields, so a new theme
        /// carries that value until one is set.
        /// </summary>
        private System.DateTime _lastmodified = global::FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;

        private string _ufthemename = global::FenteLor.Common.Default.ONBASE_DEFAULT_STRING;

        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }
        
        public long ufthemenum
        {
            get
            {
                return this._ufthemenum;
            }
            set
            {
                this.setFieldIfDifferent<long>(ref this._ufthemenum, value, "ufthemenum");
            }
        }
        
        public string ufthemename
        {
            get
            {
                return this._ufthemename;
            }
            set
            {
                this.setFieldIfDifferent<string>(ref this._ufthemename, value, "ufthemename");
            }
        }
        
        public System.DateTime lastmodified
        {
            get
            {
                return this._lastmodified;
            }
            set
            {
                this.setFieldIfDifferent<System.DateTime>(ref this._lastmodified, value, "lastmodified");
            }
        }
        
        public static string TableName
        {
            get
            {
                if ((_tableName == null))
                {
                    _tableName = typeof(uftheme).Name;
                }
                return _tableName;
            }
        }
        
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(delegate(IDataObjectMapper objectMapper)
                        {
                            objectMapper.MapColumn(ref this._ufthemenum, uftheme.Columns.UFTHEMENUM);
                            objectMapper.MapColumn(ref this._ufthemename, uftheme.Columns.UFTHEMENAME);
                            objectMapper.MapColumn(ref this._lastmodified, uftheme.Columns.LASTMODIFIED);
                        });
        }
        
        /// <summary>
        /// Same pattern as ufstring. A zero ufthemenum is replaced by GenerateLegacyKey for
        /// LegacyKeys.UFThemeNum, and a nonzero one is left as it is.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
            if ((this.ufthemenum == 0))
            {
                this.ufthemenum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.UFThemeNum);
            }
        }
        
        public override bool UseNonStandardKeyGeneration
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// ufthemenum starts at 0 and stays there until SetMaxnumKey or a caller sets it.
        /// </summary>
        public uftheme()
        {
        }
        
        /// <summary>
        /// Builds three columns and two unique indexes.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            ColumnDefinition[] Columns = new ColumnDefinition[3];
            Columns[0] = new ColumnDefinition("ufthemenum", DataType.Integer);
            Columns[0].Property = "_ufthemenum";
            Columns[0].IsPrimary = true;
            Columns[0].IsIdentity = false;
            // The primary column, and the only column here with a nonzero MaxNumKey, matching the
            // key generation in SetMaxnumKey.
            Columns[0].MaxNumKey = 713;
            // The name has length 75 and is made unique by uftheme2 below.
            Columns[1] = new ColumnDefinition("ufthemename", DataType.Char, 75L);
            Columns[1].Property = "_ufthemename";
            Columns[1].IsPrimary = false;
            Columns[1].IsIdentity = false;
            Columns[1].MaxNumKey = 0;
            Columns[2] = new ColumnDefinition("lastmodified", DataType.Datetime);
            Columns[2].Property = "_lastmodified";
            Columns[2].IsPrimary = false;
            Columns[2].IsIdentity = false;
            Columns[2].MaxNumKey = 0;
            // uftheme1 makes the number unique and uftheme2 makes the name unique. The definition
            // therefore forbids two themes sharing one ufthemename, even when their numbers
            // differ.
            IndexDefinition[] Indexes = new IndexDefinition[2];
            Indexes[0] = new IndexDefinition("uftheme1", new ColumnDefinition[] {
                                Columns[0]}, DbSpace.Groupware);
            Indexes[0].IsUnique = true;
            Indexes[1] = new IndexDefinition("uftheme2", new ColumnDefinition[] {
                                Columns[1]}, DbSpace.Groupware);
            Indexes[1].IsUnique = true;
            return new TableDefinition("uftheme", Columns, Indexes, DbSpace.Groupware, typeof(uftheme), "dranerel");
        }
    }
    
    /// <summary>
    /// Record for the ufthemepart table, holding name-value rows grouped by ufthemenum. It is keyed
    /// by the pair of ufthemenum and ufthemepartname.
    /// </summary>
    [Serializable()]
    public sealed class ufthemepart : DataObject
    {
        
        public static class Columns
        {
            
            public static readonly IntegerColumn UFTHEMENUM = DatabaseColumn.Create<IntegerColumn>("ufthemenum", _tableDef);
            
            public static readonly CharColumn UFTHEMEPARTNAME = DatabaseColumn.Create<CharColumn>("ufthemepartname", _tableDef);
            
            public static readonly CharColumn UFTHEMEPARTVALUE = DatabaseColumn.Create<CharColumn>("ufthemepartvalue", _tableDef);
            
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {
                        UFTHEMENUM,
                        UFTHEMEPARTNAME,
                        UFTHEMEPARTVALUE});
        }
        
        public static class ColumnNames
        {
            
            public const string UFTHEMENUM = "ufthemenum";
            
            public const string UFTHEMEPARTNAME = "ufthemepartname";
            
            public const string UFTHEMEPARTVALUE = "ufthemepartvalue";
        }
        
        private long _ufthemenum;
        
        [NonSerializedAttribute()]
        private static TableDefinition _tableDef = initTableDef();
        
        private static string _tableName;

        private string _ufthemepartname = global::FenteLor.Common.Default.ONBASE_DEFAULT_STRING;

        private string _ufthemepartvalue = global::FenteLor.Common.Default.ONBASE_DEFAULT_STRING;

        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }
        
        public long ufthemenum
        {
            get
            {
                return this._ufthemenum;
            }
            set
            {
                this.setFieldIfDifferent<long>(ref this._ufthemenum, value, "ufthemenum");
            }
        }
        
        public string ufthemepartname
        {
            get
            {
                return this._ufthemepartname;
            }
            set
            {
                this.setFieldIfDifferent<string>(ref this._ufthemepartname, value, "ufthemepartname");
            }
        }
        
        public string ufthemepartvalue
        {
            get
            {
                return this._ufthemepartvalue;
            }
            set
            {
                this.setFieldIfDifferent<string>(ref this._ufthemepartvalue, value, "ufthemepartvalue");
            }
        }
        
        public static string TableName
        {
            get
            {
                if ((_tableName == null))
                {
                    _tableName = typeof(ufthemepart).Name;
                }
                return _tableName;
            }
        }
        
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(delegate(IDataObjectMapper objectMapper)
                        {
                            objectMapper.MapColumn(ref this._ufthemenum, ufthemepart.Columns.UFTHEMENUM);
                            objectMapper.MapColumn(ref this._ufthemepartname, ufthemepart.Columns.UFTHEMEPARTNAME);
                            objectMapper.MapColumn(ref this._ufthemepartvalue, ufthemepart.Columns.UFTHEMEPARTVALUE);
                        });
        }
        
        /// <summary>
        /// Empty, so both key columns must come from the caller. ufthemenum is not generated here,
        /// even though uftheme generates its own ufthemenum.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }
        
        public override bool UseNonStandardKeyGeneration
        {
            get
            {
                return false;
            }
        }

        public ufthemepart()
        {
        }
        
        /// <summary>
        /// Three columns, a two-column primary key and one index.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            ColumnDefinition[] Columns = new ColumnDefinition[3];
            Columns[0] = new ColumnDefinition("ufthemenum", DataType.Integer);
            Columns[0].Property = "_ufthemenum";
            // ufthemenum and ufthemepartname are both marked primary, so the key is the pair. For
            // example, (7, a) and (7, b) are distinct keys, while a second (7, a) repeats an
            // existing one.
            Columns[0].IsPrimary = true;
            Columns[0].IsIdentity = false;
            Columns[0].MaxNumKey = 0;
            Columns[1] = new ColumnDefinition("ufthemepartname", DataType.Char, 75L);
            Columns[1].Property = "_ufthemepartname";
            Columns[1].IsPrimary = true;
            Columns[1].IsIdentity = false;
            Columns[1].MaxNumKey = 0;
            // The value column has length 250, wider than the 75 allowed for the part name.
            Columns[2] = new ColumnDefinition("ufthemepartvalue", DataType.Char, 250L);
            Columns[2].Property = "_ufthemepartvalue";
            Columns[2].IsPrimary = false;
            Columns[2].IsIdentity = false;
            Columns[2].MaxNumKey = 0;
            // The only index covers ufthemenum alone and is not unique, which lets all rows for
            // one theme number be found through it. The two-column key is expressed through
            // IsPrimary, not through an index here.
            IndexDefinition[] Indexes = new IndexDefinition[1];
            Indexes[0] = new IndexDefinition("ufthemepart1", new ColumnDefinition[] {
                                Columns[0]}, DbSpace.Groupware);
            return new TableDefinition("ufthemepart", Columns, Indexes, DbSpace.Groupware, typeof(ufthemepart), "dranerel");
        }
    }
}
