using System;

using Meldanix.Data;

namespace FenteLor
{
    /// <summary>
    /// Row object for the longquerylog table, one row per logged slow query. Its single key,
    /// longquerynum, comes from the legacy key generator.
    /// </summary>
    [Serializable]
    public sealed class longquerylog:DataObject
    {
        #region Private Member Variable and Properties
        /// <summary>
        /// The class used to define the table this data object represents
        /// </summary>
        [NonSerialized] private static TableDefinition _tableDef = initTableDef();
        /// <summary>
        /// Gets the table definition.
        /// </summary>
        /// <returns>The table definition.</returns>
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }
        /// <summary>
        /// Gets or sets the longquerynum field
        /// </summary>
        /// <returns>
        /// The value for the longquerynum field
        /// </returns>
        public long longquerynum
        {
          get{ return _longquerynum; }
          set
          {
            // Zero means no key has been assigned yet. SetMaxnumKey only generates a key while
            // this value is 0.
            base.setFieldIfDifferent<long>( ref _longquerynum, value, "longquerynum" );
          }
        }
        /// <summary>
        /// Gets or sets the usernum field
        /// </summary>
        /// <returns>
        /// The value for the usernum field
        /// </returns>
        public long usernum
        {
          get{ return _usernum; }
          set
          {
            base.setFieldIfDifferent<long>( ref _usernum, value, "usernum" );
          }
        }
        /// <summary>
        /// Gets or sets the registernum field
        /// </summary>
        /// <returns>
        /// The value for the registernum field
        /// </returns>
        public long registernum
        {
          get{ return _registernum; }
          set
          {
            base.setFieldIfDifferent<long>( ref _registernum, value, "registernum" );
          }
        }
        /// <summary>
        /// Gets or sets the secondsduration field
        /// </summary>
        /// <returns>
        /// The value for the secondsduration field
        /// </returns>
        public long secondsduration
        {
          get{ return _secondsduration; }
          set
          {
            // Stored as an integer number of seconds, so any fraction of a second is lost.
            base.setFieldIfDifferent<long>( ref _secondsduration, value, "secondsduration" );
          }
        }
        /// <summary>
        /// Gets or sets the querytime field
        /// </summary>
        /// <returns>
        /// The value for the querytime field
        /// </returns>
        public DateTime querytime
        {
          get{ return _querytime; }
          set
          {
            base.setFieldIfDifferent<DateTime>( ref _querytime, value, "querytime" );
          }
        }
        /// <summary>
        /// Gets or sets the fromclause field
        /// </summary>
        /// <returns>
        /// The value for the fromclause field
        /// </returns>
        public string fromclause
        {
          get{ return _fromclause; }
          set
          {
            // The stored column is Char of length 200, far shorter than sqlstatement.
            base.setFieldIfDifferent<string>( ref _fromclause, value, "fromclause" );
          }
        }
        /// <summary>
        /// Gets or sets the sqlstatement field
        /// </summary>
        /// <returns>
        /// The value for the sqlstatement field
        /// </returns>
        public string sqlstatement
        {
          get{ return _sqlstatement; }
          set
          {
            // The stored column is Varchar of length 64000. Text longer than that will not fit the
            // column.
            base.setFieldIfDifferent<string>( ref _sqlstatement, value, "sqlstatement" );
          }
        }
        #endregion

        #region Public Methods, Constructor and Properties

        /// <summary>
        /// Class Settings
        /// </summary>
        public longquerylog( ):base()
        {
        }            
        /// <summary>
        /// The name of the database table for this object.
        /// </summary>
        public static string TableName
        {
            get 
            { 
                // Lazy and racy, but harmless: every thread stores the same class-name string.
                if( _tableName == null )
                {
                    _tableName = typeof( longquerylog ).Name; 
                }
                return _tableName; 
            }
        }
        #region Columns
        /// <summary>
        /// The data columns for this object matched to match the field names 
        /// stored in the database.
        /// </summary>
        public static class Columns
        {    
            /// <summary>
            /// The data column for the field named longquerynum.
            /// </summary>
            public static readonly IntegerColumn LONGQUERYNUM = DatabaseColumn.Create<IntegerColumn>("longquerynum", _tableDef);
        
