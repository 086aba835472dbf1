using System;
using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor
{
    /// <summary>
    ///Instances of certain portlets can be created.
    ///Each record stores an XML file, pointed to by portletinstnum.
    ///The layoutnum field identifies where a portlet exists (null indicates a portlet instance that is not connected to a portal page).
    ///The portlet class identifies which base portlet type it inherits from.
    ///
    /// </summary>
    [Serializable]
    public sealed class portletinstance : DataObject
    {
        /// <summary>
        /// Zero means no key has been assigned yet. SetMaxnumKey relies on this to decide whether
        /// to generate one.
        /// </summary>
        private long _portletinstnum;
        private string _portletinstname = Default.ONBASE_DEFAULT_STRING;
        private long _portletnum;
        /// <summary>
        /// This is a non-nullable long, so a database NULL cannot be held here as null. Callers see
        /// whatever value the mapper writes when the row is read.
        /// </summary>
        private long _layoutnum;
        private string _configxml = Default.ONBASE_DEFAULT_STRING;

        /// <summary>
        /// definition of table for initialization
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// Default constructor
        /// </summary>
        public portletinstance() : base()
        {}

        /// <summary>
        /// Access GetTableDefinition
        /// </summary>
        /// <returns>tableDef</returns>
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        /// <summary>
        /// These typed column handles are bound to this table's definition, so the name strings
        /// must match the ColumnDefinition names in initTableDef exactly.
        /// </summary>
        public static class Columns
        {
            public static readonly IntegerColumn PORTLETINSTNUM = DatabaseColumn.Create<IntegerColumn>("portletinstnum", _tableDef);
            public static readonly CharColumn PORTLETINSTNAME = DatabaseColumn.Create<CharColumn>("portletinstname", _tableDef);
            public static readonly IntegerColumn PORTLETNUM = DatabaseColumn.Create<IntegerColumn>("portletnum", _tableDef);
            public static readonly IntegerColumn LAYOUTNUM = DatabaseColumn.Create<IntegerColumn>("layoutnum", _tableDef);
            public static readonly VarcharColumn CONFIGXML = DatabaseColumn.Create<VarcharColumn>("configxml", _tableDef);
            /// <summary>
            /// Keep All in the same order as the column definitions and the map action, so that a
            /// full-row select lines up with the mapped fields.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {PORTLETINSTNUM, 
                PORTLETINSTNAME, 
                PORTLETNUM, 
                LAYOUTNUM, 
                CONFIGXML});
        }

        /// <summary>
        /// These are plain string constants for code that needs a column name where a typed handle
        /// cannot be used. They must be kept equal to the names in Columns.
        /// </summary>
        public static class ColumnNames
        {
            public const string PORTLETINSTNUM= "portletinstnum";
            public const string PORTLETINSTNAME= "portletinstname";
            public const string PORTLETNUM= "portletnum";
            public const string LAYOUTNUM= "layoutnum";
            public const string CONFIGXML= "configxml";
        }

        /// <summary>
        /// Unique portletinst number.
        /// </summary>
        public long portletinstnum
        {
            get {return this._portletinstnum;}
            set { setFieldIfDifferent(ref _portletinstnum, value, "portletinstnum"); }
        }

        /// <summary>
        /// Allows user to create named instances of a portlet type.
        /// They are free form for now.
        /// </summary>
        public string portletinstname
        {
            get {return this._portletinstname;}
            set { setFieldIfDifferent(ref  _portletinstname, value, "portletinstname"); }
        }

        /// <summary>
        /// Type of portlet (UNTIL: PortalElementManager is updated, this can be null).
        /// </summary>
        public long portletnum
        {
            get {return this._portletnum;}
            set { setFieldIfDifferent(ref _portletnum, value, "portletnum"); }
        }

        /// <summary>
        /// Indicates what page the portlet is on (NULL means multiple pages or no pages).
        /// </summary>
        public long layoutnum
        {
            get {return this._layoutnum;}
            set { setFieldIfDifferent(ref _layoutnum, value, "layoutnum"); }
        }

        /// <summary>
        /// XML configuration for this portlet instance.
        /// </summary>
        public string configxml
        {
            get {return this._configxml;}
            set { setFieldIfDifferent(ref _configxml, value, "configxml"); }
        }

        private static string _tableName;

        /// <summary>
        /// Gets the TableName value for portletinstance.
        /// </summary>
        public static string TableName
        {
            get
            {
                // Two threads may both see null and both assign. That is harmless here because
                // both store the same type name.
                if (_tableName == null)
                {
                    _tableName = typeof(portletinstance).Name;
                }
                return _tableName;
            }
        }

        /// <summary>
        /// Initializes the columns for the <see cref="portletinstance" /> table. 
        /// </summary>
        /// <param name="builder">The builder for creating the columns.</param>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // Each MapColumn call binds a private field by reference, so changes made through the
            // mapper bypass setFieldIfDifferent and its change tracking. Keep one entry per column
            // in initTableDef.
            builder.SetMapAction((objectMapper) => 
                {
                    objectMapper.MapColumn(ref _portletinstnum, Columns.PORTLETINSTNUM); 
                    objectMapper.MapColumn(ref _portletinstname, Columns.PORTLETINSTNAME); 
                    objectMapper.MapColumn(ref _portletnum, Columns.PORTLETNUM); 
                    objectMapper.MapColumn(ref _layoutnum, Columns.LAYOUTNUM); 
                    objectMapper.MapColumn(ref _configxml, Columns.CONFIGXML); 
                });
        }

        /// <summary>
        /// If key of this table is eligible for auto-generation,
        /// set the key field when saving.
        /// </summary>
        /// <param name="dataSourceName">data source name (config file key)</param>
        public override void SetMaxnumKey(string dataSourceName)
        {
          // A key is only generated when none is set, so a caller that assigns portletinstnum
          // before saving keeps that value and no counter number is used up.
          if (this.portletinstnum==0)
          {
            // The key comes from the legacy counter for portlet instances rather than from the
            // database, which matches IsIdentity = false on the key column.
            this.portletinstnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.PortletInstNum);
          }
        }

        /// <summary>
        /// Returning false means no key is read back after an insert, because SetMaxnumKey has
        /// already filled it in beforehand.
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            get
            {
                // STORM managed table - no after-save key retrieval required.
                return false; 
            }            
        }

        internal static TableDefinition initTableDef()
        {
            // Only the primary key column carries a nonzero MaxNumKey. The other columns use 0
            // because they are not generated.
            var columnDefPortletinstnum = new ColumnDefinition("portletinstnum", DataType.INTEGER) { Property = "_portletinstnum", IsPrimary = true, IsIdentity = false, MaxNumKey = 230 };
            var columnDefPortletinstname = new ColumnDefinition("portletinstname", DataType.CHARACTER, 50) { Property = "_portletinstname", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
            var columnDefPortletnum = new ColumnDefinition("portletnum", DataType.INTEGER) { Property = "_portletnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
            var columnDefLayoutnum = new ColumnDefinition("layoutnum", DataType.INTEGER) { Property = "_layoutnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
            // The XML configuration is stored as long text of up to 64000 characters, unlike the
            // fixed-width name column.
            var columnDefConfigxml = new ColumnDefinition("configxml", DataType.LONGVARCHAR, 64000) { Property = "_configxml", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };

            // The first index is unique on the key. The index on the name is not unique, so two
            // instances may share a name, and lookups by name can return several rows.
            IndexDefinition[] indexDefinitionList = {
                new IndexDefinition("portletinstance1", new ColumnDefinition[] {columnDefPortletinstnum}, DbSpace.INDEXES) { IsUnique = true},
                new IndexDefinition("portletinstance2", new ColumnDefinition[] {columnDefPortletinstname}, DbSpace.INDEXES),
            };

            return new TableDefinition("portletinstance",
                new[] {
                    columnDefPortletinstnum,
                    columnDefPortletinstname,
                    columnDefPortletnum,
                    columnDefLayoutnum,
                    columnDefConfigxml,
},
                indexDefinitionList, DbSpace.INDEXES, typeof(portletinstance), "dranerel");
        }
    }
}
