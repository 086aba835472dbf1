using System;
using Meldanix.Data;

namespace FenteLor
{
    /// <summary>
    /// This class defines the structure of the rcmarparsefields data object.
    /// </summary>
    [Serializable]
    public sealed class rcmarparsefields : DataObject
    {
        /// <summary>
        /// This class defines the columns for the Keys field of the table rcmarparsefields.
        /// </summary>
        public static class Columns
        {
            /// <summary>
            /// This column represents the parsefilenum field.
            /// </summary>
            public static readonly Meldanix.Data.IntegerColumn PARSEFILENUM = DatabaseColumn.Create<Meldanix.Data.IntegerColumn>( ColumnNames.PARSEFILENUM, _tableDef );
            /// <summary>
            /// This column represents the keytypenum field.
            /// </summary>
            public static readonly Meldanix.Data.IntegerColumn KEYTYPENUM = DatabaseColumn.Create<Meldanix.Data.IntegerColumn>( ColumnNames.KEYTYPENUM, _tableDef );
            /// <summary>
            /// This column represents the ordernum field.
            /// </summary>
            public static readonly Meldanix.Data.IntegerColumn ORDERNUM = DatabaseColumn.Create<Meldanix.Data.IntegerColumn>( ColumnNames.ORDERNUM, _tableDef );
            /// <summary>
            /// This column represents the defaultvalue field.
            /// </summary>
            public static readonly Meldanix.Data.CharColumn DEFAULTVALUE = DatabaseColumn.Create<Meldanix.Data.CharColumn>( ColumnNames.DEFAULTVALUE, _tableDef );
            /// <summary>
            /// This column represents the dateformat field.
            /// </summary>
            public static readonly Meldanix.Data.IntegerColumn DATEFORMAT = DatabaseColumn.Create<Meldanix.Data.IntegerColumn>( ColumnNames.DATEFORMAT, _tableDef );
            /// <summary>
            /// This column represents the dateseparator field.
            /// </summary>
            public static readonly Meldanix.Data.IntegerColumn DATESEPARATOR = DatabaseColumn.Create<Meldanix.Data.IntegerColumn>( ColumnNames.DATESEPARATOR, _tableDef );
            /// <summary>
            /// This column represents the currencyformat field.
            /// </summary>
            public static readonly Meldanix.Data.IntegerColumn CURRENCYFORMAT = DatabaseColumn.Create<Meldanix.Data.IntegerColumn>( ColumnNames.CURRENCYFORMAT, _tableDef );
            /// <summary>
            /// This column represents all of the columns in the table.
            /// </summary>   
            public static readonly AllColumns All = DatabaseColumn.Create( new DatabaseColumn[]
             { 
                 PARSEFILENUM,
                 KEYTYPENUM,
                 ORDERNUM,
                 DEFAULTVALUE,
                 DATEFORMAT,
                 DATESEPARATOR,
                 CURRENCYFORMAT
             } );
        }
        /// <summary>
        /// This class defines the column names for this data object in the database.
        /// </summary>   
        public static class ColumnNames
        {
            public const string PARSEFILENUM = "parsefilenum";
            public const string KEYTYPENUM = "keytypenum";
            public const string ORDERNUM = "ordernum";
            public const string DEFAULTVALUE = "defaultvalue";
            public const string DATEFORMAT = "dateformat";
            public const string DATESEPARATOR = "dateseparator";
            public const string CURRENCYFORMAT = "currencyformat";
        }
        #region Private Properties

        private long _parsefilenum;
        private long _keytypenum;
        private long _ordernum;
        /// <summary>
        /// The default comes from the shared default string constant rather than null, so an unset
        /// value is never null before mapping.
        /// </summary>
        private string _defaultvalue = Common.Default.ONBASE_DEFAULT_STRING;
        private long _dateformat;
        private long _dateseparator;
        private long _currencyformat;

        [NonSerialized] private static string _tableName;

        #endregion

        /// <returns>The TableDefinition for this DataObject</returns>
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        #region Public Properties

        /// <summary>
        /// Property to access the _parsefilenum private property.
        /// </summary>
        public long parsefilenum
        {
            get => _parsefilenum;
            // The column name passed here names the field being set; it must belong to the same
            // column as the backing field.
            set => setFieldIfDifferent<long>( ref _parsefilenum, value, Columns.PARSEFILENUM.Name );
        }
        /// <summary>
        /// Property to access the _keytypenum private property.
        /// </summary>
        public long keytypenum
        {
            get => _keytypenum;
            set => setFieldIfDifferent<long>( ref _keytypenum, value, Columns.KEYTYPENUM.Name );
        }
        /// <summary>
        /// Property to access the _ordernum private property.
        /// </summary>
        public long ordernum
        {
            get => _ordernum;
            set => setFieldIfDifferent<long>( ref _ordernum, value, Columns.ORDERNUM.Name );
        }
        /// <summary>
        /// Property to access the _defaultvalue private property.
        /// </summary>
        public string defaultvalue
        {
            get => _defaultvalue;
            set => setFieldIfDifferent<string>( ref _defaultvalue, value, Columns.DEFAULTVALUE.Name );
        }
        /// <summary>
        /// Property to access the _dateformat private property.
        /// </summary>
        public long dateformat
        {
            get => _dateformat;
            set => setFieldIfDifferent<long>( ref _dateformat, value, Columns.DATEFORMAT.Name );
        }
        /// <summary>
        /// Property to access the _dateseparator private property.
        /// </summary>
        public long dateseparator
        {
            get => _dateseparator;
            set => setFieldIfDifferent<long>( ref _dateseparator, value, Columns.DATESEPARATOR.Name );
        }
        /// <summary>
        /// Property to access the _currencyformat private property.
        /// </summary>
        public long currencyformat
        {
            get => _currencyformat;
            set => setFieldIfDifferent<long>( ref _currencyformat, value, Columns.CURRENCYFORMAT.Name );
        }
        
