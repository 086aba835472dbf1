/*
 * Describes one row of the itemtypexclinicmetadata configuration table and builds its schema for
 * the Meldanix.Data layer. Each row holds seven long values. No column is a primary key. The one
 * declared index, which is not unique, orders lookups by itemtypenum and seqnum. The static
 * definition from initTableDef is shared by GetTableDefinition, the Columns class and the map
 * action built in InitializeColumns. Setters route every change through the base class helper.
 */
using System;
using System.CodeDom.Compiler;
using Meldanix.Data;
using System.Diagnostics.CodeAnalysis;

namespace FenteLor
{
    [global::System.Serializable]
    public sealed class itemtypexclinicmetadata : DataObject
    {
        /// <summary>
        /// Every column here has IsPrimary false, so the table definition declares no key. Two rows
        /// with identical values are not ruled out by this definition.
        /// </summary>
        private long _itemtypenum;
        /// <summary>
        /// The name is spelled clincalmetadatanum the same way in the field, property, Property
        /// string, column name and constants. All of these must match for mapping to work.
        /// </summary>
        private long _clincalmetadatanum;
        private long _methodtype;
        private long _keytypenum;
        private long _fieldnum;
        private long _seqnum;
        private long _flags;
        private static string _tableName;

        /// <summary>
        /// Returns the static definition shared by all instances.
        /// </summary>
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
                // Every setter passes the backing field by reference, the new value and nameof the
                // property to the base helper. Writing a field directly skips that helper.
                setFieldIfDifferent<long>(ref _itemtypenum, value, nameof(itemtypenum));
            }
        }

        public long clincalmetadatanum
        {
            get
            {
                return _clincalmetadatanum;
            }
            set
            {
                setFieldIfDifferent<long>(ref _clincalmetadatanum, value, nameof(clincalmetadatanum));
            }
        }

        public long methodtype
        {
            get
            {
                return _methodtype;
            }
            set
            {
                setFieldIfDifferent<long>(ref _methodtype, value, nameof(methodtype));
            }
        }

        public long keytypenum
        {
            get
            {
                return _keytypenum;
            }
            set
            {
                setFieldIfDifferent<long>(ref _keytypenum, value, nameof(keytypenum));
            }
        }

        public long fieldnum
        {
            get
            {
                return _fieldnum;
            }
            set
            {
                setFieldIfDifferent<long>(ref _fieldnum, value, nameof(fieldnum));
            }
        }

        public long seqnum
        {
            get
            {
                return _seqnum;
            }
            set
            {
                setFieldIfDifferent<long>(ref _seqnum, value, nameof(seqnum));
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
                // Cached on first read from the class name, which equals the
                // "itemtypexclinicmetadata" string passed in initTableDef.
                if ((_tableName == null)) {
                    _tableName = typeof(itemtypexclinicmetadata).Name;
                }
                return _tableName;
            }       
        }

        // This method allows the framework to map the properties to their backing fields.
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // Seven fields are bound to seven columns, one to one. Leaving one out means that
            // column's value is never loaded into or saved from its field.
            builder.SetMapAction(objectMapper => {
                objectMapper.MapColumn(ref _itemtypenum, Columns.ITEMTYPENUM);
                objectMapper.MapColumn(ref _clincalmetadatanum, Columns.CLINCALMETADATANUM);
                objectMapper.MapColumn(ref _methodtype, Columns.METHODTYPE);
                objectMapper.MapColumn(ref _keytypenum, Columns.KEYTYPENUM);
                objectMapper.MapColumn(ref _fieldnum, Columns.FIELDNUM);
                objectMapper.MapColumn(ref _seqnum, Columns.SEQNUM);
                objectMapper.MapColumn(ref _flags, Columns.FLAGS);
            });
        }

        /// <summary>
        /// Left empty. All seven columns have IsIdentity false and MaxNumKey 0.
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
            // Positions in this array are used by the index below: 0 itemtypenum, 1
            // clincalmetadatanum, 2 methodtype, 3 keytypenum, 4 fieldnum, 5 seqnum, 6 flags.
            ColumnDefinition[] columns = new ColumnDefinition[] { new ColumnDefinition("itemtypenum", DataType.Long) { Property = "_itemtypenum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
                new ColumnDefinition("clincalmetadatanum", DataType.Long) { Property = "_clincalmetadatanum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
                new ColumnDefinition("methodtype", DataType.Long) { Property = "_methodtype", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
                new ColumnDefinition("keytypenum", DataType.Long) { Property = "_keytypenum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
                new ColumnDefinition("fieldnum", DataType.Long) { Property = "_fieldnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
                new ColumnDefinition("seqnum", DataType.Long) { Property = "_seqnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
                new ColumnDefinition("flags", DataType.Long) { Property = "_flags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0}};
            // columns[0] and columns[5] resolve to itemtypenum and seqnum. IsUnique is not set, so
            // the index does not stop two rows from sharing the same itemtypenum and seqnum.
            // Reordering the array above changes which columns this covers.
            IndexDefinition[] indexes = new IndexDefinition[] { new IndexDefinition("itemtypexclinicmetadata1", new ColumnDefinition[] { columns[0], columns[5] }, DbSpace.Config) };
            return new TableDefinition("itemtypexclinicmetadata", columns, indexes, DbSpace.Config, typeof(itemtypexclinicmetadata), "dranerel");
        }

        public itemtypexclinicmetadata () : base()
        {

        }

        /// <summary>
        /// Built during static initialization. initTableDef must not reference Columns, which reads
        /// this field and would see null.
        /// </summary>
        [NonSerialized]
            private static TableDefinition _tableDef = initTableDef();

        public static class Columns {
            public static readonly IntegerColumn ITEMTYPENUM = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("itemtypenum", _tableDef);
            public static readonly IntegerColumn CLINCALMETADATANUM = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("clincalmetadatanum", _tableDef);
            public static readonly IntegerColumn METHODTYPE = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("methodtype", _tableDef);
            public static readonly IntegerColumn KEYTYPENUM = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("keytypenum", _tableDef);
            public static readonly IntegerColumn FIELDNUM = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("fieldnum", _tableDef);
            public static readonly IntegerColumn SEQNUM = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("seqnum", _tableDef);
            public static readonly IntegerColumn FLAGS = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
            /// <summary>
            /// Lists all seven columns in definition order.
            /// </summary>
            public static readonly AllColumns All = Meldanix.Data.DatabaseColumn.Create(new DatabaseColumn[] { ITEMTYPENUM, CLINCALMETADATANUM, METHODTYPE, KEYTYPENUM, FIELDNUM, SEQNUM, FLAGS });
        }
        public static class ColumnNames {
            /// <summary>
            /// These constants duplicate the column names used in initTableDef and Columns, so all
            /// three must change together.
            /// </summary>
            public const string ITEMTYPENUM = "itemtypenum";
            public const string CLINCALMETADATANUM = "clincalmetadatanum";
            public const string METHODTYPE = "methodtype";
            public const string KEYTYPENUM = "keytypenum";
            public const string FIELDNUM = "fieldnum";
            public const string SEQNUM = "seqnum";
            public const string FLAGS = "flags";
        }
    }
}
