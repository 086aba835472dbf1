using System;

using Meldanix.Data;

namespace FenteLor
{
    /// <summary>
    /// Row object for the loggeduser table, with one entry per logged-in session. The three key
    /// columns usernum, producttype and registernum together identify a row.
    /// </summary>
    [Serializable]
    public sealed class loggeduser:DataObject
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
            // Every instance shares this single static definition, so changing it affects all
            // loggeduser objects.
            return _tableDef;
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
            // The string is the column name, not the property name. It must match the
            // ColumnDefinition name so a change is recorded against the right column.
            base.setFieldIfDifferent<long>( ref _usernum, value, "usernum" );
          }
        }
        /// <summary>
        /// Gets or sets the producttype field
        /// </summary>
        /// <returns>
        /// The value for the producttype field
        /// </returns>
        public long producttype
        {
          get{ return _producttype; }
          set
          {
            // producttype is part of the three-column primary key. Changing it on a loaded row
            // changes which row the object identifies.
            base.setFieldIfDifferent<long>( ref _producttype, value, "producttype" );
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
            // registernum is the third primary key column. It also leads its own index,
            // loggeduser2, for lookups by register alone.
            base.setFieldIfDifferent<long>( ref _registernum, value, "registernum" );
          }
        }
        /// <summary>
        /// Gets or sets the checkin field
        /// </summary>
        /// <returns>
        /// The value for the checkin field
        /// </returns>
        public long checkin
        {
          get{ return _checkin; }
          set
          {
            // checkin is not a key, but it is the last column of index loggeduser4, after
            // producttype and heartbeat.
            base.setFieldIfDifferent<long>( ref _checkin, value, "checkin" );
          }
        }
        /// <summary>
        /// Gets or sets the heartbeat field
        /// </summary>
        /// <returns>
        /// The value for the heartbeat field
        /// </returns>
        public long heartbeat
        {
          get{ return _heartbeat; }
          set
          {
            // heartbeat sits in the middle of index loggeduser4. That index serves queries
            // filtered by producttype and then by heartbeat.
            base.setFieldIfDifferent<long>( ref _heartbeat, value, "heartbeat" );
          }
        }
        /// <summary>
        /// Gets or sets the numlocks field
        /// </summary>
        /// <returns>
        /// The value for the numlocks field
        /// </returns>
        public long numlocks
        {
          get{ return _numlocks; }
          set
          {
            base.setFieldIfDifferent<long>( ref _numlocks, value, "numlocks" );
          }
        }
        /// <summary>
        /// Gets or sets the sessionid field
        /// </summary>
        /// <returns>
        /// The value for the sessionid field
        /// </returns>
        public long sessionid
        {
          get{ return _sessionid; }
          set
          {
            base.setFieldIfDifferent<long>( ref _sessionid, value, "sessionid" );
          }
        }
        /// <summary>
        /// Gets or sets the sessionguid field
        /// </summary>
        /// <returns>
        /// The value for the sessionguid field
        /// </returns>
        public string sessionguid
        {
          get{ return _sessionguid; }
          set
          {
            // The stored column is Char of length 100. Callers must keep the value within that
            // length.
            base.setFieldIfDifferent<string>( ref _sessionguid, value, "sessionguid" );
          }
        }
        /// <summary>
        /// Gets or sets the terminalsessionid field
        /// </summary>
        /// <returns>
        /// The value for the terminalsessionid field
        /// </returns>
        public long terminalsessionid
        {
          get{ return _terminalsessionid; }
          set
          {
            base.setFieldIfDifferent<long>( ref _terminalsessionid, value, "terminalsessionid" );
          }
        }
        /// <summary>
        /// Gets or sets the flags field
        /// </summary>
        /// <returns>
        /// The value for the flags field
        /// </returns>
        public long flags
        {
          get{ return _flags; }
          set
          {
            base.setFieldIfDifferent<long>( ref _flags, value, "flags" );
          }
        }
        /// <summary>
        /// Gets or sets the machineid field
        /// </summary>
        /// <returns>
        /// The value for the machineid field
        /// </returns>
        public string machineid
        {
          get{ return _machineid; }
          set
          {
            // The stored column is Char of length 50, half the width of sessionguid.
            base.setFieldIfDifferent<string>( ref _machineid, value, "machineid" );
          }
        }
        /// <summary>
        /// Gets or sets the machineidtype field
        /// </summary>
        /// <returns>
        /// The value for the machineidtype field
        /// </returns>
        public long machineidtype
        {
          get{ return _machineidtype; }
          set
          {
            base.setFieldIfDifferent<long>( ref _machineidtype, value, "machineidtype" );
          }
        }
        #endregion

        #region Public Methods, Constructor and Properties

        /// <summary>
        /// Class Settings
        /// </summary>
        public loggeduser( ):base()
        {
        }            
        /// <summary>
        /// The name of the database table for this object.
        /// </summary>
        public static string TableName
        {
            get 
            { 
                // The name is filled in lazily. If two threads race here, both write the same
                // string, so the result does not change. It follows the class name, so renaming
                // the class renames the table it reports.
                if( _tableName == null )
                {
                    _tableName = typeof( loggeduser ).Name; 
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
            /// The data column for the field named usernum.
            /// </summary>
            public static readonly IntegerColumn USERNUM = DatabaseColumn.Create<IntegerColumn>("usernum", _tableDef);
        
            /// <summary>
            /// The data column for the field named producttype.
            /// </summary>
            public static readonly IntegerColumn PRODUCTTYPE = DatabaseColumn.Create<IntegerColumn>("producttype", _tableDef);
        
            /// <summary>
            /// The data column for the field named registernum.
            /// </summary>
            public static readonly IntegerColumn REGISTERNUM = DatabaseColumn.Create<IntegerColumn>("registernum", _tableDef);
        
            /// <summary>
            /// The data column for the field named checkin.
            /// </summary>
            public static readonly IntegerColumn CHECKIN = DatabaseColumn.Create<IntegerColumn>("checkin", _tableDef);
        
            /// <summary>
            /// The data column for the field named heartbeat.
            /// </summary>
            public static readonly IntegerColumn HEARTBEAT = DatabaseColumn.Create<IntegerColumn>("heartbeat", _tableDef);
        
            /// <summary>
            /// The data column for the field named numlocks.
            /// </summary>
            public static readonly IntegerColumn NUMLOCKS = DatabaseColumn.Create<IntegerColumn>("numlocks", _tableDef);
        
            /// <summary>
            /// The data column for the field named sessionid.
            /// </summary>
            public static readonly IntegerColumn SESSIONID = DatabaseColumn.Create<IntegerColumn>("sessionid", _tableDef);
        
            /// <summary>
            /// The data column for the field named sessionguid.
            /// </summary>
            public static readonly CharColumn SESSIONGUID = DatabaseColumn.Create<CharColumn>("sessionguid", _tableDef);
        
            /// <summary>
            /// The data column for the field named terminalsessionid.
            /// </summary>
            public static readonly IntegerColumn TERMINALSESSIONID = DatabaseColumn.Create<IntegerColumn>("terminalsessionid", _tableDef);
        
            /// <summary>
            /// The data column for the field named flags.
            /// </summary>
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
        
            /// <summary>
            /// The data column for the field named machineid.
            /// </summary>
            public static readonly CharColumn MACHINEID = DatabaseColumn.Create<CharColumn>("machineid", _tableDef);
        
            /// <summary>
            /// The data column for the field named machineidtype.
            /// </summary>
            public static readonly IntegerColumn MACHINEIDTYPE = DatabaseColumn.Create<IntegerColumn>("machineidtype", _tableDef);
        
            /// <summary>
            /// All of the columns for this data object.
            /// </summary>        
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[]{USERNUM,PRODUCTTYPE,REGISTERNUM,CHECKIN,HEARTBEAT,NUMLOCKS,SESSIONID,SESSIONGUID,TERMINALSESSIONID,FLAGS,MACHINEID,MACHINEIDTYPE});

        }
        #endregion
        #region Column Names
        /// <summary>
        /// The data column names for fields in this data object.
        /// </summary>
        public static class ColumnNames 
        {
            /// <summary>
            /// The field name for the field named usernum.
            /// </summary>
            public const string USERNUM = "usernum";
            /// <summary>
            /// The field name for the field named producttype.
            /// </summary>
            public const string PRODUCTTYPE = "producttype";
            /// <summary>
            /// The field name for the field named registernum.
            /// </summary>
            public const string REGISTERNUM = "registernum";
            /// <summary>
            /// The field name for the field named checkin.
            /// </summary>
            public const string CHECKIN = "checkin";
            /// <summary>
            /// The field name for the field named heartbeat.
            /// </summary>
            public const string HEARTBEAT = "heartbeat";
            /// <summary>
            /// The field name for the field named numlocks.
            /// </summary>
            public const string NUMLOCKS = "numlocks";
            /// <summary>
            /// The field name for the field named sessionid.
            /// </summary>
            public const string SESSIONID = "sessionid";
            /// <summary>
            /// The field name for the field named sessionguid.
            /// </summary>
            public const string SESSIONGUID = "sessionguid";
            /// <summary>
            /// The field name for the field named terminalsessionid.
            /// </summary>
            public const string TERMINALSESSIONID = "terminalsessionid";
            /// <summary>
            /// The field name for the field named flags.
            /// </summary>
            public const string FLAGS = "flags";
            /// <summary>
            /// The field name for the field named machineid.
            /// </summary>
            public const string MACHINEID = "machineid";
            /// <summary>
            /// The field name for the field named machineidtype.
            /// </summary>
            public const string MACHINEIDTYPE = "machineidtype";
        }
        #endregion
        #endregion

#region Protected OnBase Methods

        /// <summary>
        /// Called when a legacy max is not found to set the keys value.
        /// </summary>
        public override void SetMaxnumKey( string dataSourceName )
        {
          
        }

        /// <summary>
        /// Override this function to indicate that an enity should not use standard key generation.
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            // False means this table uses the standard key path. No key is generated here.
            get { return false; }
        }
        
    #region public methods
    /// <summary>
    /// Initializes a table definition for this data object.
    /// </summary>
    internal static TableDefinition initTableDef( )
    {
        // Each ColumnDefinition pairs a database column name with the private field named in
        // Property. The Property string must match the field declared below exactly.
        ColumnDefinition usernum = new ColumnDefinition("usernum", DataType.Integer);
        usernum.Property = "_usernum";
        // usernum, producttype and registernum are all marked primary, which gives a composite
        // key. None of them is an identity column, so the caller supplies every part.
        usernum.IsPrimary = true;
        usernum.IsIdentity = false;
        // A MaxNumKey of 0 leaves this column out of legacy max-key generation. That matches the
        // empty SetMaxnumKey.
        usernum.MaxNumKey = 0;
        ColumnDefinition producttype = new ColumnDefinition("producttype", DataType.Integer);
        producttype.Property = "_producttype";
        producttype.IsPrimary = true;
        producttype.IsIdentity = false;
        producttype.MaxNumKey = 0;
        ColumnDefinition registernum = new ColumnDefinition("registernum", DataType.Integer);
        registernum.Property = "_registernum";
        registernum.IsPrimary = true;
        registernum.IsIdentity = false;
        registernum.MaxNumKey = 0;
        ColumnDefinition checkin = new ColumnDefinition("checkin", DataType.Integer);
        checkin.Property = "_checkin";
        checkin.IsPrimary = false;
        checkin.IsIdentity = false;
        checkin.MaxNumKey = 0;
        ColumnDefinition heartbeat = new ColumnDefinition("heartbeat", DataType.Integer);
        heartbeat.Property = "_heartbeat";
        heartbeat.IsPrimary = false;
        heartbeat.IsIdentity = false;
        heartbeat.MaxNumKey = 0;
        ColumnDefinition numlocks = new ColumnDefinition("numlocks", DataType.Integer);
        numlocks.Property = "_numlocks";
        numlocks.IsPrimary = false;
        numlocks.IsIdentity = false;
        numlocks.MaxNumKey = 0;
        ColumnDefinition sessionid = new ColumnDefinition("sessionid", DataType.Integer);
        sessionid.Property = "_sessionid";
        sessionid.IsPrimary = false;
        sessionid.IsIdentity = false;
        sessionid.MaxNumKey = 0;
        // The third argument is the column length. Here it is 100 characters.
        ColumnDefinition sessionguid = new ColumnDefinition("sessionguid", DataType.Char, 100);
        sessionguid.Property = "_sessionguid";
        sessionguid.IsPrimary = false;
        sessionguid.IsIdentity = false;
        sessionguid.MaxNumKey = 0;
        ColumnDefinition terminalsessionid = new ColumnDefinition("terminalsessionid", DataType.Integer);
        terminalsessionid.Property = "_terminalsessionid";
        terminalsessionid.IsPrimary = false;
        terminalsessionid.IsIdentity = false;
        terminalsessionid.MaxNumKey = 0;
        ColumnDefinition flags = new ColumnDefinition("flags", DataType.Integer);
        flags.Property = "_flags";
        flags.IsPrimary = false;
        flags.IsIdentity = false;
        flags.MaxNumKey = 0;
        ColumnDefinition machineid = new ColumnDefinition("machineid", DataType.Char, 50);
        machineid.Property = "_machineid";
        machineid.IsPrimary = false;
        machineid.IsIdentity = false;
        machineid.MaxNumKey = 0;
        ColumnDefinition machineidtype = new ColumnDefinition("machineidtype", DataType.Integer);
        machineidtype.Property = "_machineidtype";
        machineidtype.IsPrimary = false;
        machineidtype.IsIdentity = false;
        machineidtype.MaxNumKey = 0;
        // This index holds the same three columns as the primary key but in the order usernum,
        // registernum, producttype. That supports lookups by user and register without a product
        // type.
        IndexDefinition loggeduser1 = new IndexDefinition("loggeduser1", new ColumnDefinition[]{usernum,registernum,producttype}, DbSpace.Default);
        IndexDefinition loggeduser2 = new IndexDefinition("loggeduser2", new ColumnDefinition[]{registernum}, DbSpace.Default);
        // loggeduser3 is the only clustered index, so rows are physically ordered by producttype,
        // sessionid and usernum. Marking a second index clustered would conflict with it.
        IndexDefinition loggeduser3 = new IndexDefinition("loggeduser3", new ColumnDefinition[]{producttype,sessionid,usernum}, DbSpace.Default);
        loggeduser3.IsClustered = true;
        IndexDefinition loggeduser4 = new IndexDefinition("loggeduser4", new ColumnDefinition[]{producttype,heartbeat,checkin}, DbSpace.Default);
        // This index lets a user's session be found by producttype and sessionguid. It is not
        // marked unique, so duplicate guids are not rejected here.
        IndexDefinition loggeduser5 = new IndexDefinition("loggeduser5", new ColumnDefinition[]{usernum,producttype,sessionguid}, DbSpace.Default);
        // The column array fixes the table's column order, and the index array lists every index
        // created with it. A new column or index must be added here as well as above.
        return new TableDefinition( "loggeduser", new ColumnDefinition[]{usernum,producttype,registernum,checkin,heartbeat,numlocks,sessionid,sessionguid,terminalsessionid,flags,machineid,machineidtype},
             new IndexDefinition[]{ loggeduser1,loggeduser2,loggeduser3,loggeduser4,loggeduser5 },  DbSpace.Default, typeof( loggeduser ), "dranerel");
    }
    #endregion
