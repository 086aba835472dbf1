/*
 * Maps one row of the eplanorgxcontact table, a pair of integer values eporgnum and epcontactnum,
 * onto a DataObject. The static initTableDef builds the column, index and table definitions once,
 * when the class is first used. GetTableDefinition and the nested Columns class both read that
 * single _tableDef. Setters hand each backing field by ref to setFieldIfDifferent with its column
 * name, and InitializeColumns registers the same fields with the row mapper. Neither column is
 * primary and no key is generated, so callers set both values themselves.
 */
namespace FenteLor
{
    using Meldanix.Data;
    using FenteLor.Common;
    using System;

    [Serializable]
    public sealed class eplanorgxcontact : DataObject
    {
        private long _eporgnum;
        private long _epcontactnum;

        private static string _tableName;
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        public long eporgnum
        {
            get
            {
                return _eporgnum;
            }
            set
            {
                setFieldIfDifferent(ref _eporgnum, value, ColumnNames.EPORGNUM);
            }
        }
        public long epcontactnum
        {
            get
            {
                return _epcontactnum;
            }
            set
            {
                setFieldIfDifferent(ref _epcontactnum, value, ColumnNames.EPCONTACTNUM);
            }
        }
        public static string TableName
        {
            get
            {
                // Filled lazily from the type's name, which gives "eplanorgxcontact", the same
                // text initTableDef passes as the table name.
                if (_tableName == null)
                {
                    _tableName = typeof(eplanorgxcontact).Name;
                }
                return _tableName;
            }
        }
        public static class Columns
        {
            public static readonly IntegerColumn EPORGNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.EPORGNUM, _tableDef);
            public static readonly IntegerColumn EPCONTACTNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.EPCONTACTNUM, _tableDef);
            /// <summary>
            /// All must stay below the two column fields: static initializers run in text order, so
            /// moving it above them would put nulls into the array.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { EPORGNUM, EPCONTACTNUM });
        }
        public static class ColumnNames
        {
            public const string EPORGNUM = "eporgnum";
            public const string EPCONTACTNUM = "epcontactnum";
        }

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // The map action passes the backing fields themselves, by ref, rather than the
            // properties, pairing each with its column in the same order as Columns.All.
            builder.SetMapAction((IDataObjectMapper objectMapper) =>
            {
                objectMapper.MapColumn(ref _eporgnum, Columns.EPORGNUM);
                objectMapper.MapColumn(ref _epcontactnum, Columns.EPCONTACTNUM);
            });
        }

        /// <summary>
        /// Empty on purpose for this link row: there is no generated key, so both values stay as
        /// the caller assigned them, including 0.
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
            ColumnDefinition[] tblCols = new ColumnDefinition[] {
                new ColumnDefinition(ColumnNames.EPORGNUM, DataType.Integer) {
                    // Property gives the private backing field's name exactly as declared, so
                    // renaming the field means changing this string too.
                    Property = "_eporgnum",
                    IsPrimary = false, 
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition(ColumnNames.EPCONTACTNUM, DataType.Integer) {
                    Property = "_epcontactnum",
                    IsPrimary = false, 
                    IsIdentity = false,
                    MaxNumKey = 0
                }
            };

            // One composite index over eporgnum then epcontactnum; IsUnique is not set, so this
            // definition does not declare the pair unique.
            IndexDefinition[] tableIndex = new IndexDefinition[] {
                new IndexDefinition("eplanorgxcontact1", new ColumnDefinition[] { 
                    tblCols[0], 
                    tblCols[1]
                }, DbSpace.Default)
            };

            return new TableDefinition("eplanorgxcontact", tblCols, tableIndex, DbSpace.Default, typeof(eplanorgxcontact), "dranerel");
        }
    }
}
