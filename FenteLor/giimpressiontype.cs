/*
 * Maps one row of the giimpressiontype table to an object of seven fields and describes that table
 * to the data layer. The static initializer builds the TableDefinition first. The nested Columns
 * class then creates each column against that shared definition, and InitializeColumns binds each
 * backing field to its column by ref so the mapper reads and writes the fields directly. Every
 * property setter passes its change through setFieldIfDifferent with the property name.
 * SetMaxnumKey draws a primary key from a legacy sequence for a row whose key is still zero, and
 * the definition puts a unique index on that key and a non-unique one on giproctypenum.
 */
using System;
using System.Collections.Generic;
using Meldanix.Data;

namespace FenteLor
{
    /// <summary>
    /// Because the class is serializable, the seven instance fields travel with an instance. Static
    /// members such as _tableDef and _tableName are never part of that serialized state.
    /// </summary>
    [Serializable]
    public sealed class giimpressiontype : DataObject
    {
        /// <summary>
        /// Shared by all instances and set before Columns is first read, because every column field
        /// passes it to Create.
        /// </summary>
        [NonSerialized] private static TableDefinition _tableDef = initTableDef();

        #region Private types and variables

        /// <summary>
        /// Backing field for the primary key. A long defaults to 0, so a new object reads as
        /// unkeyed until a caller or SetMaxnumKey assigns a value.
        /// </summary>
        private long _giimpresstypenum;
        /// <summary>
        /// Value of the only non-key column with an index (giimpressiontype2). That index is not
        /// unique, so many rows may share one giproctypenum.
        /// </summary>
        private long _giproctypenum;
        /// <summary>
        /// Both string fields start at the shared default string instead of null.
        /// </summary>
        private String _impressiontype = Common.Default.ONBASE_DEFAULT_STRING;
        private long _flags;
        /// <summary>
        /// Stored as a plain integer column with no index in this table, so lookups by this value
        /// have no index to use.
        /// </summary>
        private long _gifindtypenum;
        /// <summary>
        /// Same column name, Varchar type and 64000 length as the text column in giimpression.
        /// Neither setter checks the length.
        /// </summary>
        private String _giimpressiontext = Common.Default.ONBASE_DEFAULT_STRING;
        private long _seqnum;
        /// <summary>
        /// Stays null until TableName is first read, then holds the class name for all instances.
        /// </summary>
        private static string _tableName;

        #endregion

        /// <summary>This is the default constructor.</summary>
        public giimpressiontype()
        {
        }

        /// <summary>
        /// Each instance returns the one static definition, so there is no per-object copy to keep
        /// in step.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        /// <summary>The key column.</summary>
        public long giimpresstypenum
        {
            // Example: a new object reads 0 here and SetMaxnumKey gives it a generated key, while
            // a loaded row holding 42 keeps 42.
            get => _giimpresstypenum;
            // Zero means "not yet keyed". SetMaxnumKey fills it only then.
            set => setFieldIfDifferent(ref _giimpresstypenum, value, nameof(giimpresstypenum));
        }

        public long giproctypenum
        {
            get => _giproctypenum;
            set => setFieldIfDifferent(ref _giproctypenum, value, nameof(giproctypenum));
        }

        /// <summary>(100)</summary>
        public String impressiontype
        {
            get => _impressiontype;
            set => setFieldIfDifferent(ref _impressiontype, value, nameof(impressiontype));
        }

        public long flags
        {
            get => _flags;
            set => setFieldIfDifferent(ref _flags, value, nameof(flags));
        }

        public long gifindtypenum
        {
            get => _gifindtypenum;
            set => setFieldIfDifferent(ref _gifindtypenum, value, nameof(gifindtypenum));
        }

        /// <summary>(64000)</summary>
        public String giimpressiontext
        {
            get => _giimpressiontext;
            set => setFieldIfDifferent(ref _giimpressiontext, value, nameof(giimpressiontext));
        }

        public long seqnum
        {
            get => _seqnum;
            // Stored as a plain integer. Nothing here enforces its uniqueness or order within a
            // giproctypenum.
            set => setFieldIfDifferent(ref _seqnum, value, nameof(seqnum));
        }

