/*
 * Maps one row of eplanpersonxaddress, which links an integer eppersonnum to an integer
 * epaddressnum. initTableDef builds the definition once during static initialization, and
 * GetTableDefinition and the nested Columns class both use that shared _tableDef. Setters pass the
 * backing field by ref and the column name to setFieldIfDifferent, and InitializeColumns lets the
 * row mapper work on the same fields directly. Neither column is primary and no key is generated,
 * so each value has to be assigned by the caller.
 */
namespace FenteLor
{
    using Meldanix.Data;
    using FenteLor.Common;
    using System;

    [Serializable]
    public sealed class eplanpersonxaddress : DataObject
    {
        private long _eppersonnum;
        private long _epaddressnum;

        private static string _tableName;
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        public long eppersonnum
        {
            get
            {
                return _eppersonnum;
            }
            set
            {
                setFieldIfDifferent(ref _eppersonnum, value, ColumnNames.EPPERSONNUM);
            }
        }
        public long epaddressnum
        {
            get
            {
                return _epaddressnum;
            }
            set
            {
                setFieldIfDifferent(ref _epaddressnum, value, ColumnNames.EPADDRESSNUM);
            }
        }
        public static string TableName
        {
            get
            {
                // Filled on first read with typeof(eplanpersonxaddress).Name,
                // "eplanpersonxaddress", the same text used as the table name in initTableDef.
                if (_tableName == null)
                {
                    _tableName = typeof(eplanpersonxaddress).Name;
                }
                return _tableName;
            }
        }
        public static class Columns
        {
            public static readonly IntegerColumn EPPERSONNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.EPPERSONNUM, _tableDef);
            public static readonly IntegerColumn EPADDRESSNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.EPADDRESSNUM, _tableDef);
            /// <summary>
            /// All has to follow the two column fields, since static initializers run in text order
            /// and an earlier All would hold nulls.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { EPPERSONNUM, EPADDRESSNUM });
        }
        public static class ColumnNames
        {
            public const string EPPERSONNUM = "eppersonnum";
            public const string EPADDRESSNUM = "epaddressnum";
        }

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // Passes the backing fields by ref, not the properties, so the mapper works on the
            // fields directly; order matches tblCols and Columns.All.
            builder.SetMapAction((IDataObjectMapper objectMapper) =>
            {
                objectMapper.MapColumn(ref _eppersonnum, Columns.EPPERSONNUM);
                objectMapper.MapColumn(ref _epaddressnum, Columns.EPADDRESSNUM);
            });
        }

        /// <summary>
        /// Nothing to generate for this link row: both numbers are left as set, 0 included.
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
                new ColumnDefinition(ColumnNames.EPPERSONNUM, DataType.Integer) {
                    // Property names the backing field exactly as declared; a renamed field
                    // requires this string to change with it.
                    Property = "_eppersonnum",
                    IsPrimary = false, 
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition(ColumnNames.EPADDRESSNUM, DataType.Integer) {
                    Property = "_epaddressnum",
                    IsPrimary = false, 
                    IsIdentity = false,
                    MaxNumKey = 0
                }
            };

            // Composite index on eppersonnum then epaddressnum; IsUnique is left unset, so the
            // definition does not forbid a person and address pair from repeating.
            IndexDefinition[] tableIndex = new IndexDefinition[] {
                new IndexDefinition("eplanpersonxaddress1", new ColumnDefinition[] { 
                    tblCols[0], 
                    tblCols[1]
                }, DbSpace.Default)
            };

            return new TableDefinition("eplanpersonxaddress", tblCols, tableIndex, DbSpace.Default, typeof(eplanpersonxaddress), "dranerel");
        }
    }
}
