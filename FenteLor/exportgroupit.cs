using System;
using System.Collections.Generic;
using Meldanix.Data;

namespace FenteLor
{
    /// <summary>
    /// Class structure for EXPORTGROUPIT table.
    /// </summary>
    [Serializable()]
    public sealed class exportgroupit : DataObject
    {
        #region Constructor

        /// <summary>
        /// Create a new instance of exportgroupit.
        /// </summary>
        public exportgroupit() : base()
        {
        }

        #endregion

        #region Table Definition

        /// <summary>
        /// Initialized and/or retrieves the table schema definition.
        /// </summary>
        /// <returns>TableDefinition</returns>
        protected internal override TableDefinition GetTableDefinition()
        {
            // The same shared definition is returned for every instance.
            return _tableDef;
        }

        [NonSerialized()]
        private static TableDefinition _tableDef = initTableDef();

        #endregion

        #region Fields

        /// <summary>
        /// This is one half of the composite primary key. Its value is expected to be an existing
        /// export group's number, since no key is generated for this table.
        /// </summary>
        private long _exportgroupnum;
        /// <summary>
        /// This is the other half of the composite key. Together with exportgroupnum, it identifies
        /// one item type within one group.
        /// </summary>
        private long _itemtypenum;

        /// <summary>
        /// exportgroupnum column from the EXPORTGROUPIT table.
        /// </summary>
        public long exportgroupnum { get { return _exportgroupnum; } set { setFieldIfDifferent(ref _exportgroupnum, value, "exportgroupnum"); } }
        /// <summary>
        /// itemtypenum column from the EXPORTGROUPIT table.
        /// </summary>
        public long itemtypenum { get { return _itemtypenum; } set { setFieldIfDifferent(ref _itemtypenum, value, "itemtypenum"); } }

        #endregion

        #region Table Name

        /// <summary>
        /// This is filled on first read from the class name, and it matches "exportgroupit" in
        /// initTableDef.
        /// </summary>
        private static string _tableName = null;

        /// <summary>
        /// Table Name associated with the given object.
        /// </summary>
        public static string TableName
        {
            get
            {
                if (_tableName == null)
                {
                    _tableName = typeof(exportgroupit).Name;
                }
                return _tableName;
            }
        }

        #endregion

        #region Columns

        /// <summary>
        /// Class that holds the Column objects for the EXPORTGROUPIT table.
        /// </summary>
        public static class Columns
        {
            /// <summary>
            /// exportgroupnum column from the EXPORTGROUPIT table.
            /// </summary>
            public static readonly IntegerColumn EXPORTGROUPNUM = DatabaseColumn.Create<IntegerColumn>("exportgroupnum", _tableDef);
            /// <summary>
            /// itemtypenum column from the EXPORTGROUPIT table.
            /// </summary>
            public static readonly IntegerColumn ITEMTYPENUM = DatabaseColumn.Create<IntegerColumn>("itemtypenum", _tableDef);
            /// <summary>
            /// All columns in the EXPORTGROUPIT table.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create((IEnumerable<DatabaseColumn>)new DatabaseColumn[] { EXPORTGROUPNUM, ITEMTYPENUM });

        }

        ///<summary>
        /// Access to Columns in the EXPORTGROUPIT table via the name as a string.
        ///</summary>
        public static class ColumnNames
        {
            /// <summary>
            /// Name of exportgroupnum column from the EXPORTGROUPIT table.
            /// </summary>
            public const string EXPORTGROUPNUM = "exportgroupnum";
            /// <summary>
            /// Name of itemtypenum column from the EXPORTGROUPIT table.
            /// </summary>
            public const string ITEMTYPENUM = "itemtypenum";

        }

        #endregion

        #region Init Columns

        /// <summary>
        /// Provides base mapping implementation for Table Columns.
        /// </summary>
        /// <param name="builder">The builder.</param>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // Both key columns are mapped by ref to their fields. Leaving either out would break
            // loading and saving of the row's identity.
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref _exportgroupnum, Columns.EXPORTGROUPNUM);
                objectMapper.MapColumn(ref _itemtypenum, Columns.ITEMTYPENUM);

            });
        }

        #endregion

        #region Set Max Num Key

        /// <summary>
        /// Generates a new unique ID using OnBase's legacy key generation method.
        /// </summary>
        /// <param name="dataSourceName">DataSource name of the data source configured in the OnBase Configuration Utility.</param>
        /// <remarks>SetMaxnumKey requires a valid connection to an OnBase database.</remarks>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }

        #endregion

        #region UseNonStandardKeyGeneration

        /// <summary>
        /// Indicates whether the class uses the non standard KeyGenerator.GenerateLegacyKey function to create a new key.
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            // No generated key is involved in this table, and this property also reports false.
            get { return false; }
        }

        #endregion


        #region InitTableDef

        /// <summary>
        /// This runs once from the static initializer before Columns reads _tableDef.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            // Two definitions, both part of the primary key. The index below refers to them by
            // position.
            ColumnDefinition[] columns = new ColumnDefinition[2];

            #region exportgroupnum column def

            columns[0] = new ColumnDefinition("exportgroupnum", DataType.Integer);
            columns[0].Property = "_exportgroupnum";
            columns[0].IsPrimary = true;
            columns[0].IsIdentity = false;
            // MaxNumKey is zero on both key columns, so neither is marked for legacy key
            // generation. That matches the empty SetMaxnumKey.
            columns[0].MaxNumKey = 0;

            #endregion

            #region itemtypenum column def

            columns[1] = new ColumnDefinition("itemtypenum", DataType.Integer);
            columns[1].Property = "_itemtypenum";
            // With both columns marked primary, a row is unique by the pair. The same item type
            // may appear in several groups, but only once per group.
            columns[1].IsPrimary = true;
            columns[1].IsIdentity = false;
            columns[1].MaxNumKey = 0;

            #endregion


            IndexDefinition[] indexes = new IndexDefinition[1];

            #region exportgroupit1 index def

            // The index covers both key columns in order, exportgroupnum first, so it also serves
            // lookups by group alone.
            indexes[0] = new IndexDefinition("exportgroupit1", new ColumnDefinition[] { columns[0], columns[1] }, DbSpace.Index);

            #endregion


            // This ties the "exportgroupit" table definition to this type with the same spaces and
            // "dranerel" argument as the other export tables.
            return new TableDefinition("exportgroupit", columns, indexes, DbSpace.Data, typeof(exportgroupit), "dranerel");
        }



        #endregion
    }
}