        public static string TableName
        {
            get
            {
                // Lazily caches the class name, which must keep matching the tableName
                // "giimpressiontype" given below.
                if (_tableName == null)
                    _tableName = typeof(giimpressiontype).Name;

                return _tableName;
            }
        }

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // Mapped in the same order as Columns.All and initTableDef. Change all three together.
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref _giimpresstypenum, Columns.GIIMPRESSTYPENUM);
                objectMapper.MapColumn(ref _giproctypenum, Columns.GIPROCTYPENUM);
                objectMapper.MapColumn(ref _impressiontype, Columns.IMPRESSIONTYPE);
                objectMapper.MapColumn(ref _flags, Columns.FLAGS);
                objectMapper.MapColumn(ref _gifindtypenum, Columns.GIFINDTYPENUM);
                objectMapper.MapColumn(ref _giimpressiontext, Columns.GIIMPRESSIONTEXT);
                objectMapper.MapColumn(ref _seqnum, Columns.SEQNUM);
            });
        }

        /// <inheritdoc />
        public override void SetMaxnumKey(String dataSourceName)
        {
            // Generates a key from the impression-type legacy sequence only for a row still at 0,
            // so existing keys are never overwritten.
            if (giimpresstypenum == 0)
                giimpresstypenum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.GIImpressTypeNum);
        }

        /// <summary>
        /// False means the standard path, through SetMaxnumKey, supplies new keys.
        /// </summary>
        public override bool UseNonStandardKeyGeneration => false;

        #region Column definition

        /// <summary>
        /// The static fields below run in textual order the first time Columns is touched. Reading
        /// _tableDef triggers the outer type's initializer, so the definition exists before any
        /// Create call receives it.
        /// </summary>
        public static class Columns
        {
            public static readonly IntegerColumn GIIMPRESSTYPENUM = DatabaseColumn.Create<IntegerColumn>(
                ColumnNames.GIIMPRESSTYPENUM,
                _tableDef);

            public static readonly IntegerColumn GIPROCTYPENUM = DatabaseColumn.Create<IntegerColumn>(
                ColumnNames.GIPROCTYPENUM,
                _tableDef);

            /// <summary>
            /// CharColumn matches the fixed-width DataType.Char of 100 declared in initTableDef.
            /// The column class and the DataType must agree for each column.
            /// </summary>
            public static readonly CharColumn IMPRESSIONTYPE = DatabaseColumn.Create<CharColumn>(
                ColumnNames.IMPRESSIONTYPE,
                _tableDef);

            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>(ColumnNames.FLAGS, _tableDef);

            public static readonly IntegerColumn GIFINDTYPENUM = DatabaseColumn.Create<IntegerColumn>(
                ColumnNames.GIFINDTYPENUM,
                _tableDef);

            /// <summary>
            /// VarcharColumn matches the DataType.Varchar, length 64000, given to this column in
            /// initTableDef.
            /// </summary>
            public static readonly VarcharColumn GIIMPRESSIONTEXT = DatabaseColumn.Create<VarcharColumn>(
                ColumnNames.GIIMPRESSIONTEXT,
                _tableDef);

            /// <summary>
            /// This field must stay above All. Static initializers run in order, so if All were
            /// placed earlier it would capture null for every field declared after it.
            /// </summary>
            public static readonly IntegerColumn SEQNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.SEQNUM, _tableDef);

            /// <summary>
            /// Complete column list in table order. A column missing here drops out of anything
            /// built from All.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create((IEnumerable<DatabaseColumn>)new DatabaseColumn[]
            {
                GIIMPRESSTYPENUM,
                GIPROCTYPENUM,
                IMPRESSIONTYPE,
                FLAGS,
                GIFINDTYPENUM,
                GIIMPRESSIONTEXT,
                SEQNUM
            });
        }

        /// <summary>
        /// Columns uses these constants, but initTableDef repeats the same names as string
        /// literals. Renaming a column means changing both places.
        /// </summary>
        public static class ColumnNames
        {
            public const string GIIMPRESSTYPENUM = "giimpresstypenum";
            public const string GIPROCTYPENUM = "giproctypenum";
            public const string IMPRESSIONTYPE = "impressiontype";
            public const string FLAGS = "flags";
            public const string GIFINDTYPENUM = "gifindtypenum";
            public const string GIIMPRESSIONTEXT = "giimpressiontext";
            public const string SEQNUM = "seqnum";
        }

        #endregion

        #region Table initializer

        /// <summary>
        /// Builds seven column definitions, then a table holding them and two indexes. Each call
        /// makes a new definition; the class keeps the one produced by its static initializer.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            // Each column follows the same steps: name and DataType, then the backing-field name,
            // the primary and identity flags, and MaxNumKey.
            ColumnDefinition giimpresstypenum = new ColumnDefinition(
                columnName: "giimpresstypenum",
                dataType: DataType.Integer);

            // Holds the backing field's name as text, so renaming the field does not update it.
            giimpresstypenum.Property = "_giimpresstypenum";
            giimpresstypenum.IsPrimary = true;
            // Not an identity column, so the database does not number it. The value comes from
            // SetMaxnumKey instead.
            giimpresstypenum.IsIdentity = false;
            // The only nonzero MaxNumKey in this table, on the primary column that SetMaxnumKey
            // fills.
            giimpresstypenum.MaxNumKey = 697;

            // Non-key column whose definition giimpressiontype2 reuses below. Passing the same
            // ColumnDefinition object into the index keeps the index tied to this column's name.
            ColumnDefinition giproctypenum = new ColumnDefinition(
                columnName: "giproctypenum",
                dataType: DataType.Integer);

            giproctypenum.Property = "_giproctypenum";
            giproctypenum.IsPrimary = false;
            giproctypenum.IsIdentity = false;
            giproctypenum.MaxNumKey = 0;

            // Fixed-width Char of 100, matching the "(100)" on the property. giimpressiontext
            // below is Varchar 64000.
            ColumnDefinition impressiontype = new ColumnDefinition(
                columnName: "impressiontype",
                dataType: DataType.Char,
                columnLength: 100);

            impressiontype.Property = "_impressiontype";
            impressiontype.IsPrimary = false;
            impressiontype.IsIdentity = false;
            impressiontype.MaxNumKey = 0;

            ColumnDefinition flags = new ColumnDefinition(
                columnName: "flags",
                dataType: DataType.Integer);

            flags.Property = "_flags";
            flags.IsPrimary = false;
            flags.IsIdentity = false;
            flags.MaxNumKey = 0;

            ColumnDefinition gifindtypenum = new ColumnDefinition(
                columnName: "gifindtypenum",
                dataType: DataType.Integer);

            gifindtypenum.Property = "_gifindtypenum";
            gifindtypenum.IsPrimary = false;
            gifindtypenum.IsIdentity = false;
            gifindtypenum.MaxNumKey = 0;

            ColumnDefinition giimpressiontext = new ColumnDefinition(
                columnName: "giimpressiontext",
                dataType: DataType.Varchar,
                columnLength: 64000);

            giimpressiontext.Property = "_giimpressiontext";
            giimpressiontext.IsPrimary = false;
            giimpressiontext.IsIdentity = false;
            giimpressiontext.MaxNumKey = 0;

            ColumnDefinition seqnum = new ColumnDefinition(
                columnName: "seqnum",
                dataType: DataType.Integer);

            seqnum.Property = "_seqnum";
            seqnum.IsPrimary = false;
            seqnum.IsIdentity = false;
            seqnum.MaxNumKey = 0;


            // The table and both indexes sit in DbSpace.Int even with a Varchar 64000 column;
            // giimpression places its copy of that column in DbSpace.Text. The column array order
            // matches Columns.All and the map action.
            TableDefinition dt = new TableDefinition(
                tableName: "giimpressiontype",
                columns: new ColumnDefinition[]
                {
                    giimpresstypenum,
                    giproctypenum,
                    impressiontype,
                    flags,
                    gifindtypenum,
                    giimpressiontext,
                    seqnum
                },
                indexes: new IndexDefinition[]
                {
                    new IndexDefinition(
                        indexName: "giimpressiontype1",
                        columns: new ColumnDefinition[]
                        {
                            giimpresstypenum
                        },
                        dbspace: DbSpace.Int)
                    {
                        // Unique on the primary column, so repeated keys are rejected on insert.
                        IsUnique = true
                    },
                    new IndexDefinition(
                        indexName: "giimpressiontype2",
                        columns: new ColumnDefinition[]
                        {
                            giproctypenum
                        },
                        dbspace: DbSpace.Int)
                },
                dbspace: DbSpace.Int,
                dataObjectType: typeof(giimpressiontype),
                schemaName: "dranerel");

            // GetTableDefinition hands out the returned definition, and every field in Columns
            // binds to it.
            return dt;
        }

        #endregion
    }
}
