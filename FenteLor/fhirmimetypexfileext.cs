using System;
using Meldanix.Data;

namespace FenteLor
{
    /// <summary>
    /// DataObject class for Meldanix's internal use only.
    /// This class represents a row in the FhirMimeTypeXFileExt table, within the FenteLor database.
    /// </summary>
    [Serializable()]
    public sealed class fhirmimetypexfileext : DataObject
    {
        /// <summary>
        /// Internal storage for the fhirmimetypenum property.
        /// The fhirmimetypenum property is mapped to the 
        /// Columns.FHIRMIMETYPENUM column definition in the FhirMimeTypeXFileExt database table.
        /// </summary>
        private long _fhirmimetypenum = 0L;
        /// <summary>
        /// Internal storage for the fileextension property.
        /// The fileextension property is mapped to the 
        /// Columns.FILEEXTENSION column definition in the FhirMimeTypeXFileExt database table.
        /// </summary>
        private string _fileextension = Common.Default.ONBASE_DEFAULT_STRING;
        /// <summary>
        /// Internal storage for the flags property.
        /// The flags property is mapped to the 
        /// Columns.FLAGS column definition in the FhirMimeTypeXFileExt database table.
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
        /// Defines the columns of the FhirMimeTypeXFileExt database table that exist as properties on the fhirmimetypexfileext class.
        /// </summary>
        public static class Columns
            {
                /// <summary>
        /// A static reference to a column object that represents the <see cref="fhirmimetypexfileext.fhirmimetypenum"/> 
        /// field or property and its corresponding FHIRMIMETYPENUM column in the FhirMimeTypeXFileExt table of the database.
        /// </summary>
        public static readonly IntegerColumn FHIRMIMETYPENUM = DatabaseColumn.Create<IntegerColumn>("fhirmimetypenum", _tableDef);

        /// <summary>
        /// A static reference to a column object that represents the <see cref="fhirmimetypexfileext.fileextension"/> 
        /// field or property and its corresponding FILEEXTENSION column in the FhirMimeTypeXFileExt table of the database.
        /// </summary>
        public static readonly CharColumn FILEEXTENSION = DatabaseColumn.Create<CharColumn>("fileextension", _tableDef);

        /// <summary>
        /// A static reference to a column object that represents the <see cref="fhirmimetypexfileext.flags"/> 
        /// field or property and its corresponding FLAGS column in the FhirMimeTypeXFileExt table of the database.
        /// </summary>
        public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);

                /// <summary>
                /// Lists every column in table order. It must stay in step with initTableDef and
                /// with the map action.
                /// </summary>
                public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {
                    FHIRMIMETYPENUM,
                                        FILEEXTENSION,
                                        FLAGS });
            }

        /// <summary>
        /// Defines the name of each column of the FhirMimeTypeXFileExt database table.
        /// </summary>
        public static class ColumnNames
        {
                        /// <summary>
            /// The name of the FHIRMIMETYPENUM column as it exists in the database.
            /// </summary>
            public const string FHIRMIMETYPENUM = "fhirmimetypenum";
            
                        /// <summary>
            /// The name of the FILEEXTENSION column as it exists in the database.
            /// </summary>
            public const string FILEEXTENSION = "fileextension";
            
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
                    // Builds the name lazily from the type name, giving "fhirmimetypexfileext".
                    _tableName = typeof(fhirmimetypexfileext).Name;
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
            // One MapColumn line is needed for each column. A missing line leaves that field
            // unloaded and unsaved.
            builder.SetMapAction((IDataObjectMapper objectMapper) =>
            {
                
                objectMapper.MapColumn(ref _fhirmimetypenum, Columns.FHIRMIMETYPENUM);
                
                objectMapper.MapColumn(ref _fileextension, Columns.FILEEXTENSION);
                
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
                // This value points to a media type row; the link is written here and is not
                // generated.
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
            
        }

        /// <summary>
        /// Gets whether or not this object should be created with a standard key,
        /// or uses another key generation scheme.
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            get
            {
                // Returns false. This table has no surrogate key of its own, and SetMaxnumKey is
                // left empty, so the media type number must be set by the caller before saving;
                // otherwise it stays 0.
                return false;
                //Does not have a surrogate (identity) key.
            }
        }

        /// <summary>
        /// Gets or sets the fileextension property.
        /// The fileextension property is mapped to the Columns.FILEEXTENSION database column.
        /// </summary>
        public string fileextension
        {
            get
            {
                return _fileextension;
            }
            
            set
            {
                this.setFieldIfDifferent(ref _fileextension, value, "fileextension");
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
        /// <returns>The table definition for the fhirmimetypexfileext table.</returns>
        internal static TableDefinition initTableDef()
        {
            ColumnDefinition fhirmimetypenumCol = new ColumnDefinition("fhirmimetypenum", DataType.Integer);
            fhirmimetypenumCol.Property = "_fhirmimetypenum";
            // The media type number is marked primary, but the index on it is not unique. One
            // media type can therefore have several extension rows.
            fhirmimetypenumCol.IsPrimary = true;
            fhirmimetypenumCol.IsIdentity = false;
            fhirmimetypenumCol.MaxNumKey = 0;
            // The declared width is 20 characters. An extension needs to fit within it.
            ColumnDefinition fileextensionCol = new ColumnDefinition("fileextension", DataType.Char, 20);
            fileextensionCol.Property = "_fileextension";
            fileextensionCol.IsPrimary = false;
            fileextensionCol.IsIdentity = false;
            fileextensionCol.MaxNumKey = 0;
            ColumnDefinition flagsCol = new ColumnDefinition("flags", DataType.Integer);
            flagsCol.Property = "_flags";
            flagsCol.IsPrimary = false;
            flagsCol.IsIdentity = false;
            flagsCol.MaxNumKey = 0;
                
            // This index is not unique, so the same media type number may repeat with different
            // extensions. Nothing here stops a duplicate extension for one media type.
            IndexDefinition standardIndex = new IndexDefinition("fhirmimetypexfileext1", new ColumnDefinition[] { fhirmimetypenumCol }, DbSpace.Config);

            // The table and its index are placed in the configuration storage area, beside the
            // media type table.
            return new TableDefinition
                ("fhirmimetypexfileext",
                new ColumnDefinition[] {
                    fhirmimetypenumCol,
                    fileextensionCol,
                    flagsCol    
                }, 
                new IndexDefinition[] {
                    standardIndex 
                }, 
                DbSpace.Config,
                typeof(fhirmimetypexfileext),
                "dranerel");
        }

        /// <summary>
        /// Initializes a new instance of the 
        /// <see cref="FenteLor.fhirmimetypexfileext"/> class.
        /// </summary>
        public fhirmimetypexfileext()
        {
            
        }

        
    }
}
