using System;
using Meldanix.Data;
using FenteLor;

namespace FenteLor
{
    /// <summary>
    /// This class represents the sapkeys row in the database.
    /// The schema for this row is below.
    /// </summary>
    /// <BEGIN SCHEMA
    /// TABLENAME:sapkeys DATASPACE:"dranerel" DBSPACE:USER_KEYS_DB
    ///		COL:keyname PROP:_keyname DATATYPE:CHAR SIZE:40 KEYFLAGS:KEY DBSPACE:USER_KEYS_DB DEFAULT:SPACE
    ///		COL:keyvalue PROP:_keyvalue DATATYPE:INTEGER
    ///	INDEX:sapkeys1 UNIQUE PROPS:_keyname
    /// END SCHEMA
    /// >
    /// </summary>
	[Serializable]
	public sealed class sapkeys : DataObject
	{
        /// <summary>
        /// Constructor for the sapkeys row.
        /// </summary>
        public sapkeys() {}

        #region Default Values
        /// <summary>
        /// keyname starts at the shared default string rather than null, so an unset name is still
        /// a concrete key value and a second unset row would clash with the unique index.
        /// </summary>
        private string _keyname = Common.Default.ONBASE_DEFAULT_STRING;
        #endregion

        #region Columns

        /// <summary>
        /// Column definitions for the sapkeys Row
        /// </summary>
        public static class Columns
        {
            /// <summary>
            /// Like the retention row, these columns need the outer static _tableDef to be built
            /// before this nested class is first used.
            /// </summary>
            public static readonly CharColumn KEYNAME = DatabaseColumn.Create<CharColumn>(ColumnNames.KEYNAME, _tableDef);
            public static readonly IntegerColumn KEYVALUE = DatabaseColumn.Create<IntegerColumn>(ColumnNames.KEYVALUE, _tableDef);
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[]
                {
                    KEYNAME,
                    KEYVALUE
                });
        }

        /// <summary>
        /// String values for the names of the sapkeys Columns.
        /// </summary>
        public static class ColumnNames
        {
            public const string KEYNAME = "keyname";
            public const string KEYVALUE = "keyvalue";
        }
		#endregion Columns

        #region Properties
        [NonSerialized]
        static TableDefinition _tableDef = initTableDef();

		/// <summary>
		/// keyvalue has no explicit default, so a new counter row starts at zero until set.
		/// </summary>
		private long _keyvalue;

        /// <summary>
        /// keyname is the whole primary key; renaming a stored counter row changes which counter it
        /// is.
        /// </summary>
        public string keyname
        {
            get { return _keyname; }
            set { setFieldIfDifferent (ref _keyname, value, ColumnNames.KEYNAME); }
        }
        public long keyvalue
        {
            get { return _keyvalue; }
            set { setFieldIfDifferent (ref _keyvalue, value, ColumnNames.KEYVALUE); }
        }
                /// <summary>
        /// The table name for this DataObject.
        /// </summary>
        public static string TableName
        {
            get 
            {
                // The cached name comes from the type name and must stay equal to the literal
                // "sapkeys" used in initTableDef.
                if (_tableName == null)
                {
                    _tableName = typeof (sapkeys).Name;
                }
                return _tableName; 
            }
        }
        #endregion

        #region Methods
        static string _tableName;

        /// <summary>
        /// Gets the TableDefinition for this row.
        /// </summary>
        /// <returns>The TableDefinition.</returns>
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        /// <summary>
        /// Initializes columns with the DataObjectMapper
        /// </summary>
        /// <param name="builder"></param>
        protected override void InitializeColumns( DatabaseColumnBuilder builder )
        {
            builder.SetMapAction(
                objectMapper =>
                    {
                        // Both fields must be mapped here or that column is never loaded or saved.
                        objectMapper.MapColumn(ref _keyname, Columns.KEYNAME);
                        objectMapper.MapColumn(ref _keyvalue, Columns.KEYVALUE);
                    }
            );
        } // InitializeColumns

        /// <summary>
        /// Sets the max num key data for the given data source into the cache.
        /// </summary>
        public override void SetMaxnumKey( string dataSourceName )
        {
        } // SetMaxNumKeyData
    
        /// <summary>
        /// Indicates whether this row uses non-standard key generation.
        /// </summary>
        public override bool UseNonStandardKeyGeneration { get { return false; } }

        /// <summary>
        /// One row per key name: keyname is the primary key and the only column of the unique
        /// index, so at most one value exists per name; table and index both sit in the user keys
        /// space.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            ColumnDefinition keyname = new ColumnDefinition( "keyname", DataType.Char, 40 );
            keyname.Property = "_keyname";
            keyname.IsPrimary = true;
            keyname.IsIdentity = false;
            keyname.MaxNumKey = 0;
            ColumnDefinition keyvalue = new ColumnDefinition( "keyvalue", DataType.Integer );
            keyvalue.Property = "_keyvalue";
            keyvalue.IsPrimary = false;
            keyvalue.IsIdentity = false;
            keyvalue.MaxNumKey = 0;
            IndexDefinition sapkeys1 = new IndexDefinition( "sapkeys1", new ColumnDefinition[]{keyname}, DbSpace.UserKeys );
            sapkeys1.IsUnique = true;
            return new TableDefinition( "sapkeys", new ColumnDefinition[]{keyname,keyvalue}, new IndexDefinition[]{sapkeys1}, DbSpace.UserKeys, typeof(sapkeys), "dranerel" );
        } // function initTableDef

        #endregion Methods
	} // sapkeys
} // namespace FenteLor
