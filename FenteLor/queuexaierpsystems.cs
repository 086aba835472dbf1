/*
 * Maps rows of the queuexaierpsystems table, which pairs a queuenum with an aierpnum and stores an
 * aggregateguid, onto an object with three backing fields. The static table definition from
 * initTableDef is built once per type, and the Columns fields and the map action in
 * InitializeColumns both bind to it. Property setters go through setFieldIfDifferent, so only real
 * value changes mark the row as modified. The only row identity is the unique queuenum and
 * aierpnum index.
 */
using System;
using Meldanix.Data;

namespace FenteLor
{
    [Serializable()]
    public sealed class queuexaierpsystems : Meldanix.Data.DataObject {
        /// <summary>
        /// Each column is looked up by name in _tableDef, so the strings here must match the
        /// ColumnDefinition names in initTableDef.
        /// </summary>
        public static class Columns {
            public static readonly IntegerColumn QUEUENUM = DatabaseColumn.Create<IntegerColumn>("queuenum", _tableDef);
            public static readonly IntegerColumn AIERPNUM = DatabaseColumn.Create<IntegerColumn>("aierpnum", _tableDef);
            public static readonly CharColumn AGGREGATEGUID = DatabaseColumn.Create<CharColumn>("aggregateguid", _tableDef);
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { QUEUENUM, AIERPNUM, AGGREGATEGUID });
        }

        public static class ColumnNames {
            public const string QUEUENUM = "queuenum";
            public const string AIERPNUM = "aierpnum";
            public const string AGGREGATEGUID = "aggregateguid";
        }


        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        private long _queuenum;
        private long _aierpnum;
        /// <summary>
        /// Defaults to the shared default string, so an unset aggregateguid is written with that
        /// value rather than null.
        /// </summary>
        private string _aggregateguid = Common.Default.ONBASE_DEFAULT_STRING;
        private static string _tableName;

        protected internal override TableDefinition GetTableDefinition() {
            return _tableDef;
        }

        public long queuenum {
            get { return _queuenum; }
            set { setFieldIfDifferent(ref _queuenum, value, nameof(queuenum)); }
        }

        public long aierpnum {
            get { return _aierpnum; }
            set { setFieldIfDifferent(ref _aierpnum, value, nameof(aierpnum)); }
        }

        public string aggregateguid {
            get { return _aggregateguid; }
            // The 50-character fixed length declared for aggregateguid is not enforced here.
            set { setFieldIfDifferent(ref _aggregateguid, value, nameof(aggregateguid)); }
        }

        public static string TableName {
            // The cached class name equals the table name passed to TableDefinition, so renaming
            // the class breaks that match.
            get { return _tableName ?? (_tableName = typeof(queuexaierpsystems).Name); }
        }

        protected override void InitializeColumns( DatabaseColumnBuilder builder ) {
            // Fields are bound by reference, so the mapper reads and writes the instance's fields
            // directly.
            builder.SetMapAction((IDataObjectMapper objectMapper) => {
                objectMapper.MapColumn(ref _queuenum, Columns.QUEUENUM);
                objectMapper.MapColumn(ref _aierpnum, Columns.AIERPNUM);
                objectMapper.MapColumn(ref _aggregateguid, Columns.AGGREGATEGUID);
            });
        }

        /// <summary>
        /// No key generation: rows are identified by the caller-supplied queuenum and aierpnum
        /// pair.
        /// </summary>
        public override void SetMaxnumKey( string dataSourceName ) {
        }

        /// <summary>
        /// Stays on the standard path, where the empty SetMaxnumKey assigns no key.
        /// </summary>
        public override bool UseNonStandardKeyGeneration {
            get {
                return false;
            }
        }

        internal static TableDefinition initTableDef() {
            // No column is primary or has a MaxNumKey counter.
            ColumnDefinition[] columns = new ColumnDefinition[] {
new ColumnDefinition( "queuenum", DataType.Integer )
{ Property = "_queuenum", IsPrimary=false, IsIdentity=false, MaxNumKey=0 },
new ColumnDefinition( "aierpnum", DataType.Integer )
{ Property = "_aierpnum", IsPrimary=false, IsIdentity=false, MaxNumKey=0 },
new ColumnDefinition( "aggregateguid", DataType.StringFixedLength, 50 )
{ Property = "_aggregateguid", IsPrimary=false, IsIdentity=false, MaxNumKey=0 },
            };
            // Unique on queuenum plus aierpnum, so each queue links to a given ERP entry at most
            // once; inserting a duplicate pair is rejected by the database.
            IndexDefinition[] indexes = new IndexDefinition[] {
new IndexDefinition( "queuexaierpsystems1", new ColumnDefinition[] { columns[0], columns[1]}, DbSpace.LegacyTableSpace )
{ IsUnique=true },
            };
            // Owned by "dranerel" and placed in the legacy table space together with its index.
            return new TableDefinition( "queuexaierpsystems", columns, indexes, DbSpace.LegacyTableSpace, typeof(queuexaierpsystems), "dranerel" );
        }
    }
}
