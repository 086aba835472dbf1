namespace FenteLor
{
    #region Auto-generated data object code
    /// <summary>
    /// Represents a row in the keyitemcharcs table.
    /// </summary>
    [System.Serializable()]
    [DoNotCreateTable("This table is a record")]
    public sealed class keyitemcharcs : Meldanix.Data.DataObject
    {
        /// <summary>
        /// This empty static constructor makes C# initialize the static fields on first access to
        /// keyitemcharcs. _tableDef is therefore set before the Columns initializers pass it to
        /// DatabaseColumn.Create.
        /// </summary>
        static keyitemcharcs()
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
            public static readonly Meldanix.Data.IntegerColumn ITEMNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("itemnum", FenteLor.keyitemcharcs._tableDef);

            /// <summary>
            /// The <see cref="keyvaluechar"/> column.
            /// </summary>
            public static readonly Meldanix.Data.CharColumn KEYVALUECHAR = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("keyvaluechar", FenteLor.keyitemcharcs._tableDef);

            /// <summary>
            /// The <see cref="keysetnum"/> column.
            /// </summary>
            public static readonly Meldanix.Data.IntegerColumn KEYSETNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("keysetnum", FenteLor.keyitemcharcs._tableDef);

            /// <summary>
            /// The <see cref="keyvaluecharcs"/> column.
            /// </summary>
            public static readonly Meldanix.Data.CharColumn KEYVALUECHARCS = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("keyvaluecharcs", FenteLor.keyitemcharcs._tableDef);

            /// <summary>
            /// Represents all of the table's columns; normally used with Select statements.
            /// </summary>
            public static readonly Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create(new Meldanix.Data.DatabaseColumn[]
                {
                    ITEMNUM,KEYVALUECHAR,KEYSETNUM,KEYVALUECHARCS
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
                // The literal must equal ColumnNames.ITEMNUM. Renaming the column means updating
                // it here by hand.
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
                setFieldIfDifferent(ref _keyvaluechar, value, "keyvaluechar");
            }
        }
        /// <summary>
        /// This field starts at the shared default string, as does _keyvaluecharcs. A new row
        /// therefore has that value in both text columns instead of null.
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
                // The definition gives this column, like keyvaluechar, a length of 250. The setter
                // does not enforce that limit.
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
                if (_tableName == null)
                {
                    // This value must match the "keyitemcharcs" literal in initTableDef.
                    // Concurrent first calls assign the same string.
                    _tableName = typeof(keyitemcharcs).Name;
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
            builder.SetMapAction(objectMapper =>
            {
                // There are four mappings, one per defined column. Their order here follows the
                // definition, but matching is done by Columns object, not by position.
                objectMapper.MapColumn(ref _itemnum, Columns.ITEMNUM);
                objectMapper.MapColumn(ref _keyvaluechar, Columns.KEYVALUECHAR);
                objectMapper.MapColumn(ref _keysetnum, Columns.KEYSETNUM);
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
            // The array positions are used by the index definitions below: 0 is itemnum, 1 is
            // keyvaluechar, 2 is keysetnum and 3 is keyvaluecharcs. Reordering this array changes
            // which columns those indexes cover.
            Meldanix.Data.ColumnDefinition[] columns = new Meldanix.Data.ColumnDefinition[]
                {
                    new Meldanix.Data.ColumnDefinition(
                        "itemnum",
                        Meldanix.Data.DataType.DT_INTEGER)
                        {
                            // itemnum alone is the primary key, so each item has at most one row
                            // here.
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
                };
            // keyitemcharcs1 covers (itemnum, keyvaluechar, keyvaluecharcs). It takes columns[3],
            // not columns[2], so keysetnum is left out. keyitemcharcs2 has only (keyvaluechar,
            // itemnum), for searches by text value. Neither index is unique.
            return new Meldanix.Data.TableDefinition(
                "keyitemcharcs",
                columns,
                new Meldanix.Data.IndexDefinition[]
                {
                    new Meldanix.Data.IndexDefinition(
                        "keyitemcharcs1",
                        new Meldanix.Data.ColumnDefinition[]
                            {
                                columns[0],
                                columns[1],
                                columns[3],
                            },
                        Meldanix.Data.DbSpace.HSTORE6_INDEX),
                    new Meldanix.Data.IndexDefinition(
                        "keyitemcharcs2",
                        new Meldanix.Data.ColumnDefinition[]
                            {
                                columns[1],
                                columns[0],
                            },
                        Meldanix.Data.DbSpace.HSTORE6_INDEX),
                },
                Meldanix.Data.DbSpace.HSTORE6,
                typeof(keyitemcharcs),
                "dranerel");
        }

        /// <summary>
        /// The constructor is empty. The columns are wired up by the InitializeColumns override.
        /// </summary>
        public keyitemcharcs()
        {
        }
    };
    #endregion
}
