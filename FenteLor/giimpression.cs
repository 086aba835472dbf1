/*
 * Maps one row of the giimpression table onto an object with six integer fields and a text field
 * of up to 64000 characters. giimpressionnum is the primary key. initTableDef builds one static
 * TableDefinition on first use of the type. GetTableDefinition returns it to every instance, and
 * the nested Columns class creates its typed column objects from it. InitializeColumns binds all
 * seven backing fields to those columns. SetMaxnumKey assigns the key from KeyGenerator only while
 * it is still zero. The table and both of its indexes sit in the Text dbspace.
 */
using System;
using System.Collections.Generic;
using Meldanix.Data;

namespace FenteLor
{
    [Serializable]
    public sealed class giimpression : DataObject
    {
        /// <summary>
        /// This is set by the type's static initializer before Columns reads it. initTableDef
        /// creates new ColumnDefinition objects and never reads Columns, so the two initializers do
        /// not form a cycle.
        /// </summary>
        [NonSerialized] private static TableDefinition _tableDef = initTableDef();

        #region Private types and variables

        /// <summary>
        /// This is the primary key. It stays 0 until a caller or SetMaxnumKey sets it, and the
        /// unique index giimpression1 is built on it.
        /// </summary>
        private long _giimpressionnum;
        /// <summary>
        /// gireportnum is the only non-key column that has an index (giimpression2), and that index
        /// is not marked unique.
        /// </summary>
        private long _gireportnum;
        private long _gifindtypenum;
        private long _gifindingnum;
        /// <summary>
        /// This starts at the shared default string from Common.Default instead of null. The column
        /// is a Varchar with length 64000.
        /// </summary>
        private String _giimpressiontext = Common.Default.ONBASE_DEFAULT_STRING;
        private long _flags;
        private long _giimpresstypenum;
        private static string _tableName;

        #endregion

        /// <summary>This is the default constructor.</summary>
        public giimpression()
        {
        }

        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        /// <summary>The key column.</summary>
        public long giimpressionnum
        {
            get => _giimpressionnum;
            set => setFieldIfDifferent(ref _giimpressionnum, value, nameof(giimpressionnum));
        }

        public long gireportnum
        {
            get => _gireportnum;
            set => setFieldIfDifferent(ref _gireportnum, value, nameof(gireportnum));
        }

        public long gifindtypenum
        {
            get => _gifindtypenum;
            set => setFieldIfDifferent(ref _gifindtypenum, value, nameof(gifindtypenum));
        }

        public long gifindingnum
        {
            get => _gifindingnum;
            set => setFieldIfDifferent(ref _gifindingnum, value, nameof(gifindingnum));
        }

        /// <summary>(64000)</summary>
        public String giimpressiontext
        {
            get => _giimpressiontext;
            set => setFieldIfDifferent(ref _giimpressiontext, value, nameof(giimpressiontext));
        }

        public long flags
        {
            get => _flags;
            set => setFieldIfDifferent(ref _flags, value, nameof(flags));
        }

        public long giimpresstypenum
        {
            get => _giimpresstypenum;
            set => setFieldIfDifferent(ref _giimpresstypenum, value, nameof(giimpresstypenum));
        }

