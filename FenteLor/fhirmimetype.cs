using System;
using Meldanix.Data;

namespace FenteLor
{
    /// <summary>
    /// DataObject class for Meldanix's internal use only.
    /// This class represents a row in the FhirMimeType table, within the FenteLor database.
    /// </summary>
    [Serializable()]
    public sealed class fhirmimetype : DataObject
    {
        /// <summary>
        /// Internal storage for the fhirmimetypenum property.
        /// The fhirmimetypenum property is mapped to the 
        /// Columns.FHIRMIMETYPENUM column definition in the FhirMimeType database table.
        /// </summary>
        private long _fhirmimetypenum = 0L;
        /// <summary>
        /// Internal storage for the mimetype property.
        /// The mimetype property is mapped to the 
        /// Columns.MIMETYPE column definition in the FhirMimeType database table
        /// which, according to the database design, has the following description: mime_type, e.g. 'application/json+fhir'
        /// 
        /// </summary>
        private string _mimetype = Common.Default.ONBASE_DEFAULT_STRING;
        /// <summary>
        /// Internal storage for the filetypenum property.
        /// The filetypenum property is mapped to the 
        /// Columns.FILETYPENUM column definition in the FhirMimeType database table.
        /// </summary>
        private long _filetypenum = 0L;
        /// <summary>
        /// Internal storage for the flags property.
        /// The flags property is mapped to the 
        /// Columns.FLAGS column definition in the FhirMimeType database table.
        /// </summary>
        private long _flags = 0L;

        /// <summary>
        /// Stores the name of the table that this class is mapped to.
        /// </summary>
        private static string _tableName;

        /// <summary>
        /// Gets the TableDefinition that defines how to store this DataObject type in the database.
        /// </summary>
        /// <returns>
        /// The TableDefinition for this DataObject type.
        /// </returns>
        protected internal override TableDefinition GetTableDefinition()
        {
            // Returns the shared static definition, so every instance of this type describes the
            // same table.
            return _tableDef;
        }

        /// <summary>
        /// Static reference to the table definition that describes how to store this
        /// DataObject type in the database.
        /// </summary>
        [NonSerialized()]
        private new static TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// Defines the columns of the FhirMimeType database table that exist as properties on the fhirmimetype class.
        /// </summary>
        public static class Columns
            {
                /// <summary>
        /// A static reference to a column object that represents the <see cref="fhirmimetype.fhirmimetypenum"/> 
        /// field or property and its corresponding FHIRMIMETYPENUM column in the FhirMimeType table of the database.
        /// </summary>
        public static readonly IntegerColumn FHIRMIMETYPENUM = DatabaseColumn.Create<IntegerColumn>("fhirmimetypenum", _tableDef);

        /// <summary>
        /// A static reference to a column object that represents the <see cref="fhirmimetype.mimetype"/> 
        /// field or property and its corresponding MIMETYPE column in the FhirMimeType table of the database.
        /// </summary>
        /// <remarks>
        /// Field Description for mimetype column: mime_type, e.g. 'application/json+fhir'
        /// 
        /// </remarks>
        public static readonly CharColumn MIMETYPE = DatabaseColumn.Create<CharColumn>("mimetype", _tableDef);

        /// <summary>
        /// A static reference to a column object that represents the <see cref="fhirmimetype.filetypenum"/> 
        /// field or property and its corresponding FILETYPENUM column in the FhirMimeType table of the database.
        /// </summary>
        public static readonly IntegerColumn FILETYPENUM = DatabaseColumn.Create<IntegerColumn>("filetypenum", _tableDef);

        /// <summary>
        /// A static reference to a column object that represents the <see cref="fhirmimetype.flags"/> 
        /// field or property and its corresponding FLAGS column in the FhirMimeType table of the database.
        /// </summary>
        public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);

