/*
 * Maps one row of the extractcolinstance table to an object with sixteen fields. Four are integer
 * numbers, followed by a static text and a column delimiter, a flags value, a range group and a
 * tag group of four integers each, and a tag string. The static initializer builds the table
 * definition once through initTableDef, and the nested Columns class creates typed column handles
 * from that same definition. Property setters write through setFieldIfDifferent, while the map
 * action in InitializeColumns binds the backing fields to the mapper by reference. No key value is
 * generated for this type, so callers set every identifying number themselves.
 */
namespace FenteLor {
    using Meldanix.Data;
    using System;
    
    [Serializable()]
    public sealed class extractcolinstance : DataObject {
        /// <summary>
        /// _itemtypenum and _columnnum are the two columns of the table's only index; as longs they
        /// start at zero until a caller assigns them.
        /// </summary>
        private long _itemtypenum;
        private long _columnnum;
        /// <summary>
        /// _columntype and _keytypenum are held as plain integers; this class never checks their
        /// range.
        /// </summary>
        private long _columntype;
        private long _keytypenum;
        /// <summary>
        /// String fields start from the shared default string rather than null, so a new record has
        /// a value for each char column before it is saved.
        /// </summary>
        private string _statictext = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private string _columndelimiter = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        /// <summary>
        /// _flags is read and written as one whole long value; this class defines no individual
        /// bits of it.
        /// </summary>
        private long _flags;
        /// <summary>
        /// The range fields and the tag fields below form two parallel groups of four longs named
        /// x, y, dx and dy, and each value is stored in its own integer column.
        /// </summary>
        private long _rangex;
        private long _rangey;
        private long _rangedx;
        private long _rangedy;
        /// <summary>
        /// This class makes no length check before the value reaches setFieldIfDifferent; the
        /// declared limit for tagstring is 51 characters.
        /// </summary>
        private string _tagstring = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private long _tagx;
        private long _tagy;
        private long _tagdx;
        private long _tagdy;
        /// <summary>
        /// Stays null until TableName is first read.
        /// </summary>
        private static string _tableName;

        /// <summary>
        /// Columns reads _tableDef, so first touching Columns forces this class's static
        /// initializer to run before any column handle is created. initTableDef must therefore
        /// never use Columns: Columns would then read _tableDef while it is still null.
        /// </summary>
        [NonSerialized()]
        private static TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// Each handle is created from the same literal name used in initTableDef and in
        /// ColumnNames, so these three strings must be changed together.
        /// </summary>
        public static class Columns
        {
            public static readonly IntegerColumn ITEMTYPENUM = DatabaseColumn.Create<IntegerColumn>("itemtypenum", _tableDef);

            public static readonly IntegerColumn COLUMNNUM = DatabaseColumn.Create<IntegerColumn>("columnnum", _tableDef);

            public static readonly IntegerColumn COLUMNTYPE = DatabaseColumn.Create<IntegerColumn>("columntype", _tableDef);

            public static readonly IntegerColumn KEYTYPENUM = DatabaseColumn.Create<IntegerColumn>("keytypenum", _tableDef);

            /// <summary>
            /// STATICTEXT, COLUMNDELIMITER and TAGSTRING are the only CharColumn handles, matching
            /// the three DataType.CHAR definitions; every other handle is an IntegerColumn for a
            /// DataType.Integer column.
            /// </summary>
            public static readonly CharColumn STATICTEXT = DatabaseColumn.Create<CharColumn>("statictext", _tableDef);

            public static readonly CharColumn COLUMNDELIMITER = DatabaseColumn.Create<CharColumn>("columndelimiter", _tableDef);

            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);

            public static readonly IntegerColumn RANGEX = DatabaseColumn.Create<IntegerColumn>("rangex", _tableDef);

            public static readonly IntegerColumn RANGEY = DatabaseColumn.Create<IntegerColumn>("rangey", _tableDef);

