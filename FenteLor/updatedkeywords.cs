/*
 * Maps the updatedkeywords table, an integer itemnum key plus a datemodified timestamp, onto a
 * DataObject. initTableDef builds the schema once into the static _tableDef, which both the
 * Columns objects and GetTableDefinition read. InitializeColumns binds each private field by
 * reference to its column, while the public properties send writes through setFieldIfDifferent
 * with the matching column name. The key hooks add no key generation.
 */
using Meldanix.Data;
using System;
using System.ComponentModel;

namespace FenteLor
{
    /// <summary>
    /// This table is used for processing database keyword updates.
    /// </summary>
    [Serializable]
    public sealed class updatedkeywords : DataObject
    {
        public static class Columns
        {
            /// <summary>
            /// Reading _tableDef here starts the outer class's static setup first, so initTableDef
            /// must never reference Columns, or this field would see _tableDef still null.
            /// </summary>
            public static readonly IntegerColumn ITEMNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.ITEMNUM, _tableDef);
            public static readonly DateTimeColumn DATEMODIFIED = DatabaseColumn.Create<DateTimeColumn>(ColumnNames.DATEMODIFIED, _tableDef);
            public static readonly AllColumns All = DatabaseColumn.Create(ITEMNUM, DATEMODIFIED);
        }

        /// <summary>
        /// This static class is only used to refer to table and field names. 
        /// DO NOT USE (otherwise third party applications may fail).
        /// </summary>
        public static class ColumnNames
        {
            /// <summary>
            /// initTableDef repeats these strings as literals instead of using the constants, so
            /// renaming a column means editing both places.
            /// </summary>
            public const string ITEMNUM = "itemnum";
            public const string DATEMODIFIED = "datemodified";
        }

        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        private long _itemnum;
        /// <summary>
        /// DO NOT USE! Internal property to interact directly with SQL.
        /// </summary>
        public long itemnum
        {
            get { return _itemnum; }
            // Writes go through setFieldIfDifferent with the column name rather than assigning
            // _itemnum directly.
            set { setFieldIfDifferent(ref _itemnum, value, ColumnNames.ITEMNUM); }
        }

        private static string _tableName;
        /// <summary>
        /// Returns the name of this table: updatedkeywords.
        /// </summary>
        public static string TableName
        {
            get
            {
                if(_tableName == null)
                {
                    // The name is computed on first access and then cached; it follows the class
                    // name, while initTableDef hard-codes the same string, so renaming the class
                    // would split the two.
                    _tableName = typeof(updatedkeywords).Name;
                }
                return _tableName;
            }
        }

        private System.DateTime _datemodified = Common.Default.ONBASE_DEFAULT_DATETIME;
        /// <summary>
        /// DO NOT USE! Internal property to interact directly with SQL.
        /// </summary>
        public System.DateTime datemodified
        {
            get { return _datemodified; }
            set { setFieldIfDifferent(ref _datemodified, value, ColumnNames.DATEMODIFIED); }
        }

        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.
                SetMapAction(objectMapper =>
                {
                    // Fields are bound by reference, not through the properties, so this mapping
                    // does not call setFieldIfDifferent.
                    objectMapper.MapColumn(ref _itemnum, Columns.ITEMNUM);
                    objectMapper.MapColumn(ref _datemodified, Columns.DATEMODIFIED);
                });
        }

        /// <summary>
        /// Does nothing: with IsIdentity false and MaxNumKey 0 for itemnum, the key value comes
        /// from whatever sets itemnum.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }

        public override bool UseNonStandardKeyGeneration
        {
            get { return false; }
        }

        internal static TableDefinition initTableDef()
        {
            ColumnDefinition[] columns = new ColumnDefinition[] {
                new ColumnDefinition("itemnum", DataType.Integer) {
                    Property = "_itemnum",
                    IsPrimary = true,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition("datemodified", DataType.DateTime) {
                    Property = "_datemodified",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
            };
            // Indexes refer to the array by position: updatedkeywords1 is columns[0] (itemnum) and
            // updatedkeywords2 is columns[1] (datemodified), so reordering the array changes what
            // each index covers.
            return new TableDefinition("updatedkeywords", columns, new [] {
                new IndexDefinition("updatedkeywords1", new ColumnDefinition[] {
                    columns[0],
                }),
                new IndexDefinition("updatedkeywords2", new ColumnDefinition[] {
                    columns[1],
                }),
            }, dataObjectType: typeof(updatedkeywords), schemaName: "dranerel");
        }
        public updatedkeywords()
        {
        }
    }
}
