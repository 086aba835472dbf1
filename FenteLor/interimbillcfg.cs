/*
 * Describes one row of the interimbillcfg configuration table and builds its schema for the
 * Meldanix.Data layer. Rows are keyed by the pair admittypenum and facilitynum. The static
 * definition built by initTableDef is shared by GetTableDefinition, the Columns class and the map
 * action from InitializeColumns. Setters pass changes through the base class helper.
 */
using System;
using System.CodeDom.Compiler;
using Meldanix.Data;
using System.Diagnostics.CodeAnalysis;

namespace FenteLor
{
    [global::System.Serializable]
    public sealed class interimbillcfg : DataObject
    {
        /// <summary>
        /// admittypenum and facilitynum are both marked IsPrimary, forming a composite key. A
        /// unique index also covers the pair. For example, the rows (3, 7) and (3, 8) can both
        /// exist, but a second (3, 7) cannot.
        /// </summary>
        private long _admittypenum;
        private long _facilitynum;
        private long _cycledays;
        private long _flags;
        private static string _tableName;

        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        public long admittypenum
        {
            get
            {
                return _admittypenum;
            }
            set
            {
                // Like every setter here, it hands the field by reference, the value and the
                // property name to the base helper instead of assigning directly.
                setFieldIfDifferent<long>(ref _admittypenum, value, nameof(admittypenum));
            }
        }

        public long facilitynum
        {
            get
            {
                return _facilitynum;
            }
            set
            {
                setFieldIfDifferent<long>(ref _facilitynum, value, nameof(facilitynum));
            }
        }

        public long cycledays
        {
            get
            {
                return _cycledays;
            }
            set
            {
                setFieldIfDifferent<long>(ref _cycledays, value, nameof(cycledays));
            }
        }

        public long flags
        {
            get
            {
                return _flags;
            }
            set
            {
                setFieldIfDifferent<long>(ref _flags, value, nameof(flags));
            }
        }

        /// <summary>
        ///  Gets the Table Name enforcing casing that matches database as appropriate.
        /// </summary>
        public static string TableName {
            get {
                // Cached on first read from the class name, which matches the table name
                // "interimbillcfg" used in initTableDef.
                if ((_tableName == null)) {
                    _tableName = typeof(interimbillcfg).Name;
                }
                return _tableName;
            }       
        }

        // This method allows the framework to map the properties to their backing fields.
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // Binds all four backing fields to their Columns entries. A column added to
            // initTableDef also needs a line here.
            builder.SetMapAction(objectMapper => {
                objectMapper.MapColumn(ref _admittypenum, Columns.ADMITTYPENUM);
                objectMapper.MapColumn(ref _facilitynum, Columns.FACILITYNUM);
                objectMapper.MapColumn(ref _cycledays, Columns.CYCLEDAYS);
                objectMapper.MapColumn(ref _flags, Columns.FLAGS);
            });
        }

        /// <summary>
        /// Left empty. No column is an identity column or has a nonzero MaxNumKey.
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
            // Array positions matter: the index below takes columns[0] and columns[1] as the key
            // pair.
            ColumnDefinition[] columns = new ColumnDefinition[] { new ColumnDefinition("admittypenum", DataType.Long) { Property = "_admittypenum", IsPrimary = true, IsIdentity = false, MaxNumKey = 0},
                new ColumnDefinition("facilitynum", DataType.Long) { Property = "_facilitynum", IsPrimary = true, IsIdentity = false, MaxNumKey = 0},
                new ColumnDefinition("cycledays", DataType.Long) { Property = "_cycledays", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
                new ColumnDefinition("flags", DataType.Long) { Property = "_flags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0}};
            // The single index covers admittypenum and then facilitynum. It is placed in
            // DbSpace.Config, the same space as the table itself.
            IndexDefinition[] indexes = new IndexDefinition[] { new IndexDefinition("interimbillcfg1", new ColumnDefinition[] { columns[0], columns[1] }, DbSpace.Config) { IsUnique = true } };
            return new TableDefinition("interimbillcfg", columns, indexes, DbSpace.Config, typeof(interimbillcfg), "dranerel");
        }

        public interimbillcfg () : base()
        {

        }

        /// <summary>
        /// Built during static initialization. initTableDef must not read Columns, whose fields
        /// need this value to be non-null.
        /// </summary>
        [NonSerialized]
            private static TableDefinition _tableDef = initTableDef();

        public static class Columns {
            public static readonly IntegerColumn ADMITTYPENUM = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("admittypenum", _tableDef);
            public static readonly IntegerColumn FACILITYNUM = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("facilitynum", _tableDef);
            public static readonly IntegerColumn CYCLEDAYS = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("cycledays", _tableDef);
            public static readonly IntegerColumn FLAGS = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
            /// <summary>
            /// Holds the four columns in definition order.
            /// </summary>
            public static readonly AllColumns All = Meldanix.Data.DatabaseColumn.Create(new DatabaseColumn[] { ADMITTYPENUM, FACILITYNUM, CYCLEDAYS, FLAGS });
        }
        public static class ColumnNames {
            public const string ADMITTYPENUM = "admittypenum";
            public const string FACILITYNUM = "facilitynum";
            public const string CYCLEDAYS = "cycledays";
            public const string FLAGS = "flags";
        }
    }
}
