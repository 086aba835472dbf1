/*
 * Maps one row of the delinqletter table onto a serializable data object. A single static
 * TableDefinition, built once by initTableDef, describes the thirteen columns, the delinqletternum
 * primary key and one unique index. The nested Columns class creates its typed column handles from
 * that same definition. InitializeColumns binds each private field to its handle by reference, and
 * the public properties route every write through setFieldIfDifferent. SetMaxnumKey fills the
 * primary key with a generated legacy key while it is still zero.
 */
namespace FenteLor
{
    using System;
    using Meldanix.Data;
    /// <summary>
    /// Marked serializable so instances can go through .NET runtime serialization; only the
    /// instance fields are carried, never the static table definition or the cached table name.
    /// </summary>
    [Serializable()]
    public sealed class delinqletter : Meldanix.Data.DataObject
    {
        /// <summary>
        /// A new object holds 0 in every numeric field and the shared default string in both string
        /// fields, so delinqletternum starts at 0, which is the value SetMaxnumKey checks for.
        /// </summary>
        public delinqletter()
        {
        }
        /// <summary>
        /// Backing fields, one per column; each name must equal the Property string given for its
        /// column in initTableDef and is bound by reference in InitializeColumns.
        /// </summary>
        private long _facilitynum;
        private long _daysdelinquent;
        /// <summary>
        /// String columns start at the shared default string rather than the C# default of null.
        /// </summary>
        private string _dellettername = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private string _fullfilepath = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private long _itemtypenum;
        private long _keytypenum;
        private long _titlefontnum;
        private long _bodyfontnum;
        private long _addressfontnum;
        private long _addresslocation;
        /// <summary>
        /// Primary key field; it stays 0 until a caller assigns it or SetMaxnumKey fills it.
        /// </summary>
        private long _delinqletternum;
        private long _delinqlevel;
        private long _delinqgrouping;
        /// <summary>
        /// One definition is built when the type is first initialized and shared by every instance;
        /// the Columns class reads this field, so initTableDef must not refer to Columns, or the
        /// handles would be created while this field is still null.
        /// </summary>
        [NonSerialized()]
        private static TableDefinition _tableDef = initTableDef();
        /// <summary>
        /// Cache for TableName, filled on the first read.
        /// </summary>
        private static string _tableName;
        /// <summary>
        /// Returns the static <see cref="Meldanix.Data.TableDefinition"/> that describes this table in the database.
        /// </summary>
        protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }
        /// <summary>
        /// Typed column handles, each created from a column name and the shared _tableDef; reading
        /// _tableDef here runs delinqletter's static initializer first, so the definition exists
        /// before any handle is created.
        /// </summary>
        public static class Columns
        {
            public static readonly Meldanix.Data.IntegerColumn FACILITYNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("facilitynum", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn DAYSDELINQUENT = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("daysdelinquent", _tableDef);
            public static readonly Meldanix.Data.CharColumn DELLETTERNAME = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("dellettername", _tableDef);
            public static readonly Meldanix.Data.CharColumn FULLFILEPATH = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("fullfilepath", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn ITEMTYPENUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("itemtypenum", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn KEYTYPENUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("keytypenum", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn TITLEFONTNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("titlefontnum", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn BODYFONTNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("bodyfontnum", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn ADDRESSFONTNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("addressfontnum", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn ADDRESSLOCATION = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("addresslocation", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn DELINQLETTERNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("delinqletternum", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn DELINQLEVEL = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("delinqlevel", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn DELINQGROUPING = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("delinqgrouping", _tableDef);
            /// <summary>
            /// All lists the thirteen handles in the same order as the column definitions, so a new
            /// column has to be added here as well as in Columns, ColumnNames, the properties,
            /// InitializeColumns and initTableDef.
            /// </summary>
            public static readonly Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create(new Meldanix.Data.DatabaseColumn[] {
                        FACILITYNUM,
                        DAYSDELINQUENT,
                        DELLETTERNAME,
                        FULLFILEPATH,
                        ITEMTYPENUM,
                        KEYTYPENUM,
                        TITLEFONTNUM,
                        BODYFONTNUM,
                        ADDRESSFONTNUM,
                        ADDRESSLOCATION,
                        DELINQLETTERNUM,
                        DELINQLEVEL,
                        DELINQGROUPING});
        }
        /// <summary>
        /// The same column names as compile-time constants, usable where a handle cannot be, such
        /// as attribute arguments or switch labels.
        /// </summary>
        public static class ColumnNames
        {
            public const string FACILITYNUM = "facilitynum";
            public const string DAYSDELINQUENT = "daysdelinquent";
            public const string DELLETTERNAME = "dellettername";
            public const string FULLFILEPATH = "fullfilepath";
            public const string ITEMTYPENUM = "itemtypenum";
            public const string KEYTYPENUM = "keytypenum";
            public const string TITLEFONTNUM = "titlefontnum";
            public const string BODYFONTNUM = "bodyfontnum";
            public const string ADDRESSFONTNUM = "addressfontnum";
            public const string ADDRESSLOCATION = "addresslocation";
            public const string DELINQLETTERNUM = "delinqletternum";
            public const string DELINQLEVEL = "delinqlevel";
            public const string DELINQGROUPING = "delinqgrouping";
        }
        /// <summary>
        /// Each property reads its backing field directly and writes through setFieldIfDifferent,
        /// passing the field by reference together with the column name; that name has to match the
        /// ColumnNames entry.
        /// </summary>
        public long facilitynum
        {
            get
            {
                return this._facilitynum;
            }
            set
            {
                this.setFieldIfDifferent(ref this._facilitynum, value, "facilitynum");
            }
        }
        public long daysdelinquent
        {
            get
            {
                return this._daysdelinquent;
            }
            set
            {
                this.setFieldIfDifferent(ref this._daysdelinquent, value, "daysdelinquent");
            }
        }
        public string dellettername
        {
            get
            {
                return this._dellettername;
            }
            set
            {
                this.setFieldIfDifferent(ref this._dellettername, value, "dellettername");
            }
        }
        public string fullfilepath
        {
            get
            {
                return this._fullfilepath;
            }
            set
            {
                this.setFieldIfDifferent(ref this._fullfilepath, value, "fullfilepath");
            }
        }
        public long itemtypenum
        {
            get
            {
                return this._itemtypenum;
            }
            set
            {
                this.setFieldIfDifferent(ref this._itemtypenum, value, "itemtypenum");
            }
        }
        public long keytypenum
        {
            get
            {
                return this._keytypenum;
            }
            set
            {
                this.setFieldIfDifferent(ref this._keytypenum, value, "keytypenum");
            }
        }
        public long titlefontnum
        {
            get
            {
                return this._titlefontnum;
            }
            set
            {
                this.setFieldIfDifferent(ref this._titlefontnum, value, "titlefontnum");
            }
        }
        public long bodyfontnum
        {
            get
            {
                return this._bodyfontnum;
            }
            set
            {
                this.setFieldIfDifferent(ref this._bodyfontnum, value, "bodyfontnum");
            }
        }
        public long addressfontnum
        {
            get
            {
                return this._addressfontnum;
            }
            set
            {
                this.setFieldIfDifferent(ref this._addressfontnum, value, "addressfontnum");
            }
        }
        public long addresslocation
        {
            get
            {
                return this._addresslocation;
            }
            set
            {
                this.setFieldIfDifferent(ref this._addresslocation, value, "addresslocation");
            }
        }
        /// <summary>
        /// Primary key; SetMaxnumKey overwrites it only while it is 0.
        /// </summary>
        public long delinqletternum
        {
            get
            {
                return this._delinqletternum;
            }
            set
            {
                this.setFieldIfDifferent(ref this._delinqletternum, value, "delinqletternum");
            }
        }
        public long delinqlevel
        {
            get
            {
                return this._delinqlevel;
            }
            set
            {
                this.setFieldIfDifferent(ref this._delinqlevel, value, "delinqlevel");
            }
        }
        public long delinqgrouping
        {
            get
            {
                return this._delinqgrouping;
            }
            set
            {
                this.setFieldIfDifferent(ref this._delinqgrouping, value, "delinqgrouping");
            }
        }
        /// <summary>
        /// Lazily caches the CLR type name, which is "delinqletter", the same string passed as the
        /// table name in initTableDef; renaming the class would change this value but not the
        /// definition.
        /// </summary>
        public static string TableName
        {
            get
            {
                if ((_tableName == null))
                {
                    _tableName = typeof(delinqletter).Name;
                }
                return _tableName;
            }
        }
        /// <summary>
        /// Registers a map action instead of mapping at once. The lambda captures this instance and
        /// binds each private field by reference to its column handle, in the same order as
        /// Columns.All. The mapper therefore reaches the fields themselves rather than the property
        /// setters.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction((objectMapper) =>
            {
                objectMapper.MapColumn(ref this._facilitynum, Columns.FACILITYNUM);
                objectMapper.MapColumn(ref this._daysdelinquent, Columns.DAYSDELINQUENT);
                objectMapper.MapColumn(ref this._dellettername, Columns.DELLETTERNAME);
                objectMapper.MapColumn(ref this._fullfilepath, Columns.FULLFILEPATH);
                objectMapper.MapColumn(ref this._itemtypenum, Columns.ITEMTYPENUM);
                objectMapper.MapColumn(ref this._keytypenum, Columns.KEYTYPENUM);
                objectMapper.MapColumn(ref this._titlefontnum, Columns.TITLEFONTNUM);
                objectMapper.MapColumn(ref this._bodyfontnum, Columns.BODYFONTNUM);
                objectMapper.MapColumn(ref this._addressfontnum, Columns.ADDRESSFONTNUM);
                objectMapper.MapColumn(ref this._addresslocation, Columns.ADDRESSLOCATION);
                objectMapper.MapColumn(ref this._delinqletternum, Columns.DELINQLETTERNUM);
                objectMapper.MapColumn(ref this._delinqlevel, Columns.DELINQLEVEL);
                objectMapper.MapColumn(ref this._delinqgrouping, Columns.DELINQGROUPING);
            });
        }
        /// <summary>
        /// Gives a new row its primary key. When delinqletternum is 0, it is replaced by a key from
        /// KeyGenerator.GenerateLegacyKey for the given data source and LegacyKeys.DelinqLetterNum.
        /// Any nonzero value is left as it is; for example, an object holding 42 keeps 42. Calling
        /// this method twice therefore does not draw a second key.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
            if ((this.delinqletternum == 0L))
            {
                // The key is assigned through the property, so it passes through
                // setFieldIfDifferent like any other write.
                this.delinqletternum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.DelinqLetterNum);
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
        /// Builds the schema once: thirteen column definitions whose Property strings name the
        /// private fields. The two Char columns are sized 100 for dellettername and 255 for
        /// fullfilepath. delinqletternum is the only column marked primary and the only one with a
        /// nonzero MaxNumKey.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            ColumnDefinition[] cols = new ColumnDefinition[]
            {
                new ColumnDefinition("facilitynum", DataType.Integer)
                {
                Property = "_facilitynum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0
                },
                new ColumnDefinition("daysdelinquent", DataType.Integer)
                {
                Property = "_daysdelinquent", IsPrimary = false, IsIdentity = false, MaxNumKey = 0
                },
                new ColumnDefinition("dellettername", DataType.Char, 100L)
                {
                Property = "_dellettername", IsPrimary = false, IsIdentity = false, MaxNumKey = 0
                },
                new ColumnDefinition("fullfilepath", DataType.Char, 255L)
                {
                Property = "_fullfilepath", IsPrimary = false, IsIdentity = false, MaxNumKey = 0
                },
                new ColumnDefinition("itemtypenum", DataType.Integer)
                {
                Property = "_itemtypenum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0
                },
                new ColumnDefinition("keytypenum", DataType.Integer)
                {
                Property = "_keytypenum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0
                },
                new ColumnDefinition("titlefontnum", DataType.Integer)
                {
                Property = "_titlefontnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0
                },
                new ColumnDefinition("bodyfontnum", DataType.Integer)
                {
                Property = "_bodyfontnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0
                },
                new ColumnDefinition("addressfontnum", DataType.Integer)
                {
                Property = "_addressfontnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0
                },
                new ColumnDefinition("addresslocation", DataType.Integer)
                {
                Property = "_addresslocation", IsPrimary = false, IsIdentity = false, MaxNumKey = 0
                },
                new ColumnDefinition("delinqletternum", DataType.Integer)
                {
                Property = "_delinqletternum", IsPrimary = true, IsIdentity = false, MaxNumKey = 354
                },
                new ColumnDefinition("delinqlevel", DataType.Integer)
                {
                Property = "_delinqlevel", IsPrimary = false, IsIdentity = false, MaxNumKey = 0
                },
                new ColumnDefinition("delinqgrouping", DataType.Integer)
                {
                Property = "_delinqgrouping", IsPrimary = false, IsIdentity = false, MaxNumKey = 0
                }
            };
            // The unique index delinqletter2 picks its column by position. cols[10] is the
            // eleventh definition, delinqletternum, so inserting or reordering column definitions
            // above it would quietly move the index onto another column.
            IndexDefinition[] indexes = new IndexDefinition[]
            {
                new IndexDefinition("delinqletter2", new ColumnDefinition[] {cols[10]}, DbSpace.Data) { IsUnique = true }
            };
            // Ties the table name, column array, index array, the Data space and this CLR type
            // into one definition; the final string argument is passed through as given.
            return new TableDefinition("delinqletter", cols, indexes, Meldanix.Data.DbSpace.Data, typeof(delinqletter), "dranerel");
        }
    }
}
