using System;
using System.Linq;
using Meldanix.Data;

namespace FenteLor
{
    /// <summary>
    /// This class represents a table that lives in the <see cref="dranerel"/> <see cref="DataProvider"/> in one of the domains you are working with. This table does not exist by default in any version of <see cref="OnBaseObjects"/>.
    /// </summary>
    [Serializable]
    public sealed class djdeoptions : DataObject
    {
        /// <summary>
        /// The following fields hold the column names for the table named by '<see cref="djdeoptions"/> '.
        /// </summary>
        /// <remarks>
        /// This class self-documents the design workspace.  It is not meant to be deleted as it is used in coding OnBase applications.
        /// </remarks>
        public static class Columns
        {
            /// <summary>
            /// This field holds the column names for the table column named '<see cref="FONTTYPE"/>'.
            /// </summary>
            /// <remarks>
            /// Used when building arguments for a <see cref="StoredProcedure"/>.
            /// </remarks>
            public static readonly IntegerColumn FONTTYPE = DatabaseColumn.Create<IntegerColumn>("fonttype", _tableDef);

            /// <summary>
            /// This field holds the column names for the table column named '<see cref="FLAGS"/>'.
            /// </summary>
            /// <remarks>
            /// Used when building arguments for a <see cref="StoredProcedure"/>.
            /// </remarks>
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);

            /// <summary>
            /// This field holds the column names for the table column named '<see cref="DOCCACHESIZE"/>'.
            /// </summary>
            /// <remarks>
            /// Used when building arguments for a <see cref="StoredProcedure"/>.
            /// </remarks>
            public static readonly IntegerColumn DOCCACHESIZE = DatabaseColumn.Create<IntegerColumn>("doccachesize", _tableDef);

            /// <summary>
            /// This field holds the column names for the table column named '<see cref="PAPERSIZE"/>'.
            /// </summary>
            /// <remarks>
            /// Used when building arguments for a <see cref="StoredProcedure"/>.
            /// </remarks>
            public static readonly IntegerColumn PAPERSIZE = DatabaseColumn.Create<IntegerColumn>("papersize", _tableDef);

            /// <summary>
            /// This field holds the column names for the table named 'djdeoptions'.
            /// </summary>
            /// <remarks>
            /// Used when building arguments for a <see cref="StoredProcedure"/>.
            /// </remarks>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[]{FONTTYPE,FLAGS,DOCCACHESIZE,PAPERSIZE});
        }

        /// <summary>
        /// This class holds the column names for the table named '<see cref="djdeoptions"/>'.
        /// </summary>
        public static class ColumnNames
        {
            /// <summary>
            /// Consant field used in the construction of this <see cref="DataObject"/>.
            /// </summary>
            public const string FONTTYPE = "fonttype";
            /// <summary>
            /// Consant field used in the construction of this <see cref="DataObject"/>.
            /// </summary>
            public const string FLAGS = "flags";
            /// <summary>
            /// Consant field used in the construction of this <see cref="DataObject"/>.
            /// </summary>
            public const string DOCCACHESIZE = "doccachesize";
            /// <summary>
            /// Consant field used in the construction of this <see cref="DataObject"/>.
            /// </summary>
            public const string PAPERSIZE = "papersize";
        }

        /// <remarks>
        /// This field is backed by the property <see cref="fonttype"/>.
        /// </remarks>
        private long _fonttype;

        /// <remarks>
        /// This field is backed by the property <see cref="flags"/>.
        /// </remarks>
        private long _flags;

        /// <remarks>
        /// This field is backed by the property <see cref="doccachesize"/>.
        /// </remarks>
        private long _doccachesize;

        /// <remarks>
        /// This field is backed by the property <see cref="papersize"/>.
        /// </remarks>
        private long _papersize;


        /// <summary>
        /// Returns the shared static definition of djdeoptions. None of its four columns is marked
        /// as primary key and the table has no indexes.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        /// <summary>
        /// The field starts at zero because a long field is zero-initialized. An unset value is
        /// saved as zero.
        /// </summary>
        public long fonttype
        {
            get
            {
                return _fonttype;
            }

            set
            {
                // The change is recorded only when the new value differs from the current one.
                // Setting the same value twice does not make the row dirty.
                setFieldIfDifferent(ref _fonttype, value, "fonttype");
            }
        }

        public long flags
        {
            get
            {
                return _flags;
            }

            set
            {
                setFieldIfDifferent(ref _flags, value, "flags");
            }
        }

