using System;
using System.Collections.Generic;
using Meldanix.Data;

namespace FenteLor
{
    /// <summary>
    /// Class structure for EXPORTGROUP table.
    /// </summary>
    [Serializable()]
    public sealed class exportgroup : DataObject
    {
        #region Constructor

        /// <summary>
        /// Create a new instance of exportgroup.
        /// </summary>
        public exportgroup() : base()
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
            // There is one shared definition for all instances, built once by initTableDef.
            return _tableDef;
        }

        /// <summary>
        /// The definition is static and is rebuilt when the type loads, not carried with a
        /// serialized instance.
        /// </summary>
        [NonSerialized()]
        private static TableDefinition _tableDef = initTableDef();

        #endregion

        #region Fields

        /// <summary>
        /// The primary key. Zero means unassigned, which is the signal SetMaxnumKey checks.
        /// </summary>
        private long _exportgroupnum;
        /// <summary>
        /// This starts at the shared default string, so an unset name is written as that default
        /// rather than null.
        /// </summary>
        private string _exportgroupname = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        /// <summary>
        /// This is stored as an integer column. No date conversion happens in this class.
        /// </summary>
        private long _defaultdate;
        private long _exportgroupflags;

        /// <summary>
        /// exportgroupnum column from the EXPORTGROUP table.
        /// </summary>
        public long exportgroupnum { get { return _exportgroupnum; } set { setFieldIfDifferent(ref _exportgroupnum, value, "exportgroupnum"); } }
        /// <summary>
        /// exportgroupname column from the EXPORTGROUP table.
        /// </summary>
        public string exportgroupname { get { return _exportgroupname; } set { setFieldIfDifferent(ref _exportgroupname, value, "exportgroupname"); } }
        /// <summary>
        /// defaultdate column from the EXPORTGROUP table.
        /// </summary>
        public long defaultdate { get { return _defaultdate; } set { setFieldIfDifferent(ref _defaultdate, value, "defaultdate"); } }
        /// <summary>
        /// exportgroupflags column from the EXPORTGROUP table.
        /// </summary>
        public long exportgroupflags { get { return _exportgroupflags; } set { setFieldIfDifferent(ref _exportgroupflags, value, "exportgroupflags"); } }

        #endregion

        #region Table Name

