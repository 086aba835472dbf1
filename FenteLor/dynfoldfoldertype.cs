namespace FenteLor
{
    using System;
    using Meldanix.Data;

    /// <summary>
    /// A generated class to represent the dynfoldfoldertype table.
    /// </summary>
    /// <remarks>
    /// Please do not make changes to this file, as they will be lost if it is ever regenerated.
    /// </remarks>
    [Serializable]
    public sealed partial class dynfoldfoldertype : DataObject
    {
        #region Column definitions

        /// <summary>
        /// Definitions of the columns within dynfoldfoldertype table.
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
            /// Provide access to <see cref="Meldanix.Data.DatabaseColumn"/> instance representing corresponding column for attribute <see cref="seqnum" />.
            /// </summary>
            /// <remarks>
            /// This will specify the database name for the corresponding column as well as indicating value boundaries. In addition, you may use this as the starting
            /// point for building useful query objects instead of manually creating them.
            /// </remarks>
            public static readonly IntegerColumn SEQNUM = DatabaseColumn.Create<IntegerColumn>("seqnum", _tableDef);
            /// <summary>
            /// Provide access to <see cref="Meldanix.Data.DatabaseColumn"/> instance representing corresponding column for attribute <see cref="actiontype" />.
            /// </summary>
            /// <remarks>
            /// This will specify the database name for the corresponding column as well as indicating value boundaries. In addition, you may use this as the starting
            /// point for building useful query objects instead of manually creating them.
            /// </remarks>
            public static readonly IntegerColumn ACTIONTYPE = DatabaseColumn.Create<IntegerColumn>("actiontype", _tableDef);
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
                SEQNUM,
                ACTIONTYPE,
                FLAGS
                );
        }

        #endregion

        #region Column name string definitions

        /// <summary>
        /// All of the column names associated with fields in dynfoldfoldertype, for documentation.
        /// </summary>
        public static class ColumnNames
        {
            /// <summary>
            /// These must match the strings used in Columns and the names in initTableDef. The
            /// setters and the definition both depend on them.
            /// </summary>
            public const string FOLDERTYPENUM = "foldertypenum";
            public const string DYNFOLDERTYPENUM = "dynfoldertypenum";
            public const string SEQNUM = "seqnum";
            public const string ACTIONTYPE = "actiontype";
            public const string FLAGS = "flags";
        }

        #endregion

        /// <summary>
        /// Abstract method implementation to provide a reference to the corresponding table definition static instance.
        /// </summary>
        /// <returns>A <see cref="TableDefinition"/> to describe the physical layout and access for the corresponding table.</returns>
        protected internal override TableDefinition GetTableDefinition()
        {
            // This is a single shared static definition for all instances of dynfoldfoldertype.
            return dynfoldfoldertype._tableDef;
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
        /// Holds value for property <see cref="seqnum"  />
        /// </summary>
        private long _seqnum;
        /// <summary>
        /// Holds value for property <see cref="actiontype"  />
        /// </summary>
        private long _actiontype;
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
                // The setter reports the column by its ColumnNames constant. Keep it paired with
                // the field it writes.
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
        public long seqnum
        {
            get
            {
                return _seqnum;
            }
            
			set
            {
                setFieldIfDifferent(ref _seqnum, value, ColumnNames.SEQNUM);
            }
        }

        /// <summary>
        /// Gets or sets the value of this DataObject's columns in the database.
        /// </summary>
        public long actiontype
        {
            get
            {
                return _actiontype;
            }
            
			set
            {
                setFieldIfDifferent(ref _actiontype, value, ColumnNames.ACTIONTYPE);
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
                    // This is derived from the type name and agrees with the literal
                    // "dynfoldfoldertype" only while the class keeps that name.
                    _tableName = typeof(dynfoldfoldertype).Name;
                }

                return _tableName;
            }
        }

        /// <summary>
        /// Backing field for <see cref="TableName" />.
        /// </summary>
        private static string _tableName;
        /// <summary>
        /// Table definition field for table dynfoldfoldertype.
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
            // The mapping order follows the column order in initTableDef. Each new column needs a
            // MapColumn line here or it will not be filled.
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref _foldertypenum, Columns.FOLDERTYPENUM);
                objectMapper.MapColumn(ref _dynfoldertypenum, Columns.DYNFOLDERTYPENUM);
                objectMapper.MapColumn(ref _seqnum, Columns.SEQNUM);
                objectMapper.MapColumn(ref _actiontype, Columns.ACTIONTYPE);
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
            // This runs during static initialization of _tableDef, before Columns exists, so it
            // relies only on the ColumnNames constants.
            ColumnDefinition[] columns = new ColumnDefinition[] {
                new ColumnDefinition(
                    columnName: ColumnNames.FOLDERTYPENUM,
                    dataType: DataType.Int)
                {
                    // foldertypenum and dynfoldertypenum together form the primary key. A row is
                    // identified by the pair, not by either value alone.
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
                    columnName: ColumnNames.SEQNUM,
                    dataType: DataType.Int)
                {
                    Property = "_seqnum",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition(
                    columnName: ColumnNames.ACTIONTYPE,
                    dataType: DataType.Int)
                {
                    Property = "_actiontype",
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

            // The declared index covers only columns0[0], foldertypenum, which is the first of the
            // two key columns.
            IndexDefinition[] indexes = new IndexDefinition[] {
                new IndexDefinition(
                    indexName : "dynfoldfoldertype1",
                    columns: new ColumnDefinition[] { columns0[0] },
                    dbspace : DbSpace.Data
                )
            };

            // The literal table name must stay equal to the class name, because TableName is
            // computed from the type.
            // This value is stored once in the static _tableDef and shared by every instance.
            return new TableDefinition(
                tableName: "dynfoldfoldertype",
                columns: columns,
                indexes: indexes,
                dbspace: DbSpace.Data,
                dataObjectType:typeof(dynfoldfoldertype),
                schemaName: "dranerel");
        }
    }
}