        /// <returns>The name of this DataObject</returns>
        public static string TableName
        {
            get
            {
                // The name is built once from the type name, so renaming the class changes this
                // value. It matches the table name in initTableDef only while both are spelled the
                // same.
                if ( _tableName == null )
                    _tableName = typeof(rcmarparsefields).Name;
                return _tableName;
            }
        }

        #endregion

        #region Overriden Methods

        /// <summary>
        /// This method is used to initialize the property table, which contains a reference to all of the columns.
        /// </summary>
        protected override void InitializeColumns( DatabaseColumnBuilder builder )
        {
            // Each MapColumn pairs a backing field with its column by reference. A field left out
            // here is not moved between the object and its column.
            builder.SetMapAction( ( objectMapper ) =>
            {
                objectMapper.MapColumn( ref _parsefilenum, Columns.PARSEFILENUM );
                objectMapper.MapColumn( ref _keytypenum, Columns.KEYTYPENUM );
                objectMapper.MapColumn( ref _ordernum, Columns.ORDERNUM );
                objectMapper.MapColumn( ref _defaultvalue, Columns.DEFAULTVALUE );
                objectMapper.MapColumn( ref _dateformat, Columns.DATEFORMAT );
                objectMapper.MapColumn( ref _dateseparator, Columns.DATESEPARATOR );
                objectMapper.MapColumn( ref _currencyformat, Columns.CURRENCYFORMAT );
            } );
        }
        
        /// <summary>
        /// This table has no primary key and no generated key, so this deliberately does nothing.
        /// The caller must supply parsefilenum and the other values.
        /// </summary>
        public override void SetMaxnumKey( string dataSourceName )
        {
            
        }
        public override bool UseNonStandardKeyGeneration
        {
            get
            {
                return false;
            }
        }
        
        /// <summary>
        /// This class defines the table definition for this data object. It contains the database name, the columns,
        /// and the indexes. It should be identical to the database table definition.
        /// </summary>
        [NonSerialized]
        static private TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// This method initializes the table definition
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            // The array size must equal the number of columns defined below. Each Property string
            // must spell the backing field exactly as declared.
            ColumnDefinition[] colDef = new ColumnDefinition[7];

            colDef[0] = new ColumnDefinition( "parsefilenum", DataType.Integer );
            colDef[0].Property = "_parsefilenum";
            // No column here is primary or an identity, and every MaxNumKey is 0, so rows carry no
            // key of their own.
            colDef[0].IsPrimary = false;
            colDef[0].IsIdentity = false;
            colDef[0].MaxNumKey = 0;
            colDef[1] = new ColumnDefinition( "keytypenum", DataType.Integer );
            colDef[1].Property = "_keytypenum";
            colDef[1].IsPrimary = false;
            colDef[1].IsIdentity = false;
            colDef[1].MaxNumKey = 0;
            colDef[2] = new ColumnDefinition( "ordernum", DataType.Integer );
            colDef[2].Property = "_ordernum";
            colDef[2].IsPrimary = false;
            colDef[2].IsIdentity = false;
            colDef[2].MaxNumKey = 0;
            // This is the only text column and holds at most 255 characters.
            colDef[3] = new ColumnDefinition( "defaultvalue", DataType.Char, 255 );
            colDef[3].Property = "_defaultvalue";
            colDef[3].IsPrimary = false;
            colDef[3].IsIdentity = false;
            colDef[3].MaxNumKey = 0;
            colDef[4] = new ColumnDefinition( "dateformat", DataType.Integer );
            colDef[4].Property = "_dateformat";
            colDef[4].IsPrimary = false;
            colDef[4].IsIdentity = false;
            colDef[4].MaxNumKey = 0;
            colDef[5] = new ColumnDefinition( "dateseparator", DataType.Integer );
            colDef[5].Property = "_dateseparator";
            colDef[5].IsPrimary = false;
            colDef[5].IsIdentity = false;
            colDef[5].MaxNumKey = 0;
            colDef[6] = new ColumnDefinition( "currencyformat", DataType.Integer );
            colDef[6].Property = "_currencyformat";
            colDef[6].IsPrimary = false;
            colDef[6].IsIdentity = false;
            colDef[6].MaxNumKey = 0;

            // The one index, on parsefilenum, is not marked unique, so many field rows can share
            // one parse file.
            IndexDefinition[] indDef = new IndexDefinition[1];
            // This index and the table are placed in DbSpace.OnBase, while the other tables in
            // this module use DbSpace.Default.
            indDef[0] = new IndexDefinition( "rcmarparsefields1", new ColumnDefinition[] { colDef[0] }, DbSpace.OnBase );

            return new TableDefinition( "rcmarparsefields", colDef, indDef, DbSpace.OnBase,typeof(rcmarparsefields), "dranerel" );
        }

        #endregion
    }
}
