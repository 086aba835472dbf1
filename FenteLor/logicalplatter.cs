using System;

using Meldanix.Data;

namespace FenteLor
{
    /// <summary>
    /// Row object for the logicalplatter table. A platter is identified by the pair diskgroupnum
    /// and logicalplatternum.
    /// </summary>
    [Serializable]
    public sealed class logicalplatter:DataObject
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
        /// Gets or sets the logicalplatternum field
        /// </summary>
        /// <returns>
        /// The value for the logicalplatternum field
        /// </returns>
        public long logicalplatternum
        {
          get{ return _logicalplatternum; }
          set
          {
            // Part of the two-column primary key. Changing it on a loaded object changes which
            // platter the object refers to.
            base.setFieldIfDifferent<long>( ref _logicalplatternum, value, "logicalplatternum" );
          }
        }
        /// <summary>
        /// Gets or sets the diskgroupnum field
        /// </summary>
        /// <returns>
        /// The value for the diskgroupnum field
        /// </returns>
        public long diskgroupnum
        {
          get{ return _diskgroupnum; }
          set
          {
            // diskgroupnum is the second key column and the leading column of unique index
            // logicalplatter1.
            base.setFieldIfDifferent<long>( ref _diskgroupnum, value, "diskgroupnum" );
          }
        }
        /// <summary>
        /// Gets or sets the platterpublished field
        /// </summary>
        /// <returns>
        /// The value for the platterpublished field
        /// </returns>
        public long platterpublished
        {
          get{ return _platterpublished; }
          set
          {
            base.setFieldIfDifferent<long>( ref _platterpublished, value, "platterpublished" );
          }
        }
        /// <summary>
        /// Gets or sets the numexported field
        /// </summary>
        /// <returns>
        /// The value for the numexported field
        /// </returns>
        public long numexported
        {
          get{ return _numexported; }
          set
          {
            base.setFieldIfDifferent<long>( ref _numexported, value, "numexported" );
          }
        }
        /// <summary>
        /// Gets or sets the createtime field
        /// </summary>
        /// <returns>
        /// The value for the createtime field
        /// </returns>
        public DateTime createtime
        {
          get{ return _createtime; }
          set
          {
            // The name string must equal the ColumnDefinition name for the change to be tracked
            // against the right column.
            base.setFieldIfDifferent<DateTime>( ref _createtime, value, "createtime" );
          }
        }
        /// <summary>
        /// Gets or sets the promotetime field
        /// </summary>
        /// <returns>
        /// The value for the promotetime field
        /// </returns>
        public DateTime promotetime
        {
          get{ return _promotetime; }
          set
          {
            base.setFieldIfDifferent<DateTime>( ref _promotetime, value, "promotetime" );
          }
        }
        #endregion

        #region Public Methods, Constructor and Properties

