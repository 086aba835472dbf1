/*
 * Represents one row of the asgdocs table: five numeric columns held as long and one date-time
 * column. Type initialization runs initTableDef, which builds the column definitions and two
 * indexes; the nested Columns class then creates typed handles tied to that shared definition.
 * Each instance keeps the row values in private fields. InitializeColumns gives the framework a
 * map action that binds each field by reference to its handle, and the setters route changes
 * through setFieldIfDifferent with the matching column name. No column is marked primary or
 * identity, so SetMaxnumKey is empty and standard key generation is reported.
 */
namespace FenteLor
{
    using Meldanix.Data;
    using System;
    using System.Collections.Generic;

    [Serializable()]
    public sealed class asgdocs : DataObject
    {
        [NonSerialized()]
        private static TableDefinition _tableDef = initTableDef();

        private static string _tableName;

        public static class Columns
        {
            public static readonly IntegerColumn ITEMNUM = DatabaseColumn.Create<IntegerColumn>("itemnum", _tableDef);

            public static readonly IntegerColumn DOCREVNUM = DatabaseColumn.Create<IntegerColumn>("docrevnum", _tableDef);

            public static readonly IntegerColumn FILETYPENUM = DatabaseColumn.Create<IntegerColumn>("filetypenum", _tableDef);

            public static readonly IntegerColumn APPSERVGATEWAYNUM = DatabaseColumn.Create<IntegerColumn>("appservgatewaynum", _tableDef);

            public static readonly DateTimeColumn DATEMODIFIED = DatabaseColumn.Create<DateTimeColumn>("datemodified", _tableDef);

            public static readonly IntegerColumn CACHESTATUS = DatabaseColumn.Create<IntegerColumn>("cachestatus", _tableDef);

            /// <summary>
            /// Keeps the six handles in the same order as the column array in initTableDef.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create((IEnumerable<DatabaseColumn>)new DatabaseColumn[] { ITEMNUM, DOCREVNUM, FILETYPENUM, APPSERVGATEWAYNUM, DATEMODIFIED, CACHESTATUS });
        }

        public static class ColumnNames
        {

            public const string ITEMNUM = "itemnum";

            public const string DOCREVNUM = "docrevnum";

            public const string FILETYPENUM = "filetypenum";

            public const string APPSERVGATEWAYNUM = "appservgatewaynum";

            public const string DATEMODIFIED = "datemodified";

            public const string CACHESTATUS = "cachestatus";
        }

        /// <summary>
        /// Numeric fields start at 0, the default for long, until a mapped row or a setter fills
        /// them. Only the date field has an explicit starting value.
        /// </summary>
        private long _itemnum;

        private long _docrevnum;

        private long _filetypenum;

        private long _appservgatewaynum;

        private DateTime _datemodified = Common.Default.ONBASE_DEFAULT_DATETIME;

        private long _cachestatus;

        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        public long itemnum
        {
            get
            {
                return _itemnum;
            }
            set
            {
                // Each setter passes the field by reference with a literal column name, which must
                // stay identical to the matching ColumnNames constant.
                setFieldIfDifferent(ref _itemnum, value, "itemnum");
            }
        }

        public long docrevnum
        {
            get
            {
                return _docrevnum;
            }
            set
            {
                setFieldIfDifferent(ref _docrevnum, value, "docrevnum");
            }
        }

        public long filetypenum
        {
            get
            {
                return _filetypenum;
            }
            set
            {
                setFieldIfDifferent(ref _filetypenum, value, "filetypenum");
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

        public DateTime datemodified
        {
            get
            {
                return _datemodified;
            }
            set
            {
                setFieldIfDifferent(ref _datemodified, value, "datemodified");
            }
        }

        public long cachestatus
        {
            get
            {
                return _cachestatus;
            }
            set
            {
                setFieldIfDifferent(ref _cachestatus, value, "cachestatus");
            }
        }

        public static string TableName
        {
            get
            {
                // Lazy cache of the type name "asgdocs". Two threads that race here both compute
                // and store the same string.
                if ((object)_tableName == null)
                {
                    _tableName = typeof(asgdocs).Name;
                }
                return _tableName;
            }
        }

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(delegate (IDataObjectMapper objectMapper)
            {
                // The map order follows the Columns order. Every field is bound by reference, so
                // mapped values bypass the property setters.
                objectMapper.MapColumn(ref _itemnum, Columns.ITEMNUM);
                objectMapper.MapColumn(ref _docrevnum, Columns.DOCREVNUM);
                objectMapper.MapColumn(ref _filetypenum, Columns.FILETYPENUM);
                objectMapper.MapColumn(ref _appservgatewaynum, Columns.APPSERVGATEWAYNUM);
                objectMapper.MapColumn(ref _datemodified, Columns.DATEMODIFIED);
                objectMapper.MapColumn(ref _cachestatus, Columns.CACHESTATUS);
            });
        }

        /// <summary>
        /// Empty because no column in initTableDef is primary or identity, and each has MaxNumKey
        /// 0.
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
            // Order in this array matters because the index definitions below pick columns by
            // position. Inserting or reordering entries silently changes which columns are
            // indexed.
            ColumnDefinition[] columns = new ColumnDefinition[]
            {
                new ColumnDefinition("itemnum", DataType.Number)
                {
                    Property = "_itemnum",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition("docrevnum", DataType.Number)
                {
                    Property = "_docrevnum",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition("filetypenum", DataType.Number)
                {
                    Property = "_filetypenum",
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
                new ColumnDefinition("datemodified", DataType.DateTime)
                {
                    Property = "_datemodified",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition("cachestatus", DataType.Number)
                {
                    Property = "_cachestatus",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                }
            };
            // With the current order, asgdocs1 covers columns[3] then columns[5]
            // (appservgatewaynum, then cachestatus), and asgdocs2 covers columns[0] (itemnum).
            IndexDefinition[] indexes = new IndexDefinition[]
            {
                new IndexDefinition("asgdocs1", new ColumnDefinition[]
                {
                    columns[3],
                    columns[5]
                }, DbSpace.DataStandard),
                new IndexDefinition("asgdocs2", new ColumnDefinition[]
                {
                    columns[0]
                }, DbSpace.DataStandard)
            };
            // The table and both indexes use DbSpace.DataStandard, while the other three tables in
            // this namespace use Data8K.
            return new TableDefinition("asgdocs", columns, indexes, DbSpace.DataStandard, typeof(asgdocs), "dranerel");
        }
    }
}