#endregion











        /// <summary>
        /// The database column to data object property mappings for this object
        /// type.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // The map action links each private field by ref to its Columns entry. A field that is
            // not mapped here is neither loaded nor saved.
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref _usernum, Columns.USERNUM);
                objectMapper.MapColumn(ref _producttype, Columns.PRODUCTTYPE);
                objectMapper.MapColumn(ref _registernum, Columns.REGISTERNUM);
                objectMapper.MapColumn(ref _checkin, Columns.CHECKIN);
                objectMapper.MapColumn(ref _heartbeat, Columns.HEARTBEAT);
                objectMapper.MapColumn(ref _numlocks, Columns.NUMLOCKS);
                objectMapper.MapColumn(ref _sessionid, Columns.SESSIONID);
                objectMapper.MapColumn(ref _sessionguid, Columns.SESSIONGUID);
                objectMapper.MapColumn(ref _terminalsessionid, Columns.TERMINALSESSIONID);
                objectMapper.MapColumn(ref _flags, Columns.FLAGS);
                objectMapper.MapColumn(ref _machineid, Columns.MACHINEID);
                objectMapper.MapColumn(ref _machineidtype, Columns.MACHINEIDTYPE);
            });
        }
        #region Private Member Fields 
        private long _usernum;
        private long _producttype;
        private long _registernum;
        private long _checkin;
        private long _heartbeat;
        private long _numlocks;
        private long _sessionid;
        /// <summary>
        /// String fields start at the shared default string rather than null, so a new unsaved
        /// object never carries a null.
        /// </summary>
        private string _sessionguid = Common.Default.ONBASE_DEFAULT_STRING;
        private long _terminalsessionid;
        private long _flags;
        private string _machineid = Common.Default.ONBASE_DEFAULT_STRING;
        private long _machineidtype;
        private static string _tableName;
        #endregion
    }
}
