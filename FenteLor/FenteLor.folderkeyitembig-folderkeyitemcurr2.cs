namespace FenteLor
{

    #region Database Table folderkeyitembig Class
    /// <summary>
    /// A record of one folder's large-number index value. The value is held as a decimal, and its
    /// column is Numeric(20, 0). The attribute below keeps the table from being created from this
    /// class.
    /// </summary>
    [System.Serializable]
    ///    A DataObject class supporting the database table folderkeyitembig.
    [DoNotCreateTable("This table is a record")]
    public sealed class folderkeyitembig : Meldanix.Data.DataObject
    {
        /// <summary>
        /// The name of this field is also written as the string "_foldernum" in initTableDef.
        /// Renaming the field means changing that string too.
        /// </summary>
        private long _foldernum;
        private decimal _keyvaluebig;
        private long _keysetnum;

        /// <summary>
        /// The definition is built once, when the type is initialised. Every instance and the
        /// nested Columns class share this one object.
        /// </summary>
        [System.NonSerialized]
        private static Meldanix.Data.TableDefinition _tableDef = initTableDef();

        protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        /// Property to access database column foldernum, PKey
        public long foldernum
        {
            get
            {
                return _foldernum;
            }
            set
            {
                // The field is only marked as changed when the new value differs. The name passed
                // here must match the column name in initTableDef and ColumnNames.
                base.setFieldIfDifferent<long>(ref _foldernum, value, "foldernum");
            }
        }

        /// Property to access database column keyvaluebig
        public decimal keyvaluebig
        {
            get
            {
                return _keyvaluebig;
            }
            set
            {
                // A value with more than 20 whole digits, or any fractional part, will not fit the
                // Numeric(20, 0) column, even though a decimal can hold it. For example, 12.5 has
                // a fraction the column cannot keep.
                base.setFieldIfDifferent<decimal>(ref _keyvaluebig, value, "keyvaluebig");
            }
        }

        /// Property to access database column keysetnum
        public long keysetnum
        {
            get
            {
                return _keysetnum;
            }
            set
            {
                base.setFieldIfDifferent<long>(ref _keysetnum, value, "keysetnum");
            }
        }

        #region Static properties
        private static string _tableName;

        /// Retrieves the table name.
        public static string TableName
        {
            get
            {
                // Concurrent first callers may each compute the name. They all store the same
                // string, so the result does not change.
                if (_tableName == null)
                {
                    _tableName = typeof(folderkeyitembig).Name;
                }
                return _tableName;
            }
        }

        #endregion Static properties

        #region DatabaseColumn Subclasses

        /// <summary>
        /// Class <c>Columns</c> holds the DataColumn objects for
        /// DataObject subclass folderkeyitembig
        /// that correspond to each database column value.
        /// </summary>
        public static class Columns
        {
            /// Represents database column foldernum on table folderkeyitembig
            public static readonly Meldanix.Data.IntegerColumn FOLDERNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("foldernum", _tableDef);

            /// Represents database column keyvaluebig on table folderkeyitembig
            public static readonly Meldanix.Data.DecimalColumn KEYVALUEBIG = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.DecimalColumn>("keyvaluebig", _tableDef);

            /// Represents database column keysetnum on table folderkeyitembig
            public static readonly Meldanix.Data.IntegerColumn KEYSETNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("keysetnum", _tableDef);

            /// All columns of table folderkeyitembig.
            public static readonly Meldanix.Data.AllColumns All =
                Meldanix.Data.DatabaseColumn.Create(new Meldanix.Data.DatabaseColumn[]
                {
                    FOLDERNUM,
                    KEYVALUEBIG,
                    KEYSETNUM
                });
        }

        #endregion DatabaseColumn Subclasses

        #region Database string column names

        /// <summary>
        /// Class <c>ColumnNames</c> holds the string names to the
        /// columns in the folderkeyitembig table 
        /// </summary>
        public static class ColumnNames
        {
            /// The string name of database column foldernum on table folderkeyitembig
            public const string FOLDERNUM = "foldernum";

            /// The string name of database column keyvaluebig on table folderkeyitembig
            public const string KEYVALUEBIG = "keyvaluebig";

            /// The string name of database column keysetnum on table folderkeyitembig
            public const string KEYSETNUM = "keysetnum";
        }
        #endregion Database string column names

        /// <summary>
        /// Maps the fields to their database columns.
        /// </summary>
        protected override void InitializeColumns(Meldanix.Data.DatabaseColumnBuilder builder)
        {
            // Each field is bound to its column by reference, so values read and written go
            // straight to the private fields. The setters' change tracking is bypassed here. The
            // binding order follows Columns.All.
            builder.SetMapAction((Meldanix.Data.IDataObjectMapper objectMapper) =>
            {
                objectMapper.MapColumn(ref _foldernum, Columns.FOLDERNUM);
                objectMapper.MapColumn(ref _keyvaluebig, Columns.KEYVALUEBIG);
                objectMapper.MapColumn(ref _keysetnum, Columns.KEYSETNUM);
            });
        }

        /// <summary>
        /// Does not do anything.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
            // This table defines no MaxNumKey column (every MaxNumKey is 0), so there is no
            // counter to prepare.
            return;
        }

        /// <summary>
        /// Override property to indicate this instantiation does not use non-standard key generation.
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            get
            {
                return false;
            }
        }

        internal static Meldanix.Data.TableDefinition initTableDef()
        {
            // foldernum is the only primary column. Uniqueness across the other columns is
            // therefore not enforced by this definition.
            Meldanix.Data.ColumnDefinition col0 = new Meldanix.Data.ColumnDefinition("foldernum", Meldanix.Data.DataType.Integer);
            col0.Property = "_foldernum";
            col0.IsPrimary = true;
            col0.IsIdentity = false;
            col0.MaxNumKey = 0;

            Meldanix.Data.ColumnDefinition col1 = new Meldanix.Data.ColumnDefinition("keyvaluebig", Meldanix.Data.DataType.Decimal);
            col1.Property = "_keyvaluebig";
            col1.IsPrimary = false;
            col1.IsIdentity = false;
            col1.MaxNumKey = 0;
            // Precision 20 with scale 0 gives whole numbers of up to 20 digits. For example,
            // 99999999999999999999 is the largest value it can hold.
            col1.SetPrecisionAndScale(20, 0);

            Meldanix.Data.ColumnDefinition col2 = new Meldanix.Data.ColumnDefinition("keysetnum", Meldanix.Data.DataType.Integer);
            col2.Property = "_keysetnum";
            col2.IsPrimary = false;
            col2.IsIdentity = false;
            col2.MaxNumKey = 0;

            // The same two columns are indexed in both orders. Lookups that start from the folder
            // use the first index, and lookups that start from the value use the second.
            Meldanix.Data.IndexDefinition[] indexes = new Meldanix.Data.IndexDefinition[]
            {
                new Meldanix.Data.IndexDefinition(
                    "folderkeyitembig1",
                    new Meldanix.Data.ColumnDefinition[]
                    {
                        col0,
                        col1
                    },
                    Meldanix.Data.DbSpace.Default
                ),
                new Meldanix.Data.IndexDefinition(
                    "folderkeyitembig2",
                    new Meldanix.Data.ColumnDefinition[]
                    {
                        col1,
                        col0
                    },
                    Meldanix.Data.DbSpace.Default
                )
            };
            // Column order here sets the order of the table's columns. The indexes above reuse the
            // same ColumnDefinition objects, so those objects must be the ones listed here.
            return new Meldanix.Data.TableDefinition(
                "folderkeyitembig",
                new Meldanix.Data.ColumnDefinition[]
                {
                    col0,
                    col1,
                    col2
                },
                indexes,
                Meldanix.Data.DbSpace.Permanent,
                typeof(folderkeyitembig),
                "dranerel"
            );
        }
    } //folderkeyitembig

    #endregion folderkeyitembig dataObject


    #region Database Table folderkeyitemchar Class
    /// <summary>
    /// A record of one folder's text index value, stored as a keyword number instead of the text
    /// itself. Unlike the other records, this table and its indexes use the Small storage areas.
    /// </summary>
    [System.Serializable]
    ///    A DataObject class supporting the database table folderkeyitemchar.
    [DoNotCreateTable("This table is a record")]
    public sealed class folderkeyitemchar : Meldanix.Data.DataObject
    {
        /// <summary>
        /// The name of this field is also written as the string "_foldernum" in initTableDef.
        /// Renaming the field means changing that string too.
        /// </summary>
        private long _foldernum;
        private long _keywordnum;
        private long _keysetnum;

        /// <summary>
        /// The definition is built once, when the type is initialised, and is shared by every
        /// instance and by Columns.
        /// </summary>
        [System.NonSerialized]
        private static Meldanix.Data.TableDefinition _tableDef = initTableDef();

        protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        /// Property to access database column foldernum, PKey
        public long foldernum
        {
            get
            {
                return _foldernum;
            }
            set
            {
                // The field is only marked as changed when the new value differs. The name passed
                // here must match the column name in initTableDef.
                base.setFieldIfDifferent<long>(ref _foldernum, value, "foldernum");
            }
        }

        /// Property to access database column keywordnum
        public long keywordnum
        {
            get
            {
                return _keywordnum;
            }
            set
            {
                // Only the keyword number is kept here, so a text value has to be resolved to its
                // number before it is stored.
                base.setFieldIfDifferent<long>(ref _keywordnum, value, "keywordnum");
            }
        }

        /// Property to access database column keysetnum
        public long keysetnum
        {
            get
            {
                return _keysetnum;
            }
            set
            {
                base.setFieldIfDifferent<long>(ref _keysetnum, value, "keysetnum");
            }
        }

        #region Static properties
        private static string _tableName;

        /// Retrieves the table name.
        public static string TableName
        {
            get
            {
                // Concurrent first callers may each compute the name. They all store the same
                // string, so the result does not change.
                if (_tableName == null)
                {
                    _tableName = typeof(folderkeyitemchar).Name;
                }
                return _tableName;
            }
        }

        #endregion Static properties

        #region DatabaseColumn Subclasses

        /// <summary>
        /// Class <c>Columns</c> holds the DataColumn objects for
        /// DataObject subclass folderkeyitemchar
        /// that correspond to each database column value.
        /// </summary>
        public static class Columns
        {
            /// Represents database column foldernum on table folderkeyitemchar
            public static readonly Meldanix.Data.IntegerColumn FOLDERNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("foldernum", _tableDef);

            /// Represents database column keywordnum on table folderkeyitemchar
            public static readonly Meldanix.Data.IntegerColumn KEYWORDNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("keywordnum", _tableDef);

            /// Represents database column keysetnum on table folderkeyitemchar
            public static readonly Meldanix.Data.IntegerColumn KEYSETNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("keysetnum", _tableDef);

            /// All columns of table folderkeyitemchar.
            public static readonly Meldanix.Data.AllColumns All =
                Meldanix.Data.DatabaseColumn.Create(new Meldanix.Data.DatabaseColumn[]
                {
                    FOLDERNUM,
                    KEYWORDNUM,
                    KEYSETNUM
                });
        }

        #endregion DatabaseColumn Subclasses

        #region Database string column names

        /// <summary>
        /// Class <c>ColumnNames</c> holds the string names to the
        /// columns in the folderkeyitemchar table 
        /// </summary>
        public static class ColumnNames
        {
            /// The string name of database column foldernum on table folderkeyitemchar
            public const string FOLDERNUM = "foldernum";

            /// The string name of database column keywordnum on table folderkeyitemchar
            public const string KEYWORDNUM = "keywordnum";

            /// The string name of database column keysetnum on table folderkeyitemchar
            public const string KEYSETNUM = "keysetnum";
        }
        #endregion Database string column names

        /// <summary>
        /// Maps the fields to their database columns.
        /// </summary>
        protected override void InitializeColumns(Meldanix.Data.DatabaseColumnBuilder builder)
        {
            // Each field is bound to its column by reference, bypassing the setters' change
            // tracking. The binding order follows Columns.All.
            builder.SetMapAction((Meldanix.Data.IDataObjectMapper objectMapper) =>
            {
                objectMapper.MapColumn(ref _foldernum, Columns.FOLDERNUM);
                objectMapper.MapColumn(ref _keywordnum, Columns.KEYWORDNUM);
                objectMapper.MapColumn(ref _keysetnum, Columns.KEYSETNUM);
            });
        }

        /// <summary>
        /// Does not do anything.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
            // This table defines no MaxNumKey column, so there is no counter to prepare.
            return;
        }

        /// <summary>
        /// Override property to indicate this instantiation does not use non-standard key generation.
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            get
            {
                return false;
            }
        }

        internal static Meldanix.Data.TableDefinition initTableDef()
        {
            // foldernum is the only primary column. Uniqueness across the other columns is
            // therefore not enforced by this definition.
            Meldanix.Data.ColumnDefinition col0 = new Meldanix.Data.ColumnDefinition("foldernum", Meldanix.Data.DataType.Integer);
            col0.Property = "_foldernum";
            col0.IsPrimary = true;
            col0.IsIdentity = false;
            col0.MaxNumKey = 0;

            Meldanix.Data.ColumnDefinition col1 = new Meldanix.Data.ColumnDefinition("keywordnum", Meldanix.Data.DataType.Integer);
            col1.Property = "_keywordnum";
            col1.IsPrimary = false;
            col1.IsIdentity = false;
            col1.MaxNumKey = 0;

            Meldanix.Data.ColumnDefinition col2 = new Meldanix.Data.ColumnDefinition("keysetnum", Meldanix.Data.DataType.Integer);
            col2.Property = "_keysetnum";
            col2.IsPrimary = false;
            col2.IsIdentity = false;
            col2.MaxNumKey = 0;

            // The two indexes cover folder-then-keyword and keyword-then-folder lookups. Both are
            // placed in the SmallIndex area, matching the Small table area.
            Meldanix.Data.IndexDefinition[] indexes = new Meldanix.Data.IndexDefinition[]
            {
                new Meldanix.Data.IndexDefinition(
                    "folderkeyitemchar1",
                    new Meldanix.Data.ColumnDefinition[]
                    {
                        col0,
                        col1
                    },
                    Meldanix.Data.DbSpace.SmallIndex
                ),
                new Meldanix.Data.IndexDefinition(
                    "folderkeyitemchar2",
                    new Meldanix.Data.ColumnDefinition[]
                    {
                        col1,
                        col0
                    },
                    Meldanix.Data.DbSpace.SmallIndex
                )
            };
            // The Small storage area sets this table apart from its siblings, which use Permanent.
            // Changing it moves where the table is stored.
            return new Meldanix.Data.TableDefinition(
                "folderkeyitemchar",
                new Meldanix.Data.ColumnDefinition[]
                {
                    col0,
                    col1,
                    col2
                },
                indexes,
                Meldanix.Data.DbSpace.Small,
                typeof(folderkeyitemchar),
                "dranerel"
            );
        }
    } //folderkeyitemchar

    #endregion folderkeyitemchar dataObject


    #region Database Table folderkeyitemchar2 Class
    /// <summary>
    /// A record of one folder's text index value, held directly as text of up to 250 characters.
    /// </summary>
    [System.Serializable]
    ///    A DataObject class supporting the database table folderkeyitemchar2.
    [DoNotCreateTable("This table is a record")]
    public sealed class folderkeyitemchar2 : Meldanix.Data.DataObject
    {
        /// <summary>
        /// The name of this field is also written as the string "_foldernum" in initTableDef.
        /// Renaming the field means changing that string too.
        /// </summary>
        private long _foldernum;
        /// <summary>
        /// The field starts at the shared default string instead of null, so a new record has a
        /// value before one is assigned.
        /// </summary>
        private string _keyvaluechar = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private long _keysetnum;

        /// <summary>
        /// The definition is built once, when the type is initialised, and is shared by every
        /// instance and by Columns.
        /// </summary>
        [System.NonSerialized]
        private static Meldanix.Data.TableDefinition _tableDef = initTableDef();

        protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        /// Property to access database column foldernum, PKey
        public long foldernum
        {
            get
            {
                return _foldernum;
            }
            set
            {
                // The field is only marked as changed when the new value differs. The name passed
                // here must match the column name in initTableDef.
                base.setFieldIfDifferent<long>(ref _foldernum, value, "foldernum");
            }
        }

        /// Property to access database column keyvaluechar
        public string keyvaluechar
        {
            get
            {
                return _keyvaluechar;
            }
            set
            {
                // Only a differing string marks the field as changed. The Char column holds at
                // most 250 characters, so longer text does not fit.
                base.setFieldIfDifferent<string>(ref _keyvaluechar, value, "keyvaluechar");
            }
        }

        /// Property to access database column keysetnum
        public long keysetnum
        {
            get
            {
                return _keysetnum;
            }
            set
            {
                base.setFieldIfDifferent<long>(ref _keysetnum, value, "keysetnum");
            }
        }

        #region Static properties
        private static string _tableName;

        /// Retrieves the table name.
        public static string TableName
        {
            get
            {
                // Concurrent first callers may each compute the name. They all store the same
                // string, so the result does not change.
                if (_tableName == null)
                {
                    _tableName = typeof(folderkeyitemchar2).Name;
                }
                return _tableName;
            }
        }

        #endregion Static properties

        #region DatabaseColumn Subclasses

        /// <summary>
        /// Class <c>Columns</c> holds the DataColumn objects for
        /// DataObject subclass folderkeyitemchar2
        /// that correspond to each database column value.
        /// </summary>
        public static class Columns
        {
            /// Represents database column foldernum on table folderkeyitemchar2
            public static readonly Meldanix.Data.IntegerColumn FOLDERNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("foldernum", _tableDef);

            /// Represents database column keyvaluechar on table folderkeyitemchar2
            public static readonly Meldanix.Data.CharColumn KEYVALUECHAR = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("keyvaluechar", _tableDef);

            /// Represents database column keysetnum on table folderkeyitemchar2
            public static readonly Meldanix.Data.IntegerColumn KEYSETNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("keysetnum", _tableDef);

            /// All columns of table folderkeyitemchar2.
            public static readonly Meldanix.Data.AllColumns All =
                Meldanix.Data.DatabaseColumn.Create(new Meldanix.Data.DatabaseColumn[]
                {
                    FOLDERNUM,
                    KEYVALUECHAR,
                    KEYSETNUM
                });
        }

        #endregion DatabaseColumn Subclasses

        #region Database string column names

        /// <summary>
        /// Class <c>ColumnNames</c> holds the string names to the
        /// columns in the folderkeyitemchar2 table 
        /// </summary>
        public static class ColumnNames
        {
            /// The string name of database column foldernum on table folderkeyitemchar2
            public const string FOLDERNUM = "foldernum";

            /// The string name of database column keyvaluechar on table folderkeyitemchar2
            public const string KEYVALUECHAR = "keyvaluechar";

            /// The string name of database column keysetnum on table folderkeyitemchar2
            public const string KEYSETNUM = "keysetnum";
        }
        #endregion Database string column names

        /// <summary>
        /// Maps the fields to their database columns.
        /// </summary>
        protected override void InitializeColumns(Meldanix.Data.DatabaseColumnBuilder builder)
        {
            // Each field is bound to its column by reference, bypassing the setters' change
            // tracking. The binding order follows Columns.All.
            builder.SetMapAction((Meldanix.Data.IDataObjectMapper objectMapper) =>
            {
                objectMapper.MapColumn(ref _foldernum, Columns.FOLDERNUM);
                objectMapper.MapColumn(ref _keyvaluechar, Columns.KEYVALUECHAR);
                objectMapper.MapColumn(ref _keysetnum, Columns.KEYSETNUM);
            });
        }

        /// <summary>
        /// Does not do anything.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
            // This table defines no MaxNumKey column, so there is no counter to prepare.
            return;
        }

        /// <summary>
        /// Override property to indicate this instantiation does not use non-standard key generation.
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            get
            {
                return false;
            }
        }

        internal static Meldanix.Data.TableDefinition initTableDef()
        {
            // foldernum is the only primary column. Uniqueness across the other columns is
            // therefore not enforced by this definition.
            Meldanix.Data.ColumnDefinition col0 = new Meldanix.Data.ColumnDefinition("foldernum", Meldanix.Data.DataType.Integer);
            col0.Property = "_foldernum";
            col0.IsPrimary = true;
            col0.IsIdentity = false;
            col0.MaxNumKey = 0;

            // The third argument is the column length, 250 characters. Changing it changes the
            // column size and the size of both indexes that include this column.
            Meldanix.Data.ColumnDefinition col1 = new Meldanix.Data.ColumnDefinition("keyvaluechar", Meldanix.Data.DataType.Char, 250L);
            col1.Property = "_keyvaluechar";
            col1.IsPrimary = false;
            col1.IsIdentity = false;
            col1.MaxNumKey = 0;

            Meldanix.Data.ColumnDefinition col2 = new Meldanix.Data.ColumnDefinition("keysetnum", Meldanix.Data.DataType.Integer);
            col2.Property = "_keysetnum";
            col2.IsPrimary = false;
            col2.IsIdentity = false;
            col2.MaxNumKey = 0;

            // The index names add a suffix of 1 or 2 to the table name, giving
            // "folderkeyitemchar21" and "folderkeyitemchar22". Both indexes use this column pair,
            // in opposite orders.
            Meldanix.Data.IndexDefinition[] indexes = new Meldanix.Data.IndexDefinition[]
            {
                new Meldanix.Data.IndexDefinition(
                    "folderkeyitemchar21",
                    new Meldanix.Data.ColumnDefinition[]
                    {
                        col0,
                        col1
                    },
                    Meldanix.Data.DbSpace.Default
                ),
                new Meldanix.Data.IndexDefinition(
                    "folderkeyitemchar22",
                    new Meldanix.Data.ColumnDefinition[]
                    {
                        col1,
                        col0
                    },
                    Meldanix.Data.DbSpace.Default
                )
            };
            // The column list must hold the same ColumnDefinition objects that the indexes use.
            return new Meldanix.Data.TableDefinition(
                "folderkeyitemchar2",
                new Meldanix.Data.ColumnDefinition[]
                {
                    col0,
                    col1,
                    col2
                },
                indexes,
                Meldanix.Data.DbSpace.Permanent,
                typeof(folderkeyitemchar2),
                "dranerel"
            );
        }
    } //folderkeyitemchar2

    #endregion folderkeyitemchar2 dataObject


    #region Database Table folderkeyitemcharcs Class
    /// <summary>
    /// A record of a folder's text index value, kept in two columns, keyvaluechar and
    /// keyvaluecharcs. The first index includes both text columns after the folder.
    /// </summary>
    [System.Serializable]
    ///    A DataObject class supporting the database table folderkeyitemcharcs.
    [DoNotCreateTable("This table is a record")]
    public sealed class folderkeyitemcharcs : Meldanix.Data.DataObject
    {
        /// <summary>
        /// The name of this field is also written as the string "_foldernum" in initTableDef.
        /// Renaming the field means changing that string too.
        /// </summary>
        private long _foldernum;
        /// <summary>
        /// Both text fields start at the shared default string instead of null.
        /// </summary>
        private string _keyvaluechar = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private long _keysetnum;
        private string _keyvaluecharcs = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;

        /// <summary>
        /// The definition is built once, when the type is initialised, and is shared by every
        /// instance and by Columns.
        /// </summary>
        [System.NonSerialized]
        private static Meldanix.Data.TableDefinition _tableDef = initTableDef();

        protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        /// Property to access database column foldernum, PKey
        public long foldernum
        {
            get
            {
                return _foldernum;
            }
            set
            {
                // The field is only marked as changed when the new value differs. The name passed
                // here must match the column name in initTableDef.
                base.setFieldIfDifferent<long>(ref _foldernum, value, "foldernum");
            }
        }

        /// Property to access database column keyvaluechar
        public string keyvaluechar
        {
            get
            {
                return _keyvaluechar;
            }
            set
            {
                // This value and keyvaluecharcs are set independently. Nothing shown here keeps
                // the two in step.
                base.setFieldIfDifferent<string>(ref _keyvaluechar, value, "keyvaluechar");
            }
        }

        /// Property to access database column keysetnum
        public long keysetnum
        {
            get
            {
                return _keysetnum;
            }
            set
            {
                base.setFieldIfDifferent<long>(ref _keysetnum, value, "keysetnum");
            }
        }

        /// Property to access database column keyvaluecharcs
        public string keyvaluecharcs
        {
            get
            {
                return _keyvaluecharcs;
            }
            set
            {
                // The keyvaluecharcs column also holds at most 250 characters.
                base.setFieldIfDifferent<string>(ref _keyvaluecharcs, value, "keyvaluecharcs");
            }
        }

        #region Static properties
        private static string _tableName;

        /// Retrieves the table name.
        public static string TableName
        {
            get
            {
                // Concurrent first callers may each compute the name. They all store the same
                // string, so the result does not change.
                if (_tableName == null)
                {
                    _tableName = typeof(folderkeyitemcharcs).Name;
                }
                return _tableName;
            }
        }

        #endregion Static properties

        #region DatabaseColumn Subclasses

        /// <summary>
        /// Class <c>Columns</c> holds the DataColumn objects for
        /// DataObject subclass folderkeyitemcharcs
        /// that correspond to each database column value.
        /// </summary>
        public static class Columns
        {
            /// Represents database column foldernum on table folderkeyitemcharcs
            public static readonly Meldanix.Data.IntegerColumn FOLDERNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("foldernum", _tableDef);

            /// Represents database column keyvaluechar on table folderkeyitemcharcs
            public static readonly Meldanix.Data.CharColumn KEYVALUECHAR = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("keyvaluechar", _tableDef);

            /// Represents database column keysetnum on table folderkeyitemcharcs
            public static readonly Meldanix.Data.IntegerColumn KEYSETNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("keysetnum", _tableDef);

            /// Represents database column keyvaluecharcs on table folderkeyitemcharcs
            public static readonly Meldanix.Data.CharColumn KEYVALUECHARCS = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("keyvaluecharcs", _tableDef);

            /// All columns of table folderkeyitemcharcs.
            public static readonly Meldanix.Data.AllColumns All =
                Meldanix.Data.DatabaseColumn.Create(new Meldanix.Data.DatabaseColumn[]
                {
                    FOLDERNUM,
                    KEYVALUECHAR,
                    KEYSETNUM,
                    KEYVALUECHARCS
                });
        }

        #endregion DatabaseColumn Subclasses

        #region Database string column names

        /// <summary>
        /// Class <c>ColumnNames</c> holds the string names to the
        /// columns in the folderkeyitemcharcs table 
        /// </summary>
        public static class ColumnNames
        {
            /// The string name of database column foldernum on table folderkeyitemcharcs
            public const string FOLDERNUM = "foldernum";

            /// The string name of database column keyvaluechar on table folderkeyitemcharcs
            public const string KEYVALUECHAR = "keyvaluechar";

            /// The string name of database column keysetnum on table folderkeyitemcharcs
            public const string KEYSETNUM = "keysetnum";

            /// The string name of database column keyvaluecharcs on table folderkeyitemcharcs
            public const string KEYVALUECHARCS = "keyvaluecharcs";
        }
        #endregion Database string column names

        /// <summary>
        /// Maps the fields to their database columns.
        /// </summary>
        protected override void InitializeColumns(Meldanix.Data.DatabaseColumnBuilder builder)
        {
            // keysetnum is bound between the two text columns, matching the order in Columns.All
            // and in the table definition.
            builder.SetMapAction((Meldanix.Data.IDataObjectMapper objectMapper) =>
            {
                objectMapper.MapColumn(ref _foldernum, Columns.FOLDERNUM);
                objectMapper.MapColumn(ref _keyvaluechar, Columns.KEYVALUECHAR);
                objectMapper.MapColumn(ref _keysetnum, Columns.KEYSETNUM);
                objectMapper.MapColumn(ref _keyvaluecharcs, Columns.KEYVALUECHARCS);
            });
        }

        /// <summary>
        /// Does not do anything.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
            // This table defines no MaxNumKey column, so there is no counter to prepare.
            return;
        }

        /// <summary>
        /// Override property to indicate this instantiation does not use non-standard key generation.
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            get
            {
                return false;
            }
        }

        internal static Meldanix.Data.TableDefinition initTableDef()
        {
            // foldernum is the only primary column. Uniqueness across the other columns is
            // therefore not enforced by this definition.
            Meldanix.Data.ColumnDefinition col0 = new Meldanix.Data.ColumnDefinition("foldernum", Meldanix.Data.DataType.Integer);
            col0.Property = "_foldernum";
            col0.IsPrimary = true;
            col0.IsIdentity = false;
            col0.MaxNumKey = 0;

            Meldanix.Data.ColumnDefinition col1 = new Meldanix.Data.ColumnDefinition("keyvaluechar", Meldanix.Data.DataType.Char, 250L);
            col1.Property = "_keyvaluechar";
            col1.IsPrimary = false;
            col1.IsIdentity = false;
            col1.MaxNumKey = 0;

            Meldanix.Data.ColumnDefinition col2 = new Meldanix.Data.ColumnDefinition("keysetnum", Meldanix.Data.DataType.Integer);
            col2.Property = "_keysetnum";
            col2.IsPrimary = false;
            col2.IsIdentity = false;
            col2.MaxNumKey = 0;

            // col3 is declared last but is used in the first index. Its position in the table
            // stays fourth.
            Meldanix.Data.ColumnDefinition col3 = new Meldanix.Data.ColumnDefinition("keyvaluecharcs", Meldanix.Data.DataType.Char, 250L);
            col3.Property = "_keyvaluecharcs";
            col3.IsPrimary = false;
            col3.IsIdentity = false;
            col3.MaxNumKey = 0;

            // The first index is folder, then text, then keyvaluecharcs. The second covers only
            // text, then folder, so lookups that start from keyvaluecharcs have no leading index.
            Meldanix.Data.IndexDefinition[] indexes = new Meldanix.Data.IndexDefinition[]
            {
                new Meldanix.Data.IndexDefinition(
                    "folderkeyitemcharcs1",
                    new Meldanix.Data.ColumnDefinition[]
                    {
                        col0,
                        col1,
                        col3
                    },
                    Meldanix.Data.DbSpace.Default
                ),
                new Meldanix.Data.IndexDefinition(
                    "folderkeyitemcharcs2",
                    new Meldanix.Data.ColumnDefinition[]
                    {
                        col1,
                        col0
                    },
                    Meldanix.Data.DbSpace.Default
                )
            };
            // The column list must hold the same ColumnDefinition objects that the indexes use.
            Meldanix.Data.TableDefinition tableDef = new Meldanix.Data.TableDefinition(
                "folderkeyitemcharcs",
                new Meldanix.Data.ColumnDefinition[]
                {
                    col0,
                    col1,
                    col2,
                    col3
                },
                indexes,
                Meldanix.Data.DbSpace.Permanent,
                typeof(folderkeyitemcharcs),
                "dranerel"
            );

            return tableDef;
        }
    } //folderkeyitemcharcs

    #endregion folderkeyitemcharcs dataObject


    #region Database Table folderkeyitemcurr Class
    /// <summary>
    /// A record of one folder's currency index value, kept in a Numeric(20, 2) column.
    /// </summary>
    [System.Serializable]
    ///    A DataObject class supporting the database table folderkeyitemcurr.
    [DoNotCreateTable("This table is a record")]
    public sealed class folderkeyitemcurr : Meldanix.Data.DataObject
    {
        /// <summary>
        /// The name of this field is also written as the string "_foldernum" in initTableDef.
        /// Renaming the field means changing that string too.
        /// </summary>
        private long _foldernum;
        private decimal _keyvaluecurr;
        private long _keysetnum;

        /// <summary>
        /// The definition is built once, when the type is initialised, and is shared by every
        /// instance and by Columns.
        /// </summary>
        [System.NonSerialized]
        private static Meldanix.Data.TableDefinition _tableDef = initTableDef();

        protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        /// Property to access database column foldernum, PKey
        public long foldernum
        {
            get
            {
                return _foldernum;
            }
            set
            {
                // The field is only marked as changed when the new value differs. The name passed
                // here must match the column name in initTableDef.
                base.setFieldIfDifferent<long>(ref _foldernum, value, "foldernum");
            }
        }

        /// Property to access database column keyvaluecurr
        public decimal keyvaluecurr
        {
            get
            {
                return _keyvaluecurr;
            }
            set
            {
                // Only a differing value marks the field as changed. The column keeps two decimal
                // places, so a value such as 10.005 has more scale than it stores.
                base.setFieldIfDifferent<decimal>(ref _keyvaluecurr, value, "keyvaluecurr");
            }
        }

        /// Property to access database column keysetnum
        public long keysetnum
        {
            get
            {
                return _keysetnum;
            }
            set
            {
                base.setFieldIfDifferent<long>(ref _keysetnum, value, "keysetnum");
            }
        }

        #region Static properties
        private static string _tableName;

        /// Retrieves the table name.
        public static string TableName
        {
            get
            {
                // Concurrent first callers may each compute the name. They all store the same
                // string, so the result does not change.
                if (_tableName == null)
                {
                    _tableName = typeof(folderkeyitemcurr).Name;
                }
                return _tableName;
            }
        }

        #endregion Static properties

        #region DatabaseColumn Subclasses

        /// <summary>
        /// Class <c>Columns</c> holds the DataColumn objects for
        /// DataObject subclass folderkeyitemcurr
        /// that correspond to each database column value.
        /// </summary>
        public static class Columns
        {
            /// Represents database column foldernum on table folderkeyitemcurr
            public static readonly Meldanix.Data.IntegerColumn FOLDERNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("foldernum", _tableDef);

            /// Represents database column keyvaluecurr on table folderkeyitemcurr
            public static readonly Meldanix.Data.DecimalColumn KEYVALUECURR = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.DecimalColumn>("keyvaluecurr", _tableDef);

            /// Represents database column keysetnum on table folderkeyitemcurr
            public static readonly Meldanix.Data.IntegerColumn KEYSETNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("keysetnum", _tableDef);

            /// All columns of table folderkeyitemcurr.
            public static readonly Meldanix.Data.AllColumns All =
                Meldanix.Data.DatabaseColumn.Create(new Meldanix.Data.DatabaseColumn[]
                {
                    FOLDERNUM,
                    KEYVALUECURR,
                    KEYSETNUM
                });
        }

        #endregion DatabaseColumn Subclasses

        #region Database string column names

        /// <summary>
        /// Class <c>ColumnNames</c> holds the string names to the
        /// columns in the folderkeyitemcurr table 
        /// </summary>
        public static class ColumnNames
        {
            /// The string name of database column foldernum on table folderkeyitemcurr
            public const string FOLDERNUM = "foldernum";

            /// The string name of database column keyvaluecurr on table folderkeyitemcurr
            public const string KEYVALUECURR = "keyvaluecurr";

            /// The string name of database column keysetnum on table folderkeyitemcurr
            public const string KEYSETNUM = "keysetnum";
        }
        #endregion Database string column names

        /// <summary>
        /// Maps the fields to their database columns.
        /// </summary>
        protected override void InitializeColumns(Meldanix.Data.DatabaseColumnBuilder builder)
        {
            // Each field is bound to its column by reference, bypassing the setters' change
            // tracking. The binding order follows Columns.All.
            builder.SetMapAction((Meldanix.Data.IDataObjectMapper objectMapper) =>
            {
                objectMapper.MapColumn(ref _foldernum, Columns.FOLDERNUM);
                objectMapper.MapColumn(ref _keyvaluecurr, Columns.KEYVALUECURR);
                objectMapper.MapColumn(ref _keysetnum, Columns.KEYSETNUM);
            });
        }

        /// <summary>
        /// Does not do anything.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
            // This table defines no MaxNumKey column, so there is no counter to prepare.
            return;
        }

        /// <summary>
        /// Override property to indicate this instantiation does not use non-standard key generation.
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            get
            {
                return false;
            }
        }

        internal static Meldanix.Data.TableDefinition initTableDef()
        {
            // foldernum is the only primary column. Uniqueness across the other columns is
            // therefore not enforced by this definition.
            Meldanix.Data.ColumnDefinition col0 = new Meldanix.Data.ColumnDefinition("foldernum", Meldanix.Data.DataType.Integer);
            col0.Property = "_foldernum";
            col0.IsPrimary = true;
            col0.IsIdentity = false;
            col0.MaxNumKey = 0;

            Meldanix.Data.ColumnDefinition col1 = new Meldanix.Data.ColumnDefinition("keyvaluecurr", Meldanix.Data.DataType.Decimal);
            col1.Property = "_keyvaluecurr";
            col1.IsPrimary = false;
            col1.IsIdentity = false;
            col1.MaxNumKey = 0;
            // Precision 20 with scale 2 leaves 18 digits before the point. For example,
            // 123456789012345678.99 is the widest value that fits.
            col1.SetPrecisionAndScale(20, 2);

            Meldanix.Data.ColumnDefinition col2 = new Meldanix.Data.ColumnDefinition("keysetnum", Meldanix.Data.DataType.Integer);
            col2.Property = "_keysetnum";
            col2.IsPrimary = false;
            col2.IsIdentity = false;
            col2.MaxNumKey = 0;

            // The same two columns are indexed in both orders, for folder-first and value-first
            // lookups.
            Meldanix.Data.IndexDefinition[] indexes = new Meldanix.Data.IndexDefinition[]
            {
                new Meldanix.Data.IndexDefinition(
                    "folderkeyitemcurr1",
                    new Meldanix.Data.ColumnDefinition[]
                    {
                        col0,
                        col1
                    },
                    Meldanix.Data.DbSpace.Default
                ),
                new Meldanix.Data.IndexDefinition(
                    "folderkeyitemcurr2",
                    new Meldanix.Data.ColumnDefinition[]
                    {
                        col1,
                        col0
                    },
                    Meldanix.Data.DbSpace.Default
                )
            };
            // The column list must hold the same ColumnDefinition objects that the indexes use.
            return new Meldanix.Data.TableDefinition(
                "folderkeyitemcurr",
                new Meldanix.Data.ColumnDefinition[]
                {
                    col0,
                    col1,
                    col2
                },
                indexes,
                Meldanix.Data.DbSpace.Permanent,
                typeof(folderkeyitemcurr),
                "dranerel"
            );
        }
    } //folderkeyitemcurr

    #endregion folderkeyitemcurr dataObject


    #region Database Table folderkeyitemcurr2 Class
    /// <summary>
    /// A record of one folder's currency index value together with a currency format number.
    /// </summary>
    [System.Serializable]
    ///    A DataObject class supporting the database table folderkeyitemcurr2.
    [DoNotCreateTable("This table is a record")]
    public sealed class folderkeyitemcurr2 : Meldanix.Data.DataObject
    {
        /// <summary>
        /// The name of this field is also written as the string "_foldernum" in initTableDef.
        /// Renaming the field means changing that string too.
        /// </summary>
        private long _foldernum;
        private decimal _keyvaluecurr;
        private long _keysetnum;
        private long _currencyformatnum;

        /// <summary>
        /// The definition is built once, when the type is initialised, and is shared by every
        /// instance and by Columns.
        /// </summary>
        [System.NonSerialized]
        private static Meldanix.Data.TableDefinition _tableDef = initTableDef();

        protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        /// Property to access database column foldernum, PKey
        public long foldernum
        {
            get
            {
                return _foldernum;
            }
            set
            {
                // The field is only marked as changed when the new value differs. The name passed
                // here must match the column name in initTableDef.
                base.setFieldIfDifferent<long>(ref _foldernum, value, "foldernum");
            }
        }

        /// Property to access database column keyvaluecurr
        public decimal keyvaluecurr
        {
            get
            {
                return _keyvaluecurr;
            }
            set
            {
                base.setFieldIfDifferent<decimal>(ref _keyvaluecurr, value, "keyvaluecurr");
            }
        }

        /// Property to access database column keysetnum
        public long keysetnum
        {
            get
            {
                return _keysetnum;
            }
            set
            {
                base.setFieldIfDifferent<long>(ref _keysetnum, value, "keysetnum");
            }
        }

        /// Property to access database column currencyformatnum
        public long currencyformatnum
        {
            get
            {
                return _currencyformatnum;
            }
            set
            {
                // currencyformatnum is also the second column of the value-first index.
                base.setFieldIfDifferent<long>(ref _currencyformatnum, value, "currencyformatnum");
            }
        }

        #region Static properties
        private static string _tableName;

        /// Retrieves the table name.
        public static string TableName
        {
            get
            {
                // Concurrent first callers may each compute the name. They all store the same
                // string, so the result does not change.
                if (_tableName == null)
                {
                    _tableName = typeof(folderkeyitemcurr2).Name;
                }
                return _tableName;
            }
        }

        #endregion Static properties

        #region DatabaseColumn Subclasses

        /// <summary>
        /// Class <c>Columns</c> holds the DataColumn objects for
        /// DataObject subclass folderkeyitemcurr2
        /// that correspond to each database column value.
        /// </summary>
        public static class Columns
        {
            /// Represents database column foldernum on table folderkeyitemcurr2
            public static readonly Meldanix.Data.IntegerColumn FOLDERNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("foldernum", _tableDef);

            /// Represents database column keyvaluecurr on table folderkeyitemcurr2
            public static readonly Meldanix.Data.DecimalColumn KEYVALUECURR = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.DecimalColumn>("keyvaluecurr", _tableDef);

            /// Represents database column keysetnum on table folderkeyitemcurr2
            public static readonly Meldanix.Data.IntegerColumn KEYSETNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("keysetnum", _tableDef);

            /// Represents database column currencyformatnum on table folderkeyitemcurr2
            public static readonly Meldanix.Data.IntegerColumn CURRENCYFORMATNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("currencyformatnum", _tableDef);

            /// All columns of table folderkeyitemcurr2.
            public static readonly Meldanix.Data.AllColumns All =
                Meldanix.Data.DatabaseColumn.Create(new Meldanix.Data.DatabaseColumn[]
                {
                    FOLDERNUM,
                    KEYVALUECURR,
                    KEYSETNUM,
                    CURRENCYFORMATNUM
                });
        }

        #endregion DatabaseColumn Subclasses

        #region Database string column names

        /// <summary>
        /// Class <c>ColumnNames</c> holds the string names to the
        /// columns in the folderkeyitemcurr2 table 
        /// </summary>
        public static class ColumnNames
        {
            /// The string name of database column foldernum on table folderkeyitemcurr2
            public const string FOLDERNUM = "foldernum";

            /// The string name of database column keyvaluecurr on table folderkeyitemcurr2
            public const string KEYVALUECURR = "keyvaluecurr";

            /// The string name of database column keysetnum on table folderkeyitemcurr2
            public const string KEYSETNUM = "keysetnum";

            /// The string name of database column currencyformatnum on table folderkeyitemcurr2
            public const string CURRENCYFORMATNUM = "currencyformatnum";
        }
        #endregion Database string column names

        /// <summary>
        /// Maps the fields to their database columns.
        /// </summary>
        protected override void InitializeColumns(Meldanix.Data.DatabaseColumnBuilder builder)
        {
            // Each field is bound to its column by reference, bypassing the setters' change
            // tracking. The binding order follows Columns.All.
            builder.SetMapAction((Meldanix.Data.IDataObjectMapper objectMapper) =>
            {
                objectMapper.MapColumn(ref _foldernum, Columns.FOLDERNUM);
                objectMapper.MapColumn(ref _keyvaluecurr, Columns.KEYVALUECURR);
                objectMapper.MapColumn(ref _keysetnum, Columns.KEYSETNUM);
                objectMapper.MapColumn(ref _currencyformatnum, Columns.CURRENCYFORMATNUM);
            });
        }

        /// <summary>
        /// Does not do anything.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
            // This table defines no MaxNumKey column, so there is no counter to prepare.
            return;
        }

        /// <summary>
        /// Override property to indicate this instantiation does not use non-standard key generation.
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            get
            {
                return false;
            }
        }

        internal static Meldanix.Data.TableDefinition initTableDef()
        {
            // foldernum is the only primary column. Uniqueness across the other columns is
            // therefore not enforced by this definition.
            Meldanix.Data.ColumnDefinition col0 = new Meldanix.Data.ColumnDefinition("foldernum", Meldanix.Data.DataType.Integer);
            col0.Property = "_foldernum";
            col0.IsPrimary = true;
            col0.IsIdentity = false;
            col0.MaxNumKey = 0;

            Meldanix.Data.ColumnDefinition col1 = new Meldanix.Data.ColumnDefinition("keyvaluecurr", Meldanix.Data.DataType.Decimal);
            col1.Property = "_keyvaluecurr";
            col1.IsPrimary = false;
            col1.IsIdentity = false;
            col1.MaxNumKey = 0;

            Meldanix.Data.ColumnDefinition col2 = new Meldanix.Data.ColumnDefinition("keysetnum", Meldanix.Data.DataType.Integer);
            col2.Property = "_keysetnum";
            col2.IsPrimary = false;
            col2.IsIdentity = false;
            col2.MaxNumKey = 0;

            Meldanix.Data.ColumnDefinition col3 = new Meldanix.Data.ColumnDefinition("currencyformatnum", Meldanix.Data.DataType.Integer);
            col3.Property = "_currencyformatnum";
            col3.IsPrimary = false;
            col3.IsIdentity = false;
            col3.MaxNumKey = 0;

            // The second index orders rows by value, then currency format, then folder, so equal
            // amounts are grouped by format.
            Meldanix.Data.IndexDefinition[] indexes = new Meldanix.Data.IndexDefinition[]
            {
                new Meldanix.Data.IndexDefinition(
                    "folderkeyitemcurr21",
                    new Meldanix.Data.ColumnDefinition[]
                    {
                        col0,
                        col1
                    },
                    Meldanix.Data.DbSpace.Default
                ),
                new Meldanix.Data.IndexDefinition(
                    "folderkeyitemcurr22",
                    new Meldanix.Data.ColumnDefinition[]
                    {
                        col1,
                        col3,
                        col0
                    },
                    Meldanix.Data.DbSpace.Default
                )
            };
            // The column list must hold the same ColumnDefinition objects that the indexes use.
            Meldanix.Data.TableDefinition tableDef = new Meldanix.Data.TableDefinition(
                "folderkeyitemcurr2",
                new Meldanix.Data.ColumnDefinition[]
                {
                    col0,
                    col1,
                    col2,
                    col3
                },
                indexes,
                Meldanix.Data.DbSpace.Permanent,
                typeof(folderkeyitemcurr2),
                "dranerel"
            );

            return tableDef;
        }
    } //folderkeyitemcurr2

    #endregion folderkeyitemcurr2 dataObject
}
