using System;
using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor
{
    /// <summary>
    /// This class represents a row in the 'acordsettings' table. 
    /// </summary>
    [Serializable]
    public sealed class acordsettings : DataObject
    {
        /// <summary>
        /// Columns depends on this field being initialized first, which the static field
        /// initializer guarantees.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();
        
        
        #region Initialization
        
        /// <summary>
        /// Simple definitions that are used to reference table columns in import/export custom serializers.
        /// </summary>
        public static class Columns
        {
            /// <summary>
            /// This column holds the Request Item Type Number number value.
            /// </summary>
            public static readonly IntegerColumn REQITEMTYPENUM = DatabaseColumn.Create<IntegerColumn>("reqitemtypenum", _tableDef);

            /// <summary>
            /// This column holds the Inbound Item Type Number number value.
            /// </summary>
            public static readonly IntegerColumn RESPITEMTYPENUM = DatabaseColumn.Create<IntegerColumn>("respitemtypenum", _tableDef);

            /// <summary>
            /// This column holds the Inbound Item Type Group Number number value.
            /// </summary>
            public static readonly IntegerColumn ITEMTYPEGROUPNUM = DatabaseColumn.Create<IntegerColumn>("itemtypegroupnum", _tableDef);

            /// <summary>
            /// This column holds the settings flags that are determined at runtime.
            /// </summary>
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);

            /// <summary>
            /// This column holds the key set table number.
            /// </summary>
            public static readonly IntegerColumn KEYSETTABLENUM = DatabaseColumn.Create<IntegerColumn>("keysettablenum", _tableDef);

            /// <summary>
            /// A list of all <see cref="DatabaseColumn" />.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { REQITEMTYPENUM, RESPITEMTYPENUM, ITEMTYPEGROUPNUM, FLAGS, KEYSETTABLENUM });
        }

        /// <summary>
        /// Simple names that are used to reference table columns in import/export custom serializers.
        /// </summary>
        public static class ColumnNames
        {
            /// <summary>
            /// The Request Item Type Number number column name.
            /// </summary>
            public const string REQITEMTYPENUM = "reqitemtypenum";

            /// <summary>
            /// The Inbound Item Type Number number column name.
            /// </summary>
            public const string RESPITEMTYPENUM = "respitemtypenum";

            /// <summary>
            /// The Inbound Item Type Group Number number column name.
            /// </summary>
            public const string ITEMTYPEGROUPNUM = "itemtypegroupnum";

            /// <summary>
            /// The settings flags that are determined at runtime column name.
            /// </summary>
            public const string FLAGS = "flags";

            /// <summary>
            /// The key set table number column name.
            /// </summary>
            public const string KEYSETTABLENUM = "keysettablenum";
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="acordsettings"/> class.
        /// </summary>
        public acordsettings()
        {}

        /// <summary>
        /// Gets the <see cref="TableDefinition"/> of this <see cref="DataObject"/>.
        /// </summary>
        /// <returns>The <see cref="TableDefinition"/> of this row.</returns>
        protected internal override TableDefinition GetTableDefinition()
        {
            // The definition is shared by all acordsettings rows.
            return _tableDef;
        }

        /// <summary>
        /// This table holds global settings. It has no key column and no index, so the definition
        /// itself places no limit on how many rows exist.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            ColumnDefinition columnreqitemtypenum = new ColumnDefinition("reqitemtypenum", DataType.Integer)
            {
                Property = "_reqitemtypenum",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0,
            };
            ColumnDefinition columnrespitemtypenum = new ColumnDefinition("respitemtypenum", DataType.Integer)
            {
                Property = "_respitemtypenum",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0,
            };
            // The group number is stored on its own, next to the two item type numbers.
            ColumnDefinition columnitemtypegroupnum = new ColumnDefinition("itemtypegroupnum", DataType.Integer)
            {
                Property = "_itemtypegroupnum",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0,
            };
            // The flags are described as set at runtime. This class only stores the value.
            ColumnDefinition columnflags = new ColumnDefinition("flags", DataType.Integer)
            {
                Property = "_flags",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0,
            };
            // keysettablenum is a plain integer column with no key or index on it.
            ColumnDefinition columnkeysettablenum = new ColumnDefinition("keysettablenum", DataType.Integer)
            {
                Property = "_keysettablenum",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0,
            };
            // The index array is empty, so the table is created without indexes and lookups on it
            // have no index support.
            return new TableDefinition("acordsettings", new ColumnDefinition[] {columnreqitemtypenum, columnrespitemtypenum, columnitemtypegroupnum, columnflags, columnkeysettablenum }, new IndexDefinition[] {}, DbSpace.Data, typeof(acordsettings), "dranerel");
        }

        /// <seealso cref="DataObject.InitializeColumns"/>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // Each field is mapped by ref and paired with its column. All five fields are longs
            // mapped to IntegerColumn.
            builder.SetMapAction(objectMapper =>
                                 {
                                     objectMapper.MapColumn(ref _reqitemtypenum, Columns.REQITEMTYPENUM);
                                     objectMapper.MapColumn(ref _respitemtypenum, Columns.RESPITEMTYPENUM);
                                     objectMapper.MapColumn(ref _itemtypegroupnum, Columns.ITEMTYPEGROUPNUM);
                                     objectMapper.MapColumn(ref _flags, Columns.FLAGS);
                                     objectMapper.MapColumn(ref _keysettablenum, Columns.KEYSETTABLENUM);
                                 });

        }
        #endregion
        
        #region Properties
        
        /// <summary>
        /// Every setting starts at 0 until it is set or loaded.
        /// </summary>
        private long _reqitemtypenum;
        private long _respitemtypenum;
        private long _itemtypegroupnum;
        private long _flags;
        private long _keysettablenum;
        
        /// <summary>
        /// Gets or sets the Request Item Type Number number column.
        /// </summary>
        /// <value>
        /// A long that represents the Request Item Type Number number column.
        /// </value>
        public long reqitemtypenum
        {
            get { return _reqitemtypenum; }
            // Only a value different from the current one is recorded as a change.
            set { base.setFieldIfDifferent(ref _reqitemtypenum, value, "reqitemtypenum"); }
        }
        
        /// <summary>
        /// Gets or sets the Inbound Item Type Number number column.
        /// </summary>
        /// <value>
        /// A long that represents the Inbound Item Type Number number column.
        /// </value>
        public long respitemtypenum
        {
            get { return _respitemtypenum; }
            set { base.setFieldIfDifferent(ref _respitemtypenum, value, "respitemtypenum"); }
        }
        
        /// <summary>
        /// Gets or sets the Inbound Item Type Group Number number column.
        /// </summary>
        /// <value>
        /// A long that represents the Inbound Item Type Group Number number column.
        /// </value>
        public long itemtypegroupnum
        {
            get { return _itemtypegroupnum; }
            set { base.setFieldIfDifferent(ref _itemtypegroupnum, value, "itemtypegroupnum"); }
        }
        
        /// <summary>
        /// Gets or sets the settings flags that are determined at runtime column.
        /// </summary>
        /// <value>
        /// A long that represents the settings flags that are determined at runtime column.
        /// </value>
        public long flags
        {
            get { return _flags; }
            set { base.setFieldIfDifferent(ref _flags, value, "flags"); }
        }
        
        /// <summary>
        /// Gets or sets the key set table number column.
        /// </summary>
        /// <value>
        /// A long that represents the key set table number column.
        /// </value>
        public long keysettablenum
        {
            get { return _keysettablenum; }
            set { base.setFieldIfDifferent(ref _keysettablenum, value, "keysettablenum"); }
        }

        /// <summary>
        /// Gets the physical name of the table that this data object represents.
        /// </summary>
        /// <value>
        /// The name of the table that this data object represents.
        /// </value>
        public static string TableName
        {
            get
            {
                if (_tableName == null)
                {
                    // The name comes from the class name, which matches "acordsettings" in the
                    // table definition.
                    _tableName = typeof(acordsettings).Name;
                }
                return _tableName;
            }
        }
        
        private static string _tableName;
        #endregion
        
        /// <summary>
        /// Sets the maximum MAXNUM primary key for a given data source.
        /// </summary>
        /// <param name="dataSourceName">Name of the data source to create keys against.</param>
        /// <remarks>
        /// Implementations that do not use <see cref="KeyGenerator"/> for key generation are expected to use the 'MAXNUM' table to determine the PK for new records.
        /// Using the passed in <see paramref="dataSourceName"/>, determine the maximum exsting MAXNUM in the database for given this table's primary key and set this object's primary key column(s).
        /// Example: MAXNUM+1 
        /// </remarks>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }
        
        /// <summary>
        /// Returns false, so the standard key path is used. SetMaxnumKey above is empty because
        /// there is no key column to fill.
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            get { return false; }
        }
    }
    
}