                /// <summary>
                /// Lists every column in table order. It must stay in step with initTableDef and
                /// with the map action.
                /// </summary>
                public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {
                    FHIRMIMETYPENUM,
                                        MIMETYPE,
                                        FILETYPENUM,
                                        FLAGS });
            }

        /// <summary>
        /// Defines the name of each column of the FhirMimeType database table.
        /// </summary>
        public static class ColumnNames
        {
                        /// <summary>
            /// The name of the FHIRMIMETYPENUM column as it exists in the database.
            /// </summary>
            public const string FHIRMIMETYPENUM = "fhirmimetypenum";
            
                        /// <summary>
            /// The name of the MIMETYPE column as it exists in the database.
            /// </summary>
            public const string MIMETYPE = "mimetype";
            
                        /// <summary>
            /// The name of the FILETYPENUM column as it exists in the database.
            /// </summary>
            public const string FILETYPENUM = "filetypenum";
            
                        /// <summary>
            /// The name of the FLAGS column as it exists in the database.
            /// </summary>
            public const string FLAGS = "flags";
            
            }

        /// <summary>
        /// Gets the name of the table in the database that this class is mapped to.
        /// In cases where there are multiple DataObjects with the same table name
        /// such as "Document" or "Doc", you will need to specify the prefix or the
        /// entire table name to dtermine the correct table.
        /// </summary>
        public static string TableName
        {
            get
            {
                if (_tableName == null)
                {
                    // Builds the name lazily from the type name, giving "fhirmimetype". Repeated
                    // first calls all assign the same value.
                    _tableName = typeof(fhirmimetype).Name;
                }
                return _tableName;
            }
        }

        /// <summary>
        /// Initializes the fields for this DataObject.
        /// </summary>
        /// <param name="builder">The builder to add field names to.</param>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // One MapColumn line is needed for each column in initTableDef. A missing line leaves
            // that field unloaded and unsaved.
            builder.SetMapAction((IDataObjectMapper objectMapper) =>
            {
                
                objectMapper.MapColumn(ref _fhirmimetypenum, Columns.FHIRMIMETYPENUM);
                
                objectMapper.MapColumn(ref _mimetype, Columns.MIMETYPE);
                
                objectMapper.MapColumn(ref _filetypenum, Columns.FILETYPENUM);
                
                objectMapper.MapColumn(ref _flags, Columns.FLAGS);
                
            });
        }

        /// <summary>
        /// Gets or sets the fhirmimetypenum property.
        /// The fhirmimetypenum property is mapped to the Columns.FHIRMIMETYPENUM database column.
        /// </summary>
        public long fhirmimetypenum
        {
            get
            {
                return _fhirmimetypenum;
            }
            
            set
            {
                this.setFieldIfDifferent(ref _fhirmimetypenum, value, "fhirmimetypenum");
            }
        }
        /// <summary>
        /// Sets the max integer key for the object's primary key column.
        /// </summary>
        /// <remarks>
        /// This method is called internally in the ApplyChanges(string dataSourceName)
        /// and ApplyChanges(string, bool).
        /// </remarks>
        /// <param name="dataSourceName">
        ///   <para>The name of the DataSource from which to retrieve the next key</para>
        /// </param>
        public override void SetMaxnumKey(string dataSourceName)
        {
            //If the object's identity is not set,
            //then create a new identity for the object.
            if (this.fhirmimetypenum == 0)
            {

                // Runs only while the key is 0, so a key set earlier is preserved. Otherwise it
                // takes the next key for this table from the named data source.
                this.fhirmimetypenum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.FhirMimeTypeNum);
                
            }
        }

        /// <summary>
        /// Gets whether or not this object should be created with a standard key,
        /// or uses another key generation scheme.
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            get
            {
                // Returns false, so keys for this table come from SetMaxnumKey.
                return false;
                
            }
        }

        /// <summary>
        /// Gets or sets the mimetype property.
        /// The mimetype property is mapped to the Columns.MIMETYPE database column whose description is as follows: mime_type, e.g. 'application/json+fhir'
        /// 
        /// </summary>
        public string mimetype
        {
            get
            {
                return _mimetype;
            }
            
            set
            {
                this.setFieldIfDifferent(ref _mimetype, value, "mimetype");
            }
        }

        /// <summary>
        /// Gets or sets the filetypenum property.
        /// The filetypenum property is mapped to the Columns.FILETYPENUM database column.
        /// </summary>
        public long filetypenum
        {
            get
            {
                return _filetypenum;
            }
            
            set
            {
                this.setFieldIfDifferent(ref _filetypenum, value, "filetypenum");
            }
        }

        /// <summary>
        /// Gets or sets the flags property.
        /// The flags property is mapped to the Columns.FLAGS database column.
        /// </summary>
        public long flags
        {
            get
            {
                return _flags;
            }
            
            set
            {
                this.setFieldIfDifferent(ref _flags, value, "flags");
            }
        }

 
        /// <summary>
        /// Defines how to store this object type in the database.
        /// </summary>
        /// <returns>The table definition for the fhirmimetype table.</returns>
        internal static TableDefinition initTableDef()
        {
            // Columns are declared in the same order as the Columns class, the All list and the
            // map action.
            ColumnDefinition fhirmimetypenumCol = new ColumnDefinition("fhirmimetypenum", DataType.Integer);
            fhirmimetypenumCol.Property = "_fhirmimetypenum";
            fhirmimetypenumCol.IsPrimary = true;
            // The key is primary but not an identity column; its value is assigned in SetMaxnumKey
            // before the row is saved.
            fhirmimetypenumCol.IsIdentity = false;
            fhirmimetypenumCol.MaxNumKey = 1343;
            // The declared width is 100 characters. A media type string needs to fit within it.
            ColumnDefinition mimetypeCol = new ColumnDefinition("mimetype", DataType.Char, 100);
            mimetypeCol.Property = "_mimetype";
            mimetypeCol.IsPrimary = false;
            mimetypeCol.IsIdentity = false;
            mimetypeCol.MaxNumKey = 0;
            ColumnDefinition filetypenumCol = new ColumnDefinition("filetypenum", DataType.Integer);
            filetypenumCol.Property = "_filetypenum";
            filetypenumCol.IsPrimary = false;
            filetypenumCol.IsIdentity = false;
            filetypenumCol.MaxNumKey = 0;
            ColumnDefinition flagsCol = new ColumnDefinition("flags", DataType.Integer);
            flagsCol.Property = "_flags";
            flagsCol.IsPrimary = false;
            flagsCol.IsIdentity = false;
            flagsCol.MaxNumKey = 0;
                
            // This unique index on the key is the table's only index, so lookups by media type
            // text or by file type number have no index to use.
            IndexDefinition primaryIndex = new IndexDefinition("fhirmimetype1", new ColumnDefinition[] { fhirmimetypenumCol }, DbSpace.Config);
            primaryIndex.IsUnique = true;

            // The table and its index are placed in the configuration storage area.
            TableDefinition result = new TableDefinition
                ("fhirmimetype",
                new ColumnDefinition[] {
                    fhirmimetypenumCol,
                    mimetypeCol,
                    filetypenumCol,
                    flagsCol    
                }, 
                new IndexDefinition[] {
                    primaryIndex 
                }, 
                DbSpace.Config,
                typeof(fhirmimetype),
                "dranerel");
            return result;
        }

        /// <summary>
        /// Initializes a new instance of the 
        /// <see cref="FenteLor.fhirmimetype"/> class.
        /// </summary>
        public fhirmimetype()
        {
            
        }

        
    }
}
