/*
 * Maps rows of the archivedqueuexsp table to objects with four fields: batchnum,
 * scanprocessxsqnum, the 40-character statusuniquenum and custombatchflags. It follows the same
 * pattern as archivedqueue. initTableDef builds the schema in the static initializer of _tableDef,
 * Columns creates typed handles against it, properties write through setFieldIfDifferent, and
 * InitializeColumns hands the fields to the mapper by reference. No column here is marked primary,
 * and the table and its one index use DbSpace.Main.
 */
namespace FenteLor
{
    [global::System.Serializable]
    public sealed class archivedqueuexsp : global::Meldanix.Data.DataObject
    {
        [global::System.NonSerialized]
        private static global::Meldanix.Data.TableDefinition _tableDef = initTableDef();
        public static class Columns
        {
            public static readonly global::Meldanix.Data.IntegerColumn BATCHNUM = global::Meldanix.Data.DatabaseColumn.Create<global::Meldanix.Data.IntegerColumn>("batchnum", _tableDef);
            public static readonly global::Meldanix.Data.IntegerColumn SCANPROCESSXSQNUM = global::Meldanix.Data.DatabaseColumn.Create<global::Meldanix.Data.IntegerColumn>("scanprocessxsqnum", _tableDef);
            public static readonly global::Meldanix.Data.CharColumn STATUSUNIQUENUM = global::Meldanix.Data.DatabaseColumn.Create<global::Meldanix.Data.CharColumn>("statusuniquenum", _tableDef);
            public static readonly global::Meldanix.Data.IntegerColumn CUSTOMBATCHFLAGS = global::Meldanix.Data.DatabaseColumn.Create<global::Meldanix.Data.IntegerColumn>("custombatchflags", _tableDef);

            /// <summary>
            /// All four handles, in the same order as cols in initTableDef. A new column needs an
            /// entry here as well as its own handle.
            /// </summary>
            public static readonly global::Meldanix.Data.AllColumns All = global::Meldanix.Data.DatabaseColumn.Create(new global::Meldanix.Data.DatabaseColumn[]
            {
                BATCHNUM,
                SCANPROCESSXSQNUM,
                STATUSUNIQUENUM,
                CUSTOMBATCHFLAGS
            });
        }

        /// <summary>
        /// Compile-time copies of the column names, with no link to _tableDef.
        /// </summary>
        public static class ColumnNames
        {
            public const string BATCHNUM = "batchnum";
            public const string SCANPROCESSXSQNUM = "scanprocessxsqnum";
            public const string STATUSUNIQUENUM = "statusuniquenum";
            public const string CUSTOMBATCHFLAGS = "custombatchflags";
        }

        private global::System.Int64 _batchnum;
        private global::System.Int64 _scanprocessxsqnum;
        /// <summary>
        /// statusuniquenum starts at ONBASE_DEFAULT_STRING rather than null. The Int64 fields start
        /// at 0.
        /// </summary>
        private global::System.String _statusuniquenum = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private global::System.Int64 _custombatchflags;
        private static global::System.String _tableName;
        protected internal override global::Meldanix.Data.TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }
        /// <summary>
        /// Setters never write the field themselves. setFieldIfDifferent receives the field by
        /// reference, the new value and the column name.
        /// </summary>
        public global::System.Int64 batchnum
        {
            get { return _batchnum; }
            set { this.setFieldIfDifferent<global::System.Int64>(ref _batchnum, value, "batchnum"); }
        }
        public global::System.Int64 scanprocessxsqnum
        {
            get { return _scanprocessxsqnum; }
            set { this.setFieldIfDifferent<global::System.Int64>(ref _scanprocessxsqnum, value, "scanprocessxsqnum"); }
        }
        public global::System.String statusuniquenum
        {
            get { return _statusuniquenum; }
            set { this.setFieldIfDifferent<global::System.String>(ref _statusuniquenum, value, "statusuniquenum"); }
        }
        public global::System.Int64 custombatchflags
        {
            get { return _custombatchflags; }
            set { this.setFieldIfDifferent<global::System.Int64>(ref _custombatchflags, value, "custombatchflags"); }
        }

