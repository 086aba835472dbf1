#pragma warning disable 1591
#pragma warning disable 169   //the field endpoint__ is never used warning
#pragma warning disable 649   //The management code just isn't setting the _____ field.

using System;
using Meldanix.ADCU;
using System.Data;
using Meldanix.Data;


namespace FenteLor
{
    #region mrconfcodelog

    // Table Definition:
    //
    // CREATE TABLE public.mrconfcodelog  (
    //   mrconfcodelognum INT NOT NULL,
    //   usernum INT,
    //   logdate TIMESTAMP,
    //   actionnum INT,
    //   subactionnum INT,
    //   confcodenum INT,
    //   mpinum INT,
    //   chtnum INT,
    //   itemnum INT,
    //   itemtypenum INT,
    //   messagetext VARCHAR(200),
    //   registernum INT,
    //   severityflag INT,
    //   tracelvl INT,
    //   flags INT,
    //   CONSTRAINT mrconfcodelog_pkey PRIMARY KEY (mrconfcodelognum)
    // )

    /// <summary>
    /// Class for storing and working with data in the following database table:
    /// 
    /// <code>
    /// CREATE TABLE public.mrconfcodelog  (
    ///   mrconfcodelognum INT NOT NULL,
    ///   usernum INT,
    ///   logdate TIMESTAMP,
    ///   actionnum INT,
    ///   subactionnum INT,
    ///   confcodenum INT,
    ///   mpinum INT,
    ///   chtnum INT,
    ///   itemnum INT,
    ///   itemtypenum INT,
    ///   messagetext VARCHAR(200),
    ///   registernum INT,
    ///   severityflag INT,
    ///   tracelvl INT,
    ///   flags INT,
    ///   CONSTRAINT mrconfcodelog_pkey PRIMARY KEY (mrconfcodelognum)
    /// )
    /// </code>
    /// </summary>
    [System.Serializable()]
    public sealed class mrconfcodelog : DataObject
    {
        /// <summary>
        /// The definition of the table this object references. Saved as a static member of the class for performance.
        /// </summary>
		[System.NonSerialized()] private static TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// Gets the definition of the table this object references.
        /// </summary>
        /// <returns>The table definition.</returns>
        protected internal override TableDefinition GetTableDefinition()
        {
            // All instances share the single definition built once in the static initializer.
            return _tableDef;
        }
        /// <summary>
        /// Simple DatabaseColumn objects for use in constructed queries. Even shorter than using Property_Accessor_Columns.
        /// </summary>
        /// <example>Queries.SelectAll&lt;mrconfcodelog&gt;().Where(mrconfcodelog.Columns.MRCONFCODELOGNUM.HasValue(5))</example>
        /// <example>
        ///     var query = Query.CreateSelect&lt;mrconfcodelog&gt;( columns: new DatabaseColumn[]
        ///     {
        ///         mrconfcodelog.Columns.MRCONFCODELOGNUM,
        ///     } );
        ///
        ///     return db.Execute( query.Where( mrconfcodelog.Columns.MRCONFCODELOGNUM.HasValue( 5 ) ) );
        /// </example>
        public static class Columns
        {
            /// <summary>
            /// Every column object here is bound to _tableDef, so the outer static definition has
            /// to exist before this class is used. Reading these fields triggers that initializer
            /// first.
            /// </summary>
            public static readonly IntegerColumn MRCONFCODELOGNUM = DatabaseColumn.Create<IntegerColumn>( "mrconfcodelognum", _tableDef );
            public static readonly IntegerColumn USERNUM = DatabaseColumn.Create<IntegerColumn>( "usernum", _tableDef );
            public static readonly DateTimeColumn LOGDATE = DatabaseColumn.Create<DateTimeColumn>( "logdate", _tableDef );
            public static readonly IntegerColumn ACTIONNUM = DatabaseColumn.Create<IntegerColumn>( "actionnum", _tableDef );
            public static readonly IntegerColumn SUBACTIONNUM = DatabaseColumn.Create<IntegerColumn>( "subactionnum", _tableDef );
            public static readonly IntegerColumn CONFCODENUM = DatabaseColumn.Create<IntegerColumn>( "confcodenum", _tableDef );
            public static readonly IntegerColumn MPINUM = DatabaseColumn.Create<IntegerColumn>( "mpinum", _tableDef );
            public static readonly IntegerColumn CHTNUM = DatabaseColumn.Create<IntegerColumn>( "chtnum", _tableDef );
            public static readonly IntegerColumn ITEMNUM = DatabaseColumn.Create<IntegerColumn>( "itemnum", _tableDef );
            public static readonly IntegerColumn ITEMTYPENUM = DatabaseColumn.Create<IntegerColumn>( "itemtypenum", _tableDef );
            public static readonly CharColumn MESSAGETEXT = DatabaseColumn.Create<CharColumn>( "messagetext", _tableDef );
            public static readonly IntegerColumn REGISTERNUM = DatabaseColumn.Create<IntegerColumn>( "registernum", _tableDef );
            public static readonly IntegerColumn SEVERITYFLAG = DatabaseColumn.Create<IntegerColumn>( "severityflag", _tableDef );
            public static readonly IntegerColumn TRACELVL = DatabaseColumn.Create<IntegerColumn>( "tracelvl", _tableDef );
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>( "flags", _tableDef );
            /// <summary>
            /// All holds the fifteen columns in the same order as the column array in initTableDef.
            /// A new column has to be added to both, and to the map action.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create( new DatabaseColumn[] { MRCONFCODELOGNUM, USERNUM, LOGDATE, ACTIONNUM, SUBACTIONNUM, CONFCODENUM, MPINUM, CHTNUM, ITEMNUM, ITEMTYPENUM, MESSAGETEXT, REGISTERNUM, SEVERITYFLAG, TRACELVL, FLAGS } );
        }
        /// <summary>
        /// String names for columns in the table. This can be less verbose than using DatabaseColumn.Columns. Useful for column indexer access but doesn't work well with queries.
        /// </summary>
        /// <example>Queries.ReportObject(dranerel, "my_query_name", new mrconfcodelog(), inParams, new string[] { mrconfcodelog.ColumnNames.MRCONFCODELOGNUM })</example>
        public static class ColumnNames
        {
            /// <summary>
            /// Each constant must equal the name passed to the matching ColumnDefinition in
            /// initTableDef.
            /// </summary>
            public const string MRCONFCODELOGNUM = "mrconfcodelognum";
            public const string USERNUM = "usernum";
            public const string LOGDATE = "logdate";
            public const string ACTIONNUM = "actionnum";
            public const string SUBACTIONNUM = "subactionnum";
            public const string CONFCODENUM = "confcodenum";
            public const string MPINUM = "mpinum";
            public const string CHTNUM = "chtnum";
            public const string ITEMNUM = "itemnum";
            public const string ITEMTYPENUM = "itemtypenum";
            public const string MESSAGETEXT = "messagetext";
            public const string REGISTERNUM = "registernum";
            public const string SEVERITYFLAG = "severityflag";
            public const string TRACELVL = "tracelvl";
            public const string FLAGS = "flags";
        }

