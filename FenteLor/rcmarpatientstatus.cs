using System;
using Meldanix.Data;

namespace FenteLor
{
    /// <summary>
    /// This class defines the structure of the rcmarpatientstatus data object.
    /// </summary>
    [Serializable]
    public sealed class rcmarpatientstatus : DataObject
    {
        /// <summary>
        /// This class defines the columns for the Keys field of the table rcmarpatientstatus.
        /// </summary>
        public static class Columns
        {
            /// <summary>
            /// This column represents the rcmarpatstatnum field.
            /// </summary>
            public static readonly Meldanix.Data.IntegerColumn RCMARPATSTATNUM = DatabaseColumn.Create<Meldanix.Data.IntegerColumn>( ColumnNames.RCMARPATSTATNUM, _tableDef );
            /// <summary>
            /// This column represents the rcmpatientstatus field.
            /// </summary>
            public static readonly Meldanix.Data.CharColumn RCMPATIENTSTATUS = DatabaseColumn.Create<Meldanix.Data.CharColumn>( ColumnNames.RCMPATIENTSTATUS, _tableDef );
            /// <summary>
            /// This column represents all of the columns in the table.
            /// </summary>   
            public static readonly AllColumns All = DatabaseColumn.Create( new DatabaseColumn[]
             { 
                 RCMARPATSTATNUM,
                 RCMPATIENTSTATUS
             } );
        }
        /// <summary>
        /// This class defines the column names for this data object in the database.
        /// </summary>   
        public static class ColumnNames
        {
            public const string RCMARPATSTATNUM = "rcmarpatstatnum";
            public const string RCMPATIENTSTATUS = "rcmpatientstatus";
        }
        #region Private Properties

        private long _rcmarpatstatnum;
        /// <summary>
        /// The status text starts at the shared default string rather than null.
        /// </summary>
        private string _rcmpatientstatus = Common.Default.ONBASE_DEFAULT_STRING;

        [NonSerialized] private static string _tableName;

        #endregion

        /// <returns>The TableDefinition for this DataObject</returns>
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        #region Public Properties

        /// <summary>
        /// Property to access the _rcmarpatstatnum private property.
        /// </summary>
        public long rcmarpatstatnum
        {
            get => _rcmarpatstatnum;
            // The column name passed here names the field being set; it must belong to the same
            // column as the backing field.
            set => setFieldIfDifferent<long>( ref _rcmarpatstatnum, value, Columns.RCMARPATSTATNUM.Name );
        }
        /// <summary>
        /// Property to access the _rcmpatientstatus private property.
        /// </summary>
        public string rcmpatientstatus
        {
            get => _rcmpatientstatus;
            set => setFieldIfDifferent<string>( ref _rcmpatientstatus, value, Columns.RCMPATIENTSTATUS.Name );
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
                    _tableName = typeof(rcmarpatientstatus).Name;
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
            builder.SetMapAction( ( objectMapper ) =>
            {
                objectMapper.MapColumn( ref _rcmarpatstatnum, Columns.RCMARPATSTATNUM );
                objectMapper.MapColumn( ref _rcmpatientstatus, Columns.RCMPATIENTSTATUS );
            } );
        }
        
        public override void SetMaxnumKey( string dataSourceName )
        {
            // A value of 0 means the key is not yet assigned. A nonzero key set by the caller is
            // kept, so a key is drawn only once per object.
            if (rcmarpatstatnum == 0)
            {
                // The key comes from the legacy counter named RCMARPatientStatusNum. This counter
                // is separate from the one used for patient rows.
                rcmarpatstatnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.RCMARPatientStatusNum);
            }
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
            // The array size must equal the two columns defined below. Each Property string must
            // spell the backing field exactly as declared.
            ColumnDefinition[] colDef = new ColumnDefinition[2];

            colDef[0] = new ColumnDefinition( "rcmarpatstatnum", DataType.Integer );
            colDef[0].Property = "_rcmarpatstatnum";
            // This column is primary but not an identity, so its values come from SetMaxnumKey.
            colDef[0].IsPrimary = true;
            colDef[0].IsIdentity = false;
            colDef[0].MaxNumKey = 1306;
            // A status text holds at most 20 characters.
            colDef[1] = new ColumnDefinition( "rcmpatientstatus", DataType.Char, 20 );
            colDef[1].Property = "_rcmpatientstatus";
            colDef[1].IsPrimary = false;
            colDef[1].IsIdentity = false;
            colDef[1].MaxNumKey = 0;

            IndexDefinition[] indDef = new IndexDefinition[1];
            indDef[0] = new IndexDefinition( "rcmarpatientstatus1", new ColumnDefinition[] { colDef[0] }, DbSpace.Default );
            // The unique key index keeps status numbers distinct. Status text is not indexed, so
            // the same text may appear in more than one row.
            indDef[0].IsUnique = true;

            return new TableDefinition( "rcmarpatientstatus", colDef, indDef, DbSpace.Default,typeof(rcmarpatientstatus), "dranerel" );
        }

        #endregion
    }
}
