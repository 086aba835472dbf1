namespace FenteLor
{
    #region Auto-generated data object code
    /// <summary>
    /// Represents a row in the keygroupdata table.
    /// </summary>
    [System.Serializable()]
    [DoNotCreateTable("This table is a record")]
    public sealed class keygroupdata : Meldanix.Data.DataObject
    {
        /// <summary>
        /// This empty static constructor makes C# initialize the static fields at first use of the
        /// type. That way _tableDef exists before the Columns initializers read it.
        /// </summary>
        static keygroupdata()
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
            public static readonly Meldanix.Data.IntegerColumn ITEMNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("itemnum", FenteLor.keygroupdata._tableDef);

            /// <summary>
            /// Represents all of the table's columns; normally used with Select statements.
            /// </summary>
            public static readonly Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create(new Meldanix.Data.DatabaseColumn[]
                {
                    ITEMNUM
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
                // The column name literal must stay equal to ColumnNames.ITEMNUM.
                setFieldIfDifferent(ref _itemnum, value, "itemnum");
            }
        }
        private long _itemnum;

        /// <summary>
        /// The name of the database table.
        /// </summary>
        public static string TableName
        {
            get
            {
                if (_tableName == null)
                {
                    // This value must stay equal to the "keygroupdata" literal passed to
                    // TableDefinition. A concurrent first call may assign twice, but it assigns
                    // the same value both times.
                    _tableName = typeof(keygroupdata).Name;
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
                // This is the only column, so the row holds nothing but itemnum.
                objectMapper.MapColumn(ref _itemnum, Columns.ITEMNUM);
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
            // The array is kept in a local variable so that the index below can reference the same
            // ColumnDefinition instance by position. columns[0] is itemnum.
            Meldanix.Data.ColumnDefinition[] columns = new Meldanix.Data.ColumnDefinition[]
                {
                    new Meldanix.Data.ColumnDefinition(
                        "itemnum",
                        Meldanix.Data.DataType.DT_INTEGER)
                        {
                            Property = "_itemnum",
                            IsPrimary = true,
                            IsIdentity = false,
                            MaxNumKey = 0,
                        },
                };
            // The table and its index are placed in the HSTORE6 and HSTORE6_INDEX spaces, not
            // kData.
            return new Meldanix.Data.TableDefinition(
                "keygroupdata",
                columns,
                new Meldanix.Data.IndexDefinition[]
                {
                    new Meldanix.Data.IndexDefinition(
                        "keygroupdata_2",
                        new Meldanix.Data.ColumnDefinition[]
                            {
                                columns[0],
                            },
                        Meldanix.Data.DbSpace.HSTORE6_INDEX)
                        {
                            // itemnum is both the primary key and covered by a unique index, so a
                            // duplicate itemnum is rejected twice over.
                            IsUnique = true,
                        },
                },
                Meldanix.Data.DbSpace.HSTORE6,
                typeof(keygroupdata),
                "dranerel");
        }

        public keygroupdata()
        {
        }
    };
    #endregion
}
