using System;
using Meldanix.Data;
namespace FenteLor{
    /// <summary>
    /// The mpresource class.
    /// </summary>
    /// <remarks>Create a new mpresource object that contains each column as a property.</remarks>
    [Serializable]
    public sealed class mpresource : DataObject
    {
        /// <summary>
        /// Built once per type by the static initializer and shared by every instance. It is marked
        /// NonSerialized, so the definition never travels with a serialized row object.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();
        /// <summary>
        /// Returns the shared definition, so all instances describe the same table and indexes.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }
        /// <summary>
        /// Each column handle is created against _tableDef. Reading any of these forces the outer
        /// type to initialize first, so the definition already exists when the handles are built.
        /// </summary>
        public static class Columns
        {
            /// <summary>
            /// The name passed here must match a ColumnDefinition name in initTableDef and the
            /// constant in ColumnNames, or the handle will not line up with the described column.
            /// </summary>
            public static readonly IntegerColumn MPRESOURCENUM = DatabaseColumn.Create<IntegerColumn>("mpresourcenum", _tableDef);
            public static readonly CharColumn MPRESOURCENAME = DatabaseColumn.Create<CharColumn>("mpresourcename", _tableDef);
            public static readonly IntegerColumn MPRESOURCEGRPNUM = DatabaseColumn.Create<IntegerColumn>("mpresourcegrpnum", _tableDef);
            public static readonly IntegerColumn STATUS = DatabaseColumn.Create<IntegerColumn>("status", _tableDef);
            public static readonly IntegerColumn VENDORTYPE = DatabaseColumn.Create<IntegerColumn>("vendortype", _tableDef);
            public static readonly CharColumn MPLOCATION = DatabaseColumn.Create<CharColumn>("mplocation", _tableDef);
            public static readonly IntegerColumn LOCATIONTYPE = DatabaseColumn.Create<IntegerColumn>("locationtype", _tableDef);
            public static readonly IntegerColumn RATING = DatabaseColumn.Create<IntegerColumn>("rating", _tableDef);
            public static readonly IntegerColumn BANDWIDTH = DatabaseColumn.Create<IntegerColumn>("bandwidth", _tableDef);
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
            public static readonly IntegerColumn OBCAPABILITY = DatabaseColumn.Create<IntegerColumn>("obcapability", _tableDef);
            /// <summary>
            /// Lists every column in the same order as the column definitions. A column added to
            /// the table must also be added here to be included in whole-row operations.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] 
            {
                 MPRESOURCENUM,
                 MPRESOURCENAME,
                 MPRESOURCEGRPNUM,
                 STATUS,
                 VENDORTYPE,
                 MPLOCATION,
                 LOCATIONTYPE,
                 RATING,
                 BANDWIDTH,
                 FLAGS,
                 OBCAPABILITY,
            });
        }
        
        /// <summary>
        /// Plain string constants for code that needs a column name at compile time. Each must stay
        /// identical to the matching name in Columns and initTableDef.
        /// </summary>
        public static class ColumnNames
        {
            public const string MPRESOURCENUM = "mpresourcenum";
            public const string MPRESOURCENAME = "mpresourcename";
            public const string MPRESOURCEGRPNUM = "mpresourcegrpnum";
            public const string STATUS = "status";
            public const string VENDORTYPE = "vendortype";
            public const string MPLOCATION = "mplocation";
            public const string LOCATIONTYPE = "locationtype";
            public const string RATING = "rating";
            public const string BANDWIDTH = "bandwidth";
            public const string FLAGS = "flags";
            public const string OBCAPABILITY = "obcapability";
        }
        
        /// <summary>
        /// Numeric columns are held as long. A new row starts at zero, and zero in the key field
        /// means "no key assigned yet" to SetMaxnumKey.
        /// </summary>
        private long _mpresourcenum;
        private long _mpresourcegrpnum;
        private long _status;
        private long _vendortype;
        private long _locationtype;
        private long _rating;
        private long _bandwidth;
        private long _flags;
        private long _obcapability;
        
