using System;
using Meldanix.Data;
namespace FenteLor{
    /// <summary>
    /// The mpresourcegroup class.
    /// </summary>
    /// <remarks>Create a new mpresourcegroup object that contains each column as a property.</remarks>
    [Serializable]
    public sealed class mpresourcegroup : DataObject
    {
        /// <summary>
        /// Built once per type and not serialized with instances. Every instance reads this same
        /// definition.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }
        /// <summary>
        /// Each handle is bound to the shared definition. The names must match the column
        /// definitions and ColumnNames exactly.
        /// </summary>
        public static class Columns
        {
            public static readonly IntegerColumn MPRESOURCEGRPNUM = DatabaseColumn.Create<IntegerColumn>("mpresourcegrpnum", _tableDef);
            public static readonly CharColumn MPRESOURCEGROUPNAME = DatabaseColumn.Create<CharColumn>("mpresourcegroupname", _tableDef);
            public static readonly IntegerColumn BANDWIDTH = DatabaseColumn.Create<IntegerColumn>("bandwidth", _tableDef);
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
            /// <summary>
            /// Holds all four columns in definition order. Keep it in step with any column added to
            /// the table.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] 
            {
                 MPRESOURCEGRPNUM,
                 MPRESOURCEGROUPNAME,
                 BANDWIDTH,
                 FLAGS,
            });
        }
        
        public static class ColumnNames
        {
            public const string MPRESOURCEGRPNUM = "mpresourcegrpnum";
            public const string MPRESOURCEGROUPNAME = "mpresourcegroupname";
            public const string BANDWIDTH = "bandwidth";
            public const string FLAGS = "flags";
        }
        
        /// <summary>
        /// Numeric columns are stored as long. A zero group key means no key has been assigned yet.
        /// </summary>
        private long _mpresourcegrpnum;
        private long _bandwidth;
        private long _flags;
        
        // These public properties wrap the underlying private fields.
        // The underlying fields hold the current state of the database row and are used
        // to submit the updates back to the database when SaveChanges() gets called.
        
        // Gets and sets a long value representing the value of mpresourcegrpnum column.
        public long mpresourcegrpnum
        {
            get
            {
                return _mpresourcegrpnum;
            }
            set
            {
                // An equal value does not mark the field changed, so rewriting the same key does
                // not make the row dirty.
                this.setFieldIfDifferent(ref this._mpresourcegrpnum, value, nameof(this.mpresourcegrpnum));
            }
        }
        
        // Gets and sets a string value representing the value of mpresourcegroupname column.
        public string mpresourcegroupname
        {
            get
            {
                return _mpresourcegroupname;
            }
            set
            {
                this.setFieldIfDifferent(ref this._mpresourcegroupname, value, nameof(this.mpresourcegroupname));
            }
        }
        
        // Gets and sets a long value representing the value of bandwidth column.
        public long bandwidth
        {
            get
            {
                return _bandwidth;
            }
            set
            {
                this.setFieldIfDifferent(ref this._bandwidth, value, nameof(this.bandwidth));
            }
        }
        
        // Gets and sets a long value representing the value of flags column.
        public long flags
        {
            get
            {
                return _flags;
            }
            set
            {
                this.setFieldIfDifferent(ref this._flags, value, nameof(this.flags));
            }
        }
        
        private static string _tableName;
        public static string TableName
        {
            get
            {
                // Filled lazily on first read from the type name, which yields "mpresourcegroup"
                // to match the defined table name.
                if( (_tableName == null ) )
                {
                    _tableName = typeof(mpresourcegroup).Name;
                }
                
                return _tableName;
            }
        }
        
        /// <summary>
        /// Fields are mapped by reference, so load and save go straight to the private fields
        /// without passing through the property setters.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(
                delegate(IDataObjectMapper objectMapper)
                {
                    objectMapper.MapColumn(ref _mpresourcegrpnum, Columns.MPRESOURCEGRPNUM);
                    objectMapper.MapColumn(ref _mpresourcegroupname, Columns.MPRESOURCEGROUPNAME);
                    objectMapper.MapColumn(ref _bandwidth, Columns.BANDWIDTH);
                    objectMapper.MapColumn(ref _flags, Columns.FLAGS);
                }
            );
        }
        
        // This method assigns a newly generated legacy key to the primary key when it is still zero.
        public override void SetMaxnumKey(string dataSourceName)
        {
            // Keys are generated only while the key is zero. A preset or loaded key is never
            // overwritten.
            if( (this.mpresourcegrpnum == 0) )
            {
                // Uses the group-number counter, which is distinct from the counter used for
                // individual resources.
                // The setter records the change, so the generated key is written when the row is
                // saved.
                this.mpresourcegrpnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.MediaPublisherResourceGroupNum);
            }
        }
        
        // Indicates that this object uses standard key generation.
        public override bool UseNonStandardKeyGeneration
        {
            get
            {
                return false;
            }
        }
        
        internal static TableDefinition initTableDef()
        {
            // Column order matters: the unique index below refers to cols[0]. Each Property value
            // must equal the backing field name.
            ColumnDefinition[] cols = new ColumnDefinition[]{
                new ColumnDefinition("mpresourcegrpnum", DataType.Integer) {IsPrimary = true, IsIdentity = false, MaxNumKey = 986, Property = "_mpresourcegrpnum"}, 
                new ColumnDefinition("mpresourcegroupname", DataType.Char, 50) {IsPrimary = false, IsIdentity = false, Property = "_mpresourcegroupname"}, 
                new ColumnDefinition("bandwidth", DataType.Integer) {IsPrimary = false, IsIdentity = false, Property = "_bandwidth"}, 
                new ColumnDefinition("flags", DataType.Integer) {IsPrimary = false, IsIdentity = false, Property = "_flags"}
            };
            // The only index is the unique one on the group key. The mpresource table indexes this
            // same value, non-uniquely, on its own group-number column.
            IndexDefinition[] indexes = new IndexDefinition[]{
                new IndexDefinition("mpresourcegroup1", new ColumnDefinition[]{cols[0]}, DbSpace.Table8) {IsUnique = true}};
            return new TableDefinition("mpresourcegroup", cols, indexes, DbSpace.Table8, typeof(mpresourcegroup), "dranerel");
        }
        
        /// <summary>
        /// Set by a field initializer, which runs before base(), so the name holds the shared
        /// default string rather than null from the start.
        /// </summary>
        private string _mpresourcegroupname = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        
        public mpresourcegroup() : 
                base()
        {
        }
    }
}