            public static readonly IntegerColumn RANGEDX = DatabaseColumn.Create<IntegerColumn>("rangedx", _tableDef);

            public static readonly IntegerColumn RANGEDY = DatabaseColumn.Create<IntegerColumn>("rangedy", _tableDef);

            public static readonly CharColumn TAGSTRING = DatabaseColumn.Create<CharColumn>("tagstring", _tableDef);

            public static readonly IntegerColumn TAGX = DatabaseColumn.Create<IntegerColumn>("tagx", _tableDef);

            public static readonly IntegerColumn TAGY = DatabaseColumn.Create<IntegerColumn>("tagy", _tableDef);

            public static readonly IntegerColumn TAGDX = DatabaseColumn.Create<IntegerColumn>("tagdx", _tableDef);

            public static readonly IntegerColumn TAGDY = DatabaseColumn.Create<IntegerColumn>("tagdy", _tableDef);

            /// <summary>
            /// All lists the sixteen columns in the same order as the array built in initTableDef;
            /// keep both lists and the map action in step when a column is added or removed.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { ITEMTYPENUM, COLUMNNUM, COLUMNTYPE, KEYTYPENUM, STATICTEXT, COLUMNDELIMITER, FLAGS, RANGEX, RANGEY, RANGEDX, RANGEDY, TAGSTRING, TAGX, TAGY, TAGDX, TAGDY });
        }

        /// <summary>
        /// These are const strings, and C# copies const values into calling assemblies at build
        /// time, so changing one here requires rebuilding its callers.
        /// </summary>
        public static class ColumnNames
        {
            public const string ITEMTYPENUM = "itemtypenum";

            public const string COLUMNNUM = "columnnum";

            public const string COLUMNTYPE = "columntype";

            public const string KEYTYPENUM = "keytypenum";

            public const string STATICTEXT = "statictext";

            public const string COLUMNDELIMITER = "columndelimiter";

            public const string FLAGS = "flags";

            public const string RANGEX = "rangex";

            public const string RANGEY = "rangey";

            public const string RANGEDX = "rangedx";

            public const string RANGEDY = "rangedy";

            public const string TAGSTRING = "tagstring";

            public const string TAGX = "tagx";

            public const string TAGY = "tagy";

            public const string TAGDX = "tagdx";

            public const string TAGDY = "tagdy";
        }

        /// <summary>
        /// Every instance returns the one shared static definition; no record holds table metadata
        /// of its own.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        /// <summary>
        /// Each property pairs a backing field with setFieldIfDifferent and passes nameof the
        /// property, so the reported name follows a rename of the property.
        /// </summary>
        public long itemtypenum
        {
            get
            {
                return _itemtypenum;
            }
            set
            {
                // Setters go through setFieldIfDifferent, so assigning the current value does not
                // count as a change; the same holds for every property in these classes.
                setFieldIfDifferent(ref _itemtypenum, value, nameof(itemtypenum));
            }
        }

        public long columnnum
        {
            get
            {
                return _columnnum;
            }
            set
            {
                setFieldIfDifferent(ref _columnnum, value, nameof(columnnum));
            }
        }

        public long columntype
        {
            get
            {
                return _columntype;
            }
            set
            {
                setFieldIfDifferent(ref _columntype, value, nameof(columntype));
            }
        }

        public long keytypenum
        {
            get
            {
                return _keytypenum;
            }
            set
            {
                setFieldIfDifferent(ref _keytypenum, value, nameof(keytypenum));
            }
        }

        /// <summary>
        /// No null or length check happens in this property; the value goes to setFieldIfDifferent
        /// as given.
        /// </summary>
        public string statictext
        {
            get
            {
                return _statictext;
            }
            set
            {
                setFieldIfDifferent(ref _statictext, value, nameof(statictext));
            }
        }

        public string columndelimiter
        {
            get
            {
                return _columndelimiter;
            }
            set
            {
                setFieldIfDifferent(ref _columndelimiter, value, nameof(columndelimiter));
            }
        }

