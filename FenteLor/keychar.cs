namespace FenteLor
{
    #region Auto-generated data object code
    /// <summary>
    /// Represents a row in the keychar table.
    /// </summary>
    [System.Serializable()]
    [DoNotCreateTable("This table is a record")]
    public sealed class keychar : Meldanix.Data.DataObject
    {
        /// <summary>
        /// This static constructor is empty, but it still matters. An explicit static constructor
        /// makes C# run the static field initializers exactly on first use of the type. So
        /// _tableDef is built before anything else reads it, including the field initializers in
        /// Columns.
        /// </summary>
        static keychar()
        {
        }

        /// <summary>
        /// Provides access for retrieving the column objects for the table.
        /// </summary>
        public static class Columns
        {
            /// <summary>
            /// The <see cref="keywordnum"/> column.
            /// </summary>
            public static readonly Meldanix.Data.IntegerColumn KEYWORDNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("keywordnum", FenteLor.keychar._tableDef);

            /// <summary>
            /// The <see cref="keysetnum"/> column.
            /// </summary>
            public static readonly Meldanix.Data.IntegerColumn KEYSETNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("keysetnum", FenteLor.keychar._tableDef);

            /// <summary>
            /// The <see cref="keyvaluechar"/> column.
            /// </summary>
            public static readonly Meldanix.Data.CharColumn KEYVALUECHAR = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("keyvaluechar", FenteLor.keychar._tableDef);

            /// <summary>
            /// Represents all of the table's columns; normally used with Select statements.
            /// </summary>
            public static readonly Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create(new Meldanix.Data.DatabaseColumn[]
                {
                    KEYWORDNUM,KEYSETNUM,KEYVALUECHAR
                });
        }

        /// <summary>
        /// The names of all of the columns.
        /// </summary>
        public static class ColumnNames
        {
            /// <summary>
            /// The name of the <see cref="keywordnum"/> column.
            /// </summary>
            public const string KEYWORDNUM = "keywordnum";

            /// <summary>
            /// The name of the <see cref="keysetnum"/> column.
            /// </summary>
            public const string KEYSETNUM = "keysetnum";

            /// <summary>
            /// The name of the <see cref="keyvaluechar"/> column.
            /// </summary>
            public const string KEYVALUECHAR = "keyvaluechar";
        }

        /// <summary>
        /// The definition of the database table.
        /// </summary>
        [System.NonSerialized()] private static Meldanix.Data.TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// Provides access to all of the columns in the row.
        /// </summary>
        protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        /// <summary>
        /// The <see cref="keywordnum"/> column.
        /// </summary>
        public long keywordnum
        {
            get
            {
                // A new row reads 0 here until the mapper or the setter assigns a value, since a
                // long field starts at 0.
                return _keywordnum;
            }
            set
            {
                // The string passed here is the column name and has to match
                // ColumnNames.KEYWORDNUM. A rename of the column that misses this literal is not
                // caught by the compiler.
                setFieldIfDifferent(ref _keywordnum, value, "keywordnum");
            }
        }
        private long _keywordnum;

        /// <summary>
        /// The <see cref="keysetnum"/> column.
        /// </summary>
        public long keysetnum
        {
            get
            {
                return _keysetnum;
            }
            set
            {
                setFieldIfDifferent(ref _keysetnum, value, "keysetnum");
            }
        }
        private long _keysetnum;

        /// <summary>
        /// The <see cref="keyvaluechar"/> column.
        /// </summary>
        public string keyvaluechar
        {
            get
            {
                return _keyvaluechar;
            }
            set
            {
                // The column is defined as DT_CHAR with length 250 in initTableDef. Nothing in
                // this setter limits the length of the value it accepts.
                setFieldIfDifferent(ref _keyvaluechar, value, "keyvaluechar");
            }
        }
        /// <summary>
        /// A new row starts with the shared default string rather than null, so readers of a row
        /// that was never filled get that default.
        /// </summary>
        private string _keyvaluechar = Common.Default.ONBASE_DEFAULT_STRING;

        /// <summary>
        /// The name of the database table.
        /// </summary>
        public static string TableName
        {
            get
            {
                // The name is derived from the class name, so it matches the "keychar" literal in
                // initTableDef only while the two are spelled the same. If two threads race here,
                // both assign the same string.
                if (_tableName == null)
                {
                    _tableName = typeof(keychar).Name;
                }
                return _tableName;
            }
        }
        private static string _tableName;

        /// <summary>
        /// Called during construction to set up all of the columns in the data object.
        /// </summary>
        protected override void InitializeColumns(Meldanix.Data.DatabaseColumnBuilder builder)
        {
            // Each field is passed by ref, so the mapper reads and writes the private field
            // directly and bypasses setFieldIfDifferent. Every column in the definition needs a
            // matching MapColumn line here.
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref _keywordnum, Columns.KEYWORDNUM);
                objectMapper.MapColumn(ref _keysetnum, Columns.KEYSETNUM);
                objectMapper.MapColumn(ref _keyvaluechar, Columns.KEYVALUECHAR);
            });
        }

        /// <summary>
        /// No-op.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }

        /// <summary>
        /// Always false.
        /// </summary>
        public override bool UseNonStandardKeyGeneration => false;

        /// <summary>
        /// Creates the table definition.
        /// </summary>
        internal static Meldanix.Data.TableDefinition initTableDef()
        {
            // The Property strings below name the private backing fields, not the public
            // properties. They are plain strings, so renaming a field without updating them is not
            // caught at compile time.
            return new Meldanix.Data.TableDefinition(
                "keychar",
                new Meldanix.Data.ColumnDefinition[]
                {
                    new Meldanix.Data.ColumnDefinition(
                        "keywordnum",
                        Meldanix.Data.DataType.DT_INTEGER)
                        {
                            // keywordnum alone is the primary key, so two rows with the same
                            // keywordnum and different keysetnum values cannot both exist. This
                            // table declares no indexes, unlike the keyitem tables, and it lives
                            // in the kData space.
                            Property = "_keywordnum",
                            IsPrimary = true,
                            IsIdentity = false,
                            MaxNumKey = 0,
                        },
                    new Meldanix.Data.ColumnDefinition(
                        "keysetnum",
                        Meldanix.Data.DataType.DT_INTEGER)
                        {
                            Property = "_keysetnum",
                            IsPrimary = false,
                            IsIdentity = false,
                            MaxNumKey = 0,
                        },
                    new Meldanix.Data.ColumnDefinition(
                        "keyvaluechar",
                        Meldanix.Data.DataType.DT_CHAR,
                        250)
                        {
                            Property = "_keyvaluechar",
                            IsPrimary = false,
                            IsIdentity = false,
                            MaxNumKey = 0,
                        },
                },
                new Meldanix.Data.IndexDefinition[]
                {
                },
                Meldanix.Data.DbSpace.kData,
                typeof(keychar),
                "dranerel");
        }

        /// <summary>
        /// The constructor is empty. The column setup happens through the InitializeColumns
        /// override.
        /// </summary>
        public keychar()
        {
        }
    };
    #endregion
}
