/*
 * Maps rows of the dripabbr table, each pairing a parsefilenum and an itemtypenum with a
 * doctypeabbr string and a flags value, and supplies that table's schema. The static
 * TableDefinition from initTableDef feeds the nested Columns handles, and InitializeColumns
 * registers a map action that binds each field to its column by reference. Both numeric columns
 * are marked primary, but SetMaxnumKey does nothing, so the caller must set both values to
 * identify a row.
 */
namespace FenteLor
{
    using System;
    using System.ComponentModel;
    using Meldanix.Data;
    using Meldanix.ADCU;
    
    /// <summary>
    /// Data definition for the DRIPABBR Table
    /// </summary>
    [Serializable()]
    public sealed class dripabbr : DataObject
    {
        // Table Definition
        [NonSerialized()]
        private static TableDefinition _tableDef = initTableDef();
        
        /// <summary>
        /// Together with _itemtypenum, this forms the two-column primary key. Both start at 0 and
        /// stay there unless a caller sets them.
        /// </summary>
        private long _parsefilenum;
        private long _itemtypenum;
        /// <summary>
        /// Starts at Common.Default.ONBASE_DEFAULT_STRING instead of null.
        /// </summary>
        private string _doctypeabbr = Common.Default.ONBASE_DEFAULT_STRING;
        private long _flags;
        /// <summary>
        /// Filled on first read of TableName and shared by all instances.
        /// </summary>
        private static string _tableName;

        protected internal sealed override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        /// <summary>
        /// Provides strongly-typed accessors for the ColumnDefinition (Field) objects in this DataObject class object definition.
        /// </summary>
        public static class Columns
        {
            /// <summary>
            /// Each handle is looked up from a name string in _tableDef, which the outer static
            /// initializer has already set, so these strings must match the ones in initTableDef.
            /// </summary>
            public static readonly IntegerColumn PARSEFILENUM = DatabaseColumn.Create<IntegerColumn>("parsefilenum", _tableDef);
            public static readonly IntegerColumn ITEMTYPENUM = DatabaseColumn.Create<IntegerColumn>("itemtypenum", _tableDef);
            public static readonly CharColumn DOCTYPEABBR = DatabaseColumn.Create<CharColumn>("doctypeabbr", _tableDef);
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
            /// <summary>
            /// Lists the four handles in the same order as the column array in initTableDef.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[]
            {
                PARSEFILENUM, ITEMTYPENUM, DOCTYPEABBR, FLAGS
            });
        }

        /// <summary>
        /// Provides strongly-typed accessors for the Column Display Names (Captions) used in this DataObject class.
        /// </summary>
        public static class ColumnNames
        {
            /// <summary>
            /// Compile-time copies of the column names, to be kept in step with the Columns strings
            /// and the initTableDef strings.
            /// </summary>
            public const string PARSEFILENUM = "parsefilenum";
            public const string ITEMTYPENUM = "itemtypenum";
            public const string DOCTYPEABBR = "doctypeabbr";
            public const string FLAGS = "flags";
        }

        public long parsefilenum
        { 
            get 
            { 
                return _parsefilenum; 
            } 
            set 
            {
                setFieldIfDifferent(ref _parsefilenum, value, nameof(parsefilenum));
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
                setFieldIfDifferent(ref _itemtypenum, value, nameof(itemtypenum));
            }
        }

        /// <summary>
        /// The setter hands the value to setFieldIfDifferent as given. Nothing in this class
        /// compares its length with the 30 passed for this column in initTableDef.
        /// </summary>
        public string doctypeabbr
        { 
            get 
            { 
                return _doctypeabbr; 
            } 
            set 
            {
                setFieldIfDifferent(ref _doctypeabbr, value, nameof(doctypeabbr));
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
                setFieldIfDifferent(ref _flags, value, nameof(flags));
            }
        }

        /// <summary>
        /// Gets the constant name for the table represented by this data object.
        /// </summary>
        /// <returns>A constant containing the name of the table.</returns>
        public static string TableName
        {
            // Caches the CLR type name, "dripabbr", which matches the name given to
            // TableDefinition.
            get
            {
                if (_tableName == null)
                {
                    _tableName = typeof(dripabbr).Name;
                }
                return _tableName;
            }
        }

        /// <summary>
        /// The registered delegate captures this instance, so each MapColumn call links this
        /// object's own field to the matching column handle.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(delegate(IDataObjectMapper objectMapper)
			{
                objectMapper.MapColumn(ref _parsefilenum, Columns.PARSEFILENUM);
                objectMapper.MapColumn(ref _itemtypenum, Columns.ITEMTYPENUM);
                objectMapper.MapColumn(ref _doctypeabbr, Columns.DOCTYPEABBR);
                objectMapper.MapColumn(ref _flags, Columns.FLAGS);
			});
        }

		/// <summary>
		/// Generates the next key value for a database specified by the data source name.
		/// </summary>
		/// <param name="dataSourceName">Database name to generate next key for.</param>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }

		/// <summary>
		/// Returns a value that indicates whether this object uses non-standard key generation
		/// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            // A constant false for every instance. No key column in this table is generated by
            // this class.
            get { return false; }
        }

        /// <summary>
        /// Initializes the DBSchema Table Definition for DripAbbr
        /// </summary>
        internal static TableDefinition initTableDef()
        {

            // Order matters because the index below picks its column by position. Each Property
            // string must name the backing field mapped in InitializeColumns.
            ColumnDefinition[] col = new ColumnDefinition[] 
            {
                new ColumnDefinition("parsefilenum", DataType.INTEGER)
                {
                    // Both parsefilenum and itemtypenum are IsPrimary with MaxNumKey 0, so a row
                    // is identified by the pair. For example, (5, 3) and (5, 4) are different
                    // rows.
                    Property = "_parsefilenum",
                    IsPrimary = true,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition("itemtypenum", DataType.INTEGER)
                {
                    Property = "_itemtypenum",
                    IsPrimary = true,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition("doctypeabbr", DataType.CHAR, 30)
                {
                    Property = "_doctypeabbr",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition("flags", DataType.INTEGER)
                {
                    Property = "_flags",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                }
            };

            // dripabbr1 covers only col[0], which is parsefilenum, rather than the full two-column
            // key. Its initializer sets no properties.
            IndexDefinition[] indexDef = new IndexDefinition[]
            {
                new IndexDefinition("dripabbr1", new ColumnDefinition[] {col[0]}, DbSpace.Index)
                {
                }
            };

            // Builds the definition under the name "dripabbr" with the four columns, the one
            // index, DbSpace.Index, and this class's type.
            return new TableDefinition("dripabbr", col, indexDef, DbSpace.Index, typeof(dripabbr), "dranerel")
            {
            };
        }


    }
    
}