        public long flags
        {
            get
            {
                return _flags;
            }
            set
            {
                setFieldIfDifferent(ref _flags, value, nameof(flags));
            }
        }

        /// <summary>
        /// The four range properties follow the same pattern, and none compares rangedx or rangedy
        /// with zero or with rangex and rangey.
        /// </summary>
        public long rangex
        {
            get
            {
                return _rangex;
            }
            set
            {
                setFieldIfDifferent(ref _rangex, value, nameof(rangex));
            }
        }

        public long rangey
        {
            get
            {
                return _rangey;
            }
            set
            {
                setFieldIfDifferent(ref _rangey, value, nameof(rangey));
            }
        }

        public long rangedx
        {
            get
            {
                return _rangedx;
            }
            set
            {
                setFieldIfDifferent(ref _rangedx, value, nameof(rangedx));
            }
        }

        public long rangedy
        {
            get
            {
                return _rangedy;
            }
            set
            {
                setFieldIfDifferent(ref _rangedy, value, nameof(rangedy));
            }
        }

        public string tagstring
        {
            get
            {
                return _tagstring;
            }
            set
            {
                setFieldIfDifferent(ref _tagstring, value, nameof(tagstring));
            }
        }

        /// <summary>
        /// The tag properties mirror the range properties for the second group and have no checks
        /// in this class either.
        /// </summary>
        public long tagx
        {
            get
            {
                return _tagx;
            }
            set
            {
                setFieldIfDifferent(ref _tagx, value, nameof(tagx));
            }
        }

        public long tagy
        {
            get
            {
                return _tagy;
            }
            set
            {
                setFieldIfDifferent(ref _tagy, value, nameof(tagy));
            }
        }

        public long tagdx
        {
            get
            {
                return _tagdx;
            }
            set
            {
                setFieldIfDifferent(ref _tagdx, value, nameof(tagdx));
            }
        }

        public long tagdy
        {
            get
            {
                return _tagdy;
            }
            set
            {
                setFieldIfDifferent(ref _tagdy, value, nameof(tagdy));
            }
        }