        // These public properties wrap the underlying private fields.
        // The underlying fields hold the current state of the database row and are used
        // to submit the updates back to the database when SaveChanges() gets called.
        
        // Gets and sets a long value representing the value of mpresourcenum column.
        public long mpresourcenum
        {
            get
            {
                return _mpresourcenum;
            }
            set
            {
                // Goes through setFieldIfDifferent with the property name, so assigning an equal
                // value does not mark the field as changed.
                this.setFieldIfDifferent(ref this._mpresourcenum, value, nameof(this.mpresourcenum));
            }
        }
        
        // Gets and sets a string value representing the value of mpresourcename column.
        public string mpresourcename
        {
            get
            {
                return _mpresourcename;
            }
            set
            {
                this.setFieldIfDifferent(ref this._mpresourcename, value, nameof(this.mpresourcename));
            }
        }
        
        // Gets and sets a long value representing the value of mpresourcegrpnum column.
        public long mpresourcegrpnum
        {
            get
            {
                return _mpresourcegrpnum;
            }
            set
            {
                this.setFieldIfDifferent(ref this._mpresourcegrpnum, value, nameof(this.mpresourcegrpnum));
            }
        }
        
        // Gets and sets a long value representing the value of status column.
        public long status
        {
            get
            {
                return _status;
            }
            set
            {
                this.setFieldIfDifferent(ref this._status, value, nameof(this.status));
            }
        }
        
        // Gets and sets a long value representing the value of vendortype column.
        public long vendortype
        {
            get
            {
                return _vendortype;
            }
            set
            {
                this.setFieldIfDifferent(ref this._vendortype, value, nameof(this.vendortype));
            }
        }
        
        // Gets and sets a string value representing the value of mplocation column.
        public string mplocation
        {
            get
            {
                return _mplocation;
            }
            set
            {
                this.setFieldIfDifferent(ref this._mplocation, value, nameof(this.mplocation));
            }
        }
        
        // Gets and sets a long value representing the value of locationtype column.
        public long locationtype
        {
            get
            {
                return _locationtype;
            }
            set
            {
                this.setFieldIfDifferent(ref this._locationtype, value, nameof(this.locationtype));
            }
        }
        
        // Gets and sets a long value representing the value of rating column.
        public long rating
        {
            get
            {
                return _rating;
            }
            set
            {
                this.setFieldIfDifferent(ref this._rating, value, nameof(this.rating));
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
        
        // Gets and sets a long value representing the value of obcapability column.
        public long obcapability
        {
            get
            {
                return _obcapability;
            }
            set
            {
                this.setFieldIfDifferent(ref this._obcapability, value, nameof(this.obcapability));
            }
        }
        
        /// <summary>
        /// Stays null until first read and is then filled from the type name.
        /// </summary>
        private static string _tableName;
        public static string TableName
        {
            get
            {
                if( (_tableName == null ) )
                {
                    // Yields "mpresource", the same text as the table name in initTableDef.
                    // Renaming the class would change this value but not the table definition.
                    _tableName = typeof(mpresource).Name;
                }
                
                return _tableName;
            }
        }
        
        /// <summary>
        /// The map action binds each private field by reference to its column, so loads and saves
        /// read and write these fields directly and bypass the property setters.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(
                delegate(IDataObjectMapper objectMapper)
                {
                    // Every mapped column needs a line here. A column that is defined but not
                    // mapped is never loaded into or saved from this object.
                    objectMapper.MapColumn(ref _mpresourcenum, Columns.MPRESOURCENUM);
                    objectMapper.MapColumn(ref _mpresourcename, Columns.MPRESOURCENAME);
                    objectMapper.MapColumn(ref _mpresourcegrpnum, Columns.MPRESOURCEGRPNUM);
                    objectMapper.MapColumn(ref _status, Columns.STATUS);
                    objectMapper.MapColumn(ref _vendortype, Columns.VENDORTYPE);
                    objectMapper.MapColumn(ref _mplocation, Columns.MPLOCATION);
                    objectMapper.MapColumn(ref _locationtype, Columns.LOCATIONTYPE);
                    objectMapper.MapColumn(ref _rating, Columns.RATING);
                    objectMapper.MapColumn(ref _bandwidth, Columns.BANDWIDTH);
                    objectMapper.MapColumn(ref _flags, Columns.FLAGS);
                    objectMapper.MapColumn(ref _obcapability, Columns.OBCAPABILITY);
                }
            );
        }
        
