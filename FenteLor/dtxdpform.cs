namespace FenteLor
{
    using System;
    using Meldanix.Data;

    /// <summary>
    /// A generated class to represent the dtxdpform table.
    /// </summary>
    /// <remarks>
    /// Please do not make changes to this file, as they will be lost if it is ever regenerated.
    /// </remarks>
    [Serializable]
    public sealed partial class dtxdpform : DataObject
    {
        #region Column definitions

        /// <summary>
        /// Definitions of the columns within dtxdpform table.
        /// </summary>
        public static class Columns
        {
            /// <summary>
            /// Provide access to <see cref="Meldanix.Data.DatabaseColumn"/> instance representing corresponding column for attribute <see cref="itemtypenum" />.
            /// </summary>
            /// <remarks>
            /// This will specify the database name for the corresponding column as well as indicating value boundaries. In addition, you may use this as the starting
            /// point for building useful query objects instead of manually creating them.
            /// </remarks>
            public static readonly IntegerColumn ITEMTYPENUM = DatabaseColumn.Create<IntegerColumn>("itemtypenum", _tableDef);
            /// <summary>
            /// Provide access to <see cref="Meldanix.Data.DatabaseColumn"/> instance representing corresponding column for attribute <see cref="itrevnum" />.
            /// </summary>
            /// <remarks>
            /// This will specify the database name for the corresponding column as well as indicating value boundaries. In addition, you may use this as the starting
            /// point for building useful query objects instead of manually creating them.
            /// </remarks>
            public static readonly IntegerColumn ITREVNUM = DatabaseColumn.Create<IntegerColumn>("itrevnum", _tableDef);
            /// <summary>
            /// Provide access to <see cref="Meldanix.Data.DatabaseColumn"/> instance representing corresponding column for attribute <see cref="institution" />.
            /// </summary>
            /// <remarks>
            /// This will specify the database name for the corresponding column as well as indicating value boundaries. In addition, you may use this as the starting
            /// point for building useful query objects instead of manually creating them.
            /// </remarks>
            public static readonly IntegerColumn INSTITUTION = DatabaseColumn.Create<IntegerColumn>("institution", _tableDef);
            /// <summary>
            /// Provide access to <see cref="Meldanix.Data.DatabaseColumn"/> instance representing corresponding column for attribute <see cref="formitemnum" />.
            /// </summary>
            /// <remarks>
            /// This will specify the database name for the corresponding column as well as indicating value boundaries. In addition, you may use this as the starting
            /// point for building useful query objects instead of manually creating them.
            /// </remarks>
            public static readonly IntegerColumn FORMITEMNUM = DatabaseColumn.Create<IntegerColumn>("formitemnum", _tableDef);
            /// <summary>
            /// Provide access to <see cref="Meldanix.Data.DatabaseColumn"/> instance representing corresponding column for attribute <see cref="xmlformatnum" />.
            /// </summary>
            /// <remarks>
            /// This will specify the database name for the corresponding column as well as indicating value boundaries. In addition, you may use this as the starting
            /// point for building useful query objects instead of manually creating them.
            /// </remarks>
            public static readonly IntegerColumn XMLFORMATNUM = DatabaseColumn.Create<IntegerColumn>("xmlformatnum", _tableDef);
            /// <summary>
            /// Provide access to <see cref="Meldanix.Data.DatabaseColumn"/> instance representing corresponding column for attribute <see cref="flags" />.
            /// </summary>
            /// <remarks>
            /// This will specify the database name for the corresponding column as well as indicating value boundaries. In addition, you may use this as the starting
            /// point for building useful query objects instead of manually creating them.
            /// </remarks>
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
            /// <summary>
            /// Provide access to collection as a whole ready to be passed on to query objects looking to select all full columns within the corresponding table.
            /// </summary>
            /// <remarks>
            /// An array may also be passed into queries and this property stands as a guaranteed way to get all columns for the table using auto generated code.
            /// </remarks>
            public static readonly AllColumns All = DatabaseColumn.Create(
                ITEMTYPENUM,
                ITREVNUM,
                INSTITUTION,
                FORMITEMNUM,
                XMLFORMATNUM,
                FLAGS
                );
        }

        #endregion

        #region Column name string definitions

        /// <summary>
        /// All of the column names associated with fields in dtxdpform, for documentation.
        /// </summary>
        public static class ColumnNames
        {
            /// <summary>
            /// These names are passed to setFieldIfDifferent and used in initTableDef, so each must
            /// stay equal to the string given to DatabaseColumn.Create for the same column in
            /// Columns.
            /// </summary>
            public const string ITEMTYPENUM = "itemtypenum";
            public const string ITREVNUM = "itrevnum";
            public const string INSTITUTION = "institution";
            public const string FORMITEMNUM = "formitemnum";
            public const string XMLFORMATNUM = "xmlformatnum";
            public const string FLAGS = "flags";
        }

        #endregion

        /// <summary>
        /// Abstract method implementation to provide a reference to the corresponding table definition static instance.
        /// </summary>
        /// <returns>A <see cref="TableDefinition"/> to describe the physical layout and access for the corresponding table.</returns>
        protected internal override TableDefinition GetTableDefinition()
        {
            // Every instance returns the same static definition, so changes made to it are seen by
            // all dtxdpform objects.
            return dtxdpform._tableDef;
        }

        #region Member variables

        /// <summary>
        /// Holds value for property <see cref="itemtypenum"  />
        /// </summary>
        private long _itemtypenum;
        /// <summary>
        /// Holds value for property <see cref="itrevnum"  />
        /// </summary>
        private long _itrevnum;
        /// <summary>
        /// Holds value for property <see cref="institution"  />
        /// </summary>
        private long _institution;
        /// <summary>
        /// Holds value for property <see cref="formitemnum"  />
        /// </summary>
        private long _formitemnum;
        /// <summary>
        /// Holds value for property <see cref="xmlformatnum"  />
        /// </summary>
        private long _xmlformatnum;
        /// <summary>
        /// Holds value for property <see cref="flags"  />
        /// </summary>
        private long _flags;

        #endregion

        #region Public properties

        /// <summary>
        /// Gets or sets the value of this DataObject's columns in the database.
        /// </summary>
        public long itemtypenum
        {
            get
            {
                return _itemtypenum;
            }
            
			set
            {
                // The column name travels with the change so the base class can tell which column
                // differs. Use the ColumnNames constant, not a literal, so a rename cannot leave
                // the two out of step.
                setFieldIfDifferent(ref _itemtypenum, value, ColumnNames.ITEMTYPENUM);
            }
        }

        /// <summary>
        /// Gets or sets the value of this DataObject's columns in the database.
        /// </summary>
        public long itrevnum
        {
            get
            {
                return _itrevnum;
            }
            
			set
            {
                setFieldIfDifferent(ref _itrevnum, value, ColumnNames.ITREVNUM);
            }
        }

        /// <summary>
        /// Gets or sets the value of this DataObject's columns in the database.
        /// </summary>
        public long institution
        {
            get
            {
                return _institution;
            }
            
			set
            {
                setFieldIfDifferent(ref _institution, value, ColumnNames.INSTITUTION);
            }
        }

        /// <summary>
        /// Gets or sets the value of this DataObject's columns in the database.
        /// </summary>
        public long formitemnum
        {
            get
            {
                return _formitemnum;
            }
            
			set
            {
                setFieldIfDifferent(ref _formitemnum, value, ColumnNames.FORMITEMNUM);
            }
        }

        /// <summary>
        /// Gets or sets the value of this DataObject's columns in the database.
        /// </summary>
        public long xmlformatnum
        {
            get
            {
                return _xmlformatnum;
            }
            
			set
            {
                setFieldIfDifferent(ref _xmlformatnum, value, ColumnNames.XMLFORMATNUM);
            }
        }

        /// <summary>
        /// Gets or sets the value of this DataObject's columns in the database.
        /// </summary>
        public long flags
        {
            get
            {
                return _flags;
            }
            
			set
            {
                setFieldIfDifferent(ref _flags, value, ColumnNames.FLAGS);
            }
        }


        #endregion


        #region table definition

        /// <summary>
        /// Provides the name of the table this data object is based on.
        /// </summary>
        public static string TableName
        {
            get
            {
                // The lazy value is the class name, which happens to match the tableName given to
                // TableDefinition below. Renaming the class would change this result while the
                // definition kept the old name.
                if (_tableName == null)
                {
                    _tableName = typeof(dtxdpform).Name;
                }

                return _tableName;
            }
        }

        /// <summary>
        /// Backing field for <see cref="TableName" />.
        /// </summary>
        private static string _tableName;
        /// <summary>
        /// Table definition field for table dtxdpform.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        #endregion

        /// <summary>
        /// Initialized the columns associated with this data object so they can be mapped to the local fields appropriately.
        /// </summary>
        /// <remarks>
        /// The database column builder provides a mechanism for adding multiple columns to be mapped onto object properties.
        /// For each column, you provide a reference to the variable for storage, the database column you want it mapped to,
        /// and an ending Func will be returned that you can provide additional input sanitation. If you do not wish to add
        /// additional sanitation, you may choose to not set this value. Otherwise, in some derived implementation, a simple...
        /// return val > 0; will stand as a guarantee that the value coming into the database cannot be out of bounds.
        /// </remarks>
        /// <param name="builder">A <see cref="Meldanix.Data.DatabaseColumnBuilder"/> instance to provide the means for adding appropriate column to properly mapped paths.</param>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // Each field is bound to its column by reference. Adding a column means adding a line
            // here as well as a field, a property, a Columns entry and a ColumnDefinition, or the
            // new value is never mapped.
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref _itemtypenum, Columns.ITEMTYPENUM);
                objectMapper.MapColumn(ref _itrevnum, Columns.ITREVNUM);
                objectMapper.MapColumn(ref _institution, Columns.INSTITUTION);
                objectMapper.MapColumn(ref _formitemnum, Columns.FORMITEMNUM);
                objectMapper.MapColumn(ref _xmlformatnum, Columns.XMLFORMATNUM);
                objectMapper.MapColumn(ref _flags, Columns.FLAGS);
            });
        }

        /// <summary>
        /// Allows control over the way maxnum keys are retrieved. The override may choose to ignore this
        /// processing and manually fill the desired keys.
        /// </summary>
        /// <param name="dataSourceName"></param>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }

        /// <summary>
        /// Indicates whether or not this table should use non-standard key generation. If this method is overridden to return
        /// true, then an implementation for <see cref="SetMaxnumKey"/> must be supplied.
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Method is expected to provide the full definition for the corresponding table.
        /// </summary>
        /// <remarks>
        /// This method is only intended to be used within the partial class.
        /// </remarks>
        /// <returns>Corresponding <see cref="TableDefinition"/> object describing entire table layout such that it may be consumed by database structure, query and <see cref="IDataHelper"/> classes.</returns>
        internal static TableDefinition initTableDef()
        {
            // This runs from the static initializer of _tableDef. It may use the ColumnNames
            // constants, which are compile-time values, but not Columns, whose fields themselves
            // read _tableDef. Touching Columns here could hand them a definition that is still
            // null.
            ColumnDefinition[] columns = new ColumnDefinition[] {
                new ColumnDefinition(
                    columnName: ColumnNames.ITEMTYPENUM,
                    dataType: DataType.Int)
                {
                    // This must spell the private backing field exactly, including the underscore.
                    // It is kept as a string, so renaming the field does not update it.
                    Property = "_itemtypenum",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition(
                    columnName: ColumnNames.ITREVNUM,
                    dataType: DataType.Int)
                {
                    Property = "_itrevnum",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition(
                    columnName: ColumnNames.INSTITUTION,
                    dataType: DataType.Int)
                {
                    Property = "_institution",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition(
                    columnName: ColumnNames.FORMITEMNUM,
                    dataType: DataType.Int)
                {
                    Property = "_formitemnum",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition(
                    columnName: ColumnNames.XMLFORMATNUM,
                    dataType: DataType.Int)
                {
                    Property = "_xmlformatnum",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition(
                    columnName: ColumnNames.FLAGS,
                    dataType: DataType.Int)
                {
                    Property = "_flags",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                }
            }, columns0 = columns;

            // The only declared index covers columns0[0], which is itemtypenum. No column in this
            // table is marked primary, so this index is the only key structure declared.
            IndexDefinition[] indexes = new IndexDefinition[] {
                new IndexDefinition(
                    indexName : "dtxdpform1",
                    columns: new ColumnDefinition[] { columns0[0] },
                    dbspace : DbSpace.Data
                )
            };

            // The table name and the "dranerel" owner are fixed here. TableName derives its value from
            // the class name instead.
            return new TableDefinition(
                tableName: "dtxdpform",
                columns: columns,
                indexes: indexes,
                dbspace: DbSpace.Data,
                dataObjectType:typeof(dtxdpform),
                schemaName: "dranerel");
        }
    }
}