        private long _mrconfcodelognum;
        /// <summary>
        /// Field that corresponds(s) to 1 database column(s): mrconfcodelognum
        /// </summary>
        
        public long mrconfcodelognum
        {
            get
            {
                return this._mrconfcodelognum;
            }
            set
            {
                setFieldIfDifferent<long>( ref this._mrconfcodelognum, value, "mrconfcodelognum" );
            }
        }

        private long _usernum;
        /// <summary>
        /// Field that corresponds(s) to 1 database column(s): usernum
        /// </summary>
        
        public long usernum
        {
            get
            {
                return this._usernum;
            }
            set
            {
                setFieldIfDifferent<long>( ref this._usernum, value, "usernum" );
            }
        }

        /// <summary>
        /// logdate starts from the shared default DateTime, not DateTime.MinValue, until it is set
        /// or loaded.
        /// </summary>
        private DateTime _logdate = Common.Default.ONBASE_DEFAULT_DATETIME;
        /// <summary>
        /// Field that corresponds(s) to 1 database column(s): logdate
        /// </summary>
        
        public DateTime logdate
        {
            get
            {
                return this._logdate;
            }
            set
            {
                setFieldIfDifferent<DateTime>( ref this._logdate, value, "logdate" );
            }
        }

        private long _actionnum;
        /// <summary>
        /// Field that corresponds(s) to 1 database column(s): actionnum
        /// </summary>
        
        public long actionnum
        {
            get
            {
                return this._actionnum;
            }
            set
            {
                setFieldIfDifferent<long>( ref this._actionnum, value, "actionnum" );
            }
        }

