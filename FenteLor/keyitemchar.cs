namespace FenteLor
{
    #region Auto-generated data object code
    /// <summary>
    /// Represents a row in the keyitemchar table.
    /// </summary>
    [System.Serializable()]
    [DoNotCreateTable("This table is a record")]
    public sealed class keyitemchar : Meldanix.Data.DataObject
    {
        /// <summary>
        /// This empty static constructor makes the static initializers run exactly on first use of
        /// keyitemchar. That ensures _tableDef is built before the Columns fields read it.
        /// </summary>
        static keyitemchar()
        {
        }

        /// <summary>
        /// Provides access for retrieving the column objects for the table.
        /// </summary>
        public static class Columns
        {
            /// <summary>
            /// The <see cref="itemnum"/> column.
            /// </summary>
            public static readonly Meldanix.Data.IntegerColumn ITEMNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("itemnum", FenteLor.keyitemchar._tableDef);

            /// <summary>
            /// The <see cref="keyvaluechar"/> column.
            /// </summary>
            public static readonly Meldanix.Data.CharColumn KEYVALUECHAR = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("keyvaluechar", FenteLor.keyitemchar._tableDef);

            /// <summary>
            /// The <see cref="keysetnum"/> column.
            /// </summary>
            public static readonly Meldanix.Data.IntegerColumn KEYSETNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("keysetnum", FenteLor.keyitemchar._tableDef);

            /// <summary>
            /// Represents all of the table's columns; normally used with Select statements.
            /// </summary>
            public static readonly Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create(new Meldanix.Data.DatabaseColumn[]
                {
                    ITEMNUM,KEYVALUECHAR,KEYSETNUM
                });
        }

        /// <summary>
        /// The names of all of the columns.
        /// </summary>
        public static class ColumnNames
        {
            /// <summary>
            /// The name of the <see cref="itemnum"/> column.
            /// </summary>
            public const string ITEMNUM = "itemnum";

            /// <summary>
            /// The name of the <see cref="keyvaluechar"/> column.
            /// </summary>
            public const string KEYVALUECHAR = "keyvaluechar";

            /// <summary>
            /// The name of the <see cref="keysetnum"/> column.
            /// </summary>
            public const string KEYSETNUM = "keysetnum";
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
        /// The <see cref="itemnum"/> column.
        /// </summary>
        public long itemnum
        {
            get
            {
                return _itemnum;
            }
            set
            {
                // The string passed here must match ColumnNames.ITEMNUM. The compiler does not tie
                // the two together.
                setFieldIfDifferent(ref _itemnum, value, "itemnum");
            }
        }
        private long _itemnum;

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
                // The definition allows 250 characters. This setter does not check the length of
                // the value.
                setFieldIfDifferent(ref _keyvaluechar, value, "keyvaluechar");
            }
        }
        /// <summary>
        /// A fresh row holds the shared default string here, not null.
        /// </summary>
        private string _keyvaluechar = Common.Default.ONBASE_DEFAULT_STRING;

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
        /// The name of the database table.
        /// </summary>
        public static string TableName
        {
            get
            {
                if (_tableName == null)
                {
                    // This must stay equal to the "keyitemchar" literal in initTableDef. A racing
                    // first call only stores the same string twice.
                    _tableName = typeof(keyitemchar).Name;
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
            // Mapping is by Columns object, not by position. Every column defined in initTableDef
            // needs a line here.
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref _itemnum, Columns.ITEMNUM);
                objectMapper.MapColumn(ref _keyvaluechar, Columns.KEYVALUECHAR);
                objectMapper.MapColumn(ref _keysetnum, Columns.KEYSETNUM);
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
            // Later code refers to these columns by index: 0 is itemnum and 1 is keyvaluechar, and
            // both indexes below depend on that order. The Property strings must match the private
            // field names exactly.
            Meldanix.Data.ColumnDefinition[] columns = new Meldanix.Data.ColumnDefinition[]
                {
                    new Meldanix.Data.ColumnDefinition(
                        "itemnum",
                        Meldanix.Data.DataType.DT_INTEGER)
                        {
                            // itemnum alone is the primary key, so an item can hold only one
                            // keyvaluechar row in this table.
                            Property = "_itemnum",
                            IsPrimary = true,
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
                        "keysetnum",
                        Meldanix.Data.DataType.DT_INTEGER)
                        {
                            Property = "_keysetnum",
                            IsPrimary = false,
                            IsIdentity = false,
                            MaxNumKey = 0,
                        },
                };
            // keyitemchar1 (itemnum, keyvaluechar) serves lookups by item. keyitemchar2 reverses
            // the order to serve searches by text value. keysetnum is in neither index, and
            // neither index is unique.
            return new Meldanix.Data.TableDefinition(
                "keyitemchar",
                columns,
                new Meldanix.Data.IndexDefinition[]
                {
                    new Meldanix.Data.IndexDefinition(
                        "keyitemchar1",
                        new Meldanix.Data.ColumnDefinition[]
                            {
                                columns[0],
                                columns[1],
                            },
                        Meldanix.Data.DbSpace.HSTORE6_INDEX),
                    new Meldanix.Data.IndexDefinition(
                        "keyitemchar2",
                        new Meldanix.Data.ColumnDefinition[]
                            {
                                columns[1],
                                columns[0],
                            },
                        Meldanix.Data.DbSpace.HSTORE6_INDEX),
                },
                Meldanix.Data.DbSpace.HSTORE6,
                typeof(keyitemchar),
                "dranerel");
        }

        /// <summary>
        /// The constructor is empty. Column setup happens in the InitializeColumns override.
        /// </summary>
        public keyitemchar()
        {
        }
    };
    #endregion
}
