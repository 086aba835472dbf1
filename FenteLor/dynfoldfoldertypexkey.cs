namespace FenteLor
{
    using System;
    using Meldanix.Data;

    /// <summary>
    /// A generated class to represent the dynfoldfoldertypexkey table.
    /// </summary>
    /// <remarks>
    /// Please do not make changes to this file, as they will be lost if it is ever regenerated.
    /// </remarks>
    [Serializable]
    public sealed partial class dynfoldfoldertypexkey : DataObject
    {
        #region Column definitions

        /// <summary>
        /// Definitions of the columns within dynfoldfoldertypexkey table.
        /// </summary>
        public static class Columns
        {
            /// <summary>
            /// Provide access to <see cref="Meldanix.Data.DatabaseColumn"/> instance representing corresponding column for attribute <see cref="foldertypenum" />.
            /// </summary>
            /// <remarks>
            /// This will specify the database name for the corresponding column as well as indicating value boundaries. In addition, you may use this as the starting
            /// point for building useful query objects instead of manually creating them.
            /// </remarks>
            public static readonly IntegerColumn FOLDERTYPENUM = DatabaseColumn.Create<IntegerColumn>("foldertypenum", _tableDef);
            /// <summary>
            /// Provide access to <see cref="Meldanix.Data.DatabaseColumn"/> instance representing corresponding column for attribute <see cref="dynfoldertypenum" />.
            /// </summary>
            /// <remarks>
            /// This will specify the database name for the corresponding column as well as indicating value boundaries. In addition, you may use this as the starting
            /// point for building useful query objects instead of manually creating them.
            /// </remarks>
            public static readonly IntegerColumn DYNFOLDERTYPENUM = DatabaseColumn.Create<IntegerColumn>("dynfoldertypenum", _tableDef);
            /// <summary>
            /// Provide access to <see cref="Meldanix.Data.DatabaseColumn"/> instance representing corresponding column for attribute <see cref="keytypenum" />.
            /// </summary>
            /// <remarks>
            /// This will specify the database name for the corresponding column as well as indicating value boundaries. In addition, you may use this as the starting
            /// point for building useful query objects instead of manually creating them.
            /// </remarks>
            public static readonly IntegerColumn KEYTYPENUM = DatabaseColumn.Create<IntegerColumn>("keytypenum", _tableDef);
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
                FOLDERTYPENUM,
                DYNFOLDERTYPENUM,
                KEYTYPENUM,
                FLAGS
                );
        }

        #endregion

        #region Column name string definitions

        /// <summary>
        /// All of the column names associated with fields in dynfoldfoldertypexkey, for documentation.
        /// </summary>
        public static class ColumnNames
        {
            /// <summary>
            /// These strings link the setters, Columns and initTableDef. Change all of them
            /// together.
            /// </summary>
            public const string FOLDERTYPENUM = "foldertypenum";
            public const string DYNFOLDERTYPENUM = "dynfoldertypenum";
            public const string KEYTYPENUM = "keytypenum";
            public const string FLAGS = "flags";
        }

        #endregion

        /// <summary>
        /// Abstract method implementation to provide a reference to the corresponding table definition static instance.
        /// </summary>
        /// <returns>A <see cref="TableDefinition"/> to describe the physical layout and access for the corresponding table.</returns>
        protected internal override TableDefinition GetTableDefinition()
        {
            // All dynfoldfoldertypexkey instances share this one static definition.
            return dynfoldfoldertypexkey._tableDef;
        }

        #region Member variables

        /// <summary>
        /// Holds value for property <see cref="foldertypenum"  />
        /// </summary>
        private long _foldertypenum;
        /// <summary>
        /// Holds value for property <see cref="dynfoldertypenum"  />
        /// </summary>
        private long _dynfoldertypenum;
        /// <summary>
        /// Holds value for property <see cref="keytypenum"  />
        /// </summary>
        private long _keytypenum;
        /// <summary>
        /// Holds value for property <see cref="flags"  />
        /// </summary>
        private long _flags;

        #endregion

        #region Public properties

        /// <summary>
        /// Gets or sets the value of this DataObject's columns in the database.
        /// </summary>
        public long foldertypenum
        {
            get
            {
                return _foldertypenum;
            }
            
			set
            {
                // The setter names its column through the constant so the base class can record
                // which column changed.
                setFieldIfDifferent(ref _foldertypenum, value, ColumnNames.FOLDERTYPENUM);
            }
        }

        /// <summary>
        /// Gets or sets the value of this DataObject's columns in the database.
        /// </summary>
        public long dynfoldertypenum
        {
            get
            {
                return _dynfoldertypenum;
            }
            
			set
            {
                setFieldIfDifferent(ref _dynfoldertypenum, value, ColumnNames.DYNFOLDERTYPENUM);
            }
        }

        /// <summary>
        /// Gets or sets the value of this DataObject's columns in the database.
        /// </summary>
        public long keytypenum
        {
            get
            {
                return _keytypenum;
            }
            
			set
            {
                setFieldIfDifferent(ref _keytypenum, value, ColumnNames.KEYTYPENUM);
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
                if (_tableName == null)
                {
                    // The result follows the class name, which matches the "dynfoldfoldertypexkey"
                    // literal in initTableDef.
                    _tableName = typeof(dynfoldfoldertypexkey).Name;
                }

                return _tableName;
            }
        }

        /// <summary>
        /// Backing field for <see cref="TableName" />.
        /// </summary>
        private static string _tableName;
        /// <summary>
        /// Table definition field for table dynfoldfoldertypexkey.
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
            // Four fields are mapped here, one per column in initTableDef. Keep the two lists the
            // same length and order.
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref _foldertypenum, Columns.FOLDERTYPENUM);
                objectMapper.MapColumn(ref _dynfoldertypenum, Columns.DYNFOLDERTYPENUM);
                objectMapper.MapColumn(ref _keytypenum, Columns.KEYTYPENUM);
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
            // This runs from the _tableDef static initializer, so it must not read Columns, which
            // depends on _tableDef.
            ColumnDefinition[] columns = new ColumnDefinition[] {
                new ColumnDefinition(
                    columnName: ColumnNames.FOLDERTYPENUM,
                    dataType: DataType.Int)
                {
                    // foldertypenum, dynfoldertypenum and keytypenum form a three-column primary
                    // key, so the same pair may appear once per keytypenum.
                    Property = "_foldertypenum",
                    IsPrimary = true,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition(
                    columnName: ColumnNames.DYNFOLDERTYPENUM,
                    dataType: DataType.Int)
                {
                    Property = "_dynfoldertypenum",
                    IsPrimary = true,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition(
                    columnName: ColumnNames.KEYTYPENUM,
                    dataType: DataType.Int)
                {
                    Property = "_keytypenum",
                    IsPrimary = true,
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

            // Only foldertypenum, columns0[0], is in the declared index, the leading column of the
            // three-part key.
            IndexDefinition[] indexes = new IndexDefinition[] {
                new IndexDefinition(
                    indexName : "dynfoldfoldertypexkey1",
                    columns: new ColumnDefinition[] { columns0[0] },
                    dbspace : DbSpace.Data
                )
            };

            // The table name, owner and data space are fixed for every build of this definition.
            return new TableDefinition(
                tableName: "dynfoldfoldertypexkey",
                columns: columns,
                indexes: indexes,
                dbspace: DbSpace.Data,
                dataObjectType:typeof(dynfoldfoldertypexkey),
                schemaName: "dranerel");
        }
    }
}