        private long _subactionnum;
        /// <summary>
        /// Field that corresponds(s) to 1 database column(s): subactionnum
        /// </summary>
        
        public long subactionnum
        {
            get
            {
                return this._subactionnum;
            }
            set
            {
                setFieldIfDifferent<long>( ref this._subactionnum, value, "subactionnum" );
            }
        }

        private long _confcodenum;
        /// <summary>
        /// Field that corresponds(s) to 1 database column(s): confcodenum
        /// </summary>
        
        public long confcodenum
        {
            get
            {
                return this._confcodenum;
            }
            set
            {
                setFieldIfDifferent<long>( ref this._confcodenum, value, "confcodenum" );
            }
        }

        private long _mpinum;
        /// <summary>
        /// Field that corresponds(s) to 1 database column(s): mpinum
        /// </summary>
        
        public long mpinum
        {
            get
            {
                return this._mpinum;
            }
            set
            {
                setFieldIfDifferent<long>( ref this._mpinum, value, "mpinum" );
            }
        }

        private long _chtnum;
        /// <summary>
        /// Field that corresponds(s) to 1 database column(s): chtnum
        /// </summary>
        
        public long chtnum
        {
            get
            {
                return this._chtnum;
            }
            set
            {
                setFieldIfDifferent<long>( ref this._chtnum, value, "chtnum" );
            }
        }

        private long _itemnum;
        /// <summary>
        /// Field that corresponds(s) to 1 database column(s): itemnum
        /// </summary>
        
        public long itemnum
        {
            get
            {
                return this._itemnum;
            }
            set
            {
                setFieldIfDifferent<long>( ref this._itemnum, value, "itemnum" );
            }
        }

        private long _itemtypenum;
        /// <summary>
        /// Field that corresponds(s) to 1 database column(s): itemtypenum
        /// </summary>
        
        public long itemtypenum
        {
            get
            {
                return this._itemtypenum;
            }
            set
            {
                setFieldIfDifferent<long>( ref this._itemtypenum, value, "itemtypenum" );
            }
        }

        /// <summary>
        /// messagetext starts from the shared default string rather than null.
        /// </summary>
        private string _messagetext = Common.Default.ONBASE_DEFAULT_STRING;
        /// <summary>
        /// Field that corresponds(s) to 1 database column(s): messagetext
        /// </summary>
        
        public string messagetext
        {
            get
            {
                return this._messagetext;
            }
            set
            {
                setFieldIfDifferent<string>( ref this._messagetext, value, "messagetext" );
            }
        }

        private long _registernum;
        /// <summary>
        /// Field that corresponds(s) to 1 database column(s): registernum
        /// </summary>
        
        public long registernum
        {
            get
            {
                return this._registernum;
            }
            set
            {
                setFieldIfDifferent<long>( ref this._registernum, value, "registernum" );
            }
        }

        private long _severityflag;
        /// <summary>
        /// Field that corresponds(s) to 1 database column(s): severityflag
        /// </summary>
        
        public long severityflag
        {
            get
            {
                return this._severityflag;
            }
            set
            {
                setFieldIfDifferent<long>( ref this._severityflag, value, "severityflag" );
            }
        }

        private long _tracelvl;
        /// <summary>
        /// Field that corresponds(s) to 1 database column(s): tracelvl
        /// </summary>
        
        public long tracelvl
        {
            get
            {
                return this._tracelvl;
            }
            set
            {
                setFieldIfDifferent<long>( ref this._tracelvl, value, "tracelvl" );
            }
        }

        private long _flags;
        /// <summary>
        /// Field that corresponds(s) to 1 database column(s): flags
        /// </summary>
        
        public long flags
        {
            get
            {
                return this._flags;
            }
            set
            {
                setFieldIfDifferent<long>( ref this._flags, value, "flags" );
            }
        }

        private static string _tableName;
        /// <summary>
        /// Gets table name for this DataObject type, can be used in Queries when you need access to the table name independent of an instance variable.
        /// </summary>
        public static string TableName
        {
            get
            {
                if ( _tableName == null )
                {
                    // The cached value is the type name, which equals the table name used in
                    // initTableDef. Renaming the class breaks that match.
                    _tableName = typeof( mrconfcodelog ).Name;
                }
                return _tableName;
            }
        }

