/*
 * Describes one row of the itemtypexcontainer configuration table, which links an itemtypenum to a
 * clinicalcontainernum with a flags value. It also builds the table's schema for the Meldanix.Data
 * layer. The table has no primary key and no indexes. GetTableDefinition, Columns and the map
 * action from InitializeColumns all use the one static definition from initTableDef.
 */
using System;
using System.CodeDom.Compiler;
using Meldanix.Data;
using System.Diagnostics.CodeAnalysis;

namespace FenteLor
{
    [global::System.Serializable]
    public sealed class itemtypexcontainer : DataObject
    {
        /// <summary>
        /// No column is marked IsPrimary. The definition declares neither a key nor a uniqueness
        /// rule for item and container pairs.
        /// </summary>
        private long _itemtypenum;
        private long _clinicalcontainernum;
        private long _flags;
        private static string _tableName;

        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        public long itemtypenum
        {
            get
            {
                return _itemtypenum;
            }
            set
            {
                // All three setters pass the field by reference, value and property name to the
                // base helper.
                setFieldIfDifferent<long>(ref _itemtypenum, value, nameof(itemtypenum));
            }
        }

        public long clinicalcontainernum
        {
            get
            {
                return _clinicalcontainernum;
            }
            set
            {
                setFieldIfDifferent<long>(ref _clinicalcontainernum, value, nameof(clinicalcontainernum));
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
                // Cached on first read from the class name, matching the "itemtypexcontainer"
                // table name.
                if ((_tableName == null)) {
                    _tableName = typeof(itemtypexcontainer).Name;
                }
                return _tableName;
            }       
        }

        // This method allows the framework to map the properties to their backing fields.
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // Binds each of the three fields to its Columns entry, so the fields here must match
            // the definition.
            builder.SetMapAction(objectMapper => {
                objectMapper.MapColumn(ref _itemtypenum, Columns.ITEMTYPENUM);
                objectMapper.MapColumn(ref _clinicalcontainernum, Columns.CLINICALCONTAINERNUM);
                objectMapper.MapColumn(ref _flags, Columns.FLAGS);
            });
        }

        /// <summary>
        /// Left empty. No column has IsIdentity set or a nonzero MaxNumKey.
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
            // Each Property string must equal a backing field name exactly.
            ColumnDefinition[] columns = new ColumnDefinition[] { new ColumnDefinition("itemtypenum", DataType.Long) { Property = "_itemtypenum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
                new ColumnDefinition("clinicalcontainernum", DataType.Long) { Property = "_clinicalcontainernum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
                new ColumnDefinition("flags", DataType.Long) { Property = "_flags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0}};
            // Passes an empty index array rather than null, so this table is defined with no
            // indexes.
            return new TableDefinition("itemtypexcontainer", columns, new IndexDefinition[]{}, DbSpace.Config, typeof(itemtypexcontainer), "dranerel");
        }

        public itemtypexcontainer () : base()
        {

        }

        /// <summary>
        /// Set during static initialization. initTableDef must not touch Columns, whose fields read
        /// this value.
        /// </summary>
        [NonSerialized]
            private static TableDefinition _tableDef = initTableDef();

        public static class Columns {
            public static readonly IntegerColumn ITEMTYPENUM = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("itemtypenum", _tableDef);
            public static readonly IntegerColumn CLINICALCONTAINERNUM = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("clinicalcontainernum", _tableDef);
            public static readonly IntegerColumn FLAGS = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
            /// <summary>
            /// Holds all three columns in definition order.
            /// </summary>
            public static readonly AllColumns All = Meldanix.Data.DatabaseColumn.Create(new DatabaseColumn[] { ITEMTYPENUM, CLINICALCONTAINERNUM, FLAGS });
        }
        public static class ColumnNames {
            public const string ITEMTYPENUM = "itemtypenum";
            public const string CLINICALCONTAINERNUM = "clinicalcontainernum";
            public const string FLAGS = "flags";
        }
    }
}
