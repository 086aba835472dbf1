/*
 * Represents one row of the asgdoctypekeys table: four numeric columns held as long and one
 * character column of up to 250 characters. Type initialization runs initTableDef to define the
 * columns and two indexes. Next, the nested Columns class creates typed handles against that
 * definition. InitializeColumns registers a map action that binds each private field by reference
 * to its handle, and the setters pass changes to setFieldIfDifferent along with the column name.
 * No column is primary or identity, so SetMaxnumKey is empty and standard key generation is
 * reported.
 */
namespace FenteLor
{
    using Meldanix.Data;
    using System;
    using System.Collections.Generic;

    [Serializable()]
    public sealed class asgdoctypekeys : DataObject
    {
        [NonSerialized()]
        private static TableDefinition _tableDef = initTableDef();

        private static string _tableName;

        public static class Columns
        {

            public static readonly IntegerColumn ITEMTYPENUM = DatabaseColumn.Create<IntegerColumn>("itemtypenum", _tableDef);

            public static readonly IntegerColumn KEYTYPENUM = DatabaseColumn.Create<IntegerColumn>("keytypenum", _tableDef);

            /// <summary>
            /// The only text column in this table. Its definition uses length 250, while
            /// arsignatureinfo uses 255 for its text columns.
            /// </summary>
            public static readonly CharColumn KEYVALUECHAR = DatabaseColumn.Create<CharColumn>("keyvaluechar", _tableDef);

            public static readonly IntegerColumn APPSERVGATEWAYNUM = DatabaseColumn.Create<IntegerColumn>("appservgatewaynum", _tableDef);

            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);

            /// <summary>
            /// Lists the handles in the same order as initTableDef's column array.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create((IEnumerable<DatabaseColumn>)new DatabaseColumn[] { ITEMTYPENUM, KEYTYPENUM, KEYVALUECHAR, APPSERVGATEWAYNUM, FLAGS });
        }

        public static class ColumnNames
        {

            public const string ITEMTYPENUM = "itemtypenum";

            public const string KEYTYPENUM = "keytypenum";

            public const string KEYVALUECHAR = "keyvaluechar";

            public const string APPSERVGATEWAYNUM = "appservgatewaynum";

            public const string FLAGS = "flags";
        }

        /// <summary>
        /// Numeric fields start at 0, and keyvaluechar starts at the shared default string, until a
        /// row is mapped or a setter runs.
        /// </summary>
        private long _itemtypenum;

        private long _keytypenum;

        private string _keyvaluechar = Common.Default.ONBASE_DEFAULT_STRING;

        private long _appservgatewaynum;

        private long _flags;

        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        public long itemtypenum
        {
            get
            {
                return _itemtypenum;
            }
            set
            {
                setFieldIfDifferent(ref _itemtypenum, value, "itemtypenum");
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
                setFieldIfDifferent(ref _keytypenum, value, "keytypenum");
            }
        }

        public string keyvaluechar
        {
            get
            {
                return _keyvaluechar;
            }
            set
            {
                // Passes the string field by reference with its column name, which must stay
                // identical to ColumnNames.KEYVALUECHAR.
                setFieldIfDifferent(ref _keyvaluechar, value, "keyvaluechar");
            }
        }

        public long appservgatewaynum
        {
            get
            {
                return _appservgatewaynum;
            }
            set
            {
                setFieldIfDifferent(ref _appservgatewaynum, value, "appservgatewaynum");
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
                setFieldIfDifferent(ref _flags, value, "flags");
            }
        }

        public static string TableName
        {
            get
            {
                // Lazy cache of the type name "asgdoctypekeys". Repeat calls return the stored
                // string.
                if ((object)_tableName == null)
                {
                    _tableName = typeof(asgdoctypekeys).Name;
                }
                return _tableName;
            }
        }

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(delegate (IDataObjectMapper objectMapper)
            {
                objectMapper.MapColumn(ref _itemtypenum, Columns.ITEMTYPENUM);
                objectMapper.MapColumn(ref _keytypenum, Columns.KEYTYPENUM);
                // The string field is bound in the same way as the numeric ones, by reference to
                // its CharColumn handle.
                objectMapper.MapColumn(ref _keyvaluechar, Columns.KEYVALUECHAR);
                objectMapper.MapColumn(ref _appservgatewaynum, Columns.APPSERVGATEWAYNUM);
                objectMapper.MapColumn(ref _flags, Columns.FLAGS);
            });
        }

        /// <summary>
        /// Empty because no column has IsPrimary, IsIdentity or a non-zero MaxNumKey.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }

        public override bool UseNonStandardKeyGeneration
        {
            get
            {
                return false;
            }
        }

        internal static TableDefinition initTableDef()
        {
            // Positions matter: the index definitions below select entries by index, so reordering
            // this array changes which columns they cover.
            ColumnDefinition[] columns = new ColumnDefinition[]
            {
                new ColumnDefinition("itemtypenum", DataType.Number)
                {
                    Property = "_itemtypenum",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition("keytypenum", DataType.Number)
                {
                    Property = "_keytypenum",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition("keyvaluechar", DataType.Char, 250L)
                {
                    Property = "_keyvaluechar",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition("appservgatewaynum", DataType.Number)
                {
                    Property = "_appservgatewaynum",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition("flags", DataType.Number)
                {
                    Property = "_flags",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                }
            };
            // asgdoctypekeys1 covers columns[0] then columns[1] (itemtypenum, then keytypenum).
            // asgdoctypekeys2 covers columns[3] (appservgatewaynum). The keyvaluechar and flags
            // columns are in neither index.
            IndexDefinition[] indexes = new IndexDefinition[]
            {
                new IndexDefinition("asgdoctypekeys1", new ColumnDefinition[]
                {
                    columns[0],
                    columns[1]
                }, DbSpace.Data8K),
                new IndexDefinition("asgdoctypekeys2", new ColumnDefinition[]
                {
                    columns[3]
                }, DbSpace.Data8K)
            };
            // The table and its indexes all use DbSpace.Data8K.
            return new TableDefinition("asgdoctypekeys", columns, indexes, DbSpace.Data8K, typeof(asgdoctypekeys), "dranerel");
        }
    }
}
