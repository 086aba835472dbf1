/*
 * Maps rows of the doubletakeservicekeys table to an object holding five string fields, and
 * supplies that table's schema. The first use of the type runs initTableDef to build a static
 * TableDefinition. The nested Columns class binds a typed handle to each of its columns, and
 * InitializeColumns registers a map action that connects each field to its handle by reference. No
 * column is marked primary, no index is defined, and SetMaxnumKey has an empty body. As a result,
 * no value here is generated: each one comes from the caller or keeps its default.
 */
namespace FenteLor
{
    using System;
    using System.ComponentModel;
    using Meldanix.Data;
    using Meldanix.ADCU;
    
    /// <summary>
    /// Data definition for the DOUBLETAKESERVICEKEYS Table
    /// </summary>
    [Serializable()]
    public sealed class doubletakeservicekeys : DataObject
    {
        // Table Definition
        [NonSerialized()]
        private static TableDefinition _tableDef = initTableDef();
        
        /// <summary>
        /// All five fields are strings that start at Common.Default.ONBASE_DEFAULT_STRING, so none
        /// of them is null on a new object until a caller assigns null.
        /// </summary>
        private string _serverguid = Common.Default.ONBASE_DEFAULT_STRING;
        private string _serverkey1 = Common.Default.ONBASE_DEFAULT_STRING;
        private string _serverkey2 = Common.Default.ONBASE_DEFAULT_STRING;
        private string _serverkey3 = Common.Default.ONBASE_DEFAULT_STRING;
        private string _keychecksum = Common.Default.ONBASE_DEFAULT_STRING;
        /// <summary>
        /// Filled on the first read of TableName and shared by all instances.
        /// </summary>
        private static string _tableName;

        /// <summary>
        /// All instances return the one static definition that initTableDef built.
        /// </summary>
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
            /// Each handle is built from a name string and _tableDef, so the string must match the
            /// name used in initTableDef. The outer static initializer has already set _tableDef by
            /// the time these run, because initTableDef does not read Columns.
            /// </summary>
            public static readonly CharColumn SERVERGUID = DatabaseColumn.Create<CharColumn>("serverguid", _tableDef);
            public static readonly CharColumn SERVERKEY1 = DatabaseColumn.Create<CharColumn>("serverkey1", _tableDef);
            public static readonly CharColumn SERVERKEY2 = DatabaseColumn.Create<CharColumn>("serverkey2", _tableDef);
            public static readonly CharColumn SERVERKEY3 = DatabaseColumn.Create<CharColumn>("serverkey3", _tableDef);
            public static readonly CharColumn KEYCHECKSUM = DatabaseColumn.Create<CharColumn>("keychecksum", _tableDef);
            /// <summary>
            /// Same order as the column array in initTableDef. A column added there also needs a
            /// handle and an entry here.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[]
            {
                SERVERGUID, SERVERKEY1, SERVERKEY2, SERVERKEY3, KEYCHECKSUM
            });
        }

        /// <summary>
        /// Provides strongly-typed accessors for the Column Display Names (Captions) used in this DataObject class.
        /// </summary>
        public static class ColumnNames
        {
            /// <summary>
            /// Compile-time copies of the column names. A rename has to change this string, the
            /// Columns string and the initTableDef string together.
            /// </summary>
            public const string SERVERGUID = "serverguid";
            public const string SERVERKEY1 = "serverkey1";
            public const string SERVERKEY2 = "serverkey2";
            public const string SERVERKEY3 = "serverkey3";
            public const string KEYCHECKSUM = "keychecksum";
        }

        /// <summary>
        /// A plain string. This class does not check that it has any particular form or length.
        /// </summary>
        public string serverguid
        { 
            get 
            { 
                return _serverguid; 
            } 
            set 
            {
                setFieldIfDifferent(ref _serverguid, value, nameof(serverguid));
            }
        }

        /// <summary>
        /// The three key properties are set independently. Nothing here computes keychecksum from
        /// them or keeps the four values consistent.
        /// </summary>
        public string serverkey1
        { 
            get 
            { 
                return _serverkey1; 
            } 
            set 
            {
                setFieldIfDifferent(ref _serverkey1, value, nameof(serverkey1));
            }
        }

        public string serverkey2
        { 
            get 
            { 
                return _serverkey2; 
            } 
            set 
            {
                setFieldIfDifferent(ref _serverkey2, value, nameof(serverkey2));
            }
        }

        public string serverkey3
        { 
            get 
            { 
                return _serverkey3; 
            } 
            set 
            {
                setFieldIfDifferent(ref _serverkey3, value, nameof(serverkey3));
            }
        }

        public string keychecksum
        { 
            get 
            { 
                return _keychecksum; 
            } 
            set 
            {
                setFieldIfDifferent(ref _keychecksum, value, nameof(keychecksum));
            }
        }

        /// <summary>
        /// Gets the constant name for the table represented by this data object.
        /// </summary>
        /// <returns>A constant containing the name of the table.</returns>
        public static string TableName
        {
            // Caches the CLR type name, "doubletakeservicekeys", which matches the name given to
            // TableDefinition. A race on the null check only stores the same string twice.
            get
            {
                if (_tableName == null)
                {
                    _tableName = typeof(doubletakeservicekeys).Name;
                }
                return _tableName;
            }
        }

        /// <summary>
        /// Registers a delegate instead of mapping right away. Because it captures this instance,
        /// each MapColumn call gets a reference to this object's own field.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(delegate(IDataObjectMapper objectMapper)
			{
                // One call per column. A field missing from this list is never connected to its
                // column by this map action.
                objectMapper.MapColumn(ref _serverguid, Columns.SERVERGUID);
                objectMapper.MapColumn(ref _serverkey1, Columns.SERVERKEY1);
                objectMapper.MapColumn(ref _serverkey2, Columns.SERVERKEY2);
                objectMapper.MapColumn(ref _serverkey3, Columns.SERVERKEY3);
                objectMapper.MapColumn(ref _keychecksum, Columns.KEYCHECKSUM);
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
            // A constant false. Together with the empty SetMaxnumKey, this means nothing in this
            // class produces a value for any column.
            get { return false; }
        }

        /// <summary>
        /// Initializes the DBSchema Table Definition for DoubleTakeServiceKeys
        /// </summary>
        internal static TableDefinition initTableDef()
        {

            // serverguid comes first but is not marked IsPrimary; no column here is. The three
            // serverkey columns share a third argument of 228, and keychecksum takes 30.
            ColumnDefinition[] col = new ColumnDefinition[] 
            {
                new ColumnDefinition("serverguid", DataType.CHAR, 24)
                {
                    // Property names the private backing field as an unchecked string, so renaming
                    // the field means editing this string too.
                    Property = "_serverguid",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition("serverkey1", DataType.CHAR, 228)
                {
                    Property = "_serverkey1",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition("serverkey2", DataType.CHAR, 228)
                {
                    Property = "_serverkey2",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition("serverkey3", DataType.CHAR, 228)
                {
                    Property = "_serverkey3",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition("keychecksum", DataType.CHAR, 30)
                {
                    Property = "_keychecksum",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                }
            };

            // The array is empty, so this definition declares no index at all, including none that
            // would keep serverguid values distinct.
            IndexDefinition[] indexDef = new IndexDefinition[]
            {
            };

            // Same shape as the other table definitions: a name matching the class name, the
            // columns, the empty index array, DbSpace.Index, and the type that owns the
            // definition.
            return new TableDefinition("doubletakeservicekeys", col, indexDef, DbSpace.Index, typeof(doubletakeservicekeys), "dranerel")
            {
            };
        }


    }
    
}
