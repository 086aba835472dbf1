/*
 * Represents one row of the asgdoctype table, which holds four numeric columns stored as long.
 * Type initialization runs initTableDef to build the columns and two indexes. After that, the
 * nested Columns class creates typed handles bound to that definition. InitializeColumns supplies
 * a map action that ties each private field by reference to its handle, and the setters report
 * changes through setFieldIfDifferent with the column name. No primary or identity column exists,
 * so the key-generation overrides do no work.
 */
namespace FenteLor
{
    using Meldanix.Data;
    using System;
    using System.Collections.Generic;

    [Serializable()]
    public sealed class asgdoctype : DataObject
    {
        [NonSerialized()]
        private static TableDefinition _tableDef = initTableDef();

        private static string _tableName;

        public static class Columns
        {

            public static readonly IntegerColumn APPSERVGATEWAYNUM = DatabaseColumn.Create<IntegerColumn>("appservgatewaynum", _tableDef);

            public static readonly IntegerColumn ITEMTYPENUM = DatabaseColumn.Create<IntegerColumn>("itemtypenum", _tableDef);

            public static readonly IntegerColumn EXCLUSIONTYPE = DatabaseColumn.Create<IntegerColumn>("exclusiontype", _tableDef);

            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);

            /// <summary>
            /// Lists the four handles in the same order as the column array in initTableDef, which
            /// the index positions also depend on.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create((IEnumerable<DatabaseColumn>)new DatabaseColumn[] { APPSERVGATEWAYNUM, ITEMTYPENUM, EXCLUSIONTYPE, FLAGS });
        }

        public static class ColumnNames
        {

            public const string APPSERVGATEWAYNUM = "appservgatewaynum";

            public const string ITEMTYPENUM = "itemtypenum";

            public const string EXCLUSIONTYPE = "exclusiontype";

            public const string FLAGS = "flags";
        }

        /// <summary>
        /// All four fields start at 0 until a mapped row or a setter fills them.
        /// </summary>
        private long _appservgatewaynum;

        private long _itemtypenum;

        private long _exclusiontype;

        private long _flags;

        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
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

        public long exclusiontype
        {
            get
            {
                return _exclusiontype;
            }
            set
            {
                setFieldIfDifferent(ref _exclusiontype, value, "exclusiontype");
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
                // As with the other setters, the literal name must match the ColumnNames constant
                // and the definition's column name.
                setFieldIfDifferent(ref _flags, value, "flags");
            }
        }

        public static string TableName
        {
            get
            {
                // Caches the type name "asgdoctype", which currently equals the table name given
                // to TableDefinition.
                if ((object)_tableName == null)
                {
                    _tableName = typeof(asgdoctype).Name;
                }
                return _tableName;
            }
        }

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(delegate (IDataObjectMapper objectMapper)
            {
                // Binds fields by reference in Columns order, so mapped values reach the fields
                // without passing through the setters.
                objectMapper.MapColumn(ref _appservgatewaynum, Columns.APPSERVGATEWAYNUM);
                objectMapper.MapColumn(ref _itemtypenum, Columns.ITEMTYPENUM);
                objectMapper.MapColumn(ref _exclusiontype, Columns.EXCLUSIONTYPE);
                objectMapper.MapColumn(ref _flags, Columns.FLAGS);
            });
        }

        /// <summary>
        /// Nothing to assign: no column in initTableDef is primary or identity, and each has
        /// MaxNumKey 0.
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
            // The indexes below refer to entries by array position, so the position of each column
            // here is part of the index layout.
            ColumnDefinition[] columns = new ColumnDefinition[]
            {
                new ColumnDefinition("appservgatewaynum", DataType.Number)
                {
                    Property = "_appservgatewaynum",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition("itemtypenum", DataType.Number)
                {
                    Property = "_itemtypenum",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition("exclusiontype", DataType.Number)
                {
                    Property = "_exclusiontype",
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
            // asgdoctype1 covers columns[0] then columns[2] (appservgatewaynum, then
            // exclusiontype). asgdoctype2 covers columns[1] then columns[2] (itemtypenum, then
            // exclusiontype). So exclusiontype is the second column of both indexes.
            IndexDefinition[] indexes = new IndexDefinition[]
            {
                new IndexDefinition("asgdoctype1", new ColumnDefinition[]
                {
                    columns[0],
                    columns[2]
                }, DbSpace.Data8K),
                new IndexDefinition("asgdoctype2", new ColumnDefinition[]
                {
                    columns[1],
                    columns[2]
                }, DbSpace.Data8K)
            };
            // The table and both indexes are placed in DbSpace.Data8K.
            return new TableDefinition("asgdoctype", columns, indexes, DbSpace.Data8K, typeof(asgdoctype), "dranerel");
        }
    }
}