        /// <summary>
        /// This is filled lazily on first read. Concurrent first reads assign the same value.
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
                    // The value is the class name, which matches "exportgroup" in initTableDef
                    // only while the two names stay identical.
                    _tableName = typeof(exportgroup).Name;
                }
                return _tableName;
            }
        }

        #endregion

        #region Columns

        /// <summary>
        /// Class that holds the Column objects for the EXPORTGROUP table.
        /// </summary>
        public static class Columns
        {
            /// <summary>
            /// exportgroupnum column from the EXPORTGROUP table.
            /// </summary>
            public static readonly IntegerColumn EXPORTGROUPNUM = DatabaseColumn.Create<IntegerColumn>("exportgroupnum", _tableDef);
            /// <summary>
            /// exportgroupname column from the EXPORTGROUP table.
            /// </summary>
            public static readonly CharColumn EXPORTGROUPNAME = DatabaseColumn.Create<CharColumn>("exportgroupname", _tableDef);
            /// <summary>
            /// defaultdate column from the EXPORTGROUP table.
            /// </summary>
            public static readonly IntegerColumn DEFAULTDATE = DatabaseColumn.Create<IntegerColumn>("defaultdate", _tableDef);
            /// <summary>
            /// exportgroupflags column from the EXPORTGROUP table.
            /// </summary>
            public static readonly IntegerColumn EXPORTGROUPFLAGS = DatabaseColumn.Create<IntegerColumn>("exportgroupflags", _tableDef);
            /// <summary>
            /// All columns in the EXPORTGROUP table.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create((IEnumerable<DatabaseColumn>)new DatabaseColumn[] { EXPORTGROUPNUM, EXPORTGROUPNAME, DEFAULTDATE, EXPORTGROUPFLAGS });

        }

        ///<summary>
        /// Access to Columns in the EXPORTGROUP table via the name as a string.
        ///</summary>
        public static class ColumnNames
        {
            /// <summary>
            /// Name of exportgroupnum column from the EXPORTGROUP table.
            /// </summary>
            public const string EXPORTGROUPNUM = "exportgroupnum";
            /// <summary>
            /// Name of exportgroupname column from the EXPORTGROUP table.
            /// </summary>
            public const string EXPORTGROUPNAME = "exportgroupname";
            /// <summary>
            /// Name of defaultdate column from the EXPORTGROUP table.
            /// </summary>
            public const string DEFAULTDATE = "defaultdate";
            /// <summary>
            /// Name of exportgroupflags column from the EXPORTGROUP table.
            /// </summary>
            public const string EXPORTGROUPFLAGS = "exportgroupflags";

        }

        #endregion

        #region Init Columns

        /// <summary>
        /// Provides base mapping implementation for Table Columns.
        /// </summary>
        /// <param name="builder">The builder.</param>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // Fields are mapped by ref and skip the setters. Each column in initTableDef needs a
            // matching line here to be loaded and saved.
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref _exportgroupnum, Columns.EXPORTGROUPNUM);
                objectMapper.MapColumn(ref _exportgroupname, Columns.EXPORTGROUPNAME);
                objectMapper.MapColumn(ref _defaultdate, Columns.DEFAULTDATE);
                objectMapper.MapColumn(ref _exportgroupflags, Columns.EXPORTGROUPFLAGS);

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
            // A nonzero key, whether loaded or set by the caller, is kept, so only new rows get a
            // generated key, and only once.
            if (this.exportgroupnum == 0)
            {
                // The key comes from the ExportGroup legacy sequence of the named data source and
                // needs a live connection to it.
                // This is set through the property so the change is tracked like any other field
                // write.
                this.exportgroupnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.ExportGroup);
            }
        }

        #endregion

        #region UseNonStandardKeyGeneration

        /// <summary>
        /// Indicates whether the class uses the non standard KeyGenerator.GenerateLegacyKey function to create a new key.
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            get { return false; }
        }

        #endregion


        #region InitTableDef

        /// <summary>
        /// This runs once from the static initializer. The Columns class reads the resulting
        /// _tableDef.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            // The array length must match the four definitions below. The index refers to columns
            // by position.
            ColumnDefinition[] columns = new ColumnDefinition[4];

            #region exportgroupnum column def

            columns[0] = new ColumnDefinition("exportgroupnum", DataType.Integer);
            columns[0].Property = "_exportgroupnum";
            // exportgroupnum alone identifies a row, so it is the value SetMaxnumKey generates.
            columns[0].IsPrimary = true;
            columns[0].IsIdentity = false;
            // This is the only nonzero MaxNumKey in this table, marking the generated key column.
            // The value is used as given.
            columns[0].MaxNumKey = 86;

            #endregion

            #region exportgroupname column def

            columns[1] = new ColumnDefinition("exportgroupname", DataType.Char, 60);
            columns[1].Property = "_exportgroupname";
            columns[1].IsPrimary = false;
            columns[1].IsIdentity = false;
            columns[1].MaxNumKey = 0;

            #endregion

            #region defaultdate column def

            columns[2] = new ColumnDefinition("defaultdate", DataType.Integer);
            columns[2].Property = "_defaultdate";
            columns[2].IsPrimary = false;
            columns[2].IsIdentity = false;
            columns[2].MaxNumKey = 0;

            #endregion

            #region exportgroupflags column def

            columns[3] = new ColumnDefinition("exportgroupflags", DataType.Integer);
            columns[3].Property = "_exportgroupflags";
            columns[3].IsPrimary = false;
            columns[3].IsIdentity = false;
            columns[3].MaxNumKey = 0;

            #endregion


            IndexDefinition[] indexes = new IndexDefinition[1];

            #region exportgroup1 index def

            // There is a single index on exportgroupnum alone, the same column as the primary key.
            indexes[0] = new IndexDefinition("exportgroup1", new ColumnDefinition[] { columns[0] }, DbSpace.Index);

            #endregion


            // This ties the "exportgroup" table definition to this type. The table name here and
            // TableName must stay in step.
            return new TableDefinition("exportgroup", columns, indexes, DbSpace.Data, typeof(exportgroup), "dranerel");
        }



        #endregion
    }
}