        /// <summary>
        /// Caches the class name, "archivedqueuexsp", which is the same text as the table name in
        /// initTableDef. There is no lock, so racing threads store the same string.
        /// </summary>
        public static string TableName
        {
            get
            {
                if (_tableName == null)
                {
                    _tableName = typeof(archivedqueuexsp).Name;
                }
                return _tableName;
            }
        }

        protected override void InitializeColumns(Meldanix.Data.DatabaseColumnBuilder builder)
        {
            // The mapper gets each field by reference, so values it writes bypass the property
            // setters.
            builder.SetMapAction(delegate (global::Meldanix.Data.IDataObjectMapper objectMapper)
            {
                objectMapper.MapColumn(ref _batchnum, Columns.BATCHNUM);
                objectMapper.MapColumn(ref _scanprocessxsqnum, Columns.SCANPROCESSXSQNUM);
                objectMapper.MapColumn(ref _statusuniquenum, Columns.STATUSUNIQUENUM);
                objectMapper.MapColumn(ref _custombatchflags, Columns.CUSTOMBATCHFLAGS);
            });
        }

        /// <summary>
        /// This override is empty, so calling it sets no key value and changes no field.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }

        public override bool UseNonStandardKeyGeneration => false;

        /// <summary>
        /// Builds four ColumnDefinition entries, one index and the TableDefinition. Property holds
        /// each backing field's name as a string and must follow any rename of that field.
        /// </summary>
        internal static global::Meldanix.Data.TableDefinition initTableDef()
        {
            global::Meldanix.Data.ColumnDefinition[] cols = new global::Meldanix.Data.ColumnDefinition[4];
            cols[0] = new global::Meldanix.Data.ColumnDefinition("batchnum", global::Meldanix.Data.DataType.Integer);
            cols[0].Property = "_batchnum";
            // batchnum is not primary here, unlike in archivedqueue. No column in this table has
            // IsPrimary set to true, and none is an identity column.
            cols[0].IsPrimary = false;
            cols[0].IsIdentity = false;
            cols[0].MaxNumKey = 0;
            cols[1] = new global::Meldanix.Data.ColumnDefinition("scanprocessxsqnum", global::Meldanix.Data.DataType.Integer);
            cols[1].Property = "_scanprocessxsqnum";
            cols[1].IsPrimary = false;
            cols[1].IsIdentity = false;
            cols[1].MaxNumKey = 0;
            // Char column with a length of 40.
            cols[2] = new global::Meldanix.Data.ColumnDefinition("statusuniquenum", global::Meldanix.Data.DataType.Char, 40);
            cols[2].Property = "_statusuniquenum";
            cols[2].IsPrimary = false;
            cols[2].IsIdentity = false;
            cols[2].MaxNumKey = 0;
            cols[3] = new global::Meldanix.Data.ColumnDefinition("custombatchflags", global::Meldanix.Data.DataType.Integer);
            cols[3].Property = "_custombatchflags";
            cols[3].IsPrimary = false;
            cols[3].IsIdentity = false;
            cols[3].MaxNumKey = 0;
            global::Meldanix.Data.IndexDefinition[] idxs = new global::Meldanix.Data.IndexDefinition[1];
            // Single-column index on scanprocessxsqnum, the entry at cols[1]. IsUnique is not set
            // on it.
            idxs[0] = new global::Meldanix.Data.IndexDefinition(
                "archivedqueuexsp1",
                new global::Meldanix.Data.ColumnDefinition[] { cols[1], },
                global::Meldanix.Data.DbSpace.Main);
            // The table and its index both use DbSpace.Main.
            return new global::Meldanix.Data.TableDefinition(
                "archivedqueuexsp",
                cols,
                idxs,
                global::Meldanix.Data.DbSpace.Main,
                typeof(FenteLor.archivedqueuexsp),
                "dranerel"
            );
        }
    }
}
