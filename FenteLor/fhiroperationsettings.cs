using System;
using Meldanix.Data;

namespace FenteLor
{
    /// <summary>
    /// DataObject class for Meldanix's internal use only.
    /// This class represents a row in the FhirOperationSettings table, within the FenteLor database.
    /// </summary>
    [Serializable()]
    public sealed class fhiroperationsettings : DataObject
    {
        /// <summary>
        /// Internal storage for the fhiropsettingnum property.
        /// The fhiropsettingnum property is mapped to the 
        /// Columns.FHIROPSETTINGNUM column definition in the FhirOperationSettings database table.
        /// </summary>
        private long _fhiropsettingnum = 0L;
        /// <summary>
        /// Internal storage for the fhiroperationnum property.
        /// The fhiroperationnum property is mapped to the 
        /// Columns.FHIROPERATIONNUM column definition in the FhirOperationSettings database table.
        /// </summary>
        private long _fhiroperationnum = 0L;
        /// <summary>
        /// Internal storage for the fhiropsettingname property.
        /// The fhiropsettingname property is mapped to the 
        /// Columns.FHIROPSETTINGNAME column definition in the FhirOperationSettings database table.
        /// </summary>
        private string _fhiropsettingname = Common.Default.ONBASE_DEFAULT_STRING;
        /// <summary>
        /// Internal storage for the fhiropsettingvalue property.
        /// The fhiropsettingvalue property is mapped to the 
        /// Columns.FHIROPSETTINGVALUE column definition in the FhirOperationSettings database table.
        /// </summary>
        private string _fhiropsettingvalue = Common.Default.ONBASE_DEFAULT_STRING;
        /// <summary>
        /// Internal storage for the fhiropsettingtype property.
        /// The fhiropsettingtype property is mapped to the 
        /// Columns.FHIROPSETTINGTYPE column definition in the FhirOperationSettings database table.
        /// </summary>
        private long _fhiropsettingtype = 0L;
        /// <summary>
        /// Internal storage for the flags property.
        /// The flags property is mapped to the 
        /// Columns.FLAGS column definition in the FhirOperationSettings database table.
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
        /// Defines the columns of the FhirOperationSettings database table that exist as properties on the fhiroperationsettings class.
        /// </summary>
        public static class Columns
            {
                /// <summary>
        /// A static reference to a column object that represents the <see cref="fhiroperationsettings.fhiropsettingnum"/> 
        /// field or property and its corresponding FHIROPSETTINGNUM column in the FhirOperationSettings table of the database.
        /// </summary>
        public static readonly IntegerColumn FHIROPSETTINGNUM = DatabaseColumn.Create<IntegerColumn>("fhiropsettingnum", _tableDef);

        /// <summary>
        /// A static reference to a column object that represents the <see cref="fhiroperationsettings.fhiroperationnum"/> 
        /// field or property and its corresponding FHIROPERATIONNUM column in the FhirOperationSettings table of the database.
        /// </summary>
        public static readonly IntegerColumn FHIROPERATIONNUM = DatabaseColumn.Create<IntegerColumn>("fhiroperationnum", _tableDef);

        /// <summary>
        /// A static reference to a column object that represents the <see cref="fhiroperationsettings.fhiropsettingname"/> 
        /// field or property and its corresponding FHIROPSETTINGNAME column in the FhirOperationSettings table of the database.
        /// </summary>
        public static readonly CharColumn FHIROPSETTINGNAME = DatabaseColumn.Create<CharColumn>("fhiropsettingname", _tableDef);

        /// <summary>
        /// A static reference to a column object that represents the <see cref="fhiroperationsettings.fhiropsettingvalue"/> 
        /// field or property and its corresponding FHIROPSETTINGVALUE column in the FhirOperationSettings table of the database.
        /// </summary>
        public static readonly CharColumn FHIROPSETTINGVALUE = DatabaseColumn.Create<CharColumn>("fhiropsettingvalue", _tableDef);

        /// <summary>
        /// A static reference to a column object that represents the <see cref="fhiroperationsettings.fhiropsettingtype"/> 
        /// field or property and its corresponding FHIROPSETTINGTYPE column in the FhirOperationSettings table of the database.
        /// </summary>
        public static readonly IntegerColumn FHIROPSETTINGTYPE = DatabaseColumn.Create<IntegerColumn>("fhiropsettingtype", _tableDef);

