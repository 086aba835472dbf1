/*
 * Maps one row of the roiflatfeetxstate table, holding a fee number, a state id and a currency
 * fee, to a serializable DataObject. initTableDef builds the static table definition once, and the
 * nested Columns class creates its typed column handles from it. Property setters pass writes
 * through setFieldIfDifferent with the matching column name, while the map action in
 * InitializeColumns binds the backing fields to those column handles. No column is marked primary
 * and SetMaxnumKey is empty, so no key is generated for this table.
 */
using System;
using Meldanix.Data;
using Meldanix.ADCU;

namespace FenteLor
{
    [Serializable()]
    public sealed class roiflatfeetxstate : DataObject
    {
        /// <summary>
        /// Each handle is created against _tableDef, and reading it from this nested class runs the
        /// outer class's static initializer first, so the table definition already exists. All
        /// lists the three columns in table order.
        /// </summary>
        public static class Columns
        {
            public static readonly IntegerColumn ROIFLATFEENUM = DatabaseColumn.Create<IntegerColumn>("roiflatfeenum", _tableDef);
            public static readonly IntegerColumn STATEID = DatabaseColumn.Create<IntegerColumn>("stateid", _tableDef);
            public static readonly CurrencyColumn ROIFLATFEE = DatabaseColumn.Create<CurrencyColumn>("roiflatfee", _tableDef);
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { ROIFLATFEENUM, STATEID, ROIFLATFEE });
        }

        /// <summary>
        /// These constants are the names the setters report for a changed column, so they must stay
        /// equal to the names used in initTableDef and Columns.
        /// </summary>
        public static class ColumnNames
        {
            public const string ROIFLATFEENUM = "roiflatfeenum";
            public const string STATEID = "stateid";
            public const string ROIFLATFEE = "roiflatfee";
        }

        /// <summary>
        /// Built once per type by initTableDef and excluded from serialization, so serialized
        /// instances carry only their field values.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        private long _roiflatfeenum;
        public long roiflatfeenum
        {
            get
            {
                return _roiflatfeenum;
            }
            set
            {
                setFieldIfDifferent(ref _roiflatfeenum, value, ColumnNames.ROIFLATFEENUM);
            }
        }

        private long _stateid;
        public long stateid
        {
            get
            {
                return _stateid;
            }
            set
            {
                setFieldIfDifferent(ref _stateid, value, ColumnNames.STATEID);
            }
        }

        private decimal _roiflatfee;
        public decimal roiflatfee
        {
            get
            {
                return _roiflatfee;
            }
            set
            {
                setFieldIfDifferent(ref _roiflatfee, value, ColumnNames.ROIFLATFEE);
            }
        }

        /// <summary>
        /// Computed from the type name on first read and then cached; concurrent first reads would
        /// each store the same string.
        /// </summary>
        private static string _tableName;
        public static string TableName
        {
            get
            {
                if (_tableName == null)
                {
                    _tableName = typeof(roiflatfeetxstate).Name;
                }

                return _tableName;
            }
        }

        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(
                delegate (IDataObjectMapper objectMapper)
                {
                    // Fields are passed by ref, so the mapper reads and writes them directly
                    // without going through the property setters.
                    objectMapper.MapColumn(ref _roiflatfeenum, Columns.ROIFLATFEENUM);
                    objectMapper.MapColumn(ref _stateid, Columns.STATEID);
                    objectMapper.MapColumn(ref _roiflatfee, Columns.ROIFLATFEE);
                });
        }
        /// <summary>
        /// Left empty because no column here is a primary key to be filled.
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
            var columns = new ColumnDefinition[]{
                new ColumnDefinition
                    ("roiflatfeenum",DataType.Integer)
                {
                    // Property names the private backing field, not the public property, so it
                    // must match the field name exactly.
                    Property = "_roiflatfeenum",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition
                    ("stateid",DataType.Integer)
                {
                    Property = "_stateid",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition
                    ("roiflatfee",DataType.Currency)
                {
                    Property = "_roiflatfee",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                }
            };
            // Each index picks its column by array position, so reordering the columns array
            // changes which column is indexed; neither index sets IsUnique.
            var indexes = new IndexDefinition[]{
                new IndexDefinition
                ("roiflatfeetxstate1",
                new ColumnDefinition[] { columns[0] }, DbSpace.Indexes),
                new IndexDefinition
                ("roiflatfeetxstate2",
                new ColumnDefinition[] { columns[1] }, DbSpace.Indexes)
            };
            return new TableDefinition
                    ("roiflatfeetxstate", columns, indexes, DbSpace.Tables, typeof(roiflatfeetxstate), "dranerel");
        }
    }
}