        public static string TableName
        {
            get
            {
                // The name is computed once, cached, and then reused. Its value is the class name,
                // giimpression, which is the same text given as tableName in initTableDef.
                if (_tableName == null)
                    _tableName = typeof(giimpression).Name;

                return _tableName;
            }
        }

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // Each of the seven fields is passed by ref so the mapper can read and write it in
            // place. The order matches the column order in the table definition.
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref _giimpressionnum, Columns.GIIMPRESSIONNUM);
                objectMapper.MapColumn(ref _gireportnum, Columns.GIREPORTNUM);
                objectMapper.MapColumn(ref _gifindtypenum, Columns.GIFINDTYPENUM);
                objectMapper.MapColumn(ref _gifindingnum, Columns.GIFINDINGNUM);
                objectMapper.MapColumn(ref _giimpressiontext, Columns.GIIMPRESSIONTEXT);
                objectMapper.MapColumn(ref _flags, Columns.FLAGS);
                objectMapper.MapColumn(ref _giimpresstypenum, Columns.GIIMPRESSTYPENUM);
            });
        }

        /// <inheritdoc />
        public override void SetMaxnumKey(String dataSourceName)
        {
            // For example, a new object has giimpressionnum 0, so the first call asks
            // GenerateLegacyKey for a key for that data source. Any later call finds a nonzero
            // value and leaves it unchanged, including a value set by the caller.
            if (giimpressionnum == 0)
                giimpressionnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.GIImpressionNum);
        }

        public override bool UseNonStandardKeyGeneration => false;

        #region Column definition

        public static class Columns
        {
            /// <summary>
            /// Each column object is created from its ColumnNames constant and the static
            /// definition, and the constant text matches the columnName in initTableDef.
            /// </summary>
            public static readonly IntegerColumn GIIMPRESSIONNUM = DatabaseColumn.Create<IntegerColumn>(
                ColumnNames.GIIMPRESSIONNUM,
                _tableDef);

            public static readonly IntegerColumn GIREPORTNUM = DatabaseColumn.Create<IntegerColumn>(
                ColumnNames.GIREPORTNUM,
                _tableDef);

            public static readonly IntegerColumn GIFINDTYPENUM = DatabaseColumn.Create<IntegerColumn>(
                ColumnNames.GIFINDTYPENUM,
                _tableDef);

            public static readonly IntegerColumn GIFINDINGNUM = DatabaseColumn.Create<IntegerColumn>(
                ColumnNames.GIFINDINGNUM,
                _tableDef);

            /// <summary>
            /// This is the only VarcharColumn. It matches DataType.Varchar in the definition, while
            /// every other column is an IntegerColumn to match DataType.Integer.
            /// </summary>
            public static readonly VarcharColumn GIIMPRESSIONTEXT = DatabaseColumn.Create<VarcharColumn>(
                ColumnNames.GIIMPRESSIONTEXT,
                _tableDef);

            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>(ColumnNames.FLAGS, _tableDef);

            public static readonly IntegerColumn GIIMPRESSTYPENUM = DatabaseColumn.Create<IntegerColumn>(
                ColumnNames.GIIMPRESSTYPENUM,
                _tableDef);

            /// <summary>
            /// This lists all seven columns in the same order as the table definition.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create((IEnumerable<DatabaseColumn>)new DatabaseColumn[]
            {
                GIIMPRESSIONNUM,
                GIREPORTNUM,
                GIFINDTYPENUM,
                GIFINDINGNUM,
                GIIMPRESSIONTEXT,
                FLAGS,
                GIIMPRESSTYPENUM
            });
        }

        public static class ColumnNames
        {
            public const string GIIMPRESSIONNUM = "giimpressionnum";
            public const string GIREPORTNUM = "gireportnum";
            public const string GIFINDTYPENUM = "gifindtypenum";
            public const string GIFINDINGNUM = "gifindingnum";
            public const string GIIMPRESSIONTEXT = "giimpressiontext";
            public const string FLAGS = "flags";
            public const string GIIMPRESSTYPENUM = "giimpresstypenum";
        }

        #endregion

        #region Table initializer

        internal static TableDefinition initTableDef()
        {
            ColumnDefinition giimpressionnum = new ColumnDefinition(
                columnName: "giimpressionnum",
                dataType: DataType.Integer);

            // Property holds the exact text of the matching private backing field name.
            giimpressionnum.Property = "_giimpressionnum";
            giimpressionnum.IsPrimary = true;
            giimpressionnum.IsIdentity = false;
            // Only this key column has a nonzero MaxNumKey, and all six other columns use 0.
            giimpressionnum.MaxNumKey = 721;

            ColumnDefinition gireportnum = new ColumnDefinition(
                columnName: "gireportnum",
                dataType: DataType.Integer);

            gireportnum.Property = "_gireportnum";
            gireportnum.IsPrimary = false;
            gireportnum.IsIdentity = false;
            gireportnum.MaxNumKey = 0;

            ColumnDefinition gifindtypenum = new ColumnDefinition(
                columnName: "gifindtypenum",
                dataType: DataType.Integer);

            gifindtypenum.Property = "_gifindtypenum";
            gifindtypenum.IsPrimary = false;
            gifindtypenum.IsIdentity = false;
            gifindtypenum.MaxNumKey = 0;

            ColumnDefinition gifindingnum = new ColumnDefinition(
                columnName: "gifindingnum",
                dataType: DataType.Integer);

            gifindingnum.Property = "_gifindingnum";
            gifindingnum.IsPrimary = false;
            gifindingnum.IsIdentity = false;
            gifindingnum.MaxNumKey = 0;

            // The only column with a length uses 64000 characters, the same figure as the
            // property's summary.
            ColumnDefinition giimpressiontext = new ColumnDefinition(
                columnName: "giimpressiontext",
                dataType: DataType.Varchar,
                columnLength: 64000);

            giimpressiontext.Property = "_giimpressiontext";
            giimpressiontext.IsPrimary = false;
            giimpressiontext.IsIdentity = false;
            giimpressiontext.MaxNumKey = 0;

            ColumnDefinition flags = new ColumnDefinition(
                columnName: "flags",
                dataType: DataType.Integer);

            flags.Property = "_flags";
            flags.IsPrimary = false;
            flags.IsIdentity = false;
            flags.MaxNumKey = 0;

            ColumnDefinition giimpresstypenum = new ColumnDefinition(
                columnName: "giimpresstypenum",
                dataType: DataType.Integer);

            giimpresstypenum.Property = "_giimpresstypenum";
            giimpresstypenum.IsPrimary = false;
            giimpresstypenum.IsIdentity = false;
            giimpresstypenum.MaxNumKey = 0;


            // The table and both indexes use DbSpace.Text.
            TableDefinition dt = new TableDefinition(
                tableName: "giimpression",
                columns: new ColumnDefinition[]
                {
                    giimpressionnum,
                    gireportnum,
                    gifindtypenum,
                    gifindingnum,
                    giimpressiontext,
                    flags,
                    giimpresstypenum
                },
                indexes: new IndexDefinition[]
                {
                    new IndexDefinition(
                        indexName: "giimpression1",
                        columns: new ColumnDefinition[]
                        {
                            giimpressionnum
                        },
                        dbspace: DbSpace.Text)
                    {
                        // Because this index is unique on the key column, no two rows may share a
                        // giimpressionnum.
                        IsUnique = true
                    },
                    new IndexDefinition(
                        indexName: "giimpression2",
                        columns: new ColumnDefinition[]
                        {
                            gireportnum
                        },
                        dbspace: DbSpace.Text)
                },
                dbspace: DbSpace.Text,
                dataObjectType: typeof(giimpression),
                schemaName: "dranerel");

            return dt;
        }

        #endregion
    }
}