            /// <summary>
            /// The data column for the field named usernum.
            /// </summary>
            public static readonly IntegerColumn USERNUM = DatabaseColumn.Create<IntegerColumn>("usernum", _tableDef);
        
            /// <summary>
            /// The data column for the field named registernum.
            /// </summary>
            public static readonly IntegerColumn REGISTERNUM = DatabaseColumn.Create<IntegerColumn>("registernum", _tableDef);
        
            /// <summary>
            /// The data column for the field named secondsduration.
            /// </summary>
            public static readonly IntegerColumn SECONDSDURATION = DatabaseColumn.Create<IntegerColumn>("secondsduration", _tableDef);
        
            /// <summary>
            /// The data column for the field named querytime.
            /// </summary>
            public static readonly DateTimeColumn QUERYTIME = DatabaseColumn.Create<DateTimeColumn>("querytime", _tableDef);
        
            /// <summary>
            /// The data column for the field named fromclause.
            /// </summary>
            public static readonly CharColumn FROMCLAUSE = DatabaseColumn.Create<CharColumn>("fromclause", _tableDef);
        
            /// <summary>
            /// The data column for the field named sqlstatement.
            /// </summary>
            public static readonly VarcharColumn SQLSTATEMENT = DatabaseColumn.Create<VarcharColumn>("sqlstatement", _tableDef);
        
            /// <summary>
            /// All of the columns for this data object.
            /// </summary>        
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[]{LONGQUERYNUM,USERNUM,REGISTERNUM,SECONDSDURATION,QUERYTIME,FROMCLAUSE,SQLSTATEMENT});

        }
        #endregion
        #region Column Names
        /// <summary>
        /// The data column names for fields in this data object.
        /// </summary>
        public static class ColumnNames 
        {
            /// <summary>
            /// The field name for the field named longquerynum.
            /// </summary>
            public const string LONGQUERYNUM = "longquerynum";
            /// <summary>
            /// The field name for the field named usernum.
            /// </summary>
            public const string USERNUM = "usernum";
            /// <summary>
            /// The field name for the field named registernum.
            /// </summary>
            public const string REGISTERNUM = "registernum";
            /// <summary>
            /// The field name for the field named secondsduration.
            /// </summary>
            public const string SECONDSDURATION = "secondsduration";
            /// <summary>
            /// The field name for the field named querytime.
            /// </summary>
            public const string QUERYTIME = "querytime";
            /// <summary>
            /// The field name for the field named fromclause.
            /// </summary>
            public const string FROMCLAUSE = "fromclause";
            /// <summary>
            /// The field name for the field named sqlstatement.
            /// </summary>
            public const string SQLSTATEMENT = "sqlstatement";
        }
        #endregion
        #endregion

