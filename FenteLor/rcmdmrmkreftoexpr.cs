/*
 * Maps one row of the rcmdmrmkreftoexpr table, which has seven integer columns, onto a
 * serializable DataObject for the Meldanix data layer. One static TableDefinition, built by
 * initTableDef, describes the columns and indexes. The Columns query helpers, GetTableDefinition
 * and the field mapping in InitializeColumns all read that shared definition. Each property setter
 * passes its change to setFieldIfDifferent along with the column name. Before insert, SetMaxnumKey
 * fills in the primary key if it is still zero.
 */
using System;
using Meldanix.Data;
using Meldanix.ADCU;
using Meldanix.Data.Oracle;
using Meldanix.Data.SqlServer;


namespace FenteLor
{
    [Serializable]
    public sealed class rcmdmrmkreftoexpr : DataObject
    {
        /// <summary>
        /// Primary-key value. Zero means no key has been assigned yet, which is the case
        /// SetMaxnumKey checks for.
        /// </summary>
        private long _rcmdmrmkrtoexpnum;
        private long _rcmrmkrefnum;
        private long _rcmdmexprnum;
        private long _rcmdmrmkctgmstnum;
        private long _priority;
        private long _active;
        /// <summary>
        /// Has the same column name as the key of rcmdmrulegroup. initTableDef gives it its own
        /// index, rcmdmrmkreftoexpr2.
        /// </summary>
        private long _rcmdmrulegrpnum;
        /// <summary>
        /// Cache for TableName. It stays null until TableName is first read.
        /// </summary>
        private static string _tableName;

        /// <summary>
        /// Built once by the static initializer. The nested Columns class reads this field, and
        /// touching it runs this class's type initializer first, so the column objects never
        /// receive a null definition.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        /// <summary>
        /// This class represents the underlying database columns for table "rcmdmrmkreftoexpr".
        /// You may use this class statically for static operations, or create a field and instantiate it as an instance.
        /// Using this class allows developers to property reference column names when building queries.
        /// </summary>
        public static class Columns
        {
            /// <summary>
            /// Each column is created against _tableDef, so every name here must match a
            /// ColumnDefinition name in initTableDef.
            /// </summary>
            public static readonly IntegerColumn RCMDMRMKRTOEXPNUM = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("rcmdmrmkrtoexpnum", _tableDef);
            public static readonly IntegerColumn RCMRMKREFNUM = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("rcmrmkrefnum", _tableDef);
            public static readonly IntegerColumn RCMDMEXPRNUM = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("rcmdmexprnum", _tableDef);
            public static readonly IntegerColumn RCMDMRMKCTGMSTNUM = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("rcmdmrmkctgmstnum", _tableDef);
            public static readonly IntegerColumn PRIORITY = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("priority", _tableDef);
            public static readonly IntegerColumn ACTIVE = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("active", _tableDef);
            public static readonly IntegerColumn RCMDMRULEGRPNUM = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("rcmdmrulegrpnum", _tableDef);
            /// <summary>
            /// All lists the seven columns in the same order used by initTableDef and
            /// InitializeColumns.
            /// </summary>
            public static readonly AllColumns All = Meldanix.Data.DatabaseColumn.Create(new DatabaseColumn[] { RCMDMRMKRTOEXPNUM, RCMRMKREFNUM, RCMDMEXPRNUM, RCMDMRMKCTGMSTNUM, PRIORITY, ACTIVE, RCMDMRULEGRPNUM });
        }

        /// <summary>
        /// This class represents the column names for table "rcmdmrmkreftoexpr".
        /// You may use this class statically for static operations, or create a field and instantiate it as an instance.
        /// Using this class allows developers to property reference column names when building queries.
        /// </summary>
        public static class ColumnNames
        {
            public const string RCMDMRMKRTOEXPNUM = "rcmdmrmkrtoexpnum";
            public const string RCMRMKREFNUM = "rcmrmkrefnum";
            public const string RCMDMEXPRNUM = "rcmdmexprnum";
            public const string RCMDMRMKCTGMSTNUM = "rcmdmrmkctgmstnum";
            public const string PRIORITY = "priority";
            public const string ACTIVE = "active";
            public const string RCMDMRULEGRPNUM = "rcmdmrulegrpnum";
        }

        public long rcmdmrmkrtoexpnum
        {
            get { return _rcmdmrmkrtoexpnum; }
            // The string argument is the column name, and it must stay identical to the matching
            // ColumnNames constant. The same holds for every setter below.
            set { setFieldIfDifferent(ref _rcmdmrmkrtoexpnum, value, "rcmdmrmkrtoexpnum"); }
        }

        public long rcmrmkrefnum
        {
            get { return _rcmrmkrefnum; }
            set { setFieldIfDifferent(ref _rcmrmkrefnum, value, "rcmrmkrefnum"); }
        }

        public long rcmdmexprnum
        {
            get { return _rcmdmexprnum; }
            set { setFieldIfDifferent(ref _rcmdmexprnum, value, "rcmdmexprnum"); }
        }

        public long rcmdmrmkctgmstnum
        {
            get { return _rcmdmrmkctgmstnum; }
            set { setFieldIfDifferent(ref _rcmdmrmkctgmstnum, value, "rcmdmrmkctgmstnum"); }
        }

        public long priority
        {
            get { return _priority; }
            set { setFieldIfDifferent(ref _priority, value, "priority"); }
        }

