/*
 * Represents one row of the uffiuitemlog table, which holds four integer columns: a log number, an
 * item number, and a from and to form revision. The static TableDefinition built by initTableDef
 * is shared by all instances and by the Columns handles. Column names must therefore agree across
 * the definition, Columns, ColumnNames and InitializeColumns. No column is primary, and both
 * indexes are non-unique, so the schema allows duplicate rows.
 */
namespace FenteLor
{
    using System;
    using System.Data.SqlTypes;
    using Meldanix.Core;
    using Meldanix.ADCU;
    using Meldanix.Data;

    /// <summary>
    /// <para>Data Object Source File: uffiuitemlog</para>
    /// <para>Developer Notes:</para>
    /// <para>Generated Date/time: 11/20/2017 12:33 PM</para>
    /// </summary>
    [Serializable]
    public sealed class uffiuitemlog : DataObject
    {
        /// <summary>
        /// Filled on the first read of TableName.
        /// </summary>
        private static string _tableName = null;
        /// <summary>
        /// Set during type initialization from initTableDef, before Columns can read it.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }
        /// <summary>
        /// All four fields start at 0, which matches the column default of 0 in each summary.
        /// </summary>
        private long _uffiulognum;
        private long _itemnum;
        private long _fromformrevnum;
        private long _toformrevnum;

        /// <summary>
        /// <para>Column information: uffiulognum, primary=False, type=Integer_P nullable=False default=0</para>
        /// <para>Developer Notes:</para>
        /// </summary>
        public long uffiulognum
        {
            get
            {
                return _uffiulognum;
            }
            set
            {
                // Like every setter here, this passes the column name as a literal, which must
                // match ColumnNames and initTableDef.
                base.setFieldIfDifferent<long>(ref this._uffiulognum, value, "uffiulognum");
            }
        }

        /// <summary>
        /// <para>Column information: itemnum, primary=False, type=Integer_P nullable=False default=0</para>
        /// <para>Developer Notes:</para>
        /// </summary>
        public long itemnum
        {
            get
            {
                return _itemnum;
            }
            set
            {
                base.setFieldIfDifferent<long>(ref this._itemnum, value, "itemnum");
            }
        }

        /// <summary>
        /// <para>Column information: fromformrevnum, primary=False, type=Integer_P nullable=False default=0</para>
        /// <para>Developer Notes:</para>
        /// </summary>
        public long fromformrevnum
        {
            get
            {
                return _fromformrevnum;
            }
            set
            {
                // This class does not compare fromformrevnum with toformrevnum, so it enforces no
                // ordering between the two values.
                base.setFieldIfDifferent<long>(ref this._fromformrevnum, value, "fromformrevnum");
            }
        }

        /// <summary>
        /// <para>Column information: toformrevnum, primary=False, type=Integer_P nullable=False default=0</para>
        /// <para>Developer Notes:</para>
        /// </summary>
        public long toformrevnum
        {
            get
            {
                return _toformrevnum;
            }
            set
            {
                base.setFieldIfDifferent<long>(ref this._toformrevnum, value, "toformrevnum");
            }
        }
        public static string TableName
        {
            get
            {
                // Concurrent first reads all store "uffiuitemlog", the same name given to
                // TableDefinition.
                if (null == _tableName)
                    _tableName = typeof(uffiuitemlog).Name;

                return _tableName;
            }
        }
        /// <summary>
        /// The handles are resolved by name against _tableDef, and All keeps the order of the
        /// definition.
        /// </summary>
        public static class Columns
        {
            public readonly static IntegerColumn UFFIULOGNUM = DatabaseColumn.Create<IntegerColumn>("uffiulognum", _tableDef);
            public readonly static IntegerColumn ITEMNUM = DatabaseColumn.Create<IntegerColumn>("itemnum", _tableDef);
            public readonly static IntegerColumn FROMFORMREVNUM = DatabaseColumn.Create<IntegerColumn>("fromformrevnum", _tableDef);
            public readonly static IntegerColumn TOFORMREVNUM = DatabaseColumn.Create<IntegerColumn>("toformrevnum", _tableDef);
            public readonly static AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { UFFIULOGNUM, ITEMNUM, FROMFORMREVNUM, TOFORMREVNUM });
        }
        public static class ColumnNames
        {
            public const string UFFIULOGNUM = "uffiulognum";
            public const string ITEMNUM = "itemnum";
            public const string FROMFORMREVNUM = "fromformrevnum";
            public const string TOFORMREVNUM = "toformrevnum";
        }
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // Binds the four backing fields by reference, so the mapper moves values without
            // calling the setters.
            builder.SetMapAction((objectMapper) =>
            {
                objectMapper.MapColumn(ref this._uffiulognum, Columns.UFFIULOGNUM);
                objectMapper.MapColumn(ref this._itemnum, Columns.ITEMNUM);
                objectMapper.MapColumn(ref this._fromformrevnum, Columns.FROMFORMREVNUM);
                objectMapper.MapColumn(ref this._toformrevnum, Columns.TOFORMREVNUM);
            });
        }
        /// <summary>
        /// Has an empty body: every column has MaxNumKey set to 0.
        /// </summary>
        public override void SetMaxnumKey(
            string dataSourceName)
        {
        }
        public override bool UseNonStandardKeyGeneration
        {
            get { return false; }
        }

        internal static TableDefinition initTableDef()
        {
            // The indexes below take columns by their position in this array, so reordering these
            // entries would move the indexes onto different columns.
            var columns = new ColumnDefinition[] 
{ 
new ColumnDefinition(ColumnNames.UFFIULOGNUM, DataType.Integer_P)
{
Property = "_uffiulognum",
IsPrimary=false,
IsIdentity=false,
MaxNumKey=0
},
new ColumnDefinition(ColumnNames.ITEMNUM, DataType.Integer_P)
{
Property = "_itemnum",
IsPrimary=false,
IsIdentity=false,
MaxNumKey=0
},
new ColumnDefinition(ColumnNames.FROMFORMREVNUM, DataType.Integer_P)
{
Property = "_fromformrevnum",
IsPrimary=false,
IsIdentity=false,
MaxNumKey=0
},
new ColumnDefinition(ColumnNames.TOFORMREVNUM, DataType.Integer_P)
{
Property = "_toformrevnum",
IsPrimary=false,
IsIdentity=false,
MaxNumKey=0
},
};

            // Two separate single-column indexes, one on uffiulognum and one on itemnum. Neither
            // sets IsUnique, so many rows may share a log number or an item number.
            var secondaryIndexes = new IndexDefinition[]
            {
                new IndexDefinition("uffiuitemlog1", new ColumnDefinition[]{
                    columns[0]
                }, DbSpace.Index10)
                {
                },
                new IndexDefinition("uffiuitemlog2", new ColumnDefinition[]{
                    columns[1]
                }, DbSpace.Index10)
                {
                }
            };

            // The table and both of its indexes use DbSpace.Index10.
            return new TableDefinition(
"uffiuitemlog",
columns, secondaryIndexes, DbSpace.Index10, typeof(FenteLor.uffiuitemlog), "dranerel");
        }
    }
}
