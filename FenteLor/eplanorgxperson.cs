/*
 * Maps one row of the eplanorgxperson table, which pairs an integer eporgnum with an integer
 * eppersonnum. Its definition comes from initTableDef, run once by the static initializer and then
 * shared through _tableDef by GetTableDefinition and the nested Columns class. Each setter passes
 * its backing field by ref to setFieldIfDifferent together with the column name, while
 * InitializeColumns gives the mapper direct access to those same fields. No column is primary and
 * SetMaxnumKey does nothing, so both numbers must come from the caller.
 */
namespace FenteLor
{
    using Meldanix.Data;
    using FenteLor.Common;
    using System;

    [Serializable]
    public sealed class eplanorgxperson : DataObject
    {
        private long _eporgnum;
        private long _eppersonnum;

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
        public static string TableName
        {
            get
            {
                // Computed on first read from typeof(eplanorgxperson).Name, giving
                // "eplanorgxperson", which matches the name handed to TableDefinition.
                if (_tableName == null)
                {
                    _tableName = typeof(eplanorgxperson).Name;
                }
                return _tableName;
            }
        }
        public static class Columns
        {
            public static readonly IntegerColumn EPORGNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.EPORGNUM, _tableDef);
            public static readonly IntegerColumn EPPERSONNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.EPPERSONNUM, _tableDef);
            /// <summary>
            /// Must be declared after EPORGNUM and EPPERSONNUM, because static fields initialize in
            /// text order and an earlier All would capture nulls.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { EPORGNUM, EPPERSONNUM });
        }
        public static class ColumnNames
        {
            public const string EPORGNUM = "eporgnum";
            public const string EPPERSONNUM = "eppersonnum";
        }

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // Registers both backing fields by ref with their columns so the mapper reads and
            // writes the fields, not the properties; the order matches tblCols and Columns.All.
            builder.SetMapAction((IDataObjectMapper objectMapper) =>
            {
                objectMapper.MapColumn(ref _eporgnum, Columns.EPORGNUM);
                objectMapper.MapColumn(ref _eppersonnum, Columns.EPPERSONNUM);
            });
        }

        /// <summary>
        /// No key to generate for this pairing row, so the method leaves eporgnum and eppersonnum
        /// untouched.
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
                    // The Property string must match the backing field's declared name, so a
                    // renamed field needs this text changed as well.
                    Property = "_eporgnum",
                    IsPrimary = false, 
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition(ColumnNames.EPPERSONNUM, DataType.Integer) {
                    Property = "_eppersonnum",
                    IsPrimary = false, 
                    IsIdentity = false,
                    MaxNumKey = 0
                }
            };

            // Composite index on eporgnum followed by eppersonnum; with IsUnique unset, the
            // definition does not require each pair to appear once.
            IndexDefinition[] tableIndex = new IndexDefinition[] {
                new IndexDefinition("eplanorgxperson1", new ColumnDefinition[] { 
                    tblCols[0], 
                    tblCols[1]
                }, DbSpace.Default)
            };

            return new TableDefinition("eplanorgxperson", tblCols, tableIndex, DbSpace.Default, typeof(eplanorgxperson), "dranerel");
        }
    }
}
