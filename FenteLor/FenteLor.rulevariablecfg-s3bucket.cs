/*
 * Five sealed DataObject subclasses, each describing one database table and holding one row of it
 * in private fields. In every class, the property setters pass the field, the new value and the
 * column name to the base helper setFieldIfDifferent. Each class builds its table layout once,
 * through a static initializer that calls initTableDef. InitializeColumns registers a lambda that
 * binds each field to its Columns descriptor, in the same order as the column definitions. Columns
 * and ColumnNames expose the same names as descriptors and as constants. Only s3bucket fills in
 * its own key, inside SetMaxnumKey, and only while that key is still zero.
 */
namespace FenteLor
{
    /// <summary>
    /// Row type for the rulevariablecfg table: four columns, none declared primary, and one index
    /// on variablenum.
    /// </summary>
    [System.Serializable]
    public sealed class rulevariablecfg : Meldanix.Data.DataObject
    {
        /// <summary>
        /// Numeric fields start at zero by language default until a caller or the map action writes
        /// them.
        /// </summary>
        private long _variablenum;
        private long _flags;
        private long _seqnum;
        /// <summary>
        /// Stays null until the first read of TableName, which then fills and keeps it.
        /// </summary>
        private static string _tableName;
        /// <summary>
        /// Every instance returns the same static definition object, which is built once when the
        /// type initializes.
        /// </summary>
        protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }
        /// <summary>
        /// The setter hands the field by reference to the base helper so the helper can write it;
        /// the name string must stay equal to the column name in initTableDef and ColumnNames.
        /// </summary>
        public long variablenum
        {
            get
            {
                return this._variablenum;
            }
            set
            {
                base.setFieldIfDifferent<long>(ref this._variablenum, value, "variablenum");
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
                base.setFieldIfDifferent<long>(ref this._flags, value, "flags");
            }
        }
        /// <summary>
        /// Backed by _configxml, declared near the end of the class with its own initializer; the
        /// column is a String of length 64000, the longest in this document.
        /// </summary>
        public string configxml
        {
            get
            {
                return this._configxml;
            }
            set
            {
                base.setFieldIfDifferent<string>(ref this._configxml, value, "configxml");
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
                base.setFieldIfDifferent<long>(ref this._seqnum, value, "seqnum");
            }
        }
        /// <summary>
        /// typeof(...).Name gives "rulevariablecfg", the same text passed as the table name in
        /// initTableDef; renaming the class would change this value but not the name in the
        /// definition.
        /// </summary>
        public static string TableName
        {
            get
            {
                if (_tableName == null)
                {
                    _tableName = typeof(FenteLor.rulevariablecfg).Name;
                }
                return _tableName;
            }
        }
        /// <summary>
        /// Nothing is mapped here directly; the builder receives a lambda that captures this, so
        /// each run of the map action reads or writes this instance's fields.
        /// </summary>
        protected override void InitializeColumns(Meldanix.Data.DatabaseColumnBuilder builder)
        {
            builder.SetMapAction((Meldanix.Data.IDataObjectMapper objectMapper) =>
            {
                // Order follows columnDefinitions and Columns.All: variablenum, flags, configxml,
                // seqnum.
                objectMapper.MapColumn(ref this._variablenum, Columns.VARIABLENUM);
                objectMapper.MapColumn(ref this._flags, Columns.FLAGS);
                objectMapper.MapColumn(ref this._configxml, Columns.CONFIGXML);
                objectMapper.MapColumn(ref this._seqnum, Columns.SEQNUM);
            }
);
        }
        /// <summary>
        /// Empty, because no column of this table has a nonzero MaxNumKey; variablenum must be set
        /// by the caller before the row is saved.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }
        /// <summary>
        /// All five classes in this document return false here.
        /// </summary>
        public override System.Boolean UseNonStandardKeyGeneration
        {
            get
            {
                return false;
            }
        }
        /// <summary>
        /// Each entry ties a database column name and type to the backing field through the
        /// Property text; all four are IsPrimary false, so the definition declares no primary key.
        /// </summary>
        internal static Meldanix.Data.TableDefinition initTableDef()
        {
            Meldanix.Data.ColumnDefinition[] columnDefinitions = new Meldanix.Data.ColumnDefinition[4];
            columnDefinitions[0] = new Meldanix.Data.ColumnDefinition("variablenum", Meldanix.Data.DataType.LONG);
            // Property holds the private field's name as plain text; renaming the field without
            // changing this string would break the link between the two.
            columnDefinitions[0].Property = "_variablenum";
            columnDefinitions[0].IsPrimary = false;
            columnDefinitions[0].IsIdentity = false;
            columnDefinitions[0].MaxNumKey = 0L;
            columnDefinitions[1] = new Meldanix.Data.ColumnDefinition("flags", Meldanix.Data.DataType.LONG);
            columnDefinitions[1].Property = "_flags";
            columnDefinitions[1].IsPrimary = false;
            columnDefinitions[1].IsIdentity = false;
            columnDefinitions[1].MaxNumKey = 0L;
            // Only this column passes a length, 64000, to the constructor; the three LONG columns
            // take none.
            columnDefinitions[2] = new Meldanix.Data.ColumnDefinition("configxml", Meldanix.Data.DataType.String, 64000L);
            columnDefinitions[2].Property = "_configxml";
            columnDefinitions[2].IsPrimary = false;
            columnDefinitions[2].IsIdentity = false;
            columnDefinitions[2].MaxNumKey = 0L;
            columnDefinitions[3] = new Meldanix.Data.ColumnDefinition("seqnum", Meldanix.Data.DataType.LONG);
            columnDefinitions[3].Property = "_seqnum";
            columnDefinitions[3].IsPrimary = false;
            columnDefinitions[3].IsIdentity = false;
            columnDefinitions[3].MaxNumKey = 0L;
            // One index, rulevariablecfg1, on column 0 (variablenum) alone; IsUnique is left
            // unset, unlike s3bucket1.
            Meldanix.Data.IndexDefinition[] indexes = new Meldanix.Data.IndexDefinition[1];
            indexes[0] = new Meldanix.Data.IndexDefinition("rulevariablecfg1", new Meldanix.Data.ColumnDefinition[] {
                        columnDefinitions[0]}, Meldanix.Data.DbSpace.TABLES);
            // The last argument, "dranerel", is the same in all five table definitions.
            return new Meldanix.Data.TableDefinition("rulevariablecfg", columnDefinitions, indexes, Meldanix.Data.DbSpace.TABLES, typeof(FenteLor.rulevariablecfg), "dranerel");
        }
        /// <summary>
        /// C# runs static field initializers when the type initializes, so _tableDef is built
        /// before any Columns descriptor is created from it; a first access to Columns reads this
        /// outer field and so triggers that initialization first.
        /// </summary>
        [System.NonSerialized]
        private static Meldanix.Data.TableDefinition _tableDef = FenteLor.rulevariablecfg.initTableDef();
        /// <summary>
        /// Instance field initializers run before any constructor body, so this default is in place
        /// even though the field is declared after the methods that use it.
        /// </summary>
        private string _configxml = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        /// <summary>
        /// Descriptors are looked up by column name against _tableDef; each name must match a
        /// ColumnDefinition name built in initTableDef.
        /// </summary>
        public static class Columns
        {
            public static readonly Meldanix.Data.IntegerColumn VARIABLENUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("variablenum", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn FLAGS = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("flags", _tableDef);
            public static readonly Meldanix.Data.VarcharColumn CONFIGXML = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.VarcharColumn>("configxml", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn SEQNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("seqnum", _tableDef);
            /// <summary>
            /// Groups the four descriptors in definition order.
            /// </summary>
            public static readonly Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create(new System.Collections.Generic.List<Meldanix.Data.DatabaseColumn>() { VARIABLENUM, FLAGS, CONFIGXML, SEQNUM });
        }
        /// <summary>
        /// Compile-time constants with the same text as the setter names and the column
        /// definitions.
        /// </summary>
        public static class ColumnNames
        {
            public const string VARIABLENUM = "variablenum";
            public const string FLAGS = "flags";
            public const string CONFIGXML = "configxml";
            public const string SEQNUM = "seqnum";
        }
    }
    /// <summary>
    /// Row type for rulevariableprops. Its declared primary key is the pair (variablenum,
    /// propertyname), so variablenum 5 may appear with propertyname "a" and again with "b".
    /// </summary>
    [System.Serializable]
    public sealed class rulevariableprops : Meldanix.Data.DataObject
    {
        /// <summary>
        /// Numeric fields default to zero; propertyname and propertyvalue are declared further down
        /// with initializers.
        /// </summary>
        private long _variablenum;
        private long _propertytype;
        private static string _tableName;
        /// <summary>
        /// Returns the single static definition shared by all instances.
        /// </summary>
        protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }
        /// <summary>
        /// First part of the composite key; nothing in this class generates it.
        /// </summary>
        public long variablenum
        {
            get
            {
                return this._variablenum;
            }
            set
            {
                base.setFieldIfDifferent<long>(ref this._variablenum, value, "variablenum");
            }
        }
        /// <summary>
        /// Second part of the composite key; the column is CHAR of length 64.
        /// </summary>
        public string propertyname
        {
            get
            {
                return this._propertyname;
            }
            set
            {
                base.setFieldIfDifferent<string>(ref this._propertyname, value, "propertyname");
            }
        }
        /// <summary>
        /// Not part of the key; CHAR of length 255.
        /// </summary>
        public string propertyvalue
        {
            get
            {
                return this._propertyvalue;
            }
            set
            {
                base.setFieldIfDifferent<string>(ref this._propertyvalue, value, "propertyvalue");
            }
        }
        /// <summary>
        /// Numeric column stored as-is; nothing here checks its value.
        /// </summary>
        public long propertytype
        {
            get
            {
                return this._propertytype;
            }
            set
            {
                base.setFieldIfDifferent<long>(ref this._propertytype, value, "propertytype");
            }
        }
        /// <summary>
        /// Lazily caches the class name, which matches the table name in initTableDef.
        /// </summary>
        public static string TableName
        {
            get
            {
                if (_tableName == null)
                {
                    _tableName = typeof(FenteLor.rulevariableprops).Name;
                }
                return _tableName;
            }
        }
        /// <summary>
        /// Registers the map lambda; field order matches columnDefinitions and Columns.All.
        /// </summary>
        protected override void InitializeColumns(Meldanix.Data.DatabaseColumnBuilder builder)
        {
            builder.SetMapAction((Meldanix.Data.IDataObjectMapper objectMapper) =>
            {
                objectMapper.MapColumn(ref this._variablenum, Columns.VARIABLENUM);
                objectMapper.MapColumn(ref this._propertyname, Columns.PROPERTYNAME);
                objectMapper.MapColumn(ref this._propertyvalue, Columns.PROPERTYVALUE);
                objectMapper.MapColumn(ref this._propertytype, Columns.PROPERTYTYPE);
            }
);
        }
        /// <summary>
        /// Empty: both key columns have MaxNumKey 0, so the caller must fill variablenum and
        /// propertyname.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }
        public override System.Boolean UseNonStandardKeyGeneration
        {
            get
            {
                return false;
            }
        }
        /// <summary>
        /// Columns 0 and 1 are both IsPrimary true, which forms the composite key; columns 2 and 3
        /// are not key columns.
        /// </summary>
        internal static Meldanix.Data.TableDefinition initTableDef()
        {
            Meldanix.Data.ColumnDefinition[] columnDefinitions = new Meldanix.Data.ColumnDefinition[4];
            columnDefinitions[0] = new Meldanix.Data.ColumnDefinition("variablenum", Meldanix.Data.DataType.LONG);
            columnDefinitions[0].Property = "_variablenum";
            columnDefinitions[0].IsPrimary = true;
            columnDefinitions[0].IsIdentity = false;
            columnDefinitions[0].MaxNumKey = 0L;
            columnDefinitions[1] = new Meldanix.Data.ColumnDefinition("propertyname", Meldanix.Data.DataType.CHAR, 64L);
            columnDefinitions[1].Property = "_propertyname";
            columnDefinitions[1].IsPrimary = true;
            columnDefinitions[1].IsIdentity = false;
            columnDefinitions[1].MaxNumKey = 0L;
            columnDefinitions[2] = new Meldanix.Data.ColumnDefinition("propertyvalue", Meldanix.Data.DataType.CHAR, 255L);
            columnDefinitions[2].Property = "_propertyvalue";
            columnDefinitions[2].IsPrimary = false;
            columnDefinitions[2].IsIdentity = false;
            columnDefinitions[2].MaxNumKey = 0L;
            columnDefinitions[3] = new Meldanix.Data.ColumnDefinition("propertytype", Meldanix.Data.DataType.LONG);
            columnDefinitions[3].Property = "_propertytype";
            columnDefinitions[3].IsPrimary = false;
            columnDefinitions[3].IsIdentity = false;
            columnDefinitions[3].MaxNumKey = 0L;
            // The single index lists only variablenum, the first key column, not propertyname.
            Meldanix.Data.IndexDefinition[] indexes = new Meldanix.Data.IndexDefinition[1];
            indexes[0] = new Meldanix.Data.IndexDefinition("rulevariableprops1", new Meldanix.Data.ColumnDefinition[] {
                        columnDefinitions[0]}, Meldanix.Data.DbSpace.TABLES);
            return new Meldanix.Data.TableDefinition("rulevariableprops", columnDefinitions, indexes, Meldanix.Data.DbSpace.TABLES, typeof(FenteLor.rulevariableprops), "dranerel");
        }
        /// <summary>
        /// Built once at type initialization, before Columns below creates its descriptors from it.
        /// </summary>
        [System.NonSerialized]
        private static Meldanix.Data.TableDefinition _tableDef = FenteLor.rulevariableprops.initTableDef();
        /// <summary>
        /// Both string fields start from the shared default constant, not the language default.
        /// </summary>
        private string _propertyname = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private string _propertyvalue = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        /// <summary>
        /// Four descriptors, one per column definition, with matching names.
        /// </summary>
        public static class Columns
        {
            public static readonly Meldanix.Data.IntegerColumn VARIABLENUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("variablenum", _tableDef);
            public static readonly Meldanix.Data.CharColumn PROPERTYNAME = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("propertyname", _tableDef);
            public static readonly Meldanix.Data.CharColumn PROPERTYVALUE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("propertyvalue", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn PROPERTYTYPE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("propertytype", _tableDef);
            /// <summary>
            /// All keeps the definition order: variablenum, propertyname, propertyvalue,
            /// propertytype.
            /// </summary>
            public static readonly Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create(new System.Collections.Generic.List<Meldanix.Data.DatabaseColumn>() { VARIABLENUM, PROPERTYNAME, PROPERTYVALUE, PROPERTYTYPE });
        }
        /// <summary>
        /// Constant names matching the setters and the definition.
        /// </summary>
        public static class ColumnNames
        {
            public const string VARIABLENUM = "variablenum";
            public const string PROPERTYNAME = "propertyname";
            public const string PROPERTYVALUE = "propertyvalue";
            public const string PROPERTYTYPE = "propertytype";
        }
    }
    /// <summary>
    /// Row type for rulevariablesqlparam: five columns, no declared primary key and no index.
    /// </summary>
    [System.Serializable]
    public sealed class rulevariablesqlparam : Meldanix.Data.DataObject
    {
        /// <summary>
        /// The four numeric fields default to zero; tokenvalue is declared further down with an
        /// initializer.
        /// </summary>
        private long _variablenum;
        private long _paramdatatype;
        private long _paramcolumnlen;
        private long _flags;
        private static string _tableName;
        /// <summary>
        /// Same shared static definition for every instance.
        /// </summary>
        protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }
        /// <summary>
        /// Plain numeric column here; unlike the first column in the other key tables, it is not
        /// marked IsPrimary.
        /// </summary>
        public long variablenum
        {
            get
            {
                return this._variablenum;
            }
            set
            {
                base.setFieldIfDifferent<long>(ref this._variablenum, value, "variablenum");
            }
        }
        /// <summary>
        /// CHAR column of length 64.
        /// </summary>
        public string tokenvalue
        {
            get
            {
                return this._tokenvalue;
            }
            set
            {
                base.setFieldIfDifferent<string>(ref this._tokenvalue, value, "tokenvalue");
            }
        }
        public long paramdatatype
        {
            get
            {
                return this._paramdatatype;
            }
            set
            {
                base.setFieldIfDifferent<long>(ref this._paramdatatype, value, "paramdatatype");
            }
        }
        /// <summary>
        /// Stored as a plain long; nothing in this class relates it to any other column's length.
        /// </summary>
        public long paramcolumnlen
        {
            get
            {
                return this._paramcolumnlen;
            }
            set
            {
                base.setFieldIfDifferent<long>(ref this._paramcolumnlen, value, "paramcolumnlen");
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
                base.setFieldIfDifferent<long>(ref this._flags, value, "flags");
            }
        }
        /// <summary>
        /// Lazily caches the class name; it equals "rulevariablesqlparam", the table name in
        /// initTableDef.
        /// </summary>
        public static string TableName
        {
            get
            {
                if (_tableName == null)
                {
                    _tableName = typeof(FenteLor.rulevariablesqlparam).Name;
                }
                return _tableName;
            }
        }
        /// <summary>
        /// Map order matches the five definitions: variablenum, tokenvalue, paramdatatype,
        /// paramcolumnlen, flags.
        /// </summary>
        protected override void InitializeColumns(Meldanix.Data.DatabaseColumnBuilder builder)
        {
            builder.SetMapAction((Meldanix.Data.IDataObjectMapper objectMapper) =>
            {
                objectMapper.MapColumn(ref this._variablenum, Columns.VARIABLENUM);
                objectMapper.MapColumn(ref this._tokenvalue, Columns.TOKENVALUE);
                objectMapper.MapColumn(ref this._paramdatatype, Columns.PARAMDATATYPE);
                objectMapper.MapColumn(ref this._paramcolumnlen, Columns.PARAMCOLUMNLEN);
                objectMapper.MapColumn(ref this._flags, Columns.FLAGS);
            }
);
        }
        /// <summary>
        /// Empty, since every column here has MaxNumKey 0; no key is generated.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }
        public override System.Boolean UseNonStandardKeyGeneration
        {
            get
            {
                return false;
            }
        }
        /// <summary>
        /// Five definitions, all IsPrimary false and IsIdentity false.
        /// </summary>
        internal static Meldanix.Data.TableDefinition initTableDef()
        {
            Meldanix.Data.ColumnDefinition[] columnDefinitions = new Meldanix.Data.ColumnDefinition[5];
            columnDefinitions[0] = new Meldanix.Data.ColumnDefinition("variablenum", Meldanix.Data.DataType.LONG);
            columnDefinitions[0].Property = "_variablenum";
            columnDefinitions[0].IsPrimary = false;
            columnDefinitions[0].IsIdentity = false;
            columnDefinitions[0].MaxNumKey = 0L;
            columnDefinitions[1] = new Meldanix.Data.ColumnDefinition("tokenvalue", Meldanix.Data.DataType.CHAR, 64L);
            columnDefinitions[1].Property = "_tokenvalue";
            columnDefinitions[1].IsPrimary = false;
            columnDefinitions[1].IsIdentity = false;
            columnDefinitions[1].MaxNumKey = 0L;
            columnDefinitions[2] = new Meldanix.Data.ColumnDefinition("paramdatatype", Meldanix.Data.DataType.LONG);
            columnDefinitions[2].Property = "_paramdatatype";
            columnDefinitions[2].IsPrimary = false;
            columnDefinitions[2].IsIdentity = false;
            columnDefinitions[2].MaxNumKey = 0L;
            columnDefinitions[3] = new Meldanix.Data.ColumnDefinition("paramcolumnlen", Meldanix.Data.DataType.LONG);
            columnDefinitions[3].Property = "_paramcolumnlen";
            columnDefinitions[3].IsPrimary = false;
            columnDefinitions[3].IsIdentity = false;
            columnDefinitions[3].MaxNumKey = 0L;
            columnDefinitions[4] = new Meldanix.Data.ColumnDefinition("flags", Meldanix.Data.DataType.LONG);
            columnDefinitions[4].Property = "_flags";
            columnDefinitions[4].IsPrimary = false;
            columnDefinitions[4].IsIdentity = false;
            columnDefinitions[4].MaxNumKey = 0L;
            // An empty array rather than null is passed, so this definition carries zero indexes.
            Meldanix.Data.IndexDefinition[] indexes = new Meldanix.Data.IndexDefinition[0];
            return new Meldanix.Data.TableDefinition("rulevariablesqlparam", columnDefinitions, indexes, Meldanix.Data.DbSpace.TABLES, typeof(FenteLor.rulevariablesqlparam), "dranerel");
        }
        /// <summary>
        /// Created once at type initialization and read by every Columns descriptor below.
        /// </summary>
        [System.NonSerialized]
        private static Meldanix.Data.TableDefinition _tableDef = FenteLor.rulevariablesqlparam.initTableDef();
        /// <summary>
        /// Starts from the shared default constant; the other four fields start at zero.
        /// </summary>
        private string _tokenvalue = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        /// <summary>
        /// One descriptor per column, each created from _tableDef by name.
        /// </summary>
        public static class Columns
        {
            public static readonly Meldanix.Data.IntegerColumn VARIABLENUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("variablenum", _tableDef);
            public static readonly Meldanix.Data.CharColumn TOKENVALUE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("tokenvalue", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn PARAMDATATYPE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("paramdatatype", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn PARAMCOLUMNLEN = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("paramcolumnlen", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn FLAGS = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("flags", _tableDef);
            /// <summary>
            /// Lists all five descriptors in definition order.
            /// </summary>
            public static readonly Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create(new System.Collections.Generic.List<Meldanix.Data.DatabaseColumn>() { VARIABLENUM, TOKENVALUE, PARAMDATATYPE, PARAMCOLUMNLEN, FLAGS });
        }
        /// <summary>
        /// Constants with the same text as the column names.
        /// </summary>
        public static class ColumnNames
        {
            public const string VARIABLENUM = "variablenum";
            public const string TOKENVALUE = "tokenvalue";
            public const string PARAMDATATYPE = "paramdatatype";
            public const string PARAMCOLUMNLEN = "paramcolumnlen";
            public const string FLAGS = "flags";
        }
    }
    /// <summary>
    /// Row type for rulexkeytype: seven columns, with (rulenum, keytypenum) as the declared primary
    /// key.
    /// </summary>
    [System.Serializable]
    public sealed class rulexkeytype : Meldanix.Data.DataObject
    {
        /// <summary>
        /// Six numeric fields defaulting to zero; keyvaluechar is declared further down with an
        /// initializer.
        /// </summary>
        private long _rulenum;
        private long _keytypenum;
        private long _keysetnum;
        private long _keywordnum;
        private long _notblank;
        private long _flags;
        private static string _tableName;
        /// <summary>
        /// Returns the shared static definition.
        /// </summary>
        protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }
        /// <summary>
        /// First key column; the caller must set it, because SetMaxnumKey generates nothing.
        /// </summary>
        public long rulenum
        {
            get
            {
                return this._rulenum;
            }
            set
            {
                base.setFieldIfDifferent<long>(ref this._rulenum, value, "rulenum");
            }
        }
        /// <summary>
        /// Second key column; the same rulenum can appear once for each distinct keytypenum.
        /// </summary>
        public long keytypenum
        {
            get
            {
                return this._keytypenum;
            }
            set
            {
                base.setFieldIfDifferent<long>(ref this._keytypenum, value, "keytypenum");
            }
        }
        public long keysetnum
        {
            get
            {
                return this._keysetnum;
            }
            set
            {
                base.setFieldIfDifferent<long>(ref this._keysetnum, value, "keysetnum");
            }
        }
        /// <summary>
        /// CHAR of length 250, shorter than the 255-length columns in the other classes.
        /// </summary>
        public string keyvaluechar
        {
            get
            {
                return this._keyvaluechar;
            }
            set
            {
                base.setFieldIfDifferent<string>(ref this._keyvaluechar, value, "keyvaluechar");
            }
        }
        public long keywordnum
        {
            get
            {
                return this._keywordnum;
            }
            set
            {
                base.setFieldIfDifferent<long>(ref this._keywordnum, value, "keywordnum");
            }
        }
        /// <summary>
        /// Stored as a long and set through the same base helper; the class attaches no meaning to
        /// its value.
        /// </summary>
        public long notblank
        {
            get
            {
                return this._notblank;
            }
            set
            {
                base.setFieldIfDifferent<long>(ref this._notblank, value, "notblank");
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
                base.setFieldIfDifferent<long>(ref this._flags, value, "flags");
            }
        }
        /// <summary>
        /// Lazily caches the class name, equal to the table name "rulexkeytype".
        /// </summary>
        public static string TableName
        {
            get
            {
                if (_tableName == null)
                {
                    _tableName = typeof(FenteLor.rulexkeytype).Name;
                }
                return _tableName;
            }
        }
        /// <summary>
        /// Registers the seven field-to-column bindings in definition order.
        /// </summary>
        protected override void InitializeColumns(Meldanix.Data.DatabaseColumnBuilder builder)
        {
            builder.SetMapAction((Meldanix.Data.IDataObjectMapper objectMapper) =>
            {
                objectMapper.MapColumn(ref this._rulenum, Columns.RULENUM);
                objectMapper.MapColumn(ref this._keytypenum, Columns.KEYTYPENUM);
                objectMapper.MapColumn(ref this._keysetnum, Columns.KEYSETNUM);
                objectMapper.MapColumn(ref this._keyvaluechar, Columns.KEYVALUECHAR);
                objectMapper.MapColumn(ref this._keywordnum, Columns.KEYWORDNUM);
                objectMapper.MapColumn(ref this._notblank, Columns.NOTBLANK);
                objectMapper.MapColumn(ref this._flags, Columns.FLAGS);
            }
);
        }
        /// <summary>
        /// Empty; neither key column has a nonzero MaxNumKey.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }
        public override System.Boolean UseNonStandardKeyGeneration
        {
            get
            {
                return false;
            }
        }
        /// <summary>
        /// Columns 0 and 1 carry IsPrimary true; columns 2 through 6 do not.
        /// </summary>
        internal static Meldanix.Data.TableDefinition initTableDef()
        {
            Meldanix.Data.ColumnDefinition[] columnDefinitions = new Meldanix.Data.ColumnDefinition[7];
            columnDefinitions[0] = new Meldanix.Data.ColumnDefinition("rulenum", Meldanix.Data.DataType.LONG);
            columnDefinitions[0].Property = "_rulenum";
            columnDefinitions[0].IsPrimary = true;
            columnDefinitions[0].IsIdentity = false;
            columnDefinitions[0].MaxNumKey = 0L;
            columnDefinitions[1] = new Meldanix.Data.ColumnDefinition("keytypenum", Meldanix.Data.DataType.LONG);
            columnDefinitions[1].Property = "_keytypenum";
            columnDefinitions[1].IsPrimary = true;
            columnDefinitions[1].IsIdentity = false;
            columnDefinitions[1].MaxNumKey = 0L;
            columnDefinitions[2] = new Meldanix.Data.ColumnDefinition("keysetnum", Meldanix.Data.DataType.LONG);
            columnDefinitions[2].Property = "_keysetnum";
            columnDefinitions[2].IsPrimary = false;
            columnDefinitions[2].IsIdentity = false;
            columnDefinitions[2].MaxNumKey = 0L;
            columnDefinitions[3] = new Meldanix.Data.ColumnDefinition("keyvaluechar", Meldanix.Data.DataType.CHAR, 250L);
            columnDefinitions[3].Property = "_keyvaluechar";
            columnDefinitions[3].IsPrimary = false;
            columnDefinitions[3].IsIdentity = false;
            columnDefinitions[3].MaxNumKey = 0L;
            columnDefinitions[4] = new Meldanix.Data.ColumnDefinition("keywordnum", Meldanix.Data.DataType.LONG);
            columnDefinitions[4].Property = "_keywordnum";
            columnDefinitions[4].IsPrimary = false;
            columnDefinitions[4].IsIdentity = false;
            columnDefinitions[4].MaxNumKey = 0L;
            columnDefinitions[5] = new Meldanix.Data.ColumnDefinition("notblank", Meldanix.Data.DataType.LONG);
            columnDefinitions[5].Property = "_notblank";
            columnDefinitions[5].IsPrimary = false;
            columnDefinitions[5].IsIdentity = false;
            columnDefinitions[5].MaxNumKey = 0L;
            columnDefinitions[6] = new Meldanix.Data.ColumnDefinition("flags", Meldanix.Data.DataType.LONG);
            columnDefinitions[6].Property = "_flags";
            columnDefinitions[6].IsPrimary = false;
            columnDefinitions[6].IsIdentity = false;
            columnDefinitions[6].MaxNumKey = 0L;
            // The one index covers rulenum only, not the full two-column key.
            Meldanix.Data.IndexDefinition[] indexes = new Meldanix.Data.IndexDefinition[1];
            indexes[0] = new Meldanix.Data.IndexDefinition("rulexkeytype1", new Meldanix.Data.ColumnDefinition[] {
                        columnDefinitions[0]}, Meldanix.Data.DbSpace.TABLES);
            return new Meldanix.Data.TableDefinition("rulexkeytype", columnDefinitions, indexes, Meldanix.Data.DbSpace.TABLES, typeof(FenteLor.rulexkeytype), "dranerel");
        }
        /// <summary>
        /// Built once when the type initializes, before Columns reads it.
        /// </summary>
        [System.NonSerialized]
        private static Meldanix.Data.TableDefinition _tableDef = FenteLor.rulexkeytype.initTableDef();
        /// <summary>
        /// The only string field here, initialized from the shared default constant.
        /// </summary>
        private string _keyvaluechar = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        public static class Columns
        {
            public static readonly Meldanix.Data.IntegerColumn RULENUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("rulenum", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn KEYTYPENUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("keytypenum", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn KEYSETNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("keysetnum", _tableDef);
            public static readonly Meldanix.Data.CharColumn KEYVALUECHAR = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("keyvaluechar", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn KEYWORDNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("keywordnum", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn NOTBLANK = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("notblank", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn FLAGS = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("flags", _tableDef);
            /// <summary>
            /// All seven descriptors, in the same order as the definitions and the map action.
            /// </summary>
            public static readonly Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create(new System.Collections.Generic.List<Meldanix.Data.DatabaseColumn>() { RULENUM, KEYTYPENUM, KEYSETNUM, KEYVALUECHAR, KEYWORDNUM, NOTBLANK, FLAGS });
        }
        /// <summary>
        /// Constant names for the seven columns.
        /// </summary>
        public static class ColumnNames
        {
            public const string RULENUM = "rulenum";
            public const string KEYTYPENUM = "keytypenum";
            public const string KEYSETNUM = "keysetnum";
            public const string KEYVALUECHAR = "keyvaluechar";
            public const string KEYWORDNUM = "keywordnum";
            public const string NOTBLANK = "notblank";
            public const string FLAGS = "flags";
        }
    }
    /// <summary>
    /// Row type for s3bucket. Its single-column key s3bucketnum is filled by SetMaxnumKey while it
    /// is zero; the key has a unique index, and s3providernum has a second index.
    /// </summary>
    [System.Serializable]
    public sealed class s3bucket : Meldanix.Data.DataObject
    {
        /// <summary>
        /// s3bucketnum stays zero until a caller or SetMaxnumKey sets it; zero is the signal that a
        /// key is still needed.
        /// </summary>
        private long _s3bucketnum;
        private long _s3providernum;
        private long _flags;
        private static string _tableName;
        /// <summary>
        /// Returns the shared static definition.
        /// </summary>
        protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }
        /// <summary>
        /// The primary key, and the only column in this document whose class generates its value.
        /// </summary>
        public long s3bucketnum
        {
            get
            {
                return this._s3bucketnum;
            }
            set
            {
                base.setFieldIfDifferent<long>(ref this._s3bucketnum, value, "s3bucketnum");
            }
        }
        /// <summary>
        /// CHAR of length 255; backed by _s3bucketname, declared further down with an initializer.
        /// </summary>
        public string s3bucketname
        {
            get
            {
                return this._s3bucketname;
            }
            set
            {
                base.setFieldIfDifferent<string>(ref this._s3bucketname, value, "s3bucketname");
            }
        }
        /// <summary>
        /// This column also has an index of its own, s3bucket2.
        /// </summary>
        public long s3providernum
        {
            get
            {
                return this._s3providernum;
            }
            set
            {
                base.setFieldIfDifferent<long>(ref this._s3providernum, value, "s3providernum");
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
                base.setFieldIfDifferent<long>(ref this._flags, value, "flags");
            }
        }
        /// <summary>
        /// Lazily caches the class name, which matches the table name "s3bucket".
        /// </summary>
        public static string TableName
        {
            get
            {
                if (_tableName == null)
                {
                    _tableName = typeof(FenteLor.s3bucket).Name;
                }
                return _tableName;
            }
        }
        /// <summary>
        /// Registers the four bindings in definition order.
        /// </summary>
        protected override void InitializeColumns(Meldanix.Data.DatabaseColumnBuilder builder)
        {
            builder.SetMapAction((Meldanix.Data.IDataObjectMapper objectMapper) =>
            {
                objectMapper.MapColumn(ref this._s3bucketnum, Columns.S3BUCKETNUM);
                objectMapper.MapColumn(ref this._s3bucketname, Columns.S3BUCKETNAME);
                objectMapper.MapColumn(ref this._s3providernum, Columns.S3PROVIDERNUM);
                objectMapper.MapColumn(ref this._flags, Columns.FLAGS);
            }
);
        }
        /// <summary>
        /// Writes a key only when s3bucketnum is zero. A new object with 0 receives the value from
        /// KeyGenerator for this data source under LegacyKeys.S3BucketNum, while an object already
        /// holding 42 keeps 42. The write goes through the property setter, so it passes through
        /// setFieldIfDifferent like any other edit. Once the key holds a nonzero value, later calls
        /// do nothing.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
            if ((this.s3bucketnum == 0))
            {
                this.s3bucketnum = FenteLor.KeyGenerator.GenerateLegacyKey(dataSourceName, FenteLor.LegacyKeys.S3BucketNum);
            }
        }
        /// <summary>
        /// Returns false, as in the other four classes.
        /// </summary>
        public override System.Boolean UseNonStandardKeyGeneration
        {
            get
            {
                return false;
            }
        }
        /// <summary>
        /// Four definitions; only column 0 is primary.
        /// </summary>
        internal static Meldanix.Data.TableDefinition initTableDef()
        {
            Meldanix.Data.ColumnDefinition[] columnDefinitions = new Meldanix.Data.ColumnDefinition[4];
            columnDefinitions[0] = new Meldanix.Data.ColumnDefinition("s3bucketnum", Meldanix.Data.DataType.LONG);
            columnDefinitions[0].Property = "_s3bucketnum";
            columnDefinitions[0].IsPrimary = true;
            columnDefinitions[0].IsIdentity = false;
            // The only nonzero MaxNumKey in this document; this class is also the only one whose
            // SetMaxnumKey has a body.
            columnDefinitions[0].MaxNumKey = 1346L;
            columnDefinitions[1] = new Meldanix.Data.ColumnDefinition("s3bucketname", Meldanix.Data.DataType.CHAR, 255L);
            columnDefinitions[1].Property = "_s3bucketname";
            columnDefinitions[1].IsPrimary = false;
            columnDefinitions[1].IsIdentity = false;
            columnDefinitions[1].MaxNumKey = 0L;
            columnDefinitions[2] = new Meldanix.Data.ColumnDefinition("s3providernum", Meldanix.Data.DataType.LONG);
            columnDefinitions[2].Property = "_s3providernum";
            columnDefinitions[2].IsPrimary = false;
            columnDefinitions[2].IsIdentity = false;
            columnDefinitions[2].MaxNumKey = 0L;
            columnDefinitions[3] = new Meldanix.Data.ColumnDefinition("flags", Meldanix.Data.DataType.LONG);
            columnDefinitions[3].Property = "_flags";
            columnDefinitions[3].IsPrimary = false;
            columnDefinitions[3].IsIdentity = false;
            columnDefinitions[3].MaxNumKey = 0L;
            // Two indexes: s3bucket1 on the key column and s3bucket2 on s3providernum.
            Meldanix.Data.IndexDefinition[] indexes = new Meldanix.Data.IndexDefinition[2];
            indexes[0] = new Meldanix.Data.IndexDefinition("s3bucket1", new Meldanix.Data.ColumnDefinition[] {
                        columnDefinitions[0]}, Meldanix.Data.DbSpace.TABLES);
            // The only place in this document where IsUnique is set.
            indexes[0].IsUnique = true;
            // IsUnique is left unset on this second index.
            indexes[1] = new Meldanix.Data.IndexDefinition("s3bucket2", new Meldanix.Data.ColumnDefinition[] {
                        columnDefinitions[2]}, Meldanix.Data.DbSpace.TABLES);
            return new Meldanix.Data.TableDefinition("s3bucket", columnDefinitions, indexes, Meldanix.Data.DbSpace.TABLES, typeof(FenteLor.s3bucket), "dranerel");
        }
        /// <summary>
        /// Built once at type initialization, before any Columns descriptor is created.
        /// </summary>
        [System.NonSerialized]
        private static Meldanix.Data.TableDefinition _tableDef = FenteLor.s3bucket.initTableDef();
        /// <summary>
        /// Starts from the shared default constant.
        /// </summary>
        private string _s3bucketname = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        /// <summary>
        /// Four descriptors created from _tableDef by column name.
        /// </summary>
        public static class Columns
        {
            public static readonly Meldanix.Data.IntegerColumn S3BUCKETNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("s3bucketnum", _tableDef);
            public static readonly Meldanix.Data.CharColumn S3BUCKETNAME = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("s3bucketname", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn S3PROVIDERNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("s3providernum", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn FLAGS = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("flags", _tableDef);
            /// <summary>
            /// All four descriptors in definition order.
            /// </summary>
            public static readonly Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create(new System.Collections.Generic.List<Meldanix.Data.DatabaseColumn>() { S3BUCKETNUM, S3BUCKETNAME, S3PROVIDERNUM, FLAGS });
        }
        /// <summary>
        /// Constants matching the setter names and the definition.
        /// </summary>
        public static class ColumnNames
        {
            public const string S3BUCKETNUM = "s3bucketnum";
            public const string S3BUCKETNAME = "s3bucketname";
            public const string S3PROVIDERNUM = "s3providernum";
            public const string FLAGS = "flags";
        }
    }
}