#region Protected OnBase Methods

        /// <summary>
        /// Called when a legacy max is not found to set the keys value.
        /// </summary>
        public override void SetMaxnumKey( string dataSourceName )
        {
            // A key that is already nonzero is kept, so a caller-assigned key is never
            // overwritten. Calling this again after a key is set does nothing.
            if ( this.longquerynum == 0 )
            {
                // The key is drawn from the LongQueryLog legacy sequence for the given data
                // source. Each call with a zero key takes a new value.
                this.longquerynum = KeyGenerator.GenerateLegacyKey ( dataSourceName, LegacyKeys.LongQueryLog );
            }
        }

        /// <summary>
        /// Override this function to indicate that an enity should not use standard key generation.
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            // This stays false even though keys come from the legacy generator. That path runs
            // through SetMaxnumKey, not through non-standard generation.
            get { return false; }
        }
        
    #region public methods
    /// <summary>
    /// Initializes a table definition for this data object.
    /// </summary>
    internal static TableDefinition initTableDef( )
    {
        ColumnDefinition longquerynum = new ColumnDefinition("longquerynum", DataType.Integer);
        longquerynum.Property = "_longquerynum";
        longquerynum.IsPrimary = true;
        longquerynum.IsIdentity = false;
        // A nonzero MaxNumKey marks this column for legacy key generation. It pairs with
        // LegacyKeys.LongQueryLog in SetMaxnumKey, so the two should be changed together.
        longquerynum.MaxNumKey = 119;
        ColumnDefinition usernum = new ColumnDefinition("usernum", DataType.Integer);
        usernum.Property = "_usernum";
        usernum.IsPrimary = false;
        usernum.IsIdentity = false;
        usernum.MaxNumKey = 0;
        ColumnDefinition registernum = new ColumnDefinition("registernum", DataType.Integer);
        registernum.Property = "_registernum";
        registernum.IsPrimary = false;
        registernum.IsIdentity = false;
        registernum.MaxNumKey = 0;
        ColumnDefinition secondsduration = new ColumnDefinition("secondsduration", DataType.Integer);
        secondsduration.Property = "_secondsduration";
        secondsduration.IsPrimary = false;
        secondsduration.IsIdentity = false;
        secondsduration.MaxNumKey = 0;
        ColumnDefinition querytime = new ColumnDefinition("querytime", DataType.DateTime);
        querytime.Property = "_querytime";
        querytime.IsPrimary = false;
        querytime.IsIdentity = false;
        querytime.MaxNumKey = 0;
        ColumnDefinition fromclause = new ColumnDefinition("fromclause", DataType.Char, 200);
        fromclause.Property = "_fromclause";
        fromclause.IsPrimary = false;
        fromclause.IsIdentity = false;
        fromclause.MaxNumKey = 0;
        // Varchar with a length of 64000 holds the full statement text. fromclause, at Char 200,
        // keeps only a short part.
        ColumnDefinition sqlstatement = new ColumnDefinition("sqlstatement", DataType.Varchar, 64000);
        sqlstatement.Property = "_sqlstatement";
        sqlstatement.IsPrimary = false;
        sqlstatement.IsIdentity = false;
        sqlstatement.MaxNumKey = 0;
        // This is the only index. It serves time-range queries, optionally narrowed by user. The
        // key column longquerynum is not part of it.
        IndexDefinition longquerylog1 = new IndexDefinition("longquerylog1", new ColumnDefinition[]{querytime,usernum}, DbSpace.Default);
        return new TableDefinition( "longquerylog", new ColumnDefinition[]{longquerynum,usernum,registernum,secondsduration,querytime,fromclause,sqlstatement},
             new IndexDefinition[]{ longquerylog1 },  DbSpace.Default, typeof( longquerylog ), "dranerel");
    }
    #endregion
#endregion











        /// <summary>
        /// The database column to data object property mappings for this object
        /// type.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // Each field must be mapped to its matching Columns entry, or it is skipped when rows
            // are loaded and saved.
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref _longquerynum, Columns.LONGQUERYNUM);
                objectMapper.MapColumn(ref _usernum, Columns.USERNUM);
                objectMapper.MapColumn(ref _registernum, Columns.REGISTERNUM);
                objectMapper.MapColumn(ref _secondsduration, Columns.SECONDSDURATION);
                objectMapper.MapColumn(ref _querytime, Columns.QUERYTIME);
                objectMapper.MapColumn(ref _fromclause, Columns.FROMCLAUSE);
                objectMapper.MapColumn(ref _sqlstatement, Columns.SQLSTATEMENT);
            });
        }
        #region Private Member Fields 
        private long _longquerynum;
        private long _usernum;
        private long _registernum;
        private long _secondsduration;
        /// <summary>
        /// Defaults avoid null or MinValue on new rows. querytime starts at the shared default date
        /// until the caller sets it.
        /// </summary>
        private DateTime _querytime = Common.Default.ONBASE_DEFAULT_DATETIME;
        private string _fromclause = Common.Default.ONBASE_DEFAULT_STRING;
        private string _sqlstatement = Common.Default.ONBASE_DEFAULT_STRING;
        private static string _tableName;
        #endregion
    }
}