        #region DataObject Method Implementation
        protected override void InitializeColumns( DatabaseColumnBuilder builder )
        {
            // Fields are bound by ref in the same order as the column list. A column left out here
            // is never filled from or written to the row.
            builder.SetMapAction(objectMapper => {
            	objectMapper.MapColumn(ref _mrconfcodelognum, Columns.MRCONFCODELOGNUM); 
            	objectMapper.MapColumn(ref _usernum, Columns.USERNUM); 
            	objectMapper.MapColumn(ref _logdate, Columns.LOGDATE); 
            	objectMapper.MapColumn(ref _actionnum, Columns.ACTIONNUM); 
            	objectMapper.MapColumn(ref _subactionnum, Columns.SUBACTIONNUM); 
            	objectMapper.MapColumn(ref _confcodenum, Columns.CONFCODENUM); 
            	objectMapper.MapColumn(ref _mpinum, Columns.MPINUM); 
            	objectMapper.MapColumn(ref _chtnum, Columns.CHTNUM); 
            	objectMapper.MapColumn(ref _itemnum, Columns.ITEMNUM); 
            	objectMapper.MapColumn(ref _itemtypenum, Columns.ITEMTYPENUM); 
            	objectMapper.MapColumn(ref _messagetext, Columns.MESSAGETEXT); 
            	objectMapper.MapColumn(ref _registernum, Columns.REGISTERNUM); 
            	objectMapper.MapColumn(ref _severityflag, Columns.SEVERITYFLAG); 
            	objectMapper.MapColumn(ref _tracelvl, Columns.TRACELVL); 
            	objectMapper.MapColumn(ref _flags, Columns.FLAGS); 
            } );
        }
        /// <summary>
        /// Generates a legacy max num key if needed. 
        /// </summary>
        /// <param name="dataSourceName"></param>
        /// <remarks>
        /// This can't be auto-generated in a consistent manner with the current constraints this is 
        /// primarily used for generating this keys used for document Upgrade only.
        /// </remarks>
        public override void SetMaxnumKey( string dataSourceName )
        {
            // A new key is drawn only while the key is still 0. An explicit or loaded key
            // survives, and calling this twice draws only one key.
            if ( this.mrconfcodelognum == 0 )
            {
                // The key comes from the MRConfCodeLogNum legacy counter for the named data
                // source. The key column is not an identity column.
                this.mrconfcodelognum = KeyGenerator.GenerateLegacyKey( dataSourceName, LegacyKeys.MRConfCodeLogNum );
            }
        }

        public override bool UseNonStandardKeyGeneration
        {
            get
            {
                return false;
            }
        }
        #endregion

