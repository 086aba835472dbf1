/*
 * Maps one row of the tsquestions table onto an object with ten fields, with every change going
 * through setFieldIfDifferent and every field paired with a typed column in InitializeColumns. The
 * static definition from initTableDef makes tsquestionnum the primary, non-identity key with a
 * unique index, and adds a second index on tsqcategorynum. Before a new row is saved, SetMaxnumKey
 * fills tsquestionnum from the key generator while it is still 0, using a different legacy key
 * than tsqcategory does.
 */
using System;
using Meldanix.Data;
using Meldanix.Data.SqlServer;
using FenteLor.Common;

namespace FenteLor
{
    [Serializable]
    public sealed class tsquestions : DataObject
    {
        /// <summary>
        /// Built once for the type. GetTableDefinition returns it and Columns reads it, which
        /// forces this initializer to run before any column is created.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        // Begin member variables
        private long _tsquestionnum;
        /// <summary>
        /// Holds a value under the same column name as the key of tsqcategory; the second index
        /// covers this column for lookups by that value.
        /// </summary>
        private long _tsqcategorynum;
        /// <summary>
        /// The three text fields start from the shared default string rather than null.
        /// </summary>
        private string _tsquestiontext = Default.BELVIZA_DEFAULT_STRING;
        private long _tsquestiontype;
        private long _itemnum;
        private long _tsquestionauthornum;
        private string _tsquestionurl = Default.BELVIZA_DEFAULT_STRING;
        /// <summary>
        /// randomize and finalnotrandom are plain integers mapped to INTEGER columns; no code here
        /// limits them to particular values.
        /// </summary>
        private long _randomize;
        private long _finalnotrandom;
        private string _tags = Default.BELVIZA_DEFAULT_STRING;
        // End member variables

        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        // Property Accessor Functions

        public long tsquestionnum
        {
            get { return _tsquestionnum; }
            // Setters give the base class the backing field by reference, the new value and the
            // column name; that name must match the strings in initTableDef, Columns and
            // ColumnNames.
            set { base.setFieldIfDifferent(ref _tsquestionnum, value, "tsquestionnum"); }
        }

        public long tsqcategorynum
        {
            get { return _tsqcategorynum; }
            set { base.setFieldIfDifferent(ref _tsqcategorynum, value, "tsqcategorynum"); }
        }

        public string tsquestiontext
        {
            get { return _tsquestiontext; }
            set { base.setFieldIfDifferent(ref _tsquestiontext, value, "tsquestiontext"); }
        }

        public long tsquestiontype
        {
            get { return _tsquestiontype; }
            set { base.setFieldIfDifferent(ref _tsquestiontype, value, "tsquestiontype"); }
        }

        public long itemnum
        {
            get { return _itemnum; }
            set { base.setFieldIfDifferent(ref _itemnum, value, "itemnum"); }
        }

        public long tsquestionauthornum
        {
            get { return _tsquestionauthornum; }
            set { base.setFieldIfDifferent(ref _tsquestionauthornum, value, "tsquestionauthornum"); }
        }

        public string tsquestionurl
        {
            get { return _tsquestionurl; }
            set { base.setFieldIfDifferent(ref _tsquestionurl, value, "tsquestionurl"); }
        }

        public long randomize
        {
            get { return _randomize; }
            set { base.setFieldIfDifferent(ref _randomize, value, "randomize"); }
        }

        public long finalnotrandom
        {
            get { return _finalnotrandom; }
            set { base.setFieldIfDifferent(ref _finalnotrandom, value, "finalnotrandom"); }
        }

        public string tags
        {
            get { return _tags; }
            set { base.setFieldIfDifferent(ref _tags, value, "tags"); }
        }

        private static string _tableName;
        public static string TableName
        {
            get
            {
                // Computed once from the class name, which equals the table name passed to
                // TableDefinition; a race on first read stores the same string twice.
                if (_tableName == null)
                {
                    _tableName = typeof(tsquestions).Name;
                }
                return _tableName;
            }
        }

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // Pairs each backing field, by reference, with its column in definition order. Adding
            // a column means adding a field, a property, an entry here, and entries in Columns,
            // ColumnNames and initTableDef.
            builder.SetMapAction(objectMapper =>
                {
                    objectMapper.MapColumn(ref _tsquestionnum, Columns.TSQUESTIONNUM);
                    objectMapper.MapColumn(ref _tsqcategorynum, Columns.TSQCATEGORYNUM);
                    objectMapper.MapColumn(ref _tsquestiontext, Columns.TSQUESTIONTEXT);
                    objectMapper.MapColumn(ref _tsquestiontype, Columns.TSQUESTIONTYPE);
                    objectMapper.MapColumn(ref _itemnum, Columns.ITEMNUM);
                    objectMapper.MapColumn(ref _tsquestionauthornum, Columns.TSQUESTIONAUTHORNUM);
                    objectMapper.MapColumn(ref _tsquestionurl, Columns.TSQUESTIONURL);
                    objectMapper.MapColumn(ref _randomize, Columns.RANDOMIZE);
                    objectMapper.MapColumn(ref _finalnotrandom, Columns.FINALNOTRANDOM);
                    objectMapper.MapColumn(ref _tags, Columns.TAGS);
                });
        }