        // This method assigns a newly generated legacy key to the primary key when it is still zero.
        public override void SetMaxnumKey(string dataSourceName)
        {
            // Zero is the only value treated as unassigned. A key that is already set, including
            // one loaded from an existing row, is kept as is.
            if( (this.mpresourcenum == 0) )
            {
                // Draws the next key from the legacy generator counter for this table's key,
                // scoped to the given data source.
                // Assigns through the property so the new key is recorded as a change and saved
                // with the row.
                this.mpresourcenum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.MediaPublisherResourceNum);
            }
        }
        
        // Indicates that this object uses standard key generation.
        public override bool UseNonStandardKeyGeneration
        {
            get
            {
                // False sends key assignment through SetMaxnumKey and the legacy generator rather
                // than another scheme.
                return false;
            }
        }
        
        internal static TableDefinition initTableDef()
        {
            // Array positions matter: the index definitions below pick columns by position, so
            // reordering this list changes which columns are indexed. Each Property string must
            // name the private field exactly.
            ColumnDefinition[] cols = new ColumnDefinition[]{
                new ColumnDefinition("mpresourcenum", DataType.Integer) {IsPrimary = true, IsIdentity = false, MaxNumKey = 987, Property = "_mpresourcenum"}, 
                new ColumnDefinition("mpresourcename", DataType.Char, 50) {IsPrimary = false, IsIdentity = false, Property = "_mpresourcename"}, 
                new ColumnDefinition("mpresourcegrpnum", DataType.Integer) {IsPrimary = false, IsIdentity = false, Property = "_mpresourcegrpnum"}, 
                new ColumnDefinition("status", DataType.Integer) {IsPrimary = false, IsIdentity = false, Property = "_status"}, 
                new ColumnDefinition("vendortype", DataType.Integer) {IsPrimary = false, IsIdentity = false, Property = "_vendortype"}, 
                new ColumnDefinition("mplocation", DataType.Char, 50) {IsPrimary = false, IsIdentity = false, Property = "_mplocation"}, 
                new ColumnDefinition("locationtype", DataType.Integer) {IsPrimary = false, IsIdentity = false, Property = "_locationtype"}, 
                new ColumnDefinition("rating", DataType.Integer) {IsPrimary = false, IsIdentity = false, Property = "_rating"}, 
                new ColumnDefinition("bandwidth", DataType.Integer) {IsPrimary = false, IsIdentity = false, Property = "_bandwidth"}, 
                new ColumnDefinition("flags", DataType.Integer) {IsPrimary = false, IsIdentity = false, Property = "_flags"}, 
                new ColumnDefinition("obcapability", DataType.Integer) {IsPrimary = false, IsIdentity = false, Property = "_obcapability"}
            };
            // mpresource1 is the unique primary-key index on cols[0]. mpresource2 is a non-unique
            // index on cols[2], the group number, so several resources may share one group.
            IndexDefinition[] indexes = new IndexDefinition[]{
                new IndexDefinition("mpresource1", new ColumnDefinition[]{cols[0]}, DbSpace.Table8) {IsUnique = true}, 
                new IndexDefinition("mpresource2", new ColumnDefinition[]{cols[2]}, DbSpace.Table8)};
            // Registers the table under the "dranerel" qualifier in the same storage space as its
            // indexes.
            return new TableDefinition("mpresource", cols, indexes, DbSpace.Table8, typeof(mpresource), "dranerel");
        }
        
        /// <summary>
        /// Field initializers run before the base constructor, so both string columns already hold
        /// the shared default string when base() runs.
        /// </summary>
        private string _mpresourcename = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private string _mplocation = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        
        public mpresource() : 
                base()
        {
        }
    }
}
