using System;
using System.Linq;
using Meldanix.Data;

namespace FenteLor
{
    /// <summary>
    /// This class represents a table that lives in the <see cref="dranerel"/> <see cref="DataProvider"/> in one of the domains you are working with. This table does not exist by default in any version of <see cref="OnBaseObjects"/>.
    /// </summary>
    [Serializable]
    public sealed class dmaitems : DataObject
    {
        /// <summary>
        /// The following fields hold the column names for the table named by '<see cref="dmaitems"/> '.
        /// </summary>
        /// <remarks>
        /// This class self-documents the design workspace.  It is not meant to be deleted as it is used in coding OnBase applications.
        /// </remarks>
        public static class Columns
        {
            /// <summary>
            /// This field holds the column names for the table column named '<see cref="ITEMNUM"/>'.
            /// </summary>
            /// <remarks>
            /// Used when building arguments for a <see cref="StoredProcedure"/>.
            /// </remarks>
            public static readonly IntegerColumn ITEMNUM = DatabaseColumn.Create<IntegerColumn>("itemnum", _tableDef);

            /// <summary>
            /// This field holds the column names for the table column named '<see cref="OIID"/>'.
            /// </summary>
            /// <remarks>
            /// Used when building arguments for a <see cref="StoredProcedure"/>.
            /// </remarks>
            public static readonly CharColumn OIID = DatabaseColumn.Create<CharColumn>("oiid", _tableDef);

            /// <summary>
            /// This field holds the column names for the table column named '<see cref="DOCLASTUSED"/>'.
            /// </summary>
            /// <remarks>
            /// Used when building arguments for a <see cref="StoredProcedure"/>.
            /// </remarks>
            public static readonly DateTimeColumn DOCLASTUSED = DatabaseColumn.Create<DateTimeColumn>("doclastused", _tableDef);

            /// <summary>
            /// This field holds the column names for the table column named '<see cref="ITEMTYPENUM"/>'.
            /// </summary>
            /// <remarks>
            /// Used when building arguments for a <see cref="StoredProcedure"/>.
            /// </remarks>
            public static readonly IntegerColumn ITEMTYPENUM = DatabaseColumn.Create<IntegerColumn>("itemtypenum", _tableDef);

            /// <summary>
            /// This field holds the column names for the table column named '<see cref="ITREVNUM"/>'.
            /// </summary>
            /// <remarks>
            /// Used when building arguments for a <see cref="StoredProcedure"/>.
            /// </remarks>
            public static readonly IntegerColumn ITREVNUM = DatabaseColumn.Create<IntegerColumn>("itrevnum", _tableDef);

            /// <summary>
            /// This field holds the column names for the table named 'dmaitems'.
            /// </summary>
            /// <remarks>
            /// Used when building arguments for a <see cref="StoredProcedure"/>.
            /// </remarks>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[]{ITEMNUM,OIID,DOCLASTUSED,ITEMTYPENUM,ITREVNUM});
        }

        /// <summary>
        /// This class holds the column names for the table named '<see cref="dmaitems"/>'.
        /// </summary>
        public static class ColumnNames
        {
            /// <summary>
            /// Consant field used in the construction of this <see cref="DataObject"/>.
            /// </summary>
            public const string ITEMNUM = "itemnum";
            /// <summary>
            /// Consant field used in the construction of this <see cref="DataObject"/>.
            /// </summary>
            public const string OIID = "oiid";
            /// <summary>
            /// Consant field used in the construction of this <see cref="DataObject"/>.
            /// </summary>
            public const string DOCLASTUSED = "doclastused";
            /// <summary>
            /// Consant field used in the construction of this <see cref="DataObject"/>.
            /// </summary>
            public const string ITEMTYPENUM = "itemtypenum";
            /// <summary>
            /// Consant field used in the construction of this <see cref="DataObject"/>.
            /// </summary>
            public const string ITREVNUM = "itrevnum";
        }