        public long doccachesize
        {
            get
            {
                return _doccachesize;
            }

            set
            {
                setFieldIfDifferent(ref _doccachesize, value, "doccachesize");
            }
        }

        public long papersize
        {
            get
            {
                return _papersize;
            }

            set
            {
                setFieldIfDifferent(ref _papersize, value, "papersize");
            }
        }

        /// <summary>
        /// The name comes from typeof(djdeoptions).Name, so renaming the class changes the name
        /// returned here, but not the name in initTableDef.
        /// </summary>
        public static string TableName
        {
            get
            {
                if(_tableName == null)
                {
                    _tableName = typeof(djdeoptions).Name;
                }
                return _tableName;
            }
        }

        /// <summary>
        /// Fields are filled by reference, without going through the setters, so a load does not
        /// flag any change.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // This method was generated to guarantee faster performance by inlining all mapping to fields.
            // This is inlined for performance reasons over the reflection option.
            builder.SetMapAction((IDataObjectMapper objectMapper) =>
            {
                // The mapping order follows Columns.All. A column missing here would be neither
                // read nor written.
                objectMapper.MapColumn(ref _fonttype, Columns.FONTTYPE);
                objectMapper.MapColumn(ref _flags, Columns.FLAGS);
                objectMapper.MapColumn(ref _doccachesize, Columns.DOCCACHESIZE);
                objectMapper.MapColumn(ref _papersize, Columns.PAPERSIZE);
            });
        }

        /// <remarks>
        /// This does not set anything because this object's management requires no key.
        /// </remarks>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }

        /// <summary>
        /// Standard key generation is used. Because this table has no primary key column, there is
        /// no key for SetMaxnumKey to set.
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Builds the definition for the '<see cref="djdeoptions"/>' table.
        /// </summary>
        /// <remarks>
        /// This class self-documents the design workspace. It is not meant to be deleted as it is used in coding OnBase applications.
        /// </remarks>
        internal static TableDefinition initTableDef()
        {
            // All four columns are INTEGER with IsPrimary set to false. The empty index array
            // means no uniqueness is enforced on any column.
            TableDefinition retVal = new TableDefinition(
                            "djdeoptions", // Table Name
                            new ColumnDefinition[] // Column definition
                                        {
                                            new ColumnDefinition(
                                                "fonttype", // Column Name
                                                DataType.INTEGER) // Column Type
                                            {
                                                Property = "_fonttype", // Property/Field name
                                                IsPrimary = false, // Is Primary Key?
                                                IsIdentity = false, // Is Identity key
                                                MaxNumKey = 0 // Next key for this column.
                                            }
                                            ,
                                            new ColumnDefinition(
                                                "flags", // Column Name
                                                DataType.INTEGER) // Column Type
                                            {
                                                Property = "_flags", // Property/Field name
                                                IsPrimary = false, // Is Primary Key?
                                                IsIdentity = false, // Is Identity key
                                                MaxNumKey = 0 // Next key for this column.
                                            }
                                            ,
                                            new ColumnDefinition(
                                                "doccachesize", // Column Name
                                                DataType.INTEGER) // Column Type
                                            {
                                                Property = "_doccachesize", // Property/Field name
                                                IsPrimary = false, // Is Primary Key?
                                                IsIdentity = false, // Is Identity key
                                                MaxNumKey = 0 // Next key for this column.
                                            }
                                            ,
                                            new ColumnDefinition(
                                                "papersize", // Column Name
                                                DataType.INTEGER) // Column Type
                                            {
                                                Property = "_papersize", // Property/Field name
                                                IsPrimary = false, // Is Primary Key?
                                                IsIdentity = false, // Is Identity key
                                                MaxNumKey = 0 // Next key for this column.
                                            }
                                        },
                                        new IndexDefinition[]{}, // Index definition.  
                                        DbSpace.PERMDBS, // Default DbSpace from provider.
                                        typeof(djdeoptions) ,// DataObject associated with this table.
                                        "dranerel") // The default DataProvider associated with this table.
                        ;
            // Built once, by the static initializer of _tableDef.
            return retVal;
        }

        /// <summary>
        /// The definition for the '<see cref="djdeoptions"/>' table.
        /// </summary>
        /// <remarks>
        /// This is a static field built when this type of <see cref="DataObject"/> is created and is not subjected to serialization.  It is used for three things: design time edits, record loading and record saving.  
        /// </remarks>
        [NonSerialized()]
        private static TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// This field is null until TableName is first read.
        /// </summary>
        private static string _tableName;
    } // End of Table djdeoptions
} // End of namespace FenteLor