        public static class Columns
        {
            public static readonly IntegerColumn TSQUESTIONNUM = DatabaseColumn.Create<IntegerColumn>("tsquestionnum", _tableDef);
            public static readonly IntegerColumn TSQCATEGORYNUM = DatabaseColumn.Create<IntegerColumn>("tsqcategorynum", _tableDef);
            /// <summary>
            /// Column types follow initTableDef: VARCHAR definitions become VarcharColumn, CHAR
            /// ones such as tsquestionurl and tags become CharColumn, and INTEGER ones become
            /// IntegerColumn.
            /// </summary>
            public static readonly VarcharColumn TSQUESTIONTEXT = DatabaseColumn.Create<VarcharColumn>("tsquestiontext", _tableDef);
            public static readonly IntegerColumn TSQUESTIONTYPE = DatabaseColumn.Create<IntegerColumn>("tsquestiontype", _tableDef);
            public static readonly IntegerColumn ITEMNUM = DatabaseColumn.Create<IntegerColumn>("itemnum", _tableDef);
            public static readonly IntegerColumn TSQUESTIONAUTHORNUM = DatabaseColumn.Create<IntegerColumn>("tsquestionauthornum", _tableDef);
            public static readonly CharColumn TSQUESTIONURL = DatabaseColumn.Create<CharColumn>("tsquestionurl", _tableDef);
            public static readonly IntegerColumn RANDOMIZE = DatabaseColumn.Create<IntegerColumn>("randomize", _tableDef);
            public static readonly IntegerColumn FINALNOTRANDOM = DatabaseColumn.Create<IntegerColumn>("finalnotrandom", _tableDef);
            public static readonly CharColumn TAGS = DatabaseColumn.Create<CharColumn>("tags", _tableDef);
            /// <summary>
            /// All collects the ten columns in mapping order.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { TSQUESTIONNUM, TSQCATEGORYNUM, TSQUESTIONTEXT, TSQUESTIONTYPE, ITEMNUM, TSQUESTIONAUTHORNUM, TSQUESTIONURL, RANDOMIZE, FINALNOTRANDOM, TAGS });
        }

        public static class ColumnNames
        {
            public const string TSQUESTIONNUM = "tsquestionnum";
            public const string TSQCATEGORYNUM = "tsqcategorynum";
            public const string TSQUESTIONTEXT = "tsquestiontext";
            public const string TSQUESTIONTYPE = "tsquestiontype";
            public const string ITEMNUM = "itemnum";
            public const string TSQUESTIONAUTHORNUM = "tsquestionauthornum";
            public const string TSQUESTIONURL = "tsquestionurl";
            public const string RANDOMIZE = "randomize";
            public const string FINALNOTRANDOM = "finalnotrandom";
            public const string TAGS = "tags";
        }

        /// <summary>
        /// Only a zero key is replaced. A new question with tsquestionnum 0 gets a number from
        /// KeyGenerator for the given data source, while one already holding 7 keeps 7, so a second
        /// call assigns nothing.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
            if (tsquestionnum == 0)
            {
                tsquestionnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.TSQuestionNum);
            }
        }

        public override bool UseNonStandardKeyGeneration { get { return false; } }

        internal static TableDefinition initTableDef()
        {
            ColumnDefinition[] columns =
            {
                new ColumnDefinition("tsquestionnum", DataType.INTEGER)
                {
                    // Primary but not identity, so the key comes from SetMaxnumKey or from the
                    // caller rather than from the database.
                    IsPrimary = true,
                    IsIdentity = false,
                    MaxNumKey = 672,
                    Property = "_tsquestionnum"
                },
                new ColumnDefinition("tsqcategorynum", DataType.INTEGER) { Property = "_tsqcategorynum" },
                new ColumnDefinition("tsquestiontext", DataType.VARCHAR, 64000) { Property = "_tsquestiontext" },
                new ColumnDefinition("tsquestiontype", DataType.INTEGER) { Property = "_tsquestiontype" },
                new ColumnDefinition("itemnum", DataType.INTEGER) { Property = "_itemnum" },
                new ColumnDefinition("tsquestionauthornum", DataType.INTEGER) { Property = "_tsquestionauthornum" },
                new ColumnDefinition("tsquestionurl", DataType.CHAR, 250) { Property = "_tsquestionurl" },
                new ColumnDefinition("randomize", DataType.INTEGER) { Property = "_randomize" },
                new ColumnDefinition("finalnotrandom", DataType.INTEGER) { Property = "_finalnotrandom" },
                new ColumnDefinition("tags", DataType.CHAR, 250) { Property = "_tags" }
            };

            // Indexes refer to columns by position: columns[0] is tsquestionnum and is unique,
            // while columns[1] is tsqcategorynum and is not, so many questions may share one
            // category number. Reordering the array moves both indexes.
            IndexDefinition[] indexes =
            {
                new IndexDefinition("tsquestions1", new ColumnDefinition[] { columns[0] }, DbSpace.Primary) { IsUnique = true },
                new IndexDefinition("tsquestions2", new ColumnDefinition[] { columns[1] }, DbSpace.Primary)
            };

            // Table, indexes and data all sit in DbSpace.Primary, and the type argument ties the
            // definition to this class.
            return new TableDefinition
                ("tsquestions", columns, indexes, DbSpace.Primary, typeof(tsquestions),"dranerel");
        }



    }
}
