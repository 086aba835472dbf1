/*
 * Maps one row of eplanpersonxcontact, which pairs an integer eppersonnum with an integer
 * epcontactnum. The definition built by initTableDef is created once by the static initializer.
 * GetTableDefinition and the nested Columns class then read it through _tableDef. Each setter
 * hands its backing field by ref, with the column name, to setFieldIfDifferent, and
 * InitializeColumns registers the same two fields with the row mapper. No column is primary and
 * SetMaxnumKey is empty, so callers provide both values.
 */
namespace FenteLor
{
    using Meldanix.Data;
    using FenteLor.Common;
    using System;

    [Serializable]
    public sealed class eplanpersonxcontact : DataObject
    {
        private long _eppersonnum;
        private long _epcontactnum;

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
                // Lazily taken from typeof(eplanpersonxcontact).Name, which yields
                // "eplanpersonxcontact", matching the table name in initTableDef.
                if (_tableName == null)
                {
                    _tableName = typeof(eplanpersonxcontact).Name;
                }
                return _tableName;
            }
        }
        public static class Columns
        {
            public static readonly IntegerColumn EPPERSONNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.EPPERSONNUM, _tableDef);
            public static readonly IntegerColumn EPCONTACTNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.EPCONTACTNUM, _tableDef);
            /// <summary>
            /// Declared after the two column fields on purpose: static fields initialize in text
            /// order, so an All placed higher would contain nulls.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { EPPERSONNUM, EPCONTACTNUM });
        }
        public static class ColumnNames
        {
            public const string EPPERSONNUM = "eppersonnum";
            public const string EPCONTACTNUM = "epcontactnum";
        }

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // The mapper receives the backing fields by ref rather than going through the
            // properties, in the same order as tblCols and Columns.All.
            builder.SetMapAction((IDataObjectMapper objectMapper) =>
            {
                objectMapper.MapColumn(ref _eppersonnum, Columns.EPPERSONNUM);
                objectMapper.MapColumn(ref _epcontactnum, Columns.EPCONTACTNUM);
            });
        }

        /// <summary>
        /// Empty because this pairing row has no generated key; eppersonnum and epcontactnum stay
        /// exactly as the caller set them.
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
                    // The Property text must equal the backing field's declared name, so renaming
                    // the field means updating this string.
                    Property = "_eppersonnum",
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

            // Composite index on eppersonnum then epcontactnum; it is not declared unique, so the
            // definition allows repeated pairs.
            IndexDefinition[] tableIndex = new IndexDefinition[] {
                new IndexDefinition("eplanpersonxcontact1", new ColumnDefinition[] { 
                    tblCols[0], 
                    tblCols[1]
                }, DbSpace.Default)
            };

            return new TableDefinition("eplanpersonxcontact", tblCols, tableIndex, DbSpace.Default, typeof(eplanpersonxcontact), "dranerel");
        }
    }
}