        public static string TableName
        {
            get
            {
                // The name is taken from the type name on first use and cached; it equals the
                // table name given in initTableDef only because the class is named after the
                // table.
                if ((_tableName == null))
                {
                    // typeof(...).Name is the bare class name without the namespace, so the cached
                    // value is just "extractcolinstance".
                    _tableName = typeof(extractcolinstance).Name;
                }
                return _tableName;
            }
        }

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // The map action pairs each backing field with its column by reference, so the mapper
            // can both read and write the field without going through the property setters.
            builder.SetMapAction(delegate(IDataObjectMapper objectMapper)
                                     {
                                         // All sixteen fields are mapped once here, in the order
                                         // of Columns.All and the column array; a field left out
                                         // of this list would not be bound by the action.
                                         objectMapper.MapColumn(ref _itemtypenum, Columns.ITEMTYPENUM);
                                         objectMapper.MapColumn(ref _columnnum, Columns.COLUMNNUM);
                                         objectMapper.MapColumn(ref _columntype, Columns.COLUMNTYPE);
                                         objectMapper.MapColumn(ref _keytypenum, Columns.KEYTYPENUM);
                                         objectMapper.MapColumn(ref _statictext, Columns.STATICTEXT);
                                         objectMapper.MapColumn(ref _columndelimiter, Columns.COLUMNDELIMITER);
                                         objectMapper.MapColumn(ref _flags, Columns.FLAGS);
                                         objectMapper.MapColumn(ref _rangex, Columns.RANGEX);
                                         objectMapper.MapColumn(ref _rangey, Columns.RANGEY);
                                         objectMapper.MapColumn(ref _rangedx, Columns.RANGEDX);
                                         objectMapper.MapColumn(ref _rangedy, Columns.RANGEDY);
                                         objectMapper.MapColumn(ref _tagstring, Columns.TAGSTRING);
                                         objectMapper.MapColumn(ref _tagx, Columns.TAGX);
                                         objectMapper.MapColumn(ref _tagy, Columns.TAGY);
                                         objectMapper.MapColumn(ref _tagdx, Columns.TAGDX);
                                         objectMapper.MapColumn(ref _tagdy, Columns.TAGDY);
                                     });
        }

        /// <summary>
        /// Left empty because no column here has a generated key; a caller must set itemtypenum and
        /// columnnum itself.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }

        /// <summary>
        /// Fixed at false; no instance state changes it.
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            get
            {
                return false;
            }
        }

        internal static TableDefinition initTableDef()
        {
            // The array size must match the number of columns assigned below; with sixteen
            // columns, indexes 0 to 15 must all be filled.
            ColumnDefinition[] columns = new ColumnDefinition[16];
            // No column of this table is marked primary and none carries a MaxNumKey, so rows have
            // no generated key and SetMaxnumKey has nothing to fill.
            columns[0] = new ColumnDefinition("itemtypenum", DataType.Integer) { Property = "_itemtypenum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
            // Each Property string names its backing field as text, so renaming a field means
            // editing this string to keep the pairing in step.
            columns[1] = new ColumnDefinition("columnnum", DataType.Integer) { Property = "_columnnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
            columns[2] = new ColumnDefinition("columntype", DataType.Integer) { Property = "_columntype", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
            columns[3] = new ColumnDefinition("keytypenum", DataType.Integer) { Property = "_keytypenum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
            // Char columns carry a declared length: statictext holds up to 255 characters, while
            // columndelimiter and tagstring hold up to 51.
            columns[4] = new ColumnDefinition("statictext", DataType.CHAR, 255L) { Property = "_statictext", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
            columns[5] = new ColumnDefinition("columndelimiter", DataType.CHAR, 51L) { Property = "_columndelimiter", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
            columns[6] = new ColumnDefinition("flags", DataType.Integer) { Property = "_flags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
            columns[7] = new ColumnDefinition("rangex", DataType.Integer) { Property = "_rangex", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
            columns[8] = new ColumnDefinition("rangey", DataType.Integer) { Property = "_rangey", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
            columns[9] = new ColumnDefinition("rangedx", DataType.Integer) { Property = "_rangedx", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
            columns[10] = new ColumnDefinition("rangedy", DataType.Integer) { Property = "_rangedy", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
            columns[11] = new ColumnDefinition("tagstring", DataType.CHAR, 51L) { Property = "_tagstring", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
            columns[12] = new ColumnDefinition("tagx", DataType.Integer) { Property = "_tagx", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
            columns[13] = new ColumnDefinition("tagy", DataType.Integer) { Property = "_tagy", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
            columns[14] = new ColumnDefinition("tagdx", DataType.Integer) { Property = "_tagdx", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
            columns[15] = new ColumnDefinition("tagdy", DataType.Integer) { Property = "_tagdy", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
            // One index definition, so the array has a single slot, filled just below.
            IndexDefinition[] indexMetadata = new IndexDefinition[1];
            // The only index is a composite of itemtypenum then columnnum; queries that filter on
            // itemtypenum alone, or on both, match its leading columns.
            indexMetadata[0] = new IndexDefinition("extractcolinstance1", new ColumnDefinition[] {
                        columns[0],
                        columns[1]}, DbSpace.AUDIT_HISTORY);
            // This table and its index are placed in the AUDIT_HISTORY space, unlike the other two
            // extract tables, which use CONFIG.
            return new TableDefinition("extractcolinstance", columns, indexMetadata, DbSpace.AUDIT_HISTORY, typeof(extractcolinstance), "dranerel");
        }

        /// <summary>
        /// The constructor does nothing itself: fields come from their initializers, so every
        /// number is zero and the three strings hold the shared default.
        /// </summary>
        public extractcolinstance()
        {
        }
    }
}