        /// <summary>
        /// Class Settings
        /// </summary>
        public logicalplatter( ):base()
        {
        }            
        /// <summary>
        /// The name of the database table for this object.
        /// </summary>
        public static string TableName
        {
            get 
            { 
                // Lazy and racy, but harmless: every thread writes the same class-name string.
                if( _tableName == null )
                {
                    _tableName = typeof( logicalplatter ).Name; 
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
            /// The data column for the field named logicalplatternum.
            /// </summary>
            public static readonly IntegerColumn LOGICALPLATTERNUM = DatabaseColumn.Create<IntegerColumn>("logicalplatternum", _tableDef);
        
            /// <summary>
            /// The data column for the field named diskgroupnum.
            /// </summary>
            public static readonly IntegerColumn DISKGROUPNUM = DatabaseColumn.Create<IntegerColumn>("diskgroupnum", _tableDef);
        
            /// <summary>
            /// The data column for the field named platterpublished.
            /// </summary>
            public static readonly IntegerColumn PLATTERPUBLISHED = DatabaseColumn.Create<IntegerColumn>("platterpublished", _tableDef);
        
            /// <summary>
            /// The data column for the field named numexported.
            /// </summary>
            public static readonly IntegerColumn NUMEXPORTED = DatabaseColumn.Create<IntegerColumn>("numexported", _tableDef);
        
            /// <summary>
            /// The data column for the field named createtime.
            /// </summary>
            public static readonly DateTimeColumn CREATETIME = DatabaseColumn.Create<DateTimeColumn>("createtime", _tableDef);
        
            /// <summary>
            /// The data column for the field named promotetime.
            /// </summary>
            public static readonly DateTimeColumn PROMOTETIME = DatabaseColumn.Create<DateTimeColumn>("promotetime", _tableDef);
        
            /// <summary>
            /// All of the columns for this data object.
            /// </summary>        
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[]{LOGICALPLATTERNUM,DISKGROUPNUM,PLATTERPUBLISHED,NUMEXPORTED,CREATETIME,PROMOTETIME});

        }
        #endregion
        #region Column Names
        /// <summary>
        /// The data column names for fields in this data object.
        /// </summary>
        public static class ColumnNames 
        {
            /// <summary>
            /// The field name for the field named logicalplatternum.
            /// </summary>
            public const string LOGICALPLATTERNUM = "logicalplatternum";
            /// <summary>
            /// The field name for the field named diskgroupnum.
            /// </summary>
            public const string DISKGROUPNUM = "diskgroupnum";
            /// <summary>
            /// The field name for the field named platterpublished.
            /// </summary>
            public const string PLATTERPUBLISHED = "platterpublished";
            /// <summary>
            /// The field name for the field named numexported.
            /// </summary>
            public const string NUMEXPORTED = "numexported";
            /// <summary>
            /// The field name for the field named createtime.
            /// </summary>
            public const string CREATETIME = "createtime";
            /// <summary>
            /// The field name for the field named promotetime.
            /// </summary>
            public const string PROMOTETIME = "promotetime";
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
            get { return false; }
        }
        
    #region public methods
    /// <summary>
    /// Initializes a table definition for this data object.
    /// </summary>
    internal static TableDefinition initTableDef( )
    {
        ColumnDefinition logicalplatternum = new ColumnDefinition("logicalplatternum", DataType.Integer);
        logicalplatternum.Property = "_logicalplatternum";
        // logicalplatternum and diskgroupnum together form the primary key. Neither is an identity
        // column, so both must be supplied before saving.
        logicalplatternum.IsPrimary = true;
        logicalplatternum.IsIdentity = false;
        logicalplatternum.MaxNumKey = 0;
        ColumnDefinition diskgroupnum = new ColumnDefinition("diskgroupnum", DataType.Integer);
        diskgroupnum.Property = "_diskgroupnum";
        diskgroupnum.IsPrimary = true;
        diskgroupnum.IsIdentity = false;
        diskgroupnum.MaxNumKey = 0;
        ColumnDefinition platterpublished = new ColumnDefinition("platterpublished", DataType.Integer);
        platterpublished.Property = "_platterpublished";
        platterpublished.IsPrimary = false;
        platterpublished.IsIdentity = false;
        platterpublished.MaxNumKey = 0;
        ColumnDefinition numexported = new ColumnDefinition("numexported", DataType.Integer);
        numexported.Property = "_numexported";
        numexported.IsPrimary = false;
        numexported.IsIdentity = false;
        numexported.MaxNumKey = 0;
        ColumnDefinition createtime = new ColumnDefinition("createtime", DataType.DateTime);
        createtime.Property = "_createtime";
        createtime.IsPrimary = false;
        createtime.IsIdentity = false;
        createtime.MaxNumKey = 0;
        ColumnDefinition promotetime = new ColumnDefinition("promotetime", DataType.DateTime);
        promotetime.Property = "_promotetime";
        promotetime.IsPrimary = false;
        promotetime.IsIdentity = false;
        promotetime.MaxNumKey = 0;
        // The columns are listed group first, so this index also serves lookups of every platter
        // in one disk group.
        IndexDefinition logicalplatter1 = new IndexDefinition("logicalplatter1", new ColumnDefinition[]{diskgroupnum,logicalplatternum}, DbSpace.OldIndex);
        // Being unique, the index rejects a second row with the same diskgroupnum and
        // logicalplatternum pair, which backs up the composite key.
        logicalplatter1.IsUnique = true;
        // This table and its index are both placed in DbSpace.OldIndex rather than
        // DbSpace.Default, unlike the other tables here.
        return new TableDefinition( "logicalplatter", new ColumnDefinition[]{logicalplatternum,diskgroupnum,platterpublished,numexported,createtime,promotetime},
             new IndexDefinition[]{ logicalplatter1 },  DbSpace.OldIndex, typeof( logicalplatter ), "dranerel");
    }
    #endregion
#endregion













        /// <summary>
        /// The database column to data object property mappings for this object
        /// type.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // Every field must be mapped here to be loaded and saved. The Columns entry and the
            // field type must agree, for example DateTimeColumn with DateTime.
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref _logicalplatternum, Columns.LOGICALPLATTERNUM);
                objectMapper.MapColumn(ref _diskgroupnum, Columns.DISKGROUPNUM);
                objectMapper.MapColumn(ref _platterpublished, Columns.PLATTERPUBLISHED);
                objectMapper.MapColumn(ref _numexported, Columns.NUMEXPORTED);
                objectMapper.MapColumn(ref _createtime, Columns.CREATETIME);
                objectMapper.MapColumn(ref _promotetime, Columns.PROMOTETIME);
            });
        }
        #region Private Member Fields 
        private long _logicalplatternum;
        private long _diskgroupnum;
        private long _platterpublished;
        private long _numexported;
        /// <summary>
        /// Dates start at the shared default rather than DateTime.MinValue. Unset createtime and
        /// promotetime values therefore carry that default.
        /// </summary>
        private DateTime _createtime = Common.Default.ONBASE_DEFAULT_DATETIME;
        private DateTime _promotetime = Common.Default.ONBASE_DEFAULT_DATETIME;
        private static string _tableName;
        #endregion
    }
}
