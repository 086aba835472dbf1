using System;

namespace FenteLor
{
    #region Auto-generated data object code
    /// <summary>
    /// Represents a row in the keyitembig table.
    /// </summary>
    [System.Serializable()]
    [DoNotCreateTable("This table is a record")]
    public sealed class keyitembig : Meldanix.Data.DataObject
    {
        /// <summary>
        /// This empty static constructor forces static initialization at first use of keyitembig.
        /// That guarantees _tableDef is ready before Columns passes it to DatabaseColumn.Create.
        /// </summary>
        static keyitembig()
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
            public static readonly Meldanix.Data.IntegerColumn ITEMNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("itemnum", FenteLor.keyitembig._tableDef);

            /// <summary>
            /// The <see cref="keyvaluebig"/> column.
            /// </summary>
            public static readonly Meldanix.Data.DecimalColumn KEYVALUEBIG = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.DecimalColumn>("keyvaluebig", FenteLor.keyitembig._tableDef);

            /// <summary>
            /// The <see cref="keysetnum"/> column.
            /// </summary>
            public static readonly Meldanix.Data.IntegerColumn KEYSETNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("keysetnum", FenteLor.keyitembig._tableDef);

            /// <summary>
            /// Represents all of the table's columns; normally used with Select statements.
            /// </summary>
            public static readonly Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create(new Meldanix.Data.DatabaseColumn[]
                {
                    ITEMNUM,KEYVALUEBIG,KEYSETNUM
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
            /// The name of the <see cref="keyvaluebig"/> column.
            /// </summary>
            public const string KEYVALUEBIG = "keyvaluebig";

            /// <summary>
            /// The name of the <see cref="keysetnum"/> column.
            /// </summary>
            public const string KEYSETNUM = "keysetnum";
        }

        /// <summary>
        /// The definition of the database table.
        /// </summary>
        [NonSerialized()] private static Meldanix.Data.TableDefinition _tableDef = initTableDef();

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
                setFieldIfDifferent(ref _itemnum, value, "itemnum");
            }
        }
        private long _itemnum;

        /// <summary>
        /// The <see cref="keyvaluebig"/> column.
        /// </summary>
        public decimal keyvaluebig
        {
            get
            {
                return _keyvaluebig;
            }
            set
            {
                // The value is stored as a C# decimal. The column itself is limited to precision
                // 20 and scale 0, which is set in initTableDef.
                setFieldIfDifferent(ref _keyvaluebig, value, "keyvaluebig");
            }
        }
        /// <summary>
        /// This field starts at 0m. Unlike the text tables, there is no shared default value here.
        /// </summary>
        private decimal _keyvaluebig;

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
                    // This value must match the "keyitembig" literal in initTableDef. Both come
                    // from separate spellings, so a class rename splits them.
                    _tableName = typeof(keyitembig).Name;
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
            // The mapping order here differs from the order in the definition, which is itemnum,
            // keyvaluebig, keysetnum. Each column is matched by its Columns object, not by
            // position.
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref _itemnum, Columns.ITEMNUM);
                objectMapper.MapColumn(ref _keyvaluebig, Columns.KEYVALUEBIG);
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
            // These array positions are referenced by number further down. columns[1] receives the
            // precision, and both indexes use positions 0 and 1. Inserting a column before
            // keyvaluebig would silently retarget them.
            Meldanix.Data.ColumnDefinition[] columns = new Meldanix.Data.ColumnDefinition[]
                {
                    new Meldanix.Data.ColumnDefinition(
                        "itemnum",
                        Meldanix.Data.DataType.DT_INTEGER)
                        {
                            // itemnum is the primary key, so each item holds at most one row in
                            // this table.
                            Property = "_itemnum",
                            IsPrimary = true,
                            IsIdentity = false,
                            MaxNumKey = 0,
                        },
                    new Meldanix.Data.ColumnDefinition(
                        "keyvaluebig",
                        Meldanix.Data.DataType.DT_DECIMAL)
                        {
                            Property = "_keyvaluebig",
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
            // This call sets precision 20 and scale 0, so the column stores whole numbers of up to
            // 20 digits. For example, 12345678901234567890 fits, and 99999999999999999999 is the
            // largest value. That is below the roughly 28 digits a C# decimal can hold.
            columns[1].SetPrecisionAndScale(20, 0);
            // The two indexes cover the same two columns in opposite orders. keyitembig1 leads
            // with itemnum for lookups by item, and keyitembig2 leads with the value for searches
            // by value. Neither index is unique.
            return new Meldanix.Data.TableDefinition(
                "keyitembig",
                columns,
                new Meldanix.Data.IndexDefinition[]
                {
                    new Meldanix.Data.IndexDefinition(
                        "keyitembig1",
                        new Meldanix.Data.ColumnDefinition[]
                            {
                                columns[0],
                                columns[1],
                            },
                        Meldanix.Data.DbSpace.HSTORE6_INDEX),
                    new Meldanix.Data.IndexDefinition(
                        "keyitembig2",
                        new Meldanix.Data.ColumnDefinition[]
                            {
                                columns[1],
                                columns[0],
                            },
                        Meldanix.Data.DbSpace.HSTORE6_INDEX),
                },
                Meldanix.Data.DbSpace.HSTORE6,
                typeof(keyitembig),
                "dranerel");
        }

        /// <summary>
        /// The constructor is empty. The columns are mapped by the InitializeColumns override.
        /// </summary>
        public keyitembig()
        {
        }
    };
    #endregion
}