        /// <summary>
        /// A static reference to a column object that represents the <see cref="fhiroperationsettings.flags"/> 
        /// field or property and its corresponding FLAGS column in the FhirOperationSettings table of the database.
        /// </summary>
        public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);

                /// <summary>
                /// Lists every column in table order. It must stay in step with initTableDef and
                /// with the map action.
                /// </summary>
                public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {
                    FHIROPSETTINGNUM,
                                        FHIROPERATIONNUM,
                                        FHIROPSETTINGNAME,
                                        FHIROPSETTINGVALUE,
                                        FHIROPSETTINGTYPE,
                                        FLAGS });
            }

        /// <summary>
        /// Defines the name of each column of the FhirOperationSettings database table.
        /// </summary>
        public static class ColumnNames
        {
                        /// <summary>
            /// The name of the FHIROPSETTINGNUM column as it exists in the database.
            /// </summary>
            public const string FHIROPSETTINGNUM = "fhiropsettingnum";
            
                        /// <summary>
            /// The name of the FHIROPERATIONNUM column as it exists in the database.
            /// </summary>
            public const string FHIROPERATIONNUM = "fhiroperationnum";
            
                        /// <summary>
            /// The name of the FHIROPSETTINGNAME column as it exists in the database.
            /// </summary>
            public const string FHIROPSETTINGNAME = "fhiropsettingname";
            
                        /// <summary>
            /// The name of the FHIROPSETTINGVALUE column as it exists in the database.
            /// </summary>
            public const string FHIROPSETTINGVALUE = "fhiropsettingvalue";
            
                        /// <summary>
            /// The name of the FHIROPSETTINGTYPE column as it exists in the database.
            /// </summary>
            public const string FHIROPSETTINGTYPE = "fhiropsettingtype";
            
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
                    // Builds the name lazily from the type name, giving "fhiroperationsettings".
                    _tableName = typeof(fhiroperationsettings).Name;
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
                
                objectMapper.MapColumn(ref _fhiropsettingnum, Columns.FHIROPSETTINGNUM);
                
                objectMapper.MapColumn(ref _fhiroperationnum, Columns.FHIROPERATIONNUM);
                
                objectMapper.MapColumn(ref _fhiropsettingname, Columns.FHIROPSETTINGNAME);
                
                objectMapper.MapColumn(ref _fhiropsettingvalue, Columns.FHIROPSETTINGVALUE);
                
                objectMapper.MapColumn(ref _fhiropsettingtype, Columns.FHIROPSETTINGTYPE);
                
                objectMapper.MapColumn(ref _flags, Columns.FLAGS);
                
            });
        }

        /// <summary>
        /// Gets or sets the fhiropsettingnum property.
        /// The fhiropsettingnum property is mapped to the Columns.FHIROPSETTINGNUM database column.
        /// </summary>
        public long fhiropsettingnum
        {
            get
            {
                return _fhiropsettingnum;
            }
            
            set
            {
                this.setFieldIfDifferent(ref _fhiropsettingnum, value, "fhiropsettingnum");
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
            if (this.fhiropsettingnum == 0)
            {

                // Runs only while the key is 0, so a preset key is kept. The legacy key used here
                // has a name that differs in style from the table name; look it up under that
                // exact name.
                this.fhiropsettingnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.FHIROperationSettingsNum);
                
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
        /// Gets or sets the fhiroperationnum property.
        /// The fhiroperationnum property is mapped to the Columns.FHIROPERATIONNUM database column.
        /// </summary>
        public long fhiroperationnum
        {
            get
            {
                return _fhiroperationnum;
            }
            
            set
            {
                // Groups settings by operation. Several rows may share one operation number,
                // because its index is not unique.
                this.setFieldIfDifferent(ref _fhiroperationnum, value, "fhiroperationnum");
            }
        }

        /// <summary>
        /// Gets or sets the fhiropsettingname property.
        /// The fhiropsettingname property is mapped to the Columns.FHIROPSETTINGNAME database column.
        /// </summary>
        public string fhiropsettingname
        {
            get
            {
                return _fhiropsettingname;
            }
            
            set
            {
                this.setFieldIfDifferent(ref _fhiropsettingname, value, "fhiropsettingname");
            }
        }

        /// <summary>
        /// Gets or sets the fhiropsettingvalue property.
        /// The fhiropsettingvalue property is mapped to the Columns.FHIROPSETTINGVALUE database column.
        /// </summary>
        public string fhiropsettingvalue
        {
            get
            {
                return _fhiropsettingvalue;
            }
            
            set
            {
                this.setFieldIfDifferent(ref _fhiropsettingvalue, value, "fhiropsettingvalue");
            }
        }

        /// <summary>
        /// Gets or sets the fhiropsettingtype property.
        /// The fhiropsettingtype property is mapped to the Columns.FHIROPSETTINGTYPE database column.
        /// </summary>
        public long fhiropsettingtype
        {
            get
            {
                return _fhiropsettingtype;
            }
            
            set
            {
                this.setFieldIfDifferent(ref _fhiropsettingtype, value, "fhiropsettingtype");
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
        /// <returns>The table definition for the fhiroperationsettings table.</returns>
        internal static TableDefinition initTableDef()
        {
            // Columns are declared in the same order as the Columns class, the All list and the
            // map action.
            ColumnDefinition fhiropsettingnumCol = new ColumnDefinition("fhiropsettingnum", DataType.Integer);
            fhiropsettingnumCol.Property = "_fhiropsettingnum";
            fhiropsettingnumCol.IsPrimary = true;
            fhiropsettingnumCol.IsIdentity = false;
            fhiropsettingnumCol.MaxNumKey = 1359;
            ColumnDefinition fhiroperationnumCol = new ColumnDefinition("fhiroperationnum", DataType.Integer);
            fhiroperationnumCol.Property = "_fhiroperationnum";
            fhiroperationnumCol.IsPrimary = false;
            fhiroperationnumCol.IsIdentity = false;
            fhiroperationnumCol.MaxNumKey = 0;
            // The declared width is 64 characters for the setting name.
            ColumnDefinition fhiropsettingnameCol = new ColumnDefinition("fhiropsettingname", DataType.Char, 64);
            fhiropsettingnameCol.Property = "_fhiropsettingname";
            fhiropsettingnameCol.IsPrimary = false;
            fhiropsettingnameCol.IsIdentity = false;
            fhiropsettingnameCol.MaxNumKey = 0;
            // The declared width is 255 characters for the setting value. Values of any type are
            // stored here as text.
            ColumnDefinition fhiropsettingvalueCol = new ColumnDefinition("fhiropsettingvalue", DataType.Char, 255);
            fhiropsettingvalueCol.Property = "_fhiropsettingvalue";
            fhiropsettingvalueCol.IsPrimary = false;
            fhiropsettingvalueCol.IsIdentity = false;
            fhiropsettingvalueCol.MaxNumKey = 0;
            ColumnDefinition fhiropsettingtypeCol = new ColumnDefinition("fhiropsettingtype", DataType.Integer);
            fhiropsettingtypeCol.Property = "_fhiropsettingtype";
            fhiropsettingtypeCol.IsPrimary = false;
            fhiropsettingtypeCol.IsIdentity = false;
            fhiropsettingtypeCol.MaxNumKey = 0;
            ColumnDefinition flagsCol = new ColumnDefinition("flags", DataType.Integer);
            flagsCol.Property = "_flags";
            flagsCol.IsPrimary = false;
            flagsCol.IsIdentity = false;
            flagsCol.MaxNumKey = 0;
                
            // This unique index on the key is the only uniqueness rule, so nothing here stops two
            // rows for one operation from having the same setting name.
            IndexDefinition primaryIndex = new IndexDefinition("fhiroperationsettings1", new ColumnDefinition[] { fhiropsettingnumCol }, DbSpace.Interface);
            primaryIndex.IsUnique = true;

            // This index is not unique and serves lookups of all settings for one operation.
            IndexDefinition fhiroperationnumIndex = new IndexDefinition("fhiroperationsettings2", new ColumnDefinition[] { fhiroperationnumCol }, DbSpace.Interface);

            // The table and both of its indexes are placed in the interface storage area.
            TableDefinition result = new TableDefinition
                ("fhiroperationsettings",
                new ColumnDefinition[] {
                    fhiropsettingnumCol,
                    fhiroperationnumCol,
                    fhiropsettingnameCol,
                    fhiropsettingvalueCol,
                    fhiropsettingtypeCol,
                    flagsCol    
                }, 
                new IndexDefinition[] {
                    primaryIndex,
                    fhiroperationnumIndex 
                }, 
                DbSpace.Interface,
                typeof(fhiroperationsettings),
                "dranerel");
            return result;
        }

        /// <summary>
        /// Initializes a new instance of the 
        /// <see cref="FenteLor.fhiroperationsettings"/> class.
        /// </summary>
        public fhiroperationsettings()
        {
            
        }

        
    }
}