        /// <remarks>
        /// This field is backed by the property <see cref="itemnum"/>.
        /// </remarks>
        private long _itemnum;

        /// <remarks>
        /// This field is backed by the property <see cref="oiid"/>.
        /// </remarks>
        private string _oiid = Common.Default.ONBASE_DEFAULT_STRING;

        /// <remarks>
        /// This field is backed by the property <see cref="doclastused"/>.
        /// </remarks>
        private DateTime _doclastused = Common.Default.ONBASE_DEFAULT_DATETIME;

        /// <remarks>
        /// This field is backed by the property <see cref="itemtypenum"/>.
        /// </remarks>
        private long _itemtypenum;

        /// <remarks>
        /// This field is backed by the property <see cref="itrevnum"/>.
        /// </remarks>
        private long _itrevnum;


        /// <summary>
        /// Returns the shared definition of dmaitems, with itemnum as primary key and two indexes.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        /// <summary>
        /// Nothing here generates this key, so the caller must supply the value before a new row is
        /// saved.
        /// </summary>
        public long itemnum
        {
            get
            {
                return _itemnum;
            }

            set
            {
                // itemnum is both the primary key and the only column of the unique index
                // dmaitems1. Two rows with the same value are rejected by both.
                setFieldIfDifferent(ref _itemnum, value, "itemnum");
            }
        }

        public string oiid
        {
            get
            {
                return _oiid;
            }

            set
            {
                // The column holds at most 250 characters, fewer than the 255 used by the text
                // columns of the other tables. The index dmaitems2 covers this column but is not
                // unique, so several rows may share one oiid.
                setFieldIfDifferent(ref _oiid, value, "oiid");
            }
        }

        /// <summary>
        /// The backing field starts at Common.Default.ONBASE_DEFAULT_DATETIME rather than at
        /// default(DateTime), so a new row carries that default until a value is set.
        /// </summary>
        public DateTime doclastused
        {
            get
            {
                return _doclastused;
            }

            set
            {
                // DateTime is a value type, so the comparison in setFieldIfDifferent is by value.
                setFieldIfDifferent(ref _doclastused, value, "doclastused");
            }
        }

        public long itemtypenum
        {
            get
            {
                return _itemtypenum;
            }

            set
            {
                setFieldIfDifferent(ref _itemtypenum, value, "itemtypenum");
            }
        }

        public long itrevnum
        {
            get
            {
                return _itrevnum;
            }

            set
            {
                setFieldIfDifferent(ref _itrevnum, value, "itrevnum");
            }
        }

        /// <summary>
        /// The name is taken from the type name and cached on first read.
        /// </summary>
        public static string TableName
        {
            get
            {
                if(_tableName == null)
                {
                    _tableName = typeof(dmaitems).Name;
                }
                return _tableName;
            }
        }

        /// <summary>
        /// The fields are bound by reference and loaded without going through the setters, so a
        /// load marks nothing as changed.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // This method was generated to guarantee faster performance by inlining all mapping to fields.
            // This is inlined for performance reasons over the reflection option.
            builder.SetMapAction((IDataObjectMapper objectMapper) =>
            {
                objectMapper.MapColumn(ref _itemnum, Columns.ITEMNUM);
                objectMapper.MapColumn(ref _oiid, Columns.OIID);
                // The DateTime field must be paired with the DateTimeColumn for this column.
                objectMapper.MapColumn(ref _doclastused, Columns.DOCLASTUSED);
                objectMapper.MapColumn(ref _itemtypenum, Columns.ITEMTYPENUM);
                objectMapper.MapColumn(ref _itrevnum, Columns.ITREVNUM);
            });
        }

        /// <remarks>
        /// This does not set anything because this object's management requires no key.
        /// </remarks>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }

        /// <summary>
        /// Standard key generation is used, and SetMaxnumKey leaves itemnum untouched.
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Builds the definition for the '<see cref="dmaitems"/>' table.
        /// </summary>
        /// <remarks>
        /// This class self-documents the design workspace. It is not meant to be deleted as it is used in coding OnBase applications.
        /// </remarks>
        internal static TableDefinition initTableDef()
        {
            // The columns are kept in a local array because the index definitions below refer to
            // them by position. columns[0] is itemnum and columns[1] is oiid.
            ColumnDefinition[] columns = new ColumnDefinition[] // Column definition
                                        {
                                            new ColumnDefinition(
                                                "itemnum", // Column Name
                                                DataType.INTEGER) // Column Type
                                            {
                                                // This is the only column of the table marked as
                                                // primary key.
                                                Property = "_itemnum", // Property/Field name
                                                IsPrimary = true, // Is Primary Key?
                                                IsIdentity = false, // Is Identity key
                                                MaxNumKey = 0 // Next key for this column.
                                            }
                                            ,
                                            new ColumnDefinition(
                                                "oiid", // Column Name
                                                DataType.CHAR, // Column Type
                                                250) // Maximum size of the column if non-padded.
                                            {
                                                Property = "_oiid", // Property/Field name
                                                IsPrimary = false, // Is Primary Key?
                                                IsIdentity = false, // Is Identity key
                                                MaxNumKey = 0 // Next key for this column.
                                            }
                                            ,
                                            new ColumnDefinition(
                                                "doclastused", // Column Name
                                                DataType.DATETIME) // Column Type
                                            {
                                                Property = "_doclastused", // Property/Field name
                                                IsPrimary = false, // Is Primary Key?
                                                IsIdentity = false, // Is Identity key
                                                MaxNumKey = 0 // Next key for this column.
                                            }
                                            ,
                                            new ColumnDefinition(
                                                "itemtypenum", // Column Name
                                                DataType.INTEGER) // Column Type
                                            {
                                                Property = "_itemtypenum", // Property/Field name
                                                IsPrimary = false, // Is Primary Key?
                                                IsIdentity = false, // Is Identity key
                                                MaxNumKey = 0 // Next key for this column.
                                            }
                                            ,
                                            new ColumnDefinition(
                                                "itrevnum", // Column Name
                                                DataType.INTEGER) // Column Type
                                            {
                                                Property = "_itrevnum", // Property/Field name
                                                IsPrimary = false, // Is Primary Key?
                                                IsIdentity = false, // Is Identity key
                                                MaxNumKey = 0 // Next key for this column.
                                            }
                                        };
            // If the columns above are reordered, the positions 0 and 1 used in the indexes below
            // must be changed to match. Otherwise the indexes would cover the wrong columns.
            TableDefinition retVal = new TableDefinition(
                            "dmaitems", // Table Name
                            columns, // Column definition
                                        new IndexDefinition[]{ // Index definition.  
                                            
                                            new IndexDefinition(
                                                "dmaitems1", // Index name.
                                                new ColumnDefinition[] { columns[0] }, // Column definitions.
                                                DbSpace.IXDBS)
                                            {
                                                // Only dmaitems1 is unique. dmaitems2 keeps the
                                                // default uniqueness of IndexDefinition.
                                                IsUnique = true
                                            }
                                            ,
                                            new IndexDefinition(
                                                "dmaitems2", // Index name.
                                                new ColumnDefinition[] { columns[1] }, // Column definitions.
                                                DbSpace.IXDBS)
                                        },
                                        DbSpace.IXDBS, // Default DbSpace from provider.
                                        typeof(dmaitems) ,// DataObject associated with this table.
                                        "dranerel") // The default DataProvider associated with this table.
                        ;
            // Unlike the other two tables, both the indexes and the table default to DbSpace.IXDBS
            // here.
            return retVal;
        }

        /// <summary>
        /// The definition for the '<see cref="dmaitems"/>' table.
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
    } // End of Table dmaitems
} // End of namespace FenteLor
