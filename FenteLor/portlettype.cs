using System;
using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor
{
    /// <summary>
    ///Resource for defining the types of portlets that can exist.
    ///Each record stores the URL to use as well as references to a configuration file (if it exists).
    ///Portlets set not have a portlet type at this time - the column is currently (10/30/07) nullable.  This
    ///column will likely go to non-nullable in the future.
    ///
    /// </summary>
    [Serializable]
    public sealed class portlettype : DataObject
    {
        /// <summary>
        /// Zero marks a type whose key has not been assigned yet. SetMaxnumKey checks for this
        /// before generating a key.
        /// </summary>
        private long _portletnum;
        private string _portletname = Default.ONBASE_DEFAULT_STRING;
        private string _portletuuid = Default.ONBASE_DEFAULT_STRING;
        private string _portleturl = Default.ONBASE_DEFAULT_STRING;
        private string _configurl = Default.ONBASE_DEFAULT_STRING;
        private long _flags;
        private long _basetype;

        /// <summary>
        /// definition of table for initialization
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// Default constructor
        /// </summary>
        public portlettype() : base()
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
        /// The names passed here must match the ColumnDefinition names in initTableDef, or the
        /// handle will not resolve against this table.
        /// </summary>
        public static class Columns
        {
            public static readonly IntegerColumn PORTLETNUM = DatabaseColumn.Create<IntegerColumn>("portletnum", _tableDef);
            public static readonly CharColumn PORTLETNAME = DatabaseColumn.Create<CharColumn>("portletname", _tableDef);
            public static readonly CharColumn PORTLETUUID = DatabaseColumn.Create<CharColumn>("portletuuid", _tableDef);
            public static readonly CharColumn PORTLETURL = DatabaseColumn.Create<CharColumn>("portleturl", _tableDef);
            public static readonly CharColumn CONFIGURL = DatabaseColumn.Create<CharColumn>("configurl", _tableDef);
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
            public static readonly IntegerColumn BASETYPE = DatabaseColumn.Create<IntegerColumn>("basetype", _tableDef);
            /// <summary>
            /// Keep All in the same order as the column definitions and the map action, so that
            /// full-row reads map field by field.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {PORTLETNUM, 
                PORTLETNAME, 
                PORTLETUUID, 
                PORTLETURL, 
                CONFIGURL, 
                FLAGS, 
                BASETYPE});
        }

        /// <summary>
        /// These string constants mirror Columns and must be kept in step with them when a column
        /// is renamed.
        /// </summary>
        public static class ColumnNames
        {
            public const string PORTLETNUM= "portletnum";
            public const string PORTLETNAME= "portletname";
            public const string PORTLETUUID= "portletuuid";
            public const string PORTLETURL= "portleturl";
            public const string CONFIGURL= "configurl";
            public const string FLAGS= "flags";
            public const string BASETYPE= "basetype";
        }

        /// <summary>
        /// Unique type number.
        /// </summary>
        public long portletnum
        {
            get {return this._portletnum;}
            set { setFieldIfDifferent(ref _portletnum, value, "portletnum"); }
        }

        /// <summary>
        /// Name of this portlet type - free-form for now.
        /// </summary>
        public string portletname
        {
            get {return this._portletname;}
            set { setFieldIfDifferent(ref  _portletname, value, "portletname"); }
        }

        /// <summary>
        /// UUID for this portlet type - for future expansion and identification.
        /// </summary>
        public string portletuuid
        {
            get {return this._portletuuid;}
            set { setFieldIfDifferent(ref  _portletuuid, value, "portletuuid"); }
        }

        /// <summary>
        /// URL with which to reference the implementation for this type of portlet.
        /// </summary>
        public string portleturl
        {
            get {return this._portleturl;}
            set { setFieldIfDifferent(ref  _portleturl, value, "portleturl"); }
        }

        /// <summary>
        /// URL to use in configuration mode.
        /// </summary>
        public string configurl
        {
            get {return this._configurl;}
            set { setFieldIfDifferent(ref  _configurl, value, "configurl"); }
        }

        /// <summary>
        /// Any special flags that will be used to describe how this portlet should be integrated and used.
        /// </summary>
        public long flags
        {
            get {return this._flags;}
            set { setFieldIfDifferent(ref _flags, value, "flags"); }
        }

        /// <summary>
        /// Portlet that this one is based off of to pick up basic functionality.
        /// </summary>
        public long basetype
        {
            get {return this._basetype;}
            set { setFieldIfDifferent(ref _basetype, value, "basetype"); }
        }

        private static string _tableName;

        /// <summary>
        /// Gets the TableName value for portlettype.
        /// </summary>
        public static string TableName
        {
            get
            {
                // A race here only means the same type name is computed twice, so no locking is
                // used.
                if (_tableName == null)
                {
                    _tableName = typeof(portlettype).Name;
                }
                return _tableName;
            }
        }

        /// <summary>
        /// Initializes the columns for the <see cref="portlettype" /> table. 
        /// </summary>
        /// <param name="builder">The builder for creating the columns.</param>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // The fields are bound by reference and written directly, without going through the
            // property setters. Add any new column both here and in initTableDef.
            builder.SetMapAction((objectMapper) => 
                {
                    objectMapper.MapColumn(ref _portletnum, Columns.PORTLETNUM); 
                    objectMapper.MapColumn(ref _portletname, Columns.PORTLETNAME); 
                    objectMapper.MapColumn(ref _portletuuid, Columns.PORTLETUUID); 
                    objectMapper.MapColumn(ref _portleturl, Columns.PORTLETURL); 
                    objectMapper.MapColumn(ref _configurl, Columns.CONFIGURL); 
                    objectMapper.MapColumn(ref _flags, Columns.FLAGS); 
                    objectMapper.MapColumn(ref _basetype, Columns.BASETYPE); 
                });
        }

        /// <summary>
        /// If key of this table is eligible for auto-generation,
        /// set the key field when saving.
        /// </summary>
        /// <param name="dataSourceName">data source name (config file key)</param>
        public override void SetMaxnumKey(string dataSourceName)
        {
          // An explicitly set portletnum is kept. Only a zero value triggers generation from the
          // portlet type counter.
          if (this.portletnum==0)
          {
            // This uses a different legacy counter than portletinstance, so type numbers and
            // instance numbers are allocated independently.
            this.portletnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.PortletNum);
          }
        }

        /// <summary>
        /// Returning false means the key is already known before the insert, so nothing is fetched
        /// back afterwards.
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
            // The key is not a database identity column. Its value comes from the legacy key
            // counter used in SetMaxnumKey.
            var columnDefPortletnum = new ColumnDefinition("portletnum", DataType.INTEGER) { Property = "_portletnum", IsPrimary = true, IsIdentity = false, MaxNumKey = 229 };
            // The name column is 100 characters wide, which is wider than the 50 allowed for
            // instance names.
            var columnDefPortletname = new ColumnDefinition("portletname", DataType.CHARACTER, 100) { Property = "_portletname", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
            var columnDefPortletuuid = new ColumnDefinition("portletuuid", DataType.CHARACTER, 40) { Property = "_portletuuid", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
            // Both URL columns are fixed at 255 characters. Longer values will not fit the column
            // as defined.
            var columnDefPortleturl = new ColumnDefinition("portleturl", DataType.CHARACTER, 255) { Property = "_portleturl", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
            var columnDefConfigurl = new ColumnDefinition("configurl", DataType.CHARACTER, 255) { Property = "_configurl", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
            var columnDefFlags = new ColumnDefinition("flags", DataType.INTEGER) { Property = "_flags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
            var columnDefBasetype = new ColumnDefinition("basetype", DataType.INTEGER) { Property = "_basetype", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };

            // Only the key is indexed, so queries by name, UUID or URL have no supporting index
            // here.
            IndexDefinition[] indexDefinitionList = {
                new IndexDefinition("portlettype1", new ColumnDefinition[] {columnDefPortletnum}, DbSpace.INDEXES) { IsUnique = true},
            };

            return new TableDefinition("portlettype",
                new[] {
                    columnDefPortletnum,
                    columnDefPortletname,
                    columnDefPortletuuid,
                    columnDefPortleturl,
                    columnDefConfigurl,
                    columnDefFlags,
                    columnDefBasetype,
},
                indexDefinitionList, DbSpace.INDEXES, typeof(portlettype), "dranerel");
        }
    }
}