        public long active
        {
            get { return _active; }
            set { setFieldIfDifferent(ref _active, value, "active"); }
        }

        public long rcmdmrulegrpnum
        {
            get { return _rcmdmrulegrpnum; }
            set { setFieldIfDifferent(ref _rcmdmrulegrpnum, value, "rcmdmrulegrpnum"); }
        }

        public static string TableName
        {
            // On first read this stores typeof(rcmdmrmkreftoexpr).Name. The class name equals the
            // table name passed in initTableDef, so both give "rcmdmrmkreftoexpr".
            get { return _tableName ?? (_tableName = typeof(rcmdmrmkreftoexpr).Name); }
        }

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // The map action binds each backing field by reference to its column, so mapped values
            // are written straight into the fields without going through the property setters.
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref _rcmdmrmkrtoexpnum, Columns.RCMDMRMKRTOEXPNUM);
                objectMapper.MapColumn(ref _rcmrmkrefnum, Columns.RCMRMKREFNUM);
                objectMapper.MapColumn(ref _rcmdmexprnum, Columns.RCMDMEXPRNUM);
                objectMapper.MapColumn(ref _rcmdmrmkctgmstnum, Columns.RCMDMRMKCTGMSTNUM);
                objectMapper.MapColumn(ref _priority, Columns.PRIORITY);
                objectMapper.MapColumn(ref _active, Columns.ACTIVE);
                objectMapper.MapColumn(ref _rcmdmrulegrpnum, Columns.RCMDMRULEGRPNUM);
            });
        }

        public override void SetMaxnumKey(string dataSourceName)
        {
            // A new object holds the default of 0, so it gets a generated key. An object that
            // already holds 42 keeps 42.
            if (this.rcmdmrmkrtoexpnum == 0)
            {
                // The assignment goes through the property setter, so the generated key passes
                // through setFieldIfDifferent like any other edit.
                this.rcmdmrmkrtoexpnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.RCMDMRMKRToExpNum);
            }
        }

        public override Boolean UseNonStandardKeyGeneration
        {
            get { return false; }
        }

        internal static TableDefinition initTableDef()
        {
            // Array positions matter, because the index definitions below pick columns by
            // position: cols[0] for the key and cols[6] for rcmdmrulegrpnum.
            ColumnDefinition[] cols = new ColumnDefinition[7];
            cols[0] = new Meldanix.Data.ColumnDefinition("rcmdmrmkrtoexpnum", DataType.Integer);
            // Property holds the name of the private backing field, not the public property.
            cols[0].Property = "_rcmdmrmkrtoexpnum";
            cols[0].IsPrimary = true;
            // This is not an identity column, so the key value comes from SetMaxnumKey rather than
            // from the database.
            cols[0].IsIdentity = false;
            // Only the key column has a nonzero MaxNumKey. Every other column sets it to 0.
            cols[0].MaxNumKey = 1381;
            cols[1] = new Meldanix.Data.ColumnDefinition("rcmrmkrefnum", DataType.Integer);
            cols[1].Property = "_rcmrmkrefnum";
            cols[1].IsPrimary = false;
            cols[1].IsIdentity = false;
            cols[1].MaxNumKey = 0;
            cols[2] = new Meldanix.Data.ColumnDefinition("rcmdmexprnum", DataType.Integer);
            cols[2].Property = "_rcmdmexprnum";
            cols[2].IsPrimary = false;
            cols[2].IsIdentity = false;
            cols[2].MaxNumKey = 0;
            cols[3] = new Meldanix.Data.ColumnDefinition("rcmdmrmkctgmstnum", DataType.Integer);
            cols[3].Property = "_rcmdmrmkctgmstnum";
            cols[3].IsPrimary = false;
            cols[3].IsIdentity = false;
            cols[3].MaxNumKey = 0;
            cols[4] = new Meldanix.Data.ColumnDefinition("priority", DataType.Integer);
            cols[4].Property = "_priority";
            cols[4].IsPrimary = false;
            cols[4].IsIdentity = false;
            cols[4].MaxNumKey = 0;
            cols[5] = new Meldanix.Data.ColumnDefinition("active", DataType.Integer);
            cols[5].Property = "_active";
            cols[5].IsPrimary = false;
            cols[5].IsIdentity = false;
            cols[5].MaxNumKey = 0;
            cols[6] = new Meldanix.Data.ColumnDefinition("rcmdmrulegrpnum", DataType.Integer);
            cols[6].Property = "_rcmdmrulegrpnum";
            cols[6].IsPrimary = false;
            cols[6].IsIdentity = false;
            cols[6].MaxNumKey = 0;
            IndexDefinition[] pi = new IndexDefinition[2];
            pi[0] = new Meldanix.Data.IndexDefinition("rcmdmrmkreftoexpr1", new ColumnDefinition[] { cols[0] }, DbSpace.Main);
            pi[0].IsUnique = true;
            // IsUnique is not set on this index, unlike pi[0].
            pi[1] = new Meldanix.Data.IndexDefinition("rcmdmrmkreftoexpr2", new ColumnDefinition[] { cols[6] }, DbSpace.Main);
            // Bundles the table name, columns, indexes, space and mapped type into the single
            // definition that every instance returns from GetTableDefinition.
            return new TableDefinition("rcmdmrmkreftoexpr", cols, pi, DbSpace.Main, typeof(rcmdmrmkreftoexpr), "dranerel");
        }

    }
}