        internal static TableDefinition initTableDef()
        {
            ColumnDefinition cd1 = new ColumnDefinition( "mrconfcodelognum", DataType.INTEGER );
            cd1.Property = "_mrconfcodelognum";
            cd1.IsPrimary = true;
            cd1.IsIdentity = false;
            // The primary key is the only column in this table with a nonzero MaxNumKey.
            cd1.MaxNumKey = 931;
            ColumnDefinition cd2 = new ColumnDefinition( "usernum", DataType.INTEGER );
            cd2.Property = "_usernum";
            cd2.IsPrimary = false;
            cd2.IsIdentity = false;
            cd2.MaxNumKey = 0;
            // logdate is the one DATETIME column. It maps to the DateTime field and the
            // DateTimeColumn declared above.
            ColumnDefinition cd3 = new ColumnDefinition( "logdate", DataType.DATETIME );
            cd3.Property = "_logdate";
            cd3.IsPrimary = false;
            cd3.IsIdentity = false;
            cd3.MaxNumKey = 0;
            ColumnDefinition cd4 = new ColumnDefinition( "actionnum", DataType.INTEGER );
            cd4.Property = "_actionnum";
            cd4.IsPrimary = false;
            cd4.IsIdentity = false;
            cd4.MaxNumKey = 0;
            ColumnDefinition cd5 = new ColumnDefinition( "subactionnum", DataType.INTEGER );
            cd5.Property = "_subactionnum";
            cd5.IsPrimary = false;
            cd5.IsIdentity = false;
            cd5.MaxNumKey = 0;
            ColumnDefinition cd6 = new ColumnDefinition( "confcodenum", DataType.INTEGER );
            cd6.Property = "_confcodenum";
            cd6.IsPrimary = false;
            cd6.IsIdentity = false;
            cd6.MaxNumKey = 0;
            ColumnDefinition cd7 = new ColumnDefinition( "mpinum", DataType.INTEGER );
            cd7.Property = "_mpinum";
            cd7.IsPrimary = false;
            cd7.IsIdentity = false;
            cd7.MaxNumKey = 0;
            ColumnDefinition cd8 = new ColumnDefinition( "chtnum", DataType.INTEGER );
            cd8.Property = "_chtnum";
            cd8.IsPrimary = false;
            cd8.IsIdentity = false;
            cd8.MaxNumKey = 0;
            ColumnDefinition cd9 = new ColumnDefinition( "itemnum", DataType.INTEGER );
            cd9.Property = "_itemnum";
            cd9.IsPrimary = false;
            cd9.IsIdentity = false;
            cd9.MaxNumKey = 0;
            ColumnDefinition cd10 = new ColumnDefinition( "itemtypenum", DataType.INTEGER );
            cd10.Property = "_itemtypenum";
            cd10.IsPrimary = false;
            cd10.IsIdentity = false;
            cd10.MaxNumKey = 0;
            DataType type11 = DataType.StringFixedLength;
            // The length 200 matches messagetext VARCHAR(200) in the table definition.
            ColumnDefinition cd11 = new ColumnDefinition( "messagetext", type11, 200 );
            cd11.Property = "_messagetext";
            cd11.IsPrimary = false;
            cd11.IsIdentity = false;
            cd11.MaxNumKey = 0;
            ColumnDefinition cd12 = new ColumnDefinition( "registernum", DataType.INTEGER );
            cd12.Property = "_registernum";
            cd12.IsPrimary = false;
            cd12.IsIdentity = false;
            cd12.MaxNumKey = 0;
            ColumnDefinition cd13 = new ColumnDefinition( "severityflag", DataType.INTEGER );
            cd13.Property = "_severityflag";
            cd13.IsPrimary = false;
            cd13.IsIdentity = false;
            cd13.MaxNumKey = 0;
            ColumnDefinition cd14 = new ColumnDefinition( "tracelvl", DataType.INTEGER );
            cd14.Property = "_tracelvl";
            cd14.IsPrimary = false;
            cd14.IsIdentity = false;
            cd14.MaxNumKey = 0;
            ColumnDefinition cd15 = new ColumnDefinition( "flags", DataType.INTEGER );
            cd15.Property = "_flags";
            cd15.IsPrimary = false;
            cd15.IsIdentity = false;
            cd15.MaxNumKey = 0;

            ColumnDefinition[] col = new ColumnDefinition[15];
            col[ 0 ] = cd1;
            col[ 1 ] = cd2;
            col[ 2 ] = cd3;
            col[ 3 ] = cd4;
            col[ 4 ] = cd5;
            col[ 5 ] = cd6;
            col[ 6 ] = cd7;
            col[ 7 ] = cd8;
            col[ 8 ] = cd9;
            col[ 9 ] = cd10;
            col[ 10 ] = cd11;
            col[ 11 ] = cd12;
            col[ 12 ] = cd13;
            col[ 13 ] = cd14;
            col[ 14 ] = cd15;
            IndexDefinition[] idx1 = new IndexDefinition[5];
            // None of the five indexes is marked unique. Uniqueness of the log key rests on the
            // primary key alone.
            idx1[0] = new IndexDefinition("mrconfcodelog1", new ColumnDefinition[]{cd7}, DbSpace.DbSpace10);
        idx1[1] = new IndexDefinition("mrconfcodelog2", new ColumnDefinition[]{cd8}, DbSpace.DbSpace10);
        idx1[2] = new IndexDefinition("mrconfcodelog3", new ColumnDefinition[]{cd9}, DbSpace.DbSpace10);
        idx1[3] = new IndexDefinition("mrconfcodelog4", new ColumnDefinition[]{cd2}, DbSpace.DbSpace10);
        // This index is composite with logdate first and actionnum second. Its column order
        // follows this array, so keep cd3 ahead of cd4.
        idx1[4] = new IndexDefinition("mrconfcodelog5", new ColumnDefinition[]{cd3, cd4}, DbSpace.DbSpace10);
        IndexDefinition[] idx = idx1;
            // This table and its indexes use DbSpace 10, while the other tables in this group use
            // 8.
            return new TableDefinition( "mrconfcodelog", col, idx, DbSpace.DbSpace10, typeof( mrconfcodelog ), "dranerel" );
        }
    }
    #endregion
}
#pragma warning restore 169 // never used field
#pragma warning restore 649 // _ _ = null warnings
#pragma warning restore 1591
