/*
 * Maps one row of the tsqcategory table onto an object. Four backing fields hold the row's values,
 * each property routes changes through the base class's setFieldIfDifferent, and InitializeColumns
 * pairs each field with a typed column from Columns. The static definition from initTableDef
 * describes the columns and a unique index on tsqcategorynum. Before a new row is saved,
 * SetMaxnumKey fills tsqcategorynum from the key generator, but only while it is still 0.
 */
using System;
using Meldanix.Data;
using Meldanix.Data.SqlServer;
using FenteLor.Common;

namespace FenteLor
{
    [Serializable]
    public sealed class tsqcategory : DataObject
    {
        /// <summary>
        /// Built once per type by initTableDef. GetTableDefinition and every column in Columns
        /// share this instance, so it belongs to the type rather than to any object.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        // Begin member variables
        private long _tsqcategorynum;
        private string _tscategoryname = Default.BELVIZA_DEFAULT_STRING;
        private string _tscategorydesc = Default.BELVIZA_DEFAULT_STRING;
        private long _authornum;
        // End member variables

        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        // Property Accessor Functions

        public long tsqcategorynum
        {
            get { return _tsqcategorynum; }
            // Each setter hands the base class the backing field by reference, the new value and
            // the column name; that name must match the strings in initTableDef and ColumnNames.
            set { base.setFieldIfDifferent(ref _tsqcategorynum, value, "tsqcategorynum"); }
        }

        public string tscategoryname
        {
            get { return _tscategoryname; }
            set { base.setFieldIfDifferent(ref _tscategoryname, value, "tscategoryname"); }
        }

        public string tscategorydesc
        {
            get { return _tscategorydesc; }
            set { base.setFieldIfDifferent(ref _tscategorydesc, value, "tscategorydesc"); }
        }

        public long authornum
        {
            get { return _authornum; }
            set { base.setFieldIfDifferent(ref _authornum, value, "authornum"); }
        }

        private static string _tableName;
        public static string TableName
        {
            get
            {
                if (_tableName == null)
                {
                    _tableName = typeof(tsqcategory).Name;
                }
                return _tableName;
            }
        }

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(objectMapper =>
                {
                    objectMapper.MapColumn(ref _tsqcategorynum, Columns.TSQCATEGORYNUM);
                    objectMapper.MapColumn(ref _tscategoryname, Columns.TSCATEGORYNAME);
                    objectMapper.MapColumn(ref _tscategorydesc, Columns.TSCATEGORYDESC);
                    objectMapper.MapColumn(ref _authornum, Columns.AUTHORNUM);
                });
        }

        public static class Columns
        {
            public static readonly IntegerColumn TSQCATEGORYNUM = DatabaseColumn.Create<IntegerColumn>("tsqcategorynum", _tableDef);
            public static readonly CharColumn TSCATEGORYNAME = DatabaseColumn.Create<CharColumn>("tscategoryname", _tableDef);
            public static readonly VarcharColumn TSCATEGORYDESC = DatabaseColumn.Create<VarcharColumn>("tscategorydesc", _tableDef);
            public static readonly IntegerColumn AUTHORNUM = DatabaseColumn.Create<IntegerColumn>("authornum", _tableDef);
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { TSQCATEGORYNUM, TSCATEGORYNAME, TSCATEGORYDESC, AUTHORNUM });
        }

        public static class ColumnNames
        {
            public const string TSQCATEGORYNUM = "tsqcategorynum";
            public const string TSCATEGORYNAME = "tscategoryname";
            public const string TSCATEGORYDESC = "tscategorydesc";
            public const string AUTHORNUM = "authornum";
        }

        /// <summary>
        /// Only a zero key is replaced. A new object with tsqcategorynum 0 gets a number from
        /// KeyGenerator for the given data source, while one already holding 42 keeps 42, so a
        /// second call assigns nothing.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
            if (tsqcategorynum == 0)
            {
                tsqcategorynum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.TSQCategoryNum);
            }
        }

        public override bool UseNonStandardKeyGeneration { get { return false; } }

        internal static TableDefinition initTableDef()
        {
            ColumnDefinition[] columns =
            {
                new ColumnDefinition("tsqcategorynum", DataType.INTEGER)
                {
                    // Marked primary and not identity, so its value comes from SetMaxnumKey or the
                    // caller rather than from the database.
                    IsPrimary = true,
                    IsIdentity = false,
                    MaxNumKey = 671,
                    Property = "_tsqcategorynum"
                },
                new ColumnDefinition("tscategoryname", DataType.CHAR, 100) { Property = "_tscategoryname" },
                new ColumnDefinition("tscategorydesc", DataType.VARCHAR, 64000) { Property = "_tscategorydesc" },
                new ColumnDefinition("authornum", DataType.INTEGER) { Property = "_authornum" }
            };

            // Indexes refer to columns by array position, so columns[0] is tsqcategorynum;
            // reordering the array above would move this unique index to another column.
            IndexDefinition[] indexes =
            {
                new IndexDefinition("tsqcategory1", new ColumnDefinition[] { columns[0] }, DbSpace.Primary) { IsUnique = true },
            };

            // Fixes the table name, columns, indexes and space; the type argument ties the
            // definition back to this class.
            return new TableDefinition
                ("tsqcategory", columns, indexes, DbSpace.Primary, typeof(tsqcategory),"dranerel");
        }



    }
}
