namespace FenteLor
{
    #region Auto-generated data object code
    /// <summary>
    /// Represents a row in the keycharcs table.
    /// </summary>
    [System.Serializable()]
    [DoNotCreateTable("This table is a record")]
    public sealed class keycharcs : Meldanix.Data.DataObject
    {
        /// <summary>
        /// This static constructor is empty, but its presence makes C# run the static initializers
        /// on first use of keycharcs. That guarantees _tableDef is built before the Columns
        /// initializers pass it to DatabaseColumn.Create.
        /// </summary>
        static keycharcs()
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
            public static readonly Meldanix.Data.IntegerColumn KEYWORDNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("keywordnum", FenteLor.keycharcs._tableDef);

            /// <summary>
            /// The <see cref="keysetnum"/> column.
            /// </summary>
            public static readonly Meldanix.Data.IntegerColumn KEYSETNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("keysetnum", FenteLor.keycharcs._tableDef);

            /// <summary>
            /// The <see cref="keyvaluechar"/> column.
            /// </summary>
            public static readonly Meldanix.Data.CharColumn KEYVALUECHAR = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("keyvaluechar", FenteLor.keycharcs._tableDef);

            /// <summary>
            /// The <see cref="keyvaluecharcs"/> column.
            /// </summary>
            public static readonly Meldanix.Data.CharColumn KEYVALUECHARCS = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("keyvaluecharcs", FenteLor.keycharcs._tableDef);

            /// <summary>
            /// Represents all of the table's columns; normally used with Select statements.
            /// </summary>
            public static readonly Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create(new Meldanix.Data.DatabaseColumn[]
                {
                    KEYWORDNUM,KEYSETNUM,KEYVALUECHAR,KEYVALUECHARCS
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

            /// <summary>
            /// The name of the <see cref="keyvaluecharcs"/> column.
            /// </summary>
            public const string KEYVALUECHARCS = "keyvaluecharcs";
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
                return _keywordnum;
            }
            set
            {
                // The string argument has to match ColumnNames.KEYWORDNUM. It is a literal, so a
                // column rename must update it by hand.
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
                // Like keyvaluecharcs, this setter accepts a string of any length, while the
                // column definition allows 250 characters.
                setFieldIfDifferent(ref _keyvaluechar, value, "keyvaluechar");
            }
        }
        /// <summary>
        /// This field starts at the shared default string, not null. The same applies to
        /// _keyvaluecharcs below, so a fresh row carries that default in both text columns.
        /// </summary>
        private string _keyvaluechar = Common.Default.ONBASE_DEFAULT_STRING;

        /// <summary>
        /// The <see cref="keyvaluecharcs"/> column.
        /// </summary>
        public string keyvaluecharcs
        {
            get
            {
                return _keyvaluecharcs;
            }
            set
            {
                // The column name passed here must equal ColumnNames.KEYVALUECHARCS, or change
                // tracking refers to a name that is not in the definition.
                setFieldIfDifferent(ref _keyvaluecharcs, value, "keyvaluecharcs");
            }
        }
        private string _keyvaluecharcs = Common.Default.ONBASE_DEFAULT_STRING;

        /// <summary>
        /// The name of the database table.
        /// </summary>
        public static string TableName
        {
            get
            {
                // The name comes from typeof(keycharcs).Name and must stay equal to the
                // "keycharcs" literal in initTableDef. Renaming the class changes only this value.
                // A race here only assigns the same string twice.
                if (_tableName == null)
                {
                    _tableName = typeof(keycharcs).Name;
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
            // This lambda needs one MapColumn per column in the definition, four here. Adding a
            // column to initTableDef without adding it here leaves the new field unmapped.
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref _keywordnum, Columns.KEYWORDNUM);
                objectMapper.MapColumn(ref _keysetnum, Columns.KEYSETNUM);
                objectMapper.MapColumn(ref _keyvaluechar, Columns.KEYVALUECHAR);
                objectMapper.MapColumn(ref _keyvaluecharcs, Columns.KEYVALUECHARCS);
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
            // Both text columns are DT_CHAR with length 250. Each Property string must match its
            // private field name exactly, because the compiler does not check these strings.
            return new Meldanix.Data.TableDefinition(
                "keycharcs",
                new Meldanix.Data.ColumnDefinition[]
                {
                    new Meldanix.Data.ColumnDefinition(
                        "keywordnum",
                        Meldanix.Data.DataType.DT_INTEGER)
                        {
                            // keywordnum alone is the primary key. The table declares no secondary
                            // indexes, and it uses the kData space, unlike the keyitem tables,
                            // which use HSTORE6.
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
                    new Meldanix.Data.ColumnDefinition(
                        "keyvaluecharcs",
                        Meldanix.Data.DataType.DT_CHAR,
                        250)
                        {
                            Property = "_keyvaluecharcs",
                            IsPrimary = false,
                            IsIdentity = false,
                            MaxNumKey = 0,
                        },
                },
                new Meldanix.Data.IndexDefinition[]
                {
                },
                Meldanix.Data.DbSpace.kData,
                typeof(keycharcs),
                "dranerel");
        }

        /// <summary>
        /// The constructor is empty. The columns are wired up by the InitializeColumns override.
        /// </summary>
        public keycharcs()
        {
        }
    };
    #endregion
}
